namespace TorviRel.OfficeAddin.Forms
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
            this.testButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // usernameLabel
            // 
            this.usernameLabel.Location = new System.Drawing.Point(12, 15);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(120, 20);
            this.usernameLabel.Text = "Username";
            // 
            // usernameTextBox
            // 
            this.usernameTextBox.Location = new System.Drawing.Point(140, 12);
            this.usernameTextBox.Name = "usernameTextBox";
            this.usernameTextBox.Size = new System.Drawing.Size(298, 23);
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(12, 45);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(120, 20);
            this.passwordLabel.Text = "Password";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(140, 42);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(298, 23);
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // serverLabel
            // 
            this.serverLabel.Location = new System.Drawing.Point(12, 75);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(120, 20);
            this.serverLabel.Text = "Server";
            // 
            // serverTextBox
            // 
            this.serverTextBox.Location = new System.Drawing.Point(140, 72);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(298, 23);
            // 
            // protocolLabel
            // 
            this.protocolLabel.Location = new System.Drawing.Point(12, 105);
            this.protocolLabel.Name = "protocolLabel";
            this.protocolLabel.Size = new System.Drawing.Size(120, 20);
            this.protocolLabel.Text = "Protocol";
            // 
            // protocolComboBox
            // 
            this.protocolComboBox.Location = new System.Drawing.Point(140, 102);
            this.protocolComboBox.Name = "protocolComboBox";
            this.protocolComboBox.Size = new System.Drawing.Size(298, 23);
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
            this.proxyAddressLabel.Size = new System.Drawing.Size(120, 20);
            this.proxyAddressLabel.Text = "Proxy address";
            // 
            // proxyAddressTextBox
            // 
            this.proxyAddressTextBox.Location = new System.Drawing.Point(140, 162);
            this.proxyAddressTextBox.Name = "proxyAddressTextBox";
            this.proxyAddressTextBox.Size = new System.Drawing.Size(298, 23);
            // 
            // proxyPortLabel
            // 
            this.proxyPortLabel.Location = new System.Drawing.Point(12, 195);
            this.proxyPortLabel.Name = "proxyPortLabel";
            this.proxyPortLabel.Size = new System.Drawing.Size(120, 20);
            this.proxyPortLabel.Text = "Proxy port";
            // 
            // proxyPortTextBox
            // 
            this.proxyPortTextBox.Location = new System.Drawing.Point(140, 192);
            this.proxyPortTextBox.Name = "proxyPortTextBox";
            this.proxyPortTextBox.Size = new System.Drawing.Size(298, 23);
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
            this.proxyUsernameLabel.Size = new System.Drawing.Size(120, 20);
            this.proxyUsernameLabel.Text = "Proxy username";
            // 
            // proxyUsernameTextBox
            // 
            this.proxyUsernameTextBox.Location = new System.Drawing.Point(140, 252);
            this.proxyUsernameTextBox.Name = "proxyUsernameTextBox";
            this.proxyUsernameTextBox.Size = new System.Drawing.Size(298, 23);
            // 
            // proxyPasswordLabel
            // 
            this.proxyPasswordLabel.Location = new System.Drawing.Point(12, 285);
            this.proxyPasswordLabel.Name = "proxyPasswordLabel";
            this.proxyPasswordLabel.Size = new System.Drawing.Size(120, 20);
            this.proxyPasswordLabel.Text = "Proxy password";
            // 
            // proxyPasswordTextBox
            // 
            this.proxyPasswordTextBox.Location = new System.Drawing.Point(140, 282);
            this.proxyPasswordTextBox.Name = "proxyPasswordTextBox";
            this.proxyPasswordTextBox.Size = new System.Drawing.Size(298, 23);
            this.proxyPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // testButton
            // 
            this.testButton.Location = new System.Drawing.Point(12, 322);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(100, 27);
            this.testButton.Text = "Test account";
            this.testButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(232, 322);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 27);
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(338, 322);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 27);
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // SettingForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(450, 362);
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
        private System.Windows.Forms.Button testButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
