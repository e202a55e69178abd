// Stand-in for the Microsoft Office object model (Microsoft.Office.Core and the Word, Excel and
// PowerPoint interop), not part of the product: plain objects with only the members the add-ins
// call. A document keeps its text; saving writes that text to its file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AddinExpress.MSO;

namespace Microsoft.Office.Core
{
    public enum MsoAppLanguageID { msoLanguageIDInstall = 1, msoLanguageIDUI = 2 }
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoTriStateMixed = -2 }

    public class LanguageSettings
    {
        /// <summary>
        /// Ignores which setting is asked for and returns the current UI culture's LCID, unlike
        /// Office, which gives either the install language or the UI language depending on the
        /// argument.
        /// </summary>
        public int get_LanguageID(MsoAppLanguageID id)
        {
            return CultureInfo.CurrentUICulture.LCID;
        }
    }
}

namespace OfficeHost
{
    /// <summary>What Word, Excel and PowerPoint documents share in the stand-in.</summary>
    public abstract class HostDocument
    {
        private string path;

        protected HostDocument(HostApplication app, string name, string path)
        {
            App = app;
            this.path = path;
            Name = path == null ? name : System.IO.Path.GetFileName(path);
            Text = path == null ? string.Empty : File.ReadAllText(path);
        }

        public HostApplication App { get; private set; }
        public string Name { get; private set; }
        public string FullName { get { return path ?? Name; } }
        public string Text { get; set; }

        /// <summary>Writes the text to the file, which then names the document.</summary>
        public void WriteTo(string newPath)
        {
            File.WriteAllText(newPath, Text);
            path = newPath;
            Name = System.IO.Path.GetFileName(newPath);
            App.OnDocumentChanged();
        }

        public void Write()
        {
            WriteTo(path ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Name + DefaultExtension));
        }

        public abstract string DefaultExtension { get; }

        /// <summary>The host's own Save (its Save button): the application's save events around the write.</summary>
        public abstract void HostSave();
    }

    /// <summary>What the three applications share in the stand-in.</summary>
    public abstract class HostApplication
    {
        private readonly List<HostDocument> documents = new List<HostDocument>();
        private int count;

        public ADXAddinModule Module { get; set; }
        public HostDocument Active { get; private set; }
        public event Action DocumentChanged;
        public Microsoft.Office.Core.LanguageSettings LanguageSettings { get { return new Microsoft.Office.Core.LanguageSettings(); } }

        protected abstract string NewName { get; }
        protected abstract HostDocument Create(string name, string path);

        public HostDocument AddNew()
        {
            return Activate(Create(NewName + (++count), null));
        }

        public HostDocument OpenFile(string path)
        {
            return Activate(Create(null, path));
        }

        private HostDocument Activate(HostDocument document)
        {
            documents.Add(document);
            Active = document;
            OnDocumentChanged();
            return document;
        }

        public void OnDocumentChanged()
        {
            if (DocumentChanged != null) DocumentChanged();
        }

        protected IEnumerable<T> Components<T>()
        {
            foreach (var component in Module.GetContainer().Components)
            {
                if (component is T) yield return (T)component;
            }
        }
    }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatXMLDocument = 12 }

    public class Window
    {
        private readonly Document document;
        public Window(Document document) { this.document = document; }
        public string Caption { get { return document.Name; } }
    }

    public class Documents
    {
        private readonly _Application app;
        public Documents(_Application app) { this.app = app; }

        /// <summary>
        /// Opens by FileName alone and ignores every other argument, such as ReadOnly, the
        /// passwords and Visible, all of which Word honours.
        /// </summary>
        public Document Open(object FileName, object ConfirmConversions, object ReadOnly, object AddToRecentFiles, object PasswordDocument,
            object PasswordTemplate, object Revert, object WritePasswordDocument, object WritePasswordTemplate, object Format,
            object Encoding, object Visible, object OpenAndRepair, object DocumentDirection, object NoEncodingDialog)
        {
            return (Document)app.OpenFile((string)FileName);
        }
    }

    public class _Application : OfficeHost.HostApplication
    {
        private bool inBeforeSave;

        public _Application Application { get { return this; } }
        public Document ActiveDocument { get { return (Document)Active; } }
        public Window ActiveWindow { get { return new Window(ActiveDocument); } }
        public Documents Documents { get { return new Documents(this); } }
        protected override string NewName { get { return "Document"; } }
        protected override OfficeHost.HostDocument Create(string name, string path) { return new Document(this, name, path); }

        /// <summary>Word raises DocumentBeforeSave, except for a save made inside that event.</summary>
        internal bool BeforeSave(Document document)
        {
            if (inBeforeSave) return true;
            var e = new ADXHostBeforeSaveEventArgs(document);
            inBeforeSave = true;
            try
            {
                foreach (var events in Components<ADXWordAppEvents>()) events.RaiseDocumentBeforeSave(e);
            }
            finally
            {
                inBeforeSave = false;
            }
            return !e.Cancel;
        }
    }

    public class Document : OfficeHost.HostDocument
    {
        public Document(_Application app, string name, string path) : base(app, name, path)
        {
            SaveFormat = path != null && path.EndsWith(".doc") ? (int)WdSaveFormat.wdFormatDocument : (int)WdSaveFormat.wdFormatXMLDocument;
        }

        public int SaveFormat { get; private set; }
        public override string DefaultExtension { get { return SaveFormat == (int)WdSaveFormat.wdFormatDocument ? ".doc" : ".docx"; } }

        /// <summary>
        /// Writes the document's plain text whatever FileFormat names, unlike Word, which writes
        /// the file in that format.
        /// </summary>
        public void SaveAs(object FileName, object FileFormat)
        {
            SaveFormat = Convert.ToInt32(FileFormat);
            WriteTo((string)FileName);
        }

        public void Save()
        {
            HostSave();
        }

        public override void HostSave()
        {
            if (((_Application)App).BeforeSave(this)) Write();
        }
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat { xlExcel8 = 56, xlOpenXMLWorkbook = 51 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

    public class Workbooks
    {
        private readonly _Application app;
        public Workbooks(_Application app) { this.app = app; }

        /// <summary>
        /// Only Filename is used; the other arguments, such as ReadOnly and Password, are ignored
        /// here but honoured by Excel.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            return (Workbook)app.OpenFile(Filename);
        }
    }

    public class _Application : OfficeHost.HostApplication
    {
        public _Application Application { get { return this; } }
        public Workbook ActiveWorkbook { get { return (Workbook)Active; } }
        public Workbooks Workbooks { get { return new Workbooks(this); } }
        protected override string NewName { get { return "Book"; } }
        protected override OfficeHost.HostDocument Create(string name, string path) { return new Workbook(this, name, path); }

        /// <summary>Excel raises WorkbookBeforeSave for every save, one made inside that event too.</summary>
        internal bool BeforeSave(Workbook workbook)
        {
            var e = new ADXHostBeforeSaveEventArgs(workbook);
            foreach (var events in Components<ADXExcelAppEvents>()) events.RaiseWorkbookBeforeSave(e);
            return !e.Cancel;
        }
    }

    public class Workbook : OfficeHost.HostDocument
    {
        public Workbook(_Application app, string name, string path) : base(app, name, path)
        {
            FileFormat = path != null && path.EndsWith(".xls") ? XlFileFormat.xlExcel8 : XlFileFormat.xlOpenXMLWorkbook;
        }

        public XlFileFormat FileFormat { get; private set; }
        public override string DefaultExtension { get { return FileFormat == XlFileFormat.xlExcel8 ? ".xls" : ".xlsx"; } }

        /// <summary>
        /// Writes plain text whatever FileFormat says and ignores the passwords,
        /// ReadOnlyRecommended, CreateBackup and AccessMode, unlike Excel, which saves in that
        /// format with those options.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode)
        {
            this.FileFormat = (XlFileFormat)FileFormat;
            WriteTo((string)Filename);
        }

        public void Save()
        {
            HostSave();
        }

        public override void HostSave()
        {
            if (((_Application)App).BeforeSave(this)) Write();
        }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType { ppSaveAsPresentation = 1, ppSaveAsOpenXMLPresentation = 24 }

    public class Presentations
    {
        private readonly _Application app;
        public Presentations(_Application app) { this.app = app; }

        /// <summary>
        /// Ignores ReadOnly, Untitled and WithWindow, which PowerPoint honours; the file always
        /// opens as the active document.
        /// </summary>
        public Presentation Open(string FileName, Microsoft.Office.Core.MsoTriState ReadOnly, Microsoft.Office.Core.MsoTriState Untitled,
            Microsoft.Office.Core.MsoTriState WithWindow)
        {
            return (Presentation)app.OpenFile(FileName);
        }
    }

    public class _Application : OfficeHost.HostApplication
    {
        /// <summary>
        /// A fixed version in this stub; PowerPoint reports the version that is installed.
        /// </summary>
        public string Version { get { return "16.0"; } }
        public Presentation ActivePresentation { get { return (Presentation)Active; } }
        public Presentations Presentations { get { return new Presentations(this); } }
        protected override string NewName { get { return "Presentation"; } }
        protected override OfficeHost.HostDocument Create(string name, string path) { return new Presentation(this, name, path); }

        /// <summary>PowerPoint raises PresentationBeforeSave, saves, then raises PresentationSave.</summary>
        internal void Save(Presentation presentation)
        {
            var e = new ADXHostBeforeActionEventArgs(presentation);
            foreach (var events in Components<ADXPowerPointAppEvents>()) events.RaisePresentationBeforeSave(e);
            if (e.Cancel) return;
            presentation.Write();
            foreach (var events in Components<ADXPowerPointAppEvents>()) events.RaisePresentationSave(presentation);
        }
    }

    public class Presentation : OfficeHost.HostDocument
    {
        public Presentation(_Application app, string name, string path) : base(app, name, path) { }

        public override string DefaultExtension { get { return ".pptx"; } }

        /// <summary>
        /// FileFormat and EmbedTrueTypeFonts are ignored and the plain text is written, unlike
        /// PowerPoint, which saves in the given format.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat, Microsoft.Office.Core.MsoTriState EmbedTrueTypeFonts)
        {
            WriteTo(FileName);
        }

        public void Save()
        {
            HostSave();
        }

        public override void HostSave()
        {
            ((_Application)App).Save(this);
        }
    }
}
