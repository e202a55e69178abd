namespace TorviRel.OutlookAddin.Forms
{
    public partial class SettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.usernameLabel = new System.Windows.Forms.Label();
            this.usernameTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.protocolLabel = new System.Windows.Forms.Label();
            this.protocolComboBox = new System.Windows.Forms.ComboBox();
            this.useProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.proxyAddressLabel = new System.Windows.Forms.Label();
            this.proxyAddressTextBox = new System.Windows.Forms.TextBox();
            this.proxyPortLabel = new System.Windows.Forms.Label();
            this.proxyPortTextBox = new System.Windows.Forms.TextBox();
            this.authProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.proxyUsernameLabel = new System.Windows.Forms.Label();
            this.proxyUsernameTextBox = new System.Windows.Forms.TextBox();
            this.proxyPasswordLabel = new System.Windows.Forms.Label();
            this.proxyPasswordTextBox = new System.Windows.Forms.TextBox();
            this.askBeforeAttachCheckBox = new System.Windows.Forms.CheckBox();
            this.alwaysAttachCheckBox = new System.Windows.Forms.CheckBox();
            this.thresholdLabel = new System.Windows.Forms.Label();
            this.thresholdTextBox = new System.Windows.Forms.TextBox();
            this.uploadFolderLabel = new System.Windows.Forms.Label();
            this.uploadFolderTextBox = new System.Windows.Forms.TextBox();
            this.downloadPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.sendPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.defaultPasswordLabel = new System.Windows.Forms.Label();
            this.defaultPasswordTextBox = new System.Windows.Forms.TextBox();
            this.unlimitExpirationCheckBox = new System.Windows.Forms.CheckBox();
            this.maxExpirationLabel = new System.Windows.Forms.Label();
            this.maxExpirationTextBox = new System.Windows.Forms.TextBox();
            this.unlimitDownloadCheckBox = new System.Windows.Forms.CheckBox();
            this.maxDownloadLabel = new System.Windows.Forms.Label();
            this.maxDownloadTextBox = new System.Windows.Forms.TextBox();
            this.useEnglishCheckBox = new System.Windows.Forms.CheckBox();
            this.notifyConfirmCheckBox = new System.Windows.Forms.CheckBox();
            this.testButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // usernameLabel
            // 
            this.usernameLabel.Location = new System.Drawing.Point(12, 15);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(200, 20);
            this.usernameLabel.Text = "Username";
            // 
            // usernameTextBox
            // 
            this.usernameTextBox.Location = new System.Drawing.Point(220, 12);
            this.usernameTextBox.Name = "usernameTextBox";
            this.usernameTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(12, 45);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(200, 20);
            this.passwordLabel.Text = "Password";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(220, 42);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(218, 23);
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // serverLabel
            // 
            this.serverLabel.Location = new System.Drawing.Point(12, 75);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(200, 20);
            this.serverLabel.Text = "Server";
            // 
            // serverTextBox
            // 
            this.serverTextBox.Location = new System.Drawing.Point(220, 72);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // protocolLabel
            // 
            this.protocolLabel.Location = new System.Drawing.Point(12, 105);
            this.protocolLabel.Name = "protocolLabel";
            this.protocolLabel.Size = new System.Drawing.Size(200, 20);
            this.protocolLabel.Text = "Protocol";
            // 
            // protocolComboBox
            // 
            this.protocolComboBox.Location = new System.Drawing.Point(220, 102);
            this.protocolComboBox.Name = "protocolComboBox";
            this.protocolComboBox.Size = new System.Drawing.Size(218, 23);
            this.protocolComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolComboBox.Items.AddRange(new object[] {
            "https",
            "http"});
            // 
            // useProxyCheckBox
            // 
            this.useProxyCheckBox.Location = new System.Drawing.Point(12, 132);
            this.useProxyCheckBox.Name = "useProxyCheckBox";
            this.useProxyCheckBox.Size = new System.Drawing.Size(426, 23);
            this.useProxyCheckBox.Text = "Use a proxy";
            this.useProxyCheckBox.UseVisualStyleBackColor = true;
            // 
            // proxyAddressLabel
            // 
            this.proxyAddressLabel.Location = new System.Drawing.Point(12, 165);
            this.proxyAddressLabel.Name = "proxyAddressLabel";
            this.proxyAddressLabel.Size = new System.Drawing.Size(200, 20);
            this.proxyAddressLabel.Text = "Proxy address";
            // 
            // proxyAddressTextBox
            // 
            this.proxyAddressTextBox.Location = new System.Drawing.Point(220, 162);
            this.proxyAddressTextBox.Name = "proxyAddressTextBox";
            this.proxyAddressTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // proxyPortLabel
            // 
            this.proxyPortLabel.Location = new System.Drawing.Point(12, 195);
            this.proxyPortLabel.Name = "proxyPortLabel";
            this.proxyPortLabel.Size = new System.Drawing.Size(200, 20);
            this.proxyPortLabel.Text = "Proxy port";
            // 
            // proxyPortTextBox
            // 
            this.proxyPortTextBox.Location = new System.Drawing.Point(220, 192);
            this.proxyPortTextBox.Name = "proxyPortTextBox";
            this.proxyPortTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // authProxyCheckBox
            // 
            this.authProxyCheckBox.Location = new System.Drawing.Point(12, 222);
            this.authProxyCheckBox.Name = "authProxyCheckBox";
            this.authProxyCheckBox.Size = new System.Drawing.Size(426, 23);
            this.authProxyCheckBox.Text = "The proxy needs a login";
            this.authProxyCheckBox.UseVisualStyleBackColor = true;
            // 
            // proxyUsernameLabel
            // 
            this.proxyUsernameLabel.Location = new System.Drawing.Point(12, 255);
            this.proxyUsernameLabel.Name = "proxyUsernameLabel";
            this.proxyUsernameLabel.Size = new System.Drawing.Size(200, 20);
            this.proxyUsernameLabel.Text = "Proxy username";
            // 
            // proxyUsernameTextBox
            // 
            this.proxyUsernameTextBox.Location = new System.Drawing.Point(220, 252);
            this.proxyUsernameTextBox.Name = "proxyUsernameTextBox";
            this.proxyUsernameTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // proxyPasswordLabel
            // 
            this.proxyPasswordLabel.Location = new System.Drawing.Point(12, 285);
            this.proxyPasswordLabel.Name = "proxyPasswordLabel";
            this.proxyPasswordLabel.Size = new System.Drawing.Size(200, 20);
            this.proxyPasswordLabel.Text = "Proxy password";
            // 
            // proxyPasswordTextBox
            // 
            this.proxyPasswordTextBox.Location = new System.Drawing.Point(220, 282);
            this.proxyPasswordTextBox.Name = "proxyPasswordTextBox";
            this.proxyPasswordTextBox.Size = new System.Drawing.Size(218, 23);
            this.proxyPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // askBeforeAttachCheckBox
            // 
            this.askBeforeAttachCheckBox.Location = new System.Drawing.Point(12, 312);
            this.askBeforeAttachCheckBox.Name = "askBeforeAttachCheckBox";
            this.askBeforeAttachCheckBox.Size = new System.Drawing.Size(426, 23);
            this.askBeforeAttachCheckBox.Text = "Ask for the link options before attaching";
            this.askBeforeAttachCheckBox.UseVisualStyleBackColor = true;
            // 
            // alwaysAttachCheckBox
            // 
            this.alwaysAttachCheckBox.Location = new System.Drawing.Point(12, 342);
            this.alwaysAttachCheckBox.Name = "alwaysAttachCheckBox";
            this.alwaysAttachCheckBox.Size = new System.Drawing.Size(426, 23);
            this.alwaysAttachCheckBox.Text = "Always upload files and attach links";
            this.alwaysAttachCheckBox.UseVisualStyleBackColor = true;
            // 
            // thresholdLabel
            // 
            this.thresholdLabel.Location = new System.Drawing.Point(12, 375);
            this.thresholdLabel.Name = "thresholdLabel";
            this.thresholdLabel.Size = new System.Drawing.Size(200, 20);
            this.thresholdLabel.Text = "Attach files directly below (MB)";
            // 
            // thresholdTextBox
            // 
            this.thresholdTextBox.Location = new System.Drawing.Point(220, 372);
            this.thresholdTextBox.Name = "thresholdTextBox";
            this.thresholdTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // uploadFolderLabel
            // 
            this.uploadFolderLabel.Location = new System.Drawing.Point(12, 405);
            this.uploadFolderLabel.Name = "uploadFolderLabel";
            this.uploadFolderLabel.Size = new System.Drawing.Size(200, 20);
            this.uploadFolderLabel.Text = "Upload folder";
            // 
            // uploadFolderTextBox
            // 
            this.uploadFolderTextBox.Location = new System.Drawing.Point(220, 402);
            this.uploadFolderTextBox.Name = "uploadFolderTextBox";
            this.uploadFolderTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // downloadPasswordCheckBox
            // 
            this.downloadPasswordCheckBox.Location = new System.Drawing.Point(12, 432);
            this.downloadPasswordCheckBox.Name = "downloadPasswordCheckBox";
            this.downloadPasswordCheckBox.Size = new System.Drawing.Size(426, 23);
            this.downloadPasswordCheckBox.Text = "Protect links with a password";
            this.downloadPasswordCheckBox.UseVisualStyleBackColor = true;
            // 
            // sendPasswordCheckBox
            // 
            this.sendPasswordCheckBox.Location = new System.Drawing.Point(12, 462);
            this.sendPasswordCheckBox.Name = "sendPasswordCheckBox";
            this.sendPasswordCheckBox.Size = new System.Drawing.Size(426, 23);
            this.sendPasswordCheckBox.Text = "Write a new random password in the mail";
            this.sendPasswordCheckBox.UseVisualStyleBackColor = true;
            // 
            // defaultPasswordLabel
            // 
            this.defaultPasswordLabel.Location = new System.Drawing.Point(12, 495);
            this.defaultPasswordLabel.Name = "defaultPasswordLabel";
            this.defaultPasswordLabel.Size = new System.Drawing.Size(200, 20);
            this.defaultPasswordLabel.Text = "Link password otherwise";
            // 
            // defaultPasswordTextBox
            // 
            this.defaultPasswordTextBox.Location = new System.Drawing.Point(220, 492);
            this.defaultPasswordTextBox.Name = "defaultPasswordTextBox";
            this.defaultPasswordTextBox.Size = new System.Drawing.Size(218, 23);
            this.defaultPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // unlimitExpirationCheckBox
            // 
            this.unlimitExpirationCheckBox.Location = new System.Drawing.Point(12, 522);
            this.unlimitExpirationCheckBox.Name = "unlimitExpirationCheckBox";
            this.unlimitExpirationCheckBox.Size = new System.Drawing.Size(426, 23);
            this.unlimitExpirationCheckBox.Text = "Links never expire";
            this.unlimitExpirationCheckBox.UseVisualStyleBackColor = true;
            // 
            // maxExpirationLabel
            // 
            this.maxExpirationLabel.Location = new System.Drawing.Point(12, 555);
            this.maxExpirationLabel.Name = "maxExpirationLabel";
            this.maxExpirationLabel.Size = new System.Drawing.Size(200, 20);
            this.maxExpirationLabel.Text = "Links expire after (days)";
            // 
            // maxExpirationTextBox
            // 
            this.maxExpirationTextBox.Location = new System.Drawing.Point(220, 552);
            this.maxExpirationTextBox.Name = "maxExpirationTextBox";
            this.maxExpirationTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // unlimitDownloadCheckBox
            // 
            this.unlimitDownloadCheckBox.Location = new System.Drawing.Point(12, 582);
            this.unlimitDownloadCheckBox.Name = "unlimitDownloadCheckBox";
            this.unlimitDownloadCheckBox.Size = new System.Drawing.Size(426, 23);
            this.unlimitDownloadCheckBox.Text = "Links have no download limit";
            this.unlimitDownloadCheckBox.UseVisualStyleBackColor = true;
            // 
            // maxDownloadLabel
            // 
            this.maxDownloadLabel.Location = new System.Drawing.Point(12, 615);
            this.maxDownloadLabel.Name = "maxDownloadLabel";
            this.maxDownloadLabel.Size = new System.Drawing.Size(200, 20);
            this.maxDownloadLabel.Text = "Download limit";
            // 
            // maxDownloadTextBox
            // 
            this.maxDownloadTextBox.Location = new System.Drawing.Point(220, 612);
            this.maxDownloadTextBox.Name = "maxDownloadTextBox";
            this.maxDownloadTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // useEnglishCheckBox
            // 
            this.useEnglishCheckBox.Location = new System.Drawing.Point(12, 642);
            this.useEnglishCheckBox.Name = "useEnglishCheckBox";
            this.useEnglishCheckBox.Size = new System.Drawing.Size(426, 23);
            this.useEnglishCheckBox.Text = "Write the link table in English";
            this.useEnglishCheckBox.UseVisualStyleBackColor = true;
            // 
            // notifyConfirmCheckBox
            // 
            this.notifyConfirmCheckBox.Location = new System.Drawing.Point(12, 672);
            this.notifyConfirmCheckBox.Name = "notifyConfirmCheckBox";
            this.notifyConfirmCheckBox.Size = new System.Drawing.Size(426, 23);
            this.notifyConfirmCheckBox.Text = "Tell me when a password mail was sent";
            this.notifyConfirmCheckBox.UseVisualStyleBackColor = true;
            // 
            // testButton
            // 
            this.testButton.Location = new System.Drawing.Point(12, 712);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(100, 27);
            this.testButton.Text = "Test account";
            this.testButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(232, 712);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 27);
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(338, 712);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 27);
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // SettingForm
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(450, 752);
            this.Controls.Add(this.usernameLabel);
            this.Controls.Add(this.usernameTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.serverLabel);
            this.Controls.Add(this.serverTextBox);
            this.Controls.Add(this.protocolLabel);
            this.Controls.Add(this.protocolComboBox);
            this.Controls.Add(this.useProxyCheckBox);
            this.Controls.Add(this.proxyAddressLabel);
            this.Controls.Add(this.proxyAddressTextBox);
            this.Controls.Add(this.proxyPortLabel);
            this.Controls.Add(this.proxyPortTextBox);
            this.Controls.Add(this.authProxyCheckBox);
            this.Controls.Add(this.proxyUsernameLabel);
            this.Controls.Add(this.proxyUsernameTextBox);
            this.Controls.Add(this.proxyPasswordLabel);
            this.Controls.Add(this.proxyPasswordTextBox);
            this.Controls.Add(this.askBeforeAttachCheckBox);
            this.Controls.Add(this.alwaysAttachCheckBox);
            this.Controls.Add(this.thresholdLabel);
            this.Controls.Add(this.thresholdTextBox);
            this.Controls.Add(this.uploadFolderLabel);
            this.Controls.Add(this.uploadFolderTextBox);
            this.Controls.Add(this.downloadPasswordCheckBox);
            this.Controls.Add(this.sendPasswordCheckBox);
            this.Controls.Add(this.defaultPasswordLabel);
            this.Controls.Add(this.defaultPasswordTextBox);
            this.Controls.Add(this.unlimitExpirationCheckBox);
            this.Controls.Add(this.maxExpirationLabel);
            this.Controls.Add(this.maxExpirationTextBox);
            this.Controls.Add(this.unlimitDownloadCheckBox);
            this.Controls.Add(this.maxDownloadLabel);
            this.Controls.Add(this.maxDownloadTextBox);
            this.Controls.Add(this.useEnglishCheckBox);
            this.Controls.Add(this.notifyConfirmCheckBox);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.Text = "Settings";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label usernameLabel;
        private System.Windows.Forms.TextBox usernameTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label serverLabel;
        private System.Windows.Forms.TextBox serverTextBox;
        private System.Windows.Forms.Label protocolLabel;
        private System.Windows.Forms.ComboBox protocolComboBox;
        private System.Windows.Forms.CheckBox useProxyCheckBox;
        private System.Windows.Forms.Label proxyAddressLabel;
        private System.Windows.Forms.TextBox proxyAddressTextBox;
        private System.Windows.Forms.Label proxyPortLabel;
        private System.Windows.Forms.TextBox proxyPortTextBox;
        private System.Windows.Forms.CheckBox authProxyCheckBox;
        private System.Windows.Forms.Label proxyUsernameLabel;
        private System.Windows.Forms.TextBox proxyUsernameTextBox;
        private System.Windows.Forms.Label proxyPasswordLabel;
        private System.Windows.Forms.TextBox proxyPasswordTextBox;
        private System.Windows.Forms.CheckBox askBeforeAttachCheckBox;
        private System.Windows.Forms.CheckBox alwaysAttachCheckBox;
        private System.Windows.Forms.Label thresholdLabel;
        private System.Windows.Forms.TextBox thresholdTextBox;
        private System.Windows.Forms.Label uploadFolderLabel;
        private System.Windows.Forms.TextBox uploadFolderTextBox;
        private System.Windows.Forms.CheckBox downloadPasswordCheckBox;
        private System.Windows.Forms.CheckBox sendPasswordCheckBox;
        private System.Windows.Forms.Label defaultPasswordLabel;
        private System.Windows.Forms.TextBox defaultPasswordTextBox;
        private System.Windows.Forms.CheckBox unlimitExpirationCheckBox;
        private System.Windows.Forms.Label maxExpirationLabel;
        private System.Windows.Forms.TextBox maxExpirationTextBox;
        private System.Windows.Forms.CheckBox unlimitDownloadCheckBox;
        private System.Windows.Forms.Label maxDownloadLabel;
        private System.Windows.Forms.TextBox maxDownloadTextBox;
        private System.Windows.Forms.CheckBox useEnglishCheckBox;
        private System.Windows.Forms.CheckBox notifyConfirmCheckBox;
        private System.Windows.Forms.Button testButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
