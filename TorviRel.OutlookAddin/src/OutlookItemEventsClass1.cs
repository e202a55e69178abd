/*
 * Runs when the connected mail is sent and handles links whose passwords were left out of the
 * mail. It collects those link rows from the attachments, puts each password into its row and asks
 * the user whether to send them. On Yes it sends a second mail to the same To recipients, holding
 * a table of those rows, and may then show a confirmation. The original send always goes ahead,
 * because e is never cancelled.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TorviRel.OutlookAddin.Dialogs;
using TorviRel.OutlookAddin.Properties;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace TorviRel.OutlookAddin
{
    /// <summary>
    /// Events of the mail item the add-in is connected to (AddinModule connects the mail being
    /// written). On its send, the passwords its links do not show go out in a separate mail.
    /// </summary>
    public class OutlookItemEventsClass1 : AddinExpress.MSO.ADXOutlookItemEvents
    {
        public OutlookItemEventsClass1(AddinExpress.MSO.ADXAddinModule module) : base(module)
        {
        }

        public override void ProcessSend(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            Outlook.MailItem mail = this.ItemObj as Outlook.MailItem;
            // Items that are not mail, such as meeting requests, are skipped.
            if (mail == null)
            {
                return;
            }

            try
            {
                // The link rows whose password was not written in the mail, each with its
                // password put in the password cell.
                StringBuilder rows = new StringBuilder();
                foreach (Outlook.Attachment attachment in mail.Attachments)
                {
                    string row = null;
                    // DriveShare.IsLink fills row through ref; only rows marked data-send='False'
                    // have a hidden password.
                    if (DriveShare.IsLink(attachment, ref row) && row != null && row.Contains("data-send='False'"))
                    {
                        // Keeps the tag and captures the password, then puts that password in
                        // place of the cell's text up to the next '<'. For example,
                        // data-password='ab12' data-send='False'>text becomes data-password='ab12'
                        // data-send='False'>ab12.
                        rows.Append(Regex.Replace(row, "(data-password='([^']*)' data-send='False'>)[^<]*", "$1$2")).Append('\n');
                    }
                }

                // No hidden passwords, so no dialog and no second mail.
                if (rows.Length == 0)
                {
                    return;
                }

                SendPasswordDialog dialog = new SendPasswordDialog(mail.Subject);
                AddinModule.CurrentInstance.SetWindowStartPosition(dialog);
                if (dialog.ShowDialog() != DialogResult.Yes)
                {
                    return;
                }

                Outlook.MailItem passwordMail = (Outlook.MailItem)AddinModule.CurrentInstance.OutlookApp.CreateItem(Outlook.OlItemType.olMailItem);
                // Only the To line is copied; CC and BCC recipients get no password mail.
                passwordMail.To = mail.To;
                passwordMail.Subject = string.Format(TextResource.PasswordMailSubject, mail.Subject);
                // The collected rows go under the same table head that the links use.
                passwordMail.HTMLBody = DriveShare.GetTable(DriveShare.GetTableHead(), rows.ToString());
                passwordMail.Send();

                if (Settings.Default.IsNotifyConfirm)
                {
                    SendDialog sent = new SendDialog(mail.Subject);
                    AddinModule.CurrentInstance.SetWindowStartPosition(sent);
                    sent.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                // Errors are only reported; the original mail still goes out.
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
