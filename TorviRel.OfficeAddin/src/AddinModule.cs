/*
 * Adds cloud save, open and share commands to Word, Excel and PowerPoint, shown both as ribbon
 * buttons and as older command bars and menus. Save writes the active file into a new random
 * folder under the add-in's Documents data folder and uploads it; open downloads a chosen remote
 * file into such a folder and opens it there; in both cases a successful transfer links the local
 * full path to the remote path in FileMapping. That map is the shared state: the host save events
 * use it to re-upload files automatically, share uses it to find the remote path, and shutdown
 * deletes each mapped file's folder. Uploads are preceded by a check that the server reports
 * version 2.1 or later and that its filename filter does not match the file name; opening checks
 * the version only. Settings live in a per-user config file that is synced with a shared copy in
 * the data folder.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Excel;

namespace TorviRel.OfficeAddin
{
    using AddinExpress.MSO;
    using TorviRel.LibCommon;
    using TorviRel.LibCloud;
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO; 
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Globalization;
    using Shell32;
    using TorviRel.OfficeAddin.Forms;
    using TorviRel.OfficeAddin.Dialogs;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// COM-visible add-in module that owns all UI components, host event sinks and the
    /// local-to-remote file map; other code reaches it through CurrentInstance.
    /// </summary>
    [Guid("D0C2C00C-6A23-4CAE-AB06-4AB59319F13D"), ProgId("TorviRel.OfficeAddin.AddinModule")]
    public class AddinModule : ADXAddinModule
    {
        // Required designer variable.  
        private IContainer components;
        /// <summary>
        /// Ribbon group holding the five large buttons save, open, share, settings and help
        /// (buttons 1 to 5 in that order); its caption also names the command bar, the popups and
        /// the product in the version error.
        /// </summary>
        private ADXRibbonTab adxRibbonTab1;
        private ADXRibbonGroup adxRibbonGroup1;
        private ADXRibbonButton adxRibbonButton1;
        private ADXRibbonButton adxRibbonButton2;
        private ADXRibbonButton adxRibbonButton3;
        private ADXRibbonButton adxRibbonButton4;
        /// <summary>
        /// Bound to the built-in FileSave command through its IdMso.
        /// </summary>
        private ADXRibbonCommand adxRibbonCommand1;
        private ADXRibbonButton adxRibbonButton5;
        /// <summary>
        /// Host event sinks: Word and Excel before-save events feed one shared handler, while
        /// PowerPoint uses a before-save and an after-save handler as a pair.
        /// </summary>
        private ADXExcelAppEvents adxExcelEvents;
        private ADXWordAppEvents adxWordEvents;
        /// <summary>
        /// Command bar with save, open and share (buttons 1 to 3); the three main menus below each
        /// hold a popup with settings and help, for Word (4, 5), Excel (6, 7) and PowerPoint (8,
        /// 9).
        /// </summary>
        private ADXCommandBar adxCommandBar1;
        private ADXCommandBarButton adxCommandBarButton1;
        private ADXCommandBarButton adxCommandBarButton2;
        private ADXCommandBarButton adxCommandBarButton3;
        private ADXMainMenu adxMainMenu1;
        private ADXCommandBarPopup adxCommandBarPopup1;
        private ADXCommandBarButton adxCommandBarButton4;
        private ADXCommandBarButton adxCommandBarButton5;
        private ADXMainMenu adxMainMenu2;
        private ADXCommandBarPopup adxCommandBarPopup2;
        private ADXCommandBarButton adxCommandBarButton6;
        private ADXCommandBarButton adxCommandBarButton7;
        private ADXMainMenu adxMainMenu3;
        private ADXCommandBarPopup adxCommandBarPopup3;
        private ADXCommandBarButton adxCommandBarButton8;
        private ADXCommandBarButton adxCommandBarButton9;
        /// <summary>
        /// Toggle for Excel's repeated before-save event: set true once the add-in has saved and
        /// uploaded a workbook, then reset to false by the next event, which does nothing else.
        /// </summary>
        private bool IsWorkbookSaved;
        private ADXPowerPointAppEvents adxPowerPointEvents;
        /// <summary>
        /// Written by the PowerPoint before-save handler and read by the after-save handler,
        /// carrying the upload decision across the moment the host writes the file.
        /// </summary>
        private bool NeedUploadPresentation;
        /// <summary>
        /// Local full path of each file saved or opened through the add-in, mapped to its remote
        /// path. Keys are added only after a transfer returns OK and removed when one returns
        /// Ignore; an existing key keeps its first remote path. A document counts as cloud-backed
        /// only while its FullName is a key here.
        /// </summary>
        public Dictionary<string, string> FileMapping = new Dictionary<string, string>();

        /// <summary> 
        /// The component model of the AddinModule add-in object
        /// </summary>
        public AddinModule()
        {
            // Visual styles are enabled before any form is created, so every dialog of the add-in
            // uses themed controls.
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();

            // Only save and open are made large; share, settings and help keep the size from the
            // designer.
            this.adxRibbonButton1.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxRibbonButton2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;

            // Each ribbon handler forwards to the matching command bar handler, so both kinds of
            // UI run the same code.
            this.adxRibbonButton1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.saveRibbonButton_OnClick);
            this.adxRibbonButton2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.openRibbonButton_OnClick);
            this.adxRibbonButton3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.shareRibbonButton_OnClick);
            this.adxRibbonButton4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.settingRibbonButton_OnClick);
            this.adxRibbonButton5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.helpRibbonButton_OnClick);

            // map events to popup menu
            this.adxCommandBarButton1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.saveButton_Click);
            this.adxCommandBarButton2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.openButton_Click);
            this.adxCommandBarButton3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.shareButton_Click);
            this.adxCommandBarButton4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.settingButton_Click);
            this.adxCommandBarButton5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.helpButton_Click);
            this.adxCommandBarButton6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.settingButton_Click);
            this.adxCommandBarButton7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.helpButton_Click);
            this.adxCommandBarButton8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.settingButton_Click);
            this.adxCommandBarButton9.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.helpButton_Click);

            // Word and Excel share one before-save handler that saves and uploads at once;
            // PowerPoint splits the work between a check before saving and an upload after it.
            this.adxWordEvents.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxEvents_BeforeSave);
            this.adxExcelEvents.WorkbookBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxEvents_BeforeSave);
            this.adxPowerPointEvents.PresentationBeforeSave += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxPowerPointEvents_PresentationBeforeSave);
            this.adxPowerPointEvents.PresentationSave += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointEvents_PresentationSave);

            // Trace output from the catch blocks goes to trace.log in the add-in's folder under
            // Documents; AutoFlush writes each line to the file as soon as it is traced.
            string traceLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine(this.AddinName, "trace.log"));
            AddinTraceListener traceLogListener = new AddinTraceListener(traceLogPath);
            Trace.Listeners.Add(traceLogListener);
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// Event handler of adxCommandBarButton1 Click25 event
        /// </summary>
        private void saveButton_Click(object sender)
        {
            // Each property casts the same host object, so normally only the branch for the
            // running host is entered below.
            Microsoft.Office.Interop.Word._Application WordApp = AddinModule.CurrentInstance.WordApp;
            Microsoft.Office.Interop.Excel._Application ExcelApp = AddinModule.CurrentInstance.ExcelApp;
            Microsoft.Office.Interop.PowerPoint._Application PowerPointApp = AddinModule.CurrentInstance.PowerPointApp;

            try
            {
                // Throws NotSupportedException when the account is not configured; the first catch
                // shows that message as a warning.
                this.CheckAccountSettings();

                if (WordApp != null)
                {
                    Microsoft.Office.Interop.Word.Document doc = WordApp.ActiveDocument;
                    // A FullName equal to Name means the file has never been written to disk; such
                    // files, and any file not yet linked to a remote path, go through the save
                    // dialog, while mapped files take the plain host save.
                    if (doc.FullName == doc.Name || !FileMapping.ContainsKey(doc.FullName))
                    {
                        // FileInfo is built from the bare name only to split off the extension; no
                        // file is read.
                        FileInfo fi = new FileInfo(doc.Name);
                        SaveFileForm form = new SaveFileForm();
                        form.FileName = Path.GetFileNameWithoutExtension(fi.Name);
                        if (fi.Extension.ToLower() == ".asd")
                        {
                            // If open/recover the file which is in auto recover session, doc.Name will returns ASD filename 
                            form.FileName = Path.GetFileNameWithoutExtension(WordApp.ActiveWindow.Caption);
                        }
                        this.SetWindowStartPosition(form);
                        DialogResult result = form.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            string newfilename = form.FileName;
                            // Unsaved and recovered documents get an extension from their save
                            // format: wdFormatXMLDocument gives .docx, wdFormatDocument gives
                            // .doc, any other format adds none. Files already on disk keep their
                            // extension, e.g. dialog name 'Plan' and current file 'Draft.docx'
                            // give 'Plan.docx'.
                            if (doc.FullName == doc.Name || fi.Extension.ToLower() == ".asd")
                            {
                                if (doc.SaveFormat == (int)Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument)
                                {
                                    newfilename += ".docx";
                                }
                                else if (doc.SaveFormat == (int)Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocument)
                                {
                                    newfilename += ".doc";
                                }
                            }
                            else
                            {
                                newfilename += fi.Extension;
                            }
                            // Rejects names matched by the server filter before anything is
                            // written locally; the NotSupportedException reaches the warning
                            // catch.
                            this.CheckFileName(newfilename);

                            // A fresh random folder per save keeps files with the same name apart
                            // and lets shutdown delete the folder as a whole.
                            string savepath = Path.Combine(this.WordDataPath, Path.GetRandomFileName());
                            Directory.CreateDirectory(savepath);
                            string localFileFullPath = Path.Combine(savepath, newfilename);
                            // After SaveAs the document's FullName and Name refer to the new copy,
                            // so the next two lines read the new local path and the new file name.
                            doc.SaveAs(localFileFullPath, doc.SaveFormat);
                            string oldLocalFile = doc.FullName;
                            // The remote path is plain concatenation: a RemotePath of '/Docs/' and
                            // the name 'Plan.docx' give '/Docs/Plan.docx'.
                            string remoteFilePath = string.Format("{0}{1}", form.RemotePath, doc.Name);
                            // On OK the new local path is added to FileMapping, after which
                            // ordinary saves of this document are uploaded by the before-save
                            // handler.
                            this.UploadWithProgress(oldLocalFile, remoteFilePath);
                        }

                    }
                    else
                    {
                        // Already-mapped document: the save raises DocumentBeforeSave, whose
                        // handler performs the upload.
                        doc.Save();
                    }
                }
                if (ExcelApp != null)
                {
                    Microsoft.Office.Interop.Excel.Workbook wb = ExcelApp.ActiveWorkbook;
                    // Same flow as Word, without the recovered-file case.
                    if (wb.FullName == wb.Name || !FileMapping.ContainsKey(wb.FullName))
                    {
                        FileInfo fi = new FileInfo(wb.Name);
                        SaveFileForm form = new SaveFileForm();
                        form.FileName = Path.GetFileNameWithoutExtension(fi.Name);
                        this.SetWindowStartPosition(form);
                        DialogResult result = form.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            string newfilename = form.FileName;
                            // New workbooks get .xlsx for xlOpenXMLWorkbook or .xls for xlExcel8;
                            // any other format adds no extension.
                            if (wb.FullName == wb.Name)
                            {
                                if (wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook)
                                {
                                    newfilename += ".xlsx";
                                }
                                else if (wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8)
                                {
                                    newfilename += ".xls";
                                }
                            }
                            else
                            {
                                newfilename += fi.Extension;
                            }
                            this.CheckFileName(newfilename);

                            string savepath = Path.Combine(ExcelDataPath, Path.GetRandomFileName());
                            Directory.CreateDirectory(savepath);
                            string localFileFullPath = Path.Combine(savepath, newfilename);
                            // The four Type.Missing arguments leave password, write-reservation
                            // password, read-only recommendation and backup at host defaults;
                            // xlNoChange keeps the access mode.
                            wb.SaveAs(localFileFullPath, wb.FileFormat, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange);
                            string oldLocalFile = wb.FullName;
                            string remoteFilePath = string.Format("{0}{1}", form.RemotePath, wb.Name);
                            this.UploadWithProgress(oldLocalFile, remoteFilePath);
                        }
                    }
                    else
                    {
                        // The save raises WorkbookBeforeSave, where mapped workbooks are uploaded.
                        wb.Save();
                    }

                }

                if (PowerPointApp != null)
                {
                    Microsoft.Office.Interop.PowerPoint.Presentation pres = PowerPointApp.ActivePresentation;
                    if (pres.FullName == pres.Name || !FileMapping.ContainsKey(pres.FullName))
                    {
                        FileInfo fi = new FileInfo(pres.Name);
                        SaveFileForm form = new SaveFileForm();
                        form.FileName = Path.GetFileNameWithoutExtension(fi.Name);
                        this.SetWindowStartPosition(form);
                        DialogResult result = form.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            string newfilename = form.FileName;
                            // Open XML is the default format; only a host with a major version
                            // below 12 switches to the binary format.
                            Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType saveFormat = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
                            if (pres.FullName == pres.Name)
                            {
                                // The host version string needs at least major.minor; e.g. '16.0'
                                // has Major 16 and gives .pptx, while '11.0' gives .ppt.
                                Version officeVersion = new Version(PowerPointApp.Version);
                                if (officeVersion.Major >= 12)
                                {
                                    newfilename += ".pptx";
                                }
                                else
                                {
                                    saveFormat = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsPresentation;
                                    newfilename += ".ppt";
                                }
                            }
                            else
                            {
                                newfilename += fi.Extension;
                            }
                            this.CheckFileName(newfilename);

                            string savepath = Path.Combine(PowerPointDataPath, Path.GetRandomFileName());
                            Directory.CreateDirectory(savepath);
                            string localFileFullPath = Path.Combine(savepath, newfilename);
                            // The third argument is EmbedTrueTypeFonts, passed as
                            // msoTriStateMixed.
                            pres.SaveAs(localFileFullPath, saveFormat, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                            string oldLocalFile = pres.FullName;
                            string remoteFilePath = string.Format("{0}{1}", form.RemotePath, pres.Name);
                            this.UploadWithProgress(oldLocalFile, remoteFilePath);
                        }
                    }
                    else
                    {
                        // Mapped presentation: the two PowerPoint save events handle the upload.
                        pres.Save();
                    }
                }
            }
            catch (System.NotSupportedException nsex)
            {
                // Resource messages hold literal backslash-n sequences, which are turned into real
                // line breaks here.
                string message = nsex.Message.Replace("\\n", Environment.NewLine);
                MessageBox.Show(message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (System.Exception ex)
            {
                // Any other failure, including upload and COM errors, is shown as an error and
                // traced with its stack.
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Event handler of adxCommandBarButton2 Click25 event
        /// </summary>
        private void openButton_Click(object sender)
        {
            Microsoft.Office.Interop.Word._Application WordApp = AddinModule.CurrentInstance.WordApp;
            Microsoft.Office.Interop.Excel._Application ExcelApp = AddinModule.CurrentInstance.ExcelApp;
            Microsoft.Office.Interop.PowerPoint._Application PowerPointApp = AddinModule.CurrentInstance.PowerPointApp;

            try
            {
                this.CheckAccountSettings();

                FileBrowserForm form = new FileBrowserForm();
                this.SetWindowStartPosition(form);
                // Nothing is downloaded unless the browser dialog returns OK.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The node's Name holds the remote path and its Text the file name used for
                    // the local copy.
                    TreeNode filenode = form.SelectedTreeNode;
                    string localFileFullPath = null;
                    string remoteFilePath = filenode.Name;

                    // Before downloading, the drive checks its scheme, the stored Protocol is
                    // brought in line with the server address, and a server without a version or
                    // below 2.1 raises NotSupportedException, shown as a warning.
                    Drive drive = AddinModule.CurrentInstance.GetDriveInstance();
                    drive.CheckScheme();
                    CheckSchemeSettings(drive);
                    HBResponse resp = drive.SystemInfo();
                    HBSystemInfo info = (HBSystemInfo)resp.Data;
                    this.CheckServerVersion(info);

                    if (WordApp != null)
                    {
                        // Each download gets its own random folder, so opening the same remote
                        // file twice gives two separate local copies, each mapped to the same
                        // remote path.
                        string savepath = Path.Combine(this.WordDataPath, Path.GetRandomFileName());
                        Directory.CreateDirectory(savepath);
                        // GetLocalFilePath throws ArgumentException for a Text with folder parts,
                        // which the general catch reports as an error.
                        localFileFullPath = GetLocalFilePath(savepath, filenode.Text);
                        // On OK the local path is mapped to the remote path, so later saves of the
                        // opened copy upload back to the same remote file.
                        DialogResult result = this.DownloadWithProgress(remoteFilePath, localFileFullPath);
                        if (result == DialogResult.OK)
                        {
                            WordApp.Application.Documents.Open(localFileFullPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        }
                    }

                    if (ExcelApp != null)
                    {
                        string savepath = Path.Combine(this.ExcelDataPath, Path.GetRandomFileName());
                        Directory.CreateDirectory(savepath);
                        localFileFullPath = GetLocalFilePath(savepath, filenode.Text);
                        DialogResult result = this.DownloadWithProgress(remoteFilePath, localFileFullPath);
                        if (result == DialogResult.OK)
                        {
                            ExcelApp.Application.Workbooks.Open(localFileFullPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        }
                    }

                    if (PowerPointApp != null)
                    {
                        string savepath = Path.Combine(this.PowerPointDataPath, Path.GetRandomFileName());
                        Directory.CreateDirectory(savepath);
                        localFileFullPath = GetLocalFilePath(savepath, filenode.Text);
                        DialogResult result = this.DownloadWithProgress(remoteFilePath, localFileFullPath);
                        if (result == DialogResult.OK)
                        {
                            // Opened not read-only, not untitled and in a window; keeping the file
                            // name matters because the presentation's FullName must equal the
                            // mapped key for automatic upload.
                            PowerPointApp.Presentations.Open(localFileFullPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
                        }
                    }
                }
            }
            catch (System.NotSupportedException nsex)
            {
                MessageBox.Show(nsex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Event handler of adxCommandBarButton3 Click25 event
        /// </summary>
        private void shareButton_Click(object sender)
        {
            Microsoft.Office.Interop.Word._Application WordApp = AddinModule.CurrentInstance.WordApp;
            Microsoft.Office.Interop.Excel._Application ExcelApp = AddinModule.CurrentInstance.ExcelApp;
            Microsoft.Office.Interop.PowerPoint._Application PowerPointApp = AddinModule.CurrentInstance.PowerPointApp;

            try
            {
                this.CheckAccountSettings();

                // Sharing needs a remote path, so it works only for files already in FileMapping;
                // otherwise the user is told to save first and the method returns.
                string sharefile = string.Empty;
                if (WordApp != null)
                {
                    Microsoft.Office.Interop.Word.Document doc = WordApp.ActiveDocument;
                    if (!FileMapping.ContainsKey(doc.FullName))
                    {
                        MessageBox.Show(TextResource.SaveFirstMessage, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    else
                    {
                        sharefile = FileMapping[doc.FullName];
                    }
                }
                if (ExcelApp != null)
                {
                    Microsoft.Office.Interop.Excel.Workbook wb = ExcelApp.ActiveWorkbook;
                    if (!FileMapping.ContainsKey(wb.FullName))
                    {
                        MessageBox.Show(TextResource.SaveFirstMessage, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    else
                    {
                        sharefile = FileMapping[wb.FullName];
                    }
                }
                if (PowerPointApp != null)
                {
                    Microsoft.Office.Interop.PowerPoint.Presentation pres = PowerPointApp.ActivePresentation;
                    if (!FileMapping.ContainsKey(pres.FullName))
                    {
                        MessageBox.Show(TextResource.SaveFirstMessage, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    else
                    {
                        sharefile = FileMapping[pres.FullName];
                    }
                }

                // ShareFileForm receives the remote path, not the local one.
                Form form = new ShareFileForm(sharefile);
                this.SetWindowStartPosition(form);
                form.ShowDialog();
            }
            catch (System.NotSupportedException nsex)
            {
                MessageBox.Show(nsex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Event handler of adxCommandBarButton4 Click25 event
        /// </summary>
        private void settingButton_Click(object sender)
        {
            // No account check runs here, so the dialog opens even before the account is
            // configured.
            Form form = new SettingForm();
            this.SetWindowStartPosition(form);
            form.ShowDialog();
        }

        /// <summary>
        /// Event handler of adxCommandBarButton5 Click25 event
        /// </summary>
        private void helpButton_Click(object sender)
        {
            try
            {
                // Check if the help file have been downloaded
                string rootPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
                // Help is an HTML site beside the assembly found by GetCallingAssembly; when only
                // its zip is present it is unpacked first, and later calls find the page and skip
                // this.
                string helpFile = Path.Combine(rootPath, @"Responsive_HTML5\index.htm");
                string helpZipFile = Path.Combine(rootPath, @"help_TC.zip");
                if (!File.Exists(helpFile) && File.Exists(helpZipFile))
                {
                    // Decompress help zip
                    Shell shell = new Shell();
                    // Shell folder objects let the zip be read like a folder; each top-level item
                    // in it is copied into the assembly folder.
                    Folder destFolder = shell.NameSpace(rootPath);
                    Folder zipFile = shell.NameSpace(helpZipFile);
                    foreach (FolderItem file in zipFile.Items())
                    {
                        destFolder.CopyHere(file, 0x10);
                    }
                }
                // If the help page is still missing, Process.Start throws and the message is shown
                // as a warning.
                System.Diagnostics.Process.Start(helpFile);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Event handler for file save events
        /// </summary>
        private void adxEvents_BeforeSave(object sender, ADXHostBeforeSaveEventArgs e)
        {
            // HostObject is a Word document or an Excel workbook; the cast to the other type
            // yields null.
            Microsoft.Office.Interop.Word.Document doc = e.HostObject as Microsoft.Office.Interop.Word.Document;
            Microsoft.Office.Interop.Excel.Workbook wb = e.HostObject as Microsoft.Office.Interop.Excel.Workbook;
            try
            {
                // Only files already on disk and linked to a remote path are handled; anything
                // else takes the normal host save untouched.
                if (doc != null && doc.FullName != doc.Name && FileMapping.ContainsKey(doc.FullName))
                {
                    // CheckFileName looks only at the file-name part of the full path and also
                    // checks the server version.
                    this.CheckFileName(doc.FullName);
                    // The file is written here so that the upload that follows reads the current
                    // content.
                    doc.Save();
                    this.UploadFileMapping(doc.FullName);
                }

                if (wb != null && wb.FullName != wb.Name && FileMapping.ContainsKey(wb.FullName))
                {
                    this.CheckFileName(wb.FullName);
                    // excel before save event will be raised 2 times
                    if (!this.IsWorkbookSaved)
                    {
                        // First event: the flag is false, so save, upload and set it true; the
                        // Save call raises the event again, which finds true, resets it and does
                        // nothing more, giving one upload per save.
                        this.IsWorkbookSaved = true;
                        wb.Save();
                        this.UploadFileMapping(wb.FullName);
                    }
                    else
                    {
                        this.IsWorkbookSaved = false;
                    }
                }
            }
            catch (System.NotSupportedException nsex)
            {
                // A filtered name or unsupported server cancels the host save, so the file is not
                // written locally either.
                e.Cancel = true;
                string message = nsex.Message.Replace("\\n", Environment.NewLine);
                MessageBox.Show(message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (System.Exception ex)
            {
                // Upload or other errors leave e.Cancel unset, so the host save goes ahead.
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// First half of the PowerPoint save: vets the name and records whether the coming save
        /// should be uploaded; the host writes the file afterwards and
        /// adxPowerPointEvents_PresentationSave does the upload.
        /// </summary>
        private void adxPowerPointEvents_PresentationBeforeSave(object sender, ADXHostBeforeActionEventArgs e)
        {
            Microsoft.Office.Interop.PowerPoint.Presentation pres = e.HostObject as Microsoft.Office.Interop.PowerPoint.Presentation;
            try
            {
                // With a host object that is not a presentation, the flag keeps its previous
                // value.
                if (pres != null)
                {
                    if (pres.FullName != pres.Name && FileMapping.ContainsKey(pres.FullName))
                    {
                        this.CheckFileName(pres.FullName);
                        this.NeedUploadPresentation = true;
                    }
                    else
                    {
                        this.NeedUploadPresentation = false;
                    }
                }
            }
            catch (System.NotSupportedException nsex)
            {
                // Cancelling stops the save of a filtered name; the flag is left as it was before
                // this event.
                e.Cancel = true;
                string message = nsex.Message.Replace("\\n", Environment.NewLine);
                MessageBox.Show(message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void adxPowerPointEvents_PresentationSave(object sender, object hostObj)
        {
            Microsoft.Office.Interop.PowerPoint.Presentation pres = hostObj as Microsoft.Office.Interop.PowerPoint.Presentation;
            try
            {
                // All four conditions must hold; the mapping test also guarantees the key that
                // UploadFileMapping looks up.
                if (pres != null && pres.FullName != pres.Name && FileMapping.ContainsKey(pres.FullName) && this.NeedUploadPresentation)
                {
                    UploadFileMapping(pres.FullName);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Ribbon callbacks drop the control and pressed arguments and reuse the command bar
        /// handlers.
        /// </summary>
        private void saveRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            this.saveButton_Click(sender);
        }

        private void openRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            this.openButton_Click(sender);
        }

        private void shareRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            this.shareButton_Click(sender);
        }

        private void settingRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            this.settingButton_Click(sender);
        }

        private void helpRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            this.helpButton_Click(sender);
        }

        /// <summary>
        /// Creates the component container on first request.
        /// </summary>
        public override IContainer GetContainer()
        {
            if (components == null)
                components = new Container();

            return components;
        }

        /// <summary>
        /// Registration and unregistration are delegated to ADXAddinModule for the given type.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t) {
            ADXAddinModule.ADXRegister(t);}

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t) {
            ADXAddinModule.ADXUnregister(t);}

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        #region Properties

        /// <summary>
        /// Null when the running module instance is not an AddinModule.
        /// </summary>
        public static AddinModule CurrentInstance { 
            get { return ADXAddinModule.CurrentInstance as AddinModule; } 
        }

        /// <summary>
        /// Each host property is null unless the add-in is loaded in that host.
        /// </summary>
        public Microsoft.Office.Interop.Excel._Application ExcelApp { 
            get { return this.HostApplication as Microsoft.Office.Interop.Excel._Application; } 
        }

        public Microsoft.Office.Interop.Word._Application WordApp { 
            get { return this.HostApplication as Microsoft.Office.Interop.Word._Application; } 
        }

        public Microsoft.Office.Interop.PowerPoint._Application PowerPointApp
        {
            get { return this.HostApplication as Microsoft.Office.Interop.PowerPoint._Application; }
        }

        /// <summary>
        /// Centres the form over the active window, e.g. a 1200x800 window at (100, 50) and a
        /// 400x300 form give Left (1200-400)/2+100 = 500 and Top (800-300)/2+50 = 300. A form wider
        /// than the window is placed 20 pixels in from its left edge; one at least as tall is
        /// aligned with its top.
        /// </summary>
        public void SetWindowStartPosition(Form form)
        {
            form.StartPosition = FormStartPosition.Manual;
            Rectangle ActiveWindow = Util.GetActiveRectangle();

            int width = ActiveWindow.Width;
            int height = ActiveWindow.Height;
            int Top = ActiveWindow.Top;
            int Left = ActiveWindow.Left;

            if (width > form.Width)
            {
                form.Left = (width - form.Width) / 2 + Left;
            }
            else
            {
                form.Left = Left + 20;
            }

            if (height > form.Height)
            {
                form.Top = (height - form.Height) / 2 + Top;
            }
            else
            {
                form.Top = Top;
            }
        }

        /// <summary>
        /// Per-user data root, named after the add-in under Documents; holds trace.log, user.config
        /// and the Word, Excel and PowerPoint working folders.
        /// </summary>
        public string DataFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), this.AddinName);
            }
        }

        /// <summary>
        /// Working folder for Word; each save or open adds a random subfolder here, as do the Excel
        /// and PowerPoint folders below.
        /// </summary>
        public string WordDataPath
        {
            get
            {
                return Path.Combine(DataFolder, "Word");
            }
        }

        public string ExcelDataPath
        {
            get
            {
                return Path.Combine(DataFolder, "Excel");
            }
        }

        public string PowerPointDataPath
        {
            get
            {
                return Path.Combine(DataFolder, "PowerPoint");
            }
        }

        #endregion

        /// <summary>
        /// Starts from the invariant culture (empty name) and replaces it with the host's UI
        /// language ID, e.g. 1033 gives en-US. Any failure is traced and the invariant culture
        /// returned, so resources fall back to their neutral values.
        /// </summary>
        public CultureInfo GetUICulture()
        {
            Microsoft.Office.Interop.Word._Application WordApp = AddinModule.CurrentInstance.WordApp;
            Microsoft.Office.Interop.Excel._Application ExcelApp = AddinModule.CurrentInstance.ExcelApp;
            Microsoft.Office.Interop.PowerPoint._Application PowerPointApp = AddinModule.CurrentInstance.PowerPointApp;
            CultureInfo uiCulture = new CultureInfo(string.Empty);
            Office.MsoAppLanguageID uiMethod = Office.MsoAppLanguageID.msoLanguageIDUI;
            try
            {
                if (WordApp != null)
                {
                    uiCulture = new CultureInfo(WordApp.LanguageSettings.get_LanguageID(uiMethod));
                }
                if (ExcelApp != null)
                {
                    uiCulture = new CultureInfo(ExcelApp.LanguageSettings.get_LanguageID(uiMethod));
                }
                if (PowerPointApp != null)
                {
                    uiCulture = new CultureInfo(PowerPointApp.LanguageSettings.get_LanguageID(uiMethod));
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            return uiCulture;
        }

        /// <summary>
        /// Builds a new Drive from the shared settings on each call, so changes saved by the
        /// settings dialog take effect on the next operation. Proxy address and proxy credentials
        /// are applied under separate flags.
        /// </summary>
        public TorviRel.LibCommon.Drive GetDriveInstance()
        {
            TorviRel.OfficeAddin.Properties.Settings settings = (TorviRel.OfficeAddin.Properties.Settings)AddinModule.CurrentInstance.ReadFromSharedConfig();
            TorviRel.LibCommon.Drive drive = new LibCommon.Drive(settings.Username, settings.Password, settings.ServerAddress, settings.Protocol);

            if (settings.IsUseProxy)
            {
                drive.SetProxy(settings.ProxyAddress, settings.ProxyPort);
            }
            if (settings.IsAuthProxy)
            {
                drive.SetProxyAuth(settings.ProxyAuthUsername, settings.ProxyAuthPassword);
            }
            return drive;
        }

        /// <summary>
        /// Same construction as GetDriveInstance, for a Drive2 client.
        /// </summary>
        public TorviRel.LibCommon.Drive2 GetDrive2Instance()
        {
            TorviRel.OfficeAddin.Properties.Settings settings = (TorviRel.OfficeAddin.Properties.Settings)AddinModule.CurrentInstance.ReadFromSharedConfig();
            TorviRel.LibCommon.Drive2 drive = new LibCommon.Drive2(settings.Username, settings.Password, settings.ServerAddress, settings.Protocol);

            if(settings.IsUseProxy)
            {
                drive.SetProxy(settings.ProxyAddress, settings.ProxyPort);
            }
            if(settings.IsAuthProxy)
            {
                drive.SetProxyAuth(settings.ProxyAuthUsername, settings.ProxyAuthPassword);
            }
            return drive;
        }

        /// <summary>
        /// The minimum server version is 2.1. A missing version or e.g. '2.0.9' throws
        /// NotSupportedException naming the product caption and '2.1'; '2.1' or '3.0' passes. A
        /// string Version cannot parse, such as '2', throws from the constructor instead and is
        /// shown as an ordinary error.
        /// </summary>
        public void CheckServerVersion(TorviRel.LibCloud.HBSystemInfo info)
        {
            Version supportVersion = new Version(2, 1);
            string message = string.Format(TextResource.NotSupportedMessage, this.adxRibbonGroup1.Caption, supportVersion.ToString(2));
            if (info.Version == null)
            {
                throw new NotSupportedException(message);
            }
            else
            {
                Version serverVersion = new Version(info.Version);
                if (serverVersion < supportVersion)
                {
                    throw new NotSupportedException(message);
                }
            }
        }

        /// <summary>
        /// Fetches system info from the server on each call, checks the version, then turns each
        /// filename filter into an anchored, case-insensitive regex and throws
        /// NotSupportedException if any matches the file name. An empty filter list rejects
        /// nothing.
        /// </summary>
        public void CheckFileName(string fileName)
        {
            Drive drive = this.GetDriveInstance();
            CheckSchemeSettings(drive);
            HBResponse resp = drive.SystemInfo();
            HBSystemInfo info = (HBSystemInfo)resp.Data;
            this.CheckServerVersion(info);
            List<string> filter = info.FilenameFilter;

            List<Regex> regList = new List<Regex>();
            foreach(string item in filter)
            {
                // Glob to regex over the whole name: the rest of the pattern is literal text
                string pattern = Regex.Escape(item);
                // Trace for '*.tmp': escaped to '\*\.tmp', the dot becomes '[.]{1}' and the star
                // '.*', giving '^.*[.]{1}tmp$', which matches 'report.TMP' but not 'report.tmpx'.
                // A '?' becomes '[\w\W]{1}', exactly one character of any kind.
                pattern = pattern.Replace(@"\.", "[.]{1}");
                pattern = pattern.Replace(@"\*", ".*");
                pattern = pattern.Replace(@"\?", @"[\w\W]{1}");
                Regex reg = new Regex("^" + pattern + "$", RegexOptions.IgnoreCase);
                regList.Add(reg);
            }

            // Only the name part is tested, so a path such as C:\x\a.tmp is checked as 'a.tmp'.
            FileInfo fi = new FileInfo(fileName);
            foreach(Regex reg in regList)
            {
                Match match = reg.Match(fi.Name);
                if (match.Success)
                {
                    throw new NotSupportedException(string.Format(LibCommon.TextResource.NotAllowUpload, fi.Name));
                }
            }
        }

        /// <summary>
        /// Keeps the stored Protocol in step with the scheme of the drive's server address;
        /// UriBuilder assumes http when the address has none. The setting is saved and reloaded
        /// only when the two differ.
        /// </summary>
        public void CheckSchemeSettings(Drive drive)
        {
            UriBuilder url = new UriBuilder(drive.Server);
            if (TorviRel.OfficeAddin.Properties.Settings.Default.Protocol != url.Scheme)
            {
                TorviRel.OfficeAddin.Properties.Settings.Default.Protocol = url.Scheme;
                TorviRel.OfficeAddin.Properties.Settings.Default.Save();
                TorviRel.OfficeAddin.Properties.Settings.Default.Reload();
            }
        }

        /// <summary>
        /// User name, password and server address must all be non-empty; the NotSupportedException
        /// carries the configure-first text that callers show as a warning.
        /// </summary>
        private void CheckAccountSettings()
        {
            TorviRel.OfficeAddin.Properties.Settings settings = (TorviRel.OfficeAddin.Properties.Settings)AddinModule.CurrentInstance.ReadFromSharedConfig();
            if (string.IsNullOrEmpty(settings.Username) || string.IsNullOrEmpty(settings.Password) || string.IsNullOrEmpty(settings.ServerAddress))
            {
                throw new NotSupportedException(LibCommon.TextResource.ConfigureFirst);
            }
        }

        /// <summary>
        /// Before the ribbon is built, the buttons' localized properties are reapplied for the
        /// host's UI culture and the 64x64 icons attached; on failure the error is traced and the
        /// values set so far stay.
        /// </summary>
        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            try
            {
                CultureInfo uiCulture = GetUICulture();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorviRel.OfficeAddin.AddinModule));
                resources.ApplyResources(this.adxRibbonButton1, "adxRibbonButton1", uiCulture);
                resources.ApplyResources(this.adxRibbonButton2, "adxRibbonButton2", uiCulture);
                resources.ApplyResources(this.adxRibbonButton3, "adxRibbonButton3", uiCulture);
                resources.ApplyResources(this.adxRibbonButton4, "adxRibbonButton4", uiCulture);
                resources.ApplyResources(this.adxRibbonButton5, "adxRibbonButton5", uiCulture);

                // Image indexes follow the add order: 0 save, 1 open, 2 share, 3 settings, 4 help,
                // matching buttons 1 to 5.
                ImageList largeImageList = new ImageList();
                largeImageList.ImageSize = new Size(64, 64);
                largeImageList.ColorDepth = ColorDepth.Depth32Bit;
                largeImageList.Images.Add(ImageResource.save_64x64);
                largeImageList.Images.Add(ImageResource.open_64x64);
                largeImageList.Images.Add(ImageResource.share_64x64);
                largeImageList.Images.Add(LibCommon.ImageResource.setting_64x64);
                largeImageList.Images.Add(LibCommon.ImageResource.help_64x64);

                this.adxRibbonButton1.ImageList = largeImageList;
                this.adxRibbonButton1.Image = 0;
                this.adxRibbonButton2.ImageList = largeImageList;
                this.adxRibbonButton2.Image = 1;
                this.adxRibbonButton3.ImageList = largeImageList;
                this.adxRibbonButton3.Image = 2;
                this.adxRibbonButton4.ImageList = largeImageList;
                this.adxRibbonButton4.Image = 3;
                this.adxRibbonButton5.ImageList = largeImageList;
                this.adxRibbonButton5.Image = 4;

            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handler for the FileSave command; it takes no action and sets nothing on e.
        /// </summary>
        private void adxRibbonCommand1_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            
        }

        // upload with default local file name
        private void UploadFileMapping(string localFilePath)
        {   
            // Precondition: localFilePath must be a FileMapping key, which every caller checks
            // first; a missing key throws KeyNotFoundException.
            string remoteFilePath = FileMapping[localFilePath];
            UploadWithProgress(localFilePath, remoteFilePath);
        }

        // upload with specific local file path
        private DialogResult UploadWithProgress(string localFilePath, string remoteFilePath)
        {
            // Runs the upload in a ProgressForm titled with the save button caption, line breaks
            // removed, and updates FileMapping from the result: OK adds a new key, Ignore drops
            // the key, any other result changes nothing.
            ProgressForm progress = new ProgressForm();
            progress.Text = this.adxRibbonButton1.Caption.Replace(Environment.NewLine, string.Empty);
            this.SetWindowStartPosition(progress);
            DialogResult result = progress.Upload(localFilePath, remoteFilePath);
            // An existing key is not overwritten, so uploading a mapped file under another remote
            // path keeps the first path in the map.
            if (result == DialogResult.OK && !this.FileMapping.ContainsKey(localFilePath))
            {
                FileMapping.Add(localFilePath, remoteFilePath);
            }
            else if (result == DialogResult.Ignore)
            {
                FileMapping.Remove(localFilePath);
            }
            return result;
        }

        /// <summary>
        /// Counterpart of UploadWithProgress for downloads, titled with the open button caption; a
        /// null local path is never added.
        /// </summary>
        private DialogResult DownloadWithProgress(string remoteFilePath, string localFilePath)
        {
            ProgressForm progress = new ProgressForm();
            progress.Text = this.adxRibbonButton2.Caption.Replace(Environment.NewLine, string.Empty);
            this.SetWindowStartPosition(progress);
            DialogResult result = progress.Download(remoteFilePath, localFilePath);
            if (result == DialogResult.OK && localFilePath != null && !this.FileMapping.ContainsKey(localFilePath))
            {
                FileMapping.Add(localFilePath, remoteFilePath);
            }
            else if (result == DialogResult.Ignore)
            {
                FileMapping.Remove(localFilePath);
            }
            return result;
        }

        // local path for a remote file name, kept directly inside the given folder
        private static string GetLocalFilePath(string folder, string fileName)
        {
            // Accepts only a bare file name. 'Plan.docx' gives folder\Plan.docx; 'sub\Plan.docx'
            // or '..\Plan.docx' fail because GetFileName returns 'Plan.docx', which differs from
            // the input; '.' and '..' pass that test and need the explicit check; an empty name
            // fails too.
            string name = Path.GetFileName(fileName);
            if (string.IsNullOrEmpty(name) || name != fileName || name == "." || name == "..")
            {
                throw new ArgumentException(string.Format("Invalid file name: {0}", fileName));
            }
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// On shutdown each mapped file's folder is deleted with its contents; failures, such as a
        /// file still locked, are ignored so the remaining folders are still tried. Folders whose
        /// transfer never returned OK are not in the map and stay.
        /// </summary>
        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            // remove all local upload file
            foreach (KeyValuePair<string, string> item in FileMapping)
            {
                try
                {
                    string parentFolder = Path.GetDirectoryName(item.Key);
                    Directory.Delete(parentFolder, true);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Creates the three working folders (no-op when present), then, if IsWelcome is set, sends
        /// WELCOME_MESSAGE to itself so AddinModule_OnSendMessage shows the welcome form.
        /// </summary>
        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            Directory.CreateDirectory(this.WordDataPath);
            Directory.CreateDirectory(this.ExcelDataPath);
            Directory.CreateDirectory(this.PowerPointDataPath);

            TorviRel.OfficeAddin.Properties.Settings config = (TorviRel.OfficeAddin.Properties.Settings)AddinModule.CurrentInstance.ReadFromSharedConfig();
            if (config.IsWelcome)
            {
                base.SendMessage(AddinModule.WELCOME_MESSAGE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Matched by value in AddinModule_OnSendMessage; other message ids are ignored there.
        /// </summary>
        public static int WELCOME_MESSAGE = 0x0400 + 1;          // WM_USER + 1

        /// <summary>
        /// Shows the welcome form modally, centred on the screen rather than over the active
        /// window.
        /// </summary>
        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            if (e.Message == AddinModule.WELCOME_MESSAGE)
            {
                Form form = new WelcomeForm();
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Command bars take their captions from the ribbon controls so both kinds of UI show the
        /// same localized text; the settings and help captions are reused for each host's menu.
        /// </summary>
        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            this.adxCommandBar1.CommandBarName = this.adxRibbonGroup1.Caption;
            this.adxCommandBarButton1.Caption = this.adxRibbonButton1.Caption;
            this.adxCommandBarButton2.Caption = this.adxRibbonButton2.Caption;
            this.adxCommandBarButton3.Caption = this.adxRibbonButton3.Caption;
            this.adxCommandBarButton4.Caption = this.adxRibbonButton4.Caption;
            this.adxCommandBarButton5.Caption = this.adxRibbonButton5.Caption;
            this.adxCommandBarButton6.Caption = this.adxRibbonButton4.Caption;
            this.adxCommandBarButton7.Caption = this.adxRibbonButton5.Caption;
            this.adxCommandBarButton8.Caption = this.adxRibbonButton4.Caption;
            this.adxCommandBarButton9.Caption = this.adxRibbonButton5.Caption;
            this.adxCommandBarPopup1.Caption = this.adxRibbonGroup1.Caption;
            this.adxCommandBarPopup2.Caption = this.adxRibbonGroup1.Caption;
            this.adxCommandBarPopup3.Caption = this.adxRibbonGroup1.Caption;

            // Small icons use another order: 0 help, 1 settings, 2 save, 3 open, 4 share, so
            // settings buttons take index 1 and help buttons 0.
            ImageList smallImageList = new ImageList();
            smallImageList.ImageSize = new Size(16, 16);
            smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            smallImageList.Images.Add(LibCommon.ImageResource.help_16x16);
            smallImageList.Images.Add(LibCommon.ImageResource.setting_16x16);
            smallImageList.Images.Add(ImageResource.save_16x16);
            smallImageList.Images.Add(ImageResource.open_16x16);
            smallImageList.Images.Add(ImageResource.share_16x16);
            
            this.adxCommandBarButton1.ImageList = smallImageList;
            this.adxCommandBarButton1.Image = 2;
            this.adxCommandBarButton1.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton2.ImageList = smallImageList;
            this.adxCommandBarButton2.Image = 3;
            this.adxCommandBarButton2.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton3.ImageList = smallImageList;
            this.adxCommandBarButton3.Image = 4;
            this.adxCommandBarButton3.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton4.ImageList = smallImageList;
            this.adxCommandBarButton4.Image = 1;
            this.adxCommandBarButton4.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton5.ImageList = smallImageList;
            this.adxCommandBarButton5.Image = 0;
            this.adxCommandBarButton5.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton6.ImageList = smallImageList;
            this.adxCommandBarButton6.Image = 1;
            this.adxCommandBarButton6.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton7.ImageList = smallImageList;
            this.adxCommandBarButton7.Image = 0;
            this.adxCommandBarButton7.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton8.ImageList = smallImageList;
            this.adxCommandBarButton8.Image = 1;
            this.adxCommandBarButton8.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarButton9.ImageList = smallImageList;
            this.adxCommandBarButton9.Image = 0;
            this.adxCommandBarButton9.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;

        }

        /// <summary>
        /// save/load user config to shared folder
        /// </summary>
        public string SharedConfigFileName
        {
            get
            {
                // The shared copy sits in the data folder under Documents, next to trace.log.
                return Path.Combine(this.DataFolder, "user.config");
            }
        }

        /// <summary>
        /// Saves the settings to the per-user config file that ConfigurationManager reports, then
        /// copies that file over the shared copy; errors are shown and traced, not thrown.
        /// </summary>
        public void SaveToSharedConfig()
        {
            try
            {
                TorviRel.OfficeAddin.Properties.Settings.Default.Save();
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                File.Copy(config.FilePath, this.SharedConfigFileName, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
         }

        /// <summary>
        /// Returns Settings.Default, the same object on each call, after syncing it with the shared
        /// copy: a shared file newer than the local config replaces it and the settings reload from
        /// disk; with no shared file the settings are reset to defaults. Errors are shown and
        /// traced, and the settings are returned as they stand.
        /// </summary>
        public ApplicationSettingsBase ReadFromSharedConfig()
        {
            TorviRel.OfficeAddin.Properties.Settings settings = TorviRel.OfficeAddin.Properties.Settings.Default;
            try
            {
                if (File.Exists(this.SharedConfigFileName))
                {
                    Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                    string configFullPath = config.FilePath;
                    // The local config folder may not exist yet, and File.Copy needs it to write
                    // the file.
                    if (!File.Exists(configFullPath))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(configFullPath));
                    }
                    // A missing local file reports a very early last-write time, so the shared
                    // copy counts as newer and is copied.
                    DateTime sharedLastWriteTime = File.GetLastWriteTime(this.SharedConfigFileName);
                    DateTime localLastWriteTime = File.GetLastWriteTime(config.FilePath);
                    if (DateTime.Compare(sharedLastWriteTime, localLastWriteTime) > 0)
                    {
                        File.Copy(this.SharedConfigFileName, config.FilePath, true);
                    }
                    settings.Reload();
                }
                else
                {
                    settings.Reset();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            return settings;
        }

        /// <summary>
        /// Removes files left beside the assembly: a file named UserConfigPath holds on its first
        /// line the path of a config file to delete, and the unpacked help folder is deleted too.
        /// </summary>
        private void AddinModule_OnUnregister(object sender, EventArgs e)
        {
            // Delete user.config
            string assemblyPath = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
            string userConfigPath = Path.Combine(assemblyPath, @"UserConfigPath");
            if (File.Exists(userConfigPath))
            {
                string userConfigLocation = null;
                using (var sr = new StreamReader(userConfigPath))
                {
                    userConfigLocation = sr.ReadLine();
                }
                // File.Exists returns false for a null or empty line, so an empty UserConfigPath
                // file deletes nothing.
                if (File.Exists(userConfigLocation))
                {
                    File.Delete(userConfigLocation);
                }
            }

            // Delete help file
            string helpFolder = Path.Combine(assemblyPath, @"Responsive_HTML5");
            if (Directory.Exists(helpFolder))
            {
                Directory.Delete(helpFolder, true);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposing the container disposes every ribbon, command bar and event component created
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every component with the container as owner and applies neutral resources; the
        /// handlers wired at its end drive initialization, startup, shutdown, messages,
        /// unregistration and ribbon localization.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonCommand1 = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxExcelEvents = new AddinExpress.MSO.ADXExcelAppEvents(this.components);
            this.adxWordEvents = new AddinExpress.MSO.ADXWordAppEvents(this.components);
            this.adxCommandBar1 = new AddinExpress.MSO.ADXCommandBar(this.components);
            this.adxCommandBarButton1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMainMenu1 = new AddinExpress.MSO.ADXMainMenu(this.components);
            this.adxCommandBarPopup1 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarButton4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMainMenu2 = new AddinExpress.MSO.ADXMainMenu(this.components);
            this.adxCommandBarPopup2 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarButton6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMainMenu3 = new AddinExpress.MSO.ADXMainMenu(this.components);
            this.adxCommandBarPopup3 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarButton8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton9 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxPowerPointEvents = new AddinExpress.MSO.ADXPowerPointAppEvents(this.components);
            // 
            // adxRibbonTab1
            // 
            resources.ApplyResources(this.adxRibbonTab1, "adxRibbonTab1");
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Id = "adxRibbonTab_8c1df5bfcdca4fe9a9c364fb476e02af";
            this.adxRibbonTab1.IdMso = "TabHome";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonGroup1
            // 
            resources.ApplyResources(this.adxRibbonGroup1, "adxRibbonGroup1");
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton1);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton2);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton3);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton4);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton5);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_5454bc8fa8f44eeb8d78c6696be8034f";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonButton1
            // 
            resources.ApplyResources(this.adxRibbonButton1, "adxRibbonButton1");
            this.adxRibbonButton1.Id = "adxRibbonButton_bbd59cc44a984ab5adc432aa605492ca";
            this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonButton2
            // 
            resources.ApplyResources(this.adxRibbonButton2, "adxRibbonButton2");
            this.adxRibbonButton2.Id = "adxRibbonButton_a40d7bff530842caa00efac6e2b495ab";
            this.adxRibbonButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonButton3
            // 
            resources.ApplyResources(this.adxRibbonButton3, "adxRibbonButton3");
            this.adxRibbonButton3.Id = "adxRibbonButton_10aa9d5ee5b64b90967cce9aa6ac6f51";
            this.adxRibbonButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton3.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonButton4
            // 
            resources.ApplyResources(this.adxRibbonButton4, "adxRibbonButton4");
            this.adxRibbonButton4.Id = "adxRibbonButton_ddbb146ed7b048a78e6213c46fb5127e";
            this.adxRibbonButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton4.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonButton5
            // 
            resources.ApplyResources(this.adxRibbonButton5, "adxRibbonButton5");
            this.adxRibbonButton5.Id = "adxRibbonButton_7122337ae8354f029c0cf43e7a30e01c";
            this.adxRibbonButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton5.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonCommand1
            // 
            this.adxRibbonCommand1.Id = "adxRibbonCommand_e14b00e35fdd48c4baf58de2e71e7846";
            this.adxRibbonCommand1.IdMso = "FileSave";
            this.adxRibbonCommand1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook | AddinExpress.MSO.ADXRibbons.msrWordDocument | AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand1.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand1_OnAction);
            // 
            // adxCommandBar1
            // 
            resources.ApplyResources(this.adxCommandBar1, "adxCommandBar1");
            this.adxCommandBar1.CommandBarTag = "31cfb3c4-c275-43f3-8bdc-decdb90e588c";
            this.adxCommandBar1.Controls.Add(this.adxCommandBarButton1);
            this.adxCommandBar1.Controls.Add(this.adxCommandBarButton2);
            this.adxCommandBar1.Controls.Add(this.adxCommandBarButton3);
            this.adxCommandBar1.UpdateCounter = 2;
            // 
            // adxCommandBarButton1
            // 
            resources.ApplyResources(this.adxCommandBarButton1, "adxCommandBarButton1");
            this.adxCommandBarButton1.ControlTag = "123b82f3-5885-4e03-8308-eb9e0d378f88";
            this.adxCommandBarButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxCommandBarButton2
            // 
            resources.ApplyResources(this.adxCommandBarButton2, "adxCommandBarButton2");
            this.adxCommandBarButton2.ControlTag = "54941a97-5071-495e-8de2-810a0a8150a4";
            this.adxCommandBarButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxCommandBarButton3
            // 
            resources.ApplyResources(this.adxCommandBarButton3, "adxCommandBarButton3");
            this.adxCommandBarButton3.ControlTag = "ee66d915-571b-47cc-9237-5b5d243625bf";
            this.adxCommandBarButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxMainMenu1
            // 
            resources.ApplyResources(this.adxMainMenu1, "adxMainMenu1");
            this.adxMainMenu1.CommandBarTag = "174d10de-ee4f-42a9-9698-461294e9232f";
            this.adxMainMenu1.Controls.Add(this.adxCommandBarPopup1);
            this.adxMainMenu1.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.adxMainMenu1.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.adxMainMenu1.UpdateCounter = 2;
            // 
            // adxCommandBarPopup1
            // 
            resources.ApplyResources(this.adxCommandBarPopup1, "adxCommandBarPopup1");
            this.adxCommandBarPopup1.Controls.Add(this.adxCommandBarButton4);
            this.adxCommandBarPopup1.Controls.Add(this.adxCommandBarButton5);
            this.adxCommandBarPopup1.ControlTag = "df9b1e5e-e89d-4bf1-9c73-a42644a2e3a9";
            // 
            // adxCommandBarButton4
            // 
            resources.ApplyResources(this.adxCommandBarButton4, "adxCommandBarButton4");
            this.adxCommandBarButton4.ControlTag = "46c800b7-c5a5-4dc6-a847-a811ba7881d9";
            this.adxCommandBarButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxCommandBarButton5
            // 
            resources.ApplyResources(this.adxCommandBarButton5, "adxCommandBarButton5");
            this.adxCommandBarButton5.ControlTag = "11923dda-f1df-425a-8c98-ac4a8185c38a";
            this.adxCommandBarButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxMainMenu2
            // 
            resources.ApplyResources(this.adxMainMenu2, "adxMainMenu2");
            this.adxMainMenu2.CommandBarTag = "423a4238-8044-4d39-8f64-c7f30f1ed26e";
            this.adxMainMenu2.Controls.Add(this.adxCommandBarPopup2);
            this.adxMainMenu2.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
            this.adxMainMenu2.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
            this.adxMainMenu2.UpdateCounter = 3;
            // 
            // adxCommandBarPopup2
            // 
            resources.ApplyResources(this.adxCommandBarPopup2, "adxCommandBarPopup2");
            this.adxCommandBarPopup2.Controls.Add(this.adxCommandBarButton6);
            this.adxCommandBarPopup2.Controls.Add(this.adxCommandBarButton7);
            this.adxCommandBarPopup2.ControlTag = "1c63a7c0-a8e7-4b3a-b339-ef7231baa34b";
            // 
            // adxCommandBarButton6
            // 
            resources.ApplyResources(this.adxCommandBarButton6, "adxCommandBarButton6");
            this.adxCommandBarButton6.ControlTag = "8eb682b8-d52b-426b-84de-18fff955799f";
            this.adxCommandBarButton6.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxCommandBarButton7
            // 
            resources.ApplyResources(this.adxCommandBarButton7, "adxCommandBarButton7");
            this.adxCommandBarButton7.ControlTag = "912e134d-ead9-4f0a-a227-f68e09731b08";
            this.adxCommandBarButton7.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxMainMenu3
            // 
            resources.ApplyResources(this.adxMainMenu3, "adxMainMenu3");
            this.adxMainMenu3.CommandBarTag = "ee0db683-b851-4232-9a69-33e4722ddd21";
            this.adxMainMenu3.Controls.Add(this.adxCommandBarPopup3);
            this.adxMainMenu3.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this.adxMainMenu3.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this.adxMainMenu3.UpdateCounter = 5;
            // 
            // adxCommandBarPopup3
            // 
            resources.ApplyResources(this.adxCommandBarPopup3, "adxCommandBarPopup3");
            this.adxCommandBarPopup3.Controls.Add(this.adxCommandBarButton8);
            this.adxCommandBarPopup3.Controls.Add(this.adxCommandBarButton9);
            this.adxCommandBarPopup3.ControlTag = "dec55c79-2bf7-4d6f-ab01-a79399832971";
            // 
            // adxCommandBarButton8
            // 
            resources.ApplyResources(this.adxCommandBarButton8, "adxCommandBarButton8");
            this.adxCommandBarButton8.ControlTag = "946e517d-7e93-46ac-ba28-6ea906456c12";
            this.adxCommandBarButton8.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxCommandBarButton9
            // 
            resources.ApplyResources(this.adxCommandBarButton9, "adxCommandBarButton9");
            this.adxCommandBarButton9.ControlTag = "1209f834-0a21-4026-b232-95026b7dcf88";
            this.adxCommandBarButton9.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // AddinModule
            // 
            resources.ApplyResources(this, "$this");
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel | AddinExpress.MSO.ADXOfficeHostApp.ohaWord | AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnUnregister += new System.EventHandler(this.AddinModule_OnUnregister);
            this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
        }

        #endregion
    }
}
