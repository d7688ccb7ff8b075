using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using SolvaTix;
using SymeMex.Models;

namespace WebServer
{
    /// <summary>
    /// The local server the survey screen's browser talks to. GET / (or /&lt;number&gt;) gives the
    /// interviewer page with the session written into it; GET of any other path gives that file from
    /// the survey folder or the interviewer folder. POST / takes "code" (InterviewerCodes) and
    /// "state" (the page's answers); POST /click takes a media button or signature "id".
    /// </summary>
    public class MobileServer : CsHTTPServer
    {
        public static MobileServer Instance { get; } = new MobileServer();

        private static readonly object padlock = new object();

        private static SurveyViewModel Survey
        {
            get { return SolvaTix.Utils.Locator.Survey; }
        }

        private static string InterviewerFolder
        {
            get { return Path.Combine(AssetManager.GetFolder(), Constants.JSINT_FOLDER); }
        }

        /// <summary>
        /// Starts the server if it is not running. Returns true when a new interview begins (a
        /// restart, or the server was stopped) and false when the running one continues.
        /// </summary>
        public bool Start(bool restart)
        {
            lock (padlock)
            {
                bool fresh = restart || !IsRunning;
                if (!IsRunning)
                {
                    StartListening();
                }
                if (fresh)
                {
                    Survey.StartInterview();
                }
                return fresh;
            }
        }

        public void Stop()
        {
            lock (padlock)
            {
                StopListening();
            }
        }

        public override void OnResponse(ref HTTPRequestStruct rq, ref HTTPResponseStruct rp)
        {
            string path = Uri.UnescapeDataString(rq.URL).TrimStart('/');
            if (rq.Method == "POST")
            {
                NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(rq.BodyData));
                SetBody(ref rp, "text/plain", Post(path, form));
            }
            else if (path.All(char.IsDigit))
            {
                SetBody(ref rp, "text/html; charset=utf-8", Page());
            }
            else
            {
                string file = FindFile(Survey.Surveyfoldername, path) ?? FindFile(InterviewerFolder, path);
                if (file == null)
                {
                    rp.status = (int)RespState.NOT_FOUND;
                    return;
                }
                rp.Headers["Content-Type"] = MimeMapping.GetMimeMapping(file);
                rp.fs = File.OpenRead(file);
            }
        }

        private static string Post(string path, NameValueCollection form)
        {
            switch (path)
            {
                case "click":
                    Survey.DoHandleClick(form["id"]);
                    return string.Empty;
                default:
                    if (form["state"] != null)
                    {
                        Survey.InterviewData = form["state"];
                    }
                    int code;
                    int.TryParse(form["code"], out code);
                    Survey.Navigate(code);
                    return string.Empty;
            }
        }

        /// <summary>
        /// The interviewer page, with the survey file, site id, saved state and partial name put in
        /// place of its &lt;!--SESSION--&gt; mark.
        /// </summary>
        private static string Page()
        {
            string html = File.ReadAllText(Path.Combine(InterviewerFolder, "index.html"));
            string session = "<script type=\"text/javascript\">var session = { surveyFile: \"" + HttpUtility.JavaScriptStringEncode(Survey.Surveyfilename)
                + "\", siteId: \"" + HttpUtility.JavaScriptStringEncode(Survey.SiteId)
                + "\", state: \"" + HttpUtility.JavaScriptStringEncode(Survey.InterviewData)
                + "\", partialName: \"" + HttpUtility.JavaScriptStringEncode(Survey.PartialSaveName) + "\" };</script>";
            return html.Replace("<!--SESSION-->", session);
        }

        /// <summary>
        /// The file at path under root, or null; paths leading out of root are refused.
        /// </summary>
        private static string FindFile(string root, string path)
        {
            if (string.IsNullOrEmpty(root))
            {
                return null;
            }
            string rootFull = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(rootFull, path));
            return file.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase) && File.Exists(file) ? file : null;
        }

        private static void SetBody(ref HTTPResponseStruct rp, string contentType, string body)
        {
            rp.Headers["Content-Type"] = contentType;
            rp.Headers["Cache-Control"] = "no-cache";
            rp.BodyData = Encoding.UTF8.GetBytes(body);
            rp.BodySize = rp.BodyData.Length;
        }
    }
}
