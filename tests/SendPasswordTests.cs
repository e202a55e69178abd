/*
 * Checks how the add-in handles link passwords when a mail is sent. Each session sets a default
 * link password of abcd1234, chooses whether the password goes in the mail, and chooses whether
 * the confirmation notice appears. Each mail gets one drive link attached before Send is clicked.
 * The tests answer the password prompt and the notice, then count the sent items. A second mail
 * carrying the password is expected only when the user agrees, the password was held back from the
 * first mail, and its link page is unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using TorviRel.OutlookAddin.Dialogs;
using Xunit;
using OutlookSettings = TorviRel.OutlookAddin.Properties.Settings;
using OutlookText = TorviRel.OutlookAddin.TextResource;

namespace TorviRel.Tests
{
    public class SendPasswordTests
    {
        private static OutlookSession Session(bool passwordInMail = false, bool notify = true)
        {
            return new OutlookSession(s =>
            {
                s.IsDownloadPassword = true;
                // passwordInMail maps to IsSendPassword, so the default false keeps the password
                // out of the first mail.
                s.IsSendPassword = passwordInMail;
                s.DefaultLinkPassword = "abcd1234";
                s.IsNotifyConfirm = notify;
            });
        }

        private static MailItem MailWithLink(OutlookSession session)
        {
            session.Server.Put("plan.pdf", "plan");
            MailItem mail = session.NewMail();
            session.AttachFromDrive(mail, "plan.pdf");
            return mail;
        }

        [Fact]
        public void UnsentPasswordsGoToTheSameRecipientInASecondMail()
        {
            using (var session = Session())
            {
                MailItem mail = MailWithLink(session);
                // A page of the user's own, with no newline, is not taken for a link.
                string page = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
                File.WriteAllText(page, "<p>agenda</p>");
                // Added after the link, so the link page stays at index 0 for the href lookup
                // below.
                mail.Attachments.Add(page, null, null, null);
                string asked = null;
                Ui.OnDialog<SendPasswordDialog>(dialog =>
                {
                    // label2 shows the subject of the mail being sent.
                    asked = Ui.Find<Label>(dialog, "label2").Text;
                    Ui.Click(dialog, "button1");
                });
                Ui.OnDialog<SendDialog>(dialog =>
                {
                    Ui.Find<CheckBox>(dialog, "checkBox1").Checked = true;
                    Ui.Click(dialog, "button1");
                });
                // Any message box shown while sending is closed. Disposing the handler stops it
                // waiting if none appeared.
                using (Ui.OnDialog<Form>(box => box.Close(), box => box.GetType().Name == "MessageBoxForm"))
                {
                    session.Window(mail).Click("Send");
                }

                var sent = session.Explorer.Outlook.SentItems.Items;
                Assert.Equal(2, sent.Count);
                Assert.Equal("Report", asked);
                // The password mail is sent first, to the same recipient, and the original mail
                // second.
                Assert.Equal("bob@example.com", sent[0].To);
                Assert.Equal(string.Format(OutlookText.PasswordMailSubject, "Report"), sent[0].Subject);
                string link = System.Text.RegularExpressions.Regex.Match(System.Text.Encoding.UTF8.GetString(mail.Attachments[0].Content), "href='([^']*)'").Groups[1].Value;
                // The password mail repeats the link row with the same href, now showing the
                // password in its cell.
                Assert.Contains("<a href='" + link + "'>plan.pdf</a><td>4 B<td data-password='abcd1234' data-send='False'>abcd1234<td>", sent[0].HTMLBody);
                Assert.Same(mail, sent[1]);
                OutlookSettings.Default.Reload();
                // Ticking the notice's checkbox saves IsNotifyConfirm as false for later sends.
                Assert.False(OutlookSettings.Default.IsNotifyConfirm);
            }
        }

        [Theory]
        [InlineData("answered no")]
        [InlineData("password in the mail")]
        [InlineData("changed page")]
        public void NoSecondMailOtherwise(string situation)
        {
            using (var session = Session(passwordInMail: situation == "password in the mail"))
            {
                MailItem mail = MailWithLink(session);
                // Changing the page's first byte means the add-in no longer takes it for its own
                // link page, so no prompt appears.
                if (situation == "changed page") mail.Attachments[0].Content[0] = (byte)'(';
                bool asked = false;
                // The second button declines. The using stops the handler in the cases where no
                // prompt appears.
                using (Ui.OnDialog<SendPasswordDialog>(dialog => { asked = true; Ui.Click(dialog, "button2"); }))
                {
                    session.Window(mail).Click("Send");
                }
                Assert.Equal(situation == "answered no", asked);
                // In every situation only the original mail is sent.
                Assert.Same(mail, session.Explorer.Outlook.SentItems.Items.Single());
            }
        }

        [Fact]
        public void NoNoticeWhenTurnedOff()
        {
            using (var session = Session(notify: false))
            {
                MailItem mail = MailWithLink(session);
                Ui.OnDialog<SendPasswordDialog>(dialog => Ui.Click(dialog, "button1"));
                bool noticed = false;
                // With notify false the notice is not shown. This handler only records it if it
                // were.
                using (Ui.OnDialog<SendDialog>(dialog => { noticed = true; Ui.Click(dialog, "button1"); }))
                {
                    session.Window(mail).Click("Send");
                }
                Assert.Equal(2, session.Explorer.Outlook.SentItems.Items.Count);
                Assert.False(noticed);
            }
        }
    }
}
