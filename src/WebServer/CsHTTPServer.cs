/*
 * Serves HTTP on the loopback address for a subclass that supplies only OnResponse. StartListening
 * binds to a port the system picks, publishes it in the static portNum and starts an accept loop
 * on a background thread, which queues each connection to the thread pool. There each request is
 * parsed, passed with an OK response to OnResponse, written back and the socket closed, so every
 * connection carries exactly one exchange. An exception from OnResponse is logged and answered as
 * BAD_REQUEST with an empty body, and StopListening ends the loop by stopping the listener under
 * it.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolvaTix;

namespace WebServer
{
    /// <summary>
    /// A small HTTP/1.1 server on 127.0.0.1. Each request is read with the RState machine into an
    /// HTTPRequestStruct, handed to OnResponse, answered from the HTTPResponseStruct and the
    /// connection closed.
    /// </summary>
    public abstract class CsHTTPServer
    {
        /// <summary>
        /// The port the last started server listens on; the system picks a free one.
        /// </summary>
        public static int portNum;

        /// <summary>
        /// Null whenever the server is stopped; IsRunning reads it and StopListening clears it.
        /// </summary>
        private TcpListener listener;

        public bool IsRunning
        {
            get { return listener != null; }
        }

        public abstract void OnResponse(ref HTTPRequestStruct rq, ref HTTPResponseStruct rp);

        protected void StartListening()
        {
            // Port 0 lets the system choose any free port, and IPAddress.Loopback keeps the
            // listener out of reach of other machines.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            portNum = ((IPEndPoint)listener.LocalEndpoint).Port;
            Logging.Instance.LogMessage("CsHTTPServer: listening on 127.0.0.1:" + portNum.ToString());
            // The loop keeps its own reference, so StopListening clearing the field or a later
            // StartListening replacing it does not change which listener this thread accepts from.
            TcpListener own = listener;
            new Thread(() => AcceptLoop(own)) { IsBackground = true, Name = "CsHTTPServer" }.Start();
        }

        /// <summary>
        /// Stops accepting; requests already being answered finish on their own threads.
        /// </summary>
        protected void StopListening()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        private void AcceptLoop(TcpListener own)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = own.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // AcceptTcpClient throws once the listener is stopped, which is how this
                    // thread ends.
                    return;
                }
                // client is declared inside the loop, so each queued lambda captures its own
                // connection, and a slow client never delays the next accept.
                ThreadPool.QueueUserWorkItem(_ => HandleClient(client));
            }
        }

        private void HandleClient(TcpClient client)
        {
            try
            {
                // Disposing both when the block ends closes the connection after one response,
                // which the Connection: close header announces.
                using (client)
                using (NetworkStream ns = client.GetStream())
                {
                    HTTPRequestStruct rq;
                    if (!ReadRequest(ns, out rq))
                    {
                        // A peer that closes before the request is complete gets no reply.
                        return;
                    }
                    // OnResponse starts from an OK status with an empty header table it may fill.
                    HTTPResponseStruct rp = new HTTPResponseStruct { status = (int)RespState.OK, version = "HTTP/1.1", Headers = new Hashtable() };
                    try
                    {
                        OnResponse(ref rq, ref rp);
                    }
                    catch (Exception e)
                    {
                        Logging.Instance.LogMessage("CsHTTPServer: exception answering " + rq.URL + ": " + e.ToString());
                        rp.status = (int)RespState.BAD_REQUEST;
                        rp.BodyData = null;
                        rp.fs = null;
                    }
                    WriteResponse(ns, rp);
                }
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("CsHTTPServer: connection error: " + e.Message);
            }
        }

        /// <summary>
        /// Walks the request one byte at a time: method, URL, URL parameters (decoded into Args),
        /// version, headers (keys ignore case), then Content-Length bytes of body.
        /// </summary>
        private static bool ReadRequest(Stream ns, out HTTPRequestStruct rq)
        {
            // Empty strings let the parser append with +=, and the empty body stands when there is
            // no Content-Length.
            rq = new HTTPRequestStruct
            {
                Method = string.Empty,
                URL = string.Empty,
                Version = string.Empty,
                Args = new Hashtable(),
                Headers = new Hashtable(StringComparer.OrdinalIgnoreCase),
                BodyData = new byte[0]
            };
            RState state = RState.METHOD;
            StringBuilder key = new StringBuilder();
            StringBuilder value = new StringBuilder();
            int bodyRead = 0;
            byte[] buffer = new byte[Constants.BUFFER_SIZE];
            while (state != RState.OK)
            {
                int read = ns.Read(buffer, 0, buffer.Length);
                // Zero bytes means the peer closed early, and the partial request is dropped.
                if (read <= 0)
                {
                    return false;
                }
                // Stopping at OK ignores any bytes that follow the body in this buffer.
                for (int i = 0; i < read && state != RState.OK; i++)
                {
                    char c = (char)buffer[i];
                    switch (state)
                    {
                        case RState.METHOD:
                            if (c == ' ') { state = RState.URL; } else { rq.Method += c; }
                            break;
                        case RState.URL:
                            // Execute marks a URL that had a query string, even an empty one.
                            if (c == '?') { rq.Execute = true; state = RState.URLPARM; }
                            else if (c == ' ') { state = RState.VERSION; }
                            else { rq.URL += c; }
                            break;
                        case RState.URLPARM:
                        case RState.URLVALUE:
                            if (c == '&' || c == ' ')
                            {
                                if (key.Length > 0)
                                {
                                    // The plus sign becomes a space before unescaping, so an
                                    // encoded %2B stays a plus. For example, "?x=1&y=b+c" gives x
                                    // "1" and y "b c". A key with no "=" gets an empty value, and
                                    // one with an empty name is skipped.
                                    rq.Args[Uri.UnescapeDataString(key.ToString())] = Uri.UnescapeDataString(value.ToString().Replace('+', ' '));
                                }
                                key.Clear();
                                value.Clear();
                                state = c == ' ' ? RState.VERSION : RState.URLPARM;
                            }
                            else if (c == '=' && state == RState.URLPARM) { state = RState.URLVALUE; }
                            else if (state == RState.URLPARM) { key.Append(c); }
                            else { value.Append(c); }
                            break;
                        case RState.VERSION:
                            // The carriage return is dropped and the line feed ends the request
                            // line.
                            if (c == '\n') { state = RState.HEADERKEY; } else if (c != '\r') { rq.Version += c; }
                            break;
                        case RState.HEADERKEY:
                            if (c == '\n')
                            {
                                // A blank line ends the headers.
                                int size;
                                // A missing or non-numeric Content-Length leaves size at 0, so no
                                // body is read.
                                int.TryParse((string)rq.Headers["Content-Length"], out size);
                                rq.BodySize = size;
                                rq.BodyData = new byte[size];
                                state = size > 0 ? RState.BODY : RState.OK;
                            }
                            else if (c == ':') { state = RState.HEADERVALUE; }
                            else if (c != '\r') { key.Append(c); }
                            break;
                        case RState.HEADERVALUE:
                            if (c == '\n')
                            {
                                // A repeated header overwrites the earlier value.
                                rq.Headers[key.ToString().Trim()] = value.ToString().Trim();
                                key.Clear();
                                value.Clear();
                                state = RState.HEADERKEY;
                            }
                            else if (c != '\r') { value.Append(c); }
                            break;
                        case RState.BODY:
                            // Takes what is left of this buffer or what the body still needs,
                            // whichever is smaller. With read 100, i 60 and BodySize 50, count is
                            // 40, and the remaining 10 bytes come from the next read.
                            int count = Math.Min(read - i, rq.BodySize - bodyRead);
                            Array.Copy(buffer, i, rq.BodyData, bodyRead, count);
                            bodyRead += count;
                            // Minus one because the loop's i++ moves past the last copied byte.
                            i += count - 1;
                            if (bodyRead == rq.BodySize) { state = RState.OK; }
                            break;
                    }
                }
            }
            return true;
        }

        private static void WriteResponse(Stream ns, HTTPResponseStruct rp)
        {
            // A stream takes precedence over BodyData when both are set.
            long length = rp.fs != null ? rp.fs.Length : (rp.BodyData != null ? rp.BodyData.Length : 0);
            StringBuilder head = new StringBuilder();
            // The reason phrase is the RespState member name, and a status with no member gets an
            // empty phrase.
            head.Append(rp.version + " " + rp.status.ToString() + " " + Enum.GetName(typeof(RespState), rp.status) + "\r\n");
            foreach (DictionaryEntry header in rp.Headers)
            {
                head.Append(header.Key + ": " + header.Value + "\r\n");
            }
            // These follow the handler's headers, so a handler that sets either one itself sends
            // that header twice.
            head.Append("Content-Length: " + length.ToString() + "\r\nConnection: close\r\n\r\n");
            // Encoding.ASCII writes any non-ASCII header character as '?'.
            byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
            ns.Write(headBytes, 0, headBytes.Length);
            if (rp.fs != null)
            {
                // The response owns the stream, which is closed once it has been copied out.
                using (rp.fs)
                {
                    rp.fs.CopyTo(ns);
                }
            }
            else if (rp.BodyData != null)
            {
                ns.Write(rp.BodyData, 0, rp.BodyData.Length);
            }
            ns.Flush();
        }
    }
}
