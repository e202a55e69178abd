// Stand-in for the cloud drive server (not part of the product): the share API under
// /index.php/apps/hb_api/ (JSON) and the older multi-share endpoint under /ocs/v1.php/ (OCS XML).
// Shares live in memory for the life of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class ShareApi
    {
        private const string Api = "/index.php/apps/hb_api/";
        private const string OldMultiShare = "/ocs/v1.php/apps/hb_api/controller/v1/libcloud/multiSharedLink";

        private class Share
        {
            public int Id;
            public string User;
            public string Path;
            public int ShareType;
            public string Token;
            public string Url;
            public string Password;
            public DateTime Created;
            public DateTime? ExpirationDate;
            public int? DownloadNumber;
            public bool PublicUpload;
            public int Permissions = 1;
        }

        private class Refusal : Exception
        {
            public readonly string ErrorType;
            public readonly JObject Extra = new JObject();
            public Refusal(string errorType, string msg) : base(msg) { ErrorType = errorType; }
        }

        private readonly Server server;
        private readonly List<Share> shares = new List<Share>();
        private int nextId = 1;
        private readonly Random random = new Random();

        public ShareApi(Server server)
        {
            this.server = server;
        }

        private Settings Settings { get { return server.Settings; } }

        public bool IsShared(string user, string path)
        {
            lock (shares) return shares.Any(s => s.User == user && s.Path == Server.Normalize(path));
        }

        public bool Handle(HttpListenerContext context, string user, string path)
        {
            string method = context.Request.HttpMethod;
            if (path == OldMultiShare && method == "POST")
            {
                OldMultiShareReply(context, user);
                return true;
            }
            if (!path.StartsWith(Api)) return false;
            string route = path.Substring(Api.Length).TrimEnd('/');
            JObject reply;
            try
            {
                if (route == "libcloud/version" && method == "GET")
                    reply = Settings.Version.Length > 0 ? Ok(new JObject { { "Version", Settings.Version } })
                        : Failed("No version information", null);
                else if (route == "system/filename-filter" && method == "GET")
                    reply = Ok(new JObject { { "Data", new JObject { { "rules", new JArray(Settings.FilenameFilter) } } } });
                else if (route == "libcloud/share_setting" && method == "GET")
                    reply = Ok(new JObject { { "PasswordRequired", Settings.PasswordRequired }, { "GlobalSharable", Settings.GlobalSharable },
                        { "UserSharable", Settings.UserSharable }, { "ExpirationMaxDays", Settings.ExpirationMaxDays }, { "maxDownload", Settings.MaxDownload } });
                else if (route == "libcloud/shares" && method == "POST")
                    reply = CreateShare(user, Body(context));
                else if (route == "libcloud/shared_link" && method == "GET")
                    reply = SharedLink(user, context.Request.QueryString["path"]);
                else if (route.StartsWith("libcloud/shares/") && method == "PUT")
                    reply = UpdateShare(FindShare(user, route), Body(context));
                else if (route.StartsWith("libcloud/shares/") && method == "DELETE")
                {
                    Share share = FindShare(user, route);
                    lock (shares) shares.Remove(share);
                    reply = Ok(null);
                }
                else if (route == "libcloud/multi_shared_link" && method == "POST")
                {
                    Share share = CreateMultiShare(user, Body(context));
                    reply = Ok(new JObject { { "ShareId", share.Id.ToString() }, { "Url", share.Url } });
                }
                else return false;
            }
            catch (Refusal refusal)
            {
                reply = Failed(refusal.Message, refusal.ErrorType);
                reply.Merge(refusal.Extra);
            }
            context.Response.ContentType = "application/json; charset=utf-8";
            Server.Reply(context, 200, Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));
            return true;
        }

        private static JObject Ok(JObject values)
        {
            var reply = new JObject { { "Result", true } };
            if (values != null) reply.Merge(values);
            return reply;
        }

        private static JObject Failed(string msg, string errorType)
        {
            var reply = new JObject { { "Result", false }, { "Msg", msg } };
            if (errorType != null) reply["ErrorType"] = errorType;
            return reply;
        }

        private static JObject Body(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                return JObject.Load(new JsonTextReader(reader) { DateParseHandling = DateParseHandling.None });
            }
        }

        private Share FindShare(string user, string route)
        {
            int id;
            int.TryParse(route.Substring(route.LastIndexOf('/') + 1), out id);
            lock (shares)
            {
                Share share = shares.FirstOrDefault(s => s.Id == id && s.User == user);
                if (share == null) throw new Refusal("shareid", "Wrong share ID, share doesn't exist");
                return share;
            }
        }

        private void CheckSharable(string user, string path)
        {
            if (!server.Exists(user, path)) throw new Refusal("path", "Wrong path, file/folder doesn't exist");
            if (!Settings.GlobalSharable) throw new Refusal("globalDisable", "You are not allowed to share, sharing is disabled on this server");
            if (!Settings.UserSharable) throw new Refusal("userDisable", "You are not allowed to share, sharing is disabled for this user");
        }

        private Share NewShare(string user, string path, int shareType, string link)
        {
            string token = RandomString(15);
            lock (shares)
            {
                var share = new Share { Id = nextId++, User = user, Path = Server.Normalize(path), ShareType = shareType, Token = token,
                    Url = server.BaseUrl + link + token, Created = DateTime.UtcNow.Date };
                shares.Add(share);
                return share;
            }
        }

        private JObject CreateShare(string user, JObject body)
        {
            string path = (string)body["path"];
            CheckSharable(user, path);
            if ((int?)body["shareType"] != 3) throw new Refusal("shareType", "Unknown share type");
            Share share;
            lock (shares) share = shares.FirstOrDefault(s => s.User == user && s.Path == Server.Normalize(path) && s.ShareType == 3);
            if (share == null)
            {
                share = NewShare(user, path, 3, "/index.php/s/");
                if (Settings.PasswordRequired) share.Password = RandomString(8);
                if (Settings.ExpirationMaxDays != null) share.ExpirationDate = share.Created.AddDays(Settings.ExpirationMaxDays.Value);
                share.DownloadNumber = Settings.MaxDownload;
            }
            return Detail(share);
        }

        private JObject SharedLink(string user, string path)
        {
            Share share;
            lock (shares) share = shares.FirstOrDefault(s => s.User == user && s.Path == Server.Normalize(path) && s.ShareType == 3);
            return share == null ? Ok(null) : Detail(share);
        }

        private JObject Detail(Share share)
        {
            return Ok(new JObject
            {
                { "ShareId", share.Id.ToString() }, { "Url", share.Url }, { "Token", share.Token }, { "Password", share.Password },
                { "ExpirationDate", share.ExpirationDate == null ? null : share.ExpirationDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
                { "ExpirationMaxDays", Settings.ExpirationMaxDays }, { "PublicUpload", share.PublicUpload },
                { "maxDownload", Settings.MaxDownload }, { "downloadNumber", share.DownloadNumber },
            });
        }

        private JObject UpdateShare(Share share, JObject body)
        {
            string password = (string)body["password"];
            string expiration = (string)body["expirationDate"];
            string downloadNumber = (string)body["downloadNumber"];
            string publicUpload = (string)body["publicUpload"];
            string permissions = (string)body["permissions"];
            if (password != null)
            {
                if (password.Length == 0 && Settings.PasswordRequired) throw new Refusal("password", "Password is required for shared links");
                share.Password = password.Length == 0 ? null : password;
            }
            else if (expiration != null)
                share.ExpirationDate = Expiration(expiration, share.Created);
            else if (downloadNumber != null)
                share.DownloadNumber = DownloadLimit(downloadNumber.Length == 0 ? (int?)null : int.Parse(downloadNumber));
            else if (publicUpload != null)
                share.PublicUpload = bool.Parse(publicUpload);
            else if (permissions != null)
                share.Permissions = int.Parse(permissions);
            return Ok(null);
        }

        private DateTime? Expiration(string value, DateTime created)
        {
            int? maxDays = Settings.ExpirationMaxDays;
            if (string.IsNullOrEmpty(value))
            {
                if (maxDays != null)
                    throw new Refusal("expirationDate", "Cannot clear expiration date. Shares are required to expire at most " + maxDays + " days before they where shared");
                return null;
            }
            DateTime date = DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).Date;
            if (date < DateTime.UtcNow.Date) throw new Refusal("expirationDate", "Cannot set expiration date. Expire date is in the past");
            if (maxDays != null && date > created.AddDays(maxDays.Value))
                throw new Refusal("expirationDate", "Cannot set expiration date more than " + maxDays + " days after they where shared");
            return date;
        }

        private int? DownloadLimit(int? value)
        {
            int? max = Settings.MaxDownload;
            if (max != null && (value == null || value > max))
            {
                var refusal = new Refusal("maxDownload", "The download limit can't be more than " + max);
                refusal.Extra["maxDownload"] = max;
                throw refusal;
            }
            return value;
        }

        private Share CreateMultiShare(string user, JObject body)
        {
            string path = (string)body["path"];
            CheckSharable(user, path);
            int shareType = (int)body["shareType"];
            if (shareType != 998 && shareType != 999) throw new Refusal("shareType", "Unknown share type");
            string password = (string)body["shareWith"];
            if (string.IsNullOrEmpty(password) && Settings.PasswordRequired) throw new Refusal("shareWith", "Password is required for shared links");
            DateTime? expiration = Expiration((string)body["expirationDate"], DateTime.UtcNow.Date);
            int? downloadNumber = DownloadLimit((int?)body["downloadNumber"]);
            Share share = NewShare(user, path, shareType, "/index.php/s/?t=");
            share.Password = password;
            share.ExpirationDate = expiration;
            share.DownloadNumber = downloadNumber;
            share.Permissions = (int?)body["permissions"] ?? 1;
            return share;
        }

        private void OldMultiShareReply(HttpListenerContext context, string user)
        {
            string data;
            try
            {
                Share share = CreateMultiShare(user, Body(context));
                data = "<result>1</result><shareid>" + share.Id + "</shareid><url>" + SecurityElement.Escape(share.Url) + "</url>";
            }
            catch (Refusal refusal)
            {
                data = "<result>0</result><errorType>" + refusal.ErrorType + "</errorType><msg>" + SecurityElement.Escape(refusal.Message) + "</msg>";
            }
            string xml = "<?xml version=\"1.0\"?><ocs><meta><status>ok</status><statuscode>100</statuscode></meta><data>" + data + "</data></ocs>";
            context.Response.ContentType = "text/xml; charset=utf-8";
            Server.Reply(context, 200, Encoding.UTF8.GetBytes(xml));
        }

        private string RandomString(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            lock (random) return new string(Enumerable.Range(0, length).Select(i => chars[random.Next(chars.Length)]).ToArray());
        }
    }
}
