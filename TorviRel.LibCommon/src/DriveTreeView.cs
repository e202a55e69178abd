using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Drawing=System.Drawing;
using TorviRel.LibCloud;
using System.Threading;
using System.Diagnostics;
using System.Net.Sockets;

namespace TorviRel.LibCommon
{
    public class DriveTreeView : TreeView
    {
        public enum FileType { All, Word, Excel, PowerPoint};

        public Util.GetDriveInstanceDel GetDriveInstance;
        public Action<string> StatusLabelTextDel;
        
        public List<object> CheckedFileNames = new List<object>();

        public event System.EventHandler CheckedFileNamesChanged;

        public virtual void OnCheckedFileNamesChanged()
        {
            if (this.CheckedFileNamesChanged != null)
            {
                EventArgs e = new System.EventArgs();
                this.CheckedFileNamesChanged(this, e);
            }
        }

        public string AddinName = string.Empty;
        public bool ShowFolderOnly = false;
        public FileType ShowFileType = FileType.All;

        public DriveTreeView()
        {
            //Setting the imagelist
            ImageList = new ImageList();
            ImageList.ImageSize = new Drawing.Size(16, 16);
            ImageList.ColorDepth = ColorDepth.Depth32Bit;
            ImageList.Images.Add(ImageResource.file_16x16);
            ImageList.Images.Add(ImageResource.folder_16x16);
            ImageList.Images.Add(ImageResource.home_16x16);

            // Asynchronously list contents of the directory after it's expanded or checked
            this.AfterExpand += new TreeViewEventHandler(this.DriveTreeView_AfterExpand);
            this.AfterCheck += new TreeViewEventHandler(this.DriveTreeView_AfterCheck);
        }

        private void DriveTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Add or remove node being checked to container
            NodeTag nodeTag = e.Node.Tag as NodeTag;
            if (nodeTag != null)
            {
                HBFileInfo fileInfo = nodeTag.FileInfo;
                if (!fileInfo.IsFolder && e.Node.Checked)
                {
                    // The event comes again for a node that stays checked; it is listed once
                    if (!this.CheckedFileNames.Contains(e.Node)) this.CheckedFileNames.Add(e.Node);
                }
                else
                {
                    this.CheckedFileNames.Remove(e.Node);
                }
                this.OnCheckedFileNamesChanged();
            }
            // Loop all children of checked node, check each children and if child is folder, add files to CheckedFilenames as well
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
                nodeTag = node.Tag as NodeTag;
                HBFileInfo fileInfo = nodeTag.FileInfo;
                if (fileInfo.IsFolder)
                {
                    if (!nodeTag.IsLoaded)
                    {
                        nodeTag.IsLoaded = true;
                        // Returning the function asynchronously to read all the sub-dir and file
                        System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ReadDirProc), fileInfo.FullPath);
                    }
                }
            }
        }

        private void DriveTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                NodeTag nodeTag = node.Tag as NodeTag;
                HBFileInfo fileInfo = nodeTag.FileInfo;
                if (fileInfo != null)
                {
                    if (fileInfo.IsFolder)
                    {
                        if (!nodeTag.IsLoaded)
                        {
                            nodeTag.IsLoaded = true;
                            // Returning the function asynchronously to read all the sub-dir and file
                            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ReadDirProc), fileInfo.FullPath);
                        }
                    }
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0203)
            {
                // Change the WM_LBUTTON_DBL_CLICK to WM_LBUTTON_DOWN, so that when user
                // double click on checkbox, it simply toggle checkbox instead of expand/collapse
                m.Msg = 0x0201;
            }
            base.WndProc(ref m);
        }

        public void ListRootDir()
        {
            string defaultPath = "/";
            this.Nodes.Add(defaultPath, TextResource.RootTreeNodeName, 2, 2);
            this.SelectedNode = this.Nodes[defaultPath];
            // The listing thread hands its nodes back through Invoke, which needs the window handle:
            // a tree listed before its form is shown creates it here.
            if (!this.IsHandleCreated) this.CreateHandle();
            ThreadPool.QueueUserWorkItem(new WaitCallback(ReadDirProc), defaultPath);
        }

        private delegate void AddTreeNodesDel(List<TreeNode> nodes, TreeNode parent, bool isExpand);

        public void AddFolder(string remotePath)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(AddFolderProc), remotePath);
        }
        private void AddFolderProc(object path)
        {
            string filePath = path as string;
            if (filePath == null)
                return;

            char treeNodeSeparator = '/';
            // Reload the parent folder after adding a new folder in it
            // Remove the trailing and leading separators first, and get the parent folder path
            filePath = filePath.Trim(treeNodeSeparator);
            int parentSepIndex = filePath.LastIndexOf(treeNodeSeparator);
            string dirName = filePath.Substring(parentSepIndex + 1);
            string parentName = (parentSepIndex == -1) ? "/" : filePath.Substring(0, parentSepIndex+1);

            //  Search the parent tree node in the tree
            TreeNode[] parentNodes = this.Nodes.Find(parentName, true);
            if (parentNodes.Length > 0)
            {
                TreeNode parentNode = parentNodes[0];

                // Get the content of parent node directory; a failure is shown, as ReadDirProc does
                List<TreeNode> nodes;
                try
                {
                    nodes = ReadDir(parentName, 0);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message + Environment.NewLine + e.StackTrace);
                    try
                    {
                        this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), new object[] { e.Message, AddinName, MessageBoxIcon.Error });
                    }
                    catch (InvalidOperationException){}
                    return;
                }

                // Set the parent as loaded
                NodeTag nodeTag = parentNode.Tag as NodeTag;
                if (nodeTag != null)
                {
                    nodeTag.IsLoaded = true;
                }
                // Find the newly created dir and add to the parent tree node
                foreach (TreeNode node in nodes)
                {
                    if (node.Name == filePath + treeNodeSeparator)
                    {
                        // Inter-thread communication, add the datasets
                        try
                        {
                            this.Invoke(new AddTreeNodeDel(AddTreeNode), new object[] { node, parentNode, true, true });
                        }
                        catch (InvalidOperationException) {}
                    }
                }
            }
        }

        public void RefreshRootDir()
        {
            // Clear tree
            this.Nodes.Clear();

            // Refresh the root folder
            ListRootDir();
        }

        // Threading's proceduce to read data from network
        private void ReadDirProc(object path)
        {
            // Set status to loading
            try
            {
                this.Invoke(StatusLabelTextDel, new object[] { TextResource.LoadingMessage });
            }
            catch (InvalidOperationException) {}

            // Reads all the files and folders in the path
            try
            {
                // Get the path from the function parameter
                string filePath = path as string;
                if (filePath == null)
                {
                    return;
                }
                // List all child nodes of parent
                List<TreeNode> nodes = ReadDir(filePath, 0);

                TreeNode[] parentNodes = this.Nodes.Find(filePath, true);
                bool isExpand = false;// expand parent node, set to true when at the top
                if (filePath == "/")
                {
                    isExpand = true;
                }
                // Just copy all the nodes and children to ui thread ReadDir
                if (parentNodes.Length > 0)
                {
                    TreeNode parentNode = parentNodes[0];
                    // Set this node to loaded
                    NodeTag nodeTag = parentNode.Tag as NodeTag;
                    if (nodeTag != null)
                    {
                        nodeTag.IsLoaded = true;
                    }
                    if (nodes.Capacity > 0)
                    {
                        // Inter-thread communication, add the datasets
                        try
                        {
                            this.Invoke(new AddTreeNodesDel(AddTreeNodes), new object[] { nodes, parentNode, isExpand });
                        }
                        catch (InvalidOperationException) {}
                    }
                }
            }
            // Thread is aborted - probably called by the RefreshRootDir before reconnecting
            catch (ThreadAbortException){}
            // Unable to connect to webdav server
            catch (SocketException se)
            {
                Trace.WriteLine(se.Message + Environment.NewLine + se.StackTrace);
                string errorMessage = se.Message;
                Drive drive = GetDriveInstance();
                Uri serverURI = new Uri(drive.Server);
                if (se.SocketErrorCode == SocketError.HostNotFound)
                {
                    errorMessage = string.Format(TextResource.HostNotFound, serverURI.Host);
                }
                if (se.SocketErrorCode == SocketError.NoData)
                {
                    errorMessage = TextResource.UnableConnect + " " + serverURI.Host;
                }
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), new object[] { errorMessage, AddinName, MessageBoxIcon.Error });
                }
                catch (InvalidOperationException){}
            }
            // Other exceptions
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + Environment.NewLine + e.StackTrace);
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), new object[] { e.Message, AddinName, MessageBoxIcon.Error });
                }
                catch (InvalidOperationException){}
            }
            // Set the status to ready
            try
            {
                this.Invoke(StatusLabelTextDel, new object[] { TextResource.ReadyMessage });
            }
            catch (InvalidOperationException) {}
        }

        /// <summary>
        /// Call WebDAV api to list all childs of a path on a remote storage
        /// </summary>
        /// <param name="remotePath">The remote path of the parent</param>
        /// <param name="depth">
        /// The maximum of recursive level. 
        /// When recursive, the nodes in the child tree will not constain it's children. 
        /// The nodeTag will set to isLoaded false so it can be reloaded again.
        /// </param>
        /// <returns></returns>
        private List<TreeNode> ReadDir(string remotePath, int depth)
        {
            List<TreeNode> retNodes = new List<TreeNode>();
            List<TreeNode> retFileNodes = new List<TreeNode>();

            // Run-time safeguard
            if (GetDriveInstance == null)
            {
                return retNodes;
            }
            
            // Getting access to Drive class
            Drive drive = GetDriveInstance();
            // Check scheme before connecting
            drive.CheckScheme();

            // Get the contents of specific folder
            HBResponse hbRsp = drive.List(remotePath);
            List<HBFileInfo> fileInfos = (List<HBFileInfo>)hbRsp.Data;

            // For each child in the folder, create a node and add it to parent node
            foreach (HBFileInfo fileInfo in fileInfos)
            {
                //  Only show folders if ShowFolderOnly is set to true
                if (!ShowFolderOnly || fileInfo.IsFolder)
                {
                    TreeNode tn = new TreeNode(fileInfo.Name);
                    tn.Name = fileInfo.FullPath;
                    tn.Tag = new NodeTag(fileInfo, false);

                    // Put needed info into  each TreeNode's tool tip.
                    string toolTipText = string.Format("{0}: {1}\n", TextResource.Size, Util.GetFileSizeString(fileInfo.Length));
                    toolTipText += string.Format("{0}: {1}\n", TextResource.Modified, fileInfo.LastModified);
                    tn.ToolTipText = toolTipText;
                    if (fileInfo.IsFolder)
                    {
                        tn.ImageIndex = 1;
                        tn.SelectedImageIndex = 1;
                        // Read child nodes of child recursively
                        if (depth > 0)
                        {
                            NodeTag childNodeTag = tn.Tag as NodeTag;
                            childNodeTag.IsLoaded = true;
                            List<TreeNode> children = ReadDir(fileInfo.FullPath, depth - 1);
                            foreach (TreeNode childNode in children)
                            {
                                tn.Nodes.Add(childNode);
                            }
                        }
                        retNodes.Add(tn);
                    }
                    else
                    {
                        // Check file types
                        switch (ShowFileType)
                        {
                            case FileType.All:
                                retFileNodes.Add(tn);
                                break;
                            // MS Word case
                            case FileType.Word:
                                if (fileInfo.ContentType == "application/msword" ||
                                    fileInfo.ContentType == "application/vnd.openxmlformats-officedocument.wordprocessingml.document")
                                {
                                    retFileNodes.Add(tn);
                                }
                                break;
                            // MS Excel case
                            case FileType.Excel:
                                if (fileInfo.ContentType == "application/vnd.ms-excel" ||
                                    fileInfo.ContentType == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
                                {
                                    retFileNodes.Add(tn);
                                }
                                break;
                            // MS PowerPoint case
                            case FileType.PowerPoint:
                                if (fileInfo.ContentType == "application/vnd.ms-powerpoint" ||
                                    fileInfo.ContentType == "application/vnd.openxmlformats-officedocument.presentationml.presentation")
                                {
                                    retFileNodes.Add(tn);
                                }
                                break;
                            default: // do nothing: unknown option
                                break;
                        }
                    }
                }
            }

            // Add all the filenodes to back
            foreach (TreeNode fn in retFileNodes)
            {
                retNodes.Add(fn);
            }

            return retNodes;
        }

        /// <summary>
        /// This private function is to be called by the thread that is reading dir's children.
        /// It will only get a single list of node, then use to parent's call back function use invoke to inter-thread communicate with
        /// each other to update the child list.
        /// </summary>
        /// <param name="nodes">A list of nodes to be added in a parent node</param>
        /// <param name="parent"></param>
        private void AddTreeNodes(List<TreeNode> nodes, TreeNode parent, bool isExpand)
        {
            this.BeginUpdate();
            foreach (TreeNode node in nodes)
            {
                // Check if there's already existing nodes
                if (parent.Nodes.Find(node.Name, false).Length == 0)
                {
                    parent.Nodes.Add(node);
                    // Ensure it has the same checkbox status with the checked parents
                    if (node.Checked != parent.Checked)
                    {
                        node.Checked = parent.Checked;
                    }
                }
            }
            // Expand the parent node if requested
            if (isExpand)
            {
                parent.Expand();
            }
            this.EndUpdate();
        }

        private delegate void AddTreeNodeDel(TreeNode node, TreeNode parent, bool isExpand, bool isSelect);
        private void AddTreeNode(TreeNode node, TreeNode parent, bool isExpand, bool isSelect)
        {
            this.BeginUpdate();
            // Check if there's already existing nodes
            if (parent.Nodes.Find(node.Name, false).Length == 0)
            {
                parent.Nodes.Add(node);
                // Ensure it has the same checkbox status with the checked parents
                if (node.Checked != parent.Checked)
                {
                    node.Checked = parent.Checked;
                }
            }
            // Expand the parent node if requested
            if (isExpand)
            {
                parent.Expand();
            }
            if (isSelect)
            {
                this.SelectedNode = node;
            }
            this.EndUpdate();
        }
    }
}
