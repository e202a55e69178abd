/*
 * Starts the Outlook add-in for a test. It creates a fresh server, resets every Outlook setting
 * the tests depend on to a known baseline, then opens the host's explorer with the add-in assembly
 * loaded. Tests change that baseline through configure before it is saved, because the add-in
 * reads the saved settings when it starts. The attach helpers register a dialog handler, click a
 * button on the mail's inspector window, then wait for the add-in's attaching form to close, so
 * the attachments are in place when they return. Disposal closes inspectors and the explorer,
 * stops the server and rethrows any dialog handler failure.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OfficeHost;
using TorviRel.LibCommon;
using TorviRel.OutlookAddin;
using OutlookSettings = TorviRel.OutlookAddin.Properties.Settings;

namespace TorviRel.Tests
{
    /// <summary>The Outlook add-in started by the host stand-in against an in-process server stand-in.</summary>
    public sealed class OutlookSession : IDisposable
    {
        public readonly TestServer Server;
        public readonly ExplorerWindow Explorer;

        public OutlookSession(Action<OutlookSettings> configure = null, Action<CloudServer.Settings> server = null)
        {
            Server = new TestServer(server);
            // Every value is set here because Settings.Default is shared across sessions in the
            // process, so values saved by one test would otherwise carry into the next.
            OutlookSettings settings = OutlookSettings.Default;
            settings.Username = TestServer.User;
            settings.Password = TestServer.Password;
            settings.ServerAddress = Server.Host;
            settings.Protocol = "http";
            settings.IsWelcome = false;
            settings.IsAskBeforeAttach = false;
            settings.AttachmentThreshold = 1;
            settings.IsAlwaysAttach = false;
            settings.UploadDefaultFolder = "Uploads";
            settings.IsDownloadPassword = false;
            settings.IsSendPassword = true;
            settings.DefaultLinkPassword = "";
            settings.IsUnlimitExpiration = true;
            settings.MaxExpirationDay = 7;
            settings.IsUnlimitDownload = true;
            settings.MaxDownloadNumber = 10;
            settings.IsUseEnglish = false;
            settings.IsNotifyConfirm = true;
            // configure runs after the baseline and before Save, so its values win.
            if (configure != null) configure(settings);
            settings.Save();
            Explorer = Host.StartOutlook(typeof(AddinModule).Assembly.Location);
            Explorer.Show();
            // The constructor returns only once Outlook reports an active window, or it throws
            // after Ui.WaitUntil's 20-second default timeout.
            Ui.WaitUntil(() => Explorer.Outlook.ActiveWindow != null);
        }

        /// <summary>A new mail to this recipient, open in its inspector window.</summary>
        public MailItem NewMail(string to = "bob@example.com", string subject = "Report")
        {
            MailItem mail = Explorer.NewMail();
            mail.To = to;
            mail.Subject = subject;
            return mail;
        }

        public InspectorWindow Window(MailItem mail)
        {
            // The cast relies on the host giving each inspector its own InspectorWindow form.
            return (InspectorWindow)mail.GetInspector.Window;
        }

        /// <summary>Attaches drive items as links through the add-in's Attach from Cloud button.</summary>
        public void AttachFromDrive(MailItem mail, params string[] remotePaths)
        {
            Ui.OnDialog<TorviRel.OutlookAddin.Forms.FileBrowserForm>(form =>
            {
                var tree = Ui.Find<DriveTreeView>(form, "treeView1");
                foreach (string path in remotePaths)
                {
                    // Each path is awaited on its own because nodes in subfolders such as Docs can
                    // appear later than root ones. Nodes are checked rather than selected, so
                    // several items go in one attach.
                    Ui.WaitUntil(() => tree.Nodes.Find(path, true).Length > 0);
                    tree.Nodes.Find(path, true)[0].Checked = true;
                }
                Ui.Click(form, "button1");
            });
            Window(mail).Click("Attach from Cloud");
            WaitForAttaching();
        }

        /// <summary>Chooses local files in the Attach and Upload file dialog.</summary>
        public void AttachAndUpload(MailItem mail, params string[] localPaths)
        {
            Ui.OnDialog<Form>(dialog =>
            {
                // Mono's dialog lists the folder on worker threads that call back into the window.
                DateTime listed = DateTime.Now.AddMilliseconds(500);
                Ui.WaitUntil(() => DateTime.Now > listed);
                // The file name box is the first drop-down combo found in the dialog's control
                // tree.
                ComboBox fileName = Controls<ComboBox>(dialog).First(box => box.DropDownStyle == ComboBoxStyle.DropDown);
                // Each path is quoted and the paths are joined with spaces, so several files are
                // chosen in one entry.
                fileName.Text = string.Join(" ", localPaths.Select(p => "\"" + p + "\""));
                Controls<Button>(dialog).First(button => button.Text == "Open").PerformClick();
            }, dialog => dialog.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");
            Window(mail).Click("Attach and Upload");
            WaitForAttaching();
        }

        /// <summary>Waits until the attaching form has done its work and closed.</summary>
        public void WaitForAttaching()
        {
            // OpenForms is polled with message pumping between checks, up to the 20-second default
            // timeout.
            Ui.WaitUntil(() => Application.OpenForms.OfType<TorviRel.OutlookAddin.Forms.AttachOlForm>().Count() == 0);
        }

        /// <summary>
        /// Searches depth-first. A matching control is yielded before its children, and children
        /// are searched whether or not their parent matched.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> Controls<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T) yield return (T)control;
                foreach (T inner in Controls<T>(control)) yield return inner;
            }
        }

        public void Dispose()
        {
            // ToList takes a copy first, because closing a form removes it from OpenForms during
            // the loop.
            foreach (Form form in Application.OpenForms.OfType<InspectorWindow>().ToList()) form.Close();
            if (!Explorer.IsDisposed) Explorer.Close();
            Server.Dispose();
            Ui.ThrowIfFailed();
        }
    }
}
