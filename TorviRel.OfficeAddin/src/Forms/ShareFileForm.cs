/*
 * Dialog that shows and edits the server-side share of one remote file: whether it is shared, its
 * link, an expiration day, a password and a download limit. Each checkbox change disables that
 * checkbox and queues a *Proc method on the thread pool, which calls the drive API and hands its
 * response through Invoke to a matching *Complete method on the UI thread, where a null response
 * means failure and the control is set back. The constructor queues LoadShareInfoProc, which reads
 * the server version and share settings before the share itself, so version gates and
 * required-setting locks are in place before the user can act. Checkbox state set from code is
 * wrapped in removing and re-adding its CheckedChanged handler so it starts no new request. The
 * copy button puts the link, and optionally the password and expiration, on the clipboard as HTML
 * and plain text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using TorviRel.LibCloud;
using TorviRel.LibCommon;

namespace TorviRel.OfficeAddin.Forms
{
    /// <summary>
    /// The share file form.
    /// </summary>
    public partial class ShareFileForm : Form
    {
        /// <summary>
        /// Control.Invoke takes its arguments as an object array, so these delegates let a pool
        /// thread pass a response and a typed second value to a *Complete method in one call.
        /// </summary>
        private delegate void LoadShareInfoCompleteDel(HBResponse resp, HBShareSetting setting);

        private delegate void UpdateExpirationCompleteDel(HBResponse resp, DateTimeOffset? expiration);

        private delegate void UpdateNumberCompleteDel(HBResponse resp, int? number);

        private delegate void UpdatePasswordCompleteDel(HBResponse resp, string password);

        /// <summary>
        /// The share currently on the server, or null when there is none. LoadShareInfoComplete,
        /// CreateShareComplete and UpdatePasswordComplete replace it, DeleteShareComplete clears
        /// it, and every update request is sent against it.
        /// </summary>
        private HBShare shareItem;

        private string remoteFilePath = string.Empty;

        /// <summary>
        /// Label the Change buttons carry while their box is read-only; each click compares the
        /// button text with it to decide between unlocking the box and sending the value.
        /// </summary>
        private string changeButtonText = string.Empty;

        /// <summary>
        /// The three require* flags mark settings the server enforces. While one is true, the
        /// matching *Complete method neither flips its checkbox back nor re-enables it after a
        /// request.
        /// </summary>
        private bool requireExpiration;

        private bool requirePassword;

        private bool requireNumber;

        /// <summary>
        /// Server cap on the download count, from the share settings or from a
        /// MaxDownloadException; checkBox4 sends it as the first limit when set, otherwise
        /// maxValue.
        /// </summary>
        private int? maxDownload = null;

        private ErrorProvider passwordErrorProvider = new ErrorProvider();

        /// <summary>
        /// Stays 0.0 until CheckVersion parses the server's version, so features gated on 2.5
        /// remain off until then and also when parsing fails.
        /// </summary>
        private Version serverVersion = new Version();

        /// <summary>
        /// Upper bound for typed download counts and the default limit when no server cap is known.
        /// </summary>
        private int maxValue = 999;
        private ErrorProvider maxValueErrorProvider = new ErrorProvider();
        /// <summary>
        /// Last limit the server accepted, or null for none. It is assigned only after
        /// UpdateMaxDownload returns, so a thrown failure leaves the previous value for
        /// UpdateNumberComplete to restore.
        /// </summary>
        private int? downloadNumber = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareFileForm"/> class.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        public ShareFileForm(string path)
        {
            // ComponentResourceManager reads CurrentUICulture, so the culture has to be set before
            // InitializeComponent applies the localized resources.
            Thread.CurrentThread.CurrentUICulture = AddinModule.CurrentInstance.GetUICulture();
            this.InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Icon = ImageResource.ArkEaseOffice;
            this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
            this.button2.Text = TorviRel.LibCommon.TextResource.Close;
            this.button2.DialogResult = DialogResult.Cancel;
            this.statusStrip1.SizingGrip = false;
            this.toolStripStatusLabel1.Text = string.Empty;
            this.textBox1.ReadOnly = true;
            this.SetShareUI(this.checkBox1.Checked);
            this.dateTimePicker1.Enabled = false;
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            // A single-space custom format shows the picker blank while no expiration is set; the
            // Complete methods switch it to Long format when a date applies.
            this.dateTimePicker1.CustomFormat = " ";
            // The picker accepts no past date unless the share already holds one. MaxDate is
            // narrowed later from the share's ExpirationMaxDays.
            this.dateTimePicker1.MinDate = DateTime.Now.Date;
            this.textBox2.Enabled = false;
            this.textBox2.ReadOnly = true;
            this.button3.Enabled = false;
            this.textBox3.Enabled = false;
            this.textBox3.ReadOnly = true;
            this.button4.Enabled = false;
            // button3's designer text is captured once and copied to button4 so both toggle
            // buttons compare against the same string.
            this.changeButtonText = this.button3.Text;
            this.button4.Text = this.button3.Text;
            // Matches the eight characters checkBox3 asks Util.GetRandomPasswordString for.
            this.textBox2.MaxLength = 8;

            this.checkBox1.CheckedChanged += this.checkBox1_CheckedChanged;
            this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
            this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;
            this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
            this.dateTimePicker1.CloseUp += this.dateTimePicker1_CloseUp;
            this.button1.Click += this.button1_Click;
            this.button3.Click += this.button3_Click;
            this.button4.Click += this.button4_Click;
            this.textBox2.Validating += Validation.passwordTextBox_Validating;
            this.textBox3.Validating += this.maxInt_Validating;
            // Both KeyPress handlers run in the order added; maxInt_KeyPress only swallows keys
            // that would push the number above maxValue.
            this.textBox3.KeyPress += Handler.integerTextBox_KeyPress;
            this.textBox3.KeyPress += this.maxInt_KeyPress;

            this.remoteFilePath = path;
            // Sharing stays off until LoadShareInfoComplete has checked the server settings and
            // found sharing allowed.
            this.checkBox1.Enabled = false;
            // Share info is loaded on a pool thread. Every *Proc method runs off the UI thread and
            // returns its result to a *Complete method through Invoke, which needs the window
            // handle, so it is created before the form is shown.
            this.CreateHandle();
            ThreadPool.QueueUserWorkItem(this.LoadShareInfoProc);
            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.LoadingMessage;
        }

        /// <summary>
        /// Cancels validation and shows an error when the trimmed text parses to a number above
        /// maxValue or below zero, and clears the error otherwise. Text that does not parse leaves
        /// num at 0, so it passes this check; for example "1000" fails against 999 while "abc" and
        /// "" pass.
        /// </summary>
        private void maxInt_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox box = (TextBox)sender;
            int num;
            if ((int.TryParse(box.Text.Trim(), out num) && (num > this.maxValue)) || (num < 0))
            {
                e.Cancel = true;
                this.maxValueErrorProvider.SetError(box, string.Format(TextResource.MaxIntegerErrorMessage, this.maxValue));
            }
            else
            {
                this.maxValueErrorProvider.SetError(box, string.Empty);
            }
        }

        /// <summary>
        /// Swallows a keystroke when the text it would produce parses to a number above maxValue.
        /// The resulting text is built by dropping the selection and inserting the typed character
        /// at the caret, e.g. "99" with the caret at the end plus "9" gives "999" and is kept,
        /// while a fourth "9" gives "9999" and is swallowed.
        /// </summary>
        private void maxInt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace and other control keys are never blocked, so the user can always shorten
            // the number.
            if (char.IsControl(e.KeyChar))
            {
                return;
            }

            var box = sender as TextBox;
            var textValue = box.Text.Remove(box.SelectionStart, box.SelectionLength);
            textValue = textValue.Insert(box.SelectionStart, e.KeyChar.ToString());

            int num = 0;
            // Characters that make the text unparsable are not blocked here.
            if (int.TryParse(textValue, out num) && (num > this.maxValue))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Two-step toggle: the first click makes textBox3 editable and relabels the button Apply,
        /// the second click locks the box again and sends the number.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            var button = (Button)sender;
            if (button.Text == this.changeButtonText)
            {
                button.Text = TextResource.Apply;
                this.textBox3.ReadOnly = false;
                return;
            }

            button.Text = this.changeButtonText;
            this.textBox3.ReadOnly = true;

            int num;
            // Text that does not parse, including an empty box, sends nothing and stays in the box
            // as typed.
            if (int.TryParse(this.textBox3.Text.Trim(), out num))
            {
                ThreadPool.QueueUserWorkItem(this.UpdateNumberProc, num);
            }
        }

        /// <summary>
        /// Same two-step toggle as button4_Click, for the password in textBox2.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            var button = (Button)sender;
            if (button.Text == this.changeButtonText)
            {
                button.Text = TextResource.Apply;
                this.textBox2.ReadOnly = false;
                return;
            }

            button.Text = this.changeButtonText;
            this.textBox2.ReadOnly = true;

            // The trimmed text is sent as it stands; an empty box sends an empty string, not null,
            // so it is not handled as removing the password.
            var passwordStr = this.textBox2.Text.Trim();
            ThreadPool.QueueUserWorkItem(this.UpdatePasswordProc, passwordStr);
        }

        /// <summary>
        /// Builds the share text twice, once as an HTML fragment and once as plain text, and puts
        /// both formats on the clipboard in one DataObject so the paste target picks the richer
        /// one.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            var htmlFragment = string.Format(@"<div><a href='{0}'>{0}</a></div>", this.textBox1.Text);
            var textFragment = this.textBox1.Text + Environment.NewLine;
            // The password is added only while a password is set and checkBox5 is unchecked.
            if (this.checkBox3.Checked && !this.checkBox5.Checked)
            {
                htmlFragment += string.Format(@"<div>{0}: {1}</div>", TorviRel.LibCommon.TextResource.Password, this.textBox2.Text);
                textFragment += string.Format(@"{0}: {1}", TorviRel.LibCommon.TextResource.Password, this.textBox2.Text + Environment.NewLine);
            }

            // The expiration is written with the picker value's default string form, which
            // includes the time of day.
            if (this.checkBox2.Checked)
            {
                htmlFragment += string.Format(@"<div>{0}: {1}</div>", TorviRel.LibCommon.TextResource.ExpirationDate, this.dateTimePicker1.Value);
                textFragment += string.Format(@"{0}: {1}", TorviRel.LibCommon.TextResource.ExpirationDate, this.dateTimePicker1.Value + Environment.NewLine);
            }

            Encoding enc = Encoding.UTF8;
            string htmlHead =
                "<html>\r\n" +
                "<head>\r\n" +
                "<meta http-equiv=\"Content-Type\"" +
                " content=\"text/html; charset=" + enc.WebName + "\">\r\n" +
                "<title>HTML clipboard</title>\r\n" +
                "</head>\r\n" +
                "<body>\r\n" +
                "<!--StartFragment-->";

            string htmlTail =
                "<!--EndFragment-->\r\n" +
                "</body>\r\n" +
                "</html>\r\n";

            // ref https://msdn.microsoft.com/en-us/library/aa767917.aspx
            string headerFormat =
                        "Version:0.9\r\n" +
                        "StartHTML:{0:000000}\r\n" +
                        "EndHTML:{1:000000}\r\n" +
                        "StartFragment:{2:000000}\r\n" +
                        "EndFragment:{3:000000}\r\n";

            // The header is measured with zero offsets; every offset is padded to six digits, so
            // the real header has the same length as long as offsets stay below 1,000,000. With
            // this format that length is 13 + 18 + 16 + 22 + 20 = 89 bytes.
            int clipboardHeaderLength = enc.GetByteCount(string.Format(headerFormat, 0, 0, 0, 0));
            int startHTMLHead = clipboardHeaderLength;
            // Offsets count UTF-8 bytes, not characters, so a non-ASCII link, password or resource
            // text still lands on the right positions. Example: header 89, head H, fragment F and
            // tail T bytes give StartHTML 89, StartFragment 89+H, EndFragment 89+H+F, EndHTML
            // 89+H+F+T.
            int startHTMLFrag = startHTMLHead + enc.GetByteCount(htmlHead);
            int endHTMLFrag = startHTMLFrag + enc.GetByteCount(htmlFragment);
            int endHTMLTail = endHTMLFrag + enc.GetByteCount(htmlTail);

            string htmlString = string.Format(headerFormat, startHTMLHead, endHTMLTail, startHTMLFrag, endHTMLFrag) +
                htmlHead + htmlFragment + htmlTail;

            // The HTML format is handed over as a byte stream so the clipboard gets exactly the
            // UTF-8 bytes the offsets were counted on.
            byte[] descUTF8 = enc.GetBytes(htmlString);
            DataObject obj = new DataObject();
            obj.SetData(DataFormats.Html, new MemoryStream(descUTF8));
            obj.SetText(textFragment);
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(obj, true);
            this.textBox1.Focus();
            this.textBox1.SelectAll();
        }

        /// <summary>
        /// Checking queues share creation and unchecking queues deletion. The checkbox stays
        /// disabled until CreateShareComplete or DeleteShareComplete enables it again.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            checkBox.Enabled = false;
            if (checkBox.Checked)
            {
                ThreadPool.QueueUserWorkItem(this.CreateShareProc);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(this.DeleteShareProc);
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            checkBox.Enabled = false;
            if (checkBox.Checked)
            {
                var day = this.dateTimePicker1.Value;
                // The expiration is the end of the picked day, 23:59:59, at the machine's current
                // UTC offset, so the link stays valid through that whole local day.
                var newExpiration = new DateTimeOffset(day.Year, day.Month, day.Day, 23, 59, 59, DateTimeOffset.Now.Offset);
                ThreadPool.QueueUserWorkItem(this.UpdateExpirationProc, newExpiration);
            }
            else
            {
                // A null state asks the server to remove the expiration.
                ThreadPool.QueueUserWorkItem(this.UpdateExpirationProc, null);
            }
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            checkBox.Enabled = false;
            if (checkBox.Checked)
            {
                // The new password is generated locally and only shown in textBox2 once the server
                // has accepted it.
                var pwd = Util.GetRandomPasswordString(8);

                ThreadPool.QueueUserWorkItem(this.UpdatePasswordProc, pwd);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(this.UpdatePasswordProc, null);
            }
        }

        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            checkBox.Enabled = false;
            if (checkBox.Checked)
            {
                // A server cap from the settings or from an earlier MaxDownloadException wins;
                // otherwise the first limit sent is maxValue, 999.
                var value = new int?(this.maxValue);
                if (this.maxDownload.HasValue)
                {
                    value = this.maxDownload;
                }
                // The extra Validating handler is attached while a limit is on and removed when it
                // is turned off.
                this.textBox3.Validating += Validation.uintTextBox_Validating;
                ThreadPool.QueueUserWorkItem(this.UpdateNumberProc, value);
            }
            else
            {
                this.textBox3.Validating -= Validation.uintTextBox_Validating;
                ThreadPool.QueueUserWorkItem(this.UpdateNumberProc, null);
            }
        }

        /// <summary>
        /// Sends the picked day as the new expiration when the dropdown closes, but only while an
        /// expiration is on; while it is off a new day is applied only once checkBox2 is checked.
        /// </summary>
        private void dateTimePicker1_CloseUp(object sender, EventArgs e)
        {
            if (this.checkBox2.Checked)
            {
                var day = this.dateTimePicker1.Value;
                var newExpiration = new DateTimeOffset(day.Year, day.Month, day.Day, 23, 59, 59, DateTimeOffset.Now.Offset);
                ThreadPool.QueueUserWorkItem(this.UpdateExpirationProc, newExpiration);
            }
        }

        /// <summary>
        /// Enables the option controls for a shared or unshared file. It leaves checked state, text
        /// and the require* locks alone, so callers apply those afterwards.
        /// </summary>
        private void SetShareUI(bool shared)
        {
            this.checkBox2.Enabled = shared;
            this.checkBox3.Enabled = shared;
            // Download limits need a server at version 2.5 or later; below that checkBox4 stays
            // disabled whatever shared is.
            var targetVersion = new Version(2, 5);
            if (this.serverVersion < targetVersion)
            {
                this.checkBox4.Enabled = false;
            }
            else
            {
                this.checkBox4.Enabled = shared;
            }
            this.checkBox5.Enabled = shared;
            this.button1.Enabled = shared;
        }

        /// <summary>
        /// Target for Invoke from the pool threads, which may not touch the label themselves.
        /// </summary>
        private void SetToolStripStatusLabelText(string text)
        {
            this.toolStripStatusLabel1.Text = text;
        }

        /// <summary>
        /// Runs on the pool thread. Any exception leaves resp null, so CreateShareComplete sees a
        /// failure and unchecks checkBox1 again.
        /// </summary>
        private void CreateShareProc(object state)
        {
            // Once the form's handle is gone, for example after the dialog closed, Invoke throws
            // InvalidOperationException; each call in these *Proc methods swallows it and the
            // update is dropped.
            try
            {
                this.Invoke(new Action<string>(this.SetToolStripStatusLabelText), TorviRel.LibCommon.TextResource.ProcessingMessage);
            }
            catch (InvalidOperationException)
            {
            }

            HBResponse resp = null;
            try
            {
                var drive = AddinModule.CurrentInstance.GetDrive2Instance();
                resp = drive.CreateShares(this.remoteFilePath, Access.All);
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                // A refusal from the server is recognised by this text anywhere in the message,
                // ignoring case, and replaced with a localized message naming the file; any other
                // error is traced before being shown.
                if (message.IndexOf("You are not allowed to share", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    message = string.Format(TorviRel.LibCommon.TextResource.NotAllowShare, Path.GetFileName(this.remoteFilePath));
                }
                else
                {
                    Trace.WriteLine(message + Environment.NewLine + ex.StackTrace);
                }

                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }

            try
            {
                this.Invoke(new Action<HBResponse>(this.CreateShareComplete), resp);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Applies a newly created share to the form. The server may return a share with an
        /// expiration, password or download limit already set, which marks that setting as required
        /// and locks its checkbox in the checked state.
        /// </summary>
        private void CreateShareComplete(HBResponse resp)
        {
            try
            {
                if (resp != null)
                {
                    // Both the share fields and the required-setting flags come from this detail
                    // object.
                    var shareDetail = (HBShareDetail)resp.Data;
                    this.shareItem = shareDetail;
                    this.textBox1.Text = shareDetail.Url;

                    this.SetShareUI(this.checkBox1.Checked);
                    DateTime expirationDate;

                    double expirationMaxDays;
                    if (shareDetail.ExpirationDate.HasValue)
                    {
                        expirationDate = shareDetail.ExpirationDate.Value;

                        this.requireExpiration = true;
                        this.checkBox2.Enabled = false;

                        // Setting Checked from code raises CheckedChanged; the handler is detached
                        // around it so showing the server's state does not send another request.
                        this.checkBox2.CheckedChanged -= this.checkBox2_CheckedChanged;
                        this.checkBox2.Checked = true;
                        this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
                        this.dateTimePicker1.Value = expirationDate.Date;

                        // The picker's upper bound is today plus the allowed days, e.g. 30 gives
                        // today + 30; this assumes ExpirationMaxDays has a value whenever an
                        // expiration is present.
                        expirationMaxDays = (double)shareDetail.ExpirationMaxDays;
                        this.dateTimePicker1.MaxDate = DateTime.Now.Date.AddDays(expirationMaxDays);

                        this.dateTimePicker1.Enabled = true;
                        this.dateTimePicker1.Format = DateTimePickerFormat.Long;
                        this.dateTimePicker1.CustomFormat = null;
                    }

                    if (shareDetail.Password != null)
                    {
                        this.requirePassword = true;
                        this.checkBox3.Enabled = false;

                        this.checkBox3.CheckedChanged -= this.checkBox3_CheckedChanged;
                        this.checkBox3.Checked = true;
                        this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;

                        this.textBox2.Enabled = this.button3.Enabled = true;
                        this.textBox2.Text = shareDetail.Password;
                    }

                    // A present maxDownload marks the limit as required; the box then shows the
                    // share's downloadNumber.
                    if (shareDetail.maxDownload.HasValue)
                    {
                        this.requireNumber = true;
                        this.checkBox4.Enabled = false;

                        this.checkBox4.CheckedChanged -= this.checkBox4_CheckedChanged;
                        this.checkBox4.Checked = true;
                        this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
                        
                        this.textBox3.Enabled = this.button4.Enabled = true;
                        this.textBox3.Text = shareDetail.downloadNumber.ToString();
                    }

                    // checkBox5 is usable only while a password is on, since it only matters for
                    // the copied text when there is a password.
                    this.checkBox5.Enabled = this.checkBox3.Checked;
                }
                else
                {
                    // Creation failed, so the checkbox returns to unshared without queueing a
                    // delete.
                    this.checkBox1.CheckedChanged -= this.checkBox1_CheckedChanged;
                    this.checkBox1.Checked = false;
                    this.checkBox1.CheckedChanged += this.checkBox1_CheckedChanged;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            this.checkBox1.Enabled = true;
            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.ReadyMessage;
        }

        /// <summary>
        /// Runs on the pool thread and mirrors CreateShareProc: any exception leaves resp null and
        /// DeleteShareComplete re-checks checkBox1.
        /// </summary>
        private void DeleteShareProc(object state)
        {
            // With no share loaded there is nothing to delete, and no request or completion call
            // is made.
            if (this.shareItem == null)
            {
                return;
            }

            try
            {
                this.Invoke(new Action<string>(this.SetToolStripStatusLabelText), TorviRel.LibCommon.TextResource.ProcessingMessage);
            }
            catch (InvalidOperationException)
            {
            }

            HBResponse resp = null;
            try
            {
                var drive = AddinModule.CurrentInstance.GetDrive2Instance();
                resp = drive.DeleteShares(this.shareItem);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }

            try
            {
                this.Invoke(new Action<HBResponse>(this.DeleteShareComplete), resp);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// On success clears the link, password and share, blanks the picker and unchecks every
        /// option without sending requests; on failure re-checks checkBox1.
        /// </summary>
        private void DeleteShareComplete(HBResponse resp)
        {
            try
            {
                if (resp != null)
                {
                    this.shareItem = null;
                    this.textBox1.Text = string.Empty;
                    this.textBox2.Text = string.Empty;
                    // The reset date is today, which is never below the picker's MinDate, so
                    // setting it can never go out of range.
                    this.dateTimePicker1.Value = DateTime.Now.Date;

                    this.SetShareUI(this.checkBox1.Checked);

                    // The option checkboxes are reset with their handlers detached, because an
                    // unchecked handler would queue a removal against a share that no longer
                    // exists.
                    this.checkBox2.CheckedChanged -= this.checkBox2_CheckedChanged;
                    this.checkBox2.Checked = false;
                    this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
                    this.dateTimePicker1.Enabled = false;
                    this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
                    this.dateTimePicker1.CustomFormat = " ";

                    this.checkBox3.CheckedChanged -= this.checkBox3_CheckedChanged;
                    this.checkBox3.Checked = false;
                    this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;
                    this.textBox2.Enabled = this.button3.Enabled = false;

                    this.checkBox4.CheckedChanged -= this.checkBox4_CheckedChanged;
                    this.checkBox4.Checked = false;
                    this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
                    this.textBox3.Enabled = this.button4.Enabled = false;
                }
                else
                {
                    this.checkBox1.CheckedChanged -= this.checkBox1_CheckedChanged;
                    this.checkBox1.Checked = true;
                    this.checkBox1.CheckedChanged += this.checkBox1_CheckedChanged;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            this.checkBox1.Enabled = true;
            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.ReadyMessage;
        }

        /// <summary>
        /// Runs on the pool thread. The state is the limit to set or null to remove it, and the
        /// value actually sent is passed on to UpdateNumberComplete.
        /// </summary>
        private void UpdateNumberProc(object state)
        {
            try
            {
                this.Invoke(new Action<string>(this.SetToolStripStatusLabelText), TorviRel.LibCommon.TextResource.ProcessingMessage);
            }
            catch (InvalidOperationException)
            {
            }

            HBResponse resp = null;
            int? newValue = null;

            try
            {
                var drive = AddinModule.CurrentInstance.GetDrive2Instance();
                if (state != null)
                {
                    // A boxed int? with a value unboxes as int?, so both the value from checkBox4
                    // and the plain int from button4 arrive here.
                    newValue = (int?)state;
                    resp = drive.UpdateMaxDownload(this.shareItem, newValue.ToString());
                    // Recorded only after the server call returned, so a thrown failure keeps the
                    // previous accepted limit.
                    this.downloadNumber = newValue;
                }
                else
                {
                    resp = drive.UpdateMaxDownload(this.shareItem, null);
                    this.downloadNumber = null;
                }
            }
            catch (MaxDownloadException ex)
            {
                var message = ex.Message;
                int maxDownloadData;
                // The exception carries the server's cap under "maxDownload". When it parses, the
                // message shows that cap and maxDownload keeps it, so the next checking of
                // checkBox4 proposes it; e.g. a cap of 50 means the next request sends 50 instead
                // of 999.
                if (int.TryParse(ex.Data["maxDownload"].ToString(), out maxDownloadData))
                {
                    message = string.Format(TextResource.MaxDownloadErrorMessage, maxDownloadData);
                    this.maxDownload = maxDownloadData;
                }

                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }

            try
            {
                this.Invoke(new UpdateNumberCompleteDel(this.UpdateNumberComplete), resp, newValue);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// On failure the checkbox is flipped back to its state before the request: a failed
        /// removal (number null) re-checks it and a failed set leaves it as the last accepted
        /// limit has it. This is skipped when the limit is required.
        /// </summary>
        private void UpdateNumberComplete(HBResponse resp, int? number)
        {
            try
            {
                if (resp != null)
                {
                    if (number.HasValue)
                    {
                        // Success with a value shows the accepted limit and unlocks editing;
                        // success with null clears and disables the box.
                        this.textBox3.Text = number.ToString();
                        this.textBox3.Enabled = this.button4.Enabled = true;
                    }
                    else
                    {
                        this.textBox3.Text = null;
                        this.textBox3.Enabled = this.button4.Enabled = false;
                    }
                }
                else
                {
                    if (!this.requireNumber)
                    {
                        if (!number.HasValue)
                        {
                            this.checkBox4.CheckedChanged -= this.checkBox4_CheckedChanged;
                            this.checkBox4.Checked = true;
                            this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
                            this.textBox3.Enabled = this.button4.Enabled = true;
                        }
                        else
                        {
                            this.checkBox4.CheckedChanged -= this.checkBox4_CheckedChanged;
                            this.checkBox4.Checked = this.downloadNumber.HasValue;
                            this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
                            this.textBox3.Enabled = this.button4.Enabled = false;
                        }
                    }
                }

                // After any failure the box is rebuilt from downloadNumber, the last accepted
                // limit: its number with editing on, or empty and disabled when there is none.
                if (resp == null)
                {
                    if (this.downloadNumber.HasValue)
                    {
                        this.textBox3.Text = this.downloadNumber.ToString();
                        this.textBox3.Enabled = this.button4.Enabled = true;
                        this.textBox3.Validating += Validation.uintTextBox_Validating;
                    }
                    else
                    {
                        this.textBox3.Text = null;
                        this.textBox3.Enabled = this.button4.Enabled = false;
                        this.textBox3.Validating -= Validation.uintTextBox_Validating;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            // A required limit keeps checkBox4 disabled; otherwise it is usable again now that the
            // request finished.
            if (!this.requireNumber)
            {
                this.checkBox4.Enabled = true;
            }
            
            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.ReadyMessage;
        }

        /// <summary>
        /// Runs on the pool thread. A null state removes the password; the string sent goes on to
        /// UpdatePasswordComplete, which shows it once the server accepts it.
        /// </summary>
        private void UpdatePasswordProc(object state)
        {
            try
            {
                this.Invoke(new Action<string>(this.SetToolStripStatusLabelText), TorviRel.LibCommon.TextResource.ProcessingMessage);
            }
            catch (InvalidOperationException)
            {
            }

            HBResponse resp = null;
            var passwordStr = state as string;

            try
            {
                var drive = AddinModule.CurrentInstance.GetDrive2Instance();
                resp = drive.UpdatePassword(this.shareItem, passwordStr);

                //// Invoke password required bug work around
                var targetVersion = new Version(2, 5);
                // Below server version 2.5 the response of UpdatePassword is replaced by a fresh
                // GetShares result for the file.
                if (this.serverVersion < targetVersion)
                {
                    resp = drive.GetShares(this.remoteFilePath, Access.All);

                    // When an expiration is on, the share is taken from that result and the
                    // picker's day is sent again as the expiration, ending the day at 23:59:59
                    // local offset; resp is then that update's response.
                    if (this.checkBox2.Checked)
                    {
                        var share = (HBShare)resp.Data;
                        this.shareItem = share;

                        //// Get new expiration
                        var day = this.dateTimePicker1.Value;
                        var newExpiration = new DateTimeOffset(day.Year, day.Month, day.Day, 23, 59, 59, DateTimeOffset.Now.Offset);

                        resp = drive.UpdateExpireDate(this.shareItem, newExpiration);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }

            try
            {
                this.Invoke(new UpdatePasswordCompleteDel(this.UpdatePasswordComplete), resp, passwordStr);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// On success stores the returned share, shows the password and enables or disables the
        /// password controls and checkBox5 with it. On failure, unless a password is required, the
        /// checkbox goes back to match the server.
        /// </summary>
        private void UpdatePasswordComplete(HBResponse resp, string password)
        {
            try
            {
                if (resp != null)
                {
                    var share = (HBShare)resp.Data;
                    this.shareItem = share;

                    this.textBox2.Text = password;

                    // A null password means the password was removed, so its box, Change button
                    // and checkBox5 are turned off.
                    if (password != null)
                    {
                        this.textBox2.Enabled = this.button3.Enabled = true;
                        this.checkBox5.Enabled = true;
                    }
                    else
                    {
                        this.textBox2.Enabled = this.button3.Enabled = false;
                        this.checkBox5.Enabled = false;
                    }
                }
                else
                {
                    if (!this.requirePassword)
                    {
                        // A failed removal means the password is still on, so the checkbox is
                        // re-checked and its controls enabled.
                        if (password == null)
                        {
                            this.checkBox3.CheckedChanged -= this.checkBox3_CheckedChanged;
                            this.checkBox3.Checked = true;
                            this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;
                            this.textBox2.Enabled = this.button3.Enabled = true;
                            this.checkBox5.Enabled = true;
                        }
                        else
                        {
                            // The password box is enabled while the server holds a password.
                            bool passwordOn = this.textBox2.Enabled;
                            this.checkBox3.CheckedChanged -= this.checkBox3_CheckedChanged;
                            this.checkBox3.Checked = passwordOn;
                            this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;
                            this.textBox2.Enabled = this.button3.Enabled = passwordOn;
                            this.checkBox5.Enabled = passwordOn;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            // A required password keeps checkBox3 disabled after every request.
            if (!this.requirePassword)
            {
                this.checkBox3.Enabled = true;
            }
            
            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.ReadyMessage;
        }

        /// <summary>
        /// Runs on the pool thread. A null state removes the expiration, otherwise the state is the
        /// DateTimeOffset built from the picker.
        /// </summary>
        private void UpdateExpirationProc(object state)
        {
            try
            {
                this.Invoke(new Action<string>(this.SetToolStripStatusLabelText), TorviRel.LibCommon.TextResource.ProcessingMessage);
            }
            catch (InvalidOperationException)
            {
            }

            HBResponse resp = null;
            DateTimeOffset? newExpiration = null;
            try
            {
                if (state != null)
                {
                    newExpiration = (DateTimeOffset)state;
                }

                var drive = AddinModule.CurrentInstance.GetDrive2Instance();
                resp = drive.UpdateExpireDate(this.shareItem, newExpiration);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }

            try
            {
                this.Invoke(new UpdateExpirationCompleteDel(this.UpdateExpirationComplete), resp, newExpiration);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// On success shows or blanks the picker to match the new expiration. On failure, unless an
        /// expiration is required, restores checkBox2 without sending a request.
        /// </summary>
        private void UpdateExpirationComplete(HBResponse resp, DateTimeOffset? expiration)
        {
            try
            {
                if (resp != null)
                {
                    var share = (HBShare)resp.Data;
                    // After removal the picker goes back to today, disabled and blanked, the same
                    // state the constructor starts with.
                    if (!expiration.HasValue)
                    {
                        this.dateTimePicker1.Value = DateTime.Now.Date;
                        this.dateTimePicker1.Enabled = false;
                        this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
                        this.dateTimePicker1.CustomFormat = " ";
                    }
                    else
                    {
                        this.dateTimePicker1.Enabled = true;
                        this.dateTimePicker1.Format = DateTimePickerFormat.Long;
                        this.dateTimePicker1.CustomFormat = null;
                    }
                }
                else
                {
                    if (!this.requireExpiration)
                    {
                        // A failed removal leaves the expiration on the server, so the checkbox is
                        // re-checked.
                        if (!expiration.HasValue)
                        {
                            this.checkBox2.CheckedChanged -= this.checkBox2_CheckedChanged;
                            this.checkBox2.Checked = true;
                            this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
                        }
                        else
                        {
                            // The picker is enabled while the server holds an expiration.
                            this.checkBox2.CheckedChanged -= this.checkBox2_CheckedChanged;
                            this.checkBox2.Checked = this.dateTimePicker1.Enabled;
                            this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            // A required expiration keeps checkBox2 disabled after every request.
            if (!this.requireExpiration)
            {
                this.checkBox2.Enabled = true;
            }
            
            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.ReadyMessage;
        }

        /// <summary>
        /// Runs on the pool thread and loads, in this order, the server version, the share settings
        /// and the file's share. LoadShareInfoComplete gets whatever was obtained before any
        /// failure.
        /// </summary>
        private void LoadShareInfoProc(object state)
        {
            try
            {
                this.Invoke(new Action<string>(this.SetToolStripStatusLabelText), TorviRel.LibCommon.TextResource.LoadingMessage);
            }
            catch (InvalidOperationException)
            {
            }

            HBResponse resp = null;
            HBShareSetting setting = null;
            try
            {
                // Runs first so serverVersion is known before the UI thread enables version-gated
                // controls.
                this.CheckVersion();
                var drive = AddinModule.CurrentInstance.GetDrive2Instance();
                resp = drive.SharesSetting();
                setting = (HBShareSetting)resp.Data;

                // Cleared so that if GetShares throws, the settings response is not mistaken for
                // the share in LoadShareInfoComplete.
                resp = null;
                resp = drive.GetShares(this.remoteFilePath, Access.All);
            }
            catch (NotSupportedException ex)
            {
                // A NotSupportedException is shown to the user without being traced; other errors
                // are traced first.
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                }
            }

            try
            {
                this.Invoke(new LoadShareInfoCompleteDel(this.LoadShareInfoComplete), resp, setting);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Fills the form from the loaded share, then applies the server settings. The settings
        /// come second so the required-setting locks override the enables made while filling in the
        /// share.
        /// </summary>
        private void LoadShareInfoComplete(HBResponse resp, HBShareSetting setting)
        {
            try
            {
                if (resp != null)
                {
                    var share = (HBShareDetail)resp.Data;
                    this.shareItem = share;
                    // A response whose share has no Id means the file is not shared yet; the share
                    // object is still kept.
                    if (!share.Id.HasValue)
                    {
                        this.SetShareUI(false);
                    }
                    else
                    {
                        this.textBox1.Text = share.Url;
                        this.SetShareUI(true);

                        if (share.ExpirationDate.HasValue)
                        {
                            // A stored date already past is shown as it is.
                            if (share.ExpirationDate.Value < this.dateTimePicker1.MinDate) this.dateTimePicker1.MinDate = share.ExpirationDate.Value;
                            this.dateTimePicker1.Value = share.ExpirationDate.Value;
                            this.dateTimePicker1.Enabled = true;
                            this.dateTimePicker1.Format = DateTimePickerFormat.Long;
                            this.dateTimePicker1.CustomFormat = null;

                            this.checkBox2.CheckedChanged -= this.checkBox2_CheckedChanged;
                            this.checkBox2.Checked = true;
                            this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
                        }

                        // The picker's upper bound is today plus the allowed days; without
                        // ExpirationMaxDays it keeps its previous maximum.
                        if (share.ExpirationMaxDays.HasValue)
                        {
                            double expirationMaxDays = (double)share.ExpirationMaxDays;
                            this.dateTimePicker1.MaxDate = DateTime.Now.Date.AddDays(expirationMaxDays);
                        }

                        if (share.Password != null)
                        {
                            this.textBox2.Text = share.Password;
                            this.checkBox3.CheckedChanged -= this.checkBox3_CheckedChanged;
                            this.checkBox3.Checked = true;
                            this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;
                            this.textBox2.Enabled = this.button3.Enabled = true;
                        }
                        else
                        {
                            this.checkBox5.Enabled = false;
                        }

                        // Records the current limit as the last accepted one, so a later failed
                        // update can restore it.
                        this.downloadNumber = share.downloadNumber;
                        if (share.downloadNumber.HasValue)
                        {
                            this.textBox3.Text = share.downloadNumber.ToString();
                            this.textBox3.Validating += Validation.uintTextBox_Validating;
                            this.checkBox4.CheckedChanged -= this.checkBox4_CheckedChanged;
                            this.checkBox4.Checked = true;
                            this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
                            this.textBox3.Enabled = this.button4.Enabled = true;
                        }
                        else
                        {
                            // With no limit set, checkBox4 is offered only on servers at 2.5 or
                            // later, as in SetShareUI.
                            var targetVersion = new Version(2, 5);
                            if (this.serverVersion < targetVersion)
                            {
                                this.checkBox4.Enabled = false;
                            }
                            else
                            {
                                this.checkBox4.Enabled = true;
                            }
                        }

                        // The file is shared, so checkBox1 is shown checked without queueing a new
                        // share.
                        this.checkBox1.CheckedChanged -= this.checkBox1_CheckedChanged;
                        this.checkBox1.Checked = true;
                        this.checkBox1.CheckedChanged += this.checkBox1_CheckedChanged;
                    }
                }

                // No settings are known when the load failed before SharesSetting returned; the
                // require* flags and checkBox1 then stay as the constructor left them.
                if (setting != null)
                {
                    // An expiration limit in days marks the expiration as required, and a download
                    // cap marks the limit as required.
                    this.requireExpiration = setting.ExpirationMaxDays.HasValue ? true : false;
                    this.requirePassword = setting.PasswordRequired;
                    this.requireNumber = (setting.maxDownload.HasValue) ? true : false;
                    this.maxDownload = setting.maxDownload;

                    // Both flags must allow sharing; otherwise the user is told so and the dialog
                    // closes.
                    if (setting.GlobalSharable && setting.UserSharable)
                    {
                        this.checkBox1.Enabled = true;
                        
                        //// set required settings
                        if (this.requireExpiration && this.shareItem != null)
                        {
                            // A required expiration locks checkBox2 checked even when the loaded
                            // share has no expiration date.
                            this.checkBox2.CheckedChanged -= this.checkBox2_CheckedChanged;
                            this.checkBox2.Checked = true;
                            this.checkBox2.CheckedChanged += this.checkBox2_CheckedChanged;
                            this.checkBox2.Enabled = false;
                        }

                        if (this.requirePassword && this.shareItem != null)
                        {
                            // A required password or limit locks its checkbox only when the loaded
                            // share already has one; otherwise the user can still turn it on.
                            var share = (HBShareDetail)this.shareItem;
                            if (share.Password != null)
                            {
                                this.checkBox3.CheckedChanged -= this.checkBox3_CheckedChanged;
                                this.checkBox3.Checked = true;
                                this.checkBox3.CheckedChanged += this.checkBox3_CheckedChanged;
                                this.checkBox3.Enabled = false;
                            }
                        }

                        if(this.requireNumber && this.shareItem != null)
                        {
                            var share = (HBShareDetail)this.shareItem;
                            if(share.downloadNumber.HasValue)
                            {
                                this.checkBox4.CheckedChanged -= this.checkBox4_CheckedChanged;
                                this.checkBox4.Checked = true;
                                this.checkBox4.CheckedChanged += this.checkBox4_CheckedChanged;
                                this.checkBox4.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        var dr = MessageBox.Show(TextResource.NoSharePermission, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        if (dr == DialogResult.OK)
                        {
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            this.toolStripStatusLabel1.Text = TorviRel.LibCommon.TextResource.ReadyMessage;
        }

        /// <summary>
        /// Runs on the pool thread inside LoadShareInfoProc, whose catch blocks receive any
        /// exception thrown here.
        /// </summary>
        private void CheckVersion()
        {
            // This uses GetDriveInstance, not GetDrive2Instance, and CheckSchemeSettings is called
            // before the system info is requested.
            var drive = AddinModule.CurrentInstance.GetDriveInstance();
            AddinModule.CurrentInstance.CheckSchemeSettings(drive);
            var resp = drive.SystemInfo();
            var data = (HBSystemInfo)resp.Data;

            // A version string that does not parse keeps the previous serverVersion, 0.0 by
            // default, which keeps the 2.5 features off.
            try
            {
                this.serverVersion = Version.Parse(data.Version);
            }
            catch (Exception)
            {
            }

            // Called with the system info whether or not the version string parsed.
            AddinModule.CurrentInstance.CheckServerVersion(data);
        }
    }
}
