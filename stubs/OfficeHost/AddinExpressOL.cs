// Stand-in for Add-in Express's Outlook forms (AddinExpress.OL), not part of the product: a form
// bound to an inspector, shown above the inspector's window by the forms manager's items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.OL
{
    public enum ADXOlInspectorItemTypes { olMail = 1 }
    public enum ADXOlInspectorLayout { TopSubpane }
    public enum ADXOlSplitterBehavior { Standard }

    public class ADXNewInspectorEventArgs : EventArgs
    {
    }

    public delegate void ADXNewInspector_EventHandler(object sender, ADXNewInspectorEventArgs args);

    public class ADXOlForm : Form
    {
        public object InspectorObj { get; set; }
        public event ADXNewInspector_EventHandler ADXNewInspector;

        public void RaiseNewInspector()
        {
            OfficeHost.Host.Raise(ADXNewInspector, h => h(this, new ADXNewInspectorEventArgs()));
        }
    }

    public class ADXOlFormsManager : ADXComponent
    {
        public ADXOlFormsManager(IContainer container) : base(container) { Items = new ItemCollection(this); }
        public ADXAddinModule Owner { get; private set; }
        public ItemCollection Items { get; private set; }

        public void SetOwner(ADXAddinModule owner) { Owner = owner; }

        public class ItemCollection : List<ADXOlFormsCollectionItem>
        {
            private readonly ADXOlFormsManager manager;
            public ItemCollection(ADXOlFormsManager manager) { this.manager = manager; }

            public new void Add(ADXOlFormsCollectionItem item)
            {
                item.Manager = manager;
                base.Add(item);
            }
        }
    }

    public class ADXOlFormsCollectionItem : ADXComponent
    {
        private readonly Dictionary<object, ADXOlForm> forms = new Dictionary<object, ADXOlForm>();

        public ADXOlFormsCollectionItem(IContainer container) : base(container) { }
        public ADXOlFormsManager Manager { get; set; }
        public string FormClassName { get; set; }
        public bool AlwaysShowHeader { get; set; }
        public ADXOlInspectorItemTypes InspectorItemTypes { get; set; }
        public ADXOlInspectorLayout InspectorLayout { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public bool IsMinimizedStateAllowed { get; set; }
        public ADXOlSplitterBehavior Splitter { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }

        /// <summary>All the open forms of every item, for the host's new-inspector notice.</summary>
        public static readonly List<ADXOlForm> OpenForms = new List<ADXOlForm>();

        /// <summary>Shows this item's form for the inspector, above the inspector's window.</summary>
        public void ApplyTo(object inspector)
        {
            if (GetForm(inspector) != null) return;
            var form = (ADXOlForm)Activator.CreateInstance(Manager.Owner.GetType().Assembly.GetType(FormClassName, true));
            form.InspectorObj = inspector;
            forms[inspector] = form;
            OpenForms.Add(form);
            form.FormClosed += (sender, e) => { forms.Remove(inspector); OpenForms.Remove(form); };
            Form window = ((Microsoft.Office.Interop.Outlook.OutlookWindow)inspector).Window;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = window.Location;
            // InspectorLayout, Splitter, AlwaysShowHeader and the other layout properties are
            // ignored here, and the form is a separate owned window placed at the inspector's
            // location. Add-in Express instead embeds the form inside the inspector, in the region
            // that InspectorLayout names.
            form.Show(window);
        }

        public ADXOlForm GetForm(object inspector)
        {
            ADXOlForm form;
            return inspector != null && forms.TryGetValue(inspector, out form) ? form : null;
        }
    }
}
