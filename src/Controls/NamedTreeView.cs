/*
 * Shows a tree of NamedTreeNode controls as one flat, vertically stacked list inside
 * ContainerPanel, which sits within ScrollPanel. RefreshUI walks the tree depth-first from a
 * RootNode that is never drawn. It places every visible node, and the children of expanded ones,
 * at consecutive row indices, then removes leftover controls. Nodes call back into the internal Do
 * and On methods for selection, renaming and editing. These coordinate through RootNode's unselect
 * and end-edit helpers before raising the public events. GetNewName keeps sibling names distinct
 * through Utils.GetName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Rain.Controls
{
    /// <summary>
    /// 命名树形控件
    /// </summary>
    public partial class NamedTreeView : UserControl
    {
        // 根节点
        public NamedTreeNode RootNode;

        /// <summary>
        /// 构造函数
        /// </summary>
        public NamedTreeView()
        {
            InitializeComponent();
            // The root is only a container. Layout starts from its children, and it is marked
            // expanded, not editable and without an icon so it never acts as a visible row.
            RootNode = new NamedTreeNode(null, "Root", false, false);
            RootNode.Extended = true;
            RootNode.CanEdit = false;
            RootNode.ShowIcon = false;
            RootNode.TreeView = this;
        }

        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NamedTreeView_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 刷新用户界面
        /// </summary>
        internal void RefreshUI()
        {
            // An empty tree removes every node control from the panel.
            if (RootNode == null || RootNode.Nodes == null || RootNode.Nodes.Count == 0)
            {
                ContainerPanel.Controls.Clear();
            }
            else
            {
                // ni counts rows placed so far. After the walk, placed nodes sit at child indices
                // 0 to ni-1, so anything from index ni on is stale. With 5 controls and 3 rows
                // placed, indices 3 and 4 are removed.
                int ni = 0;
                RefreshChild(RootNode, ref ni);

                while (ContainerPanel.Controls.Count > ni)
                {
                    ContainerPanel.Controls.RemoveAt(ni);
                }
            }
        }

        /// <summary>
        /// 刷新某节点下的所有子节点
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="ni"></param>
        private void RefreshChild(NamedTreeNode parent, ref int ni)
        {
            for (int ti = 0; ti < parent.Nodes.Count; ti++)
            {
                NamedTreeNode node = parent.Nodes[ti];
                // An invisible node is skipped together with its whole subtree, because children
                // are laid out only from inside ShowNode.
                if (node.Visible)
                {
                    ShowNode(ref ni, node);
                }
            }
        }

        /// <summary>
        /// 显示某节点
        /// </summary>
        /// <param name="ni"></param>
        /// <param name="node"></param>
        internal void ShowNode(ref int ni, NamedTreeNode node)
        {
            if (!ContainerPanel.Controls.Contains(node))
            {
                // A node added for the first time is sized to the full panel width and anchored so
                // it follows later width changes.
                ContainerPanel.Controls.Add(node);
                node.Left = 0;
                node.Width = ContainerPanel.Width;
                node.Height = NodeHeight;
                node.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }

            // The child index is kept equal to the row number, which RefreshUI relies on when it
            // trims stale controls from the end.
            if (ContainerPanel.Controls.IndexOf(node) != ni)
            {
                ContainerPanel.Controls.SetChildIndex(node, ni);
            }

            if (node.IndexInView != ni)
            {
                node.IndexInView = ni;
            }

            // With NodeHeight 50, row 3 is placed at top 150.
            int nodeTop = NodeHeight * ni;
            if (node.Top != nodeTop)
            {
                node.Top = nodeTop;
            }
            ni++;

            // Children follow their parent directly, so an expanded subtree takes the rows right
            // after its parent.
            if (node.Extended)
            {
                RefreshChild(node, ref ni);
            }
        }

        /// <summary>
        /// 新建一个树形节点
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="nameBase"></param>
        /// <param name="selected"></param>
        /// <param name="editing"></param>
        /// <param name="icon"></param>
        /// <param name="canEdit"></param>
        /// <returns></returns>
        internal static NamedTreeNode NewTreeNode(NamedTreeNode parent, string nameBase, bool selected, bool editing, Image icon, bool canEdit)
        {
            // nameBase may be replaced with a name that is unique among the parent's children.
            // With no parent it is left as given.
            GetNewName(parent, null, ref nameBase);

            NamedTreeNode node = new NamedTreeNode(parent, nameBase, selected, editing);
            // New nodes start collapsed, so their children are not laid out until they are
            // expanded.
            node.Extended = false;

            if (icon != null)
            {
                node.Icon = icon;
                node.ShowIcon = true;
            }
            else
            {
                node.ShowIcon = false;
            }

            node.CanEdit = canEdit;

            return node;
        }

        // 节点背景的选中颜色
        public Color BackColor_Selected = Color.FromArgb(177, 206, 249);

        // 节点背景的不选中颜色
        public Color[] BackColors_Normal = new Color[] { Color.White, Color.FromArgb(248, 248, 248) };

        // 节点高度
        public int NodeHeight = 50;

        /// <summary>
        /// 节点选中事件
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        internal bool DoNodeSelected(NamedTreeNode node)
        {
            NamedTreeNode selectedNode = node;
            bool canceled = false;
            // Both steps must succeed before anything else happens. selectedNode is passed by ref,
            // so the event may receive a different node than the one scrolled into view.
            if (RootNode.UnselectChildrenExcept(ref selectedNode, out canceled))
            {
                // Passing RootNode as the exception means editing is ended on every node in the
                // tree.
                if (RootNode.EndChildrenEditExcept(RootNode))
                {
                    // 使该节点可见
                    ScrollPanel.ScrollControlIntoView(node);

                    if (NodeSelected != null)
                    {
                        NodeSelected(selectedNode);
                    }

                    return true;
                }
            }
            // If either step fails, no scrolling happens and NodeSelected is not raised.
            return false;
        }

        /// <summary>
        /// 节点重命名事件
        /// </summary>
        /// <param name="node"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        internal bool DoNodeNameModified(NamedTreeNode node, ref string newName)
        {
            bool done = false;

            if (node != null)
            {
                // A true result means the requested name clashed with a sibling. By this point
                // newName already holds the value returned by Utils.GetName, so the warning shows
                // that adjusted name.
                if (GetNewName(node.ParentNode, node, ref newName))
                {
                    // The default button is No, so anything but an explicit Yes rejects the rename
                    // without calling the handler.
                    if (System.Windows.Forms.MessageBoxManager.Show(string.Format(Properties.Resources.String_NAMELIST_WARNINGMSG_NAMEEXISTSFORMAT_GENERAL, newName), Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return false;
                    }
                }

                if (NodeNameModified != null)
                {
                    // With no handler attached, done stays false and the rename counts as not
                    // done. With several handlers, only the last one's return value is used.
                    done = NodeNameModified(node, ref newName);
                }
            }

            return done;
        }

        /// <summary>
        /// 获得新名称
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="excludedNode"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        private static bool GetNewName(NamedTreeNode parent, NamedTreeNode excludedNode, ref string newName)
        {
            List<string> names = new List<string>();

            if (parent != null)
            {
                for (int ni = 0; ni < parent.Nodes.Count; ni++)
                {
                    // The excluded node lets a rename ignore the node's own current name.
                    if (parent.Nodes[ni] != excludedNode)
                    {
                        names.Add(parent.Nodes[ni].NodeName);
                    }
                }
            }

            bool exists = false;
            // With no siblings to compare, newName is left unchanged and false is returned without
            // calling Utils.GetName.
            if (names.Count > 0)
            {
                newName = Utils.GetName(newName, names, out exists);
            }

            return exists;
        }

        /// <summary>
        /// 节点编辑结束事件
        /// </summary>
        /// <param name="node"></param>
        internal void OnNodeEndEdit(NamedTreeNode node)
        {
            if (node != null)
            {
                // Editing is finished without committing before the node is examined.
                if (node.IsEditing)
                {
                    node.OnEndEdit(false);
                }

                // A node whose Tag is not an int is taken out of the tree and the panel. Each step
                // sits in its own try block, so a failure in one still lets the later ones run.
                if (node.Tag == null || !(node.Tag is int))
                {
                    try
                    {
                        node.Visible = false;
                        if (node.ParentNode != null && node.ParentNode.Nodes.Contains(node))
                        {
                            node.ParentNode.Nodes.Remove(node);
                        }
                    }
                    catch { }

                    try
                    {
                        ContainerPanel.Controls.Remove(node);
                    }
                    catch { }

                    try
                    {
                        RefreshUI();
                    }
                    catch { }
                }
            }

            // The event is raised for every call, including a null node and nodes that were just
            // removed.
            if (NodeEndEdit != null)
            {
                NodeEndEdit(node);
            }
        }

        /// <summary>
        /// 节点编辑开始事件
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        internal bool DoNodeBeginEdit(NamedTreeNode node)
        {
            // The node is selected first, and only then is editing ended on all other nodes. If
            // either step fails, editing does not begin.
            if (node.DoSelect(true))
            {
                if (RootNode.EndChildrenEditExcept(node))
                {
                    if (NodeBeginEdit != null)
                    {
                        NodeBeginEdit(node);
                    }
                    return true;
                }
            }
            return false;
        }

        #region 属性和事件

        // 重命名
        public delegate bool NodeNameModifiedHandler(NamedTreeNode node, ref string newName);
        /// <summary>
        /// The handler may change the name through ref and reports whether the rename was accepted.
        /// </summary>
        public event NodeNameModifiedHandler NodeNameModified;

        // 选中节点
        public delegate void NodeEventHandler(NamedTreeNode node);
        public event NodeEventHandler NodeSelected;

        // 开始编辑
        public event NodeEventHandler NodeBeginEdit;

        // 结束编辑
        public event NodeEventHandler NodeEndEdit;

        /// <summary>
        /// 正在编辑
        /// </summary>
        public bool IsEditing { get { return GetEditingNode(RootNode) != null; } }

        /// <summary>
        /// 获取选中节点
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        internal NamedTreeNode GetSelectedNode(NamedTreeNode parent)
        {
            // The search is depth-first and checks a node before its children, returning the first
            // selected node found. It ignores Visible and Extended, so hidden or collapsed nodes
            // can be returned. It gives null when nothing is selected.
            NamedTreeNode selectedNode = null;
            if (parent != null && parent.Nodes != null && parent.Nodes.Count > 0)
            {
                for (int ti = 0; ti < parent.Nodes.Count; ti++)
                {
                    if (parent.Nodes[ti].Selected)
                    {
                        selectedNode = parent.Nodes[ti];
                        break;
                    }
                    else
                    {
                        selectedNode = GetSelectedNode(parent.Nodes[ti]);
                        if (selectedNode != null)
                        {
                            break;
                        }
                    }
                }
            }


            return selectedNode;
        }

        /// <summary>
        /// 获取正在编辑的节点
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private NamedTreeNode GetEditingNode(NamedTreeNode parent)
        {
            // This uses the same depth-first search as GetSelectedNode, but tests IsEditing.
            // IsEditing on the view is true exactly when this finds a node.
            NamedTreeNode editingNode = null;

            if (parent != null && parent.Nodes != null && parent.Nodes.Count > 0)
            {
                for (int ti = 0; ti < parent.Nodes.Count; ti++)
                {
                    if (parent.Nodes[ti].IsEditing)
                    {
                        editingNode = parent.Nodes[ti];
                        break;
                    }
                    else
                    {
                        editingNode = GetEditingNode(parent.Nodes[ti]);
                        if (editingNode != null)
                        {
                            break;
                        }
                    }
                }
            }

            return editingNode;
        }
        #endregion
    }
}
