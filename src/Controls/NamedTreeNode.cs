/*
 * Shows one row of a custom tree as a WinForms user control: an icon, a name label, a hover rename
 * link, and an inline editor with a text box and OK and Cancel buttons. Selecting the row,
 * starting an edit, renaming it and closing the editor are all reported to the owning
 * NamedTreeView, which can refuse by returning false; the node then keeps its earlier state. Each
 * node holds its children in Nodes and a link to its parent, and recursive helpers walk that list
 * to clear other selections and close other edits. Background colour is picked from selection and
 * row position, then passed down the child controls through chained BackColorChanged handlers.
 * Localized resources are applied again on load and whenever the culture changes, without losing
 * runtime state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Rain.Controls
{
    public class NamedTreeNode : UserControl
    {
        #region constructor and destructor

        /// <summary>
        /// When false, the rename link is kept hidden and DoBeginEdit returns false.
        /// </summary>
        private bool _canEdit = true;

        /// <summary>
        /// Child nodes, exposed as a public list. Index looks up this node's position in its
        /// parent's list, and the recursive helpers below skip null entries.
        /// </summary>
        public List<NamedTreeNode> Nodes = new List<NamedTreeNode>();

        /// <summary>
        /// The tree view is taken from the parent. With a null parent it stays null until set, so
        /// selection and edits notify no view and CheckBackColor does nothing.
        /// </summary>
        public NamedTreeNode(NamedTreeNode parent, String name, bool selected, bool editing)
        {
            InitializeComponent();

            this.ParentNode = parent;
            if (parent != null)
                this.TreeView = parent.TreeView;

            this.NameLabel.Text = name;
            // DoSelect reports to the tree view, which may refuse; the node then stays unselected.
            if (selected)
                this.DoSelect(selected);
            if (editing)
                this.DoBeginEdit();
        }

        #endregion

        #region customized properties

        /// <summary>
        /// Writes go straight to the label and bypass DoNodeNameModified, so the tree view is not
        /// asked about the new name.
        /// </summary>
        public string NodeName
        {
            get { return NameLabel.Text; }
            set { NameLabel.Text = value; }
        }

        public bool ShowIcon
        {
            get { return IconPanel.Visible; }
            set { IconPanel.Visible = value; }
        }

        public Image Icon
        {
            get { return IconPictureBox.Image; }
            set { IconPictureBox.Image = value; }
        }

        /// <summary>
        /// Turning editing off hides the rename link at once but does not close an editor that is
        /// already open.
        /// </summary>
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                _canEdit = value;
                if (!_canEdit && this.RenameLabel.Visible)
                    this.RenameLabel.Visible = false;
            }
        }

        /// <summary>
        /// Edit state is read from the editor panel's visibility, which ApplyResources takes care
        /// to preserve.
        /// </summary>
        [JsonIgnore]
        public bool IsEditing
        {
            get { return NameEditPanel.Visible; }
        }

        private bool _selected;
        /// <summary>
        /// Read-only; it changes only through DoSelect, so the tree view can refuse a selection.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
        }

        [JsonIgnore]
        public NamedTreeNode ParentNode
        {
            get;
            set;
        }

        private NamedTreeView _treeView;
        [JsonIgnore]
        public NamedTreeView TreeView
        {
            get { return _treeView; }
            set
            {
                if (_treeView != value)
                    _treeView = value;
            }
        }

        /// <summary>
        /// Returns -1 for a node without a parent, or one missing from its parent's Nodes list.
        /// </summary>
        public int Index
        {
            get
            {
                int index = -1;
                if (ParentNode != null && ParentNode.Nodes != null)
                    index = ParentNode.Nodes.IndexOf(this);
                return index;
            }
        }

        /// <summary>
        /// Row position in the view; its parity picks the alternating background. For example, 4
        /// selects BackColors_Normal[0] and 5 selects [1].
        /// </summary>
        [JsonIgnore]
        internal int IndexInView
        {
            get { return _indexInView; }
            set
            {
                if (_indexInView != value)
                {
                    _indexInView = value;
                    //dont check border color, avoid refresh twice.
                    CheckBackColor();
                }
            }
        }
        private int _indexInView;

        #endregion

        #region control events

        private void TextBoxBorderPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Set while the pointer is over the node or one of its child controls; Paint uses it to
        /// draw the hover border.
        /// </summary>
        private bool _isMouseOver;
        [JsonIgnore]
        public bool Extended;

        private void NamedTreeNode_Paint(object sender, PaintEventArgs e)
        {
            // The separator is drawn only for an extended node that has children, along the bottom
            // pixel row.
            if (Extended && Nodes.Count > 0)
            {
                Color lineColor = Color.FromArgb(0xff, 0xc8, 0xc8, 0xc8);
                e.Graphics.DrawLine(new Pen(lineColor, 1), 0,
                    this.Height - 1, this.Width - 1, this.Height - 1);
            }

            // Selected or hovered rows get a one-pixel blue frame. Width-1 and Height-1 keep the
            // right and bottom edges inside the client area.
            if (Selected || _isMouseOver)
            {
                Color borderColor = Color.FromArgb(0xff, 0x63, 0x9e, 0xf4);
                e.Graphics.DrawRectangle(new Pen(borderColor, 1), 0, 0,
                    this.Width - 1, this.Height - 1);
            }
        }

        private void NamedTreeNode_BackColorChanged(object sender, EventArgs e)
        {
            // Start of the colour chain: this control, then MainPanel, then IconPanel and
            // NamePanel, then the picture box, editor panel and labels. Each step only sets the
            // colour when it differs.
            if (MainPanel.BackColor != this.BackColor)
            {
                MainPanel.BackColor = this.BackColor;
            }
        }

        private void NameCancelButton_MouseEnter(object sender, EventArgs e)
        {
            NameCancelButton.BackgroundImage = Properties.Resources.no_blue_over;
        }

        private void NameCancelButton_MouseLeave(object sender, EventArgs e)
        {
            NameCancelButton.BackgroundImage = Properties.Resources.no_blue;
        }

        private void NameOKButton_MouseEnter(object sender, EventArgs e)
        {
            NameOKButton.BackgroundImage = Properties.Resources.yes_blue_over;
        }

        private void NameOKButton_MouseLeave(object sender, EventArgs e)
        {
            NameOKButton.BackgroundImage = Properties.Resources.yes_blue;
        }
        #endregion

        #region inner methods and subs

        private void MainPanel_BackColorChanged(object sender, EventArgs e)
        {
            if (IconPanel.BackColor != MainPanel.BackColor)
            {
                IconPanel.BackColor = MainPanel.BackColor;
            }

            if (NamePanel.BackColor != MainPanel.BackColor)
            {
                NamePanel.BackColor = MainPanel.BackColor;
            }
        }

        private void IconPanel_BackColorChanged(object sender, EventArgs e)
        {
            if (IconPictureBox.BackColor != IconPanel.BackColor)
            {
                IconPictureBox.BackColor = IconPanel.BackColor;
            }
        }

        private void NamePanel_BackColorChanged(object sender, EventArgs e)
        {
            if (NameEditPanel.BackColor != NamePanel.BackColor)
            {
                NameEditPanel.BackColor = NamePanel.BackColor;
            }

            if (NameLabel.BackColor != NamePanel.BackColor)
            {
                NameLabel.BackColor = NamePanel.BackColor;
            }

            if (RenameLabel.BackColor != NamePanel.BackColor)
            {
                RenameLabel.BackColor = NamePanel.BackColor;
            }
        }

        /// <summary>
        /// Selected nodes take the view's selected colour; others take the alternating normal
        /// colour. Nothing changes without a tree view. Called after DoSelect and whenever
        /// IndexInView changes.
        /// </summary>
        internal void CheckBackColor()
        {
            if (TreeView != null)
            {
                if (Selected)
                {
                    if (this.BackColor != TreeView.BackColor_Selected)
                        this.BackColor = TreeView.BackColor_Selected;
                }
                else
                {
                    Color c = TreeView.BackColors_Normal[IndexInView % 2];
                    if (this.BackColor != c)
                        this.BackColor = c;
                }
            }
        }

        /// <summary>
        /// Depth-first walk. It deselects every descendant except selectedNode, and deselects
        /// selectedNode too if it is hidden. hasSelectedNode tells the caller whether selectedNode
        /// lies in this subtree. If it does and this node is not Extended, the selection moves up
        /// to this node and the ref is updated, so ancestors see this node as the selected one.
        /// Returns false only when the tree view refuses to select this node.
        /// </summary>
        internal bool UnselectChildrenExcept(ref NamedTreeNode selectedNode, out bool hasSelectedNode)
        {
            hasSelectedNode = false;
            if (Nodes != null && Nodes.Count > 0)
            {
                for (int index = 0; index < Nodes.Count; index++)
                {
                    if (Nodes[index] != null)
                    {
                        try
                        {
                            bool sbNodeHasSelected = false;
                            // Trace: root, then A (not Extended), then a selected B. In A, B
                            // matches, so A deselects B, selects itself and sets selectedNode to
                            // A. Back in root, A then counts as the selected child.
                            Nodes[index].UnselectChildrenExcept(ref selectedNode, out sbNodeHasSelected);
                            if (sbNodeHasSelected)
                                hasSelectedNode = true;
                        }
                        catch
                        {
                        }
                        if (Nodes[index].Selected)
                        {
                            // A selected node that is hidden loses its selection even when it is
                            // selectedNode, and then does not count as found.
                            if (selectedNode != Nodes[index] || !Nodes[index].Visible)
                                Nodes[index].DoSelect(false);
                            else
                                hasSelectedNode = true;
                        }
                        else if (selectedNode == Nodes[index])
                            hasSelectedNode = true;
                    }
                }

                // The selection sits inside a subtree that is not extended, so it is shown on this
                // node instead.
                if (hasSelectedNode && !Extended)
                {
                    selectedNode.DoSelect(false);
                    if (!DoSelect(true))
                        return false;

                    selectedNode = this;
                }
            }
            return true;
        }

        /// <summary>
        /// The flag is set before DoNodeSelected so the view sees the new state, and it is set back
        /// if the view refuses. Deselecting never asks the view. Returns true when nothing changes.
        /// </summary>
        internal bool DoSelect(bool selected)
        {
            bool success = true;

            if (_selected != selected)
            {
                _selected = selected;
                if (_selected && _treeView != null)
                {
                    success = _treeView.DoNodeSelected(this);
                }
                if (!success)
                    _selected = !selected;
                // Runs after a refusal too, so the colour always matches the final state.
                CheckBackColor();
            }
            return success;
        }

        /// <summary>
        /// Depth-first, this node before its children, it commits every open editor except the one
        /// on node. It stops at the first refused commit, so later nodes stay in edit mode.
        /// </summary>
        internal bool EndChildrenEditExcept(NamedTreeNode node)
        {
            if (this != node && IsEditing)
            {
                if (!DoEndEdit())
                    return false;
            }

            if (Nodes != null && Nodes.Count > 0)
            {
                for (int index = 0; index < Nodes.Count; index++)
                {
                    if (Nodes[index] != null)
                    {
                        if (!Nodes[index].EndChildrenEditExcept(node))
                            return false;
                    }
                }
            }

            return true;
        }

        private void RenameLabel_Click(object sender, EventArgs e)
        {
            DoBeginEdit();
        }

        internal bool DoBeginEdit()
        {
            // The link is hidden even when editing is not allowed.
            this.RenameLabel.Visible = false;

            if (CanEdit)
            {
                // If the editor is already open, the view is not asked again; the text box only
                // gets focus back.
                if (!NameEditPanel.Visible)
                {
                    if (_treeView != null)
                    {
                        if (!_treeView.DoNodeBeginEdit(this))
                            return false;
                    }
                    // The text box is filled before it is shown, so each edit starts from the
                    // current name and earlier typing is dropped.
                    NameTextBox.Text = NameLabel.Text;
                    NameEditPanel.Visible = true;
                }
                NameTextBox.Focus();
                NameTextBox.SelectAll();

                return true;
            }
            return false;
        }

        private void NameOKButton_Click(object sender, EventArgs e)
        {
            DoEndEdit();
        }

        private void NameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only plain Enter commits; Enter with a modifier key falls through to the text box.
            if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None)
            {
                e.Handled = true;
                DoEndEdit();
            }
        }

        /// <summary>
        /// Commits the typed name. When Tag is an Int32 and the name is unchanged, the editor
        /// closes without asking the view. In every other case the view gets the text by ref and
        /// may change it or refuse; after a refusal the editor stays open and false is returned.
        /// </summary>
        private bool DoEndEdit()
        {
            bool success = true;

            string newName = NameTextBox.Text;
            if (!(Tag is Int32 && NameLabel.Text == newName))
            {
                if (_treeView != null)
                {
                    success = _treeView.DoNodeNameModified(this, ref newName);
                }

                if (success)
                {
                    if (NameLabel.Text != newName)
                        NameLabel.Text = newName;
                    OnEndEdit();
                }
            }
            else
                OnEndEdit();
            return success;
        }

        /// <summary>
        /// Cancel hides the editor and keeps the label unchanged.
        /// </summary>
        private void NameCancelButton_Click(object sender, EventArgs e)
        {
            OnEndEdit();
        }

        /// <summary>
        /// sendMessage false closes the editor without telling the view. The view is told only when
        /// the editor was open, so repeated calls send one notification.
        /// </summary>
        internal void OnEndEdit(bool sendMessage = true)
        {
            if (NameEditPanel.Visible)
            {
                NameEditPanel.Visible = false;
                if (sendMessage && _treeView != null)
                {
                    _treeView.OnNodeEndEdit(this);
                }
            }
        }

        /// <summary>
        /// Also wired to the panels, labels and picture box, so a click anywhere on the row selects
        /// it.
        /// </summary>
        private void NamedTreeNode_MouseClick(object sender, MouseEventArgs e)
        {
            DoSelect(true);
        }

        private void NamedTreeNode_MouseEnter(object sender, EventArgs e)
        {
            // Enter events from child controls reach this handler too, and the flag avoids a
            // repaint for each one.
            if (!_isMouseOver)
            {
                _isMouseOver = true;
                this.Invalidate(false);
            }

            // The rename link appears on hover only when the node is editable and not being
            // edited.
            if (!RenameLabel.Visible && !NameEditPanel.Visible && CanEdit)
            {
                RenameLabel.Visible = true;
            }
        }

        private void NamedTreeNode_MouseLeave(object sender, EventArgs e)
        {
            if (_isMouseOver)
            {
                _isMouseOver = false;
                this.Invalidate(false);
            }

            // Leave also fires when the pointer moves onto one of the node's own child controls,
            // so the link is hidden only when the pointer is really outside the node's bounds.
            if (RenameLabel.Visible)
            {
                //special process
                Point pt = this.PointToClient(Control.MousePosition);
                if (pt.X < 0 || pt.Y < 0 || pt.X >= this.Width || pt.Y >= this.Height)
                    RenameLabel.Visible = false;
            }
        }

        #endregion

        #region i18n

        /// <summary>
        /// Subscribes to culture changes; Dispose removes the subscription.
        /// </summary>
        private void NamedTreeNode_Load(object sender, EventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += this.ResourcesManager_CultureChanged;
        }

        void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        /// <summary>
        /// Applies the current culture's resources to each child control. Colours, visibility, text
        /// and image that the resources would overwrite are saved first and put back afterwards, so
        /// a language switch keeps the selection colour, edit state, node name and icon. Layout is
        /// suspended so it runs once at the end.
        /// </summary>
        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NamedTreeNode));
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;
            this.MainPanel.SuspendLayout();
            this.NamePanel.SuspendLayout();
            this.NameEditPanel.SuspendLayout();
            this.TextBoxBorderPanel.SuspendLayout();
            this.IconPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
            this.SuspendLayout();
            Color OldColor = this.MainPanel.BackColor;
            resources.ApplyResources(this.MainPanel, "MainPanel", culture);
            if (OldColor != this.MainPanel.BackColor) this.MainPanel.BackColor = OldColor;
            OldColor = this.NamePanel.BackColor;
            resources.ApplyResources(this.NamePanel, "NamePanel", culture);
            if (OldColor != this.NamePanel.BackColor) this.NamePanel.BackColor = OldColor;
            Boolean OldBoolean;
            OldBoolean = this.NameEditPanel.Visible;
            OldColor = this.NameEditPanel.BackColor;
            resources.ApplyResources(this.NameEditPanel, "NameEditPanel", culture);
            if (OldBoolean != this.NameEditPanel.Visible) this.NameEditPanel.Visible = OldBoolean;
            if (OldColor != this.NameEditPanel.BackColor) this.NameEditPanel.BackColor = OldColor;
            resources.ApplyResources(this.TextBoxBorderPanel, "TextBoxBorderPanel", culture);
            String OldString;
            OldString = this.NameTextBox.Text;
            resources.ApplyResources(this.NameTextBox, "NameTextBox", culture);
            if (OldString != this.NameTextBox.Text) this.NameTextBox.Text = OldString;
            resources.ApplyResources(this.NameCancelButton, "NameCancelButton", culture);
            resources.ApplyResources(this.NameOKButton, "NameOKButton", culture);
            OldBoolean = this.RenameLabel.Visible;
            OldColor = this.RenameLabel.BackColor;
            Color OldColor2 = this.RenameLabel.ForeColor;
            resources.ApplyResources(this.RenameLabel, "RenameLabel", culture);
            if (OldBoolean != this.RenameLabel.Visible) this.RenameLabel.Visible = OldBoolean;
            if (OldColor != this.RenameLabel.BackColor) this.RenameLabel.BackColor = OldColor;
            if (OldColor2 != this.RenameLabel.ForeColor) this.RenameLabel.ForeColor = OldColor2;
            OldString = this.NameLabel.Text;
            OldColor = this.NameLabel.BackColor;
            OldColor2 = this.NameLabel.ForeColor;
            resources.ApplyResources(this.NameLabel, "NameLabel", culture);
            if (OldString != this.NameLabel.Text) this.NameLabel.Text = OldString;
            if (OldColor != this.NameLabel.BackColor) this.NameLabel.BackColor = OldColor;
            if (OldColor2 != this.NameLabel.ForeColor) this.NameLabel.ForeColor = OldColor2;
            OldBoolean = this.IconPanel.Visible;
            OldColor = this.IconPanel.BackColor;
            resources.ApplyResources(this.IconPanel, "IconPanel", culture);
            if (OldBoolean != this.IconPanel.Visible) this.IconPanel.Visible = OldBoolean;
            if (OldColor != this.IconPanel.BackColor) this.IconPanel.BackColor = OldColor;
            Image OldImage;
            OldImage = this.IconPictureBox.Image;
            OldColor = this.IconPictureBox.BackColor;
            resources.ApplyResources(this.IconPictureBox, "IconPictureBox", culture);
            if (OldImage != this.IconPictureBox.Image) this.IconPictureBox.Image = OldImage;
            if (OldColor != this.IconPictureBox.BackColor) this.IconPictureBox.BackColor = OldColor;
            resources.ApplyResources(this, "$this", culture);
            this.MainPanel.ResumeLayout(false);
            this.NamePanel.ResumeLayout(false);
            this.NamePanel.PerformLayout();
            this.NameEditPanel.ResumeLayout(false);
            this.TextBoxBorderPanel.ResumeLayout(false);
            this.TextBoxBorderPanel.PerformLayout();
            this.IconPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Removing the handler from the static CultureChanged event stops a disposed node from
        /// being called and from being kept alive by that event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            ResourcesManager.CultureChanged -= this.ResourcesManager_CultureChanged;
        }

        #endregion

        #region auto generated codes
        private IContainer components;
        private Panel MainPanel;
        private PictureBox IconPictureBox;
        private Label RenameLabel;
        private Label NameLabel;
        private Panel NameEditPanel;
        private TextBox NameTextBox;
        private Button NameCancelButton;
        private Button NameOKButton;
        private Panel TextBoxBorderPanel;
        private Panel IconPanel;
        private Panel NamePanel;

        /// <summary>
        /// Builds the control tree. MainPanel holds NamePanel and IconPanel; NamePanel holds the
        /// editor panel, the rename link and the name label; the editor panel holds the text box
        /// frame and both buttons. Click and hover handlers are wired on most children so the whole
        /// row responds as one.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NamedTreeNode));
            this.MainPanel = new System.Windows.Forms.Panel();
            this.NamePanel = new System.Windows.Forms.Panel();
            this.NameEditPanel = new System.Windows.Forms.Panel();
            this.TextBoxBorderPanel = new System.Windows.Forms.Panel();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.NameCancelButton = new System.Windows.Forms.Button();
            this.NameOKButton = new System.Windows.Forms.Button();
            this.RenameLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.IconPanel = new System.Windows.Forms.Panel();
            this.IconPictureBox = new System.Windows.Forms.PictureBox();
            this.MainPanel.SuspendLayout();
            this.NamePanel.SuspendLayout();
            this.NameEditPanel.SuspendLayout();
            this.TextBoxBorderPanel.SuspendLayout();
            this.IconPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.Controls.Add(this.NamePanel);
            this.MainPanel.Controls.Add(this.IconPanel);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.BackColorChanged += new System.EventHandler(this.MainPanel_BackColorChanged);
            // 
            // NamePanel
            // 
            this.NamePanel.Controls.Add(this.NameEditPanel);
            this.NamePanel.Controls.Add(this.RenameLabel);
            this.NamePanel.Controls.Add(this.NameLabel);
            resources.ApplyResources(this.NamePanel, "NamePanel");
            this.NamePanel.Name = "NamePanel";
            this.NamePanel.BackColorChanged += new System.EventHandler(this.NamePanel_BackColorChanged);
            this.NamePanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.NamePanel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.NamePanel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // NameEditPanel
            // 
            this.NameEditPanel.Controls.Add(this.TextBoxBorderPanel);
            this.NameEditPanel.Controls.Add(this.NameCancelButton);
            this.NameEditPanel.Controls.Add(this.NameOKButton);
            resources.ApplyResources(this.NameEditPanel, "NameEditPanel");
            this.NameEditPanel.Name = "NameEditPanel";
            // 
            // TextBoxBorderPanel
            // 
            resources.ApplyResources(this.TextBoxBorderPanel, "TextBoxBorderPanel");
            this.TextBoxBorderPanel.BackColor = System.Drawing.Color.White;
            this.TextBoxBorderPanel.Controls.Add(this.NameTextBox);
            this.TextBoxBorderPanel.Name = "TextBoxBorderPanel";
            this.TextBoxBorderPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TextBoxBorderPanel_Paint);
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.BackColor = System.Drawing.Color.White;
            this.NameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.NameTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NameTextBox_KeyDown);
            // 
            // NameCancelButton
            // 
            resources.ApplyResources(this.NameCancelButton, "NameCancelButton");
            this.NameCancelButton.BackgroundImage = global::Rain.Properties.Resources.no_blue;
            this.NameCancelButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(158)))), ((int)(((byte)(244)))));
            this.NameCancelButton.FlatAppearance.BorderSize = 0;
            this.NameCancelButton.Name = "NameCancelButton";
            this.NameCancelButton.UseVisualStyleBackColor = true;
            this.NameCancelButton.Click += new System.EventHandler(this.NameCancelButton_Click);
            this.NameCancelButton.MouseEnter += new System.EventHandler(this.NameCancelButton_MouseEnter);
            this.NameCancelButton.MouseLeave += new System.EventHandler(this.NameCancelButton_MouseLeave);
            // 
            // NameOKButton
            // 
            resources.ApplyResources(this.NameOKButton, "NameOKButton");
            this.NameOKButton.BackgroundImage = global::Rain.Properties.Resources.yes_blue;
            this.NameOKButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(158)))), ((int)(((byte)(244)))));
            this.NameOKButton.FlatAppearance.BorderSize = 0;
            this.NameOKButton.Name = "NameOKButton";
            this.NameOKButton.UseVisualStyleBackColor = true;
            this.NameOKButton.Click += new System.EventHandler(this.NameOKButton_Click);
            this.NameOKButton.MouseEnter += new System.EventHandler(this.NameOKButton_MouseEnter);
            this.NameOKButton.MouseLeave += new System.EventHandler(this.NameOKButton_MouseLeave);
            // 
            // RenameLabel
            // 
            resources.ApplyResources(this.RenameLabel, "RenameLabel");
            this.RenameLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RenameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.RenameLabel.Name = "RenameLabel";
            this.RenameLabel.Click += new System.EventHandler(this.RenameLabel_Click);
            this.RenameLabel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.RenameLabel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.NameLabel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.NameLabel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // IconPanel
            // 
            this.IconPanel.Controls.Add(this.IconPictureBox);
            resources.ApplyResources(this.IconPanel, "IconPanel");
            this.IconPanel.Name = "IconPanel";
            this.IconPanel.BackColorChanged += new System.EventHandler(this.IconPanel_BackColorChanged);
            this.IconPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.IconPanel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.IconPanel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // IconPictureBox
            // 
            resources.ApplyResources(this.IconPictureBox, "IconPictureBox");
            this.IconPictureBox.Image = global::Rain.Properties.Resources.RainClassroom;
            this.IconPictureBox.InitialImage = global::Rain.Properties.Resources.RainClassroom;
            this.IconPictureBox.Name = "IconPictureBox";
            this.IconPictureBox.TabStop = false;
            this.IconPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.IconPictureBox.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.IconPictureBox.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // NamedTreeNode
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.MainPanel);
            this.Name = "NamedTreeNode";
            this.Load += new System.EventHandler(this.NamedTreeNode_Load);
            this.BackColorChanged += new System.EventHandler(this.NamedTreeNode_BackColorChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.NamedTreeNode_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            this.MainPanel.ResumeLayout(false);
            this.NamePanel.ResumeLayout(false);
            this.NamePanel.PerformLayout();
            this.NameEditPanel.ResumeLayout(false);
            this.TextBoxBorderPanel.ResumeLayout(false);
            this.TextBoxBorderPanel.PerformLayout();
            this.IconPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
