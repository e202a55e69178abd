using System;
using System.Windows.Forms;
using TorviRel.LibCloud;
using TorviRel.LibCommon;

namespace TorviRel.OfficeAddin.Forms
{
    /// <summary>
    /// Lists the drive's files of the host application's type; OK takes the selected file.
    /// </summary>
    public partial class FileBrowserForm : Form
    {
        private TreeNode selectedTreeNode;

        public FileBrowserForm()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOffice;
            this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
            this.treeView1.AddinName = AddinModule.CurrentInstance.AddinName;
            this.treeView1.GetDriveInstance = AddinModule.CurrentInstance.GetDriveInstance;
            this.treeView1.StatusLabelTextDel = this.SetStatusText;
            if (AddinModule.CurrentInstance.WordApp != null)
            {
                this.treeView1.ShowFileType = DriveTreeView.FileType.Word;
            }
            else if (AddinModule.CurrentInstance.ExcelApp != null)
            {
                this.treeView1.ShowFileType = DriveTreeView.FileType.Excel;
            }
            else if (AddinModule.CurrentInstance.PowerPointApp != null)
            {
                this.treeView1.ShowFileType = DriveTreeView.FileType.PowerPoint;
            }
            this.button1.Text = LibCommon.TextResource.OK;
            this.button1.Enabled = false;
            this.button2.Text = LibCommon.TextResource.Cancel;
            this.treeView1.AfterSelect += this.treeView1_AfterSelect;
            this.button3.Click += (sender, e) => this.treeView1.RefreshRootDir();
            this.Shown += (sender, e) => this.treeView1.ListRootDir();
        }

        /// <summary>
        /// The selected file's node: its Name is the remote path, its Text the file name. It is kept at
        /// selection, since the tree may drop its selection once the dialog is closed.
        /// </summary>
        public TreeNode SelectedTreeNode
        {
            get { return this.selectedTreeNode; }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.selectedTreeNode = e.Node;
            NodeTag tag = e.Node.Tag as NodeTag;
            this.button1.Enabled = tag != null && !tag.FileInfo.IsFolder;
        }

        private void SetStatusText(string text)
        {
            this.toolStripStatusLabel1.Text = text;
        }
    }
}
