/*
 * A fixed-size dialog where the user checks items in a drive tree view and gets them back as
 * MetaAttachment objects for attaching as links. The constructor first sets the UI culture, then
 * links the tree to the add-in's drive instance and to this form's status label, and lists the
 * root directory. Each change to the checked items enables or disables OK, and the refresh button
 * reloads the root. The caller reads FileNames after the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using TorviRel.LibCommon;
using System.Windows.Forms;
namespace TorviRel.OutlookAddin.Forms
{
    public partial class FileBrowserForm : Form
    {
        public FileBrowserForm()
        {
            try
            {
                // Set before InitializeComponent so the localized resources it loads follow the
                // add-in's culture.
                Thread.CurrentThread.CurrentUICulture = AddinModule.CurrentInstance.GetUICulture();

                InitializeComponent();
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.Icon = ImageResource.ArkEaseOutlook;
                // Appends the add-in name to the designer title, e.g. "Title - AddinName".
                this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
                this.panel1.BackgroundImageLayout = ImageLayout.Stretch;

                treeView1.AddinName = AddinModule.CurrentInstance.AddinName;
                treeView1.CheckBoxes = true;
                treeView1.ShowNodeToolTips = true;
                // The tree asks for the drive through this delegate and reports progress through
                // the status label callback below.
                treeView1.GetDriveInstance = AddinModule.CurrentInstance.GetDriveInstance;
                treeView1.StatusLabelTextDel = this.SetToolStripStatusLabelText;
                this.treeView1.CheckedFileNamesChanged +=treeView1_CheckedFileNamesChanged;

                this.statusStrip1.SizingGrip = false;
                this.toolStripStatusLabel1.Text = "";

                // OK stays disabled until the checked-items event reports at least one entry.
                button1.Enabled = false;

                button1.Text = TextResource.OK;
                // With DialogResult set, clicking the button closes the dialog and returns OK
                // without a click handler.
                button1.DialogResult = DialogResult.OK;

                button2.Text = TextResource.Cancel;
                button2.DialogResult = DialogResult.Cancel;

                button3.Click += refreshButton_Click;

                // Populate information on form load
                treeView1.ListRootDir();


            }
            catch (Exception ex)
            {
                // Any failure during setup is only traced, so the form can still open partly set
                // up.
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void treeView1_CheckedFileNamesChanged(object sender, EventArgs e)
        {
            // OK is enabled only while at least one item is checked. This getter rebuilds the list
            // on every call.
            if (FileNames.Count > 0)
            {
                this.button1.Enabled = true;
            }
            else
            {
                this.button1.Enabled = false;
            }
        }

        void refreshButton_Click(object sender, EventArgs e)
        {
            treeView1.RefreshRootDir();
        }

        private void SetToolStripStatusLabelText(string text)
        {
            this.toolStripStatusLabel1.Text = text;
        }

        /// <summary>
        /// Each checked entry is wrapped in a new MetaAttachment, which AttachOlForm expects when
        /// it casts the list items. The entry is a local path string or a TreeNode.
        /// </summary>
        public List<object> FileNames
        {
            get
            {
                List<object> tempList = new List<object>();
                foreach (object path in this.treeView1.CheckedFileNames)
                {
                    // A new MetaAttachment is built on every read, so with random passwords
                    // enabled two reads give different passwords for the same file.
                    MetaAttachment metaAttachment = new MetaAttachment(path);
                    tempList.Add(metaAttachment);
                }
                return tempList;
            }
        }
    }
}
