// Stand-in for the Office host (not part of the product): loads an add-in the way Office does and
// shows a plain host window whose buttons raise the add-in's ribbon and command-bar clicks.
//   OfficeHost.exe Word|Excel|PowerPoint|Outlook <add-in assembly>
//   OfficeHost.exe unregister <add-in assembly>
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace OfficeHost
{
    public static class Host
    {
        /// <summary>
        /// Raises an add-in event, calling each handler straight from the host as Office does; an
        /// exception escaping a handler is reported and the host goes on.
        /// </summary>
        public static void Raise<T>(T handler, Action<T> invoke) where T : Delegate
        {
            if (handler == null) return;
            foreach (T target in handler.GetInvocationList())
            {
                try
                {
                    invoke(target);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(target.Method.Name + ": " + ex);
                }
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: OfficeHost.exe Word|Excel|PowerPoint|Outlook|unregister <add-in assembly>");
                return 2;
            }
            if (args[0] == "unregister")
            {
                Unregister(args[1]);
                return 0;
            }
            Application.EnableVisualStyles();
            Application.Run(args[0] == "Outlook" ? (Form)StartOutlook(args[1]) : Start(args[0], args[1]));
            return 0;
        }

        /// <summary>What regasm /u does: calls the add-in's ComUnregisterFunction.</summary>
        public static void Unregister(string assemblyPath)
        {
            foreach (var type in Assembly.LoadFrom(Path.GetFullPath(assemblyPath)).GetTypes())
            {
                foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (method.IsDefined(typeof(ComUnregisterFunctionAttribute), false)) method.Invoke(null, new object[] { type });
                }
            }
        }

        /// <summary>Loads the add-in into a new host application and raises its start-up events.</summary>
        public static HostWindow Start(string application, string assemblyPath)
        {
            var module = LoadModule(assemblyPath);
            var window = new HostWindow(application, module);
            module.HostApplication = window.App;
            module.PostToHost = action => window.BeginInvoke(action);
            module.RaiseAddinInitialize();
            module.RaiseRibbonBeforeCreate(window.RibbonId);
            window.App.AddNew();
            module.RaiseAddinStartupComplete();
            window.AddButtons();
            return window;
        }

        /// <summary>Loads the add-in into a new Outlook and opens its explorer.</summary>
        public static ExplorerWindow StartOutlook(string assemblyPath)
        {
            var module = LoadModule(assemblyPath);
            var outlook = new OutlookHost(module);
            module.RaiseAddinInitialize();
            module.RaiseRibbonBeforeCreate("Microsoft.Outlook.Explorer");
            module.RaiseAddinStartupComplete();
            return outlook.OpenExplorer();
        }

        private static ADXAddinModule LoadModule(string assemblyPath)
        {
            // Mono keeps user settings in another file than the one
            // OpenExeConfiguration(PerUserRoamingAndLocal).FilePath names, and nothing creates that
            // one; the add-ins copy it (SaveToSharedConfig), so it is created empty when missing.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            if (!File.Exists(config.FilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(config.FilePath));
                config.Save(ConfigurationSaveMode.Full, true);
            }

            var assembly = Assembly.LoadFrom(Path.GetFullPath(assemblyPath));
            var moduleType = assembly.GetTypes().First(t => typeof(ADXAddinModule).IsAssignableFrom(t));
            return (ADXAddinModule)Activator.CreateInstance(moduleType);
        }
    }
}
