/*
 * Shows a modal folder picker for a presentation and hands the chosen folder's id and name back
 * through TargetID and TargetName when it closes with DialogResult.OK. On load it adds one library
 * node and disables the main panel. A worker thread then fetches the folder list and uses Invoke
 * to add child nodes on the UI thread. Creating or renaming a folder goes through the tree view's
 * name-modified event, which posts to the server synchronously and stores the returned id in the
 * node's Tag. CID (2 or 1) chooses the endpoints, resource strings and directory_type, and the
 * confirm button is enabled only for a selected node whose Tag is an int while no edit is active.
 */
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using RainForms;
using Rain.Controls;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Rain
{
    public class UploadConfirmForm : ShadowForm
    {
        /// <summary>
        /// Held so that FormClosing can abort a fetch that is still running.
        /// </summary>
        private Thread _getDirectoriesThread = null;
        /// <summary>
        /// Stays 0 when confirm is pressed with no int-tagged node selected, and also when the
        /// library node (Tag 0) is the selection.
        /// </summary>
        public int TargetID = 0;
        public string TargetName = null;

        /// <summary>
        /// Keeps the presentation object out of any JSON serialization of the form.
        /// </summary>
        [JsonIgnore]
        public Microsoft.Office.Interop.PowerPoint.Presentation Pres = null;

        private System.ComponentModel.IContainer components = null;
        private Label TitleLabel;
        private Label TipsLabel;
        private Panel MainPanel;
        private Button CancelBtn;
        private Button CancelBtn2;
        private Button ConfirmBtn;
        private Panel OptionPanel;
        private Panel OptionBottomPanel;
        private Label NewBtnLabel;
        private Panel NewBtnIconPanel;
        private NamedTreeView FolderTreeView;

        public UploadConfirmForm(Microsoft.Office.Interop.PowerPoint.Presentation pres)
        {
            Pres = pres;
            // Computed before InitializeComponent because Load and ApplyResources read CID. It is
            // 2 when IsPaper returns true and 1 otherwise.
            CID = Paper.PaperInfo.IsPaper(pres) ? 2 : 1;
            InitializeComponent();
            SkinMobile = true;

            // Subscribed only after InitializeComponent, because that is where FolderTreeView is
            // created.
            FolderTreeView.NodeNameModified += new NamedTreeView.NodeNameModifiedHandler(FolderTreeView_OnNodeNameModified);
            FolderTreeView.NodeSelected += new NamedTreeView.NodeEventHandler(FolderTreeView_OnNodeSelected);
            FolderTreeView.NodeBeginEdit += new NamedTreeView.NodeEventHandler(FolderTreeView_OnNodeBeginEdit);
            FolderTreeView.NodeEndEdit += new NamedTreeView.NodeEventHandler(FolderTreeView_OnNodeEndEdit);
        }

        private void UploadConfirmForm_Paint(object sender, PaintEventArgs e)
        {

        }

        private void OptionPanel_Paint(object sender, PaintEventArgs e)
        {
            // Subtracting one from the width and height keeps the right and bottom edges of the
            // 1-pixel border inside the panel.
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(255, 155, 155, 155), 1), 0, 0, OptionPanel.Width - 1, OptionPanel.Height - 1);
        }

        private void OptionBottomPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(new Pen(Color.FromArgb(255, 200, 200, 200), 1), 0, 0, OptionPanel.Width - 1, 0);
        }

        private static Color OKBackColor_Normal = Color.FromArgb(99, 158, 244);
        private static Color OKBackColor_Disabled = Color.FromArgb(204, 204, 204);
        /// <summary>
        /// Keeps the button's fill and border colours in step with Enabled. The inequality checks
        /// skip reassigning a colour the button already has.
        /// </summary>
        private void ConfirmBtn_EnabledChanged(object sender, EventArgs e)
        {
            if (ConfirmBtn.Enabled)
            {
                if (ConfirmBtn.BackColor != OKBackColor_Normal)
                {
                    ConfirmBtn.BackColor = OKBackColor_Normal;
                    ConfirmBtn.FlatAppearance.BorderColor = OKBackColor_Normal;
                }
            }
            else
            {
                if (ConfirmBtn.BackColor != OKBackColor_Disabled)
                {
                    ConfirmBtn.BackColor = OKBackColor_Disabled;
                    ConfirmBtn.FlatAppearance.BorderColor = OKBackColor_Disabled;
                }
            }
        }

        private void CancelBtn_MouseEnter(object sender, EventArgs e)
        {
            CancelBtn.BackgroundImage = Properties.Resources.close_dialog_hover;
        }

        private void CancelBtn_MouseLeave(object sender, System.EventArgs e)
        {
            CancelBtn.BackgroundImage = Properties.Resources.close_dialog;
        }

        public int CID { get; set; }

        private void UploadConfirmForm_Load(object sender, EventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += new EventHandler(ResourcesManager_CultureChanged);
            // The tree view's Tag carries CID. ApplyResources sets it again after reapplying
            // resources.
            FolderTreeView.Tag = CID;
            _libNode = NamedTreeView.NewTreeNode(FolderTreeView.RootNode, CID == 2 ? Properties.Resources.String_UPLOAD_COLLECTIONNAME_MYTESTS : Properties.Resources.String_UPLOAD_COLLECTIONNAME_MYSLIDES, true, false, null, false);
            _libNode.Extended = true;
            FolderTreeView.RootNode.Nodes.Add(_libNode);
            int unused = 0;
            FolderTreeView.ShowNode(ref unused, _libNode);
            // An int Tag of 0 makes the library node itself selectable and confirmable, which
            // yields TargetID 0.
            _libNode.Tag = 0;
            // any other node is having Tag of int type.
            MainPanel.Enabled = false;
            _getDirectoriesThread = new Thread(GetDirectories);
            _getDirectoriesThread.Start();
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        private void ApplyResources()
        {
            // A new resource manager is built and given an explicit culture on each call, so a
            // culture change reapplies every localized property.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadConfirmForm));
            var culture = ResourcesManager.CurrentResourcesCulture;
            MainPanel.SuspendLayout();
            OptionPanel.SuspendLayout();
            OptionBottomPanel.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(TitleLabel, "TitleLabel", culture);
            resources.ApplyResources(TipsLabel, "TipsLabel", culture);
            // Enabled is captured and restored around ApplyResources because applying resources
            // can reset it. Without this, a MainPanel disabled during the fetch could become
            // enabled early.
            bool bEnabled = MainPanel.Enabled;
            resources.ApplyResources(MainPanel, "MainPanel", culture);
            if (bEnabled != MainPanel.Enabled)  // workaround
                MainPanel.Enabled = bEnabled;
            resources.ApplyResources(OptionPanel, "OptionPanel", culture);
            resources.ApplyResources(OptionBottomPanel, "OptionBottomPanel", culture);
            bEnabled = NewBtnLabel.Enabled;
            resources.ApplyResources(NewBtnLabel, "NewBtnLabel", culture);
            if (bEnabled != NewBtnLabel.Enabled)  // workaround
                NewBtnLabel.Enabled = bEnabled;
            bEnabled = NewBtnIconPanel.Enabled;
            resources.ApplyResources(NewBtnIconPanel, "NewBtnIconPanel", culture);
            if (bEnabled != NewBtnIconPanel.Enabled)  // workaround
                NewBtnIconPanel.Enabled = bEnabled;
            resources.ApplyResources(FolderTreeView, "FolderTreeView", culture);
            FolderTreeView.Tag = CID;
            resources.ApplyResources(CancelBtn2, "CancelBtn2", culture);
            bEnabled = ConfirmBtn.Enabled;
            resources.ApplyResources(ConfirmBtn, "ConfirmBtn", culture);
            if (bEnabled != ConfirmBtn.Enabled)  // workaround
                ConfirmBtn.Enabled = bEnabled;
            resources.ApplyResources(CancelBtn, "CancelBtn", culture);
            resources.ApplyResources(this, "$this", culture);
            MainPanel.ResumeLayout(false);
            OptionPanel.ResumeLayout(false);
            OptionBottomPanel.ResumeLayout(false);
            OptionBottomPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
            // _libNode is still null on the first call from Load, because the node is created
            // after ApplyResources returns.
            if (_libNode != null)
            {
                // These CID-dependent texts override whatever the resx applied. Comparing first
                // avoids assigning an unchanged value.
                string text = CID == 2 ? Properties.Resources.String_UPLOAD_COLLECTIONNAME_MYTESTS : Properties.Resources.String_UPLOAD_COLLECTIONNAME_MYSLIDES;
                if (_libNode.NodeName != text)
                    _libNode.NodeName = text;
            }
            {
                string text = CID == 2 ? Properties.Resources.String_UPLOAD_TITLE_UPLOADTESTS : Properties.Resources.String_UPLOAD_TITLE_UPLOADSLIDES;
                if (TitleLabel.Text != text)
                    TitleLabel.Text = text;
            }
            {
                string text = CID == 2 ? Properties.Resources.String_UPLOAD_TIPS_UPLOADTESTS : Properties.Resources.String_UPLOAD_TIPS_UPLOADSLIDES;
                if (TipsLabel.Text != text)
                    TipsLabel.Text = text;
            }
        }

        private void UploadConfirmForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing stops culture changes from reaching this form after it has closed.
            ResourcesManager.CultureChanged -= new EventHandler(ResourcesManager_CultureChanged);
        }

        /// <summary>
        /// _refreshingUI is true while the Invoke block applies the fetch result. _closeRequested
        /// is set by FormClosing and read by the worker after its post returns.
        /// </summary>
        private bool _refreshingUI = false;
        private bool _closeRequested = false;
        /// <summary>
        /// A close attempted during the refresh, including while its modal error box is open, is
        /// cancelled. Otherwise the form is flagged as closing and the worker thread is aborted.
        /// </summary>
        private void UploadConfirmForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // not allowed to close while the UI is being refreshed
            if (_refreshingUI)
            {
                e.Cancel = true;
                return;
            }
            _closeRequested = true;
            // some long running threads may be present, we shall terminate them
            if (_getDirectoriesThread != null && _getDirectoriesThread.IsAlive)
            { _getDirectoriesThread.Abort(); _getDirectoriesThread = null; }
        }

        private void GetDirectories()
        {
            // This anonymous object is sent as the JSON body and carries the active user's id,
            // auth value and the current culture name.
            var postData = new
            {
                uid = Globals.ThisAddIn.ActiveUser.UserID,
                au = Globals.ThisAddIn.ActiveUser.Auth,
                ver = "1.2",
                culture = ResourcesManager.CurrentUsedCultureName,
            };
            // CID 2 uses the first endpoint, and any other value uses the second.
            var APIURL = CID == 2 ? "/v/quiz/ppt_own_papers" : "/v/cards/ppt_own_collections";
            // A blocking call made on the worker thread, not on the UI thread.
            CallRet postRet = Utils.PostJSON(APIURL, postData, 100000, 0, 0);
            // If the form began closing while the post was blocked, the worker returns here and
            // never invokes onto the closing form.
            if (_closeRequested)
                return;
            // Invoke runs the delegate on the UI thread, and the worker waits until it finishes.
            Invoke(new MethodInvoker(() =>
            {
                _refreshingUI = true;
                // The panel is enabled whatever the outcome. Each failure path below shows an
                // error and sets DialogResult.Cancel.
                MainPanel.Enabled = true;
                if (postRet != null && postRet.OK)
                {
                    try
                    {
                        GetDirectoriesRet ret = JsonConvert.DeserializeObject<GetDirectoriesRet>(postRet.Response);
                        if (ret.OK)
                        {
                            // Nodes are added only for a non-empty list. An empty list leaves just
                            // the library node.
                            if (ret != null && ret.Data != null && ret.Data.directory != null && ret.Data.directory.Count > 0)
                            {
                                NamedTreeNode node = null;
                                foreach (var item in ret.Data.directory)
                                {
                                    // Each entry becomes a child of the library node with the
                                    // server id as its Tag, which makes it confirmable and makes a
                                    // later rename an update.
                                    node = NamedTreeView.NewTreeNode(_libNode, item.title, false, false, Properties.Resources.folder_y, true);
                                    node.Tag = item.id;
                                    _libNode.Nodes.Add(node);
                                }
                                FolderTreeView.RefreshUI();
                            }
                        }
                        else
                        {
                            MessageBoxManager.Show(this, ret.Msg, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            DialogResult = DialogResult.Cancel;
                        }
                    }
                    catch
                    {
                        MessageBoxManager.Show(this, Rain.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        DialogResult = DialogResult.Cancel;
                    }
                }
                else
                {
                    MessageBoxManager.Show(this, Rain.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_RETRY, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    DialogResult = DialogResult.Cancel;
                }
                _refreshingUI = false;
            }));
        }

        /// <summary>
        /// Left empty because both cancel buttons set DialogResult.Cancel in InitializeComponent,
        /// and that is what closes the dialog.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
        }

        private void NewBtnLabel_Click(object sender, EventArgs e)
        {
            DoNewFolder();
        }

        private void NewBtnIconPanel_Click(object sender, EventArgs e)
        {
            DoNewFolder();
        }

        /// <summary>
        /// Runs only when DoNodeSelected on the root returns true. The new node is inserted at
        /// index 0 so it is listed first, and editing starts right away. It gets a server id only
        /// when the rename handler posts a create.
        /// </summary>
        private void DoNewFolder()
        {
            if (FolderTreeView.DoNodeSelected(FolderTreeView.RootNode))
            {
                NamedTreeNode node = NamedTreeView.NewTreeNode(_libNode, Properties.Resources.String_FOLDERDEFAULTNAME, true, true, Properties.Resources.folder_y, true);
                _libNode.Nodes.Insert(0, node);
                FolderTreeView.RefreshUI();
                node.DoBeginEdit();
            }
        }

        /// <summary>
        /// Returning false rejects the name. newName is passed by ref so the trimmed name, or the
        /// title returned by the server, goes back to the tree view.
        /// </summary>
        private bool FolderTreeView_OnNodeNameModified(NamedTreeNode node, ref string newName)
        {
            if (newName != null)
                newName = newName.Trim();
            // Null, empty or whitespace-only names are rejected after trimming.
            if (string.IsNullOrEmpty(newName))
            {
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_UPLOAD_ERRORMSG_DIRECTORYNAMEEMPTY, Rain.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return false;
            }
            {
                // Length check. The Base of CalcNameString, or the raw name if that throws, must
                // be unchanged by GetString_CharacterEllipsis at a limit of 24 minus the length of
                // EllipsisStr. An exception during the check lets the name through.
                string eS = null;
                try
                {
                    eS = Utils.CalcNameString(newName).Base;
                }
                catch { eS = newName; }
                try
                {
                    if (eS != Utils.GetString_CharacterEllipsis(eS, 24 - (Utils.EllipsisStr).Length))
                    {
                        MessageBoxManager.Show(this, Rain.Properties.Resources.String_UPLOAD_ERRORMSG_DIRECTORYNAMELIMIT, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                catch { }
            }
            bool ret = false;
            var U = Globals.ThisAddIn.ActiveUser;
            object postData = null;
            // An int Tag means the folder already exists, so the post is an update of that id. Any
            // other Tag means a create.
            if (node.Tag is int)
            {
                postData = new
                {
                    uid = U.UserID,
                    au = U.Auth,
                    ver = "1.2",
                    culture = ResourcesManager.CurrentUsedCultureName,
                    action = "update",  // "update" or "create"
                    directory_type = CID,
                    directory_title = newName,
                    directory_id = (int)node.Tag
                };
            }
            else
            {
                postData = new
                {
                    uid = U.UserID,
                    au = U.Auth,
                    ver = "1.2",
                    culture = ResourcesManager.CurrentUsedCultureName,
                    action = "create",  // "update" or "create"
                    directory_type = CID,
                    directory_title = newName
                };
            }
            // A synchronous post on the UI thread, so the dialog does not respond until the server
            // replies.
            CallRet postRet = Utils.PostJSON("/api/cop/ppt_change_directory", postData, 100000, 0, 0);
            if (postRet != null && postRet.OK)
            {
                try
                {
                    NewDirRet r = JsonConvert.DeserializeObject<NewDirRet>(postRet.Response);
                    if (r.OK)
                    {
                        // The server's title and id replace the local values. Because the Tag is
                        // now an int, the node becomes confirmable. When Data is null the rename
                        // still succeeds but the Tag is left unchanged.
                        if (r.Data != null)
                        {
                            newName = r.Data.directory_title;
                            node.NodeName = newName;
                            node.Tag = r.Data.directory_id;
                        }
                        ret = true;
                    }
                    else
                        MessageBoxManager.Show(this, r.Msg, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                catch
                {
                    MessageBoxManager.Show(this, Rain.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_RETRY, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            // Returns true only when the server response is OK. Every error path shows a message
            // and returns false.
            return ret;
        }

        /// <summary>
        /// Confirm is disabled while a name is being edited, so an unsaved or half-typed node
        /// cannot be returned.
        /// </summary>
        private void FolderTreeView_OnNodeBeginEdit(NamedTreeNode node)
        {
            if (node != null)
                ConfirmBtn.Enabled = false;
        }

        private void FolderTreeView_OnNodeEndEdit(NamedTreeNode node)
        {
            // Confirm is re-enabled only if no edit remains active and the current selection has
            // an int Tag.
            if (!FolderTreeView.IsEditing)
            {
                NamedTreeNode node2 = FolderTreeView.GetSelectedNode(FolderTreeView.RootNode);
                if (node2 != null && node2.Tag is int)
                    ConfirmBtn.Enabled = true;
            }
        }

        private void FolderTreeView_OnNodeSelected(NamedTreeNode node)
        {
            // A selection enables confirm only for an int-tagged node that is not being edited.
            // This handler never disables the button.
            if (node != null && node.Tag is int && !node.IsEditing)
                ConfirmBtn.Enabled = true;
        }

        /// <summary>
        /// The outputs are cleared first, so a selection without an int Tag returns TargetID 0 and
        /// TargetName null. Setting DialogResult ends the modal dialog.
        /// </summary>
        private void ConfirmBtn_Click(object sender, EventArgs e)
        {
            TargetID = 0;
            TargetName = null;
            NamedTreeNode node = FolderTreeView.GetSelectedNode(FolderTreeView.RootNode);
            if (node != null && node.Tag is int)
            {
                TargetID = (int)node.Tag;
                TargetName = node.NodeName;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Null until Load creates it. Every server folder and every new folder node is added
        /// beneath it.
        /// </summary>
        private NamedTreeNode _libNode = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and applies resources without a culture. Load then calls
        /// ApplyResources with the current culture. The blue 99,158,244 used here is the same
        /// colour as OKBackColor_Normal.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadConfirmForm));
            TitleLabel = new Label();
            TipsLabel = new Label();
            MainPanel = new Panel();
            OptionPanel = new Panel();
            OptionBottomPanel = new Panel();
            NewBtnLabel = new Label();
            NewBtnIconPanel = new Panel();
            FolderTreeView = new NamedTreeView();
            CancelBtn2 = new Button();
            ConfirmBtn = new Button();
            CancelBtn = new Button();
            MainPanel.SuspendLayout();
            OptionPanel.SuspendLayout();
            OptionBottomPanel.SuspendLayout();
            SuspendLayout();
            // TitleLabel
            resources.ApplyResources(TitleLabel, "TitleLabel");
            TitleLabel.ForeColor = Color.FromArgb(51, 51, 51);
            TitleLabel.Name = "TitleLabel";
            // TipsLabel
            resources.ApplyResources(TipsLabel, "TipsLabel");
            TipsLabel.ForeColor = Color.FromArgb(102, 102, 102);
            TipsLabel.Name = "TipsLabel";
            // MainPanel
            resources.ApplyResources(MainPanel, "MainPanel");
            MainPanel.BackColor = Color.FromArgb(246, 247, 248);
            MainPanel.Controls.Add(OptionPanel);
            MainPanel.Controls.Add(CancelBtn2);
            MainPanel.Controls.Add(ConfirmBtn);
            MainPanel.Name = "MainPanel";
            // OptionPanel
            resources.ApplyResources(OptionPanel, "OptionPanel");
            OptionPanel.BackColor = Color.White;
            OptionPanel.Controls.Add(OptionBottomPanel);
            OptionPanel.Controls.Add(FolderTreeView);
            OptionPanel.Name = "OptionPanel";
            OptionPanel.Paint += new PaintEventHandler(OptionPanel_Paint);
            // OptionBottomPanel
            resources.ApplyResources(OptionBottomPanel, "OptionBottomPanel");
            OptionBottomPanel.Controls.Add(NewBtnLabel);
            OptionBottomPanel.Controls.Add(NewBtnIconPanel);
            OptionBottomPanel.Name = "OptionBottomPanel";
            OptionBottomPanel.Paint += new PaintEventHandler(OptionBottomPanel_Paint);
            // NewBtnLabel
            resources.ApplyResources(NewBtnLabel, "NewBtnLabel");
            NewBtnLabel.Cursor = Cursors.Hand;
            NewBtnLabel.ForeColor = Color.FromArgb(99, 158, 244);
            NewBtnLabel.Name = "NewBtnLabel";
            NewBtnLabel.Click += new EventHandler(NewBtnLabel_Click);
            // NewBtnIconPanel
            resources.ApplyResources(NewBtnIconPanel, "NewBtnIconPanel");
            NewBtnIconPanel.BackgroundImage = Properties.Resources.add_blue;
            NewBtnIconPanel.Cursor = Cursors.Hand;
            NewBtnIconPanel.ForeColor = Color.FromArgb(99, 158, 244);
            NewBtnIconPanel.Name = "NewBtnIconPanel";
            NewBtnIconPanel.Click += new EventHandler(NewBtnIconPanel_Click);
            // FolderTreeView
            resources.ApplyResources(FolderTreeView, "FolderTreeView");
            FolderTreeView.BackColor = Color.White;
            FolderTreeView.Name = "FolderTreeView";
            // CancelBtn2
            resources.ApplyResources(CancelBtn2, "CancelBtn2");
            CancelBtn2.BackColor = Color.White;
            CancelBtn2.DialogResult = DialogResult.Cancel;
            CancelBtn2.FlatAppearance.BorderColor = Color.FromArgb(99, 158, 244);
            CancelBtn2.ForeColor = Color.FromArgb(99, 158, 244);
            CancelBtn2.Name = "CancelBtn2";
            CancelBtn2.UseVisualStyleBackColor = false;
            CancelBtn2.Click += new EventHandler(CancelBtn_Click);
            // ConfirmBtn
            resources.ApplyResources(ConfirmBtn, "ConfirmBtn");
            ConfirmBtn.BackColor = Color.FromArgb(99, 158, 244);
            ConfirmBtn.FlatAppearance.BorderColor = Color.FromArgb(99, 158, 244);
            ConfirmBtn.ForeColor = Color.White;
            ConfirmBtn.Name = "ConfirmBtn";
            ConfirmBtn.UseVisualStyleBackColor = false;
            ConfirmBtn.EnabledChanged += new EventHandler(ConfirmBtn_EnabledChanged);
            ConfirmBtn.Click += new EventHandler(ConfirmBtn_Click);
            // CancelBtn
            resources.ApplyResources(CancelBtn, "CancelBtn");
            CancelBtn.BackgroundImage = Properties.Resources.close_dialog;
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.FlatAppearance.BorderSize = 0;
            CancelBtn.Name = "CancelBtn";
            CancelBtn.UseVisualStyleBackColor = false;
            CancelBtn.Click += new EventHandler(CancelBtn_Click);
            CancelBtn.MouseEnter += new EventHandler(CancelBtn_MouseEnter);
            CancelBtn.MouseLeave += new EventHandler(CancelBtn_MouseLeave);
            // UploadConfirmForm
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ControlBox = false;
            Controls.Add(CancelBtn);
            Controls.Add(MainPanel);
            Controls.Add(TipsLabel);
            Controls.Add(TitleLabel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UploadConfirmForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += new FormClosingEventHandler(UploadConfirmForm_FormClosing);
            FormClosed += new FormClosedEventHandler(UploadConfirmForm_FormClosed);
            Load += new EventHandler(UploadConfirmForm_Load);
            Paint += new PaintEventHandler(UploadConfirmForm_Paint);
            MainPanel.ResumeLayout(false);
            OptionPanel.ResumeLayout(false);
            OptionBottomPanel.ResumeLayout(false);
            OptionBottomPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Response of the change-directory post. OK and Msg come from RainRet and are read by the
    /// rename handler.
    /// </summary>
    public class NewDirRet : RainRet
    {
        /// <summary>
        /// Starts as an empty instance, but deserialization can replace it with null, which the
        /// rename handler checks for.
        /// </summary>
        public NewDirectory Data = new NewDirectory();
        public NewDirRet() { }
    }

    /// <summary>
    /// The id and title the server returns for a folder it created or renamed.
    /// </summary>
    public class NewDirectory
    {
        public int directory_id = 0;
        public string directory_title = null;
    }

    /// <summary>
    /// Response of the folder-list post. Its OK and Msg decide between filling the tree and showing
    /// an error.
    /// </summary>
    public class GetDirectoriesRet : RainRet
    {
        public Dirs Data = new Dirs();
        public GetDirectoriesRet() { }
    }

    public class Dirs
    {
        /// <summary>
        /// Starts empty. GetDirectories also guards against null because the JSON can set it to
        /// null.
        /// </summary>
        public System.Collections.Generic.List<Dir> directory = new System.Collections.Generic.List<Dir>();
        public Dirs() { }
    }

    /// <summary>
    /// id becomes the tree node's Tag and title becomes its displayed name.
    /// </summary>
    public class Dir
    {
        public int id = 0;
        public string title = null;
    }
}
