// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook), not part of the
// product: plain objects with only the members the Outlook add-in calls. The host's Outlook
// windows (OutlookWindows.cs) show them and raise the Add-in Express events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using AddinExpress.MSO;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAttachmentType { olByValue = 1 }
    public enum OlItemType { olMailItem = 0 }

    public class _Application
    {
        public OfficeHost.OutlookHost Host { get; set; }
        public object ActiveWindow() { return Host.ActiveWindow; }
        public Inspector ActiveInspector() { return Host.ActiveWindow as Inspector; }
        public Explorer ActiveExplorer() { return Host.Explorer; }
        /// <summary>
        /// Counts at most one explorer, the host's single one while its form is open, unlike
        /// Outlook, which counts every open explorer.
        /// </summary>
        public _Explorers Explorers { get { return new _Explorers(Host.Explorer != null && !Host.Explorer.Window.IsDisposed ? 1 : 0); } }
        public Microsoft.Office.Core.LanguageSettings LanguageSettings { get { return new Microsoft.Office.Core.LanguageSettings(); } }
        /// <summary>
        /// A fixed version here; Outlook reports the version that is installed.
        /// </summary>
        public string Version { get { return "16.0.0.0"; } }

        /// <summary>
        /// Ignores ItemType and always returns a mail, where Outlook creates an item of the type
        /// asked for.
        /// </summary>
        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem(this);
        }
    }

    public class _Explorers
    {
        public _Explorers(int count) { Count = count; }
        public int Count { get; private set; }
    }

    public class MAPIFolder
    {
        public MAPIFolder(string name) { Name = name; Items = new List<MailItem>(); }
        public string Name { get; private set; }
        public OlItemType DefaultItemType { get { return OlItemType.olMailItem; } }
        public List<MailItem> Items { get; private set; }
    }

    public class Selection
    {
        private readonly List<object> items;
        public Selection(IEnumerable<object> items) { this.items = items.ToList(); }
        public int Count { get { return items.Count; } }
        public object this[object index] { get { return items[Convert.ToInt32(index) - 1]; } }
    }

    /// <summary>A window of the host: its bounds are those of its form.</summary>
    public class OutlookWindow
    {
        public System.Windows.Forms.Form Window { get; set; }
        public int Width { get { return Window.Width; } }
        public int Height { get { return Window.Height; } }
        public int Top { get { return Window.Top; } }
        public int Left { get { return Window.Left; } }
    }

    public class _Explorer : OutlookWindow
    {
        public Selection Selection { get { return new Selection(((OfficeHost.ExplorerWindow)Window).SelectedMails); } }
        public MAPIFolder CurrentFolder { get { return ((OfficeHost.ExplorerWindow)Window).Folder; } }
        /// <summary>A mail answered inside the explorer: the stand-in answers in its own window, so none.</summary>
        public MailItem ActiveInlineResponse { get { return null; } }
    }

    public class Explorer : _Explorer { }

    public class _Inspector : OutlookWindow
    {
        public object CurrentItem { get; set; }
    }

    public class Inspector : _Inspector { }

    public class _MailItem
    {
        private readonly _Application app;

        public _MailItem(_Application app)
        {
            this.app = app;
            Attachments = new Attachments();
            HTMLBody = string.Empty;
            Subject = string.Empty;
            To = string.Empty;
        }

        public string To { get; set; }
        public string Subject { get; set; }
        public string HTMLBody { get; set; }
        public Attachments Attachments { get; private set; }

        /// <summary>The item-events objects connected to this mail (ADXOutlookItemEvents.ConnectTo).</summary>
        public List<ADXOutlookItemEvents> Connections = new List<ADXOutlookItemEvents>();

        public Inspector GetInspector { get { return app.Host.InspectorOf(this); } }

        public void Display()
        {
            app.Host.Display(this);
        }

        public void Send()
        {
            app.Host.Send(this);
        }
    }

    public class MailItem : _MailItem
    {
        public MailItem(_Application app) : base(app) { }
    }

    /// <summary>
    /// A zero-based list in this stub, whereas Outlook's Attachments collection is indexed from 1.
    /// </summary>
    public class Attachments : List<Attachment>
    {
        /// <summary>
        /// Reads the whole file from Source at once and ignores Type, Position and DisplayName,
        /// which Outlook applies, so the name shown is always the file's own name.
        /// </summary>
        public Attachment Add(object Source, object Type, object Position, object DisplayName)
        {
            var attachment = new Attachment(Path.GetFileName((string)Source), File.ReadAllBytes((string)Source));
            Add(attachment);
            return attachment;
        }
    }

    public class Attachment
    {
        public Attachment(string fileName, byte[] content) { FileName = fileName; Content = content; }
        public string FileName { get; private set; }
        public byte[] Content { get; private set; }
        /// <summary>The attachment's data, read as a stream (what Util.GetAttachContent reads).</summary>
        public object MAPIOBJECT { get { return new OfficeHost.ByteStream(Content); } }
    }
}

namespace OfficeHost
{
    /// <summary>An IStream over bytes, with the members a reader calls.</summary>
    public class ByteStream : IStream
    {
        private readonly byte[] data;
        private long position;

        public ByteStream(byte[] data) { this.data = data; }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int count = (int)Math.Max(0, Math.Min(cb, data.Length - position));
            Array.Copy(data, position, pv, 0, count);
            position += count;
            if (pcbRead != IntPtr.Zero) System.Runtime.InteropServices.Marshal.WriteInt32(pcbRead, count);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            position = (dwOrigin == 0 ? 0 : dwOrigin == 1 ? position : data.Length) + dlibMove;
            if (plibNewPosition != IntPtr.Zero) System.Runtime.InteropServices.Marshal.WriteInt64(plibNewPosition, position);
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG { cbSize = data.Length, type = 2 };
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void SetSize(long libNewSize) { throw new NotSupportedException(); }
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void Commit(int grfCommitFlags) { throw new NotSupportedException(); }
        public void Revert() { throw new NotSupportedException(); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
    }
}
