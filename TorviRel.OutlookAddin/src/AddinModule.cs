using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using AddinExpress.OL;
using TorviRel.OutlookAddin.Forms;
using TorviRel.OutlookAddin.Properties;
using TorviRel.OutlookAddin.Dialogs;
using TorviRel.LibCommon;
using TorviRel.LibCloud;
using Shell32;


namespace TorviRel.OutlookAddin
{
    /// <summary>
    /// Summary description for AddinModule.
    ///
    /// NOTE: The Add-in framework provides support for Add-in logo and Add-in help URL in the Add-in Options/Add-Ins dialog.
    /// To display Add-in logo in the Add-In Manager dialog, assign the Add-in logo picture to the Image property of an ADXRibbonTab control located on this component.
    /// To provide online help for your Add-in, set the HelpUrl property of this component to Add-in help URL.
    /// </summary>
    [GuidAttribute("0D0EECC0-DAB3-4952-89E9-ECE5086BA228"), ProgId("TorviRel.OutlookAddin.AddinModule")]
    public class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        #region Non-Designer property
        public static string BEFORE_SIGNATURE_MARK = @"<div id=""#OUTLOOK-ADDIN-ATTACHMENTS"">";
        public static int WELCOME_MESSAGE = 1025;

        private OutlookItemEventsClass1 outlookItemEvents1;
        private OutlookItemsEventsClass1 outlookItemsEvents1;
        private bool canConnect = true;

        public static AddinModule CurrentInstance
        {
            get
            {
                return AddinExpress.MSO.ADXAddinModule.CurrentInstance as AddinModule;
            }

        }

        public Microsoft.Office.Interop.Outlook._Application OutlookApp
        {
            get
            {
                return this.HostApplication
                    as Microsoft.Office.Interop.Outlook._Application;
            }
        }

        public void SetWindowStartPosition(Form form)
        {
            form.StartPosition = FormStartPosition.Manual;
            object activeWindow = OutlookApp.ActiveWindow();
            Explorer explorer = activeWindow as Explorer;
            Inspector inspector = activeWindow as Inspector;
            int windowWidth = 0;
            int windowHeight = 0;
            int windowTop = 0;
            int windowLeft = 0;
            if (explorer != null)
            {
                windowWidth = explorer.Width;
                windowHeight = explorer.Height;
                windowTop = explorer.Top;
                windowLeft = explorer.Left;
            }

            if (inspector != null)
            {
                windowWidth = inspector.Width;
                windowHeight = inspector.Height;
                windowTop = inspector.Top;
                windowLeft = inspector.Left;
            }

            if (windowWidth > form.Width)
            {
                form.Left = windowLeft + (windowWidth - form.Width) / 2;
            }
            else
            {
                form.Left = windowLeft + 20;
            }

            if (windowHeight > form.Height)
            {
                form.Top = windowTop + (windowHeight - form.Height) / 2;
            }
            else
            {
                form.Top = windowTop;
            }
        }

        public bool HasAttachOlForm(Inspector inspector)
        {
            AttachOlForm form = (AttachOlForm)CurrentInstance.adxOlFormsCollectionItem1.GetForm(inspector);
            if (form == null)
            {
                return false;
            }

            return true;
        }

        public CultureInfo GetUICulture()
        {
            CultureInfo culture = new CultureInfo(string.Empty);
            try
            {
                culture = new CultureInfo(OutlookApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            return culture;
        }

        public Drive GetDriveInstance()
        {
            var setting = Settings.Default;
            var drive = new Drive(
                setting.Username,
                setting.Password,
                setting.ServerAddress,
                setting.Protocol);
            if (setting.IsUseProxy)
            {
                drive.SetProxy(setting.ProxyAddress, setting.ProxyPort);
            }

            if (setting.IsAuthProxy)
            {
                drive.SetProxyAuth(setting.ProxyAuthUsername, setting.ProxyAuthPassword);
            }

            return drive;
        }

        private void CheckAccountSettings()
        {
            var setting = Settings.Default;
            if (string.IsNullOrEmpty(setting.Username)
                || string.IsNullOrEmpty(setting.Password)
                || string.IsNullOrEmpty(setting.ServerAddress))
            {
                throw new NotSupportedException(TorviRel.LibCommon.TextResource.ConfigureFirst);
            }
        }

        private object GetOutlookItem()
        {
            Inspector inspector = OutlookApp.ActiveInspector();
            if (inspector != null)
            {
                return inspector.CurrentItem;
            }
            else
            {
                Explorer explorer = OutlookApp.ActiveExplorer();
                return explorer.GetType().InvokeMember(
                    "ActiveInlineResponse",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                    null,
                    explorer,
                    null);
            }
        }

        /// <summary>
        /// Connect to the selected item in the current explorer
        /// <para>This function do the magic to fix the issue of attachment being removed as soon as you add reply mail</para>
        /// <para>
        /// The issue is due to the design of Microsoft outlook. When you open a reply mail, it will create a strange object.
        /// This object will cause attachments being remove, if you add a attachment or multiple attachments and the attachments still not added.
        /// </para>
        /// </summary>
        /// <param name="explorer">The explorer instance</param>
        private void ConnectToSelectedItem(object explorer)
        {
            Selection selection = null;

            try
            {
                Microsoft.Office.Interop.Outlook._Explorer oExplorer = explorer as Microsoft.Office.Interop.Outlook._Explorer;
                selection = oExplorer.Selection;
                if (selection.Count == 1)
                {
                    var obj = selection[1];
                    if (obj is Microsoft.Office.Interop.Outlook._MailItem)
                    {
                        MailItem mailItem = null;

                        try
                        {
                            mailItem = explorer.GetType().InvokeMember(
                                                     "ActiveInlineResponse",
                                                     BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                                                     null,
                                                     explorer,
                                                     null) as Microsoft.Office.Interop.Outlook.MailItem;
                            if (mailItem == null)
                            {
                                mailItem = (MailItem)obj;
                            }
                        }
                        catch
                        {
                            mailItem = (MailItem)obj;
                        }

                        outlookItemEvents1.ConnectTo(mailItem, true);
                    }
                    else if (obj != null)
                    {
                        Marshal.ReleaseComObject(obj);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (selection != null)
                {
                    Marshal.ReleaseComObject(selection);
                }
            }
        }
        #endregion Non-Designer property

        #region Windows control stuff
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab1;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton2;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton3;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton4;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton5;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton1;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab2;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton6;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton7;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton8;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup2;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup3;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab3;
        private AddinExpress.MSO.ADXOutlookAppEvents adxOutlookEvents;
        private AddinExpress.MSO.ADXOlExplorerMainMenu adxOlExplorerMainMenu1;
        private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopup1;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton1;
        private AddinExpress.OL.ADXOlFormsManager adxOlFormsManager1;
        private AddinExpress.OL.ADXOlFormsCollectionItem adxOlFormsCollectionItem1;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2;
        private AddinExpress.MSO.ADXOlInspectorCommandBar adxOlInspectorCommandBar1;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton3;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton4;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton5;

        public AddinModule()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();

            adxRibbonButton1.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton3.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton4.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton5.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton6.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton7.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            adxRibbonButton8.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;

            adxOlFormsCollectionItem1.AlwaysShowHeader = true;
            adxOlFormsCollectionItem1.FormClassName = "TorviRel.OutlookAddin.Forms.AttachOlForm";
            adxOlFormsCollectionItem1.InspectorItemTypes = AddinExpress.OL.ADXOlInspectorItemTypes.olMail;
            adxOlFormsCollectionItem1.InspectorLayout = AddinExpress.OL.ADXOlInspectorLayout.TopSubpane;
            adxOlFormsCollectionItem1.IsHiddenStateAllowed = false;
            adxOlFormsCollectionItem1.IsMinimizedStateAllowed = true;
            adxOlFormsCollectionItem1.Splitter = AddinExpress.OL.ADXOlSplitterBehavior.Standard;
            adxRibbonButton1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(settingRibbonButton_OnClick);
            adxRibbonButton5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(settingRibbonButton_OnClick);
            adxRibbonButton8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(settingRibbonButton_OnClick);
            adxRibbonButton3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(attachAndUploadRibbonButton_OnClick);

            adxRibbonButton6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(attachAndUploadRibbonButton_OnClick);
            adxRibbonButton4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(attachFromCloudRibbonButton_OnClick);

            adxRibbonButton7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(attachFromCloudRibbonButton_OnClick);
            adxRibbonButton2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(helpRibbonButton_OnClick);

            adxCommandBarButton1.Click += new AddinExpress.MSO.ADXClick_EventHandler(settingCommandBarButton_Click);
            adxCommandBarButton2.Click += new AddinExpress.MSO.ADXClick_EventHandler(helpCommandBarButton_Click);
            adxCommandBarButton3.Click += new AddinExpress.MSO.ADXClick_EventHandler(attachAndUploadCommandBarButton_Click);
            adxCommandBarButton4.Click += new AddinExpress.MSO.ADXClick_EventHandler(attachFromCloudCommandBarButton_Click);
            adxCommandBarButton5.Click += new AddinExpress.MSO.ADXClick_EventHandler(settingCommandBarButton_Click);

            string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine(this.AddinName, "trace.log"));
            var listener = new AddinTraceListener(logPath);
#if TRACE
            Trace.Listeners.Add(listener);
            Trace.AutoFlush = true;
#endif
        }

        private void attachFromCloudCommandBarButton_Click(object sender)
        {
            object item = GetOutlookItem();
            Microsoft.Office.Interop.Outlook.Attachments attachments = null;
            Microsoft.Office.Interop.Outlook.Inspector inspector = null;
            try
            {
                this.CheckAccountSettings();
                var browser = new FileBrowserForm();
                this.SetWindowStartPosition(browser);
                if (browser.ShowDialog() == DialogResult.OK)
                {
                    // FileNames makes new items on every read, so the options are set on one list.
                    List<object> fileNames = browser.FileNames;
                    if (item is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem mailItem = (Microsoft.Office.Interop.Outlook.MailItem)item;
                        mailItem.Display();
                        attachments = mailItem.Attachments;
                        inspector = mailItem.GetInspector;
                    }

                    if (fileNames.Count > 0
                        && Settings.Default.IsAskBeforeAttach)
                    {
                        var dialog = new AttachDialog();
                        this.SetWindowStartPosition(dialog);
                        var result = dialog.ShowDialog();
                        if (result != DialogResult.OK)
                        {
                            fileNames.Clear();
                        }
                        else
                        {
                            foreach (object entry in fileNames)
                            {
                                MetaAttachment attachment = (MetaAttachment)entry;
                                dialog.SetMetaAttachment(ref attachment);
                            }
                        }
                    }

                    if (fileNames.Count > 0)
                    {
                        CurrentInstance.adxOlFormsCollectionItem1.ApplyTo(inspector);
                        AttachOlForm form = (AttachOlForm)CurrentInstance.adxOlFormsCollectionItem1.GetForm(inspector);


                        form.Attach(fileNames);
                    }
                }
            }
            catch (NotSupportedException ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (inspector != null)
                {
                    Marshal.ReleaseComObject(inspector);
                }

                if (attachments != null)
                {
                    Marshal.ReleaseComObject(attachments);
                }

                if (item != null)
                {
                    Marshal.ReleaseComObject(item);
                }
            }
        }

        private void attachAndUploadCommandBarButton_Click(object sender)
        {
            object item = this.GetOutlookItem();

            Microsoft.Office.Interop.Outlook.Attachments attachments = null;
            Microsoft.Office.Interop.Outlook.Inspector inspector = null;
            try
            {
                this.CheckAccountSettings();
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Multiselect = true;
                fileDialog.Title = string.Format("{0} - {1}", TextResource.InsertFileDialogTitle, CurrentInstance.AddinName);
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (item is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        MailItem mailItem = (MailItem)item;
                        mailItem.Display();
                        attachments = mailItem.Attachments;
                        inspector = mailItem.GetInspector;
                    }

                    var attachmentList = new List<object>();
                    var attachmentAddedFailList = new List<object>();

                    foreach (string fileName in fileDialog.FileNames)
                    {
                        FileInfo file = new FileInfo(fileName);
                        long threshold = Settings.Default.AttachmentThreshold * 1024L * 1024L;
                        if (!Settings.Default.IsAlwaysAttach
                            && file.Length < threshold)
                        {
                            try
                            {
                                attachments.Add(fileName,
                                    Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue,
                                    Type.Missing,
                                    Type.Missing);
                                continue;
                            }
                            catch (System.Runtime.InteropServices.COMException)
                            {
                                // Check attachment limit in exchange
                                var localAddAttachment = new MetaAttachment(fileName);
                                attachmentAddedFailList.Add(localAddAttachment);
                                continue;
                            }
                        }

                        var uploadAttach = new MetaAttachment(fileName);
                        attachmentList.Add(uploadAttach);
                    }

                    if (attachmentAddedFailList.Count > 0)
                    {
                        attachmentList.AddRange(attachmentAddedFailList);
                    }

                    if (attachmentList.Count > 0
                        && Settings.Default.IsAskBeforeAttach)
                    {
                        var dialog = new AttachDialog();
                        this.SetWindowStartPosition(dialog);
                        var result = dialog.ShowDialog();
                        if (result != DialogResult.OK)
                        {
                            attachmentList.Clear();
                        }
                        else
                        {
                            foreach (object entry in attachmentList)
                            {
                                MetaAttachment attach = (MetaAttachment)entry;
                                dialog.SetMetaAttachment(ref attach);
                            }
                        }
                    }

                    if (attachmentList.Count > 0)
                    {
                        CurrentInstance.adxOlFormsCollectionItem1.ApplyTo(inspector);
                        AttachOlForm form = (AttachOlForm)CurrentInstance.adxOlFormsCollectionItem1.GetForm(inspector);
                        form.Attach(attachmentList);
                    }
                }
            }
            catch (NotSupportedException ex)
            {
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                MessageBox.Show(ex.Message, this.AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (inspector != null)
                {
                    Marshal.ReleaseComObject(inspector);
                }

                if (attachments != null)
                {
                    Marshal.ReleaseComObject(attachments);
                }

                if (item != null)
                {
                    Marshal.ReleaseComObject(item);
                }
            }
        }

        private void helpCommandBarButton_Click(object sender)
        {
            try
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string indexPath = Path.Combine(dir, @"Responsive_HTML5\index.htm");
                string helpZipPath = Path.Combine(dir, "help_TC.zip");
                if (!File.Exists(indexPath) && File.Exists(helpZipPath))
                {
                    var shell = new Shell();
                    Shell32.Folder destFolder = shell.NameSpace(dir);
                    Shell32.Folder srcFolder = shell.NameSpace(helpZipPath);
                    foreach (FolderItem files in srcFolder.Items())
                    {
                        destFolder.CopyHere(files, 16);
                    }
                }

                System.Diagnostics.Process.Start(indexPath);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AddinName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void settingCommandBarButton_Click(object sender)
        {
            Form form = new SettingForm();
            this.SetWindowStartPosition(form);
            form.ShowDialog();
        }

        private void helpRibbonButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.helpCommandBarButton_Click(sender);
        }

        private void attachFromCloudRibbonButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.attachFromCloudCommandBarButton_Click(sender);
        }

        private void attachAndUploadRibbonButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.attachAndUploadCommandBarButton_Click(sender);
        }

        private void settingRibbonButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.settingCommandBarButton_Click(sender);
        }
        #endregion Windows control stuff

        #region Add-in Express automatic code
        // Required by designer
        private System.ComponentModel.IContainer components;

        // Required by designer
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        [ComRegisterFunction()]
        public static void AddinRegister(System.Type t)
        {
            AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(System.Type t)
        {
            AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
        }

        // Required by Add-in Express - do not modify
        // the methods within this region

        public override void UninstallControls()
        {
            base.UninstallControls();
        }
        #endregion

        #region Add-in Express images
        //  Add-in Express Word/Excel/Outlook/PowerPoint Images
        #endregion

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                CultureInfo culture = this.GetUICulture();
                ComponentResourceManager rm = new ComponentResourceManager(typeof(AddinModule));
                rm.ApplyResources(this.adxRibbonButton1, "adxRibbonButton1", culture);
                rm.ApplyResources(this.adxRibbonButton2, "adxRibbonButton2", culture);
                rm.ApplyResources(this.adxRibbonButton3, "adxRibbonButton3", culture);
                rm.ApplyResources(this.adxRibbonButton4, "adxRibbonButton4", culture);
                this.adxRibbonButton5.Caption = this.adxRibbonButton1.Caption;
                this.adxRibbonButton6.Caption = this.adxRibbonButton3.Caption;
                this.adxRibbonButton7.Caption = this.adxRibbonButton4.Caption;
                this.adxRibbonButton8.Caption = this.adxRibbonButton1.Caption;

                rm.ApplyResources(this.adxRibbonGroup1, "adxRibbonGroup1", culture);
                this.adxRibbonGroup2.Caption = this.adxRibbonGroup1.Caption;
                this.adxRibbonGroup3.Caption = this.adxRibbonGroup1.Caption;

                this.adxCommandBarPopup1.Caption = this.adxRibbonGroup1.Caption;

                ImageList ribbonImages = new ImageList();
                ribbonImages.ImageSize = new Size(64, 64);
                ribbonImages.ColorDepth = ColorDepth.Depth32Bit;
                ribbonImages.Images.Add(TorviRel.LibCommon.ImageResource.help_64x64);
                ribbonImages.Images.Add(TorviRel.LibCommon.ImageResource.setting_64x64);
                ribbonImages.Images.Add(ImageResource.attachment_64x64);
                ribbonImages.Images.Add(ImageResource.cloud_64x64);

                adxRibbonButton1.ImageList = ribbonImages;
                adxRibbonButton1.Image = 1;
                adxRibbonButton2.ImageList = ribbonImages;
                adxRibbonButton2.Image = 0;
                adxRibbonButton3.ImageList = ribbonImages;
                adxRibbonButton3.Image = 2;
                adxRibbonButton4.ImageList = ribbonImages;
                adxRibbonButton4.Image = 3;
                adxRibbonButton5.ImageList = ribbonImages;
                adxRibbonButton5.Image = 1;
                adxRibbonButton6.ImageList = ribbonImages;
                adxRibbonButton6.Image = 2;
                adxRibbonButton7.ImageList = ribbonImages;
                adxRibbonButton7.Image = 3;
                adxRibbonButton8.ImageList = ribbonImages;
                adxRibbonButton8.Image = 1;

                this.adxCommandBarButton1.Caption = this.adxRibbonButton1.Caption;
                this.adxCommandBarButton2.Caption = this.adxRibbonButton2.Caption;
                this.adxCommandBarButton3.Caption = this.adxRibbonButton3.Caption;
                this.adxCommandBarButton4.Caption = this.adxRibbonButton4.Caption;
                this.adxCommandBarButton5.Caption = this.adxRibbonButton1.Caption;

                ImageList commandBarIcons = new ImageList();
                commandBarIcons.ImageSize = new Size(16, 16);
                commandBarIcons.ColorDepth = ColorDepth.Depth32Bit;
                commandBarIcons.Images.Add(TorviRel.LibCommon.ImageResource.help_16x16);
                commandBarIcons.Images.Add(TorviRel.LibCommon.ImageResource.setting_16x16);
                commandBarIcons.Images.Add(ImageResource.attachment_16x16);
                commandBarIcons.Images.Add(ImageResource.cloud_16x16);

                adxCommandBarButton1.ImageList = commandBarIcons;
                adxCommandBarButton1.Image = 1;
                adxCommandBarButton1.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                adxCommandBarButton2.ImageList = commandBarIcons;
                adxCommandBarButton2.Image = 0;
                adxCommandBarButton2.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                adxCommandBarButton3.ImageList = commandBarIcons;
                adxCommandBarButton3.Image = 2;
                adxCommandBarButton3.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                adxCommandBarButton4.ImageList = commandBarIcons;
                adxCommandBarButton4.Image = 3;
                adxCommandBarButton4.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                adxCommandBarButton5.ImageList = commandBarIcons;
                adxCommandBarButton5.Image = 1;
                adxCommandBarButton5.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;

                Version ver = new Version(OutlookApp.Version);

                // Outlook 2007
                if (ver.Major == 12)
                {
                    adxOlExplorerMainMenu1.UseForRibbon = true;
                }
                else
                {
                    adxOlExplorerMainMenu1.UseForRibbon = false;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void adxOutlookEvents_NewExplorer(object sender, object explorer)
        {
            var setting = Settings.Default;
            if (setting.IsWelcome)
            {
                IntPtr hWnd = this.GetOutlookWindowHandle(explorer);
                Thread thread = new Thread(ShowWelcomeWindow);
                thread.Start(hWnd);
            }
        }

        private void ShowWelcomeWindow(object hWnd)
        {
            IntPtr windowHandle = (IntPtr)hWnd;

            bool isWindowVisible = Util.IsWindowVisible(windowHandle);
            while (!isWindowVisible)
            {
                isWindowVisible = Util.IsWindowVisible(windowHandle);
            }

            Thread.Sleep(1000);

            this.SendMessage(WELCOME_MESSAGE, IntPtr.Zero, IntPtr.Zero);
        }

        private void AddinModule_OnSendMessage(object sender, AddinExpress.MSO.ADXSendMessageEventArgs e)
        {
            if (e.Message == WELCOME_MESSAGE)
            {
                Form form = new WelcomeForm();
                this.SetWindowStartPosition(form);
                form.ShowDialog();
            }
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            outlookItemEvents1 = new OutlookItemEventsClass1(this);

            outlookItemsEvents1 = new OutlookItemsEventsClass1(this);
        }

        private void adxOutlookEvents_ExplorerActivate(object sender, object explorer)
        {
            this.ConnectToSelectedItem(explorer);
        }

        private void adxOutlookEvents_ExplorerSelectionChange(object sender, object explorer)
        {
            this.ConnectToSelectedItem(explorer);
        }

        private void adxOutlookEvents_ExplorerClose(object sender, object explorer)
        {
            int explorersCount = 0;
            Microsoft.Office.Interop.Outlook._Explorers explorers = null;
            try
            {
                explorers = this.OutlookApp.Explorers;
                explorersCount = explorers.Count;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (explorers != null)
                {
                    Marshal.ReleaseComObject(explorers);
                }
            }

            if (explorersCount == 0)
            {
                this.canConnect = false;
            }
        }

        private void adxOutlookEvents_InspectorActivate(object sender, object inspector, string folderName)
        {
            if (this.canConnect)
            {
                var oInspector = (Microsoft.Office.Interop.Outlook._Inspector)inspector;
                object currentItem = oInspector.CurrentItem;

                if (currentItem is MailItem)
                {
                    outlookItemEvents1.ConnectTo(currentItem, true);
                }
            }
        }

        private void adxOutlookEvents_InspectorClose(object sender, object inspector, string folderName)
        {
            if (outlookItemEvents1 != null)
            {
                outlookItemEvents1.RemoveConnection();
            }

            var oInspector = (Microsoft.Office.Interop.Outlook._Inspector)inspector;
            object currentItem = oInspector.CurrentItem;
            if (currentItem != null)
            {
                Marshal.ReleaseComObject(currentItem);
            }
        }

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            if (outlookItemEvents1 != null)
            {
                outlookItemEvents1.RemoveConnection();
                outlookItemEvents1.Dispose();
            }

            if (outlookItemsEvents1 != null)
            {
                outlookItemsEvents1.RemoveConnection();
                outlookItemsEvents1.Dispose();
            }
        }

        private void adxOutlookEvents_ItemSend(object sender, AddinExpress.MSO.ADXOlItemSendEventArgs e)
        {
            if (outlookItemEvents1 != null)
            {
                outlookItemEvents1.RemoveConnection();
            }
        }

        private void adxOutlookEvents_ExplorerFolderSwitch(object sender, object explorer)
        {
            Microsoft.Office.Interop.Outlook.Explorer oExplorer = (Microsoft.Office.Interop.Outlook.Explorer)explorer;
            if (outlookItemsEvents1 != null)
            {
                outlookItemsEvents1.RemoveConnection();
            }

            Microsoft.Office.Interop.Outlook.MAPIFolder folder = null;
            try
            {
                folder = oExplorer.CurrentFolder;
                if (folder.DefaultItemType == OlItemType.olMailItem)
                {
                    outlookItemsEvents1.ConnectTo(folder, true);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                }
            }
        }

        private void AddinModule_OnUnregister(object sender, EventArgs e)
        {
            string dir = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
            string userConfigPath = Path.Combine(dir, "UserConfigPath");
            if (File.Exists(userConfigPath))
            {
                string path = null;
                using (StreamReader reader = new StreamReader(userConfigPath))
                {
                    path = reader.ReadLine();
                }

                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }

            string helpDir = Path.Combine(dir, @"Responsive_HTML5");
            if (Directory.Exists(helpDir))
            {
                Directory.Delete(helpDir, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTab2 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTab3 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup3 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButton6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxOutlookEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            this.adxOlFormsManager1 = new AddinExpress.OL.ADXOlFormsManager(this.components);
            this.adxOlFormsCollectionItem1 = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.adxOlExplorerMainMenu1 = new AddinExpress.MSO.ADXOlExplorerMainMenu(this.components);
            this.adxCommandBarPopup1 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarButton1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxOlInspectorCommandBar1 = new AddinExpress.MSO.ADXOlInspectorCommandBar(this.components);
            this.adxCommandBarButton3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            // 
            // adxRibbonTab1
            // 
            resources.ApplyResources(this.adxRibbonTab1, "adxRibbonTab1");
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Id = "adxRibbonTab_81ea9d93fbd3410eaa4b3e74cf90c735";
            this.adxRibbonTab1.IdMso = "TabMail";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonGroup1
            // 
            resources.ApplyResources(this.adxRibbonGroup1, "adxRibbonGroup1");
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton1);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton2);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_c22701abac9f42a5b33361f5a9cbca4e";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton1
            // 
            resources.ApplyResources(this.adxRibbonButton1, "adxRibbonButton1");
            this.adxRibbonButton1.Id = "adxRibbonButton_c28a76afd86e4404922762b77bb981df";
            this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton2
            // 
            resources.ApplyResources(this.adxRibbonButton2, "adxRibbonButton2");
            this.adxRibbonButton2.Id = "adxRibbonButton_5de151243b424c129359911f5dd0b055";
            this.adxRibbonButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonTab2
            // 
            resources.ApplyResources(this.adxRibbonTab2, "adxRibbonTab2");
            this.adxRibbonTab2.Controls.Add(this.adxRibbonGroup2);
            this.adxRibbonTab2.Id = "adxRibbonTab_861c7e7b394f4a708f4b608ba52d047a";
            this.adxRibbonTab2.IdMso = "TabNewMailMessage";
            this.adxRibbonTab2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRibbonGroup2
            // 
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton3);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton4);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton5);
            this.adxRibbonGroup2.Id = "adxRibbonGroup_1d5196adb09c47b1b0e709ac9d13ebe7";
            this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRibbonButton3
            // 
            resources.ApplyResources(this.adxRibbonButton3, "adxRibbonButton3");
            this.adxRibbonButton3.Id = "adxRibbonButton_d727812b5c754f1aab9f91f71f8f09a8";
            this.adxRibbonButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRibbonButton4
            // 
            resources.ApplyResources(this.adxRibbonButton4, "adxRibbonButton4");
            this.adxRibbonButton4.Id = "adxRibbonButton_4b291e602ea4446caea8952191e063e4";
            this.adxRibbonButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRibbonButton5
            // 
            this.adxRibbonButton5.Id = "adxRibbonButton_0133db5743cd49a1925f56947ba14c31";
            this.adxRibbonButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRibbonTab3
            // 
            resources.ApplyResources(this.adxRibbonTab3, "adxRibbonTab3");
            this.adxRibbonTab3.Context = "Outlook.TabComposeTools";
            this.adxRibbonTab3.Controls.Add(this.adxRibbonGroup3);
            this.adxRibbonTab3.Id = "adxRibbonTab_6decd20273df44f398317c26d6cf415a";
            this.adxRibbonTab3.IdMso = "TabMessage";
            this.adxRibbonTab3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonGroup3
            // 
            this.adxRibbonGroup3.Controls.Add(this.adxRibbonButton6);
            this.adxRibbonGroup3.Controls.Add(this.adxRibbonButton7);
            this.adxRibbonGroup3.Controls.Add(this.adxRibbonButton8);
            this.adxRibbonGroup3.Id = "adxRibbonGroup_2962d81d25d5499ab17b28786d99c6a7";
            this.adxRibbonGroup3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton6
            // 
            this.adxRibbonButton6.Id = "adxRibbonButton_af223d2f18954b06b8457887ca394c22";
            this.adxRibbonButton6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton7
            // 
            this.adxRibbonButton7.Id = "adxRibbonButton_f045f229bce74c05863ecb06a7f50fa1";
            this.adxRibbonButton7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton8
            // 
            this.adxRibbonButton8.Id = "adxRibbonButton_6cd1d7c2632644d9bbcc4a80570b8da5";
            this.adxRibbonButton8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxOutlookEvents
            // 
            this.adxOutlookEvents.ExplorerClose += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookEvents_ExplorerClose);
            this.adxOutlookEvents.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookEvents_ExplorerActivate);
            this.adxOutlookEvents.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookEvents_ExplorerSelectionChange);
            this.adxOutlookEvents.ItemSend += new AddinExpress.MSO.ADXOlItemSend_EventHandler(this.adxOutlookEvents_ItemSend);
            this.adxOutlookEvents.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookEvents_InspectorActivate);
            this.adxOutlookEvents.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookEvents_InspectorClose);
            this.adxOutlookEvents.NewExplorer += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookEvents_NewExplorer);
            this.adxOutlookEvents.ExplorerFolderSwitch += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookEvents_ExplorerFolderSwitch);
            // 
            // adxOlFormsManager1
            // 
            this.adxOlFormsManager1.Items.Add(this.adxOlFormsCollectionItem1);
            this.adxOlFormsManager1.SetOwner(this);
            // 
            // adxOlFormsCollectionItem1
            // 
            this.adxOlFormsCollectionItem1.UseOfficeThemeForBackground = true;
            // 
            // adxOlExplorerMainMenu1
            // 
            resources.ApplyResources(this.adxOlExplorerMainMenu1, "adxOlExplorerMainMenu1");
            this.adxOlExplorerMainMenu1.CommandBarTag = "3bf2ca7d-5097-45d4-8e1c-880985f80be9";
            this.adxOlExplorerMainMenu1.Controls.Add(this.adxCommandBarPopup1);
            this.adxOlExplorerMainMenu1.Temporary = true;
            this.adxOlExplorerMainMenu1.UpdateCounter = 2;
            this.adxOlExplorerMainMenu1.UseForRibbon = true;
            // 
            // adxCommandBarPopup1
            // 
            resources.ApplyResources(this.adxCommandBarPopup1, "adxCommandBarPopup1");
            this.adxCommandBarPopup1.Controls.Add(this.adxCommandBarButton1);
            this.adxCommandBarPopup1.Controls.Add(this.adxCommandBarButton2);
            this.adxCommandBarPopup1.ControlTag = "dba3926f-998c-409d-bae1-2d28dff4c209";
            this.adxCommandBarPopup1.Temporary = true;
            // 
            // adxCommandBarButton1
            // 
            resources.ApplyResources(this.adxCommandBarButton1, "adxCommandBarButton1");
            this.adxCommandBarButton1.ControlTag = "f6148c75-2b58-457c-99f0-b5ac97cf798b";
            this.adxCommandBarButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton1.Temporary = true;
            // 
            // adxCommandBarButton2
            // 
            resources.ApplyResources(this.adxCommandBarButton2, "adxCommandBarButton2");
            this.adxCommandBarButton2.ControlTag = "817eccae-a9a1-470f-8907-5068a29d685c";
            this.adxCommandBarButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2.Temporary = true;
            // 
            // adxOlInspectorCommandBar1
            // 
            resources.ApplyResources(this.adxOlInspectorCommandBar1, "adxOlInspectorCommandBar1");
            this.adxOlInspectorCommandBar1.CommandBarTag = "03dca48a-a645-419e-8954-36a9c4252ec3";
            this.adxOlInspectorCommandBar1.Controls.Add(this.adxCommandBarButton3);
            this.adxOlInspectorCommandBar1.Controls.Add(this.adxCommandBarButton4);
            this.adxOlInspectorCommandBar1.Controls.Add(this.adxCommandBarButton5);
            this.adxOlInspectorCommandBar1.Temporary = true;
            this.adxOlInspectorCommandBar1.UpdateCounter = 3;
            // 
            // adxCommandBarButton3
            // 
            resources.ApplyResources(this.adxCommandBarButton3, "adxCommandBarButton3");
            this.adxCommandBarButton3.ControlTag = "449b07cb-fa81-4dfb-b1f5-2db4c9bef116";
            this.adxCommandBarButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton3.Temporary = true;
            // 
            // adxCommandBarButton4
            // 
            resources.ApplyResources(this.adxCommandBarButton4, "adxCommandBarButton4");
            this.adxCommandBarButton4.ControlTag = "26bac29d-cadb-4513-912c-0aca8d47a3cb";
            this.adxCommandBarButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton4.Temporary = true;
            // 
            // adxCommandBarButton5
            // 
            resources.ApplyResources(this.adxCommandBarButton5, "adxCommandBarButton5");
            this.adxCommandBarButton5.ControlTag = "1b86854d-f227-4fd0-971d-ccb1dad4bbe6";
            this.adxCommandBarButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton5.Temporary = true;
            // 
            // AddinModule
            // 
            resources.ApplyResources(this, "$this");
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnUnregister += new System.EventHandler(this.AddinModule_OnUnregister);
        }
    }
}
