// Stand-in for the Office host's window (not part of the product): one button per ribbon and
// command-bar button of the add-in for this application, the active document's text, and the
// host's own New, Save and Close.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace OfficeHost
{
    public class HostWindow : Form
    {
        private readonly string application;
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true };

        public HostWindow(string application, ADXAddinModule module)
        {
            this.application = application;
            Module = module;
            switch (application)
            {
                case "Word": App = new Microsoft.Office.Interop.Word._Application(); Ribbon = ADXRibbons.msrWordDocument; MenuApp = ADXOfficeHostApp.ohaWord; RibbonId = "Microsoft.Word.Document"; break;
                case "Excel": App = new Microsoft.Office.Interop.Excel._Application(); Ribbon = ADXRibbons.msrExcelWorkbook; MenuApp = ADXOfficeHostApp.ohaExcel; RibbonId = "Microsoft.Excel.Workbook"; break;
                case "PowerPoint": App = new Microsoft.Office.Interop.PowerPoint._Application(); Ribbon = ADXRibbons.msrPowerPointPresentation; MenuApp = ADXOfficeHostApp.ohaPowerPoint; RibbonId = "Microsoft.PowerPoint.Presentation"; break;
                default: throw new ArgumentException("Unknown application: " + application);
            }
            App.Module = module;
            App.DocumentChanged += ShowDocument;
            Width = 900;
            Height = 500;
            Controls.Add(text);
            Controls.Add(buttons);
            text.TextChanged += (s, e) => { if (App.Active != null) App.Active.Text = text.Text; };
            CreateHandle();
            FormClosed += (s, e) =>
            {
                Module.RaiseAddinBeginShutdown();
                Module.RaiseAddinFinalize();
            };
        }

        public ADXAddinModule Module { get; private set; }
        public HostApplication App { get; private set; }
        public ADXRibbons Ribbon { get; private set; }
        public ADXOfficeHostApp MenuApp { get; private set; }
        public string RibbonId { get; private set; }

        /// <summary>The add-in's buttons for this application, then the host's own.</summary>
        public void AddButtons()
        {
            AddinButtons.Add(buttons, Module, Ribbon, bar => !(bar is ADXMainMenu) || (bar.SupportedApp & MenuApp) != 0);
            AddinButtons.Add(buttons, "New", () => App.AddNew());
            AddinButtons.Add(buttons, "Save", () => App.Active.HostSave());
            AddinButtons.Add(buttons, "Close", Close);
        }

        /// <summary>Clicks the first button showing this caption, as a user would.</summary>
        public void Click(string caption)
        {
            AddinButtons.Click(buttons, caption);
        }

        private void ShowDocument()
        {
            Text = App.Active.Name + " - " + application;
            text.Text = App.Active.Text;
        }
    }
}

namespace OfficeHost
{
    /// <summary>The host's buttons for the add-in's ribbon and command-bar buttons.</summary>
    public static class AddinButtons
    {
        /// <summary>
        /// One button per ribbon button on this ribbon and per button of the command bars that pass.
        /// The buttons of a tab with a Context are left out: the host never shows such a tab.
        /// A click first runs before (a click in a window activates it).
        /// </summary>
        public static void Add(Control panel, ADXAddinModule module, ADXRibbons ribbon, Func<ADXCommandBar, bool> bars, Action before = null)
        {
            before = before ?? (() => { });
            var components = module.GetContainer().Components.Cast<object>().ToList();
            var contextual = components.OfType<ADXRibbonTab>().Where(t => !string.IsNullOrEmpty(t.Context))
                .SelectMany(t => t.Controls.OfType<ADXRibbonControl>()).SelectMany(g => g.Controls).ToList();
            foreach (var ribbonButton in components.OfType<ADXRibbonButton>().Where(b => (b.Ribbons & ribbon) != 0 && !contextual.Contains(b)))
            {
                Add(panel, ribbonButton.Caption, () => { before(); ribbonButton.RaiseClick(); }, ribbonButton.ImageList, ribbonButton.Image);
            }
            foreach (var bar in components.OfType<ADXCommandBar>().Where(bars))
            {
                foreach (var button in CommandBarButtons(bar.Controls))
                {
                    Add(panel, button.Caption, () => { before(); button.RaiseClick(); }, button.ImageList, button.Image);
                }
            }
        }

        private static IEnumerable<ADXCommandBarButton> CommandBarButtons(List<object> controls)
        {
            foreach (var control in controls)
            {
                var popup = control as ADXCommandBarPopup;
                if (popup != null)
                {
                    foreach (var button in CommandBarButtons(popup.Controls)) yield return button;
                }
                else if (control is ADXCommandBarButton)
                {
                    yield return (ADXCommandBarButton)control;
                }
            }
        }

        public static void Add(Control panel, string caption, Action click, ImageList images = null, int image = -1)
        {
            var button = new Button { Text = (caption ?? "").Replace(Environment.NewLine, " "), AutoSize = true, Tag = click };
            if (images != null && image >= 0 && image < images.Images.Count)
            {
                button.Image = images.Images[image];
                button.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            button.Click += (s, e) => click();
            panel.Controls.Add(button);
        }

        /// <summary>Clicks the first button showing this caption, as a user would.</summary>
        public static void Click(Control panel, string caption)
        {
            ((Action)panel.Controls.OfType<Button>().First(b => b.Text == caption.Replace(Environment.NewLine, " ")).Tag)();
        }
    }
}
