// Stands in for Microsoft.Office.Tools.AddInBase of the VSTO runtime: the base of ThisAddIn, with the
// load sequence that the host runs through IEntryPoint.
using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase : IEntryPoint
    {
        private readonly Factory factory;
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.factory = factory;
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        protected ICachedDataProvider DataHost
        {
            get { return serviceProvider.GetService(typeof(ICachedDataProvider)) as ICachedDataProvider; }
        }

        /// <summary>
        /// The host hands in its objects (the PowerPoint Application) through the service provider.
        /// </summary>
        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        void IEntryPoint.Initialize()
        {
            Initialize();
        }

        void IEntryPoint.InitializeDataBindings()
        {
            InitializeDataBindings();
        }

        /// <summary>
        /// Every ribbon class of the add-in's assembly, one instance each: the same ones that the
        /// add-in's ribbon collection hands out.
        /// </summary>
        RibbonBase[] IEntryPoint.CreateRibbonObjects()
        {
            RibbonFactoryImpl ribbonFactory = (RibbonFactoryImpl)factory.GetRibbonFactory();
            return GetType().Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(RibbonBase)) && !t.IsAbstract)
                .Select(t => ribbonFactory.GetRibbon(t)).ToArray();
        }

        void IEntryPoint.FinishInitialization()
        {
            FinishInitialization();
        }

        void IEntryPoint.OnShutdown()
        {
            OnShutdown();
        }
    }
}
