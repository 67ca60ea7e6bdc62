/*
 * Shows a dialog that collects either typed question text or a Word document path for import, plus
 * a flag asking for a new blank slide afterwards. Two tab buttons switch between a text panel and
 * a document panel. SetFileTab and SetInputTab swap panel visibility, tab colours, tip text and
 * whether the confirm button is enabled. The confirm handlers fill Data and ImportFile and set
 * DialogResult to OK. CheckActivePresentationWhenConfirm may then reset it to None, which keeps
 * the modal dialog open. ApplyResources re-localizes every control on Load and on each culture
 * change, restoring the runtime state that reapplying resources would overwrite.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Rain.Properties;
using RainForms;

namespace Rain.ProblemImport
{
    /// <summary>
    /// Callers read Data, ImportFile and NewPPTCheck after the dialog returns OK; they are only
    /// meaningful then.
    /// </summary>
    public class ImportConfirmForm : ShadowForm
    {
        /// <summary>
        /// 如果用户录入题目，这个属性返回题目文本，否则返回试卷文件路径。
        /// </summary>
        public string Data;

        /// <summary>
        /// 用户导入了word文件，而不是纯文本
        /// </summary>
        public bool ImportFile;

        /// <summary>
        /// 用户是否选中了“我要做一份新试卷”复选框，具体指的是：在插入试题后，新建一个空白的课件页面。等同于菜单里的选项。
        /// </summary>
        public bool NewPPTCheck;

        /// <summary>
        /// 试卷路径
        /// </summary>
        string _filePath;

        /// <summary>
        /// 试卷修改日期
        /// </summary>
        DateTime _modifyDate;

        #region WinForms Designer generated code

        private System.ComponentModel.IContainer components;
        private Label TitleLabel;
        private Button DocConfirmBtn;
        private Label TipLabel;
        private Panel HasDocPanel;
        private Label ModifyDateLabel;
        private Label SizeLabel;
        private Label FileNameLabel;
        private Button ChangeFileBtn;
        private PictureBox FileIconPicBox;
        private TextBox InputRTB;
        private Button CloseBtn;
        private Panel DocPanel;
        private Panel TextPanel;
        private Button TextTabBtn;
        private Button DocTabBtn;
        private Button TextBtnConfirm;
        private Panel FileOptionsPanel;
        private Panel AddFilePanel;
        private PictureBox AddFilePictureBox;
        private Label NewPaperLabel;
        private PictureBox NewPaperCheckPicBox;
        private PictureBox TNewPaperCheckPicBox;
        private Label TNewPaperLabel;
        private Label NewPaperTipLabel;
        private Label TNewPaperTipLabel;
        private Panel MainPanel;
        /// <summary>
        /// The placeholder shown in the empty text box. User input is told apart from it by string
        /// comparison, so ApplyResources replaces it with the new culture's string whenever the
        /// language changes.
        /// </summary>
        private string PlaceHolder = Resources.String_RAINPROBLEM_IMPORT_TEXTTAB_PLACEHOLDER;

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most layout and text come from the form's resource file. DocPanel and TextPanel both sit
        /// in MainPanel, and which one is visible is decided at runtime. The picture box and label
        /// of each checkbox share Check_Click, and the add-file picture and change button share
        /// ChangeFile_Click. Both check images start as YES_0, matching NewPPTCheck's default of
        /// false.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportConfirmForm));
            this.TitleLabel = new Label();
            this.CloseBtn = new Button();
            this.DocPanel = new Panel();
            this.DocConfirmBtn = new Button();
            this.NewPaperTipLabel = new Label();
            this.NewPaperCheckPicBox = new PictureBox();
            this.NewPaperLabel = new Label();
            this.FileOptionsPanel = new Panel();
            this.HasDocPanel = new Panel();
            this.ChangeFileBtn = new Button();
            this.ModifyDateLabel = new Label();
            this.SizeLabel = new Label();
            this.FileNameLabel = new Label();
            this.FileIconPicBox = new PictureBox();
            this.AddFilePanel = new Panel();
            this.AddFilePictureBox = new PictureBox();
            this.TextPanel = new Panel();
            this.TextBtnConfirm = new Button();
            this.TNewPaperTipLabel = new Label();
            this.TNewPaperCheckPicBox = new PictureBox();
            this.TNewPaperLabel = new Label();
            this.InputRTB = new TextBox();
            this.TextTabBtn = new Button();
            this.DocTabBtn = new Button();
            this.TipLabel = new Label();
            this.MainPanel = new Panel();
            this.DocPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NewPaperCheckPicBox)).BeginInit();
            this.FileOptionsPanel.SuspendLayout();
            this.HasDocPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileIconPicBox)).BeginInit();
            this.AddFilePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AddFilePictureBox)).BeginInit();
            this.TextPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TNewPaperCheckPicBox)).BeginInit();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Name = "TitleLabel";
            // 
            // CloseBtn
            // 
            resources.ApplyResources(this.CloseBtn, "CloseBtn");
            this.CloseBtn.BackgroundImage = Resources.blackcross;
            this.CloseBtn.FlatAppearance.BorderSize = 0;
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.UseVisualStyleBackColor = true;
            this.CloseBtn.Click += new EventHandler(this.Close_Click);
            // 
            // DocPanel
            // 
            resources.ApplyResources(this.DocPanel, "DocPanel");
            this.DocPanel.BackColor = Color.FromArgb(239, 239, 239);
            this.DocPanel.Controls.Add(this.DocConfirmBtn);
            this.DocPanel.Controls.Add(this.NewPaperTipLabel);
            this.DocPanel.Controls.Add(this.NewPaperCheckPicBox);
            this.DocPanel.Controls.Add(this.NewPaperLabel);
            this.DocPanel.Controls.Add(this.FileOptionsPanel);
            this.DocPanel.Name = "DocPanel";
            // 
            // DocConfirmBtn
            // 
            resources.ApplyResources(this.DocConfirmBtn, "DocConfirmBtn");
            this.DocConfirmBtn.BackColor = Color.FromArgb(99, 158, 243);
            this.DocConfirmBtn.FlatAppearance.BorderSize = 0;
            this.DocConfirmBtn.ForeColor = Color.White;
            this.DocConfirmBtn.Name = "DocConfirmBtn";
            this.DocConfirmBtn.UseVisualStyleBackColor = false;
            this.DocConfirmBtn.Click += new EventHandler(this.DocBtnConfirm_Click);
            // 
            // NewPaperTipLabel
            // 
            resources.ApplyResources(this.NewPaperTipLabel, "NewPaperTipLabel");
            this.NewPaperTipLabel.ForeColor = Color.FromArgb(117, 117, 117);
            this.NewPaperTipLabel.Name = "NewPaperTipLabel";
            // 
            // NewPaperCheckPicBox
            // 
            this.NewPaperCheckPicBox.Image = Resources.YES_0;
            resources.ApplyResources(this.NewPaperCheckPicBox, "NewPaperCheckPicBox");
            this.NewPaperCheckPicBox.Name = "NewPaperCheckPicBox";
            this.NewPaperCheckPicBox.TabStop = false;
            this.NewPaperCheckPicBox.Click += new EventHandler(this.Check_Click);
            // 
            // NewPaperLabel
            // 
            resources.ApplyResources(this.NewPaperLabel, "NewPaperLabel");
            this.NewPaperLabel.ForeColor = Color.FromArgb(74, 73, 74);
            this.NewPaperLabel.Name = "NewPaperLabel";
            this.NewPaperLabel.Click += new EventHandler(this.Check_Click);
            // 
            // FileOptionsPanel
            // 
            resources.ApplyResources(this.FileOptionsPanel, "FileOptionsPanel");
            this.FileOptionsPanel.BackColor = Color.FromArgb(154, 155, 154);
            this.FileOptionsPanel.Controls.Add(this.HasDocPanel);
            this.FileOptionsPanel.Controls.Add(this.AddFilePanel);
            this.FileOptionsPanel.Name = "FileOptionsPanel";
            // 
            // HasDocPanel
            // 
            resources.ApplyResources(this.HasDocPanel, "HasDocPanel");
            this.HasDocPanel.BackColor = Color.White;
            this.HasDocPanel.Controls.Add(this.ChangeFileBtn);
            this.HasDocPanel.Controls.Add(this.ModifyDateLabel);
            this.HasDocPanel.Controls.Add(this.SizeLabel);
            this.HasDocPanel.Controls.Add(this.FileNameLabel);
            this.HasDocPanel.Controls.Add(this.FileIconPicBox);
            this.HasDocPanel.Name = "HasDocPanel";
            // 
            // ChangeFileBtn
            // 
            resources.ApplyResources(this.ChangeFileBtn, "ChangeFileBtn");
            this.ChangeFileBtn.BackColor = Color.FromArgb(204, 204, 204);
            this.ChangeFileBtn.FlatAppearance.BorderColor = Color.White;
            this.ChangeFileBtn.FlatAppearance.BorderSize = 0;
            this.ChangeFileBtn.ForeColor = Color.White;
            this.ChangeFileBtn.Name = "ChangeFileBtn";
            this.ChangeFileBtn.UseVisualStyleBackColor = false;
            this.ChangeFileBtn.Click += new EventHandler(this.ChangeFile_Click);
            // 
            // ModifyDateLabel
            // 
            resources.ApplyResources(this.ModifyDateLabel, "ModifyDateLabel");
            this.ModifyDateLabel.ForeColor = Color.FromArgb(155, 154, 155);
            this.ModifyDateLabel.Name = "ModifyDateLabel";
            // 
            // SizeLabel
            // 
            resources.ApplyResources(this.SizeLabel, "SizeLabel");
            this.SizeLabel.ForeColor = Color.FromArgb(155, 155, 155);
            this.SizeLabel.Name = "SizeLabel";
            // 
            // FileNameLabel
            // 
            resources.ApplyResources(this.FileNameLabel, "FileNameLabel");
            this.FileNameLabel.Name = "FileNameLabel";
            // 
            // FileIconPicBox
            // 
            this.FileIconPicBox.Image = Resources.word_icon;
            resources.ApplyResources(this.FileIconPicBox, "FileIconPicBox");
            this.FileIconPicBox.Name = "FileIconPicBox";
            this.FileIconPicBox.TabStop = false;
            // 
            // AddFilePanel
            // 
            this.AddFilePanel.BackColor = Color.White;
            this.AddFilePanel.Controls.Add(this.AddFilePictureBox);
            resources.ApplyResources(this.AddFilePanel, "AddFilePanel");
            this.AddFilePanel.Name = "AddFilePanel";
            // 
            // AddFilePictureBox
            // 
            this.AddFilePictureBox.Image = Resources.add_file;
            resources.ApplyResources(this.AddFilePictureBox, "AddFilePictureBox");
            this.AddFilePictureBox.Name = "AddFilePictureBox";
            this.AddFilePictureBox.TabStop = false;
            this.AddFilePictureBox.Click += new EventHandler(this.ChangeFile_Click);
            // 
            // TextPanel
            // 
            resources.ApplyResources(this.TextPanel, "TextPanel");
            this.TextPanel.BackColor = Color.FromArgb(239, 239, 239);
            this.TextPanel.Controls.Add(this.TextBtnConfirm);
            this.TextPanel.Controls.Add(this.TNewPaperTipLabel);
            this.TextPanel.Controls.Add(this.TNewPaperCheckPicBox);
            this.TextPanel.Controls.Add(this.TNewPaperLabel);
            this.TextPanel.Controls.Add(this.InputRTB);
            this.TextPanel.Name = "TextPanel";
            // 
            // TextBtnConfirm
            // 
            resources.ApplyResources(this.TextBtnConfirm, "TextBtnConfirm");
            this.TextBtnConfirm.BackColor = Color.FromArgb(99, 158, 243);
            this.TextBtnConfirm.FlatAppearance.BorderSize = 0;
            this.TextBtnConfirm.ForeColor = Color.White;
            this.TextBtnConfirm.Name = "TextBtnConfirm";
            this.TextBtnConfirm.UseVisualStyleBackColor = false;
            this.TextBtnConfirm.Click += new EventHandler(this.TextBtnConfirm_Click);
            // 
            // TNewPaperTipLabel
            // 
            resources.ApplyResources(this.TNewPaperTipLabel, "TNewPaperTipLabel");
            this.TNewPaperTipLabel.ForeColor = Color.FromArgb(117, 117, 117);
            this.TNewPaperTipLabel.Name = "TNewPaperTipLabel";
            // 
            // TNewPaperCheckPicBox
            // 
            this.TNewPaperCheckPicBox.Image = Resources.YES_0;
            resources.ApplyResources(this.TNewPaperCheckPicBox, "TNewPaperCheckPicBox");
            this.TNewPaperCheckPicBox.Name = "TNewPaperCheckPicBox";
            this.TNewPaperCheckPicBox.TabStop = false;
            this.TNewPaperCheckPicBox.Click += new EventHandler(this.Check_Click);
            // 
            // TNewPaperLabel
            // 
            resources.ApplyResources(this.TNewPaperLabel, "TNewPaperLabel");
            this.TNewPaperLabel.ForeColor = Color.FromArgb(74, 73, 74);
            this.TNewPaperLabel.Name = "TNewPaperLabel";
            this.TNewPaperLabel.Click += new EventHandler(this.Check_Click);
            // 
            // InputRTB
            // 
            resources.ApplyResources(this.InputRTB, "InputRTB");
            this.InputRTB.Name = "InputRTB";
            this.InputRTB.TextChanged += new EventHandler(this.InputTextChanged);
            this.InputRTB.Enter += new EventHandler(this.InputEnter);
            this.InputRTB.KeyPress += new KeyPressEventHandler(this.InputRTB_KeyPress);
            // 
            // TextTabBtn
            // 
            this.TextTabBtn.BackColor = Color.FromArgb(248, 248, 248);
            this.TextTabBtn.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.TextTabBtn, "TextTabBtn");
            this.TextTabBtn.Name = "TextTabBtn";
            this.TextTabBtn.UseVisualStyleBackColor = false;
            this.TextTabBtn.Click += new EventHandler(this.TextBtn_Click);
            // 
            // DocTabBtn
            // 
            this.DocTabBtn.BackColor = Color.FromArgb(239, 239, 239);
            this.DocTabBtn.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.DocTabBtn, "DocTabBtn");
            this.DocTabBtn.Name = "DocTabBtn";
            this.DocTabBtn.UseVisualStyleBackColor = false;
            this.DocTabBtn.Click += new EventHandler(this.DocBtn_Click);
            // 
            // TipLabel
            // 
            resources.ApplyResources(this.TipLabel, "TipLabel");
            this.TipLabel.Name = "TipLabel";
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.BackColor = Color.FromArgb(248, 248, 248);
            this.MainPanel.Controls.Add(this.DocPanel);
            this.MainPanel.Controls.Add(this.TextPanel);
            this.MainPanel.Controls.Add(this.TextTabBtn);
            this.MainPanel.Controls.Add(this.DocTabBtn);
            this.MainPanel.Controls.Add(this.TipLabel);
            this.MainPanel.Name = "MainPanel";
            // 
            // ImportConfirmForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.MainPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportConfirmForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new FormClosedEventHandler(this.ImportConfirmForm_FormClosed);
            this.Load += new EventHandler(this.ImportConfirmForm_Load);
            this.DocPanel.ResumeLayout(false);
            this.DocPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NewPaperCheckPicBox)).EndInit();
            this.FileOptionsPanel.ResumeLayout(false);
            this.HasDocPanel.ResumeLayout(false);
            this.HasDocPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileIconPicBox)).EndInit();
            this.AddFilePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AddFilePictureBox)).EndInit();
            this.TextPanel.ResumeLayout(false);
            this.TextPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TNewPaperCheckPicBox)).EndInit();
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion WinForms Designer generated code

        public ImportConfirmForm()
        {
            InitializeComponent();
            SkinMobile = true;

        }

        /// <summary>
        /// Localizes the form for the current resource culture before it is first shown, then
        /// follows later culture switches.
        /// </summary>
        private void ImportConfirmForm_Load(object sender, EventArgs e)
        {
            ApplyResources();
            // The event is reached through the type, so it is static. The matching unsubscribe in
            // FormClosed stops the closed form from staying referenced and being re-localized.
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }

        void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        private void ImportConfirmForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        /// <summary>
        /// ComponentResourceManager.ApplyResources rewrites every property the resource file stores
        /// for a control. Before each call, this method saves the state set at runtime (tab
        /// visibility, button enablement and colours, file labels, typed text), and afterwards it
        /// puts back any value that changed. The result is that a language switch changes wording
        /// without resetting what the user has chosen.
        /// </summary>
        void ApplyResources()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportConfirmForm));
            var culture = ResourcesManager.CurrentResourcesCulture;

            // Layout is suspended and picture boxes are put in init mode so the many property
            // writes below cause no intermediate layouts; the matching Resume and EndInit calls
            // close the method.
            MainPanel.SuspendLayout();
            DocPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(NewPaperCheckPicBox)).BeginInit();
            FileOptionsPanel.SuspendLayout();
            HasDocPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(FileIconPicBox)).BeginInit();
            AddFilePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(AddFilePictureBox)).BeginInit();
            TextPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(TNewPaperCheckPicBox)).BeginInit();
            SuspendLayout();

            resources.ApplyResources(TitleLabel, "TitleLabel", culture);
            resources.ApplyResources(MainPanel, "MainPanel", culture);
            resources.ApplyResources(CloseBtn, "CloseBtn", culture);
            // The visible panel marks the active tab, so the value is restored if the resource
            // file's value differs.
            var panelVisible = DocPanel.Visible;
            resources.ApplyResources(DocPanel, "DocPanel", culture);
            if (DocPanel.Visible != panelVisible)
            {
                DocPanel.Visible = panelVisible;
            }
            resources.ApplyResources(NewPaperCheckPicBox, "NewPaperCheckPicBox", culture);
            resources.ApplyResources(NewPaperLabel, "NewPaperLabel", culture);
            resources.ApplyResources(NewPaperTipLabel, "NewPaperTipLabel", culture);
            resources.ApplyResources(FileOptionsPanel, "FileOptionsPanel", culture);
            panelVisible = HasDocPanel.Visible;
            resources.ApplyResources(HasDocPanel, "HasDocPanel", culture);
            if (HasDocPanel.Visible != panelVisible)
            {
                HasDocPanel.Visible = panelVisible;
            }
            resources.ApplyResources(ChangeFileBtn, "ChangeFileBtn", culture);
            resources.ApplyResources(ModifyDateLabel, "ModifyDateLabel", culture);
            // The size and name labels hold values from the chosen file rather than resource text,
            // so a language switch must not replace them.
            var str = SizeLabel.Text;
            resources.ApplyResources(SizeLabel, "SizeLabel", culture);
            if (!String.Equals(SizeLabel.Text, str))
            {
                SizeLabel.Text = str;
            }
            str = FileNameLabel.Text;
            resources.ApplyResources(FileNameLabel, "FileNameLabel", culture);
            if (!String.Equals(FileNameLabel.Text, str))
            {
                FileNameLabel.Text = str;
            }
            resources.ApplyResources(FileIconPicBox, "FileIconPicBox", culture);
            panelVisible = AddFilePanel.Visible;
            resources.ApplyResources(AddFilePanel, "AddFilePanel", culture);
            if (AddFilePanel.Visible != panelVisible)
            {
                AddFilePanel.Visible = panelVisible;
            }
            // Saves the add-file picture's Enabled and BackColor before reapplying resources, then
            // restores either one if the resource file changed it.
            var buttonEnabled = AddFilePictureBox.Enabled;
            var buttonBackColor = AddFilePictureBox.BackColor;
            resources.ApplyResources(AddFilePictureBox, "AddFilePictureBox", culture);
            if (AddFilePictureBox.Enabled != buttonEnabled)
            {
                AddFilePictureBox.Enabled = buttonEnabled;
            }
            if (AddFilePictureBox.BackColor != buttonBackColor)
            {
                AddFilePictureBox.BackColor = buttonBackColor;
            }
            // The enabled state and colour of the document confirm button reflect whether a file
            // has been chosen (see SetFileTab), so they are saved and restored.
            buttonEnabled = DocConfirmBtn.Enabled;
            buttonBackColor = DocConfirmBtn.BackColor;
            resources.ApplyResources(DocConfirmBtn, "DocConfirmBtn", culture);
            if (DocConfirmBtn.Enabled != buttonEnabled)
            {
                DocConfirmBtn.Enabled = buttonEnabled;
            }
            if (DocConfirmBtn.BackColor != buttonBackColor)
            {
                DocConfirmBtn.BackColor = buttonBackColor;
            }
            panelVisible = TextPanel.Visible;
            resources.ApplyResources(TextPanel, "TextPanel", culture);
            if (TextPanel.Visible != panelVisible)
            {
                TextPanel.Visible = panelVisible;
            }
            resources.ApplyResources(TNewPaperCheckPicBox, "TNewPaperCheckPicBox", culture);
            resources.ApplyResources(TNewPaperLabel, "TNewPaperLabel", culture);
            resources.ApplyResources(TNewPaperTipLabel, "TNewPaperTipLabel", culture);
            buttonEnabled = TextBtnConfirm.Enabled;
            buttonBackColor = TextBtnConfirm.BackColor;
            resources.ApplyResources(TextBtnConfirm, "TextBtnConfirm", culture);
            if (TextBtnConfirm.Enabled != buttonEnabled)
            {
                TextBtnConfirm.Enabled = buttonEnabled;
            }
            if (TextBtnConfirm.BackColor != buttonBackColor)
            {
                TextBtnConfirm.BackColor = buttonBackColor;
            }
            // The comparison must use the old PlaceHolder before the next line replaces it. If the
            // box showed the old-language placeholder, it gets the new one; typed text is put back
            // unchanged. For example, a Chinese placeholder becomes the English placeholder after
            // a switch to English.
            var textInputTextBoxText = InputRTB.Text;
            var textInputTextBoxForePlaceHolder = String.Equals(textInputTextBoxText, PlaceHolder);
            PlaceHolder = Resources.String_RAINPROBLEM_IMPORT_TEXTTAB_PLACEHOLDER;
            // ForeColor is grey while the placeholder shows and window text after input, so it is
            // kept across the reapplication.
            var textInputTextBoxForeColor = InputRTB.ForeColor;
            resources.ApplyResources(InputRTB, "InputRTB", culture);
            if (textInputTextBoxForePlaceHolder)
            {
                InputRTB.Text = PlaceHolder;
            }
            else if (!String.Equals(InputRTB.Text, textInputTextBoxText))
            {
                InputRTB.Text = textInputTextBoxText;
            }
            if (InputRTB.ForeColor != textInputTextBoxForeColor)
            {
                InputRTB.ForeColor = textInputTextBoxForeColor;
            }
            // Tab button back colours mark the active tab (239 active, 248 inactive), so they are
            // restored after resources are reapplied.
            buttonBackColor = TextTabBtn.BackColor;
            resources.ApplyResources(TextTabBtn, "TextTabBtn", culture);
            if (TextTabBtn.BackColor != buttonBackColor)
            {
                TextTabBtn.BackColor = buttonBackColor;
            }
            buttonBackColor = DocTabBtn.BackColor;
            resources.ApplyResources(DocTabBtn, "DocTabBtn", culture);
            if (DocTabBtn.BackColor != buttonBackColor)
            {
                DocTabBtn.BackColor = buttonBackColor;
            }
            resources.ApplyResources(TipLabel, "TipLabel", culture);

            resources.ApplyResources(this, "$this", culture);

            // Tip text is chosen from the visible panel rather than taken from the resource file,
            // so it matches the active tab in the new language.
            if (DocPanel.Visible)
            {
                TipLabel.Text = Resources.String_RAINPROBLEM_IMPORT_FILETAB_TIPTEXT;
            }
            else
            {
                TipLabel.Text = Resources.String_RAINPROBLEM_IMPORT_TEXTTAB_TIPTEXT;
            }

            // Check images are derived again from NewPPTCheck so that both checkboxes still show
            // the current choice.
            if (NewPPTCheck)
            {
                NewPaperCheckPicBox.Image = Resources.YES_1;
                TNewPaperCheckPicBox.Image = Resources.YES_1;
            }
            else
            {
                NewPaperCheckPicBox.Image = Resources.YES_0;
                TNewPaperCheckPicBox.Image = Resources.YES_0;
            }

            // The modified-date label is built from a resource format string, so it is rebuilt
            // from the stored date only when a file is shown.
            if (HasDocPanel.Visible)
            {
                FormatModifyDateText(_modifyDate);
            }

            MainPanel.ResumeLayout(false);
            MainPanel.PerformLayout();
            DocPanel.ResumeLayout(false);
            DocPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(NewPaperCheckPicBox)).EndInit();
            FileOptionsPanel.ResumeLayout(false);
            HasDocPanel.ResumeLayout(false);
            HasDocPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(FileIconPicBox)).EndInit();
            AddFilePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(AddFilePictureBox)).EndInit();
            TextPanel.ResumeLayout(false);
            TextPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(TNewPaperCheckPicBox)).EndInit();
            ResumeLayout(false);

        }

        /// <summary>
        /// Forces an import type of text.
        /// </summary>
        public void LockTab()
        {
            // Only hides the two tab buttons. The visible panel stays as it is and becomes the
            // only one the user can reach.
            DocTabBtn.Visible = false;
            TextTabBtn.Visible = false;
        }

        /// <summary>
        /// Put a file into the file browser.
        /// </summary>
        /// <param name="path">File path.</param>
        public void SetFileTab(string path)
        {
            // FileInfo.Length throws if the file does not exist, so the path must name an existing
            // file.
            var info = new System.IO.FileInfo(path);
            var fileName = info.Name;
            // Integer division rounds down to whole kilobytes: 1,500 bytes gives "1KB" and 500
            // bytes gives "0KB".
            var fileSize = (info.Length / 1024) + "KB";
            // The date is kept in _modifyDate so ApplyResources can rebuild the label after a
            // culture change.
            _modifyDate = info.LastWriteTime.ToLocalTime();
            // Shortened for display by Utils.GetBriefString with a limit of 10; the full path is
            // kept separately in _filePath.
            FileNameLabel.Text = Utils.GetBriefString(fileName, 10);
            SizeLabel.Text = fileSize;
            FormatModifyDateText(_modifyDate);

            _filePath = path;
            // The labels must be filled first, because the parameterless overload decides from
            // FileNameLabel.Text whether a file is present.
            SetFileTab();
        }

        /// <summary>
        /// Puts the short date and short time into the resource format string as its two arguments.
        /// </summary>
        void FormatModifyDateText(DateTime modifyDate)
        {
            var date = modifyDate.ToShortDateString();
            var time = modifyDate.ToShortTimeString();
            ModifyDateLabel.Text = String.Format(Resources.String_RAINPROBLEM_IMPORT_FILETAB_MODIFIEDATFORMAT, date, time);
        }

        /// <summary>
        /// Sets the interface to the Doc tab: add document tip, and a way to add one.
        /// </summary>
        void SetFileTab()
        {
            // The active tab takes the panel background colour (239) and the inactive one takes
            // MainPanel's (248), so the active tab looks joined to its panel.
            DocTabBtn.BackColor = Color.FromArgb(239, 239, 239);
            TextTabBtn.BackColor = Color.FromArgb(248, 248, 248);
            TipLabel.Text = Resources.String_RAINPROBLEM_IMPORT_FILETAB_TIPTEXT;
            // An empty file name label means no file has been chosen yet. In that case the confirm
            // button is disabled and greyed, and the add-file picture is shown instead of the file
            // details.
            if (String.IsNullOrEmpty(FileNameLabel.Text))
            {
                DocConfirmBtn.Enabled = false;
                DocConfirmBtn.BackColor = Color.FromArgb(204, 204, 204);
                AddFilePanel.Visible = true;
                HasDocPanel.Visible = false;
            }
            else
            {
                DocConfirmBtn.Enabled = true;
                DocConfirmBtn.BackColor = Color.FromArgb(99, 158, 243);
                AddFilePanel.Visible = false;
                HasDocPanel.Visible = true;
            }
            DocPanel.Visible = true;
            TextPanel.Visible = false;
            DocPanel.Focus();
        }

        /// <summary>
        /// Sets the interface to the Text tab: text inpout.
        /// </summary>
        public void SetInputTab()
        {
            DocTabBtn.BackColor = Color.FromArgb(248, 248, 248);
            TextTabBtn.BackColor = Color.FromArgb(239, 239, 239);
            TipLabel.Text = Resources.String_RAINPROBLEM_IMPORT_TEXTTAB_TIPTEXT;
            // An empty box gets the grey placeholder. Text already in the box, including earlier
            // user input, is left as it is.
            if (String.IsNullOrEmpty(InputRTB.Text))
            {
                InputRTB.Text = PlaceHolder;
                InputRTB.ForeColor = Color.FromArgb(155, 155, 155);
            }
            // While the placeholder is showing, nothing counts as entered, so confirming is
            // blocked until InputTextChanged enables the button.
            if (InputRTB.Text == PlaceHolder)
            {
                TextBtnConfirm.Enabled = false;
                TextBtnConfirm.BackColor = Color.FromArgb(204, 204, 204);
            }
            else
            {
                TextBtnConfirm.Enabled = true;
                TextBtnConfirm.BackColor = Color.FromArgb(99, 158, 243);
            }
            DocPanel.Visible = false;
            TextPanel.Visible = true;
            TextPanel.Focus();
        }

        /// <summary>
        /// User wants to change the document.
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        void ChangeFile_Click(object sender, EventArgs e)
        {
            var fileDialog = new OpenFileDialog
            {
                Title = Resources.String_GENERAL_OPEN,
                Filter = Resources.String_OPENFILEDIALOG_FILTER_WORD,
                RestoreDirectory = true
            };
            var result = fileDialog.ShowDialog();
            // Only OK loads the new file; cancelling keeps the previous selection and display.
            if (result == DialogResult.OK)
            {
                SetFileTab(fileDialog.FileName);
            }
        }

        void Close_Click(object sender, EventArgs e)
        {
            // Setting a non-None result closes the modal dialog; Data and ImportFile are left
            // untouched.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// User clicked the document tab button.
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        void DocBtn_Click(object sender, EventArgs e)
        {
            // The document tab is reachable only when WordAppUtils.HasWordApp reports Word.
            // Otherwise a prompt is shown and the current tab stays active.
            if (!WordAppUtils.HasWordApp())
            {
                MessageBoxManager.Show(
                               Resources.String_RAINPROBLEM_IMPORT_WORDNOTFOUND_TEXT,
                            Resources.String_GENERAL_PROMPT,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Asterisk,
                               MessageBoxDefaultButton.Button1);
                return;
            }
            SetFileTab();
        }

        /// <summary>
        /// User clicked the text tab button.
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        void TextBtn_Click(object sender, EventArgs e)
        {
            SetInputTab();
        }

        /// <summary>
        /// Text tab input confirmed.
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        void TextBtnConfirm_Click(object sender, EventArgs e)
        {
            // Text that is only the placeholder is not empty and passes this check; that case is
            // blocked by the button's disabled state instead.
            if (String.IsNullOrEmpty(InputRTB.Text))
            {
                MessageBoxManager.Show(
                    this,
                    Resources.String_RAINPROBLEM_IMPORT_TEXTTAB_ERRORMSG_NOTHINGINPUTTED,
                    Resources.String_GENERAL_PROMPT,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);
                return;
            }
            Data = InputRTB.Text;
            ImportFile = false;
            // OK is set before the presentation check so that the check can withdraw it.
            DialogResult = DialogResult.OK;
            CheckActivePresentationWhenConfirm();
        }

        /// <summary>
        /// File tab input confirmed.
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        void DocBtnConfirm_Click(object sender, EventArgs e)
        {
            // An empty _filePath means no file has been chosen through SetFileTab(path).
            if (String.IsNullOrEmpty(_filePath))
            {
                MessageBoxManager.Show(
                    this,
                    Resources.String_RAINPROBLEM_IMPORT_FILETAB_ERRORMSG_NOTHINGINPUTTED,
                    Resources.String_GENERAL_PROMPT,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);
                return;
            }
            Data = _filePath;
            ImportFile = true;
            DialogResult = DialogResult.OK;
            CheckActivePresentationWhenConfirm();
        }

        /// <summary>
        /// The active presentation is checked only when the new-paper box is unchecked. If
        /// Globals.ThisAddIn.CheckActivePresentation returns null, DialogResult goes back to None,
        /// so the modal dialog stays open with Data and ImportFile already set.
        /// </summary>
        void CheckActivePresentationWhenConfirm()
        {
            if (!NewPPTCheck)
            {
                var checkResult = Globals.ThisAddIn.CheckActivePresentation();
                if (checkResult == null)
                {
                    DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// Both tabs' checkboxes share one flag, so both images are updated together to keep them
        /// in sync.
        /// </summary>
        void Check_Click(object sender, EventArgs e)
        {
            if (NewPPTCheck)
            {
                NewPaperCheckPicBox.Image = Resources.YES_0;
                TNewPaperCheckPicBox.Image = Resources.YES_0;
                NewPPTCheck = false;
            }
            else
            {
                NewPaperCheckPicBox.Image = Resources.YES_1;
                TNewPaperCheckPicBox.Image = Resources.YES_1;
                NewPPTCheck = true;
            }
        }

        void InputEnter(object sender, EventArgs e)
        {
            // Entering the box clears the placeholder and restores normal text colour. The
            // resulting TextChanged sees empty text and leaves the button alone.
            if (InputRTB.Text == PlaceHolder)
            {
                InputRTB.Text = "";
                InputRTB.ForeColor = SystemColors.WindowText;
            }
        }

        void InputTextChanged(object sender, EventArgs e)
        {
            // This handler only enables the button and never disables it. Deleting all typed text
            // leaves it enabled, and TextBtnConfirm_Click's empty check then stops the import.
            if (!String.IsNullOrEmpty(InputRTB.Text) && InputRTB.Text != PlaceHolder)
            {
                TextBtnConfirm.Enabled = true;
                TextBtnConfirm.BackColor = Color.FromArgb(99, 158, 243);
            }
        }

        private void InputRTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Key handling is passed to WinFormUtils.MultilineTextBoxKeyPress, with the event args
            // by reference so that it can change them.
            WinFormUtils.MultilineTextBoxKeyPress(InputRTB, ref e);
        }
    }
}
