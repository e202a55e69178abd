// Stand-in for the cloud drive server (not part of the product): WebDAV under
// /remote.php/webdav/ over each user's folder on disk, and the share API (ShareApi.cs), served by
// an HttpListener on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace CloudServer
{
    public class Server
    {
        private const string WebDavBase = "/remote.php/webdav";
        public readonly Settings Settings;
        private readonly HttpListener listener = new HttpListener();
        private readonly ShareApi shareApi;
        private Thread thread;

        public Server(Settings settings)
        {
            Settings = settings;
            shareApi = new ShareApi(this);
            listener.Prefixes.Add("http://127.0.0.1:" + settings.Port + "/");
        }

        public string BaseUrl { get { return "http://127.0.0.1:" + Settings.Port; } }

        public void Start()
        {
            Directory.CreateDirectory(Settings.DataFolder);
            listener.Start();
            thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { break; }
                    ThreadPool.QueueUserWorkItem(Handle, context);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(object state)
        {
            var context = (HttpListenerContext)state;
            try
            {
                string user = Authenticate(context.Request);
                if (user == null)
                {
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"CloudServer\"");
                    Reply(context, 401);
                    return;
                }
                string path = Uri.UnescapeDataString(context.Request.RawUrl.Split('?')[0]);
                if (path == WebDavBase || path.StartsWith(WebDavBase + "/"))
                {
                    WebDav(context, user, path.Substring(WebDavBase.Length));
                }
                else if (!shareApi.Handle(context, user, path))
                {
                    Reply(context, 404);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { Reply(context, 500); } catch (Exception) { }
            }
        }

        private string Authenticate(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ")) return null;
            string pair = Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6)));
            int colon = pair.IndexOf(':');
            if (colon < 0) return null;
            string name = pair.Substring(0, colon);
            string password;
            return Settings.Users.TryGetValue(name, out password) && password == pair.Substring(colon + 1) ? name : null;
        }

        /// <summary>The path relative to the user's root, without leading or trailing '/'.</summary>
        public static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        public string LocalPath(string user, string path)
        {
            string root = Path.Combine(Settings.DataFolder, user);
            Directory.CreateDirectory(root);
            string relative = Normalize(path);
            if (relative.Split('/').Contains("..")) throw new UnauthorizedAccessException(path);
            return relative.Length == 0 ? root : Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public bool Exists(string user, string path)
        {
            string local = LocalPath(user, path);
            return File.Exists(local) || Directory.Exists(local);
        }

        private long UsedBytes(string user)
        {
            return new DirectoryInfo(LocalPath(user, "")).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        }

        private void WebDav(HttpListenerContext context, string user, string path)
        {
            string local = LocalPath(user, path);
            string relative = Normalize(path);
            switch (context.Request.HttpMethod)
            {
                case "HEAD":
                    Reply(context, Exists(user, path) ? 200 : 404);
                    break;
                case "GET":
                    if (!File.Exists(local)) { Reply(context, 404); break; }
                    byte[] data = File.ReadAllBytes(local);
                    context.Response.ContentType = ContentType(local);
                    Reply(context, 200, data);
                    break;
                case "PUT":
                    Put(context, user, relative, local);
                    break;
                case "MKCOL":
                    if (Exists(user, path)) Reply(context, 405);
                    else if (!Directory.Exists(Path.GetDirectoryName(local))) Reply(context, 409);
                    else { Directory.CreateDirectory(local); Reply(context, 201); }
                    break;
                case "DELETE":
                    if (File.Exists(local)) { File.Delete(local); Reply(context, 204); }
                    else if (Directory.Exists(local) && relative.Length > 0) { Directory.Delete(local, true); Reply(context, 204); }
                    else Reply(context, 404);
                    break;
                case "PROPFIND":
                    PropFind(context, user, relative, local);
                    break;
                // MOVE, COPY, PROPPATCH, LOCK and every other method not listed get 405 from this
                // stub, whereas WebDAV servers support MOVE, COPY and PROPPATCH.
                default:
                    Reply(context, 405);
                    break;
            }
        }

        private void Put(HttpListenerContext context, string user, string relative, string local)
        {
            string parent = relative.Contains('/') ? relative.Substring(0, relative.LastIndexOf('/')) : "";
            if (Settings.UploadForbidden.Any(f => parent == Normalize(f) || parent.StartsWith(Normalize(f) + "/"))) { Reply(context, 403); return; }
            if (!Directory.Exists(Path.GetDirectoryName(local)) || Directory.Exists(local)) { Reply(context, 409); return; }
            bool existed = File.Exists(local);
            long replaced = existed ? new FileInfo(local).Length : 0;
            if (UsedBytes(user) - replaced + context.Request.ContentLength64 > Settings.QuotaBytes) { Reply(context, 507); return; }
            string temp = local + ".part" + Guid.NewGuid().ToString("N");
            try
            {
                using (var file = File.Create(temp))
                {
                    context.Request.InputStream.CopyTo(file);
                }
                if (context.Request.ContentLength64 >= 0 && new FileInfo(temp).Length != context.Request.ContentLength64)
                {
                    throw new IOException("The upload was cut short.");
                }
                if (existed) File.Delete(local);
                File.Move(temp, local);
            }
            finally
            {
                if (File.Exists(temp)) File.Delete(temp);
            }
            Reply(context, existed ? 204 : 201);
        }

        /// <summary>
        /// The Depth header is never read, so a folder always comes back with itself and its direct
        /// children, and a file with itself alone, whereas WebDAV answers Depth: 0 with the
        /// requested resource only.
        /// </summary>
        private void PropFind(HttpListenerContext context, string user, string relative, string local)
        {
            if (!File.Exists(local) && !Directory.Exists(local)) { Reply(context, 404); return; }
            Func<string, object, string> property = Properties(context.Request);
            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.Append("<d:multistatus xmlns:d=\"DAV:\" xmlns:oc=\"http://owncloud.org/ns\">");
            xml.Append(Entry(user, relative, local, property));
            if (Directory.Exists(local))
            {
                foreach (var child in Directory.GetFileSystemEntries(local).Where(e => !e.Contains(".part")).OrderBy(e => e, StringComparer.Ordinal))
                {
                    string name = Path.GetFileName(child);
                    xml.Append(Entry(user, relative.Length == 0 ? name : relative + "/" + name, child, property));
                }
            }
            xml.Append("</d:multistatus>");
            context.Response.ContentType = "application/xml; charset=utf-8";
            Reply(context, 207, Encoding.UTF8.GetBytes(xml.ToString()));
        }

        /// <summary>
        /// What the PROPFIND body asks for: the named properties (prop), their names alone
        /// (propname), or all of them (allprop or no body). The result writes one property.
        /// </summary>
        private static Func<string, object, string> Properties(HttpListenerRequest request)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var doc = new XmlDocument();
            if (body.Trim().Length > 0) doc.LoadXml(body);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("d", "DAV:");
            bool namesOnly = doc.SelectSingleNode("/d:propfind/d:propname", ns) != null;
            XmlNode prop = doc.SelectSingleNode("/d:propfind/d:prop", ns);
            var named = prop == null ? null : new HashSet<string>(prop.ChildNodes.OfType<XmlElement>()
                .Select(e => (e.NamespaceURI == "DAV:" ? "d:" : e.NamespaceURI == "http://owncloud.org/ns" ? "oc:" : "?:") + e.LocalName));
            // A property that the request names but this stub does not produce is left out, while
            // WebDAV lists such names in a second propstat with status 404 Not Found.
            return (name, value) => named != null && !named.Contains(name) ? ""
                : namesOnly ? "<" + name + "/>" : "<" + name + ">" + value + "</" + name + ">";
        }

        private string Entry(string user, string relative, string local, Func<string, object, string> property)
        {
            bool folder = Directory.Exists(local);
            string href = WebDavBase + "/" + string.Join("/", relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.EscapeDataString));
            if (folder && !href.EndsWith("/")) href += "/";
            DateTime modified = folder ? Directory.GetLastWriteTimeUtc(local) : File.GetLastWriteTimeUtc(local);
            var prop = new StringBuilder();
            // The id is the relative path's string hash, taken mod 100000000 and written as eight
            // digits plus "oc", so it changes when an item is renamed or moved and can differ
            // between processes on runtimes that randomize string hashes, unlike a drive whose
            // file ids stay with the item.
            prop.Append(property("oc:id", ((uint)relative.GetHashCode() % 100000000).ToString("D8") + "oc"));
            prop.Append(property("oc:permissions", (shareApi.IsShared(user, relative) ? "S" : "") + (folder ? "RDNVCK" : "RDNVW")));
            prop.Append(property("d:getetag", "\"" + modified.Ticks.ToString("x") + "\""));
            prop.Append(property("d:getlastmodified", modified.ToString("R")));
            if (!folder)
            {
                prop.Append(property("d:getcontentlength", new FileInfo(local).Length));
                prop.Append(property("d:getcontenttype", ContentType(local)));
            }
            if (relative.Length == 0)
            {
                long used = UsedBytes(user);
                prop.Append(property("d:quota-used-bytes", used));
                prop.Append(property("d:quota-available-bytes", Math.Max(0, Settings.QuotaBytes - used)));
            }
            return "<d:response><d:href>" + href + "</d:href><d:propstat><d:prop>" + prop +
                "</d:prop><d:status>HTTP/1.1 200 OK</d:status></d:propstat></d:response>";
        }

        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>
        {
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".ppt", "application/vnd.ms-powerpoint" },
            { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { ".txt", "text/plain" },
            { ".html", "text/html" },
        };

        private static string ContentType(string local)
        {
            string type;
            return ContentTypes.TryGetValue(Path.GetExtension(local).ToLowerInvariant(), out type) ? type : "application/octet-stream";
        }

        public static void Reply(HttpListenerContext context, int status, byte[] body = null)
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body == null ? 0 : body.Length;
            if (body != null && context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
