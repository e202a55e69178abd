/*
 * Collects the password, expiry and download-limit options for links, seeded from
 * Settings.Default. The check boxes enable their text boxes through UpdateUI, and OK validates
 * only the enabled ones. The caller then reads the result through SetMetaAttachment, which parses
 * only the text boxes whose check boxes are ticked.
 */
using System;
using System.Windows.Forms;
using TorviRel.LibCommon;
using TorviRel.OutlookAddin.Properties;

namespace TorviRel.OutlookAddin.Dialogs
{
    /// <summary>
    /// The link options of one attaching, starting from the settings; SetMetaAttachment applies
    /// them to each item.
    /// </summary>
    public partial class AttachDialog : Form
    {
        public AttachDialog()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOutlook;
            this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
            this.okButton.Text = TextResource.OK;
            this.cancelButton.Text = TextResource.Cancel;
            this.passwordTextBox.Validating += Validation.passwordTextBox_Validating;
            foreach (TextBox box in new[] { this.expirationTextBox, this.downloadTextBox })
            {
                box.KeyPress += Handler.integerTextBox_KeyPress;
                box.Validating += Validation.uintTextBox_Validating;
            }
            foreach (CheckBox box in new[] { this.passwordCheckBox, this.expirationCheckBox, this.downloadCheckBox })
            {
                box.CheckedChanged += (sender, e) => this.UpdateUI();
            }
            this.okButton.Click += this.okButton_Click;

            Settings settings = Settings.Default;
            this.passwordCheckBox.Checked = settings.IsDownloadPassword;
            this.sendPasswordCheckBox.Checked = settings.IsSendPassword;
            // A fresh password from GetRandomPasswordString(8) is used when the password goes in
            // the mail or no default exists; e.g. IsSendPassword false with DefaultLinkPassword
            // "abc" shows "abc".
            this.passwordTextBox.Text = settings.IsSendPassword || settings.DefaultLinkPassword.Length == 0 ? Util.GetRandomPasswordString(8) : settings.DefaultLinkPassword;
            // The stored settings say "unlimited", so the check boxes take the inverse:
            // IsUnlimitExpiration true leaves the expiry unchecked.
            this.expirationCheckBox.Checked = !settings.IsUnlimitExpiration;
            this.expirationTextBox.Text = settings.MaxExpirationDay.ToString();
            this.downloadCheckBox.Checked = !settings.IsUnlimitDownload;
            this.downloadTextBox.Text = settings.MaxDownloadNumber.ToString();
            this.UpdateUI();
        }

        private void UpdateUI()
        {
            this.sendPasswordCheckBox.Enabled = this.passwordCheckBox.Checked;
            this.passwordTextBox.Enabled = this.passwordCheckBox.Checked;
            this.expirationTextBox.Enabled = this.expirationCheckBox.Checked;
            this.downloadTextBox.Enabled = this.downloadCheckBox.Checked;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!this.ValidateChildren(ValidationConstraints.Enabled))
            {
                // The OK button carries DialogResult.OK from the designer, so None is needed to
                // keep the dialog open when a field fails validation.
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Writes through ref so the values reach the caller's variable; unticked options become
        /// null, e.g. expiry ticked with "7" gives 7 and unticked gives null, while the
        /// send-password flag is copied even when its box is disabled.
        /// </summary>
        public void SetMetaAttachment(ref MetaAttachment attachment)
        {
            attachment.Password = this.passwordCheckBox.Checked ? this.passwordTextBox.Text : null;
            attachment.IsSendPassword = this.sendPasswordCheckBox.Checked;
            attachment.MaxExpirationDay = this.expirationCheckBox.Checked ? int.Parse(this.expirationTextBox.Text) : (int?)null;
            attachment.MaxDownloadNumber = this.downloadCheckBox.Checked ? int.Parse(this.downloadTextBox.Text) : (int?)null;
        }
    }
}
