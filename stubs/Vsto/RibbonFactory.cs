// Stands in for the VSTO runtime's own ribbon objects behind Microsoft.Office.Tools.Ribbon.RibbonFactory:
// the factory, the tab, group, button and split button it creates, and the event arguments. Plain
// objects that keep their properties (ComponentResourceManager.ApplyResources sets Label, ScreenTip,
// SuperTip and Visible on them by name) and raise Load, Close and Click when the host calls
// OnLoad, OnClose and PerformClick; no Office ribbon is drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// One per add-in: its ribbons share the RibbonUI that Office hands over when it loads them.
    /// </summary>
    public sealed class RibbonFactoryImpl : RibbonFactory
    {
        private readonly List<RibbonBase> ribbons = new List<RibbonBase>();

        public IRibbonUI RibbonUI { get; private set; }

        public RibbonButton CreateRibbonButton()
        {
            return new RibbonButtonImpl(this);
        }

        public RibbonGroup CreateRibbonGroup()
        {
            return new RibbonGroupImpl(this);
        }

        public RibbonSplitButton CreateRibbonSplitButton()
        {
            return new RibbonSplitButtonImpl(this);
        }

        public RibbonTab CreateRibbonTab()
        {
            return new RibbonTabImpl(this);
        }

        /// <summary>
        /// The add-in's one ribbon of this type, constructed at the first request.
        /// </summary>
        internal RibbonBase GetRibbon(Type type)
        {
            RibbonBase ribbon = ribbons.FirstOrDefault(r => r.GetType() == type);
            if (ribbon == null)
            {
                ribbon = (RibbonBase)Activator.CreateInstance(type, true);
                ribbons.Add(ribbon);
            }
            return ribbon;
        }

        /// <summary>
        /// Office has loaded the ribbon UI: every ribbon raises Load.
        /// </summary>
        public void OnLoad(IRibbonUI ribbonUI)
        {
            RibbonUI = ribbonUI;
            foreach (RibbonBase ribbon in ribbons)
                ribbon.OnLoad(new RibbonUIEventArgsImpl(ribbonUI));
        }

        /// <summary>
        /// Office closes the ribbon UI: every ribbon raises Close.
        /// </summary>
        public void OnClose()
        {
            foreach (RibbonBase ribbon in ribbons)
                ribbon.OnClose();
        }
    }

    public abstract class RibbonComponentImpl : Component, RibbonComponent
    {
        private readonly RibbonFactoryImpl factory;

        internal RibbonComponentImpl(RibbonFactoryImpl factory)
        {
            this.factory = factory;
            Visible = true;
        }

        public IRibbonUI RibbonUI
        {
            get { return factory.RibbonUI; }
        }

        public string Name { get; set; }

        public string Label { get; set; }

        public bool Visible { get; set; }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }

        public void SuspendLayout()
        {
        }
    }

    public sealed class RibbonTabImpl : RibbonComponentImpl, RibbonTab
    {
        private readonly List<RibbonGroup> groups = new List<RibbonGroup>();

        internal RibbonTabImpl(RibbonFactoryImpl factory) : base(factory)
        {
        }

        public IList<RibbonGroup> Groups
        {
            get { return groups; }
        }
    }

    public sealed class RibbonGroupImpl : RibbonComponentImpl, RibbonGroup
    {
        private readonly List<RibbonControl> items = new List<RibbonControl>();

        internal RibbonGroupImpl(RibbonFactoryImpl factory) : base(factory)
        {
        }

        public IList<RibbonControl> Items
        {
            get { return items; }
        }
    }

    public abstract class RibbonControlImpl : RibbonComponentImpl, RibbonControl
    {
        internal RibbonControlImpl(RibbonFactoryImpl factory) : base(factory)
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public RibbonControlSize ControlSize { get; set; }

        public Image Image { get; set; }

        public string OfficeImageId { get; set; }

        public bool ShowImage { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public event RibbonControlEventHandler Click;

        /// <summary>
        /// The user has clicked the control.
        /// </summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgsImpl(this));
        }
    }

    public sealed class RibbonButtonImpl : RibbonControlImpl, RibbonButton
    {
        internal RibbonButtonImpl(RibbonFactoryImpl factory) : base(factory)
        {
        }
    }

    public sealed class RibbonSplitButtonImpl : RibbonControlImpl, RibbonSplitButton
    {
        private readonly List<RibbonControl> items = new List<RibbonControl>();

        internal RibbonSplitButtonImpl(RibbonFactoryImpl factory) : base(factory)
        {
        }

        public IList<RibbonControl> Items
        {
            get { return items; }
        }
    }

    public sealed class RibbonControlEventArgsImpl : RibbonControlEventArgs
    {
        internal RibbonControlEventArgsImpl(RibbonControl control)
        {
            Control = control;
        }

        public RibbonControl Control { get; private set; }
    }

    public sealed class RibbonUIEventArgsImpl : RibbonUIEventArgs
    {
        internal RibbonUIEventArgsImpl(IRibbonUI ribbonUI)
        {
            RibbonUI = ribbonUI;
        }

        public IRibbonUI RibbonUI { get; private set; }
    }
}
