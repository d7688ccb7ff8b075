// Stands in for the sync server (.../CyveNexServer/WebServiceSurveys.asmx), the subscription
// directory (RalteRix) and the support-upload service. SOAP 1.1 over HttpListener on 127.0.0.1;
// every answer is computed from the data folder (layout in README.md) and the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using CyveNex.WebServices;
using Meridian.SnapWebservices;
using NetCFSvcUtility_75207029;

namespace SyncServer
{
    /// <summary>One results zip the server holds, with its entries and decrypted response blocks.</summary>
    public class ReceivedResult
    {
        /// <summary>
        /// Full path of the results zip, as found under results/&lt;user&gt;.
        /// </summary>
        public string ZipPath;
        /// <summary>
        /// Name of every entry in the zip, in archive order, including entries that are not .txt
        /// and so add no blocks.
        /// </summary>
        public List<string> Entries = new List<string>();
        /// <summary>
        /// One string per &lt;ENCRYPT&gt;-separated block of each .txt entry: the block as stored
        /// when it has no serial before &lt;DATA&gt;, otherwise its payload decrypted with the
        /// user's private key.
        /// </summary>
        public List<string> Blocks = new List<string>();
    }

    /// <summary>
    /// Each request goes Listen thread, then Answer on the thread pool, then Dispatch under
    /// dataLock, then an operation method that reads and writes files under data, then Envelope;
    /// the static helpers write the same folder layout for setup and read it back for checks.
    /// </summary>
    public class SyncServer
    {
        /// <summary>
        /// Used by Url and by SyncUrlOf as the sync URL of users who have none; Dispatch chooses
        /// the operation by the SOAP body element, so requests to any path are answered.
        /// </summary>
        public const string SERVICE_PATH = "/CyveNexServer/WebServiceSurveys.asmx";
        /// <summary>
        /// SOAP 1.1 envelope namespace, used both to find the Body of a request and to write
        /// replies and faults.
        /// </summary>
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>
        /// Namespace of the hand-built GetSyncServicePath reply.
        /// </summary>
        static readonly XNamespace Tns = "http://www.talvefen.com/";
        /// <summary>
        /// Namespace of the hand-built support-upload replies.
        /// </summary>
        static readonly XNamespace Tempuri = "http://tempuri.org/";
        /// <summary>
        /// Namespace given to the int items of MissingSections in GetMissingParts.
        /// </summary>
        static readonly XNamespace Arrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

        /// <summary>
        /// Full path of the data folder; every file the server reads or writes lies under it.
        /// </summary>
        readonly string data;
        readonly int port;
        /// <summary>
        /// Dispatch runs under this lock, so requests served at once on pool threads never
        /// interleave their file reads and writes.
        /// </summary>
        readonly object dataLock = new object();
        /// <summary>
        /// Null until Start, so Start has to come before Stop.
        /// </summary>
        HttpListener listener;

        /// <summary>
        /// The folder is created here so a fresh path can be served at once.
        /// </summary>
        public SyncServer(string dataFolder, int port)
        {
            this.data = dataFolder;
            this.port = port;
            Directory.CreateDirectory(dataFolder);
        }

        /// <summary>The sync service address on this server (any path is served).</summary>
        public string Url { get { return "http://127.0.0.1:" + port + SERVICE_PATH; } }
        /// <summary>
        /// Only printed for clients; the path plays no part in dispatch.
        /// </summary>
        public string DirectoryUrl { get { return "http://127.0.0.1:" + port + "/RalteRix.asmx"; } }
        public string SupportUrl { get { return "http://127.0.0.1:" + port + "/SupportUpload.svc"; } }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing the listener makes the pending GetContext throw, which ends the Listen loop.
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        /// <summary>
        /// Binding port 0 makes the system choose a free port; it is released again before
        /// returning, and the caller binds it later.
        /// </summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        #region Data folder helpers

        /// <summary>Adds or replaces a user line: name, password, sync URL (empty: this server).</summary>
        public static void AddUser(string dataFolder, string user, string password, string syncUrl = "")
        {
            Directory.CreateDirectory(dataFolder);
            string file = Path.Combine(dataFolder, "users.txt");
            // Drops every line whose first column equals user (case-sensitive), so adding a user
            // again replaces it.
            List<string> lines = File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Split('\t')[0] != user).ToList() : new List<string>();
            // The entry goes to the end; an empty syncUrl leaves an empty third column, which
            // SyncUrlOf and UserLogin read as this server.
            lines.Add(user + "\t" + password + "\t" + syncUrl);
            File.WriteAllLines(file, lines);
        }

        /// <summary>
        /// Writes a survey for a user: survey.zip holding the given files, version, name and status
        /// (a ProjectStatus name such as Live or Paused; a string, as tests see ProjectStatus twice).
        /// </summary>
        public static void AddSurvey(string dataFolder, string user, string folder, string name, string version, string status, IDictionary<string, byte[]> files)
        {
            string dir = Path.Combine(dataFolder, "surveys", user, folder);
            Directory.CreateDirectory(dir);
            string zip = Path.Combine(dir, "survey.zip");
            // ZipArchiveMode.Create will not open an existing file, so an older zip is removed
            // first; deleting a missing file does not throw.
            File.Delete(zip);
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    // Each dictionary key becomes the entry name inside the zip.
                    using (Stream s = archive.CreateEntry(file.Key).Open())
                    {
                        s.Write(file.Value, 0, file.Value.Length);
                    }
                }
            }
            // version.txt is compared by GetSurveySection, name.txt matched by FindSurvey,
            // status.txt parsed by GetSurveysAvailable; ReadText trims all three.
            File.WriteAllText(Path.Combine(dir, "version.txt"), version);
            File.WriteAllText(Path.Combine(dir, "name.txt"), name);
            File.WriteAllText(Path.Combine(dir, "status.txt"), status);
        }

        public static void AddSupportRef(string dataFolder, string refNumber)
        {
            // Appends without checking, so duplicates are allowed; RefState only asks whether any
            // line matches.
            Directory.CreateDirectory(Path.Combine(dataFolder, "support"));
            File.AppendAllText(Path.Combine(dataFolder, "support", "refs.txt"), refNumber + Environment.NewLine);
        }

        /// <summary>Every results zip received for the user, with its response blocks decrypted.</summary>
        public static List<ReceivedResult> DecryptResults(string dataFolder, string user)
        {
            // A user with no results folder gives an empty list.
            List<ReceivedResult> results = new List<ReceivedResult>();
            string dir = Path.Combine(dataFolder, "results", user);
            if (!Directory.Exists(dir))
            {
                return results;
            }
            // Private key written by GetEncryptionKey; it is read only when a block has a serial,
            // so a missing key file matters only then.
            string keyFile = Path.Combine(dataFolder, "keys", user + ".xml");
            // Sorted by path so the order is the same on every run.
            foreach (string zip in Directory.GetFiles(dir, "*.zip").OrderBy(f => f))
            {
                ReceivedResult result = new ReceivedResult { ZipPath = zip };
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        result.Entries.Add(entry.Name);
                        if (!entry.Name.EndsWith(".txt"))
                        {
                            continue;
                        }
                        // Read with StreamReader's default UTF-8 decoding.
                        string text = new StreamReader(entry.Open()).ReadToEnd();
                        // Empty pieces are dropped, so text that starts with <ENCRYPT> gives no
                        // leading empty block.
                        foreach (string block in text.Split(new[] { "<ENCRYPT>" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Example: "AB12<DATA>xyz" gives dataTag 4, serial "AB12" and payload
                            // "xyz" (6 is the length of "<DATA>"); with no <DATA>, or <DATA> at
                            // index 0, the serial is empty and the payload is kept as it is.
                            int dataTag = block.IndexOf("<DATA>");
                            string serial = dataTag < 0 ? string.Empty : block.Substring(0, dataTag);
                            string payload = dataTag < 0 ? block : block.Substring(dataTag + 6);
                            result.Blocks.Add(serial == string.Empty ? payload : Decrypt(payload.Trim(), File.ReadAllText(keyFile)));
                        }
                    }
                }
                results.Add(result);
            }
            return results;
        }

        /// <summary>Reverses EncryptRSAPublic.EncryptData: Base64 of PKCS#1 v1.5 blocks, UTF-8 text.</summary>
        public static string Decrypt(string base64, string privateKeyXml)
        {
            // Splits the cipher text into key-sized blocks, decrypts each with the private key and
            // decodes the joined bytes.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                // Keeps the imported key out of the machine's key container.
                rsa.PersistKeyInCsp = false;
                rsa.FromXmlString(privateKeyXml);
                byte[] cipher = Convert.FromBase64String(base64);
                // A 1024-bit key gives 128-byte blocks: 256 bytes of cipher are read at offsets 0
                // and 128; the length has to be a multiple of size or the last Array.Copy throws.
                int size = rsa.KeySize / 8;
                MemoryStream plain = new MemoryStream();
                for (int offset = 0; offset < cipher.Length; offset += size)
                {
                    byte[] block = new byte[size];
                    Array.Copy(cipher, offset, block, 0, size);
                    // false selects PKCS#1 v1.5 padding instead of OAEP.
                    byte[] clear = rsa.Decrypt(block, false);
                    plain.Write(clear, 0, clear.Length);
                }
                // The pieces are joined before decoding, so a UTF-8 character split across two
                // blocks still decodes whole.
                return Encoding.UTF8.GetString(plain.ToArray());
            }
        }

        #endregion

        #region HTTP and SOAP

        void Listen()
        {
            // A closed listener ends the loop either here or through the exception from
            // GetContext.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // context is declared inside the loop, so each queued call gets its own request.
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            string envelope;
            try
            {
                // The first child of Body is the operation element; a body that is not XML, or has
                // no Body, throws and is answered with a SOAP fault.
                XElement body = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                object reply;
                lock (dataLock)
                {
                    // requests.log lists the operations called, one a line, so a run shows how the client worked.
                    File.AppendAllText(Path.Combine(data, "requests.log"), body.Name.LocalName + Environment.NewLine);
                    // Logging and dispatch share the lock, so the log lines follow the order in
                    // which requests were served.
                    reply = Dispatch(body, context.Request.Url);
                }
                // The envelope is built outside the lock; only file work is serialised.
                envelope = Envelope(reply);
                context.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("SyncServer: " + ex);
                // SOAP 1.1 fault with unqualified faultcode and faultstring children and the
                // exception message.
                envelope = Envelope(new XElement(Soap + "Fault", new XElement("faultcode", "s:Server"), new XElement("faultstring", ex.Message)));
                context.Response.StatusCode = 500;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(envelope);
            context.Response.ContentType = "text/xml; charset=utf-8";
            // The length is set before writing, so the body is sent with a Content-Length header.
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// An XElement is written as it is, any other object is serialised by its runtime type, and
        /// null (from ResultsFileDelete) gives an empty Body.
        /// </summary>
        static string Envelope(object reply)
        {
            StringBuilder body = new StringBuilder();
            if (reply is XElement)
            {
                body.Append(((XElement)reply).ToString(SaveOptions.DisableFormatting));
            }
            else if (reply != null)
            {
                using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    // Element names and namespaces come from the XML attributes of the reply's
                    // type.
                    new XmlSerializer(reply.GetType()).Serialize(writer, reply);
                }
            }
            // The body text is put in as it stands, inside an envelope using the Soap namespace.
            return "<s:Envelope xmlns:s=\"" + Soap + "\"><s:Body>" + body + "</s:Body></s:Envelope>";
        }

        /// <summary>
        /// Deserialises the operation element into T; an element whose name or namespace does not
        /// match T's root throws, which becomes a fault.
        /// </summary>
        static T Read<T>(XElement body)
        {
            // XElement.CreateReader cannot read base64 content under Mono; a text reader can.
            return (T)new XmlSerializer(typeof(T)).Deserialize(XmlReader.Create(new StringReader(body.ToString())));
        }

        /// <summary>
        /// Matches by local name only, ignoring namespace; a missing part gives an empty string,
        /// which int.Parse rejects, so a missing number also ends in a fault.
        /// </summary>
        static string Part(XElement body, string name)
        {
            XElement e = body.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null ? string.Empty : e.Value;
        }

        /// <summary>
        /// Sync operations use the request and response classes; the directory and support
        /// operations are read with Part and answered with XElements.
        /// </summary>
        object Dispatch(XElement body, Uri requestUrl)
        {
            switch (body.Name.LocalName)
            {
                case "IntUserLogin": return UserLogin(Read<IntUserLoginRequest>(body), requestUrl);
                case "IntGetEncryptionKey": return GetEncryptionKey(Read<IntGetEncryptionKeyRequest>(body));
                // Needs no login and always reports the same single capability.
                case "GetCapabilities": return new GetCapabilitiesResponse(new[] { ServerCapability.EmailAlerts }, (int)REPLY_CODES.SUCCESS);
                case "IntGetSurveysAvailable": return GetSurveysAvailable(Read<IntGetSurveysAvailableRequest>(body));
                case "IntGetSurvey": return GetSurvey(Read<IntGetSurveyRequest>(body));
                case "IntGetSurveySection": return GetSurveySection(Read<IntGetSurveySectionRequest>(body));
                case "IntGetMissingResultSections": return GetMissingResultSections(Read<IntGetMissingResultSectionsRequest>(body));
                case "IntUploadResultsWithMetaData": return UploadResults(Read<IntUploadResultsWithMetaDataRequest>(body));
                case "ResultsFileDelete": return ResultsFileDelete(Read<ResultsFileDeleteRequest>(body));
                case "GetSyncServicePath": return GetSyncServicePath(Part(body, "userName"), requestUrl);
                case "IsRefNoValid": return IsRefNoValid(Part(body, "refNumber"));
                case "GetMissingParts": return GetMissingParts(Part(body, "refNumber"), int.Parse(Part(body, "filesize")), int.Parse(Part(body, "SectionsCount")));
                case "DoUpload": return DoUpload(Part(body, "refNumber"), Convert.FromBase64String(Part(body, "data")), int.Parse(Part(body, "part")), int.Parse(Part(body, "numberOfParts")));
                // An unknown operation throws and the client gets a 500 fault naming it.
                default: throw new InvalidOperationException("Unknown operation " + body.Name);
            }
        }

        #endregion

        #region Users and keys

        /// <summary>users.txt columns: name, password, sync URL. Null when the user is unknown.</summary>
        string[] FindUser(string user)
        {
            string file = Path.Combine(data, "users.txt");
            // The first line whose first column equals user, compared case-sensitively; null when
            // users.txt is missing or no line matches.
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).FirstOrDefault(c => c[0] == user) : null;
        }

        /// <summary>
        /// A ServerKey.xml in the data folder overrides the embedded one; it must hold the private
        /// key, as CheckPassword decrypts with it, and it is read again on each call.
        /// </summary>
        string ServerKey()
        {
            string file = Path.Combine(data, "ServerKey.xml");
            if (File.Exists(file))
            {
                return File.ReadAllText(file);
            }
            using (Stream s = typeof(SyncServer).Assembly.GetManifestResourceStream("ServerKey.xml"))
            {
                return new StreamReader(s).ReadToEnd();
            }
        }

        /// <summary>SUCCESS, LOGINFAILED (unknown user, wrong password) or PASSWORDDECRYPTIONFAILED.</summary>
        REPLY_CODES CheckPassword(string user, string encryptedPassword)
        {
            // An unknown user fails before any decryption is tried.
            string[] columns = FindUser(user);
            if (columns == null)
            {
                return REPLY_CODES.LOGINFAILED;
            }
            string password;
            try
            {
                password = Decrypt(encryptedPassword, ServerKey());
            }
            catch (Exception)
            {
                return REPLY_CODES.PASSWORDDECRYPTIONFAILED;
            }
            // The decrypted password is compared as an exact, case-sensitive string with the
            // second column.
            return password == columns[1] ? REPLY_CODES.SUCCESS : REPLY_CODES.LOGINFAILED;
        }

        /// <summary>The user's sync URL from users.txt, or this server's own URL when none is set.</summary>
        string SyncUrlOf(string[] columns, Uri requestUrl)
        {
            return columns.Length > 2 && columns[2] != string.Empty ? columns[2] : "http://" + requestUrl.Authority + SERVICE_PATH;
        }

        object UserLogin(IntUserLoginRequest r, Uri requestUrl)
        {
            string[] columns = FindUser(r.Username);
            REPLY_CODES code;
            // USER_MOVED when the user's sync URL differs from the request URL in scheme, host,
            // port or path (the query is ignored, case is not); this check comes before the
            // password, so a moved user gets USER_MOVED even with a wrong password.
            if (columns != null && columns.Length > 2 && columns[2] != string.Empty &&
                !string.Equals(new Uri(columns[2]).GetLeftPart(UriPartial.Path), requestUrl.GetLeftPart(UriPartial.Path), StringComparison.OrdinalIgnoreCase))
            {
                code = REPLY_CODES.USER_MOVED;
            }
            else
            {
                code = CheckPassword(r.Username, r.EncryptedPassword);
            }
            // The success flag follows the code, and the message is the code's enum name.
            return new IntUserLoginResponse(code == REPLY_CODES.SUCCESS, (int)code, code.ToString());
        }

        object GetSyncServicePath(string user, Uri requestUrl)
        {
            // Needs no password; an unknown user gets an empty result rather than a fault.
            string[] columns = FindUser(user);
            return new XElement(Tns + "GetSyncServicePathResponse",
                                new XElement(Tns + "GetSyncServicePathResult", columns == null ? string.Empty : SyncUrlOf(columns, requestUrl)));
        }

        /// <summary>Each user's 1024-bit key pair and serial, made on first use and kept in keys/.</summary>
        object GetEncryptionKey(IntGetEncryptionKeyRequest r)
        {
            REPLY_CODES code = CheckPassword(r.Username, r.EncryptedPassword);
            if (code != REPLY_CODES.SUCCESS)
            {
                return new IntGetEncryptionKeyResponse((int)code, string.Empty, string.Empty);
            }
            string keys = Path.Combine(data, "keys");
            string keyFile = Path.Combine(keys, r.Username + ".xml");
            string serialFile = Path.Combine(keys, r.Username + ".serial");
            // The key and serial are made only when the key file is missing, so later calls return
            // the same pair; the serial is 32 upper-case hex digits from a GUID.
            if (!File.Exists(keyFile))
            {
                Directory.CreateDirectory(keys);
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
                {
                    rsa.PersistKeyInCsp = false;
                    File.WriteAllText(keyFile, rsa.ToXmlString(true));
                }
                File.WriteAllText(serialFile, Guid.NewGuid().ToString("N").ToUpperInvariant());
            }
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.PersistKeyInCsp = false;
                rsa.FromXmlString(File.ReadAllText(keyFile));
                // Only the public half is sent; the private half stays in keys/ for
                // DecryptResults.
                return new IntGetEncryptionKeyResponse((int)REPLY_CODES.SUCCESS, File.ReadAllText(serialFile), rsa.ToXmlString(false));
            }
        }

        #endregion

        #region Surveys

        string SurveyDir(string user, string folder)
        {
            return Path.Combine(data, "surveys", user, folder);
        }

        /// <summary>The user's survey folder whose folder name or name.txt equals id, or null.</summary>
        string FindSurvey(string user, string id)
        {
            string dir = Path.Combine(data, "surveys", user);
            // The first directory whose folder name or trimmed name.txt equals id, in the order
            // GetDirectories returns them; null when the user has no surveys folder.
            return Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => Path.GetFileName(d) == id || ReadText(d, "name.txt") == id) : null;
        }

        static string ReadText(string dir, string file)
        {
            string path = Path.Combine(dir, file);
            // Trimmed so a trailing newline does not matter; a missing file reads as an empty
            // string.
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }

        object GetSurveysAvailable(IntGetSurveysAvailableRequest r)
        {
            REPLY_CODES code = CheckPassword(r.Username, r.EncryptedPassword);
            string dir = Path.Combine(data, "surveys", r.Username);
            // A failed login gives its code with no surveys; a user with no surveys folder gets
            // SUCCESS with an empty list.
            if (code != REPLY_CODES.SUCCESS || !Directory.Exists(dir))
            {
                return new IntGetSurveysAvailableResponse((int)code, new SurveyInfo[0]);
            }
            // Sorted by path so the list keeps its order between calls.
            SurveyInfo[] surveys = Directory.GetDirectories(dir).OrderBy(d => d).Select(d =>
            {
                // A folder without survey.zip is still listed, with FileLength 0.
                FileInfo zip = new FileInfo(Path.Combine(d, "survey.zip"));
                ProjectStatus status;
                return new SurveyInfo
                {
                    DisplayName = ReadText(d, "name.txt"),
                    WebHostVersion = 3,
                    FileName = zip.Name,
                    Id = Path.GetFileName(d),
                    Version = ReadText(d, "version.txt"),
                    Date = zip.LastWriteTimeUtc,
                    FileLength = zip.Exists ? (int)zip.Length : 0,
                    Status = Enum.TryParse(ReadText(d, "status.txt"), out status) ? status : ProjectStatus.Live,
                    ServerPath = "surveys/" + r.Username + "/" + Path.GetFileName(d)
                };
            }).ToArray();
            return new IntGetSurveysAvailableResponse((int)REPLY_CODES.SUCCESS, surveys);
        }

        /// <summary>The zip's bytes, or null with the reply code when the call is refused.</summary>
        byte[] SurveyZip(string user, string password, string folder, string zipName, out REPLY_CODES code)
        {
            code = CheckPassword(user, password);
            if (code != REPLY_CODES.SUCCESS)
            {
                return null;
            }
            // Path.GetFileName strips any folders from zipName, so only files directly in the
            // survey folder are read; no name means survey.zip.
            string zip = Path.Combine(SurveyDir(user, folder), string.IsNullOrEmpty(zipName) ? "survey.zip" : Path.GetFileName(zipName));
            if (!File.Exists(zip))
            {
                code = REPLY_CODES.SURVEYZIPMISSING;
                return null;
            }
            return File.ReadAllBytes(zip);
        }

        object GetSurvey(IntGetSurveyRequest r)
        {
            REPLY_CODES code;
            // On refusal zip is null and is sent back with the failing code.
            byte[] zip = SurveyZip(r.Username, r.Password, r.Folder, r.ZipName, out code);
            return new IntGetSurveyResponse((int)code, zip);
        }

        object GetSurveySection(IntGetSurveySectionRequest r)
        {
            REPLY_CODES code;
            byte[] zip = SurveyZip(r.Username, r.Password, r.Folder, r.ZipName, out code);
            // The version must equal the trimmed version.txt exactly; a mismatch wins over a bad
            // range.
            if (zip != null && ReadText(SurveyDir(r.Username, r.Folder), "version.txt") != r.Version)
            {
                code = REPLY_CODES.VERSIONWRONG;
            }
            else if (zip != null && (r.Start < 0 || r.Length <= 0 || r.Start + r.Length > zip.Length))
            {
                code = REPLY_CODES.UNKNOWNFAILURE;
            }
            // Also covers a failed login or missing zip from SurveyZip.
            if (code != REPLY_CODES.SUCCESS)
            {
                return new IntGetSurveySectionResponse((int)code, null);
            }
            byte[] section = new byte[r.Length];
            Array.Copy(zip, r.Start, section, 0, r.Length);
            return new IntGetSurveySectionResponse((int)REPLY_CODES.SUCCESS, section);
        }

        #endregion

        #region Results upload

        /// <summary>
        /// Parts wait in uploads/&lt;response id&gt;/&lt;n&gt;.part, with info.txt holding the part
        /// count and file size; the whole zip goes to results/&lt;user&gt;/&lt;response id&gt;.zip.
        /// </summary>
        string UploadDir(string responseId)
        {
            // GetFileName keeps the id to one folder name under uploads.
            return Path.Combine(data, "uploads", Path.GetFileName(responseId));
        }

        /// <summary>
        /// Searches the results of every user, so a finished zip with this id under any user
        /// counts; null when no results folder exists.
        /// </summary>
        string ResultZip(string responseId)
        {
            string results = Path.Combine(data, "results");
            return Directory.Exists(results) ? Directory.GetFiles(results, Path.GetFileName(responseId) + ".zip", SearchOption.AllDirectories).FirstOrDefault() : null;
        }

        static int[] MissingParts(string dir, int count)
        {
            // Part numbers start at 1: count 3 with 1.part and 3.part present gives [2]; count 0
            // gives an empty array.
            return Enumerable.Range(1, count).Where(n => !File.Exists(Path.Combine(dir, n + ".part"))).ToArray();
        }

        /// <summary>Starts over when the part count or size differs from what was announced before.</summary>
        static int[] Announce(string dir, int filesize, int count)
        {
            // info.txt holds "count<TAB>filesize", the form Assemble reads back.
            string info = count + "\t" + filesize;
            string infoFile = Path.Combine(dir, "info.txt");
            // The same announcement keeps parts already received, so an upload can resume; a
            // different one deletes them all.
            if (!File.Exists(infoFile) || File.ReadAllText(infoFile) != info)
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
                Directory.CreateDirectory(dir);
                File.WriteAllText(infoFile, info);
            }
            return MissingParts(dir, count);
        }

        object GetMissingResultSections(IntGetMissingResultSectionsRequest r)
        {
            // A response already assembled reports nothing missing; the reply always carries true
            // and SUCCESS.
            int[] missing = ResultZip(r.ResponseId) != null ? new int[0] : Announce(UploadDir(r.ResponseId), r.filesize, r.SectionsCount);
            return new IntGetMissingResultSectionsResponse(true, missing, (int)REPLY_CODES.SUCCESS);
        }

        /// <summary>Joins the parts when all are there; false when some are missing or the size is wrong.</summary>
        static bool Assemble(string dir, int count, string target)
        {
            if (MissingParts(dir, count).Length > 0)
            {
                return false;
            }
            // Parts are joined in number order, 1 to count.
            byte[] whole = Enumerable.Range(1, count).SelectMany(n => File.ReadAllBytes(Path.Combine(dir, n + ".part"))).ToArray();
            string infoFile = Path.Combine(dir, "info.txt");
            // A total that differs from the announced filesize deletes all parts, so every part
            // must be sent again; without info.txt the size is not checked.
            if (File.Exists(infoFile) && whole.Length != int.Parse(File.ReadAllText(infoFile).Split('\t')[1]))
            {
                Directory.Delete(dir, true);
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllBytes(target, whole);
            // The parts folder is removed once the whole file is written, so only the zip remains.
            Directory.Delete(dir, true);
            return true;
        }

        /// <summary>
        /// PARTIALSUCCESS while parts are missing, SUCCESS once the zip is whole. Part 0 asks to
        /// finish a file whose parts have all arrived.
        /// </summary>
        object UploadResults(IntUploadResultsWithMetaDataRequest r)
        {
            // Checks run in order: password, then the survey folder, then whether the result is
            // already whole; a finished upload is acknowledged with SUCCESS and nothing is
            // written.
            REPLY_CODES code = CheckPassword(r.Username, r.EncryptedPassword);
            if (code == REPLY_CODES.SUCCESS && FindSurvey(r.Username, r.Folder) == null)
            {
                code = REPLY_CODES.SURVEYMISSING;
            }
            else if (code == REPLY_CODES.SUCCESS && ResultZip(r.UploadId) == null)
            {
                string dir = UploadDir(r.UploadId);
                // A chunk in 1..numchunks is stored; null data is stored as an empty part.
                if (r.chunk >= 1 && r.chunk <= r.numchunks)
                {
                    Directory.CreateDirectory(dir);
                    File.WriteAllBytes(Path.Combine(dir, r.chunk + ".part"), r.data ?? new byte[0]);
                }
                else if (r.chunk != 0)
                {
                    code = REPLY_CODES.UNKNOWNFAILURE;
                }
                // With numchunks 3: after chunks 1 and 2 the answer is PARTIALSUCCESS, and after
                // chunk 3 the zip is written and the answer is SUCCESS.
                if (code == REPLY_CODES.SUCCESS && !Assemble(dir, r.numchunks, Path.Combine(data, "results", r.Username, Path.GetFileName(r.UploadId) + ".zip")))
                {
                    code = REPLY_CODES.PARTIALSUCCESS;
                }
            }
            return new IntUploadResultsWithMetaDataResponse(code == REPLY_CODES.SUCCESS, (int)code);
        }

        /// <summary>Records that the device deleted its copy: a line in results/deleted.txt.</summary>
        object ResultsFileDelete(ResultsFileDeleteRequest r)
        {
            Directory.CreateDirectory(Path.Combine(data, "results"));
            // Needs no password; the uploadGuid and DeviceId are appended, and the null reply
            // gives an empty SOAP body.
            File.AppendAllText(Path.Combine(data, "results", "deleted.txt"), r.uploadGuid + "\t" + r.DeviceId + Environment.NewLine);
            return null;
        }

        #endregion

        #region Support upload

        /// <summary>
        /// The names of SupportUploadShared.ServerErrorCode this service answers with. The enum is
        /// not linked in, so that tests referencing both assemblies see that type once.
        /// </summary>
        enum ServerErrorCode { NoError, RefNoValid, RefNoInvalid, RefNoUsed, FileUploadError, PartialSuccess, Success }

        /// <summary>
        /// Valid reference numbers are the lines of support/refs.txt; a number is used once
        /// support/&lt;ref&gt;.zip has arrived whole. Parts wait in support/&lt;ref&gt;/.
        /// </summary>
        ServerErrorCode RefState(string refNumber)
        {
            string refs = Path.Combine(data, "support", "refs.txt");
            // Lines are trimmed before comparing but refNumber is not, so a number with spaces
            // never matches.
            if (string.IsNullOrWhiteSpace(refNumber) || !File.Exists(refs) || !File.ReadAllLines(refs).Any(l => l.Trim() == refNumber))
            {
                return ServerErrorCode.RefNoInvalid;
            }
            // Once a whole support/<ref>.zip exists the number reads as used, and later uploads
            // for it are refused.
            return File.Exists(Path.Combine(data, "support", Path.GetFileName(refNumber) + ".zip")) ? ServerErrorCode.RefNoUsed : ServerErrorCode.RefNoValid;
        }

        object IsRefNoValid(string refNumber)
        {
            ServerErrorCode state = RefState(refNumber);
            // The result is "true" only for a valid, unused number; ErrorCode carries the state's
            // enum name.
            return new XElement(Tempuri + "IsRefNoValidResponse",
                                new XElement(Tempuri + "IsRefNoValidResult", state == ServerErrorCode.RefNoValid ? "true" : "false"),
                                new XElement(Tempuri + "ErrorCode", state));
        }

        object GetMissingParts(string refNumber, int filesize, int count)
        {
            ServerErrorCode state = RefState(refNumber);
            // Parts for a valid number wait in support/<ref>/ and follow the same
            // announce-and-resume rules as results; an invalid or used number gets no missing
            // parts.
            int[] missing = state == ServerErrorCode.RefNoValid ? Announce(Path.Combine(data, "support", refNumber), filesize, count) : new int[0];
            return new XElement(Tempuri + "GetMissingPartsResponse",
                                new XElement(Tempuri + "GetMissingPartsResult", state == ServerErrorCode.RefNoValid ? "true" : "false"),
                                new XElement(Tempuri + "MissingSections", new XAttribute(XNamespace.Xmlns + "a", Arrays), missing.Select(n => new XElement(Arrays + "int", n))),
                                new XElement(Tempuri + "ErrorCode", state == ServerErrorCode.RefNoValid ? ServerErrorCode.NoError : state));
        }

        object DoUpload(string refNumber, byte[] bytes, int part, int count)
        {
            ServerErrorCode code = RefState(refNumber);
            if (code == ServerErrorCode.RefNoValid)
            {
                string dir = Path.Combine(data, "support", refNumber);
                // Part numbers outside 1..count give FileUploadError and nothing is stored.
                if (part < 1 || part > count)
                {
                    code = ServerErrorCode.FileUploadError;
                }
                else
                {
                    Directory.CreateDirectory(dir);
                    File.WriteAllBytes(Path.Combine(dir, part + ".part"), bytes);
                    // Success once every part is there and the size matches; the whole zip then
                    // makes RefState report the number as used.
                    code = Assemble(dir, count, Path.Combine(data, "support", refNumber + ".zip")) ? ServerErrorCode.Success : ServerErrorCode.PartialSuccess;
                }
            }
            return new XElement(Tempuri + "DoUploadResponse", new XElement(Tempuri + "ErrorCode", code));
        }

        #endregion
    }
}
