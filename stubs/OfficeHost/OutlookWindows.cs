// Stand-in for Outlook's windows (not part of the product): an explorer with the folders Inbox and
// Sent Items and their mails, and an inspector per opened mail; both show the add-in's buttons and
// raise the Add-in Express events that Outlook raises.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.OL;
using Microsoft.Office.Interop.Outlook;

namespace OfficeHost
{
    public class OutlookHost
    {
        private readonly Dictionary<_MailItem, Inspector> inspectors = new Dictionary<_MailItem, Inspector>();

        public OutlookHost(ADXAddinModule module)
        {
            Module = module;
            App = new _Application { Host = this };
            module.HostApplication = App;
            Inbox = new MAPIFolder("Inbox");
            SentItems = new MAPIFolder("Sent Items");
            var welcome = new MailItem(App) { To = "you@example.com", Subject = "Welcome to Outlook", HTMLBody = "<p>Hello.</p>" };
            Inbox.Items.Add(welcome);
        }

        public ADXAddinModule Module { get; private set; }
        public _Application App { get; private set; }
        public MAPIFolder Inbox { get; private set; }
        public MAPIFolder SentItems { get; private set; }
        public Explorer Explorer { get; private set; }
        public OutlookWindow ActiveWindow { get; private set; }

        private IEnumerable<ADXOutlookAppEvents> Events
        {
            get { return Module.GetContainer().Components.OfType<ADXOutlookAppEvents>().ToList(); }
        }

        public ExplorerWindow OpenExplorer()
        {
            var window = new ExplorerWindow(this);
            Explorer = new Explorer { Window = window };
            Module.PostToHost = action => window.BeginInvoke(action);
            foreach (var events in Events) events.RaiseNewExplorer(Explorer);
            window.Shown += (s, e) => { Activate(Explorer); window.ShowFolder(Inbox); };
            window.Activated += (s, e) => Activate(Explorer);
            window.FormClosed += (s, e) =>
            {
                foreach (var events in Events) events.RaiseExplorerClose(Explorer);
                Module.RaiseAddinBeginShutdown();
                Module.RaiseAddinFinalize();
            };
            return window;
        }

        /// <summary>Makes the window the active one and raises its activation.</summary>
        public void Activate(OutlookWindow window)
        {
            if (ActiveWindow == window) return;
            ActiveWindow = window;
            var inspector = window as Inspector;
            foreach (var events in Events)
            {
                if (inspector != null) events.RaiseInspectorActivate(inspector, FolderOf((_MailItem)inspector.CurrentItem));
                else events.RaiseExplorerActivate(window);
            }
        }

        public void FolderSwitched()
        {
            foreach (var events in Events) events.RaiseExplorerFolderSwitch(Explorer);
        }

        public void SelectionChanged()
        {
            foreach (var events in Events) events.RaiseExplorerSelectionChange(Explorer);
        }

        private string FolderOf(_MailItem mail)
        {
            // A mail in neither folder counts as in Drafts, a folder this stub does not hold, and
            // a mail in both folders counts as in Sent Items.
            return SentItems.Items.Contains(mail) ? SentItems.Name : Inbox.Items.Contains(mail) ? Inbox.Name : "Drafts";
        }

        public Inspector InspectorOf(_MailItem mail)
        {
            Inspector inspector;
            return inspectors.TryGetValue(mail, out inspector) ? inspector : null;
        }

        /// <summary>Opens the mail in an inspector window (or brings its window up) and makes it active.</summary>
        public void Display(_MailItem mail)
        {
            Inspector inspector = InspectorOf(mail);
            if (inspector == null)
            {
                inspector = new Inspector { CurrentItem = mail };
                var window = new InspectorWindow(this, (MailItem)mail);
                inspector.Window = window;
                inspectors[mail] = inspector;
                // Only the open Add-in Express forms learn of the new inspector; no NewInspector
                // is raised on the app-events components, unlike Outlook, which raises
                // NewInspector for every inspector it opens.
                foreach (var form in ADXOlFormsCollectionItem.OpenForms.ToList()) form.RaiseNewInspector();
                window.Activated += (s, e) => Activate(inspector);
                window.FormClosed += (s, e) =>
                {
                    inspectors.Remove(mail);
                    foreach (var events in Events) events.RaiseInspectorClose(inspector, FolderOf(mail));
                    if (ActiveWindow == inspector) Activate(Explorer);
                };
                window.Show();
            }
            Activate(inspector);
        }

        /// <summary>
        /// Sends the mail: the connected item events' send, then ItemSend; unless cancelled the mail
        /// goes to Sent Items and the host writes a "sent:" line.
        /// </summary>
        public void Send(_MailItem mail)
        {
            var send = new ADXCancelEventArgs();
            foreach (var connection in mail.Connections.ToList())
            {
                Host.Raise(new Action<ADXCancelEventArgs>(connection.ProcessSend), h => h(send));
            }
            if (send.Cancel) return;
            var itemSend = new ADXOlItemSendEventArgs(mail);
            foreach (var events in Events) events.RaiseItemSend(itemSend);
            if (itemSend.Cancel) return;
            // Nothing is transmitted: the mail is only added to Sent Items and written to the
            // console, and it also stays in any folder it was already in, whereas Outlook actually
            // sends it.
            SentItems.Items.Add((MailItem)mail);
            Console.WriteLine("sent: " + mail.To + " | " + mail.Subject + " | " + string.Join(", ", mail.Attachments.Select(a => a.FileName)));
            Inspector inspector = InspectorOf(mail);
            if (inspector != null) inspector.Window.Close();
            ((ExplorerWindow)Explorer.Window).ShowFolder(((ExplorerWindow)Explorer.Window).Folder);
        }
    }

    public class ExplorerWindow : Form
    {
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly ListBox folders = new ListBox { Dock = DockStyle.Left, Width = 150 };
        private readonly ListBox mails = new ListBox { Dock = DockStyle.Fill, FormattingEnabled = true };

        public ExplorerWindow(OutlookHost outlook)
        {
            Outlook = outlook;
            Text = "Outlook";
            Width = 900;
            Height = 500;
            folders.Items.AddRange(new object[] { outlook.Inbox.Name, outlook.SentItems.Name });
            Controls.Add(mails);
            Controls.Add(folders);
            Controls.Add(buttons);
            AddinButtons.Add(buttons, outlook.Module, ADXRibbons.msrOutlookExplorer, bar => bar is ADXOlExplorerMainMenu, () => outlook.Activate(outlook.Explorer));
            AddinButtons.Add(buttons, "New mail", () => NewMail());
            AddinButtons.Add(buttons, "Close", Close);
            folders.SelectedIndexChanged += (s, e) => ShowFolder(folders.SelectedIndex == 1 ? outlook.SentItems : outlook.Inbox);
            mails.SelectedIndexChanged += (s, e) => { outlook.Activate(outlook.Explorer); outlook.SelectionChanged(); };
            mails.DoubleClick += (s, e) => { if (mails.SelectedItem != null) ((MailItem)mails.SelectedItem).Display(); };
            mails.Format += (s, e) => e.Value = ((MailItem)e.ListItem).Subject + " - " + ((MailItem)e.ListItem).To;
        }

        public OutlookHost Outlook { get; private set; }
        public MAPIFolder Folder { get; private set; }

        public IEnumerable<object> SelectedMails { get { return mails.SelectedItems.Cast<object>(); } }

        public void ShowFolder(MAPIFolder folder)
        {
            bool switched = Folder != folder;
            Folder = folder;
            mails.Items.Clear();
            mails.Items.AddRange(folder.Items.ToArray());
            if (switched) Outlook.FolderSwitched();
        }

        /// <summary>A new mail in its inspector window.</summary>
        public MailItem NewMail()
        {
            var mail = (MailItem)Outlook.App.CreateItem(OlItemType.olMailItem);
            mail.Display();
            return mail;
        }

        public void Click(string caption)
        {
            AddinButtons.Click(buttons, caption);
        }
    }

    public class InspectorWindow : Form
    {
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly ListBox attachments = new ListBox { Dock = DockStyle.Bottom, Height = 80 };
        private readonly Timer refresh = new Timer { Interval = 300 };

        public InspectorWindow(OutlookHost outlook, MailItem mail)
        {
            Mail = mail;
            Text = "Message";
            Width = 800;
            Height = 450;
            var to = new TextBox { Dock = DockStyle.Top, Text = mail.To };
            var subject = new TextBox { Dock = DockStyle.Top, Text = mail.Subject };
            var body = new TextBox { Dock = DockStyle.Fill, Multiline = true, Text = mail.HTMLBody };
            to.TextChanged += (s, e) => mail.To = to.Text;
            subject.TextChanged += (s, e) => mail.Subject = subject.Text;
            body.TextChanged += (s, e) => mail.HTMLBody = body.Text;
            Controls.Add(body);
            Controls.Add(attachments);
            Controls.Add(subject);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Subject" });
            Controls.Add(to);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "To" });
            Controls.Add(buttons);
            Action activate = () => outlook.Activate(outlook.InspectorOf(mail));
            AddinButtons.Add(buttons, outlook.Module, ADXRibbons.msrOutlookMailCompose, bar => bar is ADXOlInspectorCommandBar, activate);
            AddinButtons.Add(buttons, "Send", () => { activate(); mail.Send(); });
            refresh.Tick += (s, e) =>
            {
                if (attachments.Items.Count == mail.Attachments.Count) return;
                attachments.Items.Clear();
                attachments.Items.AddRange(mail.Attachments.Select(a => (object)a.FileName).ToArray());
            };
            refresh.Start();
            FormClosed += (s, e) => refresh.Dispose();
        }

        public MailItem Mail { get; private set; }

        public void Click(string caption)
        {
            AddinButtons.Click(buttons, caption);
        }
    }
}
