/*
 * Sends synchronous HTTP requests, optionally with a body, to a server address assembled from a
 * host, an optional port and a base path, and returns the raw response. The properties fill the
 * fields. getServerUrl turns a relative path into a full Uri. syncHTTPRequest first probes the
 * host with a short TCP connect in TestHost, unless a proxy handles the address. It then builds
 * the request with credentials, headers and proxy, and sends either a byte array or a streamed
 * file before reading the response. The last request is kept in a field that Dispose clears, and a
 * shared cancellation flag can stop a file upload between chunks.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Security;
using System.Web;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace TorviRel.LibCloud
{
    public class HBHttpAPI : IDisposable
    {
        public enum HTTPMethod { HEAD, MKCOL, PUT, DELETE }

        /// <summary>
        /// Holds the request built by the latest syncHTTPRequest call, so concurrent calls on one
        /// instance overwrite each other's request.
        /// </summary>
        protected HttpWebRequest httpWebRequest;
        protected String server;
        protected String basePath = "/";
        protected String user;
        protected String pass;
        protected String domain;
        protected IWebProxy proxy;
        /// <summary>
        /// When set, this port replaces the scheme's port both in the built URL and in the TCP
        /// probe.
        /// </summary>
        protected Int32? port = null;
        /// <summary>
        /// -1 leaves HttpWebRequest's default timeout in place; any value of 0 or more is applied
        /// in milliseconds.
        /// </summary>
        protected int timeout = -1;
        /// <summary>
        /// Starts as a no-op callback, so the upload loop can report progress without a null check.
        /// </summary>
        protected UpdateProgressDel updateProgress = updateProgressDebugger;
        protected int updateIntervalSec = 1;
        /// <summary>
        /// Read before each upload chunk; syncHTTPRequest resets it to false after aborting, so the
        /// next upload is not cancelled.
        /// </summary>
        protected bool cancellationPending = false;

        public HBHttpAPI() { }

        /// <summary>
        /// server and basePath must not be null, because their setters trim them.
        /// </summary>
        public HBHttpAPI(String user, String pass, String server, IWebProxy proxy, String basePath)
        {
            User = user;
            Pass = pass;
            Server = server;
            Proxy = proxy;
            BasePath = basePath;
        }

        public String Server
        {
            get { return server; }
            set{ value = value.TrimEnd('/'); server = value; }
        }

        public String BasePath
        {
            get { return basePath; }
            // Normalises to a leading and trailing slash: "a/b/" becomes "/a/b/", and "" or "/"
            // becomes "/".
            set { value = value.Trim('/'); basePath = value.Length == 0 ? "/" : "/" + value + "/"; }
        }

        public String User
        {
            get { return user; }
            set { user = value; }
        }

        public String Pass
        {
            get { return pass; }
            set { pass = value; }
        }

        public IWebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public String Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public Int32? Port
        {
            get { return port; }
            set { port = value; }
        }

        public UpdateProgressDel UpdateProgress
        {
            set { updateProgress = value; }
        }

        public int UpdateIntervalSec
        {
            get { return updateIntervalSec; }
            set { updateIntervalSec = value; }
        }

        public bool CancellationPending
        {
            get { return cancellationPending; }
            set { cancellationPending = value; }            
        }

        protected Uri getServerUrl(String path, Boolean appendTrailingSlash)
        {
            String relativeUrl = basePath;

            if (path != null)
            {
                relativeUrl += path.Trim('/');
            }

            if (appendTrailingSlash && !relativeUrl.EndsWith("/"))
            {
                relativeUrl += '/';
            }

            // '#' becomes "%23" so that Uri does not treat the rest of the path as a fragment.
            relativeUrl = relativeUrl.Replace("#", HttpUtility.UrlEncode("#"));

            if (port != null) { return new Uri(server + ":" + port + relativeUrl); }
            else { return new Uri(server + relativeUrl); }
        }

        /// <summary>
        /// contents takes precedence over uploadFilePath, and with neither there is no body.
        /// GetResponse throws WebException for error statuses, and the caller must dispose the
        /// returned response.
        /// </summary>
        protected HttpWebResponse syncHTTPRequest(Uri uri, String requestMethod = null,
            IDictionary<String, String> headers = null, byte[] contents = null,
            String uploadFilePath = null, String contentsType = null)
        {
            //Test if host is alive before creating the httpWebRequest object to increase the speed of initialization.
            Int32 defaultPort = 0;
            if (uri.Scheme == Uri.UriSchemeHttps) { defaultPort = 443; }
            else if (uri.Scheme == Uri.UriSchemeHttp) { defaultPort = 80; }
            // A port written in the address (host:port) is the one probed.
            if (!uri.IsDefaultPort) { defaultPort = uri.Port; }

            // The Port property wins over both the scheme default and a port written in the URL.
            if (port != null) { defaultPort = port.Value; }
            // The host is probed with a 1000 ms TCP connect before the request is built, so a dead
            // server fails fast with ConnectFailure. A request sent through a proxy is not probed:
            // only the proxy has to reach the server.
            if ((proxy == null || proxy.IsBypassed(uri)) && !TestHost(uri.Host, defaultPort, 1000)) { throw new WebException("Unable to connect " + server, WebExceptionStatus.ConnectFailure); }

            httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            // These settings apply to the shared per-host ServicePoint; a MaxIdleTime of -1 keeps
            // idle connections open without limit.
            httpWebRequest.ServicePoint.ConnectionLimit = 100;
            httpWebRequest.ServicePoint.MaxIdleTime = -1;
            if (timeout >= 0) { httpWebRequest.Timeout = timeout; }

            // This is a process-wide setting, so every later request sends its body without
            // waiting for a 100 Continue reply.
            ServicePointManager.Expect100Continue = false;

            // Credentials are attached only when both user and pass are set; Encoding.ASCII turns
            // non-ASCII characters into '?' in the Basic header.
            if (user != null && pass != null)
            {
                NetworkCredential credential;
                if (domain != null) credential = new NetworkCredential(user, pass, domain);
                else credential = new NetworkCredential(user, pass);

                httpWebRequest.Credentials = credential;

                String authInfo = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + pass));
                httpWebRequest.Headers[HttpRequestHeader.Authorization] = authInfo;//Workaround because AWS fails to send back the 401 reply and thus will not trigger the .net client to send the credential. So, we pre-emptively send the the http auth header now.
                httpWebRequest.PreAuthenticate = true;//Workaround because AWS fails to send back the 401 reply and thus will not trigger the .net client to send the credential. So, we pre-emptively send the the http auth header now. 
            }

            if (requestMethod != null) { httpWebRequest.Method = requestMethod; }

            // Set replaces existing values, so a caller header named Authorization overrides the
            // Basic header built above.
            if (headers != null)
            {
                foreach (String header in headers.Keys)
                {
                    httpWebRequest.Headers.Set(header, headers[header]);
                }
            }

            if (proxy != null) { httpWebRequest.Proxy = proxy; }

            if (contents != null)
            {
                // ContentLength must be set before GetRequestStream. Without a contentsType the
                // body is labelled text/xml.
                httpWebRequest.ContentLength = contents.Length;
                if (contentsType == null)
                {
                    httpWebRequest.ContentType = "text/xml";
                }
                else { httpWebRequest.ContentType = contentsType; }

                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(contents, 0, contents.Length);
                }
            }
            else if (uploadFilePath != null)
            {
                // With buffering off and a known ContentLength, the file streams straight to the
                // socket instead of being held in memory. The timeout of -1 keeps a long upload
                // from being cut off, and the finally block restores both settings.
                httpWebRequest.AllowWriteStreamBuffering = false;
                httpWebRequest.ContentLength = new FileInfo(uploadFilePath).Length;
                Int32 timeoutEarlier = httpWebRequest.Timeout;
                httpWebRequest.Timeout = -1;

                try
                {
                    using (var fileStream = new FileStream(uploadFilePath, FileMode.Open, FileAccess.Read))
                    using (var requestStream = httpWebRequest.GetRequestStream())
                    {
                        long totalData = new FileInfo(uploadFilePath).Length;
                        byte[] temp = new byte[4096];
                        int bytesRead = 0;
                        long lastUpdated = 0;
                        long lastTick = DateTime.Now.Ticks;
                        updateProgress(0.0F);

                        do
                        {
                            // Cancellation is checked before each read, so at most one more
                            // 4096-byte chunk is sent after the flag is set.
                            if (cancellationPending) { break; }

                            bytesRead = fileStream.Read(temp, 0, temp.Length);
                            requestStream.Write(temp, 0, bytesRead);
                            Array.Clear(temp, 0, temp.Length);
                            lastUpdated += bytesRead;
                            Int64 nowTick = DateTime.Now.Ticks;

                            // Progress is the fraction of bytes sent, rounded to four places:
                            // 1,048,576 of 4,194,304 gives 0.25. With an interval of 1 s, reports
                            // come at most every 10,000,000 ticks.
                            if ((nowTick - lastTick) > updateIntervalSec * TimeSpan.TicksPerSecond)
                            {
                                updateProgress((float)Math.Round((decimal)((float)lastUpdated / totalData), 4));
                                lastTick = nowTick;
                            }
                        }
                        while (bytesRead > 0);

                        // Abort makes the following GetResponse throw a WebException instead of
                        // returning a response.
                        if (cancellationPending)
                        {
                            cancellationPending = false;
                            httpWebRequest.Abort();
                        }
                        else
                        {
                            updateProgress(1.0F);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A bare throw keeps the original stack trace, and the finally block still
                    // runs.
                    throw;
                }
                finally
                {
                    // The restored timeout then governs the GetResponse call below.
                    httpWebRequest.AllowWriteStreamBuffering = true;
                    httpWebRequest.Timeout = timeoutEarlier;
                }

            }
            return (HttpWebResponse)httpWebRequest.GetResponse();
        }

        /// <summary>
        /// Returns true only if a TCP connection to host:port completes within roughly timeout
        /// milliseconds.
        /// </summary>
        private Boolean TestHost(string host, Int32 port, int timeout)
        {
            IPAddress ipAddress;

            if (IPAddress.TryParse(host, out ipAddress))
            {
                switch (ipAddress.AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetwork:
                        break;
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Only the first resolved address is tried. A DNS failure throws from here,
                // outside the try, and passes up through syncHTTPRequest.
                var ipHostInfo = Dns.GetHostEntry(host);
                ipAddress = ipHostInfo.AddressList[0];
            }

            Boolean Connected = false;
           
            using (var socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    socket.Blocking = false;
                    socket.Connect(ipAddress, port);
                }
                catch (SocketException e)
                {
                    // WouldBlock (10035) means the non-blocking connect is still in progress; the socket is
                    // polled every 50 ms until it connects or the timeout in milliseconds runs
                    // out.
                    if (e.ErrorCode == (int)SocketError.WouldBlock) //Connecting...
                    {
                        // A timeout of 1000 gives at most 20 polls of 50 ms each; Poll with
                        // SelectWrite becomes true once the connection completes.
                        for (int i = 0; i < timeout; i += 50)
                        {
                            if (socket.Poll(0, SelectMode.SelectWrite)) break;
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                }
                catch (Exception e)
                {
                    Connected = false;
                }

                // The result comes from socket.Connected, so a refused or timed-out connection
                // yields false; the socket is closed when the using block ends.
                if (!socket.Connected) Connected = false;
                else Connected = true;
            }
            return Connected;
        }

        /// <summary>
        /// Default progress callback; it ignores every value.
        /// </summary>
        protected static void updateProgressDebugger(float prog)
        {
        }

        /// <summary>
        /// Only drops the stored request reference; it does not abort a request or close a
        /// response.
        /// </summary>
        public void Dispose()
        {
            httpWebRequest = null;            
        }
    }
}
