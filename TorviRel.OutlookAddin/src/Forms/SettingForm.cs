/*
 * Shows the add-in's settings dialog: the constructor wires input filters, validators and checkbox
 * handlers, loads every field from Settings.Default, and then calls UpdateUI. UpdateUI enables or
 * disables controls that depend on the state of a checkbox. The test button builds a temporary
 * Drive from the current, unsaved field values and tries to log in; it changes only the protocol
 * selection. The OK button validates the enabled controls, writes every field back to
 * Settings.Default, saves it and closes the dialog with DialogResult.OK.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorviRel.LibCommon;
using TorviRel.OutlookAddin.Properties;

namespace TorviRel.OutlookAddin.Forms
{
    /// <summary>
    /// The account, server, proxy, attaching and link settings; OK saves them.
    /// </summary>
    public partial class SettingForm : Form
    {
        public SettingForm()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOutlook;
            // The designer title gets the add-in name appended, so a title "Settings" becomes
            // "Settings - " followed by AddinName.
            this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
            this.okButton.Text = TextResource.OK;
            this.cancelButton.Text = TextResource.Cancel;
            // These four boxes take whole numbers only. The key filter blocks typed non-digits,
            // and the validator checks pasted text, which lets okButton_Click parse them with
            // int.Parse.
            foreach (TextBox box in new[] { this.proxyPortTextBox, this.thresholdTextBox, this.maxExpirationTextBox, this.maxDownloadTextBox })
            {
                box.KeyPress += Handler.integerTextBox_KeyPress;
                box.Validating += Validation.uintTextBox_Validating;
            }
            this.defaultPasswordTextBox.Validating += Validation.passwordTextBox_Validating;
            this.uploadFolderTextBox.KeyPress += Handler.folderNameTextBox_KeyPress;
            this.uploadFolderTextBox.Validating += Validation.folderNameTextBox_Validating;
            // These are the checkboxes that decide whether another control is enabled. The other
            // checkboxes change no other control, so they are not hooked here.
            foreach (CheckBox box in new[] { this.useProxyCheckBox, this.authProxyCheckBox, this.alwaysAttachCheckBox, this.downloadPasswordCheckBox, this.sendPasswordCheckBox, this.unlimitExpirationCheckBox, this.unlimitDownloadCheckBox })
            {
                // The handlers are attached before the values are loaded below, so loading a
                // checked value already calls UpdateUI.
                box.CheckedChanged += (sender, e) => this.UpdateUI();
            }
            this.testButton.Click += this.testButton_Click;
            this.okButton.Click += this.okButton_Click;

            Settings settings = Settings.Default;
            this.usernameTextBox.Text = settings.Username;
            this.passwordTextBox.Text = settings.Password;
            this.serverTextBox.Text = settings.ServerAddress;
            // Any stored value other than exactly "http", including null or empty, selects
            // "https".
            this.protocolComboBox.SelectedItem = settings.Protocol == "http" ? "http" : "https";
            this.useProxyCheckBox.Checked = settings.IsUseProxy;
            this.proxyAddressTextBox.Text = settings.ProxyAddress;
            this.proxyPortTextBox.Text = settings.ProxyPort.ToString();
            this.authProxyCheckBox.Checked = settings.IsAuthProxy;
            this.proxyUsernameTextBox.Text = settings.ProxyAuthUsername;
            this.proxyPasswordTextBox.Text = settings.ProxyAuthPassword;
            this.askBeforeAttachCheckBox.Checked = settings.IsAskBeforeAttach;
            this.alwaysAttachCheckBox.Checked = settings.IsAlwaysAttach;
            this.thresholdTextBox.Text = settings.AttachmentThreshold.ToString();
            this.uploadFolderTextBox.Text = settings.UploadDefaultFolder;
            this.downloadPasswordCheckBox.Checked = settings.IsDownloadPassword;
            this.sendPasswordCheckBox.Checked = settings.IsSendPassword;
            this.defaultPasswordTextBox.Text = settings.DefaultLinkPassword;
            this.unlimitExpirationCheckBox.Checked = settings.IsUnlimitExpiration;
            this.maxExpirationTextBox.Text = settings.MaxExpirationDay.ToString();
            this.unlimitDownloadCheckBox.Checked = settings.IsUnlimitDownload;
            this.maxDownloadTextBox.Text = settings.MaxDownloadNumber.ToString();
            this.useEnglishCheckBox.Checked = settings.IsUseEnglish;
            this.notifyConfirmCheckBox.Checked = settings.IsNotifyConfirm;
            // Setting Checked to a value it already has raises no CheckedChanged, so this call
            // covers the case where no loaded value differs from the designer default.
            this.UpdateUI();
        }

        /// <summary>
        /// Each control's Enabled state depends only on the current checkboxes, so this can run any
        /// number of times in any order. Disabling a control does not clear its value.
        /// </summary>
        private void UpdateUI()
        {
            this.proxyAddressTextBox.Enabled = this.useProxyCheckBox.Checked;
            this.proxyPortTextBox.Enabled = this.useProxyCheckBox.Checked;
            this.authProxyCheckBox.Enabled = this.useProxyCheckBox.Checked;
            // The proxy credentials are editable only when both the proxy and proxy authentication
            // are on.
            this.proxyUsernameTextBox.Enabled = this.useProxyCheckBox.Checked && this.authProxyCheckBox.Checked;
            this.proxyPasswordTextBox.Enabled = this.useProxyCheckBox.Checked && this.authProxyCheckBox.Checked;
            this.thresholdTextBox.Enabled = !this.alwaysAttachCheckBox.Checked;
            this.sendPasswordCheckBox.Enabled = this.downloadPasswordCheckBox.Checked;
            // The fixed link password is used only when download passwords are on and the password
            // is not sent separately.
            this.defaultPasswordTextBox.Enabled = this.downloadPasswordCheckBox.Checked && !this.sendPasswordCheckBox.Checked;
            this.maxExpirationTextBox.Enabled = !this.unlimitExpirationCheckBox.Checked;
            this.maxDownloadTextBox.Enabled = !this.unlimitDownloadCheckBox.Checked;
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            // The test stops here, before any connection is made, when either account field is
            // empty.
            if (this.usernameTextBox.Text.Length == 0 || this.passwordTextBox.Text.Length == 0)
            {
                MessageBox.Show(LibCommon.TextResource.AccountTestFailure, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // The test uses the values now in the form, not the saved settings, and it saves
                // nothing.
                Drive drive = new Drive(this.usernameTextBox.Text, this.passwordTextBox.Text, this.serverTextBox.Text.Trim(), (string)this.protocolComboBox.SelectedItem);
                if (this.useProxyCheckBox.Checked)
                {
                    // A non-numeric port throws FormatException here, and the catch below reports
                    // it like any failed login.
                    drive.SetProxy(this.proxyAddressTextBox.Text, int.Parse(this.proxyPortTextBox.Text));
                    if (this.authProxyCheckBox.Checked)
                    {
                        drive.SetProxyAuth(this.proxyUsernameTextBox.Text, this.proxyPasswordTextBox.Text);
                    }
                }
                // The scheme is checked before logging in.
                drive.CheckScheme();
                drive.Login();
                // The combo is set to the scheme of drive.Server, so a later OK saves the protocol
                // used by the successful login.
                this.protocolComboBox.SelectedItem = new Uri(drive.Server).Scheme;
                MessageBox.Show(LibCommon.TextResource.AccountTestSuccess, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Every exception is written to the trace with its stack trace, and only its
                // message is shown to the user.
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only enabled controls are validated, so a field disabled by UpdateUI is skipped. On
            // failure the method returns and the dialog stays open.
            if (!this.ValidateChildren(ValidationConstraints.Enabled))
            {
                return;
            }
            Settings settings = Settings.Default;
            settings.Username = this.usernameTextBox.Text;
            settings.Password = this.passwordTextBox.Text;
            settings.ServerAddress = this.serverTextBox.Text.Trim();
            settings.Protocol = (string)this.protocolComboBox.SelectedItem;
            settings.IsUseProxy = this.useProxyCheckBox.Checked;
            settings.ProxyAddress = this.proxyAddressTextBox.Text;
            // The numeric fields are parsed and saved even when they are disabled.
            settings.ProxyPort = int.Parse(this.proxyPortTextBox.Text);
            settings.IsAuthProxy = this.authProxyCheckBox.Checked;
            settings.ProxyAuthUsername = this.proxyUsernameTextBox.Text;
            settings.ProxyAuthPassword = this.proxyPasswordTextBox.Text;
            settings.IsAskBeforeAttach = this.askBeforeAttachCheckBox.Checked;
            settings.IsAlwaysAttach = this.alwaysAttachCheckBox.Checked;
            settings.AttachmentThreshold = int.Parse(this.thresholdTextBox.Text);
            settings.UploadDefaultFolder = this.uploadFolderTextBox.Text.Trim();
            settings.IsDownloadPassword = this.downloadPasswordCheckBox.Checked;
            settings.IsSendPassword = this.sendPasswordCheckBox.Checked;
            settings.DefaultLinkPassword = this.defaultPasswordTextBox.Text;
            settings.IsUnlimitExpiration = this.unlimitExpirationCheckBox.Checked;
            settings.MaxExpirationDay = int.Parse(this.maxExpirationTextBox.Text);
            settings.IsUnlimitDownload = this.unlimitDownloadCheckBox.Checked;
            settings.MaxDownloadNumber = int.Parse(this.maxDownloadTextBox.Text);
            settings.IsUseEnglish = this.useEnglishCheckBox.Checked;
            settings.IsNotifyConfirm = this.notifyConfirmCheckBox.Checked;
            settings.Save();
            // Setting DialogResult after Save closes a modal dialog and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }
    }
}
