// Stands in for PowerPoint as the add-in's host: it makes the Application, registers the add-in as an
// installation does, loads it as the VSTO runtime does (the [StartupObject] class of Rain.dll, then
// Initialize, InitializeDataBindings, CreateRibbonObjects, FinishInitialization, the ribbon's Load),
// opens a blank presentation of one slide, and shows the ribbon in a window; closing the window closes
// the presentations and shuts the add-in down.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Win32;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace PowerPoint
{
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            Assembly addInAssembly = Assembly.Load("Rain");
            Type[] types;
            try { types = addInAssembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            Type startup = types.FirstOrDefault(t => t.IsSubclassOf(typeof(AddInBase)) && t.IsDefined(typeof(StartupObjectAttribute), false));
            if (startup == null)
            {
                Console.WriteLine("Rain.dll holds no add-in class marked [StartupObject]: nothing to load.");
                return 1;
            }
            Register(addInAssembly);
            StandIn app = NewApplication();
            FactoryImpl factory = new FactoryImpl();
            IEntryPoint addIn;
            try
            {
                Console.WriteLine("Loading " + startup.FullName + " ...");
                addIn = (IEntryPoint)Activator.CreateInstance(startup, factory, new HostItems(app));
            }
            catch (Exception e) when (Unwrap(e) is TypeLoadException && Type.GetType("System.Windows.Window, PresentationFramework") == null)
            {
                Console.WriteLine(startup.FullName + " cannot be loaded: " + Unwrap(e).Message);
                Console.WriteLine("This runtime has no WPF, and the add-in holds WPF-typed state: the run ends here.");
                return 0;
            }
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.CreateRibbonObjects();
            addIn.FinishInitialization();
            RibbonFactoryImpl ribbonFactory = (RibbonFactoryImpl)factory.GetRibbonFactory();
            ribbonFactory.OnLoad((IRibbonUI)new StandIn(typeof(IRibbonUI)).Object);
            StandIn presentations = StandIn.Of(app.Get("Presentations"));
            PPT.Presentation blank = (PPT.Presentation)presentations.Calls["Add"](null);
            blank.Slides.AddSlide(1, blank.SlideMaster.CustomLayouts[1]).Select();

            object ribbons = startup.Assembly.GetType(startup.Namespace + ".Globals")
                .GetProperty("Ribbons", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            RibbonBase[] shown = ribbons.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => typeof(RibbonBase).IsAssignableFrom(p.PropertyType)).Select(p => (RibbonBase)p.GetValue(ribbons)).ToArray();
            System.Windows.Forms.Application.Run(new RibbonWindow(shown));

            foreach (object pres in presentations.Items.ToArray())
                StandIn.Of(pres).Calls["Close"](null);
            ribbonFactory.OnClose();
            addIn.OnShutdown();
            return 0;
        }

        /// <summary>
        /// As an installation does: the add-in's registry entry, its manifest in the add-in's folder.
        /// </summary>
        private static void Register(Assembly addInAssembly)
        {
            string manifest = Path.Combine(Path.GetDirectoryName(addInAssembly.Location), addInAssembly.GetName().Name + ".vsto");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Office\\PowerPoint\\Addins\\rain_classroom"))
                key.SetValue("Manifest", "file:///" + manifest + "|vstolocal");
        }

        private static Exception Unwrap(Exception e)
        {
            return e is TargetInvocationException || e is TypeInitializationException ? Unwrap(e.InnerException) : e;
        }

        /// <summary>
        /// The Application: version 16, its path that of this program, its UI language that of the user.
        /// </summary>
        private static StandIn NewApplication()
        {
            StandIn app = new StandIn(typeof(PPT.Application));
            app.Set("Version", "16.0");
            app.Set("Path", AppDomain.CurrentDomain.BaseDirectory);
            StandIn.Of(app.Get("LanguageSettings")).Set("LanguageID[" + MsoAppLanguageID.msoLanguageIDUI + "]", CultureInfo.CurrentUICulture.LCID);
            StandIn presentations = StandIn.Of(app.Get("Presentations"));
            presentations.Calls["Add"] = args => Open(app, presentations, "Presentation" + (presentations.Items.Count + 1), "NewPresentation", "AfterNewPresentation");
            presentations.Calls["Open"] = args => Open(app, presentations, (string)args[0], "AfterPresentationOpen");
            return app;
        }

        /// <summary>
        /// A presentation comes with its window, in normal view with the slide pane as pane 2, and
        /// becomes the active one.
        /// </summary>
        private static object Open(StandIn app, StandIn presentations, string fullName, params string[] events)
        {
            StandIn pres = StandIn.Of(app.Create("get_ActivePresentation"));
            pres.Set("Application", app.Object);
            pres.Set("FullName", fullName);
            pres.Set("Name", Path.GetFileName(fullName));
            pres.Calls["Close"] = args => Close(app, presentations, pres.Object);
            StandIn.Of(pres.Get("SlideShowSettings")).Calls["Run"] = args => Show(app, pres);
            StandIn windows = StandIn.Of(pres.Get("Windows"));
            windows.Items.Add(windows.Get("Item", 1));
            StandIn window = StandIn.Of(windows.Items[0]);
            window.Set("Presentation", pres.Object);
            window.Set("ViewType", PPT.PpViewType.ppViewNormal);
            StandIn.Of(StandIn.Of(window.Get("Panes")).Get("Item", 2)).Set("ViewType", PPT.PpViewType.ppViewSlide);
            presentations.Items.Add(pres.Object);
            Activate(app, pres.Object);
            foreach (string e in events)
                app.Raise(e, pres.Object);
            app.Raise("WindowActivate", pres.Object, windows.Items[0]);
            return pres.Object;
        }

        /// <summary>
        /// A slide show of the presentation: its window shows the first slide and is one of the
        /// Application's SlideShowWindows until its view exits, which ends the show.
        /// </summary>
        private static object Show(StandIn app, StandIn pres)
        {
            StandIn wnd = StandIn.Of(pres.Create("get_SlideShowWindow"));
            wnd.Set("Presentation", pres.Object);
            StandIn view = StandIn.Of(wnd.Get("View"));
            view.Set("Slide", StandIn.Of(pres.Get("Slides")).Items.FirstOrDefault());
            StandIn shows = StandIn.Of(app.Get("SlideShowWindows"));
            view.Calls["Exit"] = args =>
            {
                shows.Items.Remove(wnd.Object);
                pres.Set("SlideShowWindow", null);
                app.Raise("SlideShowEnd", pres.Object);
                return null;
            };
            shows.Items.Add(wnd.Object);
            pres.Set("SlideShowWindow", wnd.Object);
            app.Raise("SlideShowBegin", wnd.Object);
            return wnd.Object;
        }

        /// <summary>
        /// Closing asks PresentationBeforeClose first; the last one left becomes the active one.
        /// </summary>
        private static object Close(StandIn app, StandIn presentations, object pres)
        {
            if ((bool)app.Raise("PresentationBeforeClose", pres, false)[1])
                return null;
            presentations.Items.Remove(pres);
            Activate(app, presentations.Items.LastOrDefault());
            app.Raise("PresentationClose", pres);
            return null;
        }

        private static void Activate(StandIn app, object pres)
        {
            app.Set("ActivePresentation", pres);
            app.Set("ActiveWindow", pres == null ? null : StandIn.Of(StandIn.Of(pres).Get("Windows")).Items[0]);
        }

        /// <summary>
        /// What the host hands to the add-in's GetHostItem: its Application.
        /// </summary>
        private sealed class HostItems : IServiceProvider
        {
            private readonly StandIn app;

            public HostItems(StandIn app)
            {
                this.app = app;
            }

            public object GetService(Type serviceType)
            {
                return serviceType.IsInstanceOfType(app.Object) ? app.Object : null;
            }
        }
    }
}
