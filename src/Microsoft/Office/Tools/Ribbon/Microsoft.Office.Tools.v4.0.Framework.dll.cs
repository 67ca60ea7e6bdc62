/*
 * Declares the ribbon object model as ComImport interfaces. A tab holds groups through Groups, and
 * a group or split button holds controls through Items. Buttons and split buttons are controls
 * with a size, an image and a Click event. RibbonComponent gives every piece a Name, the IRibbonUI
 * and layout calls, and RibbonFactory has one create method for each of the four concrete kinds.
 */
namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// No InterfaceType is set, so this is a dual interface bound by declaration order; adding or
    /// moving members shifts the slots every caller depends on.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("b57e6217-33f2-46bf-9625-c313526de60c")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonButton : Microsoft.Office.Tools.Ribbon.RibbonControl, Microsoft.Office.Tools.Ribbon.RibbonComponent, System.ComponentModel.IComponent, System.IDisposable
    {
        /// <summary>
        /// Uses the Office core RibbonControlSize enum.
        /// </summary>
        Microsoft.Office.Core.RibbonControlSize ControlSize
        {
            get;
            set;
        }
        
        /// <summary>
        /// Image takes a managed System.Drawing image, while OfficeImageId names an image by
        /// string.
        /// </summary>
        System.Drawing.Image Image
        {
            get;
            set;
        }
        
        string OfficeImageId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Has its own get and set, separate from Image and OfficeImageId.
        /// </summary>
        bool ShowImage
        {
            get;
            set;
        }
        
        string SuperTip
        {
            get;
            set;
        }
        
        /// <summary>
        /// Handlers receive a RibbonControlEventArgs whose Control property gives the control as
        /// RibbonControl.
        /// </summary>
        event Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler Click;
    }
    
    /// <summary>
    /// Base of tabs, groups and controls. RibbonUI is read-only, and Name can be both read and set.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("09b06894-74de-44ff-9d48-9661ae639f41")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonComponent : System.ComponentModel.IComponent, System.IDisposable
    {
        Microsoft.Office.Core.IRibbonUI RibbonUI
        {
            get;
        }
        
        string Name
        {
            get;
            set;
        }
        
        /// <summary>
        /// ResumeLayout takes a performLayout flag, while PerformLayout takes no arguments.
        /// </summary>
        void ResumeLayout(bool performLayout);
        
        void PerformLayout();
        
        void SuspendLayout();
    }
    
    /// <summary>
    /// Adds Enabled and Visible. Groups and tabs extend RibbonComponent, not RibbonControl, so they
    /// declare their own Visible and cannot go into an Items list typed as
    /// IList&lt;RibbonControl&gt;.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("19509b89-9091-4063-a495-f688299c8c3a")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonControl : Microsoft.Office.Tools.Ribbon.RibbonComponent, System.ComponentModel.IComponent, System.IDisposable
    {
        bool Enabled
        {
            get;
            set;
        }
        
        bool Visible
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Signature used by both Click events in this file: a sender object plus the control event
    /// arguments.
    /// </summary>
    public delegate void RibbonControlEventHandler(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e);
    
    /// <summary>
    /// The runtime creates every ribbon control through this factory; a ribbon asks for it in its
    /// constructor and keeps it in RibbonBase.Factory.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("1012bdd2-303f-4464-a64b-3026bd91c31e")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonFactory
    {
        Microsoft.Office.Tools.Ribbon.RibbonButton CreateRibbonButton();
        
        Microsoft.Office.Tools.Ribbon.RibbonGroup CreateRibbonGroup();
        
        Microsoft.Office.Tools.Ribbon.RibbonSplitButton CreateRibbonSplitButton();
        
        /// <summary>
        /// Objects from these methods are joined into a tree by adding them to a tab's Groups list
        /// and a group's or split button's Items list.
        /// </summary>
        Microsoft.Office.Tools.Ribbon.RibbonTab CreateRibbonTab();
    }
    
    [System.Runtime.InteropServices.GuidAttribute("5d8ffee9-0105-497d-af15-6dcc5cc78310")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonGroup : Microsoft.Office.Tools.Ribbon.RibbonComponent, System.ComponentModel.IComponent, System.IDisposable
    {
        /// <summary>
        /// Getter only: the list object cannot be replaced, but controls are added or removed
        /// through the IList members.
        /// </summary>
        System.Collections.Generic.IList<Microsoft.Office.Tools.Ribbon.RibbonControl> Items
        {
            get;
        }
        
        string Label
        {
            get;
            set;
        }
        
        bool Visible
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Carries the button-like members ControlSize, Image, OfficeImageId and Click, and also Label
    /// and an Items list of nested controls.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("9d4c5611-01e0-4ad2-9614-8b9edaf6fe2c")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonSplitButton : Microsoft.Office.Tools.Ribbon.RibbonControl, Microsoft.Office.Tools.Ribbon.RibbonComponent, System.ComponentModel.IComponent, System.IDisposable
    {
        Microsoft.Office.Core.RibbonControlSize ControlSize
        {
            get;
            set;
        }
        
        System.Drawing.Image Image
        {
            get;
            set;
        }
        
        /// <summary>
        /// Typed as IList&lt;RibbonControl&gt;, so only controls, not groups or tabs, can be nested
        /// under a split button.
        /// </summary>
        System.Collections.Generic.IList<Microsoft.Office.Tools.Ribbon.RibbonControl> Items
        {
            get;
        }
        
        string Label
        {
            get;
            set;
        }
        
        string OfficeImageId
        {
            get;
            set;
        }
        
        event Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler Click;
    }
    
    [System.Runtime.InteropServices.GuidAttribute("b2c81178-b119-41af-b358-46460ae005d9")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonTab : Microsoft.Office.Tools.Ribbon.RibbonComponent, System.ComponentModel.IComponent, System.IDisposable
    {
        /// <summary>
        /// Typed as IList&lt;RibbonGroup&gt;, so a tab takes groups directly and controls only go
        /// in through a group.
        /// </summary>
        System.Collections.Generic.IList<Microsoft.Office.Tools.Ribbon.RibbonGroup> Groups
        {
            get;
        }
        
        string Label
        {
            get;
            set;
        }
        
        bool Visible
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Its arguments expose IRibbonUI rather than a single control.
    /// </summary>
    public delegate void RibbonUIEventHandler(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e);

    [System.Runtime.InteropServices.GuidAttribute("863e85bd-774a-4d0d-ac34-12074e1b3834")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonControlEventArgs
    {
        /// <summary>
        /// Exposed as RibbonControl; a handler casts it to RibbonButton or RibbonSplitButton to
        /// reach their members.
        /// </summary>
        Microsoft.Office.Tools.Ribbon.RibbonControl Control
        {
            get;
        }
    }
    
    [System.Runtime.InteropServices.GuidAttribute("f1a4ee7b-16e4-4d2c-b2d3-6a0e4c25c5a4")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface RibbonUIEventArgs
    {
        Microsoft.Office.Core.IRibbonUI RibbonUI
        {
            get;
        }
    }
}
