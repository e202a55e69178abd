/*
 * Exercises the Outlook add-in end to end through the host's explorer and a server started for
 * each test. It covers attaching drive files and local files, the HTML link pages written as
 * attachments, and how dialog options and server rules change those pages or raise messages. It
 * also covers saving settings, the welcome window, help extraction and unregistering. Each test
 * registers its dialog or message handlers before the click that shows them. It then checks the
 * mail's attachments, the server's files or the reloaded settings. Attachment contents are decoded
 * as UTF-8 and compared by substring, so only fragments of the generated HTML are asserted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using TorviRel.OutlookAddin;
using TorviRel.OutlookAddin.Dialogs;
using TorviRel.OutlookAddin.Forms;
using Xunit;
using OutlookSettings = TorviRel.OutlookAddin.Properties.Settings;
using OutlookText = TorviRel.OutlookAddin.TextResource;

namespace TorviRel.Tests
{
    public class OutlookAddinTests
    {
        private static string Content(Attachment attachment)
        {
            return Encoding.UTF8.GetString(attachment.Content);
        }

        /// <summary>
        /// Each call makes its own random temp folder so the file keeps exactly the given name,
        /// which becomes the attachment name. The file holds size zero bytes.
        /// </summary>
        private static string LocalFile(string name, int size)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        [Fact]
        public void AttachesDriveFilesAsLinkPages()
        {
            using (var session = new OutlookSession())
            {
                session.Server.Put("Docs/plan.pdf", "plan");
                session.Server.Put("notes.txt", "notes");
                MailItem mail = session.NewMail();
                session.AttachFromDrive(mail, "Docs/plan.pdf", "notes.txt");

                // Each drive item becomes its name plus .html. OrderBy puts plan.pdf.html first
                // wherever it was, so only the set of names is checked, not their order.
                Assert.Equal(new[] { "plan.pdf.html", "notes.txt.html" }, mail.Attachments.Select(a => a.FileName).OrderBy(n => n == "plan.pdf.html" ? 0 : 1));
                string page = Content(mail.Attachments.Single(a => a.FileName == "plan.pdf.html"));
                // Only the part before the value of t is compared. The host and port come from the
                // server this session started.
                Assert.Contains("<tr><td><a href='http://127.0.0.1:" + session.Server.Settings.Port + "/index.php/s/?t=", page);
                // The text plan is four bytes, shown as 4 B. The session defaults use no download
                // password and allow sending it, so data-password is empty and data-send is True.
                Assert.Contains(">plan.pdf</a><td>4 B<td data-password='' data-send='True'>" + OutlookText.NoPassword, page);
                Assert.Contains("<!--TorviRel Outlook:", page);
            }
        }

        [Fact]
        public void AttachesSmallFilesAndUploadsLargeOnesAsLinks()
        {
            // The quota is raised from the server's 1 MB default so that the upload of 1 MB plus
            // one byte fits.
            using (var session = new OutlookSession(server: s => s.QuotaBytes = 10 * 1024 * 1024))
            {
                string small = LocalFile("small.txt", 10);
                string large = LocalFile("large.bin", 1024 * 1024 + 1);
                MailItem mail = session.NewMail();
                // With the session's AttachmentThreshold of 1, the 10-byte file stays a plain
                // attachment and the 1,048,577-byte file is uploaded and replaced by a link page.
                session.AttachAndUpload(mail, small, large);

                Assert.Equal(new[] { "small.txt", "large.bin.html" }, mail.Attachments.Select(a => a.FileName));
                // Uploads go into the default Uploads folder, under a subfolder named by today's
                // date in yyyy-MM-dd form.
                string uploaded = session.Server.Server.LocalPath(TestServer.User, "Uploads/" + DateTime.Now.ToString("yyyy-MM-dd") + "/large.bin");
                Assert.Equal(1024 * 1024 + 1, new FileInfo(uploaded).Length);
                // 1,048,577 bytes is shown as 1 MB in the link row.
                Assert.Contains(">large.bin</a><td>1 MB<td", Content(mail.Attachments[1]));
            }
        }

        [Fact]
        public void AttachDialogOptionsReachTheLink()
        {
            // IsAskBeforeAttach makes the add-in show the attach dialog. Its handler is registered
            // below, before the attach click.
            using (var session = new OutlookSession(s => s.IsAskBeforeAttach = true))
            {
                session.Server.Put("notes.txt", "notes");
                MailItem mail = session.NewMail();
                Ui.OnDialog<AttachDialog>(dialog =>
                {
                    Ui.Find<CheckBox>(dialog, "passwordCheckBox").Checked = true;
                    Ui.Find<TextBox>(dialog, "passwordTextBox").Text = "Secret42";
                    Ui.Find<CheckBox>(dialog, "downloadCheckBox").Checked = true;
                    Ui.Find<TextBox>(dialog, "downloadTextBox").Text = "3";
                    Ui.Click(dialog, "okButton");
                });
                session.AttachFromDrive(mail, "notes.txt");

                // The cells after the size are the password attributes and the shown password,
                // then expiration (NoLimit, since the session leaves it unlimited), then the
                // download count of 3 typed in the dialog.
                Assert.Contains("<td data-password='Secret42' data-send='True'>Secret42<td>" + OutlookText.NoLimit + "<td>3\n", Content(mail.Attachments.Single()));
            }
        }

        [Fact]
        public void LinkRowsShowNoLimitOnOldServersAndAPasswordNotice()
        {
            // The first lambda sets the Outlook settings. The second makes the server report
            // version 2.4.0.
            using (var session = new OutlookSession(s =>
            {
                s.IsDownloadPassword = true;
                s.IsSendPassword = false;
                s.DefaultLinkPassword = "abcd1234";
                s.IsUnlimitDownload = false;
                s.MaxDownloadNumber = 5;
            }, s => s.Version = "2.4.0"))
            {
                session.Server.Put("notes.txt", "notes");
                MailItem mail = session.NewMail();
                session.AttachFromDrive(mail, "notes.txt");

                // With data-send False, the password cell shows the later-notice text instead of
                // the password. Against the 2.4.0 server, both the expiration and download cells
                // show NoLimit, even though downloads were limited to 5.
                Assert.Contains("<td data-password='abcd1234' data-send='False'>" + OutlookText.NoticeLater + "<td>" + OutlookText.NoLimit + "<td>" + OutlookText.NoLimit + "\n", Content(mail.Attachments.Single()));
            }
        }

        [Theory]
        [InlineData("expiration")]
        [InlineData("limit")]
        [InlineData("password")]
        public void ServerLinkRulesBecomeTheirMessages(string rule)
        {
            // null keeps the Outlook baseline of unlimited expiration, unlimited downloads and no
            // password. Each case adds the one server rule that conflicts with that baseline.
            using (var session = new OutlookSession(null, s =>
            {
                if (rule == "expiration") s.ExpirationMaxDays = 7;
                if (rule == "limit") s.MaxDownload = 5;
                if (rule == "password") s.PasswordRequired = true;
            }))
            {
                session.Server.Put("notes.txt", "notes");
                MailItem mail = session.NewMail();
                string message = null;
                Ui.OnMessage(text => message = text);
                session.AttachFromDrive(mail, "notes.txt");

                string expected = rule == "expiration" ? string.Format(OutlookText.ExpireDateErrorMessage, 7)
                    : rule == "limit" ? string.Format(OutlookText.MaxDownloadErrorMessage, 5) : OutlookText.RequirePasswordErrorMessage;
                // The message is the general link error, a newline, then the rule's own text. A
                // failed link adds no attachment.
                Assert.Equal(OutlookText.CreateLinkErrorMessage + Environment.NewLine + expected, message);
                Assert.Empty(mail.Attachments);
            }
        }

        [Theory]
        [InlineData("tool.exe", "Uploads")]
        [InlineData("report.pdf", "Forbidden")]
        public void UploadRefusalsBecomeTheirMessages(string fileName, string folder)
        {
            // IsAlwaysAttach sends even a 10-byte file through upload, so the server's refusals
            // are reached: tool.exe matches the *.exe filter, and Forbidden is in the server's
            // forbidden list.
            using (var session = new OutlookSession(s => { s.IsAlwaysAttach = true; s.UploadDefaultFolder = folder; }))
            {
                MailItem mail = session.NewMail();
                string message = null;
                Ui.OnMessage(text => message = text);
                session.AttachAndUpload(mail, LocalFile(fileName, 10));

                Assert.Equal(folder == "Uploads" ? string.Format(OutlookText.NotAllowUpload, fileName)
                    : string.Format(OutlookText.UploadForbidden, fileName, folder), message);
                Assert.Empty(mail.Attachments);
            }
        }

        [Fact]
        public void SettingsAreSaved()
        {
            using (var session = new OutlookSession())
            {
                Ui.OnDialog<SettingForm>(form =>
                {
                    Ui.Find<TextBox>(form, "uploadFolderTextBox").Text = "Mail Files";
                    Ui.Find<CheckBox>(form, "unlimitDownloadCheckBox").Checked = false;
                    Ui.Find<TextBox>(form, "maxDownloadTextBox").Text = "25";
                    Ui.Click(form, "okButton");
                });
                session.Explorer.Click("Settings");
                // Reload rereads the saved file, so the asserts see what the form saved rather
                // than values still held in memory.
                OutlookSettings.Default.Reload();
                Assert.Equal("Mail Files", OutlookSettings.Default.UploadDefaultFolder);
                Assert.False(OutlookSettings.Default.IsUnlimitDownload);
                Assert.Equal(25, OutlookSettings.Default.MaxDownloadNumber);
            }
        }

        [Fact]
        public void WelcomeWindowFollowsTheExplorer()
        {
            bool shown = false;
            // The handler is registered before the session starts because the welcome window
            // appears while the explorer opens.
            Ui.OnDialog<WelcomeForm>(form =>
            {
                shown = true;
                Ui.Find<CheckBox>(form, "checkBox1").Checked = true;
                Ui.Click(form, "okButton");
            });
            // IsWelcome true overrides the session's false baseline before it is saved.
            using (var session = new OutlookSession(s => s.IsWelcome = true))
            {
                // Ticking the box and pressing OK must also clear IsWelcome in the settings.
                Ui.WaitUntil(() => shown && !OutlookSettings.Default.IsWelcome);
            }
        }

        [Fact]
        public void HelpIsExtractedBesideTheAddin()
        {
            string helpFolder = Path.Combine(Path.GetDirectoryName(typeof(AddinModule).Assembly.Location), "Responsive_HTML5");
            // Deleting first proves the Help click extracts the files again rather than finding an
            // earlier copy.
            if (Directory.Exists(helpFolder)) Directory.Delete(helpFolder, true);
            using (var session = new OutlookSession())
            {
                // Any message box raised by the Help click is answered with its first button.
                Ui.OnMessage(text => { });
                session.Explorer.Click("Help");
                Assert.True(File.Exists(Path.Combine(helpFolder, "index.htm")));
            }
        }

        [Fact]
        public void UnregisterRemovesTheUserConfigAndHelp()
        {
            string folder = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
            string userConfig = Path.GetTempFileName();
            // The UserConfigPath file beside the assembly holds the path of the user config file
            // to remove, followed by a newline.
            File.WriteAllText(Path.Combine(folder, "UserConfigPath"), userConfig + Environment.NewLine);
            Directory.CreateDirectory(Path.Combine(folder, "Responsive_HTML5"));
            OfficeHost.Host.Unregister(typeof(AddinModule).Assembly.Location);
            Assert.False(File.Exists(userConfig));
            Assert.False(Directory.Exists(Path.Combine(folder, "Responsive_HTML5")));
            // The marker file is removed so later runs do not see it.
            File.Delete(Path.Combine(folder, "UserConfigPath"));
        }
    }
}
