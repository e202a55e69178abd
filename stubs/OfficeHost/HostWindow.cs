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
            var components = Module.GetContainer().Components.Cast<object>().ToList();
            foreach (var ribbonButton in components.OfType<ADXRibbonButton>().Where(b => (b.Ribbons & Ribbon) != 0))
            {
                AddButton(ribbonButton.Caption, ribbonButton.ImageList, ribbonButton.Image, ribbonButton.RaiseClick);
            }
            foreach (var bar in components.OfType<ADXCommandBar>().Where(b => !(b is ADXMainMenu) || (b.SupportedApp & MenuApp) != 0))
            {
                foreach (var button in CommandBarButtons(bar.Controls))
                {
                    AddButton(button.Caption, button.ImageList, button.Image, button.RaiseClick);
                }
            }
            AddButton("New", null, -1, () => App.AddNew());
            AddButton("Save", null, -1, () => App.Active.HostSave());
            AddButton("Close", null, -1, Close);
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

        private void AddButton(string caption, ImageList images, int image, Action click)
        {
            var button = new Button { Text = (caption ?? "").Replace(Environment.NewLine, " "), AutoSize = true, Tag = click };
            if (images != null && image >= 0 && image < images.Images.Count)
            {
                button.Image = images.Images[image];
                button.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            button.Click += (s, e) => click();
            buttons.Controls.Add(button);
        }

        /// <summary>Clicks the first button showing this caption, as a user would.</summary>
        public void Click(string caption)
        {
            ((Action)buttons.Controls.OfType<Button>().First(b => b.Text == caption.Replace(Environment.NewLine, " ")).Tag)();
        }

        private void ShowDocument()
        {
            Text = App.Active.Name + " - " + application;
            text.Text = App.Active.Text;
        }
    }
}
