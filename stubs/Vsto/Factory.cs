// Stands in for the VSTO runtime's own objects behind Microsoft.Office.Tools.Factory: the factory that
// the host hands to the add-in, and the custom task pane collection with its panes. Plain objects that
// keep what is set on them; no Office window is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public sealed class FactoryImpl : Factory
    {
        private readonly RibbonFactoryImpl ribbonFactory = new RibbonFactoryImpl();

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollectionImpl();
        }

        public RibbonFactory GetRibbonFactory()
        {
            return ribbonFactory;
        }
    }

    public sealed class CustomTaskPaneCollectionImpl : CustomTaskPaneCollection
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            CustomTaskPane pane = new CustomTaskPaneImpl(control, title, window);
            panes.Add(pane);
            return pane;
        }

        /// <summary>
        /// A removed pane is disposed, and its control with it.
        /// </summary>
        public bool Remove(CustomTaskPane customTaskPane)
        {
            if (!panes.Remove(customTaskPane))
                return false;
            customTaskPane.Dispose();
            return true;
        }

        public IEnumerator<CustomTaskPane> GetEnumerator()
        {
            return panes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            foreach (CustomTaskPane pane in panes)
                pane.Dispose();
            panes.Clear();
        }
    }

    /// <summary>
    /// A new pane is hidden and docked on the right, as in Office.
    /// </summary>
    public sealed class CustomTaskPaneImpl : CustomTaskPane
    {
        private bool visible;

        internal CustomTaskPaneImpl(UserControl control, string title, object window)
        {
            Control = control;
            Title = title;
            Window = window;
            Width = control.Width;
            DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
        }

        public UserControl Control { get; private set; }

        public string Title { get; private set; }

        public object Window { get; private set; }

        public MsoCTPDockPosition DockPosition { get; set; }

        public int Width { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                    return;
                visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;

        public void Dispose()
        {
            Control.Dispose();
        }
    }
}
