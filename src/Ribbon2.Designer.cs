namespace Rain
{
    partial class RainRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        [System.Diagnostics.DebuggerNonUserCode()]
        public RainRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.blTab = this.Factory.CreateRibbonTab();
            this.loginLabel = this.Factory.CreateRibbonGroup();
            this.EditGroup = this.Factory.CreateRibbonGroup();
            this.insertGroup = this.Factory.CreateRibbonGroup();
            this.lessonGroup = this.Factory.CreateRibbonGroup();
            this.paperGroup = this.Factory.CreateRibbonGroup();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.loginBtn = this.Factory.CreateRibbonButton();
            this.avatarBtn = this.Factory.CreateRibbonSplitButton();
            this.switchUserLoginBtn = this.Factory.CreateRibbonButton();
            this.signoutBtn = this.Factory.CreateRibbonButton();
            this.Reconnectbutton = this.Factory.CreateRibbonButton();
            this.newShowBtn = this.Factory.CreateRibbonButton();
            this.previewBtn = this.Factory.CreateRibbonButton();
            this.xtVideoBtn = this.Factory.CreateRibbonButton();
            this.webVideo = this.Factory.CreateRibbonButton();
            this.NewProblem = this.Factory.CreateRibbonMenu();
            this.MultichoiceSingle = this.Factory.CreateRibbonButton();
            this.MultichoiceMulti = this.Factory.CreateRibbonButton();
            this.NewMultiSingle = this.Factory.CreateRibbonButton();
            this.rainClassroomBtn = this.Factory.CreateRibbonButton();
            this.endLesson = this.Factory.CreateRibbonButton();
            this.newPaper = this.Factory.CreateRibbonButton();
            this.generatePaperBtn = this.Factory.CreateRibbonButton();
            this.button1 = this.Factory.CreateRibbonButton();
            this.menu1 = this.Factory.CreateRibbonMenu();
            this.button3 = this.Factory.CreateRibbonButton();
            this.blTab.SuspendLayout();
            this.loginLabel.SuspendLayout();
            this.EditGroup.SuspendLayout();
            this.insertGroup.SuspendLayout();
            this.lessonGroup.SuspendLayout();
            this.paperGroup.SuspendLayout();
            this.group1.SuspendLayout();
            this.SuspendLayout();
            // 
            // blTab
            // 
            this.blTab.Groups.Add(this.loginLabel);
            this.blTab.Groups.Add(this.EditGroup);
            this.blTab.Groups.Add(this.insertGroup);
            this.blTab.Groups.Add(this.lessonGroup);
            this.blTab.Groups.Add(this.paperGroup);
            this.blTab.Groups.Add(this.group1);
            this.blTab.Label = "雨课堂";
            this.blTab.Name = "blTab";
            // 
            // loginLabel
            // 
            this.loginLabel.Items.Add(this.loginBtn);
            this.loginLabel.Items.Add(this.avatarBtn);
            this.loginLabel.Items.Add(this.Reconnectbutton);
            this.loginLabel.Label = "用户登录";
            this.loginLabel.Name = "loginLabel";
            // 
            // EditGroup
            // 
            this.EditGroup.Items.Add(this.newShowBtn);
            this.EditGroup.Items.Add(this.previewBtn);
            this.EditGroup.Label = "编辑";
            this.EditGroup.Name = "EditGroup";
            // 
            // insertGroup
            // 
            this.insertGroup.Items.Add(this.xtVideoBtn);
            this.insertGroup.Items.Add(this.webVideo);
            this.insertGroup.Items.Add(this.NewProblem);
            this.insertGroup.Items.Add(this.NewMultiSingle);
            this.insertGroup.Label = "插入";
            this.insertGroup.Name = "insertGroup";
            // 
            // lessonGroup
            // 
            this.lessonGroup.Items.Add(this.rainClassroomBtn);
            this.lessonGroup.Items.Add(this.endLesson);
            this.lessonGroup.Label = "课堂教学";
            this.lessonGroup.Name = "lessonGroup";
            // 
            // paperGroup
            // 
            this.paperGroup.Items.Add(this.newPaper);
            this.paperGroup.Items.Add(this.generatePaperBtn);
            this.paperGroup.Label = "作业 / 试题";
            this.paperGroup.Name = "paperGroup";
            // 
            // group1
            // 
            this.group1.Items.Add(this.button1);
            this.group1.Items.Add(this.menu1);
            this.group1.Label = "测试";
            this.group1.Name = "group1";
            this.group1.Visible = false;
            // 
            // loginBtn
            // 
            this.loginBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.loginBtn.Image = global::Rain.Properties.Resources.weixinIcon;
            this.loginBtn.Label = "微信扫一扫";
            this.loginBtn.Name = "loginBtn";
            this.loginBtn.ScreenTip = "使用微信登录雨课堂";
            this.loginBtn.ShowImage = true;
            this.loginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.loginBtn_Click);
            // 
            // avatarBtn
            // 
            this.avatarBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.avatarBtn.Items.Add(this.switchUserLoginBtn);
            this.avatarBtn.Items.Add(this.signoutBtn);
            this.avatarBtn.Label = "未登录";
            this.avatarBtn.Name = "avatarBtn";
            this.avatarBtn.OfficeImageId = "Head";
            this.avatarBtn.Visible = false;
            this.avatarBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.avatarBtn_Click);
            // 
            // switchUserLoginBtn
            // 
            this.switchUserLoginBtn.Label = "切换用户...";
            this.switchUserLoginBtn.Name = "switchUserLoginBtn";
            this.switchUserLoginBtn.OfficeImageId = "MenuExpandCollapse";
            this.switchUserLoginBtn.ShowImage = true;
            this.switchUserLoginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.loginBtn_Click);
            // 
            // signoutBtn
            // 
            this.signoutBtn.Label = "退出登录...";
            this.signoutBtn.Name = "signoutBtn";
            this.signoutBtn.OfficeImageId = "NavForward";
            this.signoutBtn.ShowImage = true;
            this.signoutBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.signoutBtn_Click);
            // 
            // Reconnectbutton
            // 
            this.Reconnectbutton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Reconnectbutton.Label = "服务重连";
            this.Reconnectbutton.Name = "Reconnectbutton";
            this.Reconnectbutton.OfficeImageId = "BusinessFormWizard";
            this.Reconnectbutton.ShowImage = true;
            this.Reconnectbutton.Visible = false;
            this.Reconnectbutton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Reconnectbutton_Click);
            // 
            // newShowBtn
            // 
            this.newShowBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.newShowBtn.Label = "转为竖版";
            this.newShowBtn.Name = "newShowBtn";
            this.newShowBtn.OfficeImageId = "NewOfficeDocument";
            this.newShowBtn.ShowImage = true;
            this.newShowBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newShowBtn_Click);
            // 
            // previewBtn
            // 
            this.previewBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.previewBtn.Label = "HTML5课件生成";
            this.previewBtn.Name = "previewBtn";
            this.previewBtn.OfficeImageId = "OmsNewMultimediaMessage";
            this.previewBtn.ShowImage = true;
            this.previewBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.previewBtn_Click);
            // 
            // xtVideoBtn
            // 
            this.xtVideoBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.xtVideoBtn.Label = "慕课视频";
            this.xtVideoBtn.Name = "xtVideoBtn";
            this.xtVideoBtn.OfficeImageId = "VideoInsert";
            this.xtVideoBtn.ShowImage = true;
            this.xtVideoBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.xtVideoBtn_Click);
            // 
            // webVideo
            // 
            this.webVideo.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.webVideo.Label = "网络视频";
            this.webVideo.Name = "webVideo";
            this.webVideo.OfficeImageId = "PlayVideoInBrowser";
            this.webVideo.ShowImage = true;
            this.webVideo.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.webVideo_Click);
            // 
            // NewProblem
            // 
            this.NewProblem.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.NewProblem.Items.Add(this.MultichoiceSingle);
            this.NewProblem.Items.Add(this.MultichoiceMulti);
            this.NewProblem.Label = "新建题目";
            this.NewProblem.Name = "NewProblem";
            this.NewProblem.OfficeImageId = "NewIssueTrackerTool";
            this.NewProblem.ShowImage = true;
            this.NewProblem.Visible = false;
            // 
            // MultichoiceSingle
            // 
            this.MultichoiceSingle.Label = "单选题";
            this.MultichoiceSingle.Name = "MultichoiceSingle";
            this.MultichoiceSingle.OfficeImageId = "NewIssueTrackerTool";
            this.MultichoiceSingle.ShowImage = true;
            this.MultichoiceSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceSingle_Click);
            // 
            // MultichoiceMulti
            // 
            this.MultichoiceMulti.Label = "多选题";
            this.MultichoiceMulti.Name = "MultichoiceMulti";
            this.MultichoiceMulti.OfficeImageId = "NewIssueTrackerTool";
            this.MultichoiceMulti.ShowImage = true;
            this.MultichoiceMulti.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceMulti_Click);
            // 
            // NewMultiSingle
            // 
            this.NewMultiSingle.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.NewMultiSingle.Label = "新建题目";
            this.NewMultiSingle.Name = "NewMultiSingle";
            this.NewMultiSingle.OfficeImageId = "NewIssueTrackerTool";
            this.NewMultiSingle.ShowImage = true;
            this.NewMultiSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.NewMultiSingle_Click);
            // 
            // rainClassroomBtn
            // 
            this.rainClassroomBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.rainClassroomBtn.Label = "开启雨课堂授课";
            this.rainClassroomBtn.Name = "rainClassroomBtn";
            this.rainClassroomBtn.OfficeImageId = "BroadcastSlideShow";
            this.rainClassroomBtn.ShowImage = true;
            this.rainClassroomBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.rainClassroomBtn_Click);
            // 
            // endLesson
            // 
            this.endLesson.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.endLesson.Label = "结束本次授课";
            this.endLesson.Name = "endLesson";
            this.endLesson.OfficeImageId = "BroadcastSlideShow";
            this.endLesson.ShowImage = true;
            this.endLesson.Visible = false;
            this.endLesson.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.endLesson_Click);
            // 
            // newPaper
            // 
            this.newPaper.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.newPaper.Label = "新建试题";
            this.newPaper.Name = "newPaper";
            this.newPaper.OfficeImageId = "BlogPublishDraft";
            this.newPaper.ShowImage = true;
            this.newPaper.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPaper_Click);
            // 
            // generatePaperBtn
            // 
            this.generatePaperBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.generatePaperBtn.Label = "生成试题";
            this.generatePaperBtn.Name = "generatePaperBtn";
            this.generatePaperBtn.OfficeImageId = "BlogPublish";
            this.generatePaperBtn.ShowImage = true;
            this.generatePaperBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.generatePaperBtn_Click);
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button1.Label = "测试1";
            this.button1.Name = "button1";
            this.button1.OfficeImageId = "BlogPublishDraft";
            this.button1.ShowImage = true;
            this.button1.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Test01_OnClick);
            // 
            // menu1
            // 
            this.menu1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.menu1.Items.Add(this.button3);
            this.menu1.Label = "menu1";
            this.menu1.Name = "menu1";
            this.menu1.ShowImage = true;
            // 
            // button3
            // 
            this.button3.Label = "button3";
            this.button3.Name = "button3";
            this.button3.ShowImage = true;
            // 
            // RainRibbon
            // 
            this.Name = "RainRibbon";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.blTab);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.RainRibbon_Load);
            this.blTab.ResumeLayout(false);
            this.blTab.PerformLayout();
            this.loginLabel.ResumeLayout(false);
            this.loginLabel.PerformLayout();
            this.EditGroup.ResumeLayout(false);
            this.EditGroup.PerformLayout();
            this.insertGroup.ResumeLayout(false);
            this.insertGroup.PerformLayout();
            this.lessonGroup.ResumeLayout(false);
            this.lessonGroup.PerformLayout();
            this.paperGroup.ResumeLayout(false);
            this.paperGroup.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab blTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup EditGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup loginLabel;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton loginBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton avatarBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton newShowBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton previewBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton xtVideoBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton webVideo;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton signoutBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton switchUserLoginBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup insertGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu NewProblem;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton MultichoiceSingle;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton MultichoiceMulti;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup lessonGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton rainClassroomBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton NewMultiSingle;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton endLesson;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup paperGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton newPaper;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton generatePaperBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menu1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Reconnectbutton;
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal RainRibbon RainRibbon
        {
            get { return this.GetRibbon<RainRibbon>(); }
        }

        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
