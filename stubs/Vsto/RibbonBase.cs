// Stands in for Microsoft.Office.Tools.Ribbon.RibbonBase and RibbonCollectionBase of the VSTO runtime:
// the base of the add-in's ribbons and of its ribbon collection (Globals.Ribbons).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// Load and Close are raised only when RibbonFactoryImpl calls OnLoad and OnClose, and RibbonUI
    /// and GetRibbon cast the factory to RibbonFactoryImpl, so any other RibbonFactory makes them
    /// throw.
    /// </summary>
    public abstract class RibbonBase : Component
    {
        private readonly List<RibbonTab> tabs = new List<RibbonTab>();

        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; private set; }

        public string Name { get; set; }

        public string RibbonType { get; set; }

        public IList<RibbonTab> Tabs
        {
            get { return tabs; }
        }

        public IRibbonUI RibbonUI
        {
            get { return ((RibbonFactoryImpl)Factory).RibbonUI; }
        }

        public event RibbonUIEventHandler Load;

        public event EventHandler Close;

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        internal void OnLoad(RibbonUIEventArgs e)
        {
            Load?.Invoke(this, e);
        }

        internal void OnClose()
        {
            Close?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactoryImpl factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            this.factory = (RibbonFactoryImpl)factory;
        }

        protected T GetRibbon<T>() where T : RibbonBase
        {
            return (T)factory.GetRibbon(typeof(T));
        }
    }
}
