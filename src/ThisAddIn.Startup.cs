/*
 * Holds the add-in's shared state and runs its startup. The state covers per-presentation and
 * per-slide tables, helper windows, timers, flags and window-geometry values. ThisAddIn_Startup
 * reads the user config first, then builds the core services and applies the culture. Next it
 * limits the ribbon by PowerPoint version, creates the windows and the stopped timers, and starts
 * a background thread. Last, it hooks the PowerPoint application events, so no presentation or
 * slide-show event reaches a handler before the state above exists.
 */
using Microsoft.Win32;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Rain.Debug;
using Rain.PPTalk;
using Rain.Problem;
using Rain.Login;
using Rain.Conf;
using Rain.Video;

namespace Rain
{
    public sealed partial class ThisAddIn
    {
        /// <summary>
        /// Several names share a value: UNKNOWN and None are 0, and PPT2010, Version14 and _2010
        /// are all 14. Comparing by value therefore matches any alias. WPP is -1, so it sorts below
        /// every numbered version, and the range checks must exclude it by name.
        /// </summary>
        internal enum ApplicationVersion
        {
            UNKNOWN = 0,
            None = 0,
            WPP = -1,
            PPT2007 = 12,
            PPT2010 = 14,
            Version14 = 14,
            _2010 = 14,
            PPT2013 = 15,
            PPT2016 = 16,
        }

        /// <summary>
        /// Read once, when the type is first used, from the version resource of the add-in's own
        /// assembly file.
        /// </summary>
        internal static readonly FileVersionInfo AssemblyInfo = FileVersionInfo.GetVersionInfo(typeof(ThisAddIn).Assembly.Location);
        /// <summary>
        /// The version of the assembly that defines AddInBase, turned into a string once.
        /// </summary>
        internal static readonly string VSTO_VERSION = typeof(Microsoft.Office.Tools.AddInBase).Assembly.GetName().Version.ToString();

        internal Microsoft.Office.Interop.PowerPoint.Application Application;
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        private Dictionary<Presentation, RainTaskPanes> taskPaneTable;
        internal Dictionary<Presentation, Cards> CardsTable;
        private Dictionary<Presentation, Rain.Lesson.Presentation> SlideShowTable;
        internal Dictionary<Slide, RainProblem> ProblemTable;
        internal Dictionary<Slide, Rain.Lesson.Slide> LessonSlideTable;
        private Dictionary<Presentation, MOOCVideoButtons> MOOCVideoButtonStripTable;
        private Dictionary<Presentation, Shape> selectedShapeTable;
        private Dictionary<string, string> _problemSettingsPicturePaths;
        private Dictionary<string, string> _videoBackgroundPicturePaths;
        private Dictionary<Presentation, List<KeyValuePair<Slide, Lesson.SlideShowTransition>>> _SlideShowHash;
        private System.Windows.Threading.Dispatcher _dispatcher;
        internal int updateInterval;
        private bool _sliceSend;
        private bool _sliceSend_Last;
        private int _slideSequenceStep;
        private int _slideSequences;
        private object missing;

        private NTWin n;
        private MessageWin msgWin;
        private MsgNetWin msgForm;
        private DebugWin debugWin;
        private LogForm logForm;
        private UserInfoForm userInfoDialog;
        internal QRLoginForm LoginDialog;
        internal HelpForm HelpDialog;
        internal WebVideoForm WebVideoDialog;
        internal Action<object> MsgWinClickAction;
        internal Action<object> MsgNetWinClickAction;

        private RainUser _user;
        private Lesson.RainLesson _lesson;
        private ApplicationVersion _appVersion;
        internal RainProtocol RainMessager;
        internal SignInList Participations;
        internal LanguageHelper LanguageHelperObj;
        internal Rain.Lesson.Presentation ActivePres;
        internal Presentation HelpPres;
        internal List<RainCourseInfo> DeniedRainCoursewares;
        private ProblemException problemSession;

        internal Timer UploadTimer;
        private Timer timer;
        private Timer timerSum;
        private System.Windows.Forms.Timer _slideShowDoneTimer;
        private bool _isUploading;
        private string _lastErrorMsgForUpload;
        internal int NewPresTimesRetried;
        internal int CurrentSlideIndex;
        private int gotoIndex;
        internal bool IsSlideShow;
        internal bool HasForm;
        internal bool ChangingSelection;
        internal bool SkipProcessingSelection;
        internal bool NeedOpenHelpAfterNextPres;
        private bool SharedVersion;

        private double aWidth, aHeight, aLeft, aTop, aRight, aBottom;
        internal double wWidth, wHeight, wLeft, wTop, wRight, wBottom;

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            GetUserConfig();
            _user = new RainUser();
            RainMessager = new RainProtocol();
            Participations = new SignInList();
            LanguageHelperObj = new LanguageHelper();
            ResourcesManager.ApplyCulture();
            Utils.initQiniu();
            // Worked cases: PPT2007 (12) keeps the ribbon with parts disabled. WPP (-1) is
            // excluded by name, because -1 < 12 would otherwise disable it. UNKNOWN (0) disables
            // the whole ribbon. Version 14 and above leaves the ribbon alone.
            if (AppVersion == ApplicationVersion.PPT2007)
                Globals.Ribbons.RainRibbon.DisableFor2007();
            else if (AppVersion != ApplicationVersion.WPP && AppVersion < ApplicationVersion.PPT2007)
                Globals.Ribbons.RainRibbon.Disable();

            msgWin = new MessageWin();
            msgForm = new MsgNetWin();
            MsgWinClickAction = MsgWinClick;
            MsgNetWinClickAction = MsgNetWinClick;

            // Timeout.Infinite for both the due time and the period creates each timer stopped; it
            // fires only after a later Change call.
            UploadTimer = new Timer(UploadTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);
            timer = new Timer(Timer_Tick, null, Timeout.Infinite, Timeout.Infinite);
            // timer and timerSum share the Timer_Tick callback and a null state, so the callback
            // alone cannot tell which of them fired.
            timerSum = new Timer(Timer_Tick, null, Timeout.Infinite, Timeout.Infinite);

            // SystemEvents is static, so this handler stays registered until it is removed.
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            // Marked as background so this thread does not keep the process alive when PowerPoint
            // exits.
            new Thread(SlideShowSetting) { IsBackground = true }.Start();
            if (Config.IS_DEBUG == true)
                initDebug();

            // Hooked last: from here on, PowerPoint can call these handlers for presentation,
            // window, selection and slide-show events.
            Application.PresentationBeforeClose += new EApplication_PresentationBeforeCloseEventHandler(DoPresentationBeforeClose);
            Application.PresentationClose += new EApplication_PresentationCloseEventHandler(DoPresentationClose);
            Application.NewPresentation += new EApplication_NewPresentationEventHandler(DoNewPresentation);
            Application.AfterNewPresentation += new EApplication_AfterNewPresentationEventHandler(DoAfterNewPresentation);
            Application.AfterPresentationOpen += new EApplication_AfterPresentationOpenEventHandler(DoNewOrOpenPresentation);
            Application.WindowActivate += new EApplication_WindowActivateEventHandler(DoWindowActivate);
            Application.WindowSelectionChange += new EApplication_WindowSelectionChangeEventHandler(DoWindowSelectionChange);
            Application.SlideSelectionChanged += new EApplication_SlideSelectionChangedEventHandler(DoSlideSelectionChanged);
            Application.SlideShowBegin += new EApplication_SlideShowBeginEventHandler(DoBeginSlideShow);
            Application.SlideShowNextSlide += new EApplication_SlideShowNextSlideEventHandler(DoNextSlideSlideShow);
            Application.SlideShowNextClick += new EApplication_SlideShowNextClickEventHandler(DoNextClick);
            Application.SlideShowEnd += new EApplication_SlideShowEndEventHandler(DoEndSlideShow);
        }
    }
}
