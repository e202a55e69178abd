/*
 * Lets the user edit the account, server and proxy values, try them against the server, and store
 * them. The constructor wires the handlers, fills the controls from the object
 * ReadFromSharedConfig returns, and calls UpdateProxyUI, which the two proxy check boxes call
 * again on each change. testButton_Click builds a Drive from the current control values and only
 * reports the outcome, changing nothing but the protocol choice. okButton_Click alone copies the
 * controls into Settings.Default and calls SaveToSharedConfig.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorviRel.LibCommon;
using TorviRel.OfficeAddin.Properties;

namespace TorviRel.OfficeAddin.Forms
{
    /// <summary>
    /// The account, server and proxy settings; OK saves them to the shared configuration.
    /// </summary>
    public partial class SettingForm : Form
    {
        public SettingForm()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOffice;
            this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
            this.okButton.Text = LibCommon.TextResource.OK;
            this.cancelButton.Text = LibCommon.TextResource.Cancel;
            // Wired before the values load; the port box gets the integer key filter and the
            // Validating handler that ValidateChildren in okButton_Click runs.
            this.proxyPortTextBox.KeyPress += Handler.integerTextBox_KeyPress;
            this.proxyPortTextBox.Validating += Validation.uintTextBox_Validating;
            this.useProxyCheckBox.CheckedChanged += (sender, e) => this.UpdateProxyUI();
            this.authProxyCheckBox.CheckedChanged += (sender, e) => this.UpdateProxyUI();
            this.testButton.Click += this.testButton_Click;
            this.okButton.Click += this.okButton_Click;

            Settings settings = (Settings)AddinModule.CurrentInstance.ReadFromSharedConfig();
            this.usernameTextBox.Text = settings.Username;
            this.passwordTextBox.Text = settings.Password;
            this.serverTextBox.Text = settings.ServerAddress;
            // Only the exact string "http" selects http; anything else, such as "", "HTTP" or
            // "https", selects "https".
            this.protocolComboBox.SelectedItem = settings.Protocol == "http" ? "http" : "https";
            this.useProxyCheckBox.Checked = settings.IsUseProxy;
            this.proxyAddressTextBox.Text = settings.ProxyAddress;
            this.proxyPortTextBox.Text = settings.ProxyPort.ToString();
            this.authProxyCheckBox.Checked = settings.IsAuthProxy;
            this.proxyUsernameTextBox.Text = settings.ProxyAuthUsername;
            this.proxyPasswordTextBox.Text = settings.ProxyAuthPassword;
            // Needed because assigning Checked fires CheckedChanged only on a change, so a stored
            // false would leave the proxy boxes in their designer state.
            this.UpdateProxyUI();
        }

        /// <summary>
        /// The proxy login boxes need both check boxes ticked; proxy on with auth off disables only
        /// those two.
        /// </summary>
        private void UpdateProxyUI()
        {
            this.proxyAddressTextBox.Enabled = this.useProxyCheckBox.Checked;
            this.proxyPortTextBox.Enabled = this.useProxyCheckBox.Checked;
            this.authProxyCheckBox.Enabled = this.useProxyCheckBox.Checked;
            this.proxyUsernameTextBox.Enabled = this.useProxyCheckBox.Checked && this.authProxyCheckBox.Checked;
            this.proxyPasswordTextBox.Enabled = this.useProxyCheckBox.Checked && this.authProxyCheckBox.Checked;
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            // Empty account fields warn without contacting the server.
            if (this.usernameTextBox.Text.Length == 0 || this.passwordTextBox.Text.Length == 0)
            {
                MessageBox.Show(LibCommon.TextResource.AccountTestFailure, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                Drive drive = new Drive(this.usernameTextBox.Text, this.passwordTextBox.Text, this.serverTextBox.Text.Trim(), (string)this.protocolComboBox.SelectedItem);
                if (this.useProxyCheckBox.Checked)
                {
                    // A port that int.Parse rejects throws here and is reported by the catch, like
                    // any failure of the Drive calls.
                    drive.SetProxy(this.proxyAddressTextBox.Text, int.Parse(this.proxyPortTextBox.Text));
                    if (this.authProxyCheckBox.Checked)
                    {
                        drive.SetProxyAuth(this.proxyUsernameTextBox.Text, this.proxyPasswordTextBox.Text);
                    }
                }
                drive.CheckScheme();
                drive.Login();
                this.protocolComboBox.SelectedItem = new Uri(drive.Server).Scheme;
                MessageBox.Show(LibCommon.TextResource.AccountTestSuccess, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only enabled controls are validated, so the proxy port is checked only while the
            // proxy is in use; on failure nothing is saved.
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
            settings.ProxyPort = int.Parse(this.proxyPortTextBox.Text);
            settings.IsAuthProxy = this.authProxyCheckBox.Checked;
            settings.ProxyAuthUsername = this.proxyUsernameTextBox.Text;
            settings.ProxyAuthPassword = this.proxyPasswordTextBox.Text;
            AddinModule.CurrentInstance.SaveToSharedConfig();
            // Setting DialogResult closes the modal form.
            this.DialogResult = DialogResult.OK;
        }
    }
}
