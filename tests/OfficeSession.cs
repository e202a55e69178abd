/*
 * Starts an Office add-in session for a test. It creates a fresh server, points the add-in's saved
 * settings at it and opens a host window with the add-in assembly loaded. The constructor must
 * save the settings and create the shared config file before the host starts, because the add-in
 * reads them when it loads. Helpers reach the running add-in through its static current instance,
 * read files back from the server's folder, and drive the file browser by registering a handler
 * before clicking the button that opens it. Disposal closes the window, stops the server and
 * rethrows any failure a dialog handler recorded.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeHost;
using TorviRel.LibCommon;
using TorviRel.OfficeAddin;
using TorviRel.OfficeAddin.Forms;
using OfficeSettings = TorviRel.OfficeAddin.Properties.Settings;

namespace TorviRel.Tests
{
    /// <summary>The Office add-in started by the host stand-in against an in-process server stand-in.</summary>
    public sealed class OfficeSession : IDisposable
    {
        public readonly TestServer Server;
        public readonly HostWindow Window;

        /// <summary>
        /// username defaults to the server's only user, while the password is always the server's.
        /// configure changes the server settings before the server starts.
        /// </summary>
        public OfficeSession(string application, bool welcome = false, Action<CloudServer.Settings> configure = null, string username = TestServer.User)
        {
            Server = new TestServer(configure);
            OfficeSettings settings = OfficeSettings.Default;
            settings.Username = username;
            settings.Password = TestServer.Password;
            settings.ServerAddress = Server.Host;
            settings.Protocol = "http";
            settings.IsWelcome = welcome;
            // Settings.Default is one instance for the whole process, so each session overwrites
            // what the previous one saved. Save writes it out before the add-in loads.
            settings.Save();
            // The add-in resets its settings while it finds no shared copy of them.
            string shared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TorviRel Office", "user.config");
            Directory.CreateDirectory(Path.GetDirectoryName(shared));
            // The file is written only when absent, so an existing shared file keeps its contents.
            // An empty configuration root is enough for it to be found.
            if (!File.Exists(shared)) File.WriteAllText(shared, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration />");
            Window = Host.Start(application, typeof(AddinModule).Assembly.Location);
            Window.Show();
        }

        public AddinModule Module { get { return AddinModule.CurrentInstance; } }

        public OfficeHost.HostDocument Document { get { return Window.App.Active; } }

        public string ServerFile(string remotePath)
        {
            // Always reads from the default test user's folder, even when the session logged in
            // with another username.
            return File.ReadAllText(Server.Server.LocalPath(TestServer.User, remotePath));
        }

        /// <summary>Selects the node once the tree shows it.</summary>
        public static void Select(DriveTreeView tree, string nodeName)
        {
            // Find with true searches every level by node key, so nodeName must equal the node's
            // Name. Waiting covers trees that fill in after the form is shown.
            Ui.WaitUntil(() => tree.Nodes.Find(nodeName, true).Length > 0);
            tree.SelectedNode = tree.Nodes.Find(nodeName, true)[0];
        }

        /// <summary>Opens a drive file through the add-in's Open button.</summary>
        public void OpenFromDrive(string remotePath)
        {
            // The handler is registered first because the click below shows the browser modally.
            // The timer then finds the form from inside that modal loop.
            Ui.OnDialog<FileBrowserForm>(form =>
            {
                Select(Ui.Find<DriveTreeView>(form, "treeView1"), remotePath);
                Ui.Click(form, "button1");
            });
            Window.Click("Open from Cloud");
        }

        public void Dispose()
        {
            // The window may already be closed by the test. The server is stopped either way, and
            // a handler failure is rethrown only after cleanup.
            if (!Window.IsDisposed) Window.Close();
            Server.Dispose();
            Ui.ThrowIfFailed();
        }
    }
}
