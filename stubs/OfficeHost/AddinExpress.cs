// Stand-in for Add-in Express (AddinExpress.MSO), not part of the product: the add-in module, its
// ribbon and command-bar components and the host-application event components, with only the
// members the add-ins call. The host (Host.cs) raises their events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonCommand_EventHandler(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXHostBeforeSave_EventHandler(object sender, ADXHostBeforeSaveEventArgs e);
    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlItemSend_EventHandler(object sender, ADXOlItemSendEventArgs e);

    [Flags]
    public enum ADXRibbons { msrWordDocument = 1, msrExcelWorkbook = 2, msrPowerPointPresentation = 4, msrOutlookExplorer = 8, msrOutlookMailCompose = 16 }
    [Flags]
    public enum ADXOfficeHostApp { ohaWord = 1, ohaExcel = 2, ohaPowerPoint = 4, ohaOutlook = 8 }
    public enum ADXRibbonXControlSize { RibbonControlSizeRegular, RibbonControlSizeLarge }
    public enum ADXMsoButtonStyle { adxMsoButtonAutomatic, adxMsoButtonIcon, adxMsoButtonCaption, adxMsoButtonIconAndCaption }

    public interface IRibbonControl
    {
        string Id { get; }
    }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message) { Message = message; }
        public int Message { get; private set; }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ADXHostBeforeActionEventArgs : ADXCancelEventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject) { HostObject = hostObject; }
        public object HostObject { get; private set; }
    }

    public class ADXOlItemSendEventArgs : ADXCancelEventArgs
    {
        public ADXOlItemSendEventArgs(object item) { Item = item; }
        public object Item { get; private set; }
    }

    public class ADXHostBeforeSaveEventArgs : ADXHostBeforeActionEventArgs
    {
        public ADXHostBeforeSaveEventArgs(object hostObject) : base(hostObject) { }
    }

    /// <summary>A component of the module: it adds itself to the module's container.</summary>
    public class ADXComponent : Component
    {
        public ADXComponent() { }
        public ADXComponent(IContainer container) { container.Add(this); }
    }

    public class ADXAddinModule : Component
    {
        private static ADXAddinModule currentInstance;

        public ADXAddinModule()
        {
            currentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get { return currentInstance; } }

        public string AddinName { get; set; }
        public object HostApplication { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        /// <summary>Set by the host: runs an action on the host's UI thread later.</summary>
        public Action<Action> PostToHost;

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXEvents_EventHandler AddinFinalize;
        public event ADXSendMessage_EventHandler OnSendMessage;
        public event EventHandler OnUnregister;
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;

        public virtual IContainer GetContainer()
        {
            return new Container();
        }

        public virtual void UninstallControls() { }

        /// <summary>
        /// Does nothing in this stub, unlike Add-in Express, where ADXRegister registers the add-in
        /// with the Office applications it supports.
        /// </summary>
        public static void ADXRegister(Type t) { }

        /// <summary>What regasm /u does through the add-in's ComUnregisterFunction.</summary>
        public static void ADXUnregister(Type t)
        {
            var module = (ADXAddinModule)Activator.CreateInstance(t);
            OfficeHost.Host.Raise(module.OnUnregister, h => h(module, EventArgs.Empty));
            module.Dispose();
        }

        /// <summary>The handle of the explorer's window.</summary>
        public IntPtr GetOutlookWindowHandle(object explorer)
        {
            return ((Microsoft.Office.Interop.Outlook.OutlookWindow)explorer).Window.Handle;
        }

        /// <summary>
        /// Here wParam and lParam are dropped, so a handler sees only the message number. The raise
        /// of OnSendMessage is queued through PostToHost, so the event fires later on the host's
        /// thread and not inside this call.
        /// </summary>
        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            PostToHost(() => OfficeHost.Host.Raise(OnSendMessage, h => h(this, new ADXSendMessageEventArgs(message))));
        }

        public void RaiseAddinInitialize() { OfficeHost.Host.Raise(AddinInitialize, h => h(this, EventArgs.Empty)); }
        public void RaiseAddinStartupComplete() { OfficeHost.Host.Raise(AddinStartupComplete, h => h(this, EventArgs.Empty)); }
        public void RaiseAddinBeginShutdown() { OfficeHost.Host.Raise(AddinBeginShutdown, h => h(this, EventArgs.Empty)); }
        public void RaiseAddinFinalize() { OfficeHost.Host.Raise(AddinFinalize, h => h(this, EventArgs.Empty)); }
        public void RaiseRibbonBeforeCreate(string ribbonId) { OfficeHost.Host.Raise(OnRibbonBeforeCreate, h => h(this, ribbonId)); }
    }

    public class ADXRibbonControl : ADXComponent, IRibbonControl
    {
        public ADXRibbonControl(IContainer container) : base(container) { Controls = new List<object>(); }
        public string Id { get; set; }
        public string Context { get; set; }
        public string IdMso { get; set; }
        public string Caption { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public List<object> Controls { get; private set; }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { Image = -1; }
        public ADXRibbonXControlSize Size { get; set; }
        public ImageList ImageList { get; set; }
        public int Image { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;
        public void RaiseClick() { OfficeHost.Host.Raise(OnClick, h => h(this, this, false)); }
    }

    public class ADXRibbonCommand : ADXRibbonControl
    {
        public ADXRibbonCommand(IContainer container) : base(container) { }
        /// <summary>
        /// Nothing in this stub ever raises OnAction, since the class has no raise method. In
        /// Add-in Express it fires when the user triggers the built-in Office control named by
        /// IdMso.
        /// </summary>
        public event ADXRibbonCommand_EventHandler OnAction;
    }

    public class ADXCommandBar : ADXComponent
    {
        public ADXCommandBar(IContainer container) : base(container) { Controls = new List<object>(); }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public List<object> Controls { get; private set; }
        public int UpdateCounter { get; set; }
        public ADXOfficeHostApp SupportedApp { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool Temporary { get; set; }
    }

    public class ADXMainMenu : ADXCommandBar
    {
        public ADXMainMenu(IContainer container) : base(container) { }
    }

    public class ADXOlExplorerMainMenu : ADXCommandBar
    {
        public ADXOlExplorerMainMenu(IContainer container) : base(container) { }
        public bool UseForRibbon { get; set; }
    }

    public class ADXOlInspectorCommandBar : ADXCommandBar
    {
        public ADXOlInspectorCommandBar(IContainer container) : base(container) { }
    }

    public class ADXCommandBarControl : ADXComponent
    {
        public ADXCommandBarControl(IContainer container) : base(container) { }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public bool Temporary { get; set; }
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup(IContainer container) : base(container) { Controls = new List<object>(); }
        public List<object> Controls { get; private set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { Image = -1; }
        public ImageList ImageList { get; set; }
        public int Image { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public event ADXClick_EventHandler Click;
        public void RaiseClick() { OfficeHost.Host.Raise(Click, h => h(this)); }
    }

    public class ADXWordAppEvents : ADXComponent
    {
        public ADXWordAppEvents(IContainer container) : base(container) { }
        public event ADXHostBeforeSave_EventHandler DocumentBeforeSave;
        public void RaiseDocumentBeforeSave(ADXHostBeforeSaveEventArgs e) { OfficeHost.Host.Raise(DocumentBeforeSave, h => h(this, e)); }
    }

    public class ADXExcelAppEvents : ADXComponent
    {
        public ADXExcelAppEvents(IContainer container) : base(container) { }
        public event ADXHostBeforeSave_EventHandler WorkbookBeforeSave;
        public void RaiseWorkbookBeforeSave(ADXHostBeforeSaveEventArgs e) { OfficeHost.Host.Raise(WorkbookBeforeSave, h => h(this, e)); }
    }

    public class ADXPowerPointAppEvents : ADXComponent
    {
        public ADXPowerPointAppEvents(IContainer container) : base(container) { }
        public event ADXHostBeforeAction_EventHandler PresentationBeforeSave;
        public event ADXHostActiveObject_EventHandler PresentationSave;
        public void RaisePresentationBeforeSave(ADXHostBeforeActionEventArgs e) { OfficeHost.Host.Raise(PresentationBeforeSave, h => h(this, e)); }
        public void RaisePresentationSave(object presentation) { OfficeHost.Host.Raise(PresentationSave, h => h(this, presentation)); }
    }
}

namespace AddinExpress.MSO
{
    using Microsoft.Office.Interop.Outlook;

    public class ADXOutlookAppEvents : ADXComponent
    {
        public ADXOutlookAppEvents(IContainer container) : base(container) { }
        public event ADXOlExplorer_EventHandler NewExplorer;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch;
        public event ADXOlExplorer_EventHandler ExplorerClose;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlInspector_EventHandler InspectorClose;
        public event ADXOlItemSend_EventHandler ItemSend;

        public void RaiseNewExplorer(object explorer) { OfficeHost.Host.Raise(NewExplorer, h => h(this, explorer)); }
        public void RaiseExplorerActivate(object explorer) { OfficeHost.Host.Raise(ExplorerActivate, h => h(this, explorer)); }
        public void RaiseExplorerSelectionChange(object explorer) { OfficeHost.Host.Raise(ExplorerSelectionChange, h => h(this, explorer)); }
        public void RaiseExplorerFolderSwitch(object explorer) { OfficeHost.Host.Raise(ExplorerFolderSwitch, h => h(this, explorer)); }
        public void RaiseExplorerClose(object explorer) { OfficeHost.Host.Raise(ExplorerClose, h => h(this, explorer)); }
        public void RaiseInspectorActivate(object inspector, string folderName) { OfficeHost.Host.Raise(InspectorActivate, h => h(this, inspector, folderName)); }
        public void RaiseInspectorClose(object inspector, string folderName) { OfficeHost.Host.Raise(InspectorClose, h => h(this, inspector, folderName)); }
        public void RaiseItemSend(ADXOlItemSendEventArgs e) { OfficeHost.Host.Raise(ItemSend, h => h(this, e)); }
    }

    /// <summary>Events of one Outlook item, once connected to it; a subclass overrides what it handles.</summary>
    public class ADXOutlookItemEvents : IDisposable
    {
        public ADXOutlookItemEvents(ADXAddinModule module) { }
        public object ItemObj { get; private set; }

        public void ConnectTo(object item, bool eventsEnabled)
        {
            RemoveConnection();
            ItemObj = item;
            var mail = item as _MailItem;
            if (mail != null) mail.Connections.Add(this);
        }

        public void RemoveConnection()
        {
            var mail = ItemObj as _MailItem;
            if (mail != null) mail.Connections.Remove(this);
            ItemObj = null;
        }

        public virtual void ProcessSend(ADXCancelEventArgs e) { }

        public void Dispose()
        {
            RemoveConnection();
        }
    }

    /// <summary>Events of one Outlook folder's items, once connected to it.</summary>
    public class ADXOutlookItemsEvents : IDisposable
    {
        public ADXOutlookItemsEvents(ADXAddinModule module) { }

        /// <summary>
        /// ConnectTo and RemoveConnection do nothing here, so no item events of the folder ever
        /// reach a subclass. In Add-in Express, ConnectTo hooks the folder's item events, such as
        /// items being added, changed or removed.
        /// </summary>
        public void ConnectTo(object folder, bool eventsEnabled) { }

        public void RemoveConnection() { }

        public void Dispose()
        {
            RemoveConnection();
        }
    }
}
