/*
 * Asks a yes/no question about an item whose subject appears in label2; the caller reads the
 * answer as DialogResult.Yes or DialogResult.No.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TorviRel.OutlookAddin.Dialogs
{
    public partial class SendPasswordDialog : Form
    {
        public SendPasswordDialog(string subject = "")
        {
            // Must come before InitializeComponent so the resource texts load in the add-in's
            // culture.
            Thread.CurrentThread.CurrentUICulture = AddinModule.CurrentInstance.GetUICulture();
            InitializeComponent();
            this.MaximizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ImageResource.ArkEaseOutlook;

            this.label2.Text = subject;

            button1.Text = LibCommon.TextResource.Yes;
            button1.DialogResult = DialogResult.Yes;
            button2.Text = LibCommon.TextResource.No;
            button2.DialogResult = DialogResult.No;
        }
    }
}
