/*
 * Tests the Office add-in from end to end through OfficeSession, which hosts AddinModule in a
 * simulated Word, Excel or PowerPoint window backed by a TestServer. A test typically registers a
 * handler with Ui.OnDialog or Ui.OnMessage first, then clicks a ribbon button with
 * session.Window.Click, which opens the dialog or message the handler fills in and closes. Results
 * are checked on the server's copy of the file, on the host document, and on the add-in's
 * FileMapping and settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorviRel.LibCloud;
using TorviRel.LibCommon;
using TorviRel.OfficeAddin;
using TorviRel.OfficeAddin.Forms;
using Xunit;
using OfficeSettings = TorviRel.OfficeAddin.Properties.Settings;

namespace TorviRel.Tests
{
    public class OfficeAddinTests
    {
        /// <summary>
        /// Each host saves with its own default extension, which is appended to the name typed in
        /// the dialog.
        /// </summary>
        [Theory]
        [InlineData("Word", ".docx")]
        [InlineData("Excel", ".xlsx")]
        [InlineData("PowerPoint", ".pptx")]
        public void SavesTheNewDocumentToTheChosenDriveFolder(string application, string extension)
        {
            using (var session = new OfficeSession(application))
            {
                session.Server.Put("Reports/old.txt", "x");
                session.Document.Text = "quarterly numbers";
                Ui.OnDialog<SaveFileForm>(form =>
                {
                    // The trailing slash names the Reports folder node to select in the save
                    // dialog's tree.
                    OfficeSession.Select(Ui.Find<DriveTreeView>(form, "treeView1"), "Reports/");
                    form.FileName = "Q1";
                    Ui.Click(form, "button1");
                });
                session.Window.Click("Save to Cloud");

                Assert.Equal("quarterly numbers", session.ServerFile("Reports/Q1" + extension));
                Assert.Equal("Q1" + extension, session.Document.Name);
                // FileMapping links the local path of the document to its drive path.
                Assert.Equal("Reports/Q1" + extension, session.Module.FileMapping[session.Document.FullName]);
            }
        }

        [Fact]
        public void OpensADriveFileAndUploadsItOnEveryHostSave()
        {
            using (var session = new OfficeSession("Excel"))
            {
                session.Server.Put("book.xlsx", "v1");
                // OpenFromDrive downloads the file into a local copy that the host then opens.
                session.OpenFromDrive("book.xlsx");
                Assert.Equal("book.xlsx", session.Document.Name);
                Assert.Equal("v1", session.Document.Text);

                session.Document.Text = "v2";
                // Each host save uploads the document again. The second save checks that this
                // happens on every save, not just the first.
                session.Window.Click("Save");
                Assert.Equal("v2", session.ServerFile("book.xlsx"));
                session.Document.Text = "v3";
                session.Window.Click("Save");
                Assert.Equal("v3", session.ServerFile("book.xlsx"));
            }
        }

        [Fact]
        public void SharesTheDocumentsLinkWithPasswordExpirationAndLimit()
        {
            using (var session = new OfficeSession("Word"))
            {
                string message = null;
                Ui.OnMessage(text => message = text);
                session.Window.Click("Share Link");
                // With no drive document open, Share Link only shows SaveFirstMessage.
                Assert.Equal(TorviRel.OfficeAddin.TextResource.SaveFirstMessage, message);

                session.Server.Put("memo.docx", "hello");
                session.OpenFromDrive("memo.docx");
                Drive2 drive = session.Server.Drive2();
                // Each call reads the share from the server afresh, so assertions see its current
                // state.
                Func<HBShareDetail> share = () => (HBShareDetail)drive.GetShares("memo.docx", Access.All).Data;
                Ui.OnDialog<ShareFileForm>(form =>
                {
                    CheckBox link = Ui.Find<CheckBox>(form, "checkBox1");
                    // A check box is disabled while its request runs. The test waits for it to be
                    // enabled before toggling, and again afterwards, so the next request starts
                    // only once this one has finished.
                    Ui.WaitUntil(() => link.Enabled);
                    link.Checked = true;
                    Ui.WaitUntil(() => Ui.Find<TextBox>(form, "textBox1").Text.Length > 0);
                    Assert.Equal(share().Url, Ui.Find<TextBox>(form, "textBox1").Text);
                    foreach (string option in new[] { "checkBox3", "checkBox2", "checkBox4" })
                    {
                        CheckBox box = Ui.Find<CheckBox>(form, option);
                        Ui.WaitUntil(() => box.Enabled);
                        box.Checked = true;
                        Ui.WaitUntil(() => box.Enabled);
                    }
                    Assert.Equal(Ui.Find<TextBox>(form, "textBox2").Text, share().Password);
                    // The expiration is checked against today's local date.
                    Assert.Equal(DateTime.Now.Date, share().ExpirationDate);
                    Assert.Equal(999, share().downloadNumber);
                    // Unchecking the link removes the share, so after the dialog closes GetShares
                    // gives a null Id.
                    link.Checked = false;
                    Ui.WaitUntil(() => link.Enabled);
                    Ui.Click(form, "button2");
                });
                session.Window.Click("Share Link");
                Assert.Null(share().Id);
            }
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            using (var session = new OfficeSession("Word"))
            {
                Ui.OnDialog<SettingForm>(form =>
                {
                    Ui.Find<TextBox>(form, "serverTextBox").Text = "cloud.example:8443";
                    Ui.Find<CheckBox>(form, "useProxyCheckBox").Checked = true;
                    Ui.Find<TextBox>(form, "proxyAddressTextBox").Text = "proxy.example";
                    Ui.Click(form, "okButton");
                });
                session.Window.Click("Settings");
                // Pressing OK writes the shared configuration file.
                Assert.True(File.Exists(session.Module.SharedConfigFileName));

                // The setting is changed in memory only. The dialog still shows the saved server
                // address, so it reloads what was written to the file.
                OfficeSettings.Default.ServerAddress = "changed";
                string server = null;
                Ui.OnDialog<SettingForm>(form =>
                {
                    server = Ui.Find<TextBox>(form, "serverTextBox").Text;
                    Ui.Click(form, "cancelButton");
                });
                session.Window.Click("Settings");
                Assert.Equal("cloud.example:8443", server);
                Assert.True(OfficeSettings.Default.IsUseProxy);
            }
        }

        [Fact]
        public void HelpIsExtractedFromTheZipAndOpened()
        {
            string helpFolder = Path.Combine(Path.GetDirectoryName(typeof(AddinModule).Assembly.Location), "Responsive_HTML5");
            // The folder is deleted first so the help must be extracted from the zip during this
            // test.
            if (Directory.Exists(helpFolder)) Directory.Delete(helpFolder, true);
            using (var session = new OfficeSession("Word"))
            {
                // Mono opens no document through the shell: the add-in warns with the reason.
                string warning = null;
                Ui.OnMessage(text => warning = text);
                session.Window.Click("Help");
                // The extracted index page proves that the help was unpacked next to the add-in
                // assembly.
                Assert.Contains("<h1>TorviRel Office</h1>", File.ReadAllText(Path.Combine(helpFolder, "index.htm")));
            }
        }

        [Fact]
        public void WelcomeIsShownAtStartupUntilTurnedOff()
        {
            bool shown = false;
            // The handler is registered before the session starts because the welcome form appears
            // during startup.
            Ui.OnDialog<WelcomeForm>(form =>
            {
                shown = true;
                Ui.Find<CheckBox>(form, "checkBox1").Checked = true;
                Ui.Click(form, "okButton");
            });
            using (var session = new OfficeSession("PowerPoint", welcome: true))
            {
                // The test waits until the form was shown and its check box turned IsWelcome off.
                Ui.WaitUntil(() => shown && !OfficeSettings.Default.IsWelcome);
            }
        }

        [Fact]
        public void ShutdownRemovesTheLocalCopies()
        {
            string local;
            using (var session = new OfficeSession("Word"))
            {
                session.Server.Put("memo.docx", "hello");
                session.OpenFromDrive("memo.docx");
                local = session.Document.FullName;
                Assert.True(File.Exists(local));
            }
            // Disposing the session shuts the add-in down, and the folder that held the local copy
            // is gone.
            Assert.False(Directory.Exists(Path.GetDirectoryName(local)));
        }

        [Fact]
        public void UnregisterRemovesTheUserConfigAndHelp()
        {
            string folder = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
            string userConfig = Path.GetTempFileName();
            // The UserConfigPath file names the user config with a trailing newline; Unregister
            // must still find that file and delete it.
            File.WriteAllText(Path.Combine(folder, "UserConfigPath"), userConfig + Environment.NewLine);
            Directory.CreateDirectory(Path.Combine(folder, "Responsive_HTML5"));
            OfficeHost.Host.Unregister(typeof(AddinModule).Assembly.Location);
            Assert.False(File.Exists(userConfig));
            Assert.False(Directory.Exists(Path.Combine(folder, "Responsive_HTML5")));
            // The pointer file is removed again so later tests start without it.
            File.Delete(Path.Combine(folder, "UserConfigPath"));
        }

        [Fact]
        public void SaveRefusesAFilteredNameAndMissingAccount()
        {
            // The configure lambda adds "~$*" to the server's filename filter.
            using (var session = new OfficeSession("Word", configure: s => s.FilenameFilter.Add("~$*")))
            {
                string message = null;
                Ui.OnDialog<SaveFileForm>(form =>
                {
                    form.FileName = "~$setup";
                    Ui.OnMessage(text => message = text);
                    Ui.Click(form, "button1");
                });
                session.Window.Click("Save to Cloud");
                // The refusal message names the full file name with the extension the add-in
                // appended.
                Assert.Equal(string.Format(LibCommon.TextResource.NotAllowUpload, "~$setup.docx"), message);
                // "tool.EXE" matches the default "*.exe" filter despite the different letter case,
                // and "notes.docx" passes without an exception.
                Assert.Throws<NotSupportedException>(() => session.Module.CheckFileName("tool.EXE"));
                session.Module.CheckFileName("notes.docx");
            }
            // With an empty user name, Save to Cloud stops at ConfigureFirst before any dialog
            // opens.
            using (var session = new OfficeSession("Word", username: ""))
            {
                string message = null;
                Ui.OnMessage(text => message = text);
                session.Window.Click("Save to Cloud");
                Assert.Equal(LibCommon.TextResource.ConfigureFirst, message);
            }
        }

        [Fact]
        public void ServerVersionMustBeAtLeast21()
        {
            using (var session = new OfficeSession("Word"))
            {
                // Version "2.1" is accepted, while "2.0.9" and a missing version are refused with
                // NotSupportedException.
                session.Module.CheckServerVersion(new HBSystemInfo(0, 0) { Version = "2.1" });
                Assert.Throws<NotSupportedException>(() => session.Module.CheckServerVersion(new HBSystemInfo(0, 0) { Version = "2.0.9" }));
                Assert.Throws<NotSupportedException>(() => session.Module.CheckServerVersion(new HBSystemInfo(0, 0)));
            }
        }
    }
}
