/*
 * Uploads local files to a drive server, or shares items already on the drive, and attaches to the
 * open Outlook mail an HTML file that carries each item's share link, while showing progress.
 * Attach appends items to attachmentList and starts a BackgroundWorker. worker_DoWork walks the
 * list off the UI thread, reporting through ReportProgress and calling back into the UI thread
 * with Invoke for Outlook and message-box work. attachmentListIndex and attachmentFileName are
 * written by the worker and read by worker_ProgressChanged. Cancel sets drive.CancellationPending,
 * and completion empties the list and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using TorviRel.LibCommon;
using TorviRel.LibCloud;
using Microsoft.Office.Interop.Outlook;
using System.ComponentModel;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using AddinExpress.OL;
using TorviRel.OutlookAddin.Properties;

namespace TorviRel.OutlookAddin.Forms
{
    public partial class AttachOlForm : ADXOlForm
    {
        /// <summary>
        /// Title with the add-in name appended; worker_ProgressChanged rebuilds the title from it
        /// each time, so the counters never pile up.
        /// </summary>
        private string originText;
        private BackgroundWorker worker;
        /// <summary>
        /// Holds MetaAttachment objects whose Attachment is either a local file path (string,
        /// uploaded) or a drive TreeNode (shared without upload).
        /// </summary>
        private List<object> attachmentList;
        /// <summary>
        /// One-based position of the item being processed, shown in the title as "(index/count)".
        /// </summary>
        private int attachmentListIndex;
        /// <summary>
        /// Name of the current item, shown in label3 and used in several error messages.
        /// </summary>
        private string attachmentFileName;
        private Drive drive;
        /// <summary>
        /// Created anew on each worker run, after system info supplies the server version.
        /// </summary>
        private DriveShare driveShare;

        /// <summary>
        /// Any exception during setup is only traced, so the form can still be shown with part of
        /// its setup missing.
        /// </summary>
        public AttachOlForm()
        {
            try
            {
                // Set before InitializeComponent so the resource manager loads texts for the
                // add-in's UI culture.
                Thread.CurrentThread.CurrentUICulture = AddinModule.CurrentInstance.GetUICulture();
                InitializeComponent();
                Icon = ImageResource.ArkEaseOutlook;
                // For a designer title T and add-in name N, the title becomes "T - N".
                originText = this.Text = string.Format("{0} - {1}", this.Text, AddinModule.CurrentInstance.AddinName);
                label3.Text = attachmentFileName = string.Empty;
                button1.Text = TextResource.Cancel;
                attachmentList = new List<object>();
                // A new inspector closes this form, but only while no upload is running.
                this.ADXNewInspector += AttachOlForm_ADXNewInspector;

                button1.Click += button1_Click;

                // Setup background worker
                worker = new BackgroundWorker();
                // ReportProgress throws InvalidOperationException unless this is true.
                worker.WorkerReportsProgress = true;
                worker.DoWork += worker_DoWork;
                worker.ProgressChanged += worker_ProgressChanged;
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;

                drive = AddinModule.CurrentInstance.GetDriveInstance();
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Cancellation is cooperative: DoWork reads the flag before each item. The form closes at
        /// once and does not wait for the worker.
        /// </summary>
        void button1_Click(object sender, EventArgs e)
        {
            drive.CancellationPending = true;
            this.Close();
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, whether the batch finished, broke on cancel,
        /// or ended in a caught error. Emptying the list lets a later Attach start from item one.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            attachmentList.Clear();
            attachmentList.TrimExcess();
            this.Close();
        }

        /// <summary>
        /// Runs on the UI thread. With originText "T", item 2 of 5 at 40 percent, the title reads
        /// "T (2/5) 40%".
        /// </summary>
        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            label3.Text = attachmentFileName;
            this.Text = string.Format("{0} ({1}/{2}) {3}%", originText, attachmentListIndex, attachmentList.Count, e.ProgressPercentage);
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the UI culture is set again here for localized
        /// messages. Any exception ends the whole batch: later items are not processed, and the
        /// matching handler below shows one message.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = AddinModule.CurrentInstance.GetUICulture();

            try
            {
                BackgroundWorker bw = (BackgroundWorker)sender;
                // A fresh random folder under the temp path receives one "<name>.html" file per
                // item.
                var tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(tempDir);

                // Keeps the saved Protocol setting in step with the scheme of the drive server
                // URL, saving only when it differs.
                drive.CheckScheme();
                UriBuilder uriBuilder = new UriBuilder(drive.Server);
                if (Settings.Default.Protocol != uriBuilder.Scheme)
                {
                    Settings.Default.Protocol = uriBuilder.Scheme;
                    Settings.Default.Save();
                    Settings.Default.Reload();
                }
                driveShare = new DriveShare();
                // System info supplies the file name filters and the server version used by
                // driveShare.
                HBResponse response = drive.SystemInfo();
                HBSystemInfo systemInfo = (HBSystemInfo)response.Data;
                List<string> filterNames = systemInfo.FilenameFilter;
                List<Regex> filters = new List<Regex>();
                foreach (string filter in filterNames)
                {
                    string tempFilter = Regex.Escape(filter);
                    // Glob pattern to regex: "." becomes a literal dot, "*" any run, "?" exactly
                    // one character, the rest literal text. "*.exe" becomes "^.*[.]{1}exe$". The
                    // regex is anchored, so the whole name must match.
                    tempFilter = tempFilter.Replace(@"\.", "[.]{1}");
                    tempFilter = tempFilter.Replace(@"\*", ".*");
                    // "[\w\W]" matches any character, newline included, which "." would not.
                    tempFilter = tempFilter.Replace(@"\?", @"[\w\W]{1}");
                    // IgnoreCase lets "*.exe" also reject "SETUP.EXE".
                    Regex filterRegex = new Regex("^" + tempFilter + "$", RegexOptions.IgnoreCase);
                    filters.Add(filterRegex);
                }
                driveShare.SetServerVersion(systemInfo.Version);

                // Folder checks wait until the first local file, so a batch of drive items only
                // never touches the upload folders.
                bool hasUploadFolderChecked = false;
                string uploadSubFolderName = null;
                for (int i = 0; i < attachmentList.Count; i++)
                {
                    attachmentListIndex = i + 1;
                    MetaAttachment metaAttachment = (MetaAttachment)attachmentList[i];
                    
                    // Cast object to correct type
                    object attachment = metaAttachment.Attachment;

                    // Checked before each item; break ends DoWork and leads to
                    // worker_RunWorkerCompleted.
                    if (drive.CancellationPending)
                    {
                        break;
                    }
                    if (attachment is string)
                    {
                        if (!hasUploadFolderChecked)
                        {
                            CheckUploadFolder(drive);
                            hasUploadFolderChecked = true;
                        }
                        // Upload subfolder is not create yet, create at the first
                        // upload
                        if (uploadSubFolderName == null)
                        {
                            // One subfolder per local calendar day, named in yyyy-MM-dd form,
                            // created once per batch.
                            uploadSubFolderName = CreateUploadSubFolder(drive, DateTime.Now.ToString("yyyy-MM-dd"));
                        }
                        string filePath = (string)attachment;
                        FileInfo fileInfo = new FileInfo(filePath);
                        // Check for file name filter
                        foreach (var filter in filters)
                        {
                            Match match = filter.Match(fileInfo.Name);
                            if (match.Success)
                            {
                                // A filtered name ends the whole batch, not just this file; the
                                // general catch shows the message.
                                throw new NotSupportedException(string.Format(TextResource.NotAllowUpload,fileInfo.Name));
                            }
                        }

                        attachmentFileName = fileInfo.Name;
                        // Subfolder "/Uploads/D" and file "a.pdf" give "/Uploads/D/a.pdf".
                        string destination = string.Format("{0}/{1}", uploadSubFolderName, fileInfo.Name);
                        Dictionary<string, string> headers = new Dictionary<string, string>();
                        // Header sent with the upload to mark its source as this add-in.
                        headers.Add("X-UPLOAD-SOURCE", "outlook");

                        // Upload attachment
                        drive.Upload(filePath, destination, UpdateProgress, headers);

                        // Generate share link for uploaded attachment
                        driveShare.CreateShareLink(destination, fileInfo, 0, metaAttachment);

                        // Generate Html file that containt share link templated html
                        var htmlPath = Path.Combine(tempDir, fileInfo.Name + ".html");
                        // GetHTML returns markup for the link made by the CreateShareLink call
                        // just before; false overwrites an existing file of the same name.
                        var htmlStreamWriter = new StreamWriter(htmlPath, false);
                        htmlStreamWriter.Write(driveShare.GetHTML());
                        htmlStreamWriter.Close();

                        // Outlook operation must fire in ui thread
                        try
                        {
                           // Invoke blocks until AddAttachment has run on the UI thread. If the
                           // form is already closed, InvalidOperationException is swallowed and
                           // the loop goes on.
                           this.Invoke(new Action<string>(AddAttachment), htmlPath);
                        }
                        catch (InvalidOperationException)
                        {
                            // Form closed
                        }
                    }
                    else if (attachment is TreeNode)
                    {
                        // Share the selected drive item
                        TreeNode selectedNode = (TreeNode)attachment;
                        // Items already on the drive need no upload, so progress jumps straight
                        // from 0 to 100.
                        NodeTag selectedNodeTag = selectedNode.Tag as NodeTag;
                        HBFileInfo fileInfo = selectedNodeTag.FileInfo;
                        attachmentFileName = fileInfo.Name;
                        bw.ReportProgress(0);
                        // Local uploads pass 0 here, drive items pass 1.
                        driveShare.CreateShareLink(fileInfo.FullPath, fileInfo, 1, metaAttachment);
                        bw.ReportProgress(100);
                        var htmlPath = Path.Combine(tempDir, fileInfo.Name + ".html");
                        var htmlStreamWriter = new StreamWriter(htmlPath, false);
                        htmlStreamWriter.Write(driveShare.GetHTML());
                        htmlStreamWriter.Close();
                        // Outlook operation must fire in ui thread
                        
                        try
                        {
                            this.Invoke(new Action<string>(AddAttachment), htmlPath);
                        }
                        catch (InvalidOperationException)
                        {
                            // Form closed
                        }
                    }


                    // Pauses half a second after every item, the last one included.
                    Thread.Sleep(500);

                }
            }
            catch (ExpireDateException ex)
            {
                // Codes 400 and 401 replace the server text with a localized message naming
                // maxDays; any other code keeps the exception message.
                string errorMessage = ex.Message;
                int intErrorCode = 0;
                int.TryParse(ex.Data["errorCode"].ToString(), out intErrorCode);
                if (intErrorCode == 400 || intErrorCode == 401)
                {
                    int maxDays = 0;
                    int.TryParse(ex.Data["maxDays"].ToString(), out maxDays);

                    errorMessage = TextResource.CreateLinkErrorMessage + Environment.NewLine;
                    errorMessage += string.Format(TextResource.ExpireDateErrorMessage, maxDays);
                }

                try
                {
                    // Message boxes must open on the UI thread; a closed form is ignored.
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), errorMessage, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                    // Form closed
                }
            }
            catch (MaxDownloadException ex)
            {
                string errorMessage = ex.Message;

                int maxDownloadCount = 0;
                // The localized text is used only when maxDownload parses as an integer.
                if (int.TryParse(ex.Data["maxDownload"].ToString(), out maxDownloadCount))
                {
                    errorMessage = TextResource.CreateLinkErrorMessage + Environment.NewLine;
                    errorMessage += string.Format(TextResource.MaxDownloadErrorMessage, maxDownloadCount);
                }

                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), errorMessage, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                    // Form closed
                }
            }
            catch (PasswordException)
            {
                string errorMessage = TextResource.CreateLinkErrorMessage + Environment.NewLine;
                errorMessage += TextResource.RequirePasswordErrorMessage;
                
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), errorMessage, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                    // Form closed
                }
            }
            catch (SocketException ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                string errorMessage = ex.Message;
                // HostNotFound and NoData become messages naming the server host; other socket
                // errors keep their own text.
                Uri uri = new Uri(drive.Server);
                if (ex.SocketErrorCode == SocketError.HostNotFound)
                {
                    errorMessage = string.Format(TextResource.HostNotFound, uri.Host);
                }

                if (ex.SocketErrorCode == SocketError.NoData)
                {
                    errorMessage = TextResource.UnableConnect + " " + uri.Host;
                }
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), errorMessage, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                    // Form closed
                }
            }
            catch (WebException ex)
            {
                // Exception thrown due to user cancel the upload
                if (ex.Status == WebExceptionStatus.RequestCanceled)
                    return;

                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                // For ProtocolError the response is an HTTP response, which the status checks
                // below read.
                HttpWebResponse httpWebResponse = (HttpWebResponse)ex.Response;

                string errorMessage = ex.Message;
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    if (httpWebResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        Settings settings = Settings.Default;
                        // A 403 names both the file and the configured default upload folder.
                        errorMessage = string.Format(TextResource.UploadForbidden, attachmentFileName, settings.UploadDefaultFolder);
                    }
                    else if (httpWebResponse.StatusCode.ToString() == "507")
                    {
                        errorMessage = string.Format(TextResource.NoStorage, attachmentFileName);
                    }
                }
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), errorMessage, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                    // Form closed
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = ex.Message;
                // This server text is matched case-insensitively and turned into a localized
                // message, which is not traced.
                if (errorMessage.IndexOf("You are not allowed to share", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    errorMessage = string.Format(TextResource.NotAllowShare, attachmentFileName);
                }
                else
                {
                    Trace.WriteLine(errorMessage + Environment.NewLine + ex.StackTrace);
                }
                
                try
                {
                    this.Invoke(new Util.ShowMessageDel(Util.ShowMessage), errorMessage, AddinModule.CurrentInstance.AddinName, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException)
                {
                    // Form closed
                }
            }
        }

        /// <summary>
        /// Callback from drive.Upload with a fraction; 0.257 becomes 25, since the cast truncates.
        /// </summary>
        private void UpdateProgress(float prog)
        {
            int percentage = (int)(prog  * 100);
            worker.ReportProgress(percentage);
        }

        private void AttachOlForm_ADXNewInspector(object sender, ADXNewInspectorEventArgs args)
        {
            if (!worker.IsBusy)
                this.Close();
        }

        /// <summary>
        /// Runs on the UI thread. Only a MailItem gets the HTML file, attached by value; other item
        /// types are left alone. Any failure is traced only.
        /// </summary>
        private void AddAttachment(string path)
        {
            try
            {
                Inspector inspector = (Inspector)InspectorObj;
                object currentItem = inspector.CurrentItem;

                Microsoft.Office.Interop.Outlook.Attachments destAttachments = null;


                if (currentItem is MailItem)
                {
                    MailItem currentMail = (MailItem)currentItem;
                    destAttachments = currentMail.Attachments;
                    destAttachments.Add(path, OlAttachmentType.olByValue, Missing.Value, Missing.Value);

                    // Add newline after last attachment position
                    int insertPos = currentMail.HTMLBody.IndexOf(AddinModule.BEFORE_SIGNATURE_MARK);
                    if (insertPos < 0)
                    {
                        insertPos = currentMail.HTMLBody.IndexOf("<p class=MsoNormal><a name=\"_MailAutoSig\">");
                        if (insertPos > 0)
                            currentMail.HTMLBody = currentMail.HTMLBody.Insert(insertPos, AddinModule.BEFORE_SIGNATURE_MARK);
                    }
                }

                // Releases the COM Attachments reference taken above.
                if (destAttachments != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(destAttachments);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Lists the drive and creates the default upload folder when no entry matches. An empty
        /// setting means uploads go to the root, so nothing is created.
        /// </summary>
        private void CheckUploadFolder(Drive drive)
        {
            HBResponse response = drive.List();
            List<HBFileInfo> fileInfos = (List<HBFileInfo>)response.Data;

            Settings settings = Settings.Default;
            if (settings.UploadDefaultFolder == "")
                return;

            // Return if upload folder exist
            foreach (var fileInfo in fileInfos)
            {
                // Setting "Uploads" matches an entry whose FullPath is "Uploads/".
                if (fileInfo.FullPath == settings.UploadDefaultFolder + "/")
                    return;
            }

            // Create upload folder in Dest store
            drive.CreateDir(settings.UploadDefaultFolder);
        }

        /// <summary>
        /// Builds "/Uploads/name", or "/name" when the setting is empty, creates it and returns
        /// that path.
        /// </summary>
        private string CreateUploadSubFolder(Drive drive, string name)
        {
            Settings settings = Settings.Default;
            string subFolder = string.Format("/{0}/{1}", settings.UploadDefaultFolder, name);
            if (settings.UploadDefaultFolder == "")
                subFolder = string.Format("/{0}", name);

            try
            {
                drive.CreateDir(subFolder);
            }
            catch (WebException webException)
            {
                // A 405 reply counts as an existing folder; no response or any other status is
                // rethrown to DoWork.
                HttpWebResponse httpWebResponse = (HttpWebResponse)webException.Response;
                // 405 => Already exists
                if (httpWebResponse == null || httpWebResponse.StatusCode != HttpStatusCode.MethodNotAllowed)
                    throw;
            }

            return subFolder;
        }

        /// <summary>
        /// Items are always appended; the worker starts only when idle. A running worker reads
        /// attachmentList.Count on every pass of its loop.
        /// </summary>
        public void Attach(List<object> fileList)
        {
            try
            {
                attachmentList.AddRange(fileList);

                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
    }
}
