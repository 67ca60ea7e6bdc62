namespace Rain
{
    partial class RainRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// 必需的初始化代码
        /// </summary>
        public RainRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();

            //避免resource.designer报错
            loginBtn.Image = RainData.Properties.Resources.wechat;
            weChatLogin.Image = RainData.Properties.Resources.wechat;
            bluetoothLogin.Image = RainData.Properties.Resources.bluetooth;
            avatarBtn.Image = RainData.Properties.Resources.default_64x;
            switchUserLoginBtn.Image = RainData.Properties.Resources.login;
            signoutBtn.Image = RainData.Properties.Resources.logout;
            Reconnectbutton.Image = RainData.Properties.Resources.reconnect;
            rainClassroomBtn.Image = RainData.Properties.Resources.start;
            showPresentation.Image = RainData.Properties.Resources.start;
            endLesson.Image = RainData.Properties.Resources.end;
            MultichoiceSingle.Image = RainData.Properties.Resources.prob_mcsa;
            MultichoiceMulti.Image = RainData.Properties.Resources.prob_mcma;
            PollingBtn.Image = RainData.Properties.Resources.prob_polling;
            FillBlankBtn.Image = RainData.Properties.Resources.prob_fillblank;
            SubjectiveQuestionBtn.Image = RainData.Properties.Resources.prob_open;
            ImportBtn.Image = RainData.Properties.Resources.prob_import;
            newPaper.Image = RainData.Properties.Resources.newpaper;
            newPreview.Image = RainData.Properties.Resources.newverpres;
            xtVideoBtn.Image = RainData.Properties.Resources.mooc;
            webVideo.Image = RainData.Properties.Resources.netvideo;
            UploadBtn.Image = RainData.Properties.Resources.upload;
            shareButton.Image = RainData.Properties.Resources.groupmsg;
            RainCourseBtn.Image = RainData.Properties.Resources.raincourse;
            SettingBtn.Image = RainData.Properties.Resources.setting;
            FuncWizardBtn.Image = RainData.Properties.Resources.intro;
            HelpBtn.Image = RainData.Properties.Resources.help_center;
            PromptBtn.Image = RainData.Properties.Resources.prompt;
            AboutBtn.Image = RainData.Properties.Resources.about;

            //动态修改标签头显示文字
            blTab.Label = Conf.Config_Addin.PRODUCT_NAME;
            blTab.Name = Conf.Config.PRODUCT_ID;

            if (!Conf.Config.IS_DEBUG)
                this.debugGroup.Visible = false;
            else
                this.debugGroup.Visible = true;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (_downloadAvatarThread != null && _downloadAvatarThread.IsAlive)
            {
                _downloadAvatarThread.Abort();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region RainRibbon

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RainRibbon));
            this.blTab = this.Factory.CreateRibbonTab();
            this.loginLabel = this.Factory.CreateRibbonGroup();
            this.loginBtn = this.Factory.CreateRibbonSplitButton();
            this.weChatLogin = this.Factory.CreateRibbonButton();
            this.bluetoothLogin = this.Factory.CreateRibbonButton();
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
            this.FuncWizardBtn = this.Factory.CreateRibbonButton();
            this.HelpBtn = this.Factory.CreateRibbonButton();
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
            this.loginBtn.Items.Add(this.weChatLogin);
            this.loginBtn.Items.Add(this.bluetoothLogin);
            resources.ApplyResources(this.loginBtn, "loginBtn");
            this.loginBtn.Name = "loginBtn";
            this.loginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.loginBtn_Click);
            // 
            // weChatLogin
            // 
            resources.ApplyResources(this.weChatLogin, "weChatLogin");
            this.weChatLogin.Name = "weChatLogin";
            this.weChatLogin.ShowImage = true;
            this.weChatLogin.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.weChatLogin_Click);
            // 
            // bluetoothLogin
            // 
            resources.ApplyResources(this.bluetoothLogin, "bluetoothLogin");
            this.bluetoothLogin.Name = "bluetoothLogin";
            this.bluetoothLogin.ShowImage = true;
            this.bluetoothLogin.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.bluetoothLogin_Click);
            // 
            // avatarBtn
            // 
            this.avatarBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.avatarBtn.Items.Add(this.switchUserLoginBtn);
            this.avatarBtn.Items.Add(this.signoutBtn);
            resources.ApplyResources(this.avatarBtn, "avatarBtn");
            this.avatarBtn.Name = "avatarBtn";
            this.avatarBtn.OfficeImageId = "Head";
            this.avatarBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.avatarBtn_Click);
            // 
            // switchUserLoginBtn
            // 
            resources.ApplyResources(this.switchUserLoginBtn, "switchUserLoginBtn");
            this.switchUserLoginBtn.Name = "switchUserLoginBtn";
            this.switchUserLoginBtn.OfficeImageId = "MenuExpandCollapse";
            this.switchUserLoginBtn.ShowImage = true;
            this.switchUserLoginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.switchloginBtn_Click);
            // 
            // signoutBtn
            // 
            resources.ApplyResources(this.signoutBtn, "signoutBtn");
            this.signoutBtn.Name = "signoutBtn";
            this.signoutBtn.OfficeImageId = "NavForward";
            this.signoutBtn.ShowImage = true;
            this.signoutBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.signoutBtn_Click);
            // 
            // Reconnectbutton
            // 
            this.Reconnectbutton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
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
            resources.ApplyResources(this.rainClassroomBtn, "rainClassroomBtn");
            this.rainClassroomBtn.Name = "rainClassroomBtn";
            this.rainClassroomBtn.ShowImage = true;
            this.rainClassroomBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.rainClassroomBtn_Click);
            // 
            // showPresentation
            // 
            this.showPresentation.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.showPresentation, "showPresentation");
            this.showPresentation.Name = "showPresentation";
            this.showPresentation.ShowImage = true;
            this.showPresentation.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.showPresentation_Click);
            // 
            // endLesson
            // 
            this.endLesson.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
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
            resources.ApplyResources(this.MultichoiceSingle, "MultichoiceSingle");
            this.MultichoiceSingle.Name = "MultichoiceSingle";
            this.MultichoiceSingle.ShowImage = true;
            this.MultichoiceSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceSingle_Click);
            // 
            // MultichoiceMulti
            // 
            this.MultichoiceMulti.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.MultichoiceMulti, "MultichoiceMulti");
            this.MultichoiceMulti.Name = "MultichoiceMulti";
            this.MultichoiceMulti.ShowImage = true;
            this.MultichoiceMulti.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceMulti_Click);
            // 
            // PollingBtn
            // 
            this.PollingBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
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
            resources.ApplyResources(this.SubjectiveQuestionBtn, "SubjectiveQuestionBtn");
            this.SubjectiveQuestionBtn.Name = "SubjectiveQuestionBtn";
            this.SubjectiveQuestionBtn.ShowImage = true;
            this.SubjectiveQuestionBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SubjectiveQuestionBtn_Click);
            // 
            // ImportBtn
            // 
            this.ImportBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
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
            resources.ApplyResources(this.newPaper, "newPaper");
            this.newPaper.Name = "newPaper";
            this.newPaper.ShowImage = true;
            this.newPaper.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPaper_Click);
            // 
            // newPreview
            // 
            this.newPreview.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.newPreview, "newPreview");
            this.newPreview.Name = "newPreview";
            this.newPreview.ShowImage = true;
            this.newPreview.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPreview_Click);
            // 
            // xtVideoBtn
            // 
            this.xtVideoBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.xtVideoBtn, "xtVideoBtn");
            this.xtVideoBtn.Name = "xtVideoBtn";
            this.xtVideoBtn.ShowImage = true;
            this.xtVideoBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.xtVideoBtn_Click);
            // 
            // webVideo
            // 
            this.webVideo.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.webVideo, "webVideo");
            this.webVideo.Name = "webVideo";
            this.webVideo.ShowImage = true;
            this.webVideo.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.webVideo_Click);
            // 
            // UploadBtn
            // 
            this.UploadBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.UploadBtn, "UploadBtn");
            this.UploadBtn.Name = "UploadBtn";
            this.UploadBtn.ShowImage = true;
            this.UploadBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.UploadBtn_Click);
            // 
            // shareButton
            // 
            this.shareButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.shareButton, "shareButton");
            this.shareButton.Name = "shareButton";
            this.shareButton.OfficeImageId = "BlogPublish";
            this.shareButton.ShowImage = true;
            this.shareButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.shareButton_Click);
            // 
            // RainCourseBtn
            // 
            this.RainCourseBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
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
            resources.ApplyResources(this.SettingBtn, "SettingBtn");
            this.SettingBtn.Name = "SettingBtn";
            this.SettingBtn.ShowImage = true;
            this.SettingBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SettingBtn_Click);
            // 
            // FuncWizardBtn
            // 
            this.FuncWizardBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.FuncWizardBtn, "FuncWizardBtn");
            this.FuncWizardBtn.Name = "FuncWizardBtn";
            this.FuncWizardBtn.ShowImage = true;
            this.FuncWizardBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.FuncWizardBtn_Click);
            // 
            // HelpBtn
            // 
            this.HelpBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.HelpBtn, "HelpBtn");
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.ShowImage = true;
            this.HelpBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.HelpBtn_Click);
            // 
            // PromptBtn
            // 
            this.PromptBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.PromptBtn, "PromptBtn");
            this.PromptBtn.Name = "PromptBtn";
            this.PromptBtn.ShowImage = true;
            this.PromptBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.PromptBtn_Click);
            // 
            // AboutBtn
            // 
            this.AboutBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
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

        #endregion
        #endregion
    }
}
