using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using TorviRel.LibCloud;

namespace TorviRel.LibCommon
{
    public class Drive : HBWebDAVAPI
    {
        public Drive(string username, string password, string host,string scheme)
        {
            User = username;
            Pass = password;

            // Create server
            // Parse server URL and port
            string hostName = host;
            string[] hostServerPort = hostName.Split(':');
            UriBuilder ub = new UriBuilder(scheme, hostServerPort[0]);
            if (host.StartsWith("$http://")){
                hostName = host.Replace("$http://", "");
                hostServerPort = hostName.Split(':');
                ub = new UriBuilder("http", hostServerPort[0]);
            }
            if (hostServerPort.Length > 1)
            {
                int port;
                int.TryParse(hostServerPort[1], out port);
                if (port < 0 || port > 65535)
                {
                    port = -1;
                }
                ub.Port = port;
            }
            // Set up server
            Server = ub.ToString().TrimEnd('/');

            // Set up proxy setting
            IWebProxy webProxy = WebRequest.DefaultWebProxy;
            Proxy = webProxy; // can be modified later from GUI

            // Set base path
            BasePath = "/remote.php/webdav";
        }

        // For user to update proxy setting at runtime
        public void SetProxy(string proxyHost, int proxyPort)
        {
            UriBuilder ub = new UriBuilder("http", proxyHost, proxyPort);
            WebProxy webProxy = new WebProxy(ub.Uri);
            this.Proxy = webProxy;
        }

        public void SetProxyAuth(string proxyUsername, string proxyPassword)
        {
            NetworkCredential nc = new NetworkCredential(proxyUsername, proxyPassword);
            proxy.Credentials = nc;
        }

        /// <summary>
        /// HBWebDav.Upload is poorly implemented, now we can't upload a file if the file is in use elsewhere.
        /// This override fix that, by copying the file to temp folder and upload the copied file instead.
        /// </summary>
        public override HBResponse Upload(string localFilePath, string remoteFilePath, UpdateProgressDel updateProgressDel = null, Dictionary<string, string> headers = null)
        {
            // Copy if the file is used by other process
            HBResponse rsp = new HBResponse();
            
            string tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            try
            {
                rsp = base.Upload(localFilePath, remoteFilePath, updateProgressDel, headers);
            }
            catch (IOException )
            {
                // Copying the file to local temp folder if the local file is using by another process
                File.Copy(localFilePath, tempFilePath);
                rsp = base.Upload(tempFilePath, remoteFilePath, updateProgressDel, headers);
            }
            finally
            {
                File.Delete(tempFilePath);
            }
            return rsp;
        }

        /// <summary>
        /// Replace the current scheme of server URL with a new one
        /// </summary>
        /// <param name="scheme"></param>
        public void SetScheme(string scheme)
        {
            UriBuilder ub = new UriBuilder(Server);
            ub = new UriBuilder(scheme, ub.Host, ub.Uri.IsDefaultPort ? -1 : ub.Port);
            Server = ub.ToString();
        }

        /// <summary>
        /// Find the correct https or http setting for the intended site.
        /// Some users might mistakenly type the URI value as http:// or https:// 
        /// while it's in fact sends to a different kind of protocol.
        /// </summary>
        public void CheckScheme()
        {
            // First try with the https/http on URI value
            try
            {
                base.Login();
            }
            catch (WebException)
            {
                // If fail with an exception, try the the alternate protocol kind; https for http, http for https
                try
                {
                    UriBuilder ub = new UriBuilder(Server);
                    if (ub.Scheme == "https")
                    {
                        SetScheme("http");
                    }
                    else if (ub.Scheme == "http")
                    {
                        SetScheme("https");
                    }
                    base.Login();
                }
                catch (WebException){}
                catch (Exception) {}
            }
            catch (Exception ) {}
        }

        public class PathInfo
        {
            public string Local = string.Empty;
            public string Remote = string.Empty;

            public PathInfo(string localPath, string remotePath)
            {
                Local = localPath;
                Remote = remotePath;
            }
        }
    }
}
