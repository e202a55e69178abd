/*
 * Runs one drive upload or download on a background worker behind a modal progress dialog. Upload
 * or Download stores the direction and paths, then blocks in ShowDialog. The Shown event starts
 * the worker, which gets a drive, checks its scheme and transfers while reporting progress. The
 * completion handler then sets a DialogResult, which closes the dialog. The drive field is set on
 * the worker thread and read on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using TorviRel.LibCloud;
using TorviRel.LibCommon;

namespace TorviRel.OfficeAddin.Dialogs
{
    /// <summary>
    /// Runs one drive transfer with a progress bar and Cancel. Upload and Download return OK when
    /// the transfer is done, Cancel when it was cancelled, Ignore when it failed.
    /// </summary>
    public partial class ProgressForm : Form
    {
        private bool isUpload;
        private string localFilePath;
        private string remoteFilePath;
        /// <summary>
        /// Null until DoWork runs, so a Cancel clicked earlier only reaches the worker's flag.
        /// </summary>
        private Drive drive;

        public ProgressForm()
        {
            this.InitializeComponent();
            this.Icon = ImageResource.ArkEaseOffice;
            this.button1.Text = LibCommon.TextResource.Cancel;
            this.button1.Click += this.button1_Click;
            this.backgroundWorker1.DoWork += this.backgroundWorker1_DoWork;
            this.backgroundWorker1.ProgressChanged += (sender, e) => this.progressBar1.Value = e.ProgressPercentage;
            this.backgroundWorker1.RunWorkerCompleted += this.backgroundWorker1_RunWorkerCompleted;
            // Starting on Shown means the modal loop is already running when the completion
            // handler sets DialogResult.
            this.Shown += (sender, e) => this.backgroundWorker1.RunWorkerAsync();
        }

        public DialogResult Upload(string localFilePath, string remoteFilePath)
        {
            this.isUpload = true;
            this.localFilePath = localFilePath;
            this.remoteFilePath = remoteFilePath;
            return this.ShowDialog();
        }

        public DialogResult Download(string remoteFilePath, string localFilePath)
        {
            this.isUpload = false;
            this.localFilePath = localFilePath;
            this.remoteFilePath = remoteFilePath;
            return this.ShowDialog();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Clicking does not close the dialog; it stays open until the worker completes and the
            // result is set.
            this.backgroundWorker1.CancelAsync();
            if (this.drive != null)
            {
                // The drive's own flag is set too, because DoWork copies the worker's flag to the
                // drive only once, at start.
                this.drive.CancellationPending = true;
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            this.drive = AddinModule.CurrentInstance.GetDriveInstance();
            this.drive.CheckScheme();
            this.drive.CancellationPending = this.backgroundWorker1.CancellationPending;
            // The reported value is scaled by 100 and truncated, so 0.425 moves the bar to 42 of
            // its default 0 to 100 range.
            UpdateProgressDel progress = p => this.backgroundWorker1.ReportProgress((int)(p * 100));
            if (this.isUpload)
            {
                this.drive.Upload(this.localFilePath, this.remoteFilePath, progress);
            }
            else
            {
                this.drive.Download(this.remoteFilePath, this.localFilePath, progress);
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancel is checked first, so a transfer that throws after Cancel was pressed ends as
            // Cancel with no error shown.
            if (this.backgroundWorker1.CancellationPending)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                Trace.WriteLine(e.Error.Message + Environment.NewLine + e.Error.StackTrace);
                MessageBox.Show(this.GetErrorMessage(e.Error), AddinModule.CurrentInstance.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Ignore;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// HTTP 403 and 507 (insufficient storage) get fixed texts, and name resolution and
        /// connection failures name the server's host. Anything else falls back to the exception's
        /// own message.
        /// </summary>
        private string GetErrorMessage(Exception error)
        {
            WebException webException = error as WebException;
            if (webException == null)
            {
                return error.Message;
            }
            HttpWebResponse response = webException.Response as HttpWebResponse;
            if (response != null && response.StatusCode == HttpStatusCode.Forbidden)
            {
                return LibCommon.TextResource.UploadForbidden;
            }
            if (response != null && (int)response.StatusCode == 507)
            {
                return LibCommon.TextResource.NoStorage;
            }
            // The host comes from the drive's Server URI, and only the two network-failure texts
            // use it.
            string host = new Uri(this.drive.Server).Host;
            if (webException.Status == WebExceptionStatus.NameResolutionFailure)
            {
                return string.Format(LibCommon.TextResource.HostNotFound, host);
            }
            if (webException.Status == WebExceptionStatus.ConnectFailure)
            {
                return LibCommon.TextResource.UnableConnect + " " + host;
            }
            return error.Message;
        }
    }
}
