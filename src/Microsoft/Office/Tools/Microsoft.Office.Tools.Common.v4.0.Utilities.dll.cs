/*
 * Declares Office tools interfaces as ComImport types: a custom task pane that hosts a Windows
 * Forms UserControl with dock position, width, visibility and a VisibleChanged event; a collection
 * that adds and removes such panes; and the Factory that builds the collection and hands out the
 * RibbonFactory.
 */
namespace Microsoft.Office.Tools
{
    /// <summary>
    /// No InterfaceType is given, so this uses the default dual layout, where members bind by
    /// declaration order; reordering them changes the vtable slots.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("881b42fd-484d-4494-8500-779de4e4aac1")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface CustomTaskPane : System.IDisposable
    {
        System.Windows.Forms.UserControl Control
        {
            get;
        }
        
        Microsoft.Office.Core.MsoCTPDockPosition DockPosition
        {
            get;
            set;
        }
        
        int Width
        {
            get;
            set;
        }
        
        bool Visible
        {
            get;
            set;
        }
        
        event System.EventHandler VisibleChanged;
    }
    
    [System.Reflection.DefaultMemberAttribute("Item")]
    [System.Runtime.InteropServices.GuidAttribute("c3a84bf1-e95b-4d23-952d-59e35673958e")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface CustomTaskPaneCollection : System.Collections.Generic.IEnumerable<Microsoft.Office.Tools.CustomTaskPane>, System.Collections.IEnumerable, System.IDisposable
    {
        void BeginInit();
        
        void EndInit();
        
        /// <summary>
        /// Takes the UserControl to host, the pane title and a window object, and returns the new
        /// pane; Remove reports with a bool whether the pane was taken out.
        /// </summary>
        Microsoft.Office.Tools.CustomTaskPane Add(System.Windows.Forms.UserControl control, string title, object window);
        
        bool Remove(Microsoft.Office.Tools.CustomTaskPane customTaskPane);
    }
    
    /// <summary>
    /// The runtime's factory that the host hands to the add-in's constructor; the generated code
    /// keeps it in Globals.Factory.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("857d6117-1e7b-422b-a9e3-f907304c709a")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Factory
    {
        Microsoft.Office.Tools.CustomTaskPaneCollection CreateCustomTaskPaneCollection(System.IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent);
        
        Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory();
    }
}
