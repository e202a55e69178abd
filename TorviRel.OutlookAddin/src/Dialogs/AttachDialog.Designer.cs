namespace TorviRel.OutlookAddin.Dialogs
{
    public partial class AttachDialog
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
            this.passwordCheckBox = new System.Windows.Forms.CheckBox();
            this.sendPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.expirationCheckBox = new System.Windows.Forms.CheckBox();
            this.expirationLabel = new System.Windows.Forms.Label();
            this.expirationTextBox = new System.Windows.Forms.TextBox();
            this.downloadCheckBox = new System.Windows.Forms.CheckBox();
            this.downloadLabel = new System.Windows.Forms.Label();
            this.downloadTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // passwordCheckBox
            // 
            this.passwordCheckBox.Location = new System.Drawing.Point(12, 12);
            this.passwordCheckBox.Name = "passwordCheckBox";
            this.passwordCheckBox.Size = new System.Drawing.Size(426, 23);
            this.passwordCheckBox.Text = "Protect the links with a password";
            this.passwordCheckBox.UseVisualStyleBackColor = true;
            // 
            // sendPasswordCheckBox
            // 
            this.sendPasswordCheckBox.Location = new System.Drawing.Point(12, 42);
            this.sendPasswordCheckBox.Name = "sendPasswordCheckBox";
            this.sendPasswordCheckBox.Size = new System.Drawing.Size(426, 23);
            this.sendPasswordCheckBox.Text = "Write the password in the mail";
            this.sendPasswordCheckBox.UseVisualStyleBackColor = true;
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(12, 75);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(200, 20);
            this.passwordLabel.Text = "Password";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(220, 72);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // expirationCheckBox
            // 
            this.expirationCheckBox.Location = new System.Drawing.Point(12, 102);
            this.expirationCheckBox.Name = "expirationCheckBox";
            this.expirationCheckBox.Size = new System.Drawing.Size(426, 23);
            this.expirationCheckBox.Text = "The links expire";
            this.expirationCheckBox.UseVisualStyleBackColor = true;
            // 
            // expirationLabel
            // 
            this.expirationLabel.Location = new System.Drawing.Point(12, 135);
            this.expirationLabel.Name = "expirationLabel";
            this.expirationLabel.Size = new System.Drawing.Size(200, 20);
            this.expirationLabel.Text = "After (days)";
            // 
            // expirationTextBox
            // 
            this.expirationTextBox.Location = new System.Drawing.Point(220, 132);
            this.expirationTextBox.Name = "expirationTextBox";
            this.expirationTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // downloadCheckBox
            // 
            this.downloadCheckBox.Location = new System.Drawing.Point(12, 162);
            this.downloadCheckBox.Name = "downloadCheckBox";
            this.downloadCheckBox.Size = new System.Drawing.Size(426, 23);
            this.downloadCheckBox.Text = "The links have a download limit";
            this.downloadCheckBox.UseVisualStyleBackColor = true;
            // 
            // downloadLabel
            // 
            this.downloadLabel.Location = new System.Drawing.Point(12, 195);
            this.downloadLabel.Name = "downloadLabel";
            this.downloadLabel.Size = new System.Drawing.Size(200, 20);
            this.downloadLabel.Text = "Downloads";
            // 
            // downloadTextBox
            // 
            this.downloadTextBox.Location = new System.Drawing.Point(220, 192);
            this.downloadTextBox.Name = "downloadTextBox";
            this.downloadTextBox.Size = new System.Drawing.Size(218, 23);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(232, 232);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 27);
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(338, 232);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 27);
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // AttachDialog
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(450, 272);
            this.Controls.Add(this.passwordCheckBox);
            this.Controls.Add(this.sendPasswordCheckBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.expirationCheckBox);
            this.Controls.Add(this.expirationLabel);
            this.Controls.Add(this.expirationTextBox);
            this.Controls.Add(this.downloadCheckBox);
            this.Controls.Add(this.downloadLabel);
            this.Controls.Add(this.downloadTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AttachDialog";
            this.Text = "Link options";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox passwordCheckBox;
        private System.Windows.Forms.CheckBox sendPasswordCheckBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.CheckBox expirationCheckBox;
        private System.Windows.Forms.Label expirationLabel;
        private System.Windows.Forms.TextBox expirationTextBox;
        private System.Windows.Forms.CheckBox downloadCheckBox;
        private System.Windows.Forms.Label downloadLabel;
        private System.Windows.Forms.TextBox downloadTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
