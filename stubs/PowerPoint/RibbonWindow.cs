// Stands in for PowerPoint's ribbon: a window that shows the add-in's ribbon tabs with their groups
// and controls, as labelled buttons; a button raises its control's Click, as a click in PowerPoint
// does. The buttons follow the controls' Label, Enabled and Visible, which the add-in changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace PowerPoint
{
    /// <summary>
    /// Shows each ribbon tab as a page, each group as a box and each control as a text button;
    /// unlike PowerPoint, a split button's items stand as separate buttons after it, not in a
    /// drop-down, and images are not shown.
    /// </summary>
    internal sealed class RibbonWindow : Form
    {
        private readonly Dictionary<Button, RibbonControlImpl> buttons = new Dictionary<Button, RibbonControlImpl>();

        public RibbonWindow(IEnumerable<RibbonBase> ribbons)
        {
            Text = "PowerPoint";
            Width = 1000;
            Height = 300;
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (RibbonTab tab in ribbons.SelectMany(r => r.Tabs))
            {
                TabPage page = new TabPage(tab.Label);
                FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
                foreach (RibbonGroup group in tab.Groups)
                {
                    GroupBox box = new GroupBox { Text = group.Label, AutoSize = true, Visible = group.Visible };
                    FlowLayoutPanel items = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown };
                    foreach (RibbonControl control in group.Items.SelectMany(c => new[] { c }.Concat(c is RibbonSplitButton ? ((RibbonSplitButton)c).Items : Enumerable.Empty<RibbonControl>())))
                    {
                        Button button = new Button { AutoSize = true };
                        button.Click += (s, e) => { buttons[button].PerformClick(); Follow(); };
                        buttons[button] = (RibbonControlImpl)control;
                        items.Controls.Add(button);
                    }
                    box.Controls.Add(items);
                    groups.Controls.Add(box);
                }
                page.Controls.Add(groups);
                tabs.TabPages.Add(page);
            }
            Controls.Add(tabs);
            Follow();
            Timer timer = new Timer { Interval = 1000, Enabled = true };
            timer.Tick += (s, e) => Follow();
        }

        private void Follow()
        {
            foreach (KeyValuePair<Button, RibbonControlImpl> b in buttons)
            {
                b.Key.Text = b.Value.Label ?? b.Value.Name;
                b.Key.Enabled = b.Value.Enabled;
                b.Key.Visible = b.Value.Visible;
            }
        }
    }
}
