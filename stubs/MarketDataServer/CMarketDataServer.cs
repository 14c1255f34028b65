// Stand-in for the market data web sites (Finam, Yahoo, RTS, RBC) that the import code of
// 001_Raldevel/src/ImportMarketData downloads from. It listens on 127.0.0.1 as the HTTP proxy that
// the program's proxy setting names (CMiscSettings ProxyAddress -> CMarketDataImportManager.WebProxy
// -> CWebQuery.Proxy), so the requests for the sites' addresses come here and nothing goes out.
// Each site's answer is computed from a quotes data file (see CQuotes).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MarketDataServer
{
    /// <summary>
    /// HTTP proxy on 127.0.0.1 that answers the GET requests for the Finam, Yahoo, RTS and RBC
    /// addresses (absolute address in the request line, or a path with a Host header) from the
    /// quotes. Any other address is 404 Not Found; CONNECT and other methods are 405.
    /// </summary>
    public class CMarketDataServer
    {
        #region Fields

        private readonly CQuotes Quotes_;
        private readonly List<CSite> Sites_ = new List<CSite>();
        private TcpListener Listener_;
        private Thread AcceptThread_;
        private int Port_;
        private TextWriter Log_;

        #endregion

        #region Constructors

        /// <summary>
        /// Quotes from a file of ticker,date,open,high,low,close,volume lines.
        /// </summary>
        public CMarketDataServer(string quotesFileName) : this(CQuotes.Load(quotesFileName))
        {
        }

        public CMarketDataServer(CQuotes quotes)
        {
            Quotes_ = quotes;
            Sites_.Add(new CFinamSite(quotes));
            Sites_.Add(new CYahooSite(quotes));
            Sites_.Add(new CRtsSite(quotes));
            Sites_.Add(new CRbcSite(quotes));
        }

        #endregion

        #region Properties

        public CQuotes Quotes
        {
            get { return Quotes_; }
        }

        /// <summary>
        /// The port listened on (the one chosen by the system when Start was given 0).
        /// </summary>
        public int Port
        {
            get { return Port_; }
        }

        /// <summary>
        /// The address to give as the proxy, e.g. "http://127.0.0.1:8888/".
        /// </summary>
        public string ProxyAddress
        {
            get { return "http://127.0.0.1:" + Port_ + "/"; }
        }

        public bool IsRunning
        {
            get { return Listener_ != null; }
        }

        /// <summary>
        /// When set, one line per request (request line and status) is written to it.
        /// </summary>
        public TextWriter Log
        {
            get { return Log_; }
            set { Log_ = value; }
        }

        #endregion

        #region Start, Stop

        /// <summary>
        /// Starts listening on 127.0.0.1:port (0 takes a free port, see Port).
        /// </summary>
        public void Start(int port)
        {
            if (Listener_ != null)
                throw new InvalidOperationException("The server is already running on port " + Port_ + ".");
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port_ = ((IPEndPoint)listener.LocalEndpoint).Port;
            Listener_ = listener;
            AcceptThread_ = new Thread(AcceptLoop);
            AcceptThread_.IsBackground = true;
            AcceptThread_.Name = "MarketDataServer " + Port_;
            AcceptThread_.Start(listener);
        }

        public void Stop()
        {
            TcpListener listener = Listener_;
            if (listener == null)
                return;
            Listener_ = null;
            listener.Stop();
            if (AcceptThread_ != null && AcceptThread_ != Thread.CurrentThread)
                AcceptThread_.Join(5000);
            AcceptThread_ = null;
        }

        private void AcceptLoop(object state)
        {
            TcpListener listener = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(Serve, client);
            }
        }

        #endregion

        #region Answering

        /// <summary>
        /// The answer to a GET of the address, as the site it names would give it.
        /// </summary>
        public CHttpAnswer Answer(Uri uri)
        {
            NameValueCollection query = CSite.ParseQuery(uri);
            foreach (CSite site in Sites_)
                if (site.Handles(uri, query))
                    return site.Answer(uri, query);
            return CHttpAnswer.NotFound(uri.AbsolutePath);
        }

        private void Serve(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                using (client)
                {
                    client.ReceiveTimeout = 10000;
                    client.SendTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    string[] head = ReadHead(stream);
                    if (head == null || head.Length == 0)
                        return;
                    string requestLine = head[0];
                    CHttpAnswer answer;
                    bool isHead = false;
                    string[] parts = requestLine.Split(' ');
                    if (parts.Length != 3 || !parts[2].StartsWith("HTTP/"))
                        answer = CHttpAnswer.Error(400, "Bad Request");
                    else if (parts[0] != "GET" && parts[0] != "HEAD")
                        answer = CHttpAnswer.Error(405, "Method Not Allowed");
                    else
                    {
                        isHead = parts[0] == "HEAD";
                        Uri uri = GetUri(parts[1], head);
                        answer = uri == null ? CHttpAnswer.Error(400, "Bad Request") : Answer(uri);
                    }
                    Write(stream, answer, isHead);
                    TextWriter log = Log_;
                    if (log != null)
                        lock (log)
                            log.WriteLine(requestLine + " -> " + answer.StatusCode + " (" + answer.Body.Length + " bytes)");
                }
            }
            catch (Exception x)
            {
                TextWriter log = Log_;
                if (log != null)
                    lock (log)
                        log.WriteLine("error: " + x.Message);
            }
        }

        /// <summary>
        /// The request line and the header lines, up to the empty line.
        /// </summary>
        private static string[] ReadHead(Stream stream)
        {
            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder();
            int total = 0;
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0 || ++total > 65536)
                    return lines.ToArray();
                if (b == '\n')
                {
                    string s = line.ToString().TrimEnd('\r');
                    line.Length = 0;
                    if (s.Length == 0)
                    {
                        if (lines.Count > 0)
                            return lines.ToArray();
                        continue;
                    }
                    lines.Add(s);
                }
                else
                    line.Append((char)b);
            }
        }

        /// <summary>
        /// The absolute address of a proxy request, or the path joined to the Host header.
        /// </summary>
        private static Uri GetUri(string target, string[] head)
        {
            Uri uri;
            if (Uri.TryCreate(target, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return uri;
            if (!target.StartsWith("/"))
                return null;
            for (int i = 1; i < head.Length; i++)
            {
                int colon = head[i].IndexOf(':');
                if (colon > 0 && head[i].Substring(0, colon).Trim().Equals("Host", StringComparison.OrdinalIgnoreCase))
                    if (Uri.TryCreate("http://" + head[i].Substring(colon + 1).Trim() + target, UriKind.Absolute, out uri))
                        return uri;
            }
            return null;
        }

        private static void Write(Stream stream, CHttpAnswer answer, bool isHead)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("HTTP/1.1 ").Append(answer.StatusCode).Append(' ').Append(answer.Reason).Append("\r\n");
            sb.Append("Content-Type: ").Append(answer.ContentType).Append("\r\n");
            sb.Append("Content-Length: ").Append(answer.Body.Length).Append("\r\n");
            sb.Append("Connection: close\r\n");
            sb.Append("Proxy-Connection: close\r\n");
            sb.Append("\r\n");
            byte[] head = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(head, 0, head.Length);
            if (!isHead)
                stream.Write(answer.Body, 0, answer.Body.Length);
            stream.Flush();
        }

        #endregion
    }
}
