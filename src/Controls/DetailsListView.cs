/*
 * Lays out DetailsListViewItem rows from Items as a vertical stack inside ContainerPanel, which
 * sits in the scrolling ScrollPanel, and keeps one row selected. RefreshUI walks Items through
 * RefreshItems and ShowItem. Together they add, reorder and position each visible row, let it size
 * itself, then trim leftover controls. Selection begins in an item's DoSelect, which calls
 * DoItemSelected here to deselect the others, scroll and raise NodeSelected. The panel only
 * follows changes to Items after RefreshUI runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Rain.Controls
{
    /// <summary>
    /// 带详细页的列表
    /// </summary>
    public partial class DetailsListView : UserControl
    {
        public DetailsListView()
        {
            this.InitializeComponent();
        }

        #region 事件
        /// <summary>
        /// 节点选中事件
        /// </summary>
        public event ItemEventHandler NodeSelected;
        #endregion

        #region UI样式

        /// <summary>
        /// 选中时的背景色
        /// </summary>
        public Color BackColor_Selected = Color.FromArgb(177, 206, 249);
        /// <summary>
        /// 未选中时的背景色
        /// </summary>
        public Color[] BackColors_Normal = new Color[2] { Color.White, Color.FromArgb(248, 248, 248) };

        #endregion

        #region 操作相关

        private void NamedTreeView_Load(object sender, EventArgs e)
        {

        }


        #endregion

        /// <summary>
        /// Row order on screen follows this list. NewItem does not add to it, and hidden entries
        /// get no control in the panel after RefreshUI.
        /// </summary>
        public List<DetailsListViewItem> Items = new List<DetailsListViewItem>();



        internal void RefreshUI()
        {
            if (this.Items == null || this.Items.Count == 0)
            {
                this.ContainerPanel.Controls.Clear();
                return;
            }
            // ni counts the rows placed so far, and any control at position ni or beyond is stale
            // and is removed. Example: five controls are shown and only three items are now
            // visible, so ni ends at 3 and positions 3 and 4 are removed.
            int ni = 0;
            this.RefreshItems(this.Items, ref ni);

            while (this.ContainerPanel.Controls.Count > ni)
            {
                this.ContainerPanel.Controls.RemoveAt(ni);
            }
        }
        private void RefreshItems(List<DetailsListViewItem> items, ref int ni)
        {
            for (int i = 0; i < items.Count;  i++)
            {
                DetailsListViewItem item = items[i];
                if (!item.Visible)
                {
                    continue;
                }
                ShowItem(ref ni, item);
            }
        }

        /// <summary>
        /// Each row's Top is the Bottom of the control at ni − 1, so rows must be placed in order,
        /// each after the one above it has been positioned and resized.
        /// </summary>
        internal void ShowItem(ref int ni, DetailsListViewItem item)
        {
            if (!this.ContainerPanel.Controls.Contains(item))
            {
                item.Left = 0;
                item.Dock = DockStyle.None;
                item.Width = this.ContainerPanel.Width;
                item.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                this.ContainerPanel.Controls.Add(item);
            }

            if (this.ContainerPanel.Controls.IndexOf(item) != ni)
            {
                this.ContainerPanel.Controls.SetChildIndex(item, ni);
            }
            if (item.IndexInView != ni)
            {
                item.IndexInView = ni;
            }

            int top = 0;
            if (ni > 0)
            {
                top = this.ContainerPanel.Controls[ni - 1].Bottom;
            }

            if (item.Top != top)
            {
                item.Top = top;
            }

            // The row resizes itself here, so the next row reads a final Bottom from it.
            item.RefreshDetailsUI();

            ni++;
        }

        /// <summary>
        /// The row is not added to Items or to the panel here. With selected true, its constructor
        /// already runs selection through this view before the row is shown.
        /// </summary>
        internal static DetailsListViewItem NewItem(DetailsListView parentView,string text, bool selected, Image icon)
        {
            DetailsListViewItem node = new DetailsListViewItem(parentView, text, selected);
            node.Extended = true;
            if (icon!=null)
            {
                node.Icon = icon;
                node.ShowIcon = true;
            }
            else
            {
                node.ShowIcon = false;
            }
            
            return node;
        }

        public delegate void ItemEventHandler(DetailsListViewItem node);

        /// <summary>
        /// Reached from DoSelect after the item has already marked itself selected. Returning false
        /// makes DoSelect undo that.
        /// </summary>
        internal bool DoItemSelected(DetailsListViewItem item)
        {
            DetailsListViewItem thisitem = item;
            bool hasSelectedNode = false;
            if (!this.UnselectChildrenExcept(ref thisitem, out hasSelectedNode))
            {
                return false;
            }

            this.ScrollPanel.ScrollControlIntoView(item);
            if (this.NodeSelected != null)
            {
                this.NodeSelected(thisitem);
            }
            return true;
        }

        /// <summary>
        /// 排除指定节点，取消选中其他已选中的节点
        /// </summary>
        /// <param name="selectedItem">当前节点</param>
        /// <param name="hasSelectedNode">指示找到选中节点</param>
        internal bool UnselectChildrenExcept(ref DetailsListViewItem selectedItem, out bool hasSelectedNode)
        {
            // Other selected items are deselected through DoSelect(false), which does not call
            // back into this view. A hidden selectedItem is deselected too, yet DoItemSelected
            // still scrolls to it and raises NodeSelected. hasSelectedNode is set when
            // selectedItem is found in Items and either stays selected or was not selected.
            hasSelectedNode = false;
            if (this.Items != null && this.Items.Count > 0)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (this.Items[i] != null)
                    {
                        if (this.Items[i].Selected)
                        {
                            if (selectedItem != this.Items[i] || !this.Items[i].Visible)
                            {
                                this.Items[i].DoSelect(false);
                            }
                            else
                            {
                                hasSelectedNode = true;
                            }
                        }
                        else
                        {
                            if (selectedItem == this.Items[i])
                            {
                                hasSelectedNode = true;
                            }
                        }
                    }
                }
            }
            return true;
        }

        public void Clear()
        {
            // With Items empty, RefreshUI then removes every row control.
            this.Items.Clear();
            this.RefreshUI();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
