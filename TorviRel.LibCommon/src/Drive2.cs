using System;
using System.Net;
using TorviRel.LibCloud;

namespace TorviRel.LibCommon
{
    public class Drive2 : HBShareAPI
    {
        public Drive2(string username, string password, string host, string scheme)
        {
            User = username;
            Pass = password;

            // Create server
            // Parse server URL and port
            string hostName = host;
            string[] hostServerPort = hostName.Split(':');
            // Example: "example.org:8080" with scheme "https" gives host "example.org" here and
            // leaves "8080" for the port step below.
            UriBuilder ub = new UriBuilder(scheme, hostServerPort[0]);
            if (host.StartsWith("$http://"))
            {
                hostName = host.Replace("$http://", "");
                hostServerPort = hostName.Split(':');
                ub = new UriBuilder("http", hostServerPort[0]);
            }
            if (hostServerPort.Length > 1)
            {
                int port;
                // Text that does not parse leaves port 0; an out-of-range value becomes -1, which
                // makes UriBuilder use the scheme's default port.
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
            BasePath = "index.php/apps/hb_api/libcloud/";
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
    }
}
