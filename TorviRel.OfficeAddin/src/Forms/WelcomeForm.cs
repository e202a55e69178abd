/*
 * Shows a greeting with the add-in name, opens the settings form on request, and on closing turns
 * the greeting off for later when the check box is ticked.
 */
using System;
using System.Windows.Forms;
using TorviRel.OfficeAddin.Properties;

namespace TorviRel.OfficeAddin.Forms
{
    /// <summary>
    /// Greets the user at start-up, leads to the settings, and can be turned off.
    /// </summary>
    public partial class WelcomeForm : Form
    {
        public WelcomeForm()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOffice;
            this.Text = AddinModule.CurrentInstance.AddinName;
            // The designer text holds a {0} placeholder that receives the add-in name.
            this.label1.Text = string.Format(this.label1.Text, AddinModule.CurrentInstance.AddinName);
            this.okButton.Text = LibCommon.TextResource.OK;
            this.settingButton.Click += this.settingButton_Click;
            this.FormClosed += this.WelcomeForm_FormClosed;
        }

        private void settingButton_Click(object sender, EventArgs e)
        {
            Form form = new SettingForm();
            AddinModule.CurrentInstance.SetWindowStartPosition(form);
            form.ShowDialog();
        }

        private void WelcomeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // An unticked box leaves IsWelcome as it was; it is never set back to true here.
            if (this.checkBox1.Checked)
            {
                Settings.Default.IsWelcome = false;
                AddinModule.CurrentInstance.SaveToSharedConfig();
            }
        }
    }
}
