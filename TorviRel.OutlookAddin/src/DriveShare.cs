/*
 * Creates share links on a server for one file and renders them as an HTML attachment page that
 * can later be recognized. The constructor builds the server address, proxy and default link
 * limits from saved settings. Either CreateShareLink overload then records the file's name and
 * size, sends the share request, and stores the password, expiry and limits it used. GetTableRow
 * and GetHTML read those stored fields, so a CreateShareLink call must come first. GetHTML appends
 * a SHA-256 comment over the page, which IsLink recomputes to tell such pages from other .html
 * attachments.
 */
using TorviRel.LibCloud;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace TorviRel.OutlookAddin
{
    class DriveShare : HBShareAPI
    {
        TorviRel.LibCloud.HBShare share;
        object file;
        string fileName;
        long fileSize;
        /// <summary>
        /// Captured once at construction; both overloads count expiry days from this moment, not
        /// from the time of the share call.
        /// </summary>
        DateTimeOffset now;
        #region LinkMeta
        string downloadPassword;
        bool isSendPassword;
        DateTimeOffset? expirationDate;
        int? maxDownload;
        #endregion
        /// <summary>
        /// Starts at 0.0, which is below 2.5, so GetTableRow hides the download limit until
        /// SetServerVersion supplies a newer version.
        /// </summary>
        Version serverVersion;
        public DriveShare()
        {
            var customSettings = global::TorviRel.OutlookAddin.Properties.Settings.Default;

            this.User = customSettings.Username;
            this.Pass = customSettings.Password;

            string[] serverInput = customSettings.ServerAddress.Split(':');
            UriBuilder server = new UriBuilder(TorviRel.OutlookAddin.Properties.Settings.Default.Protocol, serverInput[0]);
            if (customSettings.ServerAddress.StartsWith("$http://"))
            {
                string address = customSettings.ServerAddress.Replace("$http://","");
                serverInput = address.Split(':');
                server = new UriBuilder("http", serverInput[0]);
            }
            // try to get port number from user input, if port not found, use default port
            if (serverInput.Length > 1) {
                // try to parse port num, set to -1 if it's out of range
                int port;
                Int32.TryParse(serverInput[1], out port);
                // UriBuilder treats -1 as the scheme's default port, so an out-of-range port is
                // left out of the address.
                if (port < 0 || port > 65535) port = -1;
                server.Port = port;
            } 
            this.Server = server.ToString().TrimEnd('/');

            // Proxy
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            if (customSettings.IsUseProxy)
            {
                UriBuilder proxyServer = new UriBuilder("http",customSettings.ProxyAddress,customSettings.ProxyPort);
                WebProxy pr = new WebProxy(proxyServer.Uri);
                if (customSettings.IsAuthProxy)
                {
                    NetworkCredential myNetworkCredential = new NetworkCredential(customSettings.ProxyAuthUsername, customSettings.ProxyAuthPassword);
                    pr.Credentials = myNetworkCredential;
                }
                proxy = pr;
            }
            this.Proxy = proxy;
            this.BasePath = "index.php/apps/hb_api/libcloud/";
            if (customSettings.IsDownloadPassword)
            {
                // use random string first, might be replaced by user input password
                downloadPassword = LibCommon.Util.GetRandomPasswordString(8);
            }
            now = DateTimeOffset.Now;
            // End of today in the local offset plus MaxExpirationDay days: at 10:00 with 7 days,
            // the expiry is 23:59:59 seven days later.
            expirationDate = new DateTimeOffset(now.Year, now.Month, now.Day, 23, 59, 59, now.Offset).AddDays(customSettings.MaxExpirationDay);
            if (!customSettings.IsUnlimitDownload)
            {
                maxDownload = customSettings.MaxDownloadNumber;
            }
            serverVersion = new Version();
        }

        /// <summary>
        /// A string that Version.Parse rejects leaves the previous version in place.
        /// </summary>
        public void SetServerVersion(string version)
        {
            try {
                serverVersion = Version.Parse(version);
            } catch(Exception) {}
        }

        /// <summary>
        /// Overload driven by saved settings; if fileInfo is neither FileInfo nor HBFileInfo, the
        /// name and size from an earlier call stay.
        /// </summary>
        public void CreateShareLink(string remoteFilePath, object fileInfo, int logType)
        {
            file = fileInfo;
            if (file is System.IO.FileInfo)
            {
                var localFile = (System.IO.FileInfo)file;
                fileName = localFile.Name;
                fileSize = localFile.Length;
            }
            else if (file is HBFileInfo)
            {
                var remoteFile = (HBFileInfo)file;
                fileName = remoteFile.Name;
                fileSize = remoteFile.Length;
            }
            // With IsDownloadPassword off the link gets no password; with it on, downloadPassword
            // is used only when the password is sent, and DefaultLinkPassword otherwise.
            var setting = global::TorviRel.OutlookAddin.Properties.Settings.Default;

            // expireDate
            string passwd = null;
            DateTimeOffset? expDateDate = null;

            // link password
            if (setting.IsDownloadPassword)
            {
                // user input or random string
                passwd = downloadPassword;
                // user input or default setting
                if (!setting.IsSendPassword) passwd = setting.DefaultLinkPassword;
            }

            // expireDate is set by default, if user disabled it , then it will be set to null
            if (!setting.IsUnlimitExpiration) expDateDate = expirationDate;

            // max download amount
            int? maxDownloadSetting = null;
            if (!setting.IsUnlimitDownload) maxDownloadSetting = setting.MaxDownloadNumber;

            // These values are stored so that GetTableRow shows the same password and expiry that
            // were sent to the server.
            downloadPassword = passwd;
            isSendPassword = setting.IsSendPassword;
            // These fields are overwritten, so a second call on the same instance starts from the
            // first call's values; for example, a null expiry stays null.
            expirationDate = expDateDate;
            // GetTableRow reads share.Url, so it depends on this response's Data being an HBShare.
            HBResponse r = this.CreateMultiShare(remoteFilePath, 999, logType, expDateDate, passwd, 1, maxDownloadSetting);
            share = r.Data as TorviRel.LibCloud.HBShare;
        }


        /// <summary>
        /// Overload driven by per-attachment meta: the password, send flag and download limit come
        /// straight from meta instead of from settings.
        /// </summary>
        public void CreateShareLink(string remoteFilePath, object fileInfo, int logType, MetaAttachment meta)
        {
            file = fileInfo;
            if (file is System.IO.FileInfo)
            {
                var localFile = (System.IO.FileInfo)file;
                fileName = localFile.Name;
                fileSize = localFile.Length;
            }
            else if (file is HBFileInfo)
            {
                var remoteFile = (HBFileInfo)file;
                fileName = remoteFile.Name;
                fileSize = remoteFile.Length;
            }

            DateTimeOffset? expDateDate = null;
            // A null MaxExpirationDay means no expiry; otherwise the expiry is the end of the
            // construction day plus that many days, and fractional days pass through AddDays.
            if(meta.MaxExpirationDay != null){
                double expireddays = meta.MaxExpirationDay.Value;
                expDateDate = new DateTimeOffset(now.Year, now.Month, now.Day, 23, 59, 59, now.Offset).AddDays(expireddays);
            }
#region Save to field
    downloadPassword = meta.Password;
    isSendPassword = meta.IsSendPassword;
    expirationDate = expDateDate;
    maxDownload = meta.MaxDownloadNumber;
#endregion
            HBResponse r = this.CreateMultiShare(remoteFilePath, 999, logType, expDateDate, meta.Password, 1, meta.MaxDownloadNumber);
            share = r.Data as TorviRel.LibCloud.HBShare;
        }

        /// <summary>
        /// The columns must stay in the same order as GetTableRow's cells; IsUseEnglish switches
        /// the shared TextResource culture only while the labels are read.
        /// </summary>
        public static string GetTableHead()
        {
            var setting = global::TorviRel.OutlookAddin.Properties.Settings.Default;
            var oldCulture = LibCommon.TextResource.Culture;
            if (setting.IsUseEnglish) LibCommon.TextResource.Culture = new System.Globalization.CultureInfo("en");
            var row = "<tr><th>{0}<th>{1}<th>{2}<th>{3}<th>{4}\n";
            row = string.Format(row, LibCommon.TextResource.Filename, LibCommon.TextResource.Size, LibCommon.TextResource.Password, LibCommon.TextResource.ExpirationDate, LibCommon.TextResource.DownloadNumber);
            LibCommon.TextResource.Culture = oldCulture;

            return row;
        }
        public string GetTableRow()
        {
            var setting = global::TorviRel.OutlookAddin.Properties.Settings.Default;
            var oldCulture = TextResource.Culture;
            if (setting.IsUseEnglish) TextResource.Culture = new System.Globalization.CultureInfo("en");
            var row = "<tr><td><a href='{5}'>{0}</a><td>{1}<td data-password='{3}' data-send='{7}'>{2}<td>{4}<td>{6}\n";
            string expireDateStr = TextResource.NoLimit;
            if (expirationDate != null)
            {
                // The value is formatted in the thread's current culture with the offset last, so
                // inserting before the final six characters turns "... +09:00" into "...
                // UTC+09:00".
                expireDateStr = expirationDate.ToString();
                expireDateStr = expireDateStr.Insert(expireDateStr.Length - 6, "UTC");
            }
#region Apply linkmeta
            // With no password, the cell shows NoPassword and data-password is empty; when the
            // password is not sent, the cell shows NoticeLater while data-password still holds it.
            // data-send holds isSendPassword as "True" or "False".
            string passwordInput = string.Empty;
            string passwordTips = TextResource.NoPassword;
            // use downloadPassword, this may change
            if (downloadPassword != null)
            {
                passwordInput = downloadPassword;
                passwordTips = downloadPassword;
                if (!isSendPassword)
                {
                    passwordInput = downloadPassword;
                    passwordTips = TextResource.NoticeLater;
                }
            }
            var maxDownloadNumber = TextResource.NoLimit;
            if (maxDownload != null)
            {
                maxDownloadNumber = maxDownload.ToString();
            }
            // Servers older than 2.5, including the 0.0 default when no version was set, show
            // NoLimit whatever the limit is.
            var versionToShowDownloadLimit = new Version(2, 5);
            if (serverVersion < versionToShowDownloadLimit)
            {
                maxDownloadNumber = TextResource.NoLimit;
            }
            // {0} name, {1} size text, {2} visible password text, {3} data-password, {4} expiry,
            // {5} link URL, {6} download count, {7} send flag.
            row = string.Format(row, fileName, LibCommon.Util.GetFileSizeString(fileSize), passwordTips, passwordInput, expireDateStr, share.Url, maxDownloadNumber, isSendPassword);
#endregion
            TextResource.Culture = oldCulture;
            return row;
        }
        /// <summary>
        /// tr may hold several concatenated rows, each ending with "\n".
        /// </summary>
        public static string GetTable(string th, string tr)
        {
            var table = "<table width='100%' border='1' cellpadding='5' cellspacing='0'>\n{0}{1}</table>";
            table = string.Format(table, th, tr);
            return table;
        }

        public string GetHTML()
        {
            var setting = global::TorviRel.OutlookAddin.Properties.Settings.Default;
            var oldCulture = TextResource.Culture;
            // Switched here for the page's own message; GetTableHead and GetTableRow switch and
            // restore the culture again themselves.
            if (setting.IsUseEnglish) TextResource.Culture = new System.Globalization.CultureInfo("en");
            string html = "<!DOCTYPE html>\r\n" +
"<html>\r\n" +
"<head>\r\n" +
"<meta http-equiv='Content-Type' content='text/html;charset=utf-8'>\r\n" +
"<title>{0}</title>\r\n" +
"</head>\r\n" +
"<body>\r\n" +
"<div>{1}</div>\r\n" +
"{2}\r\n" +
"</body>\r\n" +
"</html>";
            html = string.Format(html, fileName, TextResource.AttachOneMessage, GetTable(GetTableHead(), GetTableRow()));
            // The hash covers the page exactly as formatted, before "\n" and the comment are
            // added; IsLink splits at the last "\n" to recover the same text, so the comment must
            // contain no newline.
            var HTML = string.Format("{0}\n<!--{1}:{2}-->", html, AddinModule.CurrentInstance.AddinName, GetSHA256String(html));
            TextResource.Culture = oldCulture;
            return HTML;
        }

        #region string sha256
        public static string GetSHA256String(string input)
        {
            StringBuilder Sb = new StringBuilder();
            using (System.Security.Cryptography.SHA256 hash = System.Security.Cryptography.SHA256.Create())
            {
                // Hashes the UTF-8 bytes and writes them as lowercase two-digit hex, giving a
                // 64-character string.
                byte[] result = hash.ComputeHash(Encoding.UTF8.GetBytes(input));
                for (int i = 0; i < result.Length; i++)
                {
                    Sb.Append(result[i].ToString("x2"));
                }
            }

            return Sb.ToString();
        }

        public static bool IsLink(Outlook.Attachment attachment, ref string row) 
        {
            // This EndsWith is case-sensitive, so a name ending in ".HTML" is rejected.
            if (!attachment.FileName.EndsWith(".html")) return false;
            var content = LibCommon.Util.GetAttachContent(attachment.MAPIOBJECT);
            int getSubHashIndex = content.LastIndexOf('\n');
            // A page without a newline carries no trailing hash comment.
            if (getSubHashIndex < 0) return false;
            // Everything after the last newline is the claimed comment; content that ends with a
            // newline gives an empty tail and no match.
            var hashInAttach = content.Substring(getSubHashIndex + 1, content.Length - getSubHashIndex - 1);
            content = content.Substring(0, getSubHashIndex);
            var subContentHashStr = String.Format("<!--{0}:{1}-->",AddinModule.CurrentInstance.AddinName, GetSHA256String(content));
            if (hashInAttach == subContentHashStr)
            {
                // "." stops at a line break, so this takes the first data row up to its line end
                // and skips the header row, which starts with "<tr><th>".
                Regex p = new Regex("<tr><td>.*");
                Match m = p.Match(content);
                Group g = m.Groups[0];
                if (g.Success)
                {
                    row = g.Value;
                }
                // A matching hash returns true even if no row is found; row then keeps the
                // caller's value.
                return true;
            }
            return false;
        }
        #endregion
    }
}
