/*
 * Shows a small fixed notice window with the subject in label2 and a close button; if the checkbox
 * is ticked when the window closes, IsNotifyConfirm is turned off in the saved settings.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TorviRel.OutlookAddin.Dialogs
{
    public partial class SendDialog : Form
    {
        public SendDialog(string subject = "")
        {
            // Must come before InitializeComponent so ApplyResources loads the localized texts;
            // the thread keeps this culture after the dialog closes.
            Thread.CurrentThread.CurrentUICulture = AddinModule.CurrentInstance.GetUICulture();
            InitializeComponent();
            this.MaximizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ImageResource.ArkEaseOutlook;

            this.label2.Text = subject;
            this.button1.Text = LibCommon.TextResource.Close;
            this.button1.DialogResult = DialogResult.Cancel;

            this.FormClosed += new FormClosedEventHandler(Dialog_FormClosed);
        }

        void Dialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (checkBox1.Checked)
            {
                var setting = Properties.Settings.Default;
                setting.IsNotifyConfirm = false;
                setting.Save();
            }
        }
    }
}
