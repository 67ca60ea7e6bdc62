#pragma warning disable 1591

namespace Rain
{
    partial class RainRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RainRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
            this.blTab.Label = Conf.Config.PRODUCT_NAME;
            this.blTab.Name = Conf.Config.PRODUCT_ID;
            if (!Conf.Config.IS_DEBUG)
            {
                this.debugGroup.Visible = false;
            }
            else
            {
                this.debugGroup.Visible = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (_downloadAvatarThread != null && _downloadAvatarThread.IsAlive) {
                _downloadAvatarThread.Abort();
            }
            if ((disposing && (components != null)))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RainRibbon));
            this.blTab = this.Factory.CreateRibbonTab();
            this.loginLabel = this.Factory.CreateRibbonGroup();
            this.loginBtn = this.Factory.CreateRibbonButton();
            this.avatarBtn = this.Factory.CreateRibbonSplitButton();
            this.switchUserLoginBtn = this.Factory.CreateRibbonButton();
            this.signoutBtn = this.Factory.CreateRibbonButton();
            this.Reconnectbutton = this.Factory.CreateRibbonButton();
            this.lessonGroup = this.Factory.CreateRibbonGroup();
            this.rainClassroomBtn = this.Factory.CreateRibbonButton();
            this.showPresentation = this.Factory.CreateRibbonButton();
            this.endLesson = this.Factory.CreateRibbonButton();
            this.problemGroup = this.Factory.CreateRibbonGroup();
            this.MultichoiceSingle = this.Factory.CreateRibbonButton();
            this.MultichoiceMulti = this.Factory.CreateRibbonButton();
            this.PollingBtn = this.Factory.CreateRibbonButton();
            this.FillBlankBtn = this.Factory.CreateRibbonButton();
            this.SubjectiveQuestionBtn = this.Factory.CreateRibbonButton();
            this.ImportBtn = this.Factory.CreateRibbonButton();
            this.resourcesGroup = this.Factory.CreateRibbonGroup();
            this.newPaper = this.Factory.CreateRibbonButton();
            this.newPreview = this.Factory.CreateRibbonButton();
            this.xtVideoBtn = this.Factory.CreateRibbonButton();
            this.webVideo = this.Factory.CreateRibbonButton();
            this.UploadBtn = this.Factory.CreateRibbonButton();
            this.shareButton = this.Factory.CreateRibbonButton();
            this.RainCourseBtn = this.Factory.CreateRibbonButton();
            this.versionGroup = this.Factory.CreateRibbonGroup();
            this.SettingBtn = this.Factory.CreateRibbonButton();
            this.HelpBtn = this.Factory.CreateRibbonButton();
            this.FuncWizardBtn = this.Factory.CreateRibbonButton();
            this.PromptBtn = this.Factory.CreateRibbonButton();
            this.AboutBtn = this.Factory.CreateRibbonButton();
            this.debugGroup = this.Factory.CreateRibbonGroup();
            this.button_ConvertToRainCourseware = this.Factory.CreateRibbonButton();
            this.previewBtn = this.Factory.CreateRibbonButton();
            this.button1 = this.Factory.CreateRibbonButton();
            this.NewMultiSingle = this.Factory.CreateRibbonButton();
            this.blTab.SuspendLayout();
            this.loginLabel.SuspendLayout();
            this.lessonGroup.SuspendLayout();
            this.problemGroup.SuspendLayout();
            this.resourcesGroup.SuspendLayout();
            this.versionGroup.SuspendLayout();
            this.debugGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // blTab
            // 
            this.blTab.Groups.Add(this.loginLabel);
            this.blTab.Groups.Add(this.lessonGroup);
            this.blTab.Groups.Add(this.problemGroup);
            this.blTab.Groups.Add(this.resourcesGroup);
            this.blTab.Groups.Add(this.versionGroup);
            this.blTab.Groups.Add(this.debugGroup);
            resources.ApplyResources(this.blTab, "blTab");
            this.blTab.Name = "blTab";
            // 
            // loginLabel
            // 
            this.loginLabel.Items.Add(this.loginBtn);
            this.loginLabel.Items.Add(this.avatarBtn);
            this.loginLabel.Items.Add(this.Reconnectbutton);
            resources.ApplyResources(this.loginLabel, "loginLabel");
            this.loginLabel.Name = "loginLabel";
            // 
            // loginBtn
            // 
            this.loginBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.loginBtn.Image = global::Rain.Properties.Resources.weixinIcon;
            resources.ApplyResources(this.loginBtn, "loginBtn");
            this.loginBtn.Name = "loginBtn";
            this.loginBtn.ShowImage = true;
            this.loginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.loginBtn_Click);
            // 
            // avatarBtn
            // 
            this.avatarBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.avatarBtn.Image = global::Rain.Properties.Resources.default_64x;
            this.avatarBtn.Items.Add(this.switchUserLoginBtn);
            this.avatarBtn.Items.Add(this.signoutBtn);
            resources.ApplyResources(this.avatarBtn, "avatarBtn");
            this.avatarBtn.Name = "avatarBtn";
            this.avatarBtn.OfficeImageId = "Head";
            this.avatarBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.avatarBtn_Click);
            // 
            // switchUserLoginBtn
            // 
            this.switchUserLoginBtn.Image = global::Rain.Properties.Resources.login;
            resources.ApplyResources(this.switchUserLoginBtn, "switchUserLoginBtn");
            this.switchUserLoginBtn.Name = "switchUserLoginBtn";
            this.switchUserLoginBtn.OfficeImageId = "MenuExpandCollapse";
            this.switchUserLoginBtn.ShowImage = true;
            this.switchUserLoginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.switchloginBtn_Click);
            // 
            // signoutBtn
            // 
            this.signoutBtn.Image = global::Rain.Properties.Resources.logout;
            resources.ApplyResources(this.signoutBtn, "signoutBtn");
            this.signoutBtn.Name = "signoutBtn";
            this.signoutBtn.OfficeImageId = "NavForward";
            this.signoutBtn.ShowImage = true;
            this.signoutBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.signoutBtn_Click);
            // 
            // Reconnectbutton
            // 
            this.Reconnectbutton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Reconnectbutton.Image = global::Rain.Properties.Resources.reconnect;
            resources.ApplyResources(this.Reconnectbutton, "Reconnectbutton");
            this.Reconnectbutton.Name = "Reconnectbutton";
            this.Reconnectbutton.OfficeImageId = "BusinessFormWizard";
            this.Reconnectbutton.ShowImage = true;
            this.Reconnectbutton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Reconnectbutton_Click);
            // 
            // lessonGroup
            // 
            this.lessonGroup.Items.Add(this.rainClassroomBtn);
            this.lessonGroup.Items.Add(this.showPresentation);
            this.lessonGroup.Items.Add(this.endLesson);
            resources.ApplyResources(this.lessonGroup, "lessonGroup");
            this.lessonGroup.Name = "lessonGroup";
            // 
            // rainClassroomBtn
            // 
            this.rainClassroomBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.rainClassroomBtn.Image = global::Rain.Properties.Resources.start_lesson;
            resources.ApplyResources(this.rainClassroomBtn, "rainClassroomBtn");
            this.rainClassroomBtn.Name = "rainClassroomBtn";
            this.rainClassroomBtn.ShowImage = true;
            this.rainClassroomBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.rainClassroomBtn_Click);
            // 
            // showPresentation
            // 
            this.showPresentation.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.showPresentation.Image = global::Rain.Properties.Resources.start_lesson;
            resources.ApplyResources(this.showPresentation, "showPresentation");
            this.showPresentation.Name = "showPresentation";
            this.showPresentation.ShowImage = true;
            this.showPresentation.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.showPresentation_Click);
            // 
            // endLesson
            // 
            this.endLesson.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.endLesson.Image = global::Rain.Properties.Resources.end_lesson;
            resources.ApplyResources(this.endLesson, "endLesson");
            this.endLesson.Name = "endLesson";
            this.endLesson.ShowImage = true;
            this.endLesson.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.endLesson_Click);
            // 
            // problemGroup
            // 
            this.problemGroup.Items.Add(this.MultichoiceSingle);
            this.problemGroup.Items.Add(this.MultichoiceMulti);
            this.problemGroup.Items.Add(this.PollingBtn);
            this.problemGroup.Items.Add(this.FillBlankBtn);
            this.problemGroup.Items.Add(this.SubjectiveQuestionBtn);
            this.problemGroup.Items.Add(this.ImportBtn);
            resources.ApplyResources(this.problemGroup, "problemGroup");
            this.problemGroup.Name = "problemGroup";
            // 
            // MultichoiceSingle
            // 
            this.MultichoiceSingle.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.MultichoiceSingle.Image = global::Rain.Properties.Resources.multichoiceS;
            resources.ApplyResources(this.MultichoiceSingle, "MultichoiceSingle");
            this.MultichoiceSingle.Name = "MultichoiceSingle";
            this.MultichoiceSingle.ShowImage = true;
            this.MultichoiceSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceSingle_Click);
            // 
            // MultichoiceMulti
            // 
            this.MultichoiceMulti.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.MultichoiceMulti.Image = global::Rain.Properties.Resources.multichoiceM;
            resources.ApplyResources(this.MultichoiceMulti, "MultichoiceMulti");
            this.MultichoiceMulti.Name = "MultichoiceMulti";
            this.MultichoiceMulti.ShowImage = true;
            this.MultichoiceMulti.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceMulti_Click);
            // 
            // PollingBtn
            // 
            this.PollingBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PollingBtn.Image = global::Rain.Properties.Resources.polling;
            resources.ApplyResources(this.PollingBtn, "PollingBtn");
            this.PollingBtn.Name = "PollingBtn";
            this.PollingBtn.ShowImage = true;
            this.PollingBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.PollingBtn_Click);
            // 
            // FillBlankBtn
            // 
            this.FillBlankBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.FillBlankBtn, "FillBlankBtn");
            this.FillBlankBtn.Name = "FillBlankBtn";
            this.FillBlankBtn.ShowImage = true;
            this.FillBlankBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.FillBlankBtn_Click);
            // 
            // SubjectiveQuestionBtn
            // 
            this.SubjectiveQuestionBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.SubjectiveQuestionBtn.Image = global::Rain.Properties.Resources.subjectiveQuestion;
            resources.ApplyResources(this.SubjectiveQuestionBtn, "SubjectiveQuestionBtn");
            this.SubjectiveQuestionBtn.Name = "SubjectiveQuestionBtn";
            this.SubjectiveQuestionBtn.ShowImage = true;
            this.SubjectiveQuestionBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SubjectiveQuestionBtn_Click);
            // 
            // ImportBtn
            // 
            this.ImportBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ImportBtn.Image = global::Rain.Properties.Resources.problem_import;
            resources.ApplyResources(this.ImportBtn, "ImportBtn");
            this.ImportBtn.Name = "ImportBtn";
            this.ImportBtn.ShowImage = true;
            this.ImportBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ImportBtn_Click);
            // 
            // resourcesGroup
            // 
            this.resourcesGroup.Items.Add(this.newPaper);
            this.resourcesGroup.Items.Add(this.newPreview);
            this.resourcesGroup.Items.Add(this.xtVideoBtn);
            this.resourcesGroup.Items.Add(this.webVideo);
            this.resourcesGroup.Items.Add(this.UploadBtn);
            this.resourcesGroup.Items.Add(this.shareButton);
            this.resourcesGroup.Items.Add(this.RainCourseBtn);
            resources.ApplyResources(this.resourcesGroup, "resourcesGroup");
            this.resourcesGroup.Name = "resourcesGroup";
            // 
            // newPaper
            // 
            this.newPaper.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.newPaper.Image = global::Rain.Properties.Resources.new_paper;
            resources.ApplyResources(this.newPaper, "newPaper");
            this.newPaper.Name = "newPaper";
            this.newPaper.ShowImage = true;
            this.newPaper.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPaper_Click);
            // 
            // newPreview
            // 
            this.newPreview.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.newPreview.Image = global::Rain.Properties.Resources.new_preview;
            resources.ApplyResources(this.newPreview, "newPreview");
            this.newPreview.Name = "newPreview";
            this.newPreview.ShowImage = true;
            this.newPreview.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPreview_Click);
            // 
            // xtVideoBtn
            // 
            this.xtVideoBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.xtVideoBtn.Image = global::Rain.Properties.Resources.mooc_video;
            resources.ApplyResources(this.xtVideoBtn, "xtVideoBtn");
            this.xtVideoBtn.Name = "xtVideoBtn";
            this.xtVideoBtn.ShowImage = true;
            this.xtVideoBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.xtVideoBtn_Click);
            // 
            // webVideo
            // 
            this.webVideo.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.webVideo.Image = global::Rain.Properties.Resources.playvideo;
            resources.ApplyResources(this.webVideo, "webVideo");
            this.webVideo.Name = "webVideo";
            this.webVideo.ShowImage = true;
            this.webVideo.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.webVideo_Click);
            // 
            // UploadBtn
            // 
            this.UploadBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.UploadBtn.Image = global::Rain.Properties.Resources.upload;
            resources.ApplyResources(this.UploadBtn, "UploadBtn");
            this.UploadBtn.Name = "UploadBtn";
            this.UploadBtn.ShowImage = true;
            this.UploadBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.UploadBtn_Click);
            // 
            // shareButton
            // 
            this.shareButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.shareButton.Image = global::Rain.Properties.Resources.share_link;
            resources.ApplyResources(this.shareButton, "shareButton");
            this.shareButton.Name = "shareButton";
            this.shareButton.OfficeImageId = "BlogPublish";
            this.shareButton.ShowImage = true;
            this.shareButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.shareButton_Click);
            // 
            // RainCourseBtn
            // 
            this.RainCourseBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.RainCourseBtn.Image = global::Rain.Properties.Resources.raincourse;
            resources.ApplyResources(this.RainCourseBtn, "RainCourseBtn");
            this.RainCourseBtn.Name = "RainCourseBtn";
            this.RainCourseBtn.ShowImage = true;
            this.RainCourseBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.RainCourseBtn_Click);
            // 
            // versionGroup
            // 
            this.versionGroup.Items.Add(this.SettingBtn);
            this.versionGroup.Items.Add(this.FuncWizardBtn);
            this.versionGroup.Items.Add(this.HelpBtn);
            this.versionGroup.Items.Add(this.PromptBtn);
            this.versionGroup.Items.Add(this.AboutBtn);
            resources.ApplyResources(this.versionGroup, "versionGroup");
            this.versionGroup.Name = "versionGroup";
            // 
            // SettingBtn
            // 
            this.SettingBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.SettingBtn.Image = global::Rain.Properties.Resources.settings;
            resources.ApplyResources(this.SettingBtn, "SettingBtn");
            this.SettingBtn.Name = "SettingBtn";
            this.SettingBtn.ShowImage = true;
            this.SettingBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SettingBtn_Click);
            // 
            // HelpBtn
            // 
            this.HelpBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.HelpBtn.Image = global::Rain.Properties.Resources.help_center;
            resources.ApplyResources(this.HelpBtn, "HelpBtn");
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.ShowImage = true;
            this.HelpBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.HelpBtn_Click);
            // 
            // FuncWizardBtn
            // 
            this.FuncWizardBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.FuncWizardBtn.Image = global::Rain.Properties.Resources.funcWizard;
            resources.ApplyResources(this.FuncWizardBtn, "FuncWizardBtn");
            this.FuncWizardBtn.Name = "FuncWizardBtn";
            this.FuncWizardBtn.ShowImage = true;
            this.FuncWizardBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.FuncWizardBtn_Click);
            // 
            // PromptBtn
            // 
            this.PromptBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PromptBtn.Image = global::Rain.Properties.Resources.prompt;
            resources.ApplyResources(this.PromptBtn, "PromptBtn");
            this.PromptBtn.Name = "PromptBtn";
            this.PromptBtn.ShowImage = true;
            this.PromptBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.PromptBtn_Click);
            // 
            // AboutBtn
            // 
            this.AboutBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.AboutBtn.Image = global::Rain.Properties.Resources.about;
            resources.ApplyResources(this.AboutBtn, "AboutBtn");
            this.AboutBtn.Name = "AboutBtn";
            this.AboutBtn.ShowImage = true;
            this.AboutBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.AboutBtn_Click);
            // 
            // debugGroup
            // 
            this.debugGroup.Items.Add(this.button_ConvertToRainCourseware);
            this.debugGroup.Items.Add(this.previewBtn);
            this.debugGroup.Items.Add(this.button1);
            this.debugGroup.Items.Add(this.NewMultiSingle);
            resources.ApplyResources(this.debugGroup, "debugGroup");
            this.debugGroup.Name = "debugGroup";
            // 
            // button_ConvertToRainCourseware
            // 
            this.button_ConvertToRainCourseware.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.button_ConvertToRainCourseware, "button_ConvertToRainCourseware");
            this.button_ConvertToRainCourseware.Name = "button_ConvertToRainCourseware";
            this.button_ConvertToRainCourseware.OfficeImageId = "NewIssueTrackerTool";
            this.button_ConvertToRainCourseware.ShowImage = true;
            this.button_ConvertToRainCourseware.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button_ConvertToRainCourseware_Click);
            // 
            // previewBtn
            // 
            this.previewBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.previewBtn, "previewBtn");
            this.previewBtn.Name = "previewBtn";
            this.previewBtn.OfficeImageId = "OmsNewMultimediaMessage";
            this.previewBtn.ShowImage = true;
            this.previewBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.previewBtn_Click);
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.OfficeImageId = "BlogPublishDraft";
            this.button1.ShowImage = true;
            this.button1.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Test01_OnClick);
            // 
            // NewMultiSingle
            // 
            this.NewMultiSingle.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.NewMultiSingle, "NewMultiSingle");
            this.NewMultiSingle.Name = "NewMultiSingle";
            this.NewMultiSingle.OfficeImageId = "NewIssueTrackerTool";
            this.NewMultiSingle.ShowImage = true;
            this.NewMultiSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.NewMultiSingle_Click);
            // 
            // RainRibbon
            // 
            this.Name = "RainRibbon";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.blTab);
            this.Close += new System.EventHandler(this.RainRibbon_Close);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.RainRibbon_Load);
            this.blTab.ResumeLayout(false);
            this.blTab.PerformLayout();
            this.loginLabel.ResumeLayout(false);
            this.loginLabel.PerformLayout();
            this.lessonGroup.ResumeLayout(false);
            this.lessonGroup.PerformLayout();
            this.problemGroup.ResumeLayout(false);
            this.problemGroup.PerformLayout();
            this.resourcesGroup.ResumeLayout(false);
            this.resourcesGroup.PerformLayout();
            this.versionGroup.ResumeLayout(false);
            this.versionGroup.PerformLayout();
            this.debugGroup.ResumeLayout(false);
            this.debugGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab blTab;
        private Microsoft.Office.Tools.Ribbon.RibbonGroup loginLabel;
        private Microsoft.Office.Tools.Ribbon.RibbonButton loginBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonSplitButton avatarBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton switchUserLoginBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton signoutBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup debugGroup;
        private Microsoft.Office.Tools.Ribbon.RibbonButton previewBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Reconnectbutton;
        private Microsoft.Office.Tools.Ribbon.RibbonGroup lessonGroup;
        private Microsoft.Office.Tools.Ribbon.RibbonButton rainClassroomBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton endLesson;
        private Microsoft.Office.Tools.Ribbon.RibbonButton ImportBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonGroup problemGroup;
        private Microsoft.Office.Tools.Ribbon.RibbonButton MultichoiceSingle;
        private Microsoft.Office.Tools.Ribbon.RibbonButton MultichoiceMulti;
        private Microsoft.Office.Tools.Ribbon.RibbonButton PollingBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton FillBlankBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton SubjectiveQuestionBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton newPaper;
        private Microsoft.Office.Tools.Ribbon.RibbonButton RainCourseBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton UploadBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton showPresentation;
        private Microsoft.Office.Tools.Ribbon.RibbonButton NewMultiSingle;
        private Microsoft.Office.Tools.Ribbon.RibbonGroup versionGroup;
        private Microsoft.Office.Tools.Ribbon.RibbonButton SettingBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton HelpBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton FuncWizardBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton PromptBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton AboutBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton button_ConvertToRainCourseware;
        private Microsoft.Office.Tools.Ribbon.RibbonButton xtVideoBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonGroup resourcesGroup;
        private Microsoft.Office.Tools.Ribbon.RibbonButton newPreview;
        private Microsoft.Office.Tools.Ribbon.RibbonButton webVideo;
        private Microsoft.Office.Tools.Ribbon.RibbonButton shareButton;
    }

    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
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
#pragma warning restore 1591
