/*
 * Runs the server in-process for one test on a loopback port chosen at start. Its data folder sits
 * under the temp path and is named by a fresh GUID, so tests share no files. Construction sets one
 * user, a 1 MB quota, an *.exe filename filter and a forbidden Forbidden folder, and lets
 * configure change any of these. Only then does it start the server, so every change has to happen
 * inside configure. Put writes files straight into the user's folder without going through the
 * server. Dispose stops the server and tries to delete the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TorviRel.LibCommon;

namespace TorviRel.Tests
{
    /// <summary>The server stand-in started in-process on a free loopback port with its own data folder.</summary>
    public sealed class TestServer : IDisposable
    {
        public const string User = "alice";
        public const string Password = "secret1";
        public readonly CloudServer.Server Server;
        public readonly CloudServer.Settings Settings;

        public TestServer(Action<CloudServer.Settings> configure = null)
        {
            Settings = new CloudServer.Settings
            {
                Port = FreePort(),
                DataFolder = Path.Combine(Path.GetTempPath(), "torvirel-" + Guid.NewGuid().ToString("N")),
                QuotaBytes = 1024 * 1024,
            };
            Settings.Users[User] = Password;
            Settings.FilenameFilter.Add("*.exe");
            Settings.UploadForbidden.Add("Forbidden");
            if (configure != null) configure(Settings);
            Server = new CloudServer.Server(Settings);
            Server.Start();
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        public static int FreePort()
        {
            // Port 0 lets the system pick a free port. It is read back and the listener stopped so
            // the server can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Address and port only, with no scheme. Callers supply the protocol separately.
        /// </summary>
        public string Host { get { return "127.0.0.1:" + Settings.Port; } }

        public Drive Drive(string scheme = "http")
        {
            return new Drive(User, Password, Host, scheme);
        }

        public Drive2 Drive2()
        {
            return new Drive2(User, Password, Host, "http");
        }

        /// <summary>Writes a file straight into the user's folder on the server.</summary>
        public void Put(string remotePath, string text)
        {
            string local = Server.LocalPath(User, remotePath);
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.WriteAllText(local, text);
        }

        public void Dispose()
        {
            Server.Stop();
            // An IOException during deletion is ignored so that disposal does not throw.
            try { Directory.Delete(Settings.DataFolder, true); } catch (IOException) { }
        }
    }
}
