namespace Rain
{
    partial class RainRibbon
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RainRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
            blTab.Label = Conf.Config.PRODUCT_NAME;
            blTab.Name = Conf.Config.PRODUCT_ID;
            if (!Conf.Config.IS_DEBUG)
            {
                debugGroup.Visible = false;
            }
            else
            {
                debugGroup.Visible = true;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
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
            // loginBtn
            // 
            this.loginBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.loginBtn.Image = global::Rain.Properties.Resources.weixinIcon;
            this.loginBtn.Label = "微信扫一扫\r";
            this.loginBtn.Name = "loginBtn";
            this.loginBtn.ScreenTip = "微信扫一扫";
            this.loginBtn.ShowImage = true;
            this.loginBtn.SuperTip = "用手机微信扫一扫，登录雨课堂";
            this.loginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.loginBtn_Click);
            // 
            // avatarBtn
            // 
            this.avatarBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.avatarBtn.Items.Add(this.switchUserLoginBtn);
            this.avatarBtn.Items.Add(this.signoutBtn);
            this.avatarBtn.Label = "未登录\r";
            this.avatarBtn.Name = "avatarBtn";
            this.avatarBtn.OfficeImageId = "Head";
            this.avatarBtn.Visible = false;
            this.avatarBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.avatarBtn_Click);
            // 
            // switchUserLoginBtn
            // 
            this.switchUserLoginBtn.Label = "重新登录...";
            this.switchUserLoginBtn.Name = "switchUserLoginBtn";
            this.switchUserLoginBtn.OfficeImageId = "MenuExpandCollapse";
            this.switchUserLoginBtn.ShowImage = true;
            this.switchUserLoginBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.switchloginBtn_Click);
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
            this.Reconnectbutton.Label = "服务重连\r";
            this.Reconnectbutton.Name = "Reconnectbutton";
            this.Reconnectbutton.OfficeImageId = "BusinessFormWizard";
            this.Reconnectbutton.ShowImage = true;
            this.Reconnectbutton.Visible = false;
            this.Reconnectbutton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Reconnectbutton_Click);
            // 
            // lessonGroup
            // 
            this.lessonGroup.Items.Add(this.rainClassroomBtn);
            this.lessonGroup.Items.Add(this.showPresentation);
            this.lessonGroup.Items.Add(this.endLesson);
            this.lessonGroup.Label = "课堂教学";
            this.lessonGroup.Name = "lessonGroup";
            // 
            // rainClassroomBtn
            // 
            this.rainClassroomBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.rainClassroomBtn.Image = global::Rain.Properties.Resources.start_lesson;
            this.rainClassroomBtn.Label = "开启雨课堂授课\r";
            this.rainClassroomBtn.Name = "rainClassroomBtn";
            this.rainClassroomBtn.ScreenTip = "开启雨课堂授课";
            this.rainClassroomBtn.ShowImage = true;
            this.rainClassroomBtn.SuperTip = "开启雨课堂，实现线下实体课堂的师生互动";
            this.rainClassroomBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.rainClassroomBtn_Click);
            // 
            // showPresentation
            // 
            this.showPresentation.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.showPresentation.Image = global::Rain.Properties.Resources.start_lesson;
            this.showPresentation.Label = "放映\r幻灯片\r";
            this.showPresentation.Name = "showPresentation";
            this.showPresentation.ScreenTip = "放映幻灯片";
            this.showPresentation.ShowImage = true;
            this.showPresentation.SuperTip = "幻灯片全屏放映";
            this.showPresentation.Visible = false;
            this.showPresentation.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.showPresentation_Click);
            // 
            // endLesson
            // 
            this.endLesson.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.endLesson.Image = global::Rain.Properties.Resources.end_lesson;
            this.endLesson.Label = "结束\r本次授课\r";
            this.endLesson.Name = "endLesson";
            this.endLesson.ScreenTip = "结束本次授课";
            this.endLesson.ShowImage = true;
            this.endLesson.SuperTip = "结束本次授课，可在手机端查看课堂详情";
            this.endLesson.Visible = false;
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
            this.problemGroup.Label = "插入题目";
            this.problemGroup.Name = "problemGroup";
            // 
            // MultichoiceSingle
            // 
            this.MultichoiceSingle.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.MultichoiceSingle.Image = global::Rain.Properties.Resources.multichoiceS;
            this.MultichoiceSingle.Label = "单选题\r";
            this.MultichoiceSingle.Name = "MultichoiceSingle";
            this.MultichoiceSingle.ScreenTip = "单选题";
            this.MultichoiceSingle.ShowImage = true;
            this.MultichoiceSingle.SuperTip = "在幻灯片中插入一道单选题";
            this.MultichoiceSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceSingle_Click);
            // 
            // MultichoiceMulti
            // 
            this.MultichoiceMulti.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.MultichoiceMulti.Image = global::Rain.Properties.Resources.multichoiceM;
            this.MultichoiceMulti.Label = "多选题\r";
            this.MultichoiceMulti.Name = "MultichoiceMulti";
            this.MultichoiceMulti.ScreenTip = "多选题";
            this.MultichoiceMulti.ShowImage = true;
            this.MultichoiceMulti.SuperTip = "在幻灯片中插入一道多选题";
            this.MultichoiceMulti.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.MultichoiceMulti_Click);
            // 
            // PollingBtn
            // 
            this.PollingBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PollingBtn.Image = global::Rain.Properties.Resources.polling;
            this.PollingBtn.Label = "投票\r";
            this.PollingBtn.Name = "PollingBtn";
            this.PollingBtn.ScreenTip = "投票";
            this.PollingBtn.ShowImage = true;
            this.PollingBtn.SuperTip = "在幻灯片中插入一次投票";
            this.PollingBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.PollingBtn_Click);
            // 
            // FillBlankBtn
            // 
            this.FillBlankBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.FillBlankBtn.Label = "填空题\r";
            this.FillBlankBtn.Name = "FillBlankBtn";
            this.FillBlankBtn.ScreenTip = "填空题";
            this.FillBlankBtn.ShowImage = true;
            this.FillBlankBtn.SuperTip = "在幻灯片中插入一道填空题";
            this.FillBlankBtn.Visible = false;
            this.FillBlankBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.FillBlankBtn_Click);
            // 
            // SubjectiveQuestionBtn
            // 
            this.SubjectiveQuestionBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.SubjectiveQuestionBtn.Image = global::Rain.Properties.Resources.subjectiveQuestion;
            this.SubjectiveQuestionBtn.Label = "主观题\r";
            this.SubjectiveQuestionBtn.Name = "SubjectiveQuestionBtn";
            this.SubjectiveQuestionBtn.ScreenTip = "主观题";
            this.SubjectiveQuestionBtn.ShowImage = true;
            this.SubjectiveQuestionBtn.SuperTip = "在幻灯片中插入一道主观题";
            this.SubjectiveQuestionBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SubjectiveQuestionBtn_Click);
            // 
            // ImportBtn
            // 
            this.ImportBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ImportBtn.Image = global::Rain.Properties.Resources.problem_import;
            this.ImportBtn.Label = "批量导入\r";
            this.ImportBtn.Name = "ImportBtn";
            this.ImportBtn.ScreenTip = "批量导入";
            this.ImportBtn.ShowImage = true;
            this.ImportBtn.SuperTip = "支持将word格式的习题集一键导入雨课堂，并生成雨课堂试卷";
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
            this.resourcesGroup.Label = "资源制作";
            this.resourcesGroup.Name = "resourcesGroup";
            // 
            // newPaper
            // 
            this.newPaper.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.newPaper.Image = global::Rain.Properties.Resources.new_paper;
            this.newPaper.Label = "新建试题\r";
            this.newPaper.Name = "newPaper";
            this.newPaper.ScreenTip = "新建试题";
            this.newPaper.ShowImage = true;
            this.newPaper.SuperTip = "新建一张空白的卷子，添加各种题目后上传，可以用于课堂考试，也可用于课后作业";
            this.newPaper.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPaper_Click);
            // 
            // newPreview
            // 
            this.newPreview.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.newPreview.Image = global::Rain.Properties.Resources.new_preview;
            this.newPreview.Label = "新建手机课件\r";
            this.newPreview.Name = "newPreview";
            this.newPreview.ScreenTip = "新建手机课件";
            this.newPreview.ShowImage = true;
            this.newPreview.SuperTip = "新建一个适配手机浏览的竖版幻灯片，制作雨课堂课件";
            this.newPreview.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.newPreview_Click);
            // 
            // xtVideoBtn
            // 
            this.xtVideoBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.xtVideoBtn.Image = global::Rain.Properties.Resources.mooc_video;
            this.xtVideoBtn.Label = "插入\r慕课视频\r";
            this.xtVideoBtn.Name = "xtVideoBtn";
            this.xtVideoBtn.ScreenTip = "插入慕课视频";
            this.xtVideoBtn.ShowImage = true;
            this.xtVideoBtn.SuperTip = "将资料库中的慕课视频片段插入幻灯片";
            this.xtVideoBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.xtVideoBtn_Click);
            // 
            // webVideo
            // 
            this.webVideo.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.webVideo.Image = global::Rain.Properties.Resources.playvideo;
            this.webVideo.Label = "插入\r网络视频\r";
            this.webVideo.Name = "webVideo";
            this.webVideo.ScreenTip = "插入网络视频";
            this.webVideo.ShowImage = true;
            this.webVideo.SuperTip = "将优酷、腾讯上的视频插入幻灯片";
            this.webVideo.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.webVideo_Click);
            // 
            // UploadBtn
            // 
            this.UploadBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.UploadBtn.Image = global::Rain.Properties.Resources.upload;
            this.UploadBtn.Label = "上传试题/手机课件\r";
            this.UploadBtn.Name = "UploadBtn";
            this.UploadBtn.ScreenTip = "上传试题/手机课件";
            this.UploadBtn.ShowImage = true;
            this.UploadBtn.SuperTip = "将已经做好的课件、试卷等同步至雨课堂手机版";
            this.UploadBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.UploadBtn_Click);
            // 
            // shareButton
            // 
            this.shareButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.shareButton.Image = global::Rain.Properties.Resources.share_link;
            this.shareButton.Label = "群发链接\r";
            this.shareButton.Name = "shareButton";
            this.shareButton.OfficeImageId = "BlogPublish";
            this.shareButton.ScreenTip = "群发链接";
            this.shareButton.ShowImage = true;
            this.shareButton.SuperTip = "将任何网页中的内容直接推送给学生";
            this.shareButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.shareButton_Click);
            // 
            // RainCourseBtn
            // 
            this.RainCourseBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.RainCourseBtn.Image = global::Rain.Properties.Resources.raincourse;
            this.RainCourseBtn.Label = "雨课件\r";
            this.RainCourseBtn.Name = "RainCourseBtn";
            this.RainCourseBtn.ScreenTip = "雨课件";
            this.RainCourseBtn.ShowImage = true;
            this.RainCourseBtn.SuperTip = "获取雨课堂智慧教学全周期课程包";
            this.RainCourseBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.RainCourseBtn_Click);
            // 
            // versionGroup
            // 
            this.versionGroup.Items.Add(this.SettingBtn);
            this.versionGroup.Items.Add(this.FuncWizardBtn);
            this.versionGroup.Items.Add(this.PromptBtn);
            this.versionGroup.Items.Add(this.AboutBtn);
            this.versionGroup.Label = "更多";
            this.versionGroup.Name = "versionGroup";
            // 
            // SettingBtn
            // 
            this.SettingBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.SettingBtn.Image = global::Rain.Properties.Resources.settings;
            this.SettingBtn.Label = "功能设置\r";
            this.SettingBtn.Name = "SettingBtn";
            this.SettingBtn.ScreenTip = "功能设置";
            this.SettingBtn.ShowImage = true;
            this.SettingBtn.SuperTip = "雨课堂软件偏好设置";
            this.SettingBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SettingBtn_Click);
            // 
            // FuncWizardBtn
            // 
            this.FuncWizardBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.FuncWizardBtn.Image = global::Rain.Properties.Resources.funcWizard;
            this.FuncWizardBtn.Label = "功能介绍\r";
            this.FuncWizardBtn.Name = "FuncWizardBtn";
            this.FuncWizardBtn.ScreenTip = "功能介绍";
            this.FuncWizardBtn.ShowImage = true;
            this.FuncWizardBtn.SuperTip = "查看怎样快速玩转雨课堂";
            this.FuncWizardBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.FuncWizardBtn_Click);
            // 
            // PromptBtn
            // 
            this.PromptBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PromptBtn.Image = global::Rain.Properties.Resources.prompt;
            this.PromptBtn.Label = "敬告\r";
            this.PromptBtn.Name = "PromptBtn";
            this.PromptBtn.ScreenTip = "关于雨课堂";
            this.PromptBtn.ShowImage = true;
            this.PromptBtn.SuperTip = "关于雨课堂";
            this.PromptBtn.Visible = false;
            this.PromptBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.PromptBtn_Click);
            // 
            // AboutBtn
            // 
            this.AboutBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.AboutBtn.Image = global::Rain.Properties.Resources.about;
            this.AboutBtn.Label = "关于\r";
            this.AboutBtn.Name = "AboutBtn";
            this.AboutBtn.ScreenTip = "关于雨课堂";
            this.AboutBtn.ShowImage = true;
            this.AboutBtn.SuperTip = "关于雨课堂";
            this.AboutBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.AboutBtn_Click);
            // 
            // debugGroup
            // 
            this.debugGroup.Items.Add(this.button_ConvertToRainCourseware);
            this.debugGroup.Items.Add(this.previewBtn);
            this.debugGroup.Items.Add(this.button1);
            this.debugGroup.Items.Add(this.NewMultiSingle);
            this.debugGroup.Label = "测试";
            this.debugGroup.Name = "debugGroup";
            this.debugGroup.Visible = false;
            // 
            // button_ConvertToRainCourseware
            // 
            this.button_ConvertToRainCourseware.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button_ConvertToRainCourseware.Label = "转成雨课件\r";
            this.button_ConvertToRainCourseware.Name = "button_ConvertToRainCourseware";
            this.button_ConvertToRainCourseware.OfficeImageId = "NewIssueTrackerTool";
            this.button_ConvertToRainCourseware.ShowImage = true;
            this.button_ConvertToRainCourseware.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button_ConvertToRainCourseware_Click);
            // 
            // previewBtn
            // 
            this.previewBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.previewBtn.Label = "HTML5课件\r生成\r";
            this.previewBtn.Name = "previewBtn";
            this.previewBtn.OfficeImageId = "OmsNewMultimediaMessage";
            this.previewBtn.ShowImage = true;
            this.previewBtn.Visible = false;
            this.previewBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.previewBtn_Click);
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button1.Label = "测试1\r";
            this.button1.Name = "button1";
            this.button1.OfficeImageId = "BlogPublishDraft";
            this.button1.ShowImage = true;
            this.button1.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.Test01_OnClick);
            // 
            // NewMultiSingle
            // 
            this.NewMultiSingle.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.NewMultiSingle.Label = "新建题目\r";
            this.NewMultiSingle.Name = "NewMultiSingle";
            this.NewMultiSingle.OfficeImageId = "NewIssueTrackerTool";
            this.NewMultiSingle.ShowImage = true;
            this.NewMultiSingle.Visible = false;
            this.NewMultiSingle.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.NewMultiSingle_Click);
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

        private Microsoft.Office.Tools.Ribbon.RibbonTab blTab;
        private Microsoft.Office.Tools.Ribbon.RibbonGroup loginLabel;
        private Microsoft.Office.Tools.Ribbon.RibbonButton loginBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonSplitButton avatarBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton switchUserLoginBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton signoutBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup lessonGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton endLesson;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton rainClassroomBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup problemGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton MultichoiceSingle;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton MultichoiceMulti;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton PollingBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FillBlankBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SubjectiveQuestionBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup resourcesGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton newPaper;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton newPreview;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton xtVideoBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton webVideo;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton UploadBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton RainCourseBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup versionGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SettingBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FuncWizardBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton PromptBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton AboutBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup debugGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton NewMultiSingle;
        private Microsoft.Office.Tools.Ribbon.RibbonButton previewBtn;
        private Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton showPresentation;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton shareButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Reconnectbutton;
        private Microsoft.Office.Tools.Ribbon.RibbonButton button_ConvertToRainCourseware;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ImportBtn;
    }

    partial class ThisRibbonCollection
    {
        internal RainRibbon RainRibbon
        {
            get { return this.GetRibbon<RainRibbon>(); }
        }
    }
}
