/*
 * Collects a file name and a target folder on the drive, in a tree that shows folders only.
 * Selecting a node records its Name as the remote path. The Create button makes a subfolder under
 * that path and adds it to the tree. OK closes only when a file name was typed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorviRel.LibCommon;

namespace TorviRel.OfficeAddin.Forms
{
    /// <summary>
    /// Asks for the file name and the drive folder a document is saved to.
    /// </summary>
    public partial class SaveFileForm : Form
    {
        /// <summary>
        /// Starts at the root, so with nothing selected, the save target and any new folder go
        /// directly under /.
        /// </summary>
        private string remotePath = "/";

        public SaveFileForm()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOffice;
            this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
            this.treeView1.AddinName = AddinModule.CurrentInstance.AddinName;
            this.treeView1.ShowFolderOnly = true;
            this.treeView1.GetDriveInstance = AddinModule.CurrentInstance.GetDriveInstance;
            this.treeView1.StatusLabelTextDel = this.SetStatusText;
            this.textBox2.Validating += Validation.folderNameTextBox_Validating;
            this.textBox2.KeyPress += Handler.folderNameTextBox_KeyPress;
            this.button3.Click += this.button3_Click;
            this.button1.Click += this.button1_Click;
            this.treeView1.AfterSelect += (sender, e) => this.remotePath = e.Node.Name;
            this.Shown += (sender, e) => this.treeView1.ListRootDir();
        }

        public string FileName
        {
            // Trimmed, so a name of only spaces counts as empty.
            get { return this.textBox1.Text.Trim(); }
            set { this.textBox1.Text = value; }
        }

        /// <summary>
        /// The chosen folder's node name: "/" for the root, else the folder path ending in "/". It is
        /// kept at selection, since the tree may drop its selection once the dialog is closed.
        /// </summary>
        public string RemotePath
        {
            get { return this.remotePath; }
        }

        private void SetStatusText(string text)
        {
            this.toolStripStatusLabel1.Text = text;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // OK has no DialogResult of its own, so this check decides whether the dialog closes;
            // an empty name leaves it open without a message.
            if (this.FileName.Length > 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            string folderName = this.textBox2.Text.Trim();
            // ValidateChildren runs the Validating handlers of the enabled child controls,
            // including the folder name check, and returns false if any rejects its input.
            if (folderName.Length == 0 || !this.ValidateChildren(ValidationConstraints.Enabled))
            {
                return;
            }
            // /Docs/ plus Reports gives /Docs/Reports.
            string remotePath = this.RemotePath + folderName;
            try
            {
                Drive drive = AddinModule.CurrentInstance.GetDriveInstance();
                drive.CheckScheme();
                drive.CreateDir(remotePath);
                this.treeView1.AddFolder(remotePath);
                // Cleared only after the folder was created; on failure the typed name stays, and
                // the error is logged and shown while the dialog stays open.
                this.textBox2.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                MessageBox.Show(ex.Message, AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
