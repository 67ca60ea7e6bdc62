/*
 * One list row: a header strip (MainPanel, holding an optional icon and the name text) sits above
 * a DetailsPanel of stacked detail labels, and a thin line is painted along the bottom. Selection
 * sets the background colour through CheckBackColor, and the BackColorChanged handlers push it
 * down the nested panels, each copying its own colour to its children. Detail labels come from
 * NewItem and are laid out by RefreshDetailsUI, which also sets the row's height for the owning
 * view to stack on. On load and on each culture change, ApplyResources reapplies localized
 * designer values while keeping runtime state.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Rain.Controls
{
    public partial class DetailsListViewItem : UserControl
    {
        /// <summary>
        /// Text and ParentView are set before any selection, because DoSelect(true) asks ParentView
        /// to deselect the others and to raise NodeSelected with this row.
        /// </summary>
        public DetailsListViewItem(DetailsListView parent, string text, bool selected)
        {
            InitializeComponent();

            this.ParentView = parent;
            this.ItemText = text;
            if (selected)
            {
                this.DoSelect(selected);
            }
        }

        /// <summary>
        /// RefreshDetailsUI shows the labels listed here, in list order. A label that is in
        /// DetailsPanel but not in this list is removed on the next refresh.
        /// </summary>
        public List<Label> DetailLabels = new List<Label>();
        /// <summary>
        /// When false, RefreshDetailsUI sizes the row to the header only, so any details fall below
        /// the row's height.
        /// </summary>
        [JsonIgnore]
        public bool Extended = true;
        #region UI样式、事件处理

        /// <summary>
        /// Draws a 1-pixel line along the bottom pixel row, from MainPanel's left edge to its right
        /// edge.
        /// </summary>
        private void NamedTreeNode_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(
                new Pen(Color.FromArgb(255, 238, 238, 238), 1),
                this.MainPanel.Left,
                this.Height - 1,
                this.MainPanel.Right,
                this.Height - 1);
        }

        /// <summary>
        /// 主文本
        /// </summary>
        public string ItemText
        {
            get
            {
                return this.NameLabel.Text;
            }
            set
            {
                this.NameLabel.Text = value;
            }
        }

        /// <summary>
        /// 显示图标
        /// </summary>
        public bool ShowIcon
        {
            get
            {
                return this.IconPanel.Visible;
            }
            set
            {
                this.IconPanel.Visible = value;
            }
        }

        public Image Icon
        {
            get
            {
                return this.IconPictureBox.Image;
            }
            set
            {
                this.IconPictureBox.Image = value;
            }
        }

        /// <summary>
        /// Multiplier for the padding in RefreshDetailsUI. At 1 the gaps are ceil(3 × 1) = 3 and
        /// ceil(8 × 1) = 8 pixels.
        /// </summary>
        float _scale = 1;
        #endregion

        #region 选中状态
        /// <summary>
        /// Written only in DoSelect, so every selection passes through the owning view.
        /// </summary>
        bool _selected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Selected
        {
            get
            {
                return this._selected;
            }
        }
        #endregion

        #region 父视图
        DetailsListView _view;
        [JsonIgnore]
        public DetailsListView ParentView
        {
            get
            {
                return this._view;
            }
            set
            {
                if (this._view != value)
                {
                    this._view = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// 在ParentView.Items中的索引
        /// </summary>
        public int Index
        {
            // Position in ParentView.Items, found by a linear IndexOf on each read. It is -1 when
            // there is no view, no list, or this row is not in it.
            get
            {
                int ret = -1;
                if (this.ParentView != null && this.ParentView.Items != null)
                {
                    ret = this.ParentView.Items.IndexOf(this);
                }
                return ret;
            }
        }

        /// <summary>
        /// Stays -1 until the view's ShowItem places this row and sets it to the row's panel
        /// position.
        /// </summary>
        int _indexInView = -1;
        /// <summary>
        /// 当前在父控件中的真实显示位置
        /// </summary>
        [JsonIgnore]
        internal int IndexInView
        {
            get
            {
                return this._indexInView;
            }
            set
            {
                // Only a real change triggers CheckBackColor, so repeated refreshes leave the
                // colour alone.
                if (this._indexInView != value)
                {
                    this._indexInView = value;
                    this.CheckBackColor();
                }
            }
        }
        #region 鼠标状态
        /// <summary>
        /// Set and cleared by the mouse handlers below, each of which repaints only when the value
        /// flips.
        /// </summary>
        bool _isMouseOver;

        #endregion

        #region 背景色状态
        /// <summary>
        /// Created on the first hover over a clipped detail label, then shared by all of this row's
        /// labels.
        /// </summary>
        ToolTip _toolTip;
        internal void CheckBackColor()
        {
            if (this.ParentView != null)
            {
                // A selected row uses BackColor_Selected; otherwise only the first normal colour
                // is used and IndexInView is not read here.
                Color c = this._selected ? this.ParentView.BackColor_Selected : this.ParentView.BackColors_Normal[0];
                // Setting BackColor fires NamedTreeNode_BackColorChanged, which spreads the colour
                // through the sub-panels.
                if (this.BackColor != c)
                {
                    this.BackColor = c;
                }
            }
        }
        #endregion

        /// <summary>
        /// 变更选中状态
        /// </summary>
        /// <param name="selected">为True时选中，为False时取消选中</param>
        internal bool DoSelect(bool selected)
        {
            // Returns true when the state is already as asked. When selecting, _selected is set
            // before the view is told, so NodeSelected handlers see Selected as true; if the view
            // refuses, the old state is restored. Deselecting never calls the view.
            bool ret = true;
            if (this._selected != selected)
            {
                this._selected = selected;
                if (this._selected == true)
                {
                    if (this._view != null)
                    {
                        ret = this._view.DoItemSelected(this);
                    }
                }
                if (ret == false)
                {
                    this._selected = !selected;
                }
                this.CheckBackColor();
            }
            return ret;
        }
        #region 事件处理

        #region 鼠标

        /// <summary>
        /// This handler is wired to every sub-control as well, so a click anywhere on the row
        /// selects it. A click on a row that is already selected does nothing, since DoSelect sees
        /// no change.
        /// </summary>
        private void NamedTreeNode_MouseClick(object sender, MouseEventArgs e)
        {
            this.DoSelect(true);
        }

        private void NamedTreeNode_MouseEnter(object sender, EventArgs e)
        {
            if (!this._isMouseOver)
            {
                this._isMouseOver = true;
                this.Invalidate(false);
            }
        }

        private void NamedTreeNode_MouseLeave(object sender, EventArgs e)
        {
            if (this._isMouseOver)
            {
                this._isMouseOver = false;
                this.Invalidate(false);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Start of a colour chain: this copies to MainPanel and DetailsPanel, and their own
        /// handlers copy on to the icon, name and detail controls. The inequality checks skip the
        /// set when the colour already matches.
        /// </summary>
        private void NamedTreeNode_BackColorChanged(object sender, EventArgs e)
        {
            if (this.MainPanel.BackColor != this.BackColor)
            {
                this.MainPanel.BackColor = this.BackColor;
            }
            if (this.DetailsPanel.BackColor != this.BackColor)
            {
                this.DetailsPanel.BackColor = this.BackColor;
            }
        }

        private void MainPanel_BackColorChanged(object sender, EventArgs e)
        {
            if (this.IconPanel.BackColor != this.MainPanel.BackColor)
            {
                this.IconPanel.BackColor = this.MainPanel.BackColor;
            }
            if (this.NamePanel.BackColor != this.MainPanel.BackColor)
            {
                this.NamePanel.BackColor = this.MainPanel.BackColor;
            }
        }

        private void IconPanel_BackColorChanged(object sender, EventArgs e)
        {
            if (this.IconPictureBox.BackColor != this.IconPanel.BackColor)
            {
                this.IconPictureBox.BackColor = this.IconPanel.BackColor;
            }
        }

        private void NamePanel_BackColorChanged(object sender, EventArgs e)
        {
            if (this.NameLabel.BackColor != this.NamePanel.BackColor)
            {
                this.NameLabel.BackColor = this.NamePanel.BackColor;
            }
        }


        /// <summary>
        /// Runs only while DetailsPanel is visible, and copies only to visible children, so hidden
        /// labels keep their old colour. An exception on one child is swallowed and the loop goes
        /// on to the next.
        /// </summary>
        private void DetailsPanel_BackColorChanged(object sender, EventArgs e)
        {
            if (this.DetailsPanel.Visible && this.DetailsPanel.Controls.Count > 0)
            {
                try
                {
                    for (int i = 0; i < this.DetailsPanel.Controls.Count; i++)
                    {
                        try
                        {
                            if (this.DetailsPanel.Controls[i].Visible && this.DetailsPanel.Controls[i].BackColor != this.DetailsPanel.BackColor)
                            {
                                this.DetailsPanel.Controls[i].BackColor = this.DetailsPanel.BackColor;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {

                }
            }
        }


        /// <summary>
        /// Lays out the details and then sets this row's Height, which the view reads through
        /// Bottom to place the next row.
        /// </summary>
        internal void RefreshDetailsUI()
        {
            if (this.DetailLabels == null || this.DetailLabels.Count == 0)
            {
                // With no labels, the panel shrinks to a 3-pixel strip at scale 1. Having no
                // controls, it then does not count toward the row height.
                this.DetailsPanel.Controls.Clear();
                this.DetailsPanel.Height = (int)Math.Ceiling(3 * _scale);
            }
            else
            {
                // Visible labels are stacked and any controls beyond ni are removed. If every
                // label is hidden, the panel ends up empty and keeps its previous height.
                int ni = 0;
                this.RefreshItems(this.DetailLabels, ref ni);

                while (this.DetailsPanel.Controls.Count > ni)
                {
                    this.DetailsPanel.Controls.RemoveAt(ni);
                }
                if (this.DetailsPanel.Controls.Count > 0)
                {
                    // Example: the last label's Bottom is 40, so the panel height becomes 43.
                    this.DetailsPanel.Height = this.DetailsPanel.Controls[this.DetailsPanel.Controls.Count - 1].Bottom + (int)Math.Ceiling(3 * _scale);
                }
            }
            // Example at scale 1: a DetailsPanel.Bottom of 60 gives Height 68. When collapsed or
            // empty, a MainPanel.Bottom of 30 gives 38.
            if (this.Extended && this.DetailsPanel.Visible && this.DetailsPanel.Controls.Count > 0)
            {
                this.Height = this.DetailsPanel.Bottom + (int)Math.Ceiling(8 * _scale);
            }
            else
            {
                this.Height = this.MainPanel.Bottom + (int)Math.Ceiling(8 * _scale);
            }
        }


        private void RefreshItems(List<Label> items, ref int ni)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Label item = items[i];
                if (!item.Visible)
                {
                    continue;
                }
                ShowItem(ref ni, item);
            }
        }

        /// <summary>
        /// Setup runs only for a label not yet in the panel, such as one that was hidden and is
        /// shown again. Labels made by NewItem are already added and skip it. Each label's Top is
        /// the Bottom of the label before it, as with the view's rows.
        /// </summary>
        internal void ShowItem(ref int ni, Label item)
        {
            if (!this.DetailsPanel.Controls.Contains(item))
            {
                this.DetailsPanel.Controls.Add(item);
                item.Left = this.NameLabel.Left;
                item.AutoSize = true;
                item.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                item.Font = this.DetailsPanel.Font;
            }

            if (this.DetailsPanel.Controls.IndexOf(item) != ni)
            {
                this.DetailsPanel.Controls.SetChildIndex(item, ni);
            }

            int top = 0;
            if (ni > 0)
            {
                top = this.DetailsPanel.Controls[ni - 1].Bottom;
            }

            if (item.Top != top)
            {
                item.Top = top;
            }
            ni++;
        }


        private void NewItem_MouseLeave(object sender, EventArgs e)
        {
            // Only ShowAlways is cleared. The tooltip text set on hover stays attached to the
            // label.
            if (_toolTip != null)
            {
                _toolTip.ShowAlways = false;
            }
        }

        private void NewItem_MouseEnter(object sender, EventArgs e)
        {
            Label label = sender as Label;
            // A label whose right edge passes the panel width is cut off, so its full text is set
            // as its tooltip. Labels that fit are left as they are.
            if (label != null && label.Right > this.DetailsPanel.Width)
            {
                if (_toolTip == null)
                {
                    _toolTip = new ToolTip();
                }
                _toolTip.ToolTipIcon = ToolTipIcon.None;
                _toolTip.IsBalloon = false;
                _toolTip.SetToolTip(label, label.Text);
            }

        }

        /// <summary>
        /// Places the new label below the last control now in DetailsPanel and adds it to both the
        /// panel and DetailLabels. Row height is not updated here; RefreshDetailsUI must run before
        /// the label counts toward it.
        /// </summary>
        private Label NewItem( string text)
        {
            Label label = new Label();
            int top = 0;
            if (this.DetailsPanel.Controls.Count > 0)
            {
                top = this.DetailsPanel.Controls[this.DetailsPanel.Controls.Count - 1].Bottom;
            }
            label.Text = text;
            label.AutoSize = true;
            label.Font = this.DetailsPanel.Font;
            label.Left = this.NameLabel.Left;
            label.Top = top;
            label.BackColor = this.DetailsPanel.BackColor;
            label.ForeColor = Color.FromArgb(102, 102, 102);
            this.DetailsPanel.Controls.Add(label);
            DetailLabels.Add(label);
            label.MouseEnter += NewItem_MouseEnter;
            label.MouseLeave += NewItem_MouseLeave;
            return label;
        }

        internal static Label NewItem(DetailsListViewItem parentViewItem, string text)
        {
            // Returns null when no row is given.
            if (parentViewItem != null)
            {
                return parentViewItem.NewItem(text);
            }
            return null;
        }


        /// <summary>
        /// This subscription is paired with the removal in Dispose.
        /// </summary>
        private void NamedTreeNode_Load(object sender, EventArgs e)
        {
            this.ApplyResources();
            ResourcesManager.CultureChanged += this.ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            this.ApplyResources();
        }

        internal void ApplyResources()
        {
            // Invoke runs the body synchronously on the thread that owns this control's handle,
            // whatever thread raises CultureChanged, and it needs the handle to exist.
            this.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsListViewItem));
                    CultureInfo culture = ResourcesManager.CurrentResourcesCulture;
                    MainPanel.SuspendLayout();
                    NamePanel.SuspendLayout();
                    IconPanel.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(IconPictureBox)).BeginInit();
                    this.SuspendLayout();

                    Color color1;

                    // Each ApplyResources call resets a control to its designer values for the
                    // culture. Runtime state that would otherwise be lost (back colours, icon
                    // visibility and image, name text and fore colour) is saved first and put back
                    // if it changed.
                    color1 = this.MainPanel.BackColor;
                    resources.ApplyResources(this.MainPanel, "MainPanel", culture);
                    if (color1 != this.MainPanel.BackColor)
                    {
                        this.MainPanel.BackColor = color1;
                    }

                    color1 = this.NamePanel.BackColor;
                    resources.ApplyResources(this.NamePanel, "NamePanel", culture);
                    if (color1 != this.NamePanel.BackColor)
                    {
                        this.NamePanel.BackColor = color1;
                    }

                    bool iconVisible = this.IconPanel.Visible;
                    color1 = this.IconPanel.BackColor;
                    resources.ApplyResources(this.IconPanel, "IconPanel", culture);
                    if (iconVisible != this.IconPanel.Visible)
                    {
                        this.IconPanel.Visible = iconVisible;
                    }
                    if (color1 != this.IconPanel.BackColor)
                    {
                        this.IconPanel.BackColor = color1;
                    }

                    string text1 = this.NameLabel.Text;
                    color1 = this.NameLabel.BackColor;
                    Color color2 = this.NameLabel.ForeColor;
                    resources.ApplyResources(this.NameLabel, "NameLabel", culture);
                    if (text1 != this.NameLabel.Text)
                    {
                        this.NameLabel.Text = text1;
                    }
                    if (color1 != this.NameLabel.BackColor)
                    {
                        this.NameLabel.BackColor = color1;
                    }
                    if (color2 != this.NameLabel.ForeColor)
                    {
                        this.NameLabel.ForeColor = color2;
                    }

                    Image image1 = this.IconPictureBox.Image;
                    color1 = this.IconPictureBox.BackColor;
                    resources.ApplyResources(this.IconPictureBox, "IconPictureBox", culture);
                    if (image1 != this.IconPictureBox.Image)
                    {
                        this.IconPictureBox.Image = image1;
                    }
                    if (color1 != this.IconPictureBox.BackColor)
                    {
                        this.IconPictureBox.BackColor = color1;
                    }

                    resources.ApplyResources(this.DetailsPanel, "DetailsPanel", culture);

                    resources.ApplyResources(this, "$this", culture);

                    MainPanel.ResumeLayout(false);
                    NamePanel.ResumeLayout(false);
                    NamePanel.PerformLayout();
                    IconPanel.ResumeLayout(false);
                    ((System.ComponentModel.ISupportInitialize)(IconPictureBox)).EndInit();
                    this.ResumeLayout(false);
                    // The reapplied resources can move or resize the panels, so the details and
                    // the row height are recomputed.
                    RefreshDetailsUI();
                }
                catch
                {
                }
            }));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
            // Removes the handler added in NamedTreeNode_Load, so culture changes no longer reach
            // this disposed row.
            ResourcesManager.CultureChanged -= this.ResourcesManager_CultureChanged;
        }
    }
}
