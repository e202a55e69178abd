/*
 * Wraps the server's share endpoints: creating, reading, updating and deleting share links,
 * reading share settings, and creating multi-shares. Each public method builds a request object
 * and serializes it with Json.NET, or builds the query or JSON by hand. It sends the request
 * synchronously through the inherited syncHTTPRequest and copies the HTTP status code into an
 * HBResponse. It then parses the JSON (or XML, for the older multi-share endpoint) reply and
 * either fills HBResponse.Data or throws. Server error types are turned into typed exceptions
 * where a case exists and a plain Exception otherwise. The property updates all go through one PUT
 * path that sets exactly one field of the request.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Xml;
using System.Web;
using System.Text.RegularExpressions;
using System.Globalization;

namespace TorviRel.LibCloud
{
	public class HBShareAPI : HBHttpAPI
	{
        /// <summary>
        /// Body for the shares POST; property names are serialized as written, so their lowercase
        /// spelling is the JSON key the server receives.
        /// </summary>
        private class SharesRequest
        {
            public string path { get; set; }
            public int shareType { get; set; }
            /// <summary>
            /// Left null when no recipient is given; Json.NET's default settings still write it as
            /// a JSON null key.
            /// </summary>
            public string shareWith { get; set; }
        }

        /// <summary>
        /// Adds the multi-share-only fields to the base request; the inherited shareWith carries
        /// the password in CreateMultiShareAfter2_0_2.
        /// </summary>
        private class MultiShareRequest : SharesRequest
        {
            public string logType { get; set; }
            public int permissions { get; set; }
            public string expirationDate { get; set; }
            /// <summary>
            /// Nullable so that "no limit given" serializes as null rather than 0.
            /// </summary>
            public int? downloadNumber { get; set; }
        }

        /// <summary>
        /// PUT body for UpdateShare; every field is a string so a cleared value can be sent as ""
        /// while the fields not being changed stay null.
        /// </summary>
        private class UpdatePropRequest
        {
            public string permissions { get; set; }
            public string password { get; set; }
            public string publicUpload {get;set;}
            public string expirationDate {get;set;}
            public string downloadNumber {get;set;}
        }

        /// <summary>
        /// Fields shared by every JSON reply; Json.NET matches keys case-insensitively when no
        /// exact match exists, so a lowercase "result" key still fills Result.
        /// </summary>
        private class BaseSharesResponse
        {
            public bool Result { get; set; }
            public string Msg { get; set; }
            public string ErrorType { get; set; }
            public string ShareId { get; set; }
            public string Url { get; set; }
            public string Token { get; set; }
        }

        /// <summary>
        /// Full reply for a single share, used to build HBShareDetail and to attach maxDownload to
        /// MaxDownloadException.
        /// </summary>
        private class SharesResponse : BaseSharesResponse
        {
            public string Password { get; set; }
            public string ExpirationDate { get; set; }
            public int? ExpirationMaxDays { get; set; }
            public bool? PublicUpload { get; set; }
            public int? maxDownload { get; set; }
            public int? downloadNumber{ get; set; }
            
        }

        /// <summary>
        /// Multi-share reply; only maxDownload is added, for the error Data in the maxDownload
        /// case.
        /// </summary>
        private class MultiShareResponse : BaseSharesResponse
        {
            public int? maxDownload { get; set; }
        }

        /// <summary>
        /// Selects which single UpdatePropRequest field UpdateShare fills.
        /// </summary>
        enum ShareProp
        {
            Permissions, Password, ExpireDate, PublicUpload, MaxDownload
        }

        #region constructor
        public HBShareAPI()
            : base()
        { }

        /// <summary>
        /// Passes the libcloud API path to the base class; CreateMultiShareBefore2_0_2 swaps
        /// BasePath away from this value for one call and then restores it.
        /// </summary>
        public HBShareAPI(string user, string pass, string server, IWebProxy proxy)
            : base(user, pass, server, proxy, "index.php/apps/hb_api/libcloud/")
        {
        }
        #endregion

        #region Shares

        /// <summary>
        /// POSTs a JSON share request and returns an HBShareDetail on success. The share id and
        /// expiration date are optional in the reply and are converted only when present. On
        /// failure, "path" and "shareType" become typed exceptions. Every other error type,
        /// including the two disable cases and any unknown one, falls through to a plain Exception
        /// carrying the server message.
        /// </summary>
        public HBResponse CreateShares(string path, int shareType, string shareWith=null)
        {
            SharesRequest req = new SharesRequest();
            req.path = path;
            req.shareType = shareType;

            if (shareWith != null)
            {
                req.shareWith = shareWith;
            }

            string reqData = JsonConvert.SerializeObject(req);

            HBResponse response = new HBResponse();

            // The body is JSON, though the content type sent is form-urlencoded; the server
            // endpoint is what reads it.
            using (HttpWebResponse webResponse = syncHTTPRequest(getServerUrl("shares", false), "POST", null
                , Encoding.UTF8.GetBytes(reqData), null,
                "application/x-www-form-urlencoded"))
            {
                response.StatusCode = (int)webResponse.StatusCode;

                using (Stream stream = webResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    string content = reader.ReadToEnd();

                    // Result false with no ErrorType skips the switch and goes straight to the
                    // plain Exception below.
                    SharesResponse resp = JsonConvert.DeserializeObject<SharesResponse>(content);
                    if (resp.Result)
                    {
                        int? shareId = null;
                        // ShareId arrives as a string; int.Parse throws FormatException if it is
                        // not a plain integer.
                        if (resp.ShareId != null)
                        {
                            shareId = int.Parse(resp.ShareId);
                        }

                        DateTime? expirationDate = null;
                        if (resp.ExpirationDate != null)
                        {
                            // Parsed with the en-US culture, so month-first date strings are read
                            // the same on any machine culture.
                            expirationDate = DateTime.Parse(resp.ExpirationDate, new CultureInfo("en-US"));
                        }

                        response.Data = new HBShareDetail(shareId, resp.Url, resp.Token, 
                            resp.Password, expirationDate, resp.ExpirationMaxDays, resp.PublicUpload, resp.maxDownload,
                            resp.downloadNumber);
                    }
                    else{
                        // The two disable cases only leave the switch; they end at the generic
                        // throw, just as error types not listed here do.
                        if (resp.ErrorType != null)
                        {
                            switch (resp.ErrorType)
                            {
                                case "globalDisable":
                                case "userDisable":
                                    break;
                                case "path":
                                    throw new PathException(resp.Msg);
                                case "shareType":
                                    throw new ShareTypeException(resp.Msg);
                            }
                        }
                        throw new Exception(resp.Msg);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Only the Access.All case sends a request. For any other shareType, the returned
        /// HBResponse has no status code and no Data set.
        /// </summary>
        public HBResponse GetShares(string path, int shareType)
        {
            // EscapeDataString percent-encodes the whole path, so "/" becomes "%2F" and spaces
            // become "%20".
            string query = "?path=" + Uri.EscapeDataString(path);

            HBResponse response = new HBResponse();

            // Reads the share link for the path with GET and builds HBShareDetail the same way
            // CreateShares does. Any failure result throws a plain Exception, with no mapping of
            // error types.
            if (shareType == Access.All)
            {
                using (HttpWebResponse webResponse = syncHTTPRequest(getServerUrl("shared_link" + query, false), "GET", null, null, null))
                {
                    response.StatusCode = (int)webResponse.StatusCode;

                    using (Stream stream = webResponse.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string content = reader.ReadToEnd();
                        SharesResponse resp = JsonConvert.DeserializeObject<SharesResponse>(content);

                        if (resp.Result)
                        {
                            int? shareId = null;
                            if (resp.ShareId != null)
                            {
                                shareId = int.Parse(resp.ShareId);
                            }

                            DateTime? expirationDate = null;
                            if (resp.ExpirationDate != null)
                            {
                                expirationDate = DateTime.Parse(resp.ExpirationDate, new CultureInfo("en-US"));
                            }

                            response.Data = new HBShareDetail(shareId, resp.Url, resp.Token, resp.Password,
                                expirationDate, resp.ExpirationMaxDays, resp.PublicUpload,
                                resp.maxDownload, resp.downloadNumber);
                        }
                        else
                        {
                            throw new Exception(resp.Msg);
                        }
                    }
                }

            }

            return response;
        }


        /// <summary>
        /// Each Update* wrapper converts its value to the string form UpdateShare sends and names
        /// the property to change.
        /// </summary>
        public HBResponse UpdatePermission(HBShare shareItem, int permission)
        {
            return UpdateShare(shareItem, ShareProp.Permissions, permission.ToString());
        }

        public HBResponse UpdatePassword(HBShare shareItem, string pass)
        {
            return UpdateShare(shareItem, ShareProp.Password, pass);
        }

        /// <summary>
        /// A null date clears the expiration; UpdateShare turns the null into "".
        /// </summary>
        public HBResponse UpdateExpireDate(HBShare shareItem, DateTimeOffset? expireDate)
        {
            if (expireDate == null)
            {
                return UpdateShare(shareItem, ShareProp.ExpireDate, null);
            }
            else
            {
                // Converted to UTC first, and 'T' and 'Z' are copied literally. A 10:00 local time
                // at offset +02:00 is therefore sent as 08:00:00 followed by Z.
                return UpdateShare(shareItem, ShareProp.ExpireDate,
                    expireDate.Value.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ"));
            }
        }

        /// <summary>
        /// The limit is passed through as text; a null is sent as "".
        /// </summary>
        public HBResponse UpdateMaxDownload(HBShare shareItem, string downloadNumber)
        {
            return UpdateShare(shareItem, ShareProp.MaxDownload, downloadNumber);
        }


        /// <summary>
        /// bool.ToString yields "True" or "False" with a capital first letter, and that exact text
        /// is sent.
        /// </summary>
        public HBResponse UpdateIsPublicUpload(HBShare shareItem, bool isPublicUpload)
        {
            return UpdateShare(shareItem, ShareProp.PublicUpload, isPublicUpload.ToString());
        }

        /// <summary>
        /// PUTs one changed property to shares/{Id} and returns the same HBShare object it was
        /// given. That object is not refreshed from the reply. Only the field chosen by prop is
        /// set; the others serialize as JSON null.
        /// </summary>
        private HBResponse UpdateShare(HBShare shareItem, ShareProp prop, string value)
        {
            UpdatePropRequest req = new UpdatePropRequest();
            switch (prop)
            {
                case ShareProp.Permissions:
                    req.permissions = value;
                    break;
                case ShareProp.Password:
                    // Password, expiration date and download limit map a null to "", so a clear
                    // request is sent as an empty string rather than as null.
                    if (value == null)
                    {
                        value = "";
                    }
                    req.password = value;
                    break;
                case ShareProp.PublicUpload:
                    req.publicUpload = value;
                    break;
                case ShareProp.ExpireDate:
                    if (value == null)
                    {
                        value = "";
                    }
                    req.expirationDate = value;
                    break;
                case ShareProp.MaxDownload:
                    if (value == null)
                    {
                        value = "";
                    }
                    req.downloadNumber = value;
                    break;
            }
            

            // Uses Json.NET defaults, so the untouched fields appear in the JSON as null.
            string reqData = JsonConvert.SerializeObject(req);

            HBResponse response = new HBResponse();

            // The share id is placed into the URL path with no escaping.
            using (HttpWebResponse webResponse = syncHTTPRequest(getServerUrl("shares/" + shareItem.Id, false), "PUT", null
                , Encoding.UTF8.GetBytes(reqData),
                  null, "text/plain"))
            {
                response.StatusCode = (int)webResponse.StatusCode;

                using (Stream stream = webResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    string content = reader.ReadToEnd();
                    SharesResponse resp = JsonConvert.DeserializeObject<SharesResponse>(content);
                    // A failed update never returns; each branch ends in a throw.
                    if (!resp.Result)
                    {
                        if (resp.ErrorType != null)
                        {
                            switch (resp.ErrorType)
                            {
                                case "permissions":
                                    throw new PermissionException(resp.Msg);
                                case "password":
                                    throw new PasswordException(resp.Msg);
                                // ParseExpirationDateException always throws, so the break that
                                // follows is never reached.
                                case "expirationDate":

                                    ParseExpirationDateException(resp.Msg);
                                    break;
                                // These error types leave the switch and are reported by the plain
                                // Exception below.
                                case "shareid":
                                case "publicUpload":
                                case "globalDisable":
                                case "userDisable":
                                    break;
                                case "maxDownload":
                                    // The server's maxDownload value goes into the exception's
                                    // Data dictionary, where callers can read it as
                                    // Data["maxDownload"].
                                    throw new MaxDownloadException(resp.Msg)
                                    {
                                        Data = {{"maxDownload", resp.maxDownload}}
                                    };
                            }
                        }
                        throw new Exception(resp.Msg);
                    }
                }
            }
            // Reached only when Result is true.
            response.Data = shareItem;
            return response;
        }

        /// <summary>
        /// Sends DELETE to shares/{Id}; a false Result throws with the server message, and
        /// otherwise only the status code is returned.
        /// </summary>
        public HBResponse DeleteShares(HBShare shareItem)
        {
            HBResponse response = new HBResponse();

            using (HttpWebResponse webResponse = syncHTTPRequest(getServerUrl("shares/" + shareItem.Id, false), "DELETE", null, null, null))
            using (Stream stream = webResponse.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream))
            {
                response.StatusCode = (int)webResponse.StatusCode;
                BaseSharesResponse resp = JsonConvert.DeserializeObject<BaseSharesResponse>(reader.ReadToEnd()); 
                if(!resp.Result)
                {
                    throw new System.Exception(resp.Msg);
                }
            }

            return response;
        }

        /// <summary>
        /// Reads share settings with GET and fills Data with HBShareSetting.
        /// </summary>
        public HBResponse SharesSetting()
        {
            HBResponse response = new HBResponse();
            using (HttpWebResponse webResponse = 
                syncHTTPRequest(getServerUrl("share_setting", false), "GET", null, null, null))
            {
                response.StatusCode = (int)webResponse.StatusCode;
                using (Stream stream = webResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    string content = reader.ReadToEnd();
                    // The body is deserialized twice: first as the base reply, to test Result, and
                    // then as HBShareSetting, but only on success.
                    BaseSharesResponse baseResp = JsonConvert.DeserializeObject<BaseSharesResponse>(content);
                    if (baseResp.Result)
                    {
                        HBShareSetting shareSettings = JsonConvert.DeserializeObject<HBShareSetting>(content);
                        response.Data = shareSettings;
                    }
                    else
                    {
                        throw new System.Exception(baseResp.Msg);
                    }
                }
            }

            return response;
        }
        /// <summary>
        /// Create multi-share
        /// </summary>
        /// <param name="path">Path of multi-share folder/file.</param>
        /// <param name="shareType">998 or 999 only.</param>
        /// <param name="logType">{0: local, 1:remote}</param>
        /// <param name="permissions">Multi-share permissions, 1 or 7.</param>
        /// <param name="downloadNumber">download times limit</param>
        /// <returns>HBResponse.Data: HBShare</returns>
        public HBResponse CreateMultiShare(string path, int shareType, int logType, DateTimeOffset? expireDate,
            string passwd = null, int permissions = 1, int? downloadNumber = null)
        {
            // Validation order matters: shareType is checked first, then permissions. logType is
            // checked only inside the allowed-permission case, so a bad permission together with a
            // bad logType reports the permission error.
            if (shareType != 999 && 
                shareType != 998)
            {
                throw new ShareTypeException("ShareType should be 998 or 999."); 
            }
            switch (permissions)
            {
                case 1:
                case 7:
                    if (logType > 1 || logType < 0)
                    {
                        throw new LogTypeException("LogType should be 0 or 1.");
                    }
                    // Each call makes an extra system-info request through a new HBWebDAVAPI built
                    // from the same credentials and proxy.
                    var systemInfo = new HBWebDAVAPI(user, pass, server, proxy).SystemInfo().Data as HBSystemInfo;
                    // A non-null Version selects the JSON endpoint, which also accepts
                    // downloadNumber. Otherwise the XML endpoint is used, and downloadNumber is
                    // dropped there.
                    if (systemInfo.Version != null)
                    {
                        return CreateMultiShareAfter2_0_2(path, shareType, logType, expireDate, passwd, permissions, downloadNumber);
                    }
                    else
                    {
                        return CreateMultiShareBefore2_0_2(path, shareType, logType, expireDate, passwd, permissions);
                    }
            }
            throw new PermissionException("Permissions should be 1 or 7.");
        }

        /// <summary>
        /// Older multi-share creation: POSTs hand-built JSON to multiSharedLink under a different
        /// base path and parses an OCS XML reply whose fields sit under ocs/data.
        /// </summary>
        private HBResponse CreateMultiShareBefore2_0_2(string path, int shareType, int logType, DateTimeOffset? expireDate,
            string pass = null, int permissions = 1)
        {
            // BasePath is swapped for this call and restored in the finally block, so later calls
            // on this instance use the original path even when the request or the parsing throws.
            string backupPath = BasePath;
            BasePath = "ocs/v1.php/apps/hb_api/controller/v1/libcloud/";

            // The JSON for the old endpoint is built by hand. The path and password are written as
            // JSON strings, and logType values other than 0 or 1 leave the field out.
            StringBuilder reqData = new StringBuilder();
            reqData.AppendLine("{");
            reqData.AppendLine("\"path\":" + JsonConvert.ToString(path) + ",");
            reqData.AppendLine("\"shareType\":" + shareType + ",");
            if (logType == 0)
            {
                reqData.AppendLine("\"logType\":\"local\",");
            }
            else if (logType == 1)
            {
                reqData.AppendLine("\"logType\":\"remote\",");
            }
            reqData.AppendLine("\"permissions\":" + permissions + ",");
            if (pass == null)
            {
                reqData.AppendLine("\"shareWith\":null,");
            }
            else
            { 
                reqData.AppendLine("\"shareWith\":" + JsonConvert.ToString(pass) + ",");
            }
            
            if(expireDate == null)
            {
                reqData.AppendLine("\"expirationDate\":null");
            }
            else
            {
                reqData.AppendLine("\"expirationDate\":\"" + expireDate.Value.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ") + "\"");
            }
            reqData.AppendLine("}");

            HBResponse response = new HBResponse();
            try
            {
                using (HttpWebResponse webResponse = syncHTTPRequest(getServerUrl("multiSharedLink", false), "POST", null,
                    Encoding.UTF8.GetBytes(reqData.ToString()), null, "application/x-www-form-urlencoded"))
                {

                    response.StatusCode = (int)webResponse.StatusCode;

                    using (Stream stream = webResponse.GetResponseStream())
                    {
                        XmlDocument xmlResponse = new XmlDocument();
                        // With no resolver, the XML loader does not fetch any external DTD or
                        // entity the response might reference.
                        xmlResponse.XmlResolver = null;
                        xmlResponse.Load(stream);

                        XmlNode result = xmlResponse.SelectSingleNode("ocs/data/result");
                        XmlNode errorType = xmlResponse.SelectSingleNode("ocs/data/errorType");
                        XmlNode shareIdNode = xmlResponse.SelectSingleNode("ocs/data/shareid");

                        // Success is the text "1" in ocs/data/result; any other value goes to the
                        // error branch.
                        if (result.InnerText.Equals("1"))
                        {
                            int? shareId = int.Parse(xmlResponse.SelectSingleNode("ocs/data/shareid").InnerXml);
                            // InnerXml keeps XML escaping, so HtmlDecode turns "&amp;" back into
                            // "&" before the token is cut out.
                            string url = HttpUtility.HtmlDecode(xmlResponse.SelectSingleNode("ocs/data/url").InnerXml);
                            // The token is everything after the first "t=". A URL ending
                            // "?t=abc123" gives "abc123". With no "t=", IndexOf returns -1 and the
                            // token becomes the URL minus its first character.
                            string token = url.Substring(url.IndexOf("t=") + 2);
                            response.Data = new HBShare(shareId, url, token);
                        }
                        else
                        {
                            if (errorType != null)
                            {
                                string type = errorType.InnerXml;
                                // The msg node is read only when errorType exists. Error types not
                                // listed here throw a plain Exception with the server's message.
                                string msg = xmlResponse.SelectSingleNode("ocs/data/msg").InnerXml;

                                if (type.Equals("path"))
                                {
                                    throw new PathException(msg);
                                }
                                else if (type.Equals("shareWith"))
                                {
                                    throw new PasswordException(msg);
                                }
                                else if (type.Equals("shareType"))
                                {
                                    throw new ShareTypeException(msg);
                                }
                                else if (type.Equals("expirationDate"))
                                {
                                    ParseExpirationDateException(msg);
                                }
                                throw new System.Exception(msg);
                            }
                            else
                            {
                                // With no errorType node, the msg node is still required and its
                                // text becomes a plain Exception.
                                string msg = xmlResponse.SelectSingleNode("ocs/data/msg").InnerXml;

                                throw new System.Exception(msg);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on success and on every throw above.
                BasePath = backupPath;
            }
            return response;
        }

        /// <summary>
        /// Newer multi-share creation: serializes MultiShareRequest, POSTs it to multi_shared_link,
        /// and returns an HBShare holding the id, URL and token.
        /// </summary>
        private HBResponse CreateMultiShareAfter2_0_2(string path, int shareType, int logType, DateTimeOffset? expireDate,
            string pass = null, int permissions = 1, int? downloadNumber = null)
        {
            MultiShareRequest req = new MultiShareRequest();
            req.path = path;
            req.shareType = shareType;

            // A logType outside 0 and 1 leaves the field null; the public entry point has already
            // rejected such values.
            if (logType == 0)
            {
                req.logType = "local";
            }
            else if (logType == 1)
            {
                req.logType = "remote";
            }
            req.permissions = permissions;
            req.shareWith = pass;

            if (expireDate == null)
            {
                req.expirationDate = null;
            }
            else
            {
                req.expirationDate = expireDate.Value.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }

            // A null limit is sent as JSON null.
            req.downloadNumber = downloadNumber;

            string reqData = JsonConvert.SerializeObject(req);

            HBResponse response = new HBResponse();

            using (HttpWebResponse webResponse = syncHTTPRequest(getServerUrl("multi_shared_link", false), "POST", null
                , Encoding.UTF8.GetBytes(reqData), null,
                "application/x-www-form-urlencoded"))
            {
                response.StatusCode = (int)webResponse.StatusCode;

                using (Stream stream = webResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    string content = reader.ReadToEnd();

                    MultiShareResponse resp = JsonConvert.DeserializeObject<MultiShareResponse>(content);
                    if (resp.Result)
                    {
                        // Unlike CreateShares, ShareId is required here, and int.Parse throws on a
                        // missing or non-numeric id.
                        int shareId = int.Parse(resp.ShareId);
                        string url = resp.Url;
                        // Same token rule as the older path: everything after the first "t=".
                        string token = url.Substring(url.IndexOf("t=") + 2);

                        response.Data = new HBShare(shareId, url, token);
                    }
                    else
                    {
                        if (resp.ErrorType != null)
                        {
                            switch (resp.ErrorType)
                            {
                                case "path":
                                    throw new PathException(resp.Msg);
                                case "shareWith":
                                    throw new PasswordException(resp.Msg);
                                case "shareType":
                                    throw new ShareTypeException(resp.Msg);
                                // Always throws through ParseExpirationDateException, so this
                                // break is never reached.
                                case "expirationDate":
                                    ParseExpirationDateException(resp.Msg);
                                    break;
                                case "maxDownload":
                                    throw new MaxDownloadException(resp.Msg)
                                    {
                                        Data = {{"maxDownload", resp.maxDownload}}
                                    };
                                case "globalDisable":
                                case "userDisable":
                                    break;
                            }
                        }
                        // Catches the disable cases, unknown error types, and failures with no
                        // ErrorType.
                        throw new Exception(resp.Msg);
                    }
                }
            }
            return response;
        }
        #endregion


        /// <summary>
        /// Turns a server expiration-date message into an exception and always throws. The message
        /// ending selects errorCode 402, 401 or 400 in Data. The 401 and 400 cases also store
        /// maxDays, and any other ending throws a plain Exception.
        /// </summary>
        private void ParseExpirationDateException(string msg)
        {
            // The past-date case gets a fixed message and no maxDays.
            if (msg.EndsWith("Expire date is in the past"))
            {
                throw new ExpireDateException("Can not set expire date. Expire date is in the past.")
                {
                    Data = {{"errorCode", 402}}
                };
            }

            // maxDays is the first run of digits in the message, so "... 7 days before they where
            // shared" gives 7. With no digits, Match.Value is "" and Int32.Parse throws
            // FormatException.
            if (msg.EndsWith("before they where shared"))
            {
                throw new ExpireDateException("Can not set expire date. INFINITY is not allowed.")
                {
                    Data =
                    {
                        {"errorCode", 401},
                        {"maxDays", Int32.Parse(Regex.Match(msg, @"\d+").Value)}
                    }

                };
            }

            // Keeps the server's own message as the exception text, with maxDays taken the same
            // way as above.
            if (msg.EndsWith("after they where shared"))
            {
                throw new ExpireDateException(msg)
                {
                    Data = {
                        {"errorCode", 400},
                        {"maxDays", Int32.Parse(Regex.Match(msg, @"\d+").Value)}
                    }
                };
            }
            // Reached only when none of the three endings match.
            throw new System.Exception(msg);
        }
	}
}
