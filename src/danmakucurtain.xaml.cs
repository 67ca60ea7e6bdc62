using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Threading;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Newtonsoft.Json;
using Rain;
using System.Windows.Media;
using Microsoft.Office.Core;
using Rain.PieControls;
using Rain.Problem;
using Keys = System.Windows.Forms.Keys;

namespace Rain
{
    public partial class DanmakuCurtain : UserControl, IWin
    {
        private const int MinuteMin = 1;
        private const int MinuteMax = 10;
        /// <summary>
        /// Overlay grid currently on screen. GridVisibleChanged sets it to a grid that became
        /// visible and clears it when one hides, and several Show* methods also set it; null means
        /// the slide show has the foreground, which CanMenuActive, CanThumbnailAct and
        /// ResetPointerType depend on.
        /// </summary>
        public UIElement VisibleElement;
        /// <summary>
        /// Selector that arrow keys, Enter, the Previous/Next buttons and DelayedAction act on.
        /// Each Show* method sets it, and panels without a navigable list (charts, the single danmu
        /// view) set it to null so DoKeyDown takes its reduced branch.
        /// </summary>
        public Selector CurList = null;
        /// <summary>
        /// View models bound in the constructor: CVM carries layout values such as PPTWidth and the
        /// scale factors, CDVM the countdown text and flags, PRVM quiz result state, PVM and SRVM
        /// the post and reply viewers, SCVM the confirm popup, QVM paper folder navigation and DVM
        /// one danmu.
        /// </summary>
        public ContainerVM CVM;
        public CountDownVM CDVM;
        public PaperResVM PRVM;
        public PostVM PVM;
        public SubjReplyVM SRVM;
        public SendConfirmVM SCVM;
        public QuizVM QVM;
        public DanmuVM DVM;
        /// <summary>
        /// Taken from the XAML resources; the user-facing strings in this class come from its
        /// GetMsgLableValue.
        /// </summary>
        public LanguageHelper LHO;
        /// <summary>
        /// Main menu bound to menuList. SwitchProbMenu inserts problem entries at its front, so
        /// code that addresses a fixed entry counts from the end of the collection.
        /// </summary>
        ObservableCollection<Rain.MenuItem> menuItems;
        /// <summary>
        /// Post viewer tools and short-answer reply tools; the last entry of each must stay the
        /// send tool, because PostSend, SubjQuesReplySend and the Set*Tools methods enable it by
        /// position.
        /// </summary>
        ObservableCollection<ToolItem> postToolItems;
        ObservableCollection<ToolItem> subjToolItems;
        /// <summary>
        /// Same ToolItem instances as the lists above, looked up by TKey so a single tool can be
        /// enabled or disabled; a change is seen in the bound list as well.
        /// </summary>
        Dictionary<string, ToolItem> postToolDics;
        Dictionary<string, ToolItem> subjToolDics;

        /// <summary>
        /// Signature of SendMethod, the action run when the confirm popup's confirm button is
        /// pressed.
        /// </summary>
        delegate void SendDelegate();
        /// <summary>
        /// The four problem menu entries in fixed order; SwitchProbMenu picks them by index 0 to 3,
        /// so reordering this list changes which entries appear.
        /// </summary>
        List<Rain.MenuItem> problemMenus;
        /// <summary>
        /// Scratch list that SwitchProbMenu clears and refills with the problem entries to show.
        /// </summary>
        List<Rain.MenuItem> sendProblemMenu = new List<Rain.MenuItem>();
        /// <summary>
        /// Time limit choices: probTimers for choice problems, sProbTimers for ShortAnswer
        /// problems; ShowTimerOptions binds one of them to timerList.
        /// </summary>
        List<ProblemTimerItem> probTimers;
        List<ProblemTimerItem> sProbTimers;
        /// <summary>
        /// Seconds left before popupTimer closes the confirm popup; it counts 2, 1 and is reset to
        /// 2 when the popup closes.
        /// </summary>
        int secCount = 2;
        SendDelegate SendMethod;

        /// <summary>
        /// Menu entry taken from menuList when Enter or a click runs a menu command.
        /// </summary>
        Rain.MenuItem selectedMenu;
        /// <summary>
        /// Spare menu item whose keys and command are swapped with the danmu toggle entry in
        /// menuItems on each switch, so the menu alternates between the on and off commands.
        /// </summary>
        Rain.MenuItem danmuSwitch;
        /// <summary>
        /// The two picture/text toggles, kept outside the tool lists and inserted only while an
        /// item has both a picture and text.
        /// </summary>
        Dictionary<string, ToolItem> pictextDic;

        /// <summary>
        /// Paper quiz entry last opened as a pie chart by PaperItemClick.
        /// </summary>
        PaperQuizInfo PieChartInfo = null;

        /// <summary>
        /// Polling timers. Each callback runs on a thread pool thread, stays idle until Change
        /// gives it a due time, and is stopped with Change(Timeout.Infinite, Timeout.Infinite).
        /// </summary>
        System.Threading.Timer doubtsUpdateTimer = null;
        System.Threading.Timer colChartUpdateTimer = null;
        System.Threading.Timer synCountDownTimer = null;
        System.Threading.Timer pieChartUpdateTimer = null;
        System.Threading.Timer paperQuizTimer = null;
        System.Threading.Timer quizListTimer = null;
        /// <summary>
        /// Set by SynCountDown_Tick while the countdown timer is running, so ColChartUpdate_Tick,
        /// SetCtrlPosition and SetProblemTime do not restart its schedule on each call.
        /// </summary>
        bool countTimerStarted = false;

        /// <summary>
        /// UI-thread timers for short delays: closing the confirm popup, scrolling, hiding tips and
        /// re-enabling buttons.
        /// </summary>
        DispatcherTimer popupTimer = null;
        DispatcherTimer delayScrollTimer = null;
        DispatcherTimer laserTipTimer = null;
        DispatcherTimer BtnEnableTimer = null;
        DispatcherTimer RollCallTimer = null;
        DispatcherTimer RollCallTipTimer = null;

        /// <summary>
        /// Picture/text view model most recently dragged or sent; BtnEnableTimer_Tick re-enables
        /// sending on it, so it must be set before that timer fires.
        /// </summary>
        PicTextVM ptVM;
        /// <summary>
        /// Slides shown by the thumbnail strip; DoubtsUpdate_Tick updates their Doubt_Count in
        /// place.
        /// </summary>
        ObservableCollection<Rain.Lesson.Slide> slides = new System.Collections.ObjectModel.ObservableCollection<Rain.Lesson.Slide>();

        /// <summary>
        /// Created on the first Shoot call, drawing onto curtain.
        /// </summary>
        DanmakuManager dm;
        /// <summary>
        /// Base roll call step; TimerOptionClick also multiplies minute choices by it, so 5 minutes
        /// becomes 300.
        /// </summary>
        const int IVAL = 60;
        /// <summary>
        /// Current roll call step. ShowRollCallStart resets it to IVAL and RollOne raises it by
        /// IVAL per call once slowDown is set.
        /// </summary>
        public int interval = IVAL;
        /// <summary>
        /// Set by RollStop so later RollOne calls lengthen interval; cleared when a new roll
        /// starts.
        /// </summary>
        bool slowDown = false;
        /// <summary>
        /// Student, message ID and DT value received by RollStop and reported again by SetCallStop.
        /// </summary>
        StudentInfo csi = null;
        int? msgID = null;
        long DT = 0;

        /// <summary>
        /// Window set by SetParent; every use casts it to NTWin.
        /// </summary>
        Window parentWin;

        /// <summary>
        /// Slide whose problem SetCtrlPosition last placed. Most problem methods do nothing while
        /// it or its Problem is null.
        /// </summary>
        public Rain.Lesson.Slide ProblemSlide = null;
        /// <summary>
        /// Worker thread that posts the unlock request in SendProblem.
        /// </summary>
        System.Threading.Thread sendThread = null;

        /// <summary>
        /// Drag anchors for the picture viewer (startPoint) and the text viewer (txtStartPoint);
        /// null when no left-button drag is under way. Each move replaces the anchor with the
        /// current point so every step applies only the new delta.
        /// </summary>
        Point? startPoint;
        Point? curPoint;
        Point? txtStartPoint;
        Point? txtCurPoint;

        /// <summary>
        /// Builds the fixed menus, tool lists and time choices, binds each panel to its view model
        /// and creates every timer in an idle state.
        /// </summary>
        public DanmakuCurtain()
		{
			this.InitializeComponent();

            // Applies the add-in's selected culture to LHO, then LangeReOrder shows the label that
            // matches it.
            LHO = this.Resources["LanguageHelper"] as LanguageHelper;
            LHO.SetLanguage(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
            LangeReOrder(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
            // Problem controls stay hidden until SetCtrlPosition calls SetBtnVisible(true) for a
            // problem slide.
            problemCanvas.Visibility = System.Windows.Visibility.Collapsed;
            sendBtn.Visibility = System.Windows.Visibility.Collapsed;
            callGrid.Visibility = System.Windows.Visibility.Collapsed;
            sendBtn.IsChecked = false;
            // Every navigable list reports when its item containers are generated, so keyboard
            // focus can be moved to the selected container once it exists.
            menuList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;
            slideList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;
            danmuList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;
            postList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;
            paperList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;
            timerList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;
            subjReList.ItemContainerGenerator.StatusChanged += CurItemContainerGenerator_StatusChanged;

            // The fourth argument is the Command that ExeMenuCommand switches on. Order matters:
            // ShowMenu writes the unread count into the third entry from the end, which is the
            // showpost entry.
            menuItems = new ObservableCollection<Rain.MenuItem>()
            { 
                new Rain.MenuItem("qrcode", "menuitem_qrcode", null, "showqrcode", true),
                new Rain.MenuItem("thumbnail", "menuitem_thumb", null, "showthumb", true),
                new Rain.MenuItem("sendpaper", "menuitem_paper", null, "showpaper", true),
                new Rain.MenuItem("ondanmu", "menuitem_danmuoff", null, "danmuon", true),
                new Rain.MenuItem("showdanmu", "menuitem_danmu", danmuGrid, "showdanmu", true), 
                new Rain.MenuItem("showpost", "menuitem_post", postGrid, "showpost", true), 
                new Rain.MenuItem("rollcall", "menuitem_call", callGrid, "rollingcall", true), 
                new Rain.MenuItem("endshow", "menuitem_esc", null, "endshow", true)
            };

            // SetPostTools may insert a picture/text toggle at index 2, giving next, previous,
            // toggle, enlarge, narrow, rotate, send.
            postToolItems = new ObservableCollection<ToolItem>()
            {
                new ToolItem("toolnext", "next"),
                new ToolItem("toolprevious", "prev"),
                new ToolItem("toolenlarge", "enlarge"),
                new ToolItem("toolnarrow", "narrow"),
                new ToolItem("toolrotate", "rotate"),
                new ToolItem("toolsendtoall", "send")
            };
            // SetSubjTools may insert the toggle at index 0, ahead of enlarge.
            subjToolItems = new ObservableCollection<ToolItem>()
            {
                new ToolItem("toolenlarge", "enlarge"),
                new ToolItem("toolnarrow", "narrow"),
                new ToolItem("toolrotate", "rotate"),
                new ToolItem("toolsendtoall", "send")
            };

            // Dictionary.Add throws on a repeated key, so the TKeys within each tool list must
            // stay unique.
            postToolDics = new Dictionary<string, ToolItem>();

            for (int i = 0; i < postToolItems.Count; i++)
            {
                postToolDics.Add(postToolItems[i].TKey, postToolItems[i]);
            }

            subjToolDics = new Dictionary<string, ToolItem>();

            for (int i = 0; i < subjToolItems.Count; i++)
            {
                subjToolDics.Add(subjToolItems[i].TKey, subjToolItems[i]);
            }

            // Starts as the off command; the menu starts with the on command, and DanmuSwitch
            // swaps the two.
            danmuSwitch = new Rain.MenuItem("offdanmu", "menuitem_danmuon", null, "danmuoff", true);

            pictextDic = new Dictionary<string, ToolItem>();
            pictextDic.Add("toolshowtext", new ToolItem("toolshowtext", "text"));
            pictextDic.Add("toolshowpic", new ToolItem("toolshowpic", "pic"));

            // Index 0 is shown before the problem is sent; indices 1 to 3 afterwards, chosen by
            // SwitchProbMenu.
            problemMenus = new List<Rain.MenuItem>()
            {
                new Rain.MenuItem("sendproblem", "fason", null, "sendproblem", false),
                new Rain.MenuItem("answerdetail", "menu_n_detail", null, "showprobresult",false),
                new Rain.MenuItem("prolongtime", "menu_n_prolong", null, "limitprolong", false),
                new Rain.MenuItem("endproblem", "menu_n_end", null, "endproblem", false)
            };

            // The first entry is a heading that cannot be sent, the second has no limit, the third
            // is 30 seconds; the loop then adds 1 to 5 minutes.
            probTimers = new List<ProblemTimerItem>() 
            { 
                new ProblemTimerItem("", "selecttime", TimeScale.UNDEFINE, Rain.Properties.Resources.timeselect,false), 
                new ProblemTimerItem("", "unlimit", TimeScale.UNDEFINE, Rain.Properties.Resources.counting, true),
                new ProblemTimerItem("30", "unit_s", TimeScale.SECOND, null, true)
            };
            for (int i = 1; i <= 5; i++)
            {
                probTimers.Add(new ProblemTimerItem(i.ToString(), "unit_m", TimeScale.MINUTE, null, true));
            }

            // Longer choices, 1 to 20 minutes, used for ShortAnswer problems.
            sProbTimers = new List<ProblemTimerItem>() 
            { 
                new ProblemTimerItem("", "selecttime", TimeScale.UNDEFINE, Rain.Properties.Resources.timeselect,false), 
                new ProblemTimerItem("", "unlimit", TimeScale.UNDEFINE, Rain.Properties.Resources.counting, true),
                new ProblemTimerItem("1", "unit_m", TimeScale.MINUTE, null, true),
                new ProblemTimerItem("3", "unit_m", TimeScale.MINUTE, null, true),
                new ProblemTimerItem("5", "unit_m", TimeScale.MINUTE, null, true),
                new ProblemTimerItem("10", "unit_m", TimeScale.MINUTE, null, true),
                new ProblemTimerItem("15", "unit_m", TimeScale.MINUTE, null, true),
                new ProblemTimerItem("20", "unit_m", TimeScale.MINUTE, null, true)
            };

            timerList.ItemsSource = probTimers;

            menuList.ItemsSource = menuItems;
            // Starting on the first entry gives ShowMenu a valid index to scroll to.
            menuList.SelectedIndex = 0;
            // CVM is the DataContext for the whole control and for paperGrid.
            CVM = new ContainerVM();
            this.DataContext = CVM;
            paperGrid.DataContext = CVM;

            CDVM = new CountDownVM();
            countDownPanel.DataContext = CDVM;
            countingPanel.DataContext = CDVM;

            PRVM = new PaperResVM();
            collectPanel.DataContext = PRVM;
            statusPanel.DataContext = PRVM;
            zCountPanel.DataContext = PRVM;
            noResPanel.DataContext = PRVM;
            pieChart.DataContext = PRVM;
            collectBtn.DataContext = PRVM;
            quizResSucGrid.DataContext = PRVM;
            quizResFailedGrid.DataContext = PRVM;

            // PVM and SRVM are the instances declared in the XAML resources, so XAML bindings and
            // this code share the same objects.
            PVM = this.Resources["PVM"] as PostVM;
            postGrid.DataContext = PVM;

            SRVM = this.Resources["SRVM"] as SubjReplyVM;
            subjQuesReplyGrid.DataContext = SRVM;
            // replyGrid gets its reply object later in ShowSubjQuesReply; collectBtn, bound to
            // PRVM a few lines above, has its DataContext set back to null here.
            replyGrid.DataContext = null;
            collectBtn.DataContext = null;

            DVM = new DanmuVM();
            danmuCGrid.DataContext = DVM;

            SCVM = new SendConfirmVM();
            sendCGrid.DataContext = SCVM;

            QVM = new QuizVM();
            paperpanel.DataContext = QVM;

            // Created with only a callback, so none fires until Change is called.
            doubtsUpdateTimer = new System.Threading.Timer((p) => DoubtsUpdate_Tick(p));
            colChartUpdateTimer = new System.Threading.Timer((p) => ColChartUpdate_Tick(p));
            synCountDownTimer = new System.Threading.Timer((p) => SynCountDown_Tick(p));
            paperQuizTimer = new System.Threading.Timer((p) => PaperQuizTimer_Tick(p));
            quizListTimer = new System.Threading.Timer((p) => QuizListTimer_Tick(p));
            pieChartUpdateTimer = new System.Threading.Timer((p) => PieChartUpdate_Tick(p));

            // Ticks once a second to count secCount down.
            popupTimer = new DispatcherTimer();
            popupTimer.Interval = new TimeSpan(0, 0, 1);
            popupTimer.Tick += PopupTimer_Tick;

            // Waits 300 ms before scrolling the selected item into view.
            delayScrollTimer = new DispatcherTimer();
            delayScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            delayScrollTimer.Tick += DelayScrollTimer_Tick;

            // Hides the laser tip 3 seconds after ShowLaserTip.
            laserTipTimer = new DispatcherTimer();
            laserTipTimer.Interval = new TimeSpan(0, 0, 0, 3);
            laserTipTimer.Tick += LaserTipTimer_Tick;

            // Re-enables the send tools 3 seconds after being started.
            BtnEnableTimer = new DispatcherTimer();
            BtnEnableTimer.Interval = new TimeSpan(0, 0, 0, 3);
            BtnEnableTimer.Tick += BtnEnableTimer_Tick;

            // Re-enables the roll button 5 seconds after a pause.
            RollCallTimer = new DispatcherTimer();
            RollCallTimer.Interval = new TimeSpan(0, 0, 0, 5);
            RollCallTimer.Tick += RollCallTimer_Tick;

            // Hides the roll call tip 3 seconds after it appears.
            RollCallTipTimer = new DispatcherTimer();
            RollCallTipTimer.Interval = new TimeSpan(0, 0, 0, 3);
            RollCallTipTimer.Tick += RollCallTipTimer_Tick;

            postToolList.ItemsSource = postToolItems;
            subjToolList.ItemsSource = subjToolItems;
        }

        /// <summary>
        /// Re-applies the add-in's current language to LHO and to every menu, tool and timer item
        /// this control holds, then swaps the visible label.
        /// </summary>
        public void SetLange()
        {
            LHO.SetLanguage(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
            // Each TKey and PKey is assigned its own value, which runs the property setters again
            // now that LHO uses the new language.
            for (int i = 0; i < this.menuItems.Count; i++)
            {
                this.menuItems[i].TKey = this.menuItems[i].TKey;
                this.menuItems[i].PKey = this.menuItems[i].PKey;
            }
            this.danmuSwitch.TKey = this.danmuSwitch.TKey;
            this.danmuSwitch.PKey = this.danmuSwitch.PKey;
            for (int i = 0; i < this.postToolItems.Count; i++)
            {
                this.postToolItems[i].TKey = this.postToolItems[i].TKey;
                this.postToolItems[i].PKey = this.postToolItems[i].PKey;
            }
            // ElementAt walks the dictionary from the start for each index; with two entries the
            // cost is negligible.
            for (int i = 0; i < this.pictextDic.Count; i++)
            {
                this.pictextDic.ElementAt(i).Value.TKey = this.pictextDic.ElementAt(i).Value.TKey;
                this.pictextDic.ElementAt(i).Value.PKey = this.pictextDic.ElementAt(i).Value.PKey;
            }
            for (int i = 0; i < this.subjToolItems.Count; i++)
            {
                this.subjToolItems[i].TKey = this.subjToolItems[i].TKey;
                this.subjToolItems[i].PKey = this.subjToolItems[i].PKey;
            }
            for (int i = 0; i < this.problemMenus.Count; i++)
            {
                this.problemMenus[i].TKey = this.problemMenus[i].TKey;
                this.problemMenus[i].PKey = this.problemMenus[i].PKey;
            }
            // Unit is set again from UnitKey after the language change.
            for (int i = 0; i < this.probTimers.Count; i++)
            {
                this.probTimers[i].Unit = this.probTimers[i].UnitKey;
            }
            for (int i = 0; i < this.sProbTimers.Count; i++)
            {
                this.sProbTimers[i].Unit = this.sProbTimers[i].UnitKey;
            }
            LangeReOrder(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
        }

        /// <summary>
        /// Shows chLabel for the Chinese culture names and enLabel for the English ones; any other
        /// culture name leaves both labels as they were.
        /// </summary>
        private void LangeReOrder(string culname)
        {
            if (culname == "zh-Hans" || culname == "zh-CN")
            {
                enLabel.Visibility = System.Windows.Visibility.Collapsed;
                chLabel.Visibility = System.Windows.Visibility.Visible;
            }
            else if(culname=="en-US"||culname=="en")
            {
                chLabel.Visibility = System.Windows.Visibility.Collapsed;
                enLabel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Closes the confirm popup about two seconds after Start: the first tick lowers secCount
        /// from 2 to 1 and shows it through SCVM, the second sees 1, stops the timer, hides the
        /// popup and resets the count to 2.
        /// </summary>
        private void PopupTimer_Tick(object sender, EventArgs e)
        {
            if (secCount == 1)
            {
                popupTimer.Stop();
                sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
                secCount = 2;
            }
            else
            {
                secCount--;
                SCVM.SecondCount = secCount;
            }
        }

        /// <summary>
        /// Stops itself, so each Start produces one scroll to CurList's selected item; CurList is
        /// used as a ListBox.
        /// </summary>
        private void DelayScrollTimer_Tick(object sender, EventArgs e)
        {
            delayScrollTimer.Stop();
            if (CurList != null)
            {
                ListBox lb = CurList as ListBox;
                lb.ScrollIntoView(lb.Items[lb.SelectedIndex]);
            }
        }

        /// <summary>
        /// One-shot: hides the tip shown by ShowLaserTip.
        /// </summary>
        private void LaserTipTimer_Tick(object sender, EventArgs e)
        {
            laserTipTimer.Stop();
            tipGrid.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// One-shot: gives sending back to the view model saved in ptVM and to the send tool of
        /// both tool lists.
        /// </summary>
        private void BtnEnableTimer_Tick(object sender, EventArgs e)
        {
            BtnEnableTimer.Stop();
            ptVM.SendEnable = true;
            this.postToolDics["toolsendtoall"].IsEnabled = true;
            this.subjToolDics["toolsendtoall"].IsEnabled = true;
        }

        /// <summary>
        /// Fires 5 seconds after a pause. If the roll button is still disabled it is enabled,
        /// RCTipGrid is shown and RollCallTipTimer hides it 3 seconds later; if the button was
        /// already enabled nothing else happens.
        /// </summary>
        private void RollCallTimer_Tick(object sender, EventArgs e)
        {
            RollCallTimer.Stop();
            if (!this.rollBtn.IsEnabled)
            {
                this.rollBtn.IsEnabled = true;
                RCTipGrid.Visibility = System.Windows.Visibility.Visible;
                RollCallTipTimer.Start();
            }
        }

        private void RollCallTipTimer_Tick(object sender, EventArgs e)
        {
            RollCallTipTimer.Stop();
            RCTipGrid.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Refreshes the doubt counts shown on thumbnails every 3 seconds while a presentation is
        /// active, using a blocking POST on the timer thread and updating slides on the UI thread.
        /// </summary>
        private void DoubtsUpdate_Tick(Object sender)
        {
            // Stopped first so a slow request cannot overlap the next tick; it is re-armed after
            // the request.
            this.doubtsUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (Globals.ThisAddIn.ActivePres != null)
            {
                RainUser ru = Globals.ThisAddIn.ActiveUser;
                CallRet postRet = Utils.PostJSON("/api/show_teacher_ppt",
                    new
                    {
                        teacher_id = ru.UserID,
                        teacher_auth = ru.Auth,
                        version = "1.2",
                        language = ResourcesManager.CurrentUsedCultureName,
                        ppt_id = Globals.ThisAddIn.ActivePres.PresentationID
                    });
                // A failed request skips the update but still reaches the re-arm below.
                if (postRet.OK)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                // Parse errors in the response are swallowed by the empty catch,
                                // leaving the counts unchanged.
                                Rain.Lesson.PresentationInfoRet pirRet = new Rain.Lesson.PresentationInfoRet();
                                JsonConvert.PopulateObject(postRet.Response, pirRet);
                                if (pirRet.OK && pirRet.LessonSlides != null)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // Copies Doubt_Count onto each local slide whose SlideID
                                        // equals a returned slide ID; returned slides without a
                                        // local match are skipped. The nested loops cost returned
                                        // count times local count.
                                        for (int i = 0; i < pirRet.LessonSlides.Count; i++)
                                        {
                                            for (int j = 0; j < slides.Count; j++)
                                            {
                                                if (slides[j].SlideID == pirRet.LessonSlides[i].ID)
                                                {
                                                    slides[j].Doubt_Count = pirRet.LessonSlides[i].Doubt_Count;
                                                    break;
                                                }
                                            }
                                        }
                                    }));
                                }
                            }
                            catch { }
                        }));
                }
                // Re-armed whether or not the request succeeded, so polling continues until
                // ActivePres is null or HideThumbnail, AnimateSlideOut or GridVisibleChanged stops
                // the timer.
                this.doubtsUpdateTimer.Change(3000, 3000);
            }
        }

        /// <summary>
        /// Every 500 ms while the paper list is shown, writes the time elapsed since
        /// LocalPublishTime into CDTime for each entry that is neither a paper nor collected, in
        /// both the root PathList and the current PaperQuizList. Entries whose publish time is
        /// still in the future keep their old text. Runs on a thread pool thread.
        /// </summary>
        private void QuizListTimer_Tick(Object sender)
        {
            for (int i = 0; i < Globals.ThisAddIn.ActiveUser.PM.PathList.Count; i++)
            {
                if ((!Globals.ThisAddIn.ActiveUser.PM.PathList[i].IsPaper) && (!Globals.ThisAddIn.ActiveUser.PM.PathList[i].IsCollected))
                {
                    TimeSpan delta = DateTime.Now - Globals.ThisAddIn.ActiveUser.PM.PathList[i].LocalPublishTime;
                    if (delta.TotalMilliseconds > 0)
                    {
                        Globals.ThisAddIn.ActiveUser.PM.PathList[i].CDTime = GetFormatTimeString(delta);
                    }
                }
            }
            for (int i = 0; i < Globals.ThisAddIn.ActiveUser.PM.PaperQuizList.Count; i++)
            {
                if ((!Globals.ThisAddIn.ActiveUser.PM.PaperQuizList[i].IsPaper) && (!Globals.ThisAddIn.ActiveUser.PM.PaperQuizList[i].IsCollected))
                {
                    TimeSpan delta = DateTime.Now - Globals.ThisAddIn.ActiveUser.PM.PaperQuizList[i].LocalPublishTime;
                    if (delta.TotalMilliseconds > 0)
                    {
                        Globals.ThisAddIn.ActiveUser.PM.PaperQuizList[i].CDTime = GetFormatTimeString(delta);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps PRVM's clock for the open pie chart. Before collection it shows elapsed time since
        /// publishing, for example 95 seconds as "01:35"; once IsCollected is true it stores the
        /// final duration and stops itself.
        /// </summary>
        private void PaperQuizTimer_Tick(Object sender)
        {
            if (!PRVM.IsCollected)
            {
                TimeSpan delta = DateTime.Now - PRVM.LocalPublishTime;
                if (delta.TotalMilliseconds > 0)
                {
                    PRVM.CDTime = GetFormatTimeString(delta);
                }
            }
            else
            {
                TimeSpan delta = DateTime.Now - PRVM.LocalPublishTime;
                PRVM.Duration = GetFormatDuration(delta);
                paperQuizTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Updates the problem countdown every 500 ms and stops when SetTimeLimitContent reports
        /// the time has run out, clearing countTimerStarted so the next problem can start it again.
        /// </summary>
        private void SynCountDown_Tick(Object sender)
        {
            if (!this.countTimerStarted)
            {
                this.countTimerStarted = true;
            }
            bool ended = SetTimeLimitContent();
            if (ended)
            {
                this.synCountDownTimer.Change(Timeout.Infinite, Timeout.Infinite);
                this.countTimerStarted = false;
            }
        }

        /// <summary>
        /// Polls answers for the current choice problem while its column chart is open: keeps the
        /// countdown running, fetches results on this thread, draws them on the UI thread and
        /// re-arms for 3 seconds.
        /// </summary>
        private void ColChartUpdate_Tick(Object sender)
        {
            // Stopped before the request so a slow fetch cannot overlap the next tick.
            this.colChartUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (Globals.ThisAddIn.ActivePres != null)
            {
                if (ProblemSlide != null && ProblemSlide.Problem != null)
                {
                    // ShowColumnChart admits only problems with countable answers, casts them to
                    // MultipleChoice and creates mc.RM before this timer starts.
                    var mc = ProblemSlide.Problem as MultipleChoice;
                    bool ended = false;
                    ended = SetTimeLimitContent();
                    // Starts the 500 ms countdown if time remains and it is not already running.
                    if (!ended && !countTimerStarted)
                    {
                        this.synCountDownTimer.Change(0, 500);
                    }
                    // Called on the timer thread; the results are read from mc.RM right after it
                    // returns.
                    mc.RM.GetProblemResult(mc.ProblemID.Value);
                    // Draws only if the chart is still visible and the slide still holds the
                    // problem whose results were fetched, since the user can switch slides or
                    // close the chart during the request.
                    if (this.Dispatcher.Invoke(() => columnChartGrid.Visibility) == Visibility.Visible && ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.ProblemID == mc.RM.ProblemID)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            colChart.IsComColVisible = mc.RM.ShowAnswer;
                            colChart.CompareColumn = mc.RM.CompareCol;
                            colChart.ShowData(mc.RM.Collection);
                        }));
                        if (!ended && mc.RM.RequestStatus != 401)//特殊情况，答题结果返回401后不再继续请求
                        {
                            // Re-arming happens only inside this branch, so a hidden chart, a
                            // changed problem, an ended problem or status 401 ends the polling.
                            colChartUpdateTimer.Change(3000, 3000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Polls the active quiz result every 3 seconds while the pie chart is shown, copies it
        /// into PRVM and the chart on the UI thread, and stops once the quiz is finished or the
        /// request status is 401.
        /// </summary>
        private void PieChartUpdate_Tick(Object sender)
        {
            // Stopped before the request so ticks cannot overlap.
            this.pieChartUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (Globals.ThisAddIn.ActiveLesson != null)
            {
                Globals.ThisAddIn.ActiveLesson.PCRM.GetQuizResult();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    PRVM.HasResult = Globals.ThisAddIn.ActiveLesson.PCRM.HasScore;
                    PRVM.NoTurnin = Globals.ThisAddIn.ActiveLesson.PCRM.NoTurnin;
                    PRVM.IsCollected = Globals.ThisAddIn.ActiveLesson.PCRM.IsQuizFinished;
                    PRVM.Deadline = Globals.ThisAddIn.ActiveLesson.PCRM.Deadline;
                    PRVM.PublishTime = Globals.ThisAddIn.ActiveLesson.PCRM.PublishTime;
                    PRVM.LocalPublishTime = Globals.ThisAddIn.ActiveLesson.PCRM.LocalPublishTime;
                    PRVM.Failed = Globals.ThisAddIn.ActiveLesson.PCRM.Failed;

                    // An open quiz gets the 500 ms elapsed-time clock; a finished one gets a fixed
                    // duration instead.
                    if (!PRVM.IsCollected)
                    {
                        paperQuizTimer.Change(0, 500);
                    }
                    else
                    {
                        PRVM.CDTime = "";
                        // Duration is Deadline minus PublishTime, both parsed as "yyyy-MM-dd
                        // HH:mm:ss"; a string in any other form makes ParseExact throw inside this
                        // Dispatcher call.
                        TimeSpan delta = DateTime.ParseExact(PRVM.Deadline, "yyyy-MM-dd HH:mm:ss", null) - DateTime.ParseExact(PRVM.PublishTime, "yyyy-MM-dd HH:mm:ss", null);
                        PRVM.Duration = GetFormatDuration(delta);
                    }
                    pieChart.Data = Globals.ThisAddIn.ActiveLesson.PCRM.Collection;
                    // Collecting is possible only while the quiz is unfinished.
                    collectBtn.IsEnabled = Globals.ThisAddIn.ActiveLesson.PCRM.IsQuizFinished ? false : true;
                    // Focus goes to the collect button unless the confirm popup is open, which
                    // keeps Enter on the popup's buttons.
                    if (collectBtn.IsEnabled && sendCGrid.Visibility != Visibility.Visible)
                    {
                        collectBtn.Focus();
                    }
                    // An open popup is passed through ShowConfirm again, which shows the pad
                    // pointer and activates the parent window after the refresh.
                    if (sendCGrid.Visibility == Visibility.Visible)
                    {
                        ShowConfirm();
                    }
                }));
                // MessageWinActive runs whenever RequestStatus is anything other than -1.
                if (Globals.ThisAddIn.ActiveLesson.PCRM.RequestStatus != -1)
                {
                    Globals.ThisAddIn.MessageWinActive();
                }
                if (!Globals.ThisAddIn.ActiveLesson.PCRM.IsQuizFinished && Globals.ThisAddIn.ActiveLesson.PCRM.RequestStatus != 401)//特殊情况，答题结果返回401后不再继续请求
                {
                    pieChartUpdateTimer.Change(3000, 3000);
                }
            }
        }

        /// <summary>
        /// Formats a finished quiz's length. With an hours part it shows hours and minutes,
        /// rounding up at 30 seconds, so 1:20:45 gives "1" unit_hh "21" unit_mm; otherwise minutes
        /// and seconds, so 0:14:40 gives "14" unit_mm "40" unit_ss. Only the Hours component is
        /// read, so whole days are not shown.
        /// </summary>
        private string GetFormatDuration(TimeSpan delta)
        {
            string strDuration = "";
            if (delta.Hours > 0)
            {
                int minutes = delta.Minutes;
                if (delta.Seconds >= 30)
                {
                    minutes++;
                }
                strDuration = string.Format("{0}{1}{2}{3}", delta.Hours, this.LHO.GetMsgLableValue("unit_hh", true), minutes, this.LHO.GetMsgLableValue("unit_mm", true));
            }
            else
            {
                strDuration = string.Format("{0}{1}{2}{3}", delta.Minutes, this.LHO.GetMsgLableValue("unit_mm", true), delta.Seconds, this.LHO.GetMsgLableValue("unit_ss", true));
            }
            return strDuration;
        }

        /// <summary>
        /// Formats a clock as two-digit fields: 75 seconds gives "01:15" and 1:02:05 gives
        /// "01:02:05". Hours appear only when non-zero, and the Days component is dropped, so 25
        /// hours shows as "01:00:00".
        /// </summary>
        private string GetFormatTimeString(TimeSpan delta)
        {
            string strCDTime = "";
            if (delta.Hours > 0)
            {
                strCDTime = string.Format("{0:D2}:{1:D2}:{2:D2}", delta.Hours, delta.Minutes, delta.Seconds);
            }
            else
            {
                strCDTime = string.Format("{0:D2}:{1:D2}", delta.Minutes, delta.Seconds);
            }
            return strCDTime;
        }

        /// <summary>
        /// True while the thumbnail strip is on screen.
        /// </summary>
        public bool ThumbnaiShown
        {
            get
            {
                return this.slidesGrid.Visibility == Visibility.Visible;
            }
        }

        /// <summary>
        /// Thumbnail actions are allowed when no overlay is open or the open one is the thumbnail
        /// strip itself.
        /// </summary>
        public bool CanThumbnailAct()
        {
            if (this.VisibleElement == null || this.VisibleElement == this.slidesGrid)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collapses every visible overlay except the given one and reports each Grid with a Tag to
        /// the server through WSSend_ClosedMask under that Tag's name. If grid is not a child of
        /// container its index is -1 and no child is excepted.
        /// </summary>
        private void HideUIExcept(UIElement grid)
        {
            int index = container.Children.IndexOf(grid);
            // Visits only children 1 to Count-2, so the first and last children of container are
            // never collapsed here.
            for (int i = 1; i > 0 && i < container.Children.Count - 1; i++)
            {
                if (container.Children[i].Visibility != System.Windows.Visibility.Collapsed && i != index)
                {
                    container.Children[i].Visibility = System.Windows.Visibility.Collapsed;
                    var g = container.Children[i] as Grid;
                    if (g != null && g.Tag != null)
                    {
                        RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), g.Tag.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Handles arrow keys and Return. With a list active and the key not yet handled,
        /// Down/Right and Up/Left move its selection and Return runs DoEnter; otherwise only the
        /// confirm popup's focus moves and Return are handled.
        /// </summary>
        internal void DoKeyDown(System.Windows.Forms.Keys key, ref bool handled)
        {
            if (CurList != null && !handled)
            {
                // (Keys.KeyCode & key) == key holds only when key has no modifier bits, so
                // combinations with Shift, Ctrl or Alt are ignored.
                if ((Keys.KeyCode & key) == key)
                {
                    switch (key)
                    {
                        case Keys.Right:
                        case Keys.Down:
                            // While the confirm popup shows its buttons, Right/Down moves focus to
                            // cancel and Left/Up to confirm instead of changing the list.
                            if (sendCGrid.Visibility == Visibility.Visible && confirmPanel.Visibility == Visibility.Visible)
                            {
                                this.sendCancelBtn.Focus();
                                handled = true;
                                return;
                            }
                            // Lists other than the menu stop at their last item; the menu wraps to
                            // its first.
                            if (this.CurList.SelectedIndex == this.CurList.Items.Count - 1 && this.CurList != menuList)
                            {
                                handled = true;
                                return;
                            }
                            // Example: in a 5-item menu, index 4 wraps to 0 and index 2 moves to
                            // 3.
                            this.CurList.SelectedIndex = this.CurList.SelectedIndex < this.CurList.Items.Count - 1 ? this.CurList.SelectedIndex + 1 : 0;
                            handled = true;
                            break;
                        case Keys.Left:
                        case Keys.Up:
                            if (sendCGrid.Visibility == Visibility.Visible && confirmPanel.Visibility == Visibility.Visible)
                            {
                                this.sendConfirmBtn.Focus();
                                handled = true;
                                return;
                            }
                            // Lists other than the menu stop at their first item.
                            if (this.CurList.SelectedIndex == 0 && this.CurList != menuList)
                            {
                                handled = true;
                                return;
                            }
                            // After the check above only the menu reaches index 0 here, so only
                            // the menu wraps from first to last.
                            if (CurList.SelectedIndex == 0 && (CurList == menuList || CurList == timerList))
                            {
                                this.CurList.SelectedIndex = this.CurList.Items.Count - 1;
                            }
                            else
                            {
                                // Index 1 and index 0 both lead to 0; higher indices step back by
                                // one.
                                this.CurList.SelectedIndex = this.CurList.SelectedIndex > 1 ? this.CurList.SelectedIndex - 1 : 0;
                            }
                            handled = true;
                            break;
                        case Keys.Return:
                            DoEnter(ref handled);
                            break;
                    }
                    // After a handled key the new selection is scrolled into view, but only while
                    // an overlay is visible, CurList is a ListBox and the index is in range.
                    ListBox lb = CurList as ListBox;
                    if (handled && this.VisibleElement != null && this.VisibleElement.Visibility != Visibility.Collapsed && lb != null)
                    {
                        if (lb.SelectedIndex >= 0 && lb.SelectedIndex < lb.Items.Count)
                        {
                            lb.ScrollIntoView(lb.Items[lb.SelectedIndex]);
                        }
                    }
                }
            }
            else
            {
                // Without an active list, only the confirm popup's button focus and Return are
                // handled.
                if (!handled && (Keys.KeyCode & key) == key)
                {
                    switch (key)
                    {
                        case Keys.Right:
                        case Keys.Down:
                            if (sendCGrid.Visibility == Visibility.Visible && confirmPanel.Visibility == Visibility.Visible)
                            {
                                this.sendCancelBtn.Focus();
                                handled = true;
                                return;
                            }
                            break;
                        case Keys.Left:
                        case Keys.Up:
                            if (sendCGrid.Visibility == Visibility.Visible && confirmPanel.Visibility == Visibility.Visible)
                            {
                                this.sendConfirmBtn.Focus();
                                handled = true;
                                return;
                            }
                            break;
                        case Keys.Return:
                            DoEnter(ref handled);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps WPF key events to the Forms-key overload, treating Right like Down and Left like
        /// Up, and marks the event handled when that overload did.
        /// </summary>
        internal void DoKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (!e.Handled)
            {
                bool handled = false;
                switch (e.Key)
                {
                    case System.Windows.Input.Key.Right:
                    case System.Windows.Input.Key.Down:
                        DoKeyDown(Keys.Down, ref handled);
                        break;
                    case System.Windows.Input.Key.Left:
                    case System.Windows.Input.Key.Up:
                        DoKeyDown(Keys.Up, ref handled);
                        break;
                    case System.Windows.Input.Key.Return:
                        DoKeyDown(Keys.Return, ref handled);
                        break;
                }
                if (handled)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Runs the Enter action for the topmost visible panel. The branches are tested in order,
        /// so the confirm popup wins over everything, then thumbnails, menu, post, reply, danmu
        /// list, roll call, papers, post list, timer choices, pie chart and reply list. handled is
        /// set only where an action ran.
        /// </summary>
        internal void DoEnter(ref bool handled)
        {
            // With the popup open, Enter confirms when the confirm button has focus and otherwise
            // just closes the popup.
            if (sendCGrid.Visibility == Visibility.Visible)
            {
                if (sendConfirmBtn.IsFocused)
                {
                    SendConfirm_Click(null, null);
                }
                else
                {
                    this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else if (slidesGrid.Visibility == Visibility.Visible)
            {
                // ThumbnailClick returns false when there is no slide show window, which leaves
                // the key unhandled.
                handled = this.ThumbnailClick();
            }
            else if (menuGrid.Visibility == Visibility.Visible)
            {
                // Hides the menu before running the command so the command's own panel can take
                // its place.
                this.selectedMenu = this.menuList.SelectedItem as Rain.MenuItem;
                if (this.selectedMenu != null)
                {
                    this.menuGrid.Visibility = Visibility.Collapsed;
                    this.ExeMenuCommand(this.selectedMenu);
                    handled = true;
                }
            }
            else if (postGrid.Visibility == Visibility.Visible)
            {
                // Runs the selected post tool through the same dispatcher that mouse clicks use.
                ToolItem ti = this.postToolList.SelectedItem as ToolItem;
                this.PostToolItemCmd(ti.TKey);
                handled = true;
            }
            else if (subjQuesReplyGrid.Visibility == Visibility.Visible)
            {
                ToolItem ti = this.subjToolList.SelectedItem as ToolItem;
                this.SubjToolItemCmd(ti.TKey);
                handled = true;
            }
            else if (danmuListGrid.Visibility == Visibility.Visible)
            {
                // On an empty list Enter acts like Back and returns to the menu; the selection
                // check that follows then finds nothing to open.
                if (this.danmuList.Items.Count == 0)
                {
                    HideCurUIElement(ref handled, true);
                }
                if (this.danmuList.SelectedItem != null)
                {
                    this.DanmuItemClick();
                    handled = true;
                }
            }
            else if (callGrid.Visibility == Visibility.Visible)
            {
                // Enter follows the roll call stage: start from the ready panel, toggle the roll
                // button while rolling, or leave from the not-ready panel.
                if (ReadyPanel.Visibility == Visibility.Visible)
                {
                    this.ShowRollCallStart(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID());
                    handled = true;
                }
                else if (RollingGrid.Visibility == Visibility.Visible)
                {
                    // Flips the roll button as a click would, then runs its click handler so both
                    // paths behave the same.
                    this.rollBtn.IsChecked = !this.rollBtn.IsChecked;
                    this.StartRolling_Click(this.rollBtn, null);
                    handled = true;
                }
                else if (NotReadyPanel.Visibility == Visibility.Visible)
                {
                    this.HideRollCall(true, true);
                    handled = true;
                }
            }
            else if (paperGrid.Visibility == Visibility.Visible)
            {
                if (sendCGrid.Visibility == Visibility.Visible)
                {
                    if (sendConfirmBtn.IsFocused)
                    {
                        this.SendPaper();
                    }
                    this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // On an empty folder Enter goes up one level; on the empty root it closes the
                    // list and returns to the menu.
                    if (paperList.Items.Count == 0)
                    {
                        if (folderEmpty.Visibility == Visibility.Visible)
                        {
                            this.BackPaperDirectory(this.QVM.UpperID);
                            handled = true;
                        }
                        else
                        {
                            HideCurUIElement(ref handled, true);
                        }
                        return;
                    }
                    if (this.paperList.SelectedItem != null)
                    {
                        // Folders open in place; other entries send a paper or open a quiz chart.
                        var pqi = this.paperList.SelectedItem as PaperQuizInfo;
                        if (pqi.IsFolder)
                        {
                            this.PaperFolderClick();
                        }
                        else
                        {
                            this.PaperItemClick();
                        }
                        handled = true;
                    }
                }
            }
            else if (postListGrid.Visibility == Visibility.Visible)
            {
                if (this.postList.Items.Count == 0)
                {
                    HideCurUIElement(ref handled, true);
                }
                if (this.postList.SelectedItem != null)
                {
                    this.PostItemClick();
                    handled = true;
                }
            }
            else if (problemGrid.Visibility == Visibility.Visible)
            {
                // Only entries marked Sendable send anything; TimerOptionClick ignores the heading
                // entry.
                if (this.timerList.SelectedItem != null)
                {
                    this.TimerOptionClick();
                    handled = true;
                }
            }
            else if (pieChartGrid.Visibility == Visibility.Visible)
            {
                // Enter collects the quiz only while the collect button is enabled, that is while
                // the quiz is unfinished.
                if (this.collectBtn.IsEnabled)
                {
                    this.CollectPaper_Click(this.collectBtn, null);
                    handled = true;
                }
            }
            else if (subjReListGrid.Visibility == Visibility.Visible)
            {
                // On an empty reply list Enter returns to the menu; otherwise it opens the
                // selected reply.
                if (this.subjReList.Items.Count == 0)
                {
                    HideCurUIElement(ref handled, true);
                }
                if (this.subjReList.SelectedItem != null)
                {
                    this.ShowSubjQuesReply();
                    handled = true;
                }
            }
        }

        /// <summary>
        /// Puts keyboard focus on a fallback button when the visible panel has nothing to select:
        /// the back button for an empty danmu, post or paper list, the active roll call button, or
        /// the collect button.
        /// </summary>
        internal void SetFocus()
        {
            if (this.danmuListGrid.Visibility == Visibility.Visible)
            {
                if (this.danmuList.Items.Count == 0)
                {
                    this.dBackBtn.Focus();
                }
            }
            else if (this.callGrid.Visibility == Visibility.Visible)
            {
                if (ReadyPanel.Visibility == Visibility.Visible)
                {
                    this.ReadyBtn.Focus();
                }
                else if (RollingGrid.Visibility == Visibility.Visible)
                {
                    this.rollBtn.Focus();
                }
                else if (NotReadyPanel.Visibility == Visibility.Visible)
                {
                    this.BackBtn.Focus();
                }
            }
            else if (this.paperGrid.Visibility == Visibility.Visible)
            {
                if (this.paperList.Items.Count == 0)
                {
                    // Inside a folder the back-to-parent button is focused; at the root the button
                    // that leaves the list.
                    if (QVM.FolderLevel > 0)
                    {
                        this.pqBackListBtn.Focus();
                    }
                    else
                    {
                        this.pqBackBtn.Focus();
                    }
                }
            }
            else if (this.postListGrid.Visibility == Visibility.Visible)
            {
                if (this.postList.Items.Count == 0)
                {
                    this.pBackBtn.Focus();
                }
            }
            else if (this.pieChartGrid.Visibility == Visibility.Visible && this.collectBtn.IsEnabled)
            {
                this.collectBtn.Focus();
            }
        }

        /// <summary>
        /// Shows the next roll call card. After RollStop sets slowDown each call raises interval by
        /// IVAL, so successive values are 120, 180, 240 and so on; this method only changes the
        /// field.
        /// </summary>
        public void RollOne()
        {
            this.SetCallCard(Globals.ThisAddIn.Participations.GetNextCard());
            if (this.slowDown)
            {
                this.interval += IVAL;
            }
        }

        /// <summary>
        /// Ends a roll on the student chosen by RollStop: shows the card, re-enables the button,
        /// records the call in Participations and reports the pause with the stored message ID and
        /// DT. RollStop must have run first, since csi is read here.
        /// </summary>
        public void SetCallStop()
        {
            this.tip.Text = LHO.GetMsgLableValue("theone", true);
            this.SetCallCard(csi);
            this.rollBtn.IsEnabled = true;
            Globals.ThisAddIn.Participations.RollCall(csi.UID);
            if (this.msgID != null)
            {
                SignInList.CallPaused(Globals.ThisAddIn.ActiveLesson.ID, msgID, csi.UID, DT);
            }
            else
            {
                SignInList.CallPaused(Globals.ThisAddIn.ActiveLesson.ID, null, csi.UID, DT);
            }
        }

        /// <summary>
        /// Shows a student's avatar, name and ID; an empty SID clears idBlk so a previous student's
        /// ID is not left showing.
        /// </summary>
        public void SetCallCard(StudentInfo si)
        {
            this.iconImg.Source = si.AvatarImage;
            this.nameBlk.Text = si.Name;
            if (!string.IsNullOrEmpty(si.SID))
            {
                this.idBlk.Text = si.SID;
            }
            else
            {
                this.idBlk.Text = "";
            }
        }

        /// <summary>
        /// Shoots text across the curtain, then returns focus: to this window while an overlay is
        /// open, otherwise to the slide show window if there is one.
        /// </summary>
        public void Shoot(string text)
        {
            if (dm == null)
            {
                dm = new DanmakuManager(this.curtain, true);
            }
            this.dm.Shoot(text);
            if (this.VisibleElement != null)
            {
                (parentWin as NTWin).ShowPointerForRainPad();
                this.parentWin.Activate();
            }
            else
            {
                if ((parentWin as NTWin).SlideShowWnd != null)
                {
                    WndUtils.SlideShowWindowActivate((parentWin as NTWin).SlideShowWnd);
                }
            }
        }

        /// <summary>
        /// Positions the problem's submit button and the countdown over the slide as shown on
        /// screen, then starts the countdown if time remains.
        /// </summary>
        public void SetCtrlPosition(Rain.Lesson.Slide slide, double slideWidth, double slideHeight)
        {
            // Scale maps slide coordinates to screen size. Example: slide width 960 shown 1440
            // wide gives wscale 1.5, so Submit.Left 100 becomes 150 plus PPTLeft minus the
            // window's Left.
            double wscale = this.CVM.PPTWidth / slideWidth;
            double hscale = this.CVM.PPTHeight / slideHeight;

            double sleft = 0, stop = 0, swidth = 0, sheight = 0;
            // Without a Submit shape the viewbox gets zero size at the window's top-left corner.
            if (slide.Problem.Submit != null)
            {
                sleft = slide.Problem.Submit.Left * wscale + this.CVM.PPTLeft - parentWin.Left;
                stop = slide.Problem.Submit.Top * hscale + this.CVM.PPTTop - parentWin.Top;
                swidth = slide.Problem.Submit.Width * wscale;
                sheight = slide.Problem.Submit.Height * hscale;
            }
            // ProblemSlide must be set before SwitchSendStatus and SetTimeLimitContent, which both
            // read it.
            ProblemSlide = slide;
            this.SwitchSendStatus();
            sendViewbox.Width = swidth;
            sendViewbox.Height = sheight;
            Canvas.SetLeft(this.sendViewbox, sleft);
            Canvas.SetTop(this.sendViewbox, stop);
            this.SetBtnVisible(true);
            // The countdown is 40 units high scaled to the slide, for example 60 at hscale 1.5,
            // placed 5 scaled units below the slide's top and 10 in from its right edge.
            this.countingViewbox.Height = 40 * hscale;
            double btop = this.CVM.PPTTop - parentWin.Top + 5 * hscale;
            Canvas.SetRight(this.countingViewbox, 10 + this.CVM.PPTRight);
            Canvas.SetTop(this.countingViewbox, btop);

            if (!this.SetTimeLimitContent() && !countTimerStarted)
            {
                this.synCountDownTimer.Change(0, 500);
            }
            // Gives the slide show window focus again after the overlay layout changes.
            WndUtils.SlideShowWindowActivate((parentWin as NTWin).SlideShowWnd);
        }

        public void SetBtnVisible(bool state)
        {
            if (state)
            {
                problemCanvas.Visibility = System.Windows.Visibility.Visible;
                sendBtn.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                problemCanvas.Visibility = System.Windows.Visibility.Collapsed;
                sendBtn.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Applies a problem's send state and times, then restarts the countdown and, if the answer
        /// chart is open, its polling. startTime replaces the stored value only when it has a
        /// value, while endTime always replaces it, so null removes the limit.
        /// </summary>
        public void SetProblemTime(bool isSend, DateTime? endTime, DateTime? startTime)
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null)
            {
                ProblemSlide.Problem.IsSend = isSend;
                CDVM.IsSend = isSend;
                SwitchSendStatus();
                SCVM.StatusClear();
                if (sendCGrid.Visibility == Visibility.Visible)
                {
                    sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
                }
                ProblemSlide.Problem.EndTime = endTime;
                if (startTime.HasValue)
                {
                    ProblemSlide.Problem.StartTime = startTime;
                }

                // The countdown starts 500 ms later if time remains and it is not already running.
                if (!this.SetTimeLimitContent())
                {
                    if (!countTimerStarted)
                    {
                        this.synCountDownTimer.Change(500, 500);
                    }
                    // Chart polling restarts immediately, then every 3 seconds, only while the
                    // problem is open and the chart visible.
                    if (!CDVM.Ended && columnChartGrid.Visibility == Visibility.Visible)
                    {
                        this.colChartUpdateTimer.Change(0, 3000);
                    }
                }
            }
        }

        /// <summary>
        /// The menu may open only when no overlay is visible.
        /// </summary>
        internal bool CanMenuActive
        {
            get
            {
                if (this.VisibleElement == null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Updates CDVM from the current problem and returns true only when a time limit exists and
        /// has passed. With EndTime it counts down; with only StartTime it counts up from the
        /// start; with neither, or without a problem, nothing changes and false is returned.
        /// </summary>
        internal bool SetTimeLimitContent()
        {
            bool ended = false;
            if (ProblemSlide != null && ProblemSlide.Problem != null)
            {
                if (ProblemSlide.Problem.EndTime != null)
                {
                    CDVM.HasLimit = true;
                    // EndTime is compared with DateTime.UtcNow, so it has to hold a UTC time.
                    TimeSpan delta = ProblemSlide.Problem.EndTime.Value - DateTime.UtcNow;
                    if (delta.TotalMilliseconds > 0)
                    {
                        CDVM.Ended = ended = false;
                        CDVM.CDTime = GetFormatTimeString(delta);
                        // Example: 8 seconds left shows "00:08" with AlmostEnd true; 90 seconds
                        // left shows "01:30" with AlmostEnd false.
                        if (delta.TotalSeconds <= 10)
                        {
                            CDVM.AlmostEnd = true;
                        }
                        else
                        {
                            CDVM.AlmostEnd = false;
                        }
                    }
                    else
                    {
                        // The ended state is applied on the UI thread because SwitchProbMenu edits
                        // the bound menu; Invoke waits for it, so ended is already true when the
                        // method returns.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            CDVM.CDTime = LHO.GetMsgLableValue("problemended", true);
                            CDVM.Ended = ended = true;
                            SwitchProbMenu(true);
                        }));
                    }
                }
                else if (ProblemSlide.Problem.StartTime != null)
                {
                    // An open-ended problem shows elapsed time; 2 minutes 5 seconds after start
                    // reads "02:05".
                    CDVM.HasLimit = false;
                    CDVM.AlmostEnd = false;
                    CDVM.Ended = false;
                    TimeSpan delta = DateTime.UtcNow - ProblemSlide.Problem.StartTime.Value;
                    if (delta.TotalMilliseconds > 0)
                    {
                        CDVM.CDTime = GetFormatTimeString(delta);
                    }
                }
            }
            return ended;
        }

        /// <summary>
        /// Before sending, opens the time limit choices; after sending, opens results: the column
        /// chart for choice and polling problems, the reply list with its first item selected for
        /// ShortAnswer.
        /// </summary>
        internal void Send()
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null)
            {
                if (!ProblemSlide.Problem.IsSend)
                {
                    ShowTimerOptions();
                }
                else
                {
                    if (ProblemSlide.Problem.TypeTag == "MultipleChoice" || ProblemSlide.Problem.TypeTag == "MultipleChoiceMA" || ProblemSlide.Problem.TypeTag == "Polling")
                    {
                        this.ShowColumnChart(ProblemSlide.Problem.ProblemID.Value);
                    }
                    else if (ProblemSlide.Problem.TypeTag == "ShortAnswer")
                    {
                        this.ShowReplyList();
                        if (subjReList.Items.Count > 0)
                        {
                            subjReList.SelectedIndex = 0;
                            subjReList.ScrollIntoView(subjReList.Items[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Click on the problem's send button. The click's toggle is undone (true back to false,
        /// null to true), since SwitchSendStatus sets the checked state from IsSend; then the pad
        /// pointer state is refreshed and Send runs.
        /// </summary>
        private void sendBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.sendBtn.IsChecked == true)
            {
                this.sendBtn.IsChecked = false;
            }
            else if (this.sendBtn.IsChecked == null)
            {
                this.sendBtn.IsChecked = true;
            }
            (parentWin as NTWin).DoRainUSBDeviceChanged(false);
            Send();
        }

        private void closeDanmuStillBtn_Click(object sender, RoutedEventArgs e)
        {
            this.HideDanmu(true, true);
        }

        private void closePostBtn_Click(object sender, RoutedEventArgs e)
        {
            this.HidePost(true, true);
        }

        private void closePaperlistBtn_Click(object sender, RoutedEventArgs e)
        {
            this.HidePaperList(true);
        }

        private void closeReplyBtn_Click(object sender, RoutedEventArgs e)
        {
            this.HideSubjQuesReply(true, true);
        }

        private void closePieChart_Click(object sender, RoutedEventArgs e)
        {
            this.HidePieChart(true, true);
        }

        private void closeColumnChart_Click(object sender, RoutedEventArgs e)
        {
            this.HideColumnChart(true, true);
        }

        /// <summary>
        /// Unlocks the current problem with a time limit (-1 for none) on a worker thread while a
        /// sending popup is shown, then applies the result on the UI thread.
        /// </summary>
        private void SendProblem(int limit)
        {
            this.SCVM.StatusClear();
            this.SCVM.SendingText = this.LHO.GetMsgLableValue("sending", true);
            this.SCVM.SendingTip = this.LHO.GetMsgLableValue("sendsuccesstip1", true);
            this.SCVM.SendingVisible = true;

            // The popup is shown and cancel focused before the request starts, so Enter during the
            // request closes the popup rather than sending twice.
            this.ShowConfirm();
            this.cancelBtn.Focus();

            // The request runs off the UI thread so the popup stays responsive; this.ProblemSlide
            // is read inside the thread, so it must not change before the request is built.
            sendThread = new System.Threading.Thread(() =>
            {
                CallRet postRet = null;
                try
                {
                    RainUser ru = Globals.ThisAddIn.ActiveUser;
                    postRet = Utils.PostJSON("/api/lesson_unlock_problem",
                        new
                        {
                            teacher_id = ru.UserID,
                            teacher_auth = ru.Auth,
                            version = "1.2",
                            language = ResourcesManager.CurrentUsedCultureName,
                            lesson_id = Globals.ThisAddIn.ActiveLesson.ID,
                            ppt_id = Globals.ThisAddIn.ActivePres.PresentationID,
                            slide_index = this.ProblemSlide.SlideIndex,
                            slide_id = this.ProblemSlide.SlideID,
                            problem_id = this.ProblemSlide.Problem.ProblemID,
                            time_limit = limit
                        });
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown at each level so the empty catch blocks
                    // cannot absorb an abort of sendThread; any other request failure leaves
                    // postRet null.
                    throw;
                }
                catch { }
                // If postRet is null, reading postRet.OK throws and the outer empty catch absorbs
                // it, so only ResetPointerType runs.
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            if (postRet.OK)
                            {
                                try
                                {
                                    RainRet lur = new RainRet();
                                    JsonConvert.PopulateObject(postRet.Response, lur);
                                    // Status 201 counts as success as well, and its message is
                                    // shown for 3000.
                                    if (lur.OK || lur.Status == 201)
                                    {
                                        if (this.sendBtn.Visibility != System.Windows.Visibility.Visible)
                                        {
                                            this.sendBtn.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        this.ProblemSlide.Problem.IsSend = true;
                                        this.CDVM.IsSend = true;
                                        // limit above 0 means a countdown; -1 from the no-limit
                                        // choice means none.
                                        this.CDVM.HasLimit = (limit > 0) ? true : false;
                                        this.CDVM.AlmostEnd = false;
                                        this.CDVM.Ended = false;
                                        this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
                                        this.SwitchSendStatus();
                                        if (lur.Status == 201 && !string.IsNullOrEmpty(lur.Msg))
                                        {
                                            Globals.ThisAddIn.ShowMessage(lur.Msg, null, false, 3000);
                                        }
                                    }
                                    else
                                    {
                                        // On a rejected request the send state is reset from
                                        // IsSend, which is still false, and the server message is
                                        // shown until dismissed (-1).
                                        this.SwitchSendStatus();
                                        Globals.ThisAddIn.ShowMessage(lur.Msg, null, false, -1);
                                    }
                                }
                                catch (ThreadAbortException)
                                {
                                    throw;
                                }
                                catch
                                {
                                    this.SwitchSendStatus();
                                    Globals.ThisAddIn.ShowMessage(LHO.GetMsgLableValue("failedtip1", true), null, false, -1);
                                }
                            }
                            else
                            {
                                this.SwitchSendStatus();
                                Globals.ThisAddIn.ShowMessage(LHO.GetMsgLableValue("failedtip2", true), null, false, -1);
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch { }
                        finally
                        {
                            // The pointer reset runs on every path, including failures.
                            try
                            {
                                this.ResetPointerType();
                            }
                            catch (ThreadAbortException)
                            {
                                throw;
                            }
                            catch { }
                        }
                    }));
            });
            // The send button shows its null state and stays disabled until SwitchSendStatus in
            // the result handler enables it and sets it from IsSend.
            sendBtn.IsChecked = null;
            sendBtn.IsEnabled = false;
            sendThread.Start();
        }

        /// <summary>
        /// Chooses between extending a sent problem and sending a new one, using CDVM.IsSend as the
        /// sent flag.
        /// </summary>
        private void SendLimit(int limit)
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null)
            {
                if (CDVM.IsSend)
                {
                    ProblemLimitProlong((int)ProblemSlide.Problem.ProblemID, limit);
                }
                else
                {
                    SendProblem(limit);
                }
            }
        }

        /// <summary>
        /// Marshalled through Invoke because it runs from worker and timer threads as well as the
        /// UI thread. Syncs the send button, CDVM.IsSend and the problem menu entries with the
        /// problem's IsSend.
        /// </summary>
        private void SwitchSendStatus()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (ProblemSlide != null && ProblemSlide.Problem != null)
                {
                    sendBtn.IsEnabled = true;
                    sendBtn.IsChecked = ProblemSlide.Problem.IsSend;
                    CDVM.IsSend = ProblemSlide.Problem.IsSend;
                    SwitchProbMenu(ProblemSlide.Problem.IsSend);
                }
            }));
        }

        private void CallPanelClose(object sender, RoutedEventArgs e)
        {
            this.HideRollCall(true, true);
        }

        /// <summary>
        /// Rebuilds a panel of student cards. Cards are 102 high; in a horizontal panel they are
        /// 221 wide without the divider line, with side margins of 30 scaled to a 1366-wide design,
        /// so a 1920-wide window gives about 42.2 on each side.
        /// </summary>
        public void AddCardToPanel(List<StudentInfo> siList, StackPanel sp)
        {
            double wscale = this.parentWin.Width / 1366.0;
            sp.Children.Clear();
            for (int i = 0; i < siList.Count; i++)
            {
                ImageTextBlock itb = new ImageTextBlock();
                if (sp.Orientation == Orientation.Horizontal)
                {
                    itb.LineVisibility = Visibility.Collapsed;
                    itb.Width = 221;
                    itb.Margin = new Thickness(30 * wscale, 0, 30 * wscale, 0);
                }
                else
                {
                    itb.LineVisibility = Visibility.Visible;
                }
                itb.Height = 102;
                itb.Image = siList[i].AvatarImage;
                itb.Text = siList[i].Name;
                itb.Text2 = siList[i].SID;
                sp.Children.Add(itb);
            }
        }

        /// <summary>
        /// Click on the roll button. Checked starts a new roll; unchecked disables the button,
        /// starts the 5-second re-enable timer and asks the server to pause.
        /// </summary>
        private void StartRolling_Click(object sender, RoutedEventArgs e)
        {
            if (this.rollBtn.IsChecked == true)
            {
                this.ShowRollCallStart(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID());
            }
            else
            {
                this.rollBtn.IsEnabled = false;
                this.RollCallTimer.Start();
                SignInList.CallPause(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID());
            }
        }

        /// <summary>
        /// Records the winner sent with a pause: the card for uid, the message ID and DT are kept
        /// for SetCallStop, and slowDown makes RollOne lengthen the interval.
        /// </summary>
        public void RollStop(int lessonid, int? msgid, int uid, long dt)
        {
            this.csi = Globals.ThisAddIn.Participations.GetCardByUID(uid);
            this.slowDown = true;
            this.msgID = msgid;
            this.DT = dt;
        }

        /// <summary>
        /// Switches the roll button between pause (rolling) and roll (stopped); both states focus
        /// it, and the stopped state also re-enables it.
        /// </summary>
        public void SetRollingBtn(bool started)
        {
            if (started)
            {
                this.rollBtn.Content = LHO.GetMsgLableValue("pause", true);
                this.rollBtn.IsChecked = true;
                this.rollBtn.Focus();
                this.tip.Text = LHO.GetMsgLableValue("rollcalling", true);
            }
            else
            {
                this.rollBtn.Content = LHO.GetMsgLableValue("rolling", true);
                this.rollBtn.IsChecked = false;
                this.rollBtn.IsEnabled = true;
                this.rollBtn.Focus();
                this.tip.Text = LHO.GetMsgLableValue("theone", true);
            }
        }

        /// <summary>
        /// Shows the laser tip once; a repeated call while it is visible does not restart the
        /// 3-second timer.
        /// </summary>
        public void ShowLaserTip()
        {
            if (tipGrid.Visibility != Visibility.Visible)
            {
                tipGrid.Visibility = Visibility.Visible;
                laserTipTimer.Start();
            }
        }

        /// <summary>
        /// Shows the confirm popup and activates the parent window so the popup receives keys.
        /// </summary>
        public void ShowConfirm()
        {
            (parentWin as NTWin).ShowPointerForRainPad();
            if (this.sendCGrid.Visibility != Visibility.Visible)
            {
                this.sendCGrid.Visibility = System.Windows.Visibility.Visible;
            }
            this.parentWin.Activate();
        }

        /// <summary>
        /// Opens the answer column chart for the current problem if it has countable answers,
        /// cleared first, and starts polling at once and then every 3 seconds. An existing mc.RM is
        /// kept and ResumeErrorRecord is called on it; otherwise a new ColCResManager is created.
        /// </summary>
        public void ShowColumnChart(int problemid)
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.HasCountableAnswers == true)
            {
                (parentWin as NTWin).ShowPointerForRainPad();
                HideUIExcept(columnChartGrid);
                this.colChart.ClearData();
                columnChartGrid.Visibility = Visibility.Visible;
                this.VisibleElement = columnChartGrid;
                this.CurList = null;
                parentWin.Activate();

                MultipleChoice mc = ProblemSlide.Problem as MultipleChoice;
                if (mc.RM == null)
                {
                    mc.RM = new ColCResManager();
                }
                else
                {
                    mc.RM.ResumeErrorRecord();
                }
                colChartUpdateTimer.Change(0, 3000);
            }
        }

        /// <summary>
        /// Extends a sent problem by sending limit as time_ms with action "extendtime". The POST
        /// runs on the calling thread while a pending popup shows; success closes the popup and
        /// refreshes the problem menu, failure switches the popup to its failed state.
        /// </summary>
        public void ProblemLimitProlong(int problemid, int limit)
        {
            this.SCVM.StatusClear();
            this.SCVM.SendingText = this.LHO.GetMsgLableValue("pending", true);
            this.SCVM.SendingTip = this.LHO.GetMsgLableValue("pendingsuccess", true);
            this.SCVM.SendingVisible = true;
            this.ShowConfirm();
            this.cancelBtn.Focus();
            RainUser ru = Globals.ThisAddIn.ActiveUser;
            CallRet postRet = Utils.PostJSON("/api/lesson/ppt_delay_problem",
                 new
                 {
                     teacher_id = ru.UserID,
                     teacher_auth = ru.Auth,
                     version = "1.2",
                     language = ResourcesManager.CurrentUsedCultureName,
                     action = "extendtime",
                     time_ms = limit,
                     problem_id = problemid
                 });
            if (postRet.OK)
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Prolong is only offered while a limit exists, and limit -1 from the
                        // no-limit choice turns HasLimit off.
                        this.CDVM.HasLimit = (limit > 0) ? true : false;
                        this.CDVM.AlmostEnd = false;
                        this.CDVM.Ended = false;
                        this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
                        this.SwitchProbMenu(true);
                    }));
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.SCVM.StatusClear();
                    this.SCVM.FailedVisible = true;
                    this.ShowConfirm();
                }));
            }
        }

        /// <summary>
        /// Ends a problem now through the same endpoint as the extension, with action
        /// "problemfinished"; success marks CDVM ended and refreshes the menu, failure shows the
        /// failed popup.
        /// </summary>
        public void EndProblemNow(int problemid)
        {
            RainUser ru = Globals.ThisAddIn.ActiveUser;
            CallRet postRet = Utils.PostJSON("/api/lesson/ppt_delay_problem",
                 new
                 {
                     teacher_id = ru.UserID,
                     teacher_auth = ru.Auth,
                     version = "1.2",
                     language = ResourcesManager.CurrentUsedCultureName,
                     action = "problemfinished",
                     problem_id = problemid
                 });
            if (postRet.OK)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.CDVM.Ended = true;
                    this.SwitchProbMenu(true);
                }));
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.SCVM.StatusClear();
                    this.SCVM.FailedVisible = true;
                    this.ShowConfirm();
                }));
            }
        }

        /// <summary>
        /// Closes the answer chart and stops its polling. The server is told with
        /// "closeproblemresult" when wsSend is set and a problem with a positive ID exists, even if
        /// the chart was already hidden.
        /// </summary>
        public void HideColumnChart(bool wsSend, bool activateSlideShow)
        {
            if (columnChartGrid.Visibility == Visibility.Visible)
            {
                this.colChartUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                columnChartGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
            if (wsSend && ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.ProblemID > 0)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "closeproblemresult", lessonid = Globals.ThisAddIn.ActiveLesson.ID, problemid = ProblemSlide.Problem.ProblemID, msgid = RainProtocol.NewMsgID() });
            }
        }

        /// <summary>
        /// Opens the quiz result pie chart for quizid and starts polling at once and then every 3
        /// seconds; an existing PCRM is reused after ResumeErrorRecord, otherwise a new one is
        /// created.
        /// </summary>
        public void ShowPieChart(int quizid)
        {
            (parentWin as NTWin).ShowPointerForRainPad();
            HideUIExcept(pieChartGrid);
            pieChartGrid.Visibility = Visibility.Visible;
            this.VisibleElement = pieChartGrid;
            this.CurList = null;
            parentWin.Activate();

            if (Globals.ThisAddIn.ActiveLesson.PCRM == null)
            {
                Globals.ThisAddIn.ActiveLesson.PCRM = new PieCResManager();
            }
            else
            {
                Globals.ThisAddIn.ActiveLesson.PCRM.ResumeErrorRecord();
            }
            Globals.ThisAddIn.ActiveLesson.PCRM.QuizID = quizid;
            pieChartUpdateTimer.Change(0, 3000);
        }

        /// <summary>
        /// Closes the pie chart and, with wsSend, sends "closequizresult" for the stored quiz ID;
        /// ActiveLesson.PCRM must exist, since its QuizID is read.
        /// </summary>
        public void HidePieChart(bool wsSend, bool activateSlideShow)
        {
            if (this.pieChartGrid.Visibility == Visibility.Visible)
            {
                this.pieChartGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
            if (wsSend)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "closequizresult", lessonid = Globals.ThisAddIn.ActiveLesson.ID, quizid = Globals.ThisAddIn.ActiveLesson.PCRM.QuizID, msgid = RainProtocol.NewMsgID() });
            }
        }

        /// <summary>
        /// Shows the roll call start screen for num participants. With none, only the not-ready
        /// panel and its back button appear; otherwise up to 4 recently called students are listed
        /// and the start button moves up to make room.
        /// </summary>
        public void ShowRollCallReady(int num)
        {
            (parentWin as NTWin).ShowPointerForRainPad();
            this.parentWin.Activate();
            this.callGrid.Visibility = Visibility.Visible;
            this.RollingGrid.Visibility = Visibility.Collapsed;
            this.RCTipGrid.Visibility = Visibility.Collapsed;
            if (num == 0)
            {
                this.NotReadyPanel.Visibility = Visibility.Visible;
                this.ReadyPanel.Visibility = Visibility.Collapsed;
                this.BackBtn.Focus();
            }
            else
            {
                List<StudentInfo> list = Globals.ThisAddIn.Participations.GetCalledListTop(4);
                if (list.Count > 0)
                {
                    this.nameGrid.Visibility = Visibility.Visible;
                    this.ReadyBtn.Margin = new Thickness(0, 80, 0, 0);
                    // Setting ItemsSource to null first makes the list rebind even when the same
                    // list object comes back.
                    this.nameList2.ItemsSource = null;
                    this.nameList2.ItemsSource = list;
                }
                else
                {
                    this.nameGrid.Visibility = Visibility.Hidden;
                    this.ReadyBtn.Margin = new Thickness(0, 152, 0, 0);
                }
                this.ReadyPanel.Visibility = Visibility.Visible;
                this.NotReadyPanel.Visibility = Visibility.Collapsed;
                this.countLabel.Content = num.ToString();
                this.ReadyBtn.Focus();
            }
        }

        /// <summary>
        /// Starts a roll: resets interval to IVAL, shows the last 4 called students, starts the
        /// parent's rolling timer at that interval, clears slowDown and reports the start to the
        /// server.
        /// </summary>
        public void ShowRollCallStart(int lessonid, int? msgid)
        {
            this.ReadyPanel.Visibility = Visibility.Collapsed;
            this.NotReadyPanel.Visibility = Visibility.Collapsed;
            this.RollingGrid.Visibility = Visibility.Visible;
            this.interval = IVAL;
            this.SetRollingBtn(true);
            this.nameList.ItemsSource = null;
            this.nameList.ItemsSource = Globals.ThisAddIn.Participations.GetCalledListTop(4);
            (parentWin as NTWin).timerRolling.Change(interval, interval);
            this.slowDown = false;
            if (msgid != null)
            {
                SignInList.CallStarted(lessonid, msgid);
            }
            else
            {
                SignInList.CallStarted(lessonid, null);
            }
        }
        /// <summary>
        /// Stops the parent's rolling timer and re-enables the roll button before anything else, so
        /// a roll cannot keep running behind a hidden panel; wsSend sends the "call" close notice.
        /// </summary>
        public void HideRollCall(bool wsSend, bool activateSlideShow)
        {
            (parentWin as NTWin).timerRolling.Change(Timeout.Infinite, Timeout.Infinite);
            this.rollBtn.IsEnabled = true;
            if (this.callGrid.Visibility == Visibility.Visible)
            {
                this.callGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
            if (wsSend)
            {
                RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "call");
            }
        }

        /// <summary>
        /// Hide pattern shared by the panels below: collapse only if visible, return focus to the
        /// slide show when asked and no overlay remains, and send the close notice named after the
        /// panel only when wsSend is set.
        /// </summary>
        public void HidePost(bool wsSend, bool activateSlideShow)
        {
            if (this.postGrid.Visibility == Visibility.Visible)
            {
                this.postGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
            if (wsSend)
            {
                RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "post");
            }
        }

        public void HideSubjQuesReply(bool wsSend, bool activateSlideShow)
        {
            if (this.subjQuesReplyGrid.Visibility == Visibility.Visible)
            {
                this.subjQuesReplyGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
            if (wsSend)
            {
                RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "subjective");
            }
        }

        public void HideDanmu(bool wsSend, bool activateSlideShow)
        {
            if (this.danmuGrid.Visibility == Visibility.Visible)
            {
                this.danmuGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
            if (wsSend)
            {
                RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "danmu");
            }
        }

        /// <summary>
        /// Menu and list panels have no server-side state, so their hide methods send nothing.
        /// </summary>
        public void HideMenu(bool activateSlideShow)
        {
            if (this.menuGrid.Visibility == Visibility.Visible)
            {
                this.menuGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        /// <summary>
        /// Stops doubt polling even when the strip was already hidden.
        /// </summary>
        public void HideThumbnail(bool activateSlideShow)
        {
            doubtsUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (this.slidesGrid.Visibility == Visibility.Visible)
            {
                this.slidesGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        public void HideDanmuList(bool activateSlideShow)
        {
            if (this.danmuListGrid.Visibility == Visibility.Visible)
            {
                this.danmuListGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        public void HidePostList(bool activateSlideShow)
        {
            if (this.postListGrid.Visibility == Visibility.Visible)
            {
                this.postListGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        public void HidePaperList(bool activateSlideShow)
        {
            if (this.paperGrid.Visibility == Visibility.Visible)
            {
                this.paperGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        public void HideProblemGrid(bool activateSlideShow)
        {
            if (this.problemGrid.Visibility == Visibility.Visible)
            {
                problemGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        /// <summary>
        /// Shows one danmu on its own, stores it in DVM so Back can reselect it in the list, and
        /// reports "danmushown" with the caller's message ID.
        /// </summary>
        public void ShowDanmuStill(int lessonid, int danmuid, string danmu, int msgid)
        {
            (parentWin as NTWin).ShowPointerForRainPad();
            HideUIExcept(danmuGrid);
            this.danmuGrid.Visibility = Visibility.Visible;
            this.VisibleElement = this.danmuGrid;
            this.CurList = null;
            this.parentWin.Activate();
            this.DVM.Danmu = danmu;
            this.DVM.ID = danmuid;
            Globals.ThisAddIn.RainMessager.WSSend(new { op = "danmushown", lessonid = lessonid, danmuid = danmuid, msgid = msgid });
        }

        /// <summary>
        /// Opens the paper list at its root level, reloads the directory and starts the 500 ms
        /// clock for its open quizzes; an empty root shows rootEmpty and focuses the back button.
        /// </summary>
        public void ShowPaperList()
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            HideUIExcept(paperGrid);
            this.CurList = paperList;
            this.QVM.FolderLevel = 0;
            Globals.ThisAddIn.ActiveUser.PM.GetPaperQuizDirectory();
            paperList.ItemsSource = Globals.ThisAddIn.ActiveUser.PM.PathList;
            this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
            this.paperGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (this.paperList.Items.Count > 0)
            {
                this.paperList.SelectedIndex = 0;
                this.paperList.ScrollIntoView(this.paperList.Items[this.paperList.SelectedIndex]);
                this.quizListTimer.Change(0, 500);
            }
            else
            {
                this.rootEmpty.Visibility = Visibility.Visible;
                this.folderEmpty.Visibility = Visibility.Collapsed;
                this.pqBackBtn.Focus();
            }
        }

        /// <summary>
        /// Refreshes and shows the danmu list. With an id, the item with that Key is selected;
        /// without one the first item is. An id not found keeps the index that was selected before
        /// the refresh. Items are KeyValuePair&lt;int, string&gt; with the danmu ID as Key.
        /// </summary>
        public void ShowDanmuList(int id = -1)
        {
            (parentWin as NTWin).ShowPointerForRainPad();
            HideUIExcept(danmuListGrid);
            int index = 0;
            if (danmuList.Items.Count > 0)
            {
                index = danmuList.SelectedIndex > 0 ? danmuList.SelectedIndex : 0;
            }
            Globals.ThisAddIn.ActiveLesson.DM.GetDanmuList();
            danmuList.ItemsSource = Globals.ThisAddIn.ActiveLesson.DM.DanmuList;
            this.CurList = danmuList;
            this.danmuListGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (danmuList.Items.Count > 0)
            {
                if (id != -1)
                {
                    for (int i = 0; i < danmuList.Items.Count; i++)
                    {
                        if (((KeyValuePair<int, string>)danmuList.Items[i]).Key == id)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else
                {
                    index = 0;
                }
                danmuList.SelectedIndex = index;
                danmuList.ScrollIntoView(danmuList.Items[danmuList.SelectedIndex]);
            }
            else
            {
                // The empty-list label depends on whether danmu is currently on for the lesson.
                if (Globals.ThisAddIn.ActiveLesson.DanmuOn)
                {
                    noDanmuLabel.Content = LHO.GetMsgLableValue("danmutip1", true);
                }
                else
                {
                    noDanmuLabel.Content = LHO.GetMsgLableValue("danmutip2", true);
                }
                dBackBtn.Focus();
            }
        }

        /// <summary>
        /// Shows the post list, optionally reloading it, and selects the post last shown in the
        /// post viewer, adjusted for the change in list length.
        /// </summary>
        public void ShowPostList(bool refresh=true)
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            HideUIExcept(postListGrid);
            this.CurList = this.postList;
            int index = 0;
            int num = this.postFlipView.Items.Count;
            if (this.postFlipView.Items.Count > 0)
            {
                index = this.postFlipView.SelectedIndex > 0 ? this.postFlipView.SelectedIndex : 0;
            }
            this.postListGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (refresh)
            {
                Globals.ThisAddIn.ActiveLesson.PM.GetPostList();
            }
            postList.ItemsSource = Globals.ThisAddIn.ActiveLesson.PM.PostList;
            if (this.postList.Items.Count > 0)
            {
                if (num == 0)
                {
                    this.postList.SelectedIndex = 0;
                }
                else
                {
                    // Example: the viewer held 10 posts with index 4 selected and the list now has
                    // 12, so 4 + 12 - 10 selects index 6. A negative result is clamped to 0 below.
                    this.postList.SelectedIndex = index + this.postList.Items.Count - num;
                }
                this.postList.SelectedIndex = this.postList.SelectedIndex > 0 ? this.postList.SelectedIndex : 0;
                this.postList.ScrollIntoView(this.postList.Items[this.postList.SelectedIndex]);
            }
            else
            {
                this.pBackBtn.Focus();
            }
        }

        /// <summary>
        /// Applies a post's sent state from the server: if that post is open, sending is disabled
        /// once sent and the send tool, the last item, follows; the lesson's post list is updated
        /// either way.
        /// </summary>
        public void PostSend(int lessonid, int postid, bool issend)
        {
            if (this.PVM.ID == postid)
            {
                this.PVM.SendEnable = !issend;
                this.postToolItems[this.postToolItems.Count - 1].IsEnabled = this.PVM.SendEnable;
            }
            Globals.ThisAddIn.ActiveLesson.PM.PostSend(postid, issend);
        }

        /// <summary>
        /// Same as PostSend for a ShortAnswer reply, creating the question's SQM on first use.
        /// </summary>
        public void SubjQuesReplySend(int lessonid, int spid, bool issend)
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.TypeTag == "ShortAnswer")
            {
                SubjectiveQuestion sq = ProblemSlide.Problem as SubjectiveQuestion;
                if (sq.SQM == null)
                {
                    sq.SQM = new SubjQuesManager(Globals.ThisAddIn.ActiveLesson.ID, (int)sq.ProblemID);
                }
                sq.SQM.SubjReplySend(spid, issend);
                if (this.SRVM.ID == spid)
                {
                    this.SRVM.SendEnable = !issend;
                    this.subjToolItems[this.subjToolItems.Count - 1].IsEnabled = this.SRVM.SendEnable;
                }
            }
        }

        /// <summary>
        /// Opens the post viewer on the post with postid after asking the lesson's post list to
        /// update around it; an unknown ID falls back to the first post.
        /// </summary>
        public void ShowPost(int lessonid, int postid)
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            HideUIExcept(postGrid);
            this.CurList = this.postToolList;
            this.postToolList.SelectedIndex = 0;
            this.postToolList.ScrollIntoView(this.postToolList.Items[0]);

            this.postGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            Globals.ThisAddIn.ActiveLesson.PM.UpdatePostList(postid, -1);
            this.postFlipView.ItemsSource = Globals.ThisAddIn.ActiveLesson.PM.PostList;
            int index = Globals.ThisAddIn.ActiveLesson.PM.GetSelectedIndex(postid);
            this.postFlipView.SelectedIndex = index >= 0 ? index : 0;
            this.PVM.SetModel(this.postFlipView.SelectedItem as PostInfo);
            this.SetPostTools();
            this.postToolList.Focus();
        }

        /// <summary>
        /// Opens the post viewer at a list index. If the index is already selected no selection
        /// change occurs, so "postshown" is sent here; otherwise PostViewSelectionChanged sends it.
        /// </summary>
        public void ShowPost(int index)
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            HideUIExcept(postGrid);
            this.CurList = this.postToolList;
            this.postToolList.SelectedIndex = 0;
            this.postToolList.ScrollIntoView(this.postToolList.Items[0]);

            this.postGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            this.postFlipView.ItemsSource = Globals.ThisAddIn.ActiveLesson.PM.PostList;
            if (this.postFlipView.SelectedIndex == index)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "postshown", lessonid = Globals.ThisAddIn.ActiveLesson.ID, postid = Globals.ThisAddIn.ActiveLesson.PM.PostList[index].ID, msgid = RainProtocol.NewMsgID() });
            }
            this.postFlipView.SelectedIndex = index;
            this.PVM.SetModel(this.postFlipView.SelectedItem as PostInfo);
            this.SetPostTools();
            this.postToolList.Focus();
        }

        /// <summary>
        /// Rebuilds the post tools for the current post: removes any picture/text toggle, enables
        /// every tool except rotate when text is shown, inserts the opposite toggle at index 2 when
        /// the post has both, then enables sending from PVM and disables previous/next at the ends.
        /// </summary>
        private void SetPostTools()
        {
            for (int i = 0; i < pictextDic.Count; i++)
            {
                if (postToolItems.Contains(pictextDic.ElementAt(i).Value))
                {
                    postToolItems.Remove(pictextDic.ElementAt(i).Value);
                }
            }
            for (int i = 0; i < postToolItems.Count; i++)
            {
                if (!PVM.ShowPic && postToolItems[i].TKey == "toolrotate")
                {
                    postToolItems[i].IsEnabled = false;
                }
                else
                {
                    postToolItems[i].IsEnabled = true;
                }
            }
            if (PVM.HasPic && PVM.HasText)
            {
                if (PVM.ShowPic)
                {
                    // Showing the picture offers the text toggle and showing text offers the
                    // picture toggle.
                    postToolItems.Insert(2, pictextDic["toolshowtext"]);
                }
                else
                {
                    postToolItems.Insert(2, pictextDic["toolshowpic"]);
                }
            }
            this.postToolItems[this.postToolItems.Count - 1].IsEnabled = this.PVM.SendEnable;
            this.SetPostPNStatus();
        }

        /// <summary>
        /// Same as SetPostTools for a reply, with the toggle at index 0 and no previous/next tools.
        /// The toggles are the same instances used by the post list.
        /// </summary>
        private void SetSubjTools()
        {
            for (int i = 0; i < pictextDic.Count; i++)
            {
                if (subjToolItems.Contains(pictextDic.ElementAt(i).Value))
                {
                    subjToolItems.Remove(pictextDic.ElementAt(i).Value);
                }
            }
            for (int i = 0; i < subjToolItems.Count; i++)
            {
                if (!SRVM.ShowPic && subjToolItems[i].TKey == "toolrotate")
                {
                    subjToolItems[i].IsEnabled = false;
                }
                else
                {
                    subjToolItems[i].IsEnabled = true;
                }
            }
            if (SRVM.HasPic && SRVM.HasText)
            {
                if (SRVM.ShowPic)
                {
                    subjToolItems.Insert(0, pictextDic["toolshowtext"]);
                }
                else
                {
                    subjToolItems.Insert(0, pictextDic["toolshowpic"]);
                }
            }
            this.subjToolItems[this.subjToolItems.Count - 1].IsEnabled = this.SRVM.SendEnable;
        }

        /// <summary>
        /// Marks the open quiz collected, which lets PaperQuizTimer_Tick record the duration and
        /// stop, and closes the popup.
        /// </summary>
        public void QuizCollected()
        {
            this.PRVM.IsCollected = true;
            this.SCVM.StatusClear();
            sendCGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the reply viewer for reply spid from a server request: fetches it through the
        /// question's SQM, binds it to replyGrid and SRVM, rebuilds the tools and reports
        /// "sproblemshown" with the caller's message ID. Outside a ShortAnswer problem only the
        /// empty viewer is shown.
        /// </summary>
        public void ShowSubjQuesReply(int lessonid, int spid, int msgid)
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            // Hides every overlay except postGrid before the reply viewer appears.
            HideUIExcept(postGrid);
            this.CurList = this.subjToolList;
            this.subjToolList.ItemsSource = this.subjToolItems;
            this.subjToolList.SelectedIndex = 0;
            this.subjToolList.ScrollIntoView(this.subjToolList.Items[0]);

            this.subjQuesReplyGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.TypeTag == "ShortAnswer")
            {
                SubjectiveQuestion sq = ProblemSlide.Problem as SubjectiveQuestion;
                if (sq.SQM == null)
                {
                    sq.SQM = new SubjQuesManager(Globals.ThisAddIn.ActiveLesson.ID, (int)sq.ProblemID);
                }
                sq.SQM.GetReplyInfo(spid);
                this.replyGrid.DataContext = sq.SQM.ReplyItem;
                this.SRVM.SetModel(sq.SQM.ReplyItem);
                this.SetSubjTools();
                this.subjToolList.SelectedIndex = 0;
                this.subjToolList.ScrollIntoView(this.subjToolList.Items[0]);
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "sproblemshown", lessonid = lessonid, spid = spid, msgid = msgid });
            }
            this.subjToolList.Focus();
        }

        /// <summary>
        /// Opens the reply viewer for the reply selected in the reply list and reports it with a
        /// new message ID; with no selection the viewer opens without content.
        /// </summary>
        public void ShowSubjQuesReply()
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            HideUIExcept(postGrid);
            this.CurList = this.subjToolList;
            this.subjToolList.ItemsSource = this.subjToolItems;
            this.subjToolList.SelectedIndex = 0;

            this.subjQuesReplyGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.TypeTag == "ShortAnswer")
            {
                SubjectiveQuestion sq = ProblemSlide.Problem as SubjectiveQuestion;
                if (sq.SQM == null)
                {
                    sq.SQM = new SubjQuesManager(Globals.ThisAddIn.ActiveLesson.ID, (int)sq.ProblemID);
                }
                SubjQuesReplyInfo sqri = this.subjReList.SelectedItem as SubjQuesReplyInfo;
                if (sqri != null)
                {
                    this.SRVM.SetModel(sqri);
                    this.SetSubjTools();
                    this.subjToolList.SelectedIndex = 0;
                    this.replyGrid.DataContext = sqri;
                    Globals.ThisAddIn.RainMessager.WSSend(new { op = "sproblemshown", lessonid = Globals.ThisAddIn.ActiveLesson.ID, spid = sqri.ID, msgid = RainProtocol.NewMsgID() });
                }
            }
            this.subjToolList.Focus();
        }

        /// <summary>
        /// Shows the ShortAnswer reply list, refreshed from the question's SQM, and selects reply
        /// spid or the first reply. The navigate buttons are hidden first and shown again only when
        /// there are replies and the parent window has no USB device.
        /// </summary>
        public void ShowReplyList(int spid = -1)
        {
            this.CVM.NavigateBtnVisible = false;

            (parentWin as NTWin).ShowPointerForRainPad();
            HideUIExcept(postGrid);
            int index = 0;
            if (this.subjReList.Items.Count > 0)
            {
                index = this.subjReList.SelectedIndex > 0 ? this.subjReList.SelectedIndex : 0;
            }
            this.CurList = this.subjReList;

            this.subjReListGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (ProblemSlide != null && ProblemSlide.Problem != null && ProblemSlide.Problem.TypeTag == "ShortAnswer")
            {
                SubjectiveQuestion sq = ProblemSlide.Problem as SubjectiveQuestion;
                if (sq.SQM == null)
                {
                    sq.SQM = new SubjQuesManager(Globals.ThisAddIn.ActiveLesson.ID, (int)sq.ProblemID);
                }
                this.subjReList.ItemsSource = sq.SQM.ReplyList;
                sq.SQM.GetReplyList();
            }
            if (this.subjReList.Items.Count > 0)
            {
                if (spid != -1)
                {
                    for (int i = 0; i < this.subjReList.Items.Count; i++)
                    {
                        if ((this.subjReList.Items[i] as SubjQuesReplyInfo).ID == spid)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else
                {
                    index = 0;
                }
                this.subjReList.SelectedIndex = index;
                this.subjReList.ScrollIntoView(this.subjReList.Items[this.subjReList.SelectedIndex]);
                if (!(parentWin as NTWin).HasRainUSBDevice)
                {
                    this.CVM.NavigateBtnVisible = true;
                }
            }
        }

        public void HideReplyList(bool activateSlideShow)
        {
            if (this.subjReListGrid.Visibility == Visibility.Visible)
            {
                this.subjReListGrid.Visibility = Visibility.Collapsed;
                if (activateSlideShow)
                {
                    this.ResetPointerType();
                }
            }
        }

        /// <summary>
        /// Closes the current panel. With back, it navigates to the panel's parent: the menu for
        /// most, the list it came from for a single post, danmu or reply, the parent folder for a
        /// nested paper folder and the paper list for a pie chart. The confirm popup, if open, is
        /// closed alone and handled stays unchanged.
        /// </summary>
        public void HideCurUIElement(ref bool handled, bool back = false)
        {
            if (sendCGrid.Visibility == Visibility.Visible)
            {
                this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (this.VisibleElement != null)
            {
                switch ((this.VisibleElement as FrameworkElement).Name)
                {
                    case "menuGrid":
                        this.HideMenu(true);
                        handled = true;
                        break;
                    case "callGrid":
                        this.HideRollCall(true, true);
                        if (back)
                        {
                            this.ShowMenu();
                        }
                        handled = true;
                        break;
                    case "postGrid":
                        this.HidePost(true, true);
                        if (back)
                        {
                            this.ShowPostList(false);
                        }
                        handled = true;
                        break;
                    case "danmuGrid":
                        this.HideDanmu(true, true);
                        if (back)
                        {
                            this.ShowDanmuList(DVM.ID);
                        }
                        handled = true;
                        break;
                    case "slidesGrid":
                        this.HideThumbnail(true);
                        handled = true;
                        break;
                    case "danmuListGrid":
                        this.HideDanmuList(true);
                        if (back)
                        {
                            this.ShowMenu();
                        }
                        handled = true;
                        break;
                    case "postListGrid":
                        this.HidePostList(true);
                        if (back)
                        {
                            this.ShowMenu();
                        }
                        handled = true;
                        break;
                    case "paperGrid":
                        // At the root a Back leaves the paper list; inside a folder Back goes up
                        // one level while a plain close hides the whole list.
                        if (QVM.FolderLevel == 0)
                        {
                            this.HidePaperList(true);
                            if (back)
                            {
                                this.ShowMenu();
                            }
                            handled = true;
                        }
                        else
                        {
                            if (back)
                            {
                                this.BackPaperDirectory(QVM.UpperID);
                            }
                            else
                            {
                                this.HidePaperList(true);
                            }
                            handled = true;
                        }
                        break;
                    case "problemGrid":
                        this.HideProblemGrid(true);
                        if (back)
                        {
                            this.ShowMenu();
                        }
                        handled = true;
                        break;
                    case "columnChartGrid":
                        this.HideColumnChart(true, true);
                        if (back)
                        {
                            this.ShowMenu();
                        }
                        handled = true;
                        break;
                    case "pieChartGrid":
                        this.HidePieChart(true, true);
                        if (back)
                        {
                            (parentWin as NTWin).ShowPointerForRainPad();
                            HideUIExcept(paperGrid);
                            this.CurList = paperList;
                            paperGrid.Visibility = Visibility.Visible;
                            parentWin.Activate();
                        }
                        handled = true;
                        break;
                    case "subjReListGrid":
                        this.HideReplyList(true);
                        if (back)
                        {
                            this.ShowMenu();
                        }
                        handled = true;
                        break;
                    case "subjQuesReplyGrid":
                        this.HideSubjQuesReply(true, true);
                        if (back)
                        {
                            // Back from a reply returns to the list with that reply selected;
                            // replyGrid must still hold the reply.
                            SubjQuesReplyInfo sqri = this.replyGrid.DataContext as SubjQuesReplyInfo;
                            this.ShowReplyList(sqri.ID);
                        }
                        handled = true;
                        break;
                }
                // A close without navigation refreshes the pad pointer state, since focus returns
                // to the slide show.
                if (handled && !back)
                {
                    (parentWin as NTWin).DoRainUSBDeviceChanged(false);
                }
            }
        }

        /// <summary>
        /// Hides every panel without their own close notices or focus changes, then resets the
        /// pointer, activates the slide show and, with wsSend, sends one "all" notice.
        /// </summary>
        public void HideAll(bool wsSend)
        {
            this.HideRollCall(false, false);
            this.HidePost(false, false);
            this.HideDanmu(false, false);
            this.HideSubjQuesReply(false, false);
            this.HideThumbnail(false);
            this.HideColumnChart(false, false);
            this.HidePieChart(false, false);
            this.HidePostList(false);
            this.HideDanmuList(false);
            this.HidePaperList(false);
            this.HideReplyList(false);
            this.HideProblemGrid(false);
            this.HideMenu(false);
            (parentWin as NTWin).ResetSlideShowPointerType();
            if ((parentWin as NTWin).SlideShowWnd != null)
            {
                WndUtils.SlideShowWindowActivate((parentWin as NTWin).SlideShowWnd);
            }
            if (wsSend)
            {
                RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "all");
            }
        }

        /// <summary>
        /// Hands the pointer and focus back to the slide show only when no overlay remains visible.
        /// </summary>
        private void ResetPointerType()
        {
            if (this.VisibleElement == null || this.VisibleElement.Visibility != Visibility.Visible)
            {
                (parentWin as NTWin).ResetSlideShowPointerType();
                if ((parentWin as NTWin).SlideShowWnd != null)
                {
                    WndUtils.SlideShowWindowActivate((parentWin as NTWin).SlideShowWnd);
                }
            }
        }

        private void ShowStartRolling_Click(object sender, RoutedEventArgs e)
        {
            this.ShowRollCallStart(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID());
        }

        /// <summary>
        /// Reports the roll call stage for type "call": -1 hidden, 0 ready, 1 rolling, 2 paused.
        /// Any other type, or the not-ready panel, gives -1.
        /// </summary>
        public int GetStatusCode(string type)
        {
            int statuscode = -1;
            if (type == "call")
            {
                if (this.callGrid.Visibility == Visibility.Collapsed)
                {
                    statuscode = -1;
                }
                else if (this.ReadyPanel.Visibility == Visibility.Visible)
                {
                    statuscode = 0;
                }
                else if (this.RollingGrid.Visibility == Visibility.Visible)
                {
                    if (rollBtn.IsChecked == true)
                    {
                        statuscode = 1;
                    }
                    else
                    {
                        statuscode = 2;
                    }
                }
            }

            return statuscode;
        }

        /// <summary>
        /// Runs when the post viewer's selection moves: rebinds the tools, asks for more posts near
        /// either end of the list and reports the shown post.
        /// </summary>
        private void PostViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Globals.ThisAddIn.ActiveLesson.PM.PostList.Count > 0)
            {
                this.PVM.SetModel(this.postFlipView.SelectedItem as PostInfo);
                this.SetPostTools();
                int num = this.postFlipView.SelectedIndex;
                Globals.ThisAddIn.ActiveLesson.PM.UpdateSelectedItem(num);
                int selectedIndex = num;
                // Example: 10 posts with index 8 selected gives 2 positions to the end, which is
                // under 3, so the list is asked to update after the last post's ID with 0.
                int nextIndex = Globals.ThisAddIn.ActiveLesson.PM.PostList.Count - num;
                // Within 3 of the start, and only while PreviousRestNum says more posts remain
                // before it, the update is made with the first post's ID and 1.
                if (selectedIndex < 3 && Globals.ThisAddIn.ActiveLesson.PM.PreviousRestNum > 0)
                {
                    Globals.ThisAddIn.ActiveLesson.PM.UpdatePostList(Globals.ThisAddIn.ActiveLesson.PM.PostList[0].ID, 1);
                }
                if (nextIndex < 3)
                {
                    Globals.ThisAddIn.ActiveLesson.PM.UpdatePostList(Globals.ThisAddIn.ActiveLesson.PM.PostList[Globals.ThisAddIn.ActiveLesson.PM.PostList.Count - 1].ID, 0);
                }
                this.postFlipView.ItemsSource = Globals.ThisAddIn.ActiveLesson.PM.PostList;
                // Previous is disabled on the first post and Next on the last.
                if (num == 0)
                {
                    this.postFlipView.PreviousEnabled = false;
                }
                else
                {
                    this.postFlipView.PreviousEnabled = true;
                }
                if (num == Globals.ThisAddIn.ActiveLesson.PM.PostList.Count - 1)
                {
                    this.postFlipView.NextEnabled = false;
                }
                else
                {
                    this.postFlipView.NextEnabled = true;
                }
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "postshown", lessonid = Globals.ThisAddIn.ActiveLesson.ID, postid = Globals.ThisAddIn.ActiveLesson.PM.PostList[num].ID, msgid = RainProtocol.NewMsgID() });
            }
        }

        /// <summary>
        /// Removes every shot from the curtain and, if the manager exists, clears its lines.
        /// </summary>
        public void ClearDanmu()
        {
            curtain.Children.Clear();
            if (dm != null)
            {
                dm.ClearInLine();
            }
        }

        /// <summary>
        /// Shows the menu, keeps its previous selection or the first entry, and writes the unread
        /// post count, capped at 99, into the post entry.
        /// </summary>
        public void ShowMenu()
        {
            (parentWin as NTWin).ShowPointerForRainPad();

            HideUIExcept(menuGrid);
            this.CurList = this.menuList;
            this.menuGrid.Visibility = System.Windows.Visibility.Visible;
            if (this.menuList.SelectedIndex < 0)
            {
                this.menuList.SelectedIndex = 0;
            }
            this.menuList.ScrollIntoView(this.menuList.Items[this.menuList.SelectedIndex]);
            this.parentWin.Activate();
            int num = Globals.ThisAddIn.ActiveLesson.PM.GetUnreadPostNum();
            if (num > 99)
            {
                num = 99;
            }
            // Counting from the end keeps this index on the showpost entry even after
            // SwitchProbMenu inserts problem entries at the front.
            this.menuItems[this.menuItems.Count - 3].UnreadNum = num;
        }

        /// <summary>
        /// When CurList's containers have been generated, focus is moved at Input priority, after
        /// layout has produced the containers.
        /// </summary>
        void CurItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (CurList != null && VisibleElement != null && CurList.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated && CurList.SelectedIndex >= 0)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(DelayedAction));
            }
        }

        /// <summary>
        /// Sets the selected container as the focused element inside the visible overlay's focus
        /// scope, then focuses the list. The same guards are checked again because state can change
        /// between posting and running.
        /// </summary>
        private void DelayedAction()
        {
            if (CurList != null && VisibleElement != null && CurList.SelectedIndex >= 0)
            {
                ListBoxItem item = CurList.ItemContainerGenerator.ContainerFromIndex(CurList.SelectedIndex) as ListBoxItem;
                FocusManager.SetFocusedElement(this.VisibleElement, item);
                this.CurList.Focus();
            }
        }

        /// <summary>
        /// Opens the time choices for the current problem, using the longer set for ShortAnswer,
        /// with the first entry selected.
        /// </summary>
        public void ShowTimerOptions()
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null)
            {
                if (ProblemSlide.Problem.TypeTag == "ShortAnswer")
                {
                    this.timerList.ItemsSource = sProbTimers;
                }
                else
                {
                    this.timerList.ItemsSource = probTimers;
                }
                (parentWin as NTWin).ShowPointerForRainPad();
                HideUIExcept(problemGrid);
                this.CurList = this.timerList;
                this.timerList.SelectedIndex = 0;
                this.timerList.ScrollIntoView(this.timerList.Items[this.timerList.SelectedIndex]);
                problemGrid.Visibility = Visibility.Visible;
                this.parentWin.Activate();
            }
        }

        /// <summary>
        /// Opens the thumbnail strip with a fresh copy of the presentation's slides, animates it
        /// in, selects the slide now on show and starts doubt polling at once. SlideIndex is
        /// 1-based, so slide 3 selects index 2.
        /// </summary>
        public void ShowThumbnail()
        {
            slides.Clear();
            for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
            {
                slides.Add(Globals.ThisAddIn.ActivePres.Slides[i]);
            }
            slideList.ItemsSource = slides;
            this.CurList = slideList;
            slidesGrid.Visibility = Visibility.Visible;
            this.AnimateSlideIn();
            this.parentWin.Activate();
            slideList.SelectedIndex = (parentWin as NTWin).SlideShowWnd.View.Slide.SlideIndex - 1;
            doubtsUpdateTimer.Change(0, 3000);
        }

        /// <summary>
        /// Must be called before any method that uses parentWin; also subscribes to the parent's
        /// USB device change event.
        /// </summary>
        public void SetParent(Window win)
        {
            parentWin = win;
            (parentWin as NTWin).RainUSBDeviceChanged += DanmakuCurtain_RainUSBDeviceChanged;
        }

        /// <summary>
        /// Shows the notice bar while a USB device is present and re-runs SetFocus.
        /// </summary>
        private void DanmakuCurtain_RainUSBDeviceChanged(object sender, EventArgs e)
        {
            this.CVM.NoticeBarVisible = (parentWin as NTWin).HasRainUSBDevice;
            this.SetFocus();
        }

        /// <summary>
        /// Runs a menu command only when the clicked item's Viewbox is scaled above 1; a click on
        /// an item at normal scale does nothing here.
        /// </summary>
        private void menuItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            Viewbox vb = grid.Parent as Viewbox;
            if ((vb.LayoutTransform as ScaleTransform).ScaleX > 1)
            {
                this.selectedMenu = this.menuList.SelectedItem as Rain.MenuItem;
                if (this.selectedMenu != null)
                {
                    this.menuGrid.Visibility = Visibility.Collapsed;
                    this.ExeMenuCommand(this.selectedMenu);
                }
            }
        }

        /// <summary>
        /// Syncs the menu with a danmu state set elsewhere: finds the entry whose command equals
        /// flag and swaps it with the spare. If no entry has that command, nothing changes.
        /// </summary>
        public void DanmuSwitch(bool danmuOn)
        {
            string flag = "danmuoff";
            if (danmuOn)
            {
                flag = "danmuon";
            }
            for (int i = 0; i < menuItems.Count; i++)
            {
                if (menuItems[i].Command == flag)
                {
                    DanmuSwitch(menuItems[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Swaps keys and command between a menu entry and the spare danmuSwitch item through
        /// SetSwitch, so the same entry toggles between on and off.
        /// </summary>
        private void DanmuSwitch(MenuItem item)
        {
            string tKey = item.TKey;
            string pKey = item.PKey;
            string command = item.Command;
            item.SetSwitch(this.danmuSwitch.TKey, this.danmuSwitch.PKey, this.danmuSwitch.Command, null);
            this.danmuSwitch.SetSwitch(tKey, pKey, command, null);
        }

        /// <summary>
        /// Swaps TKey and PKey between two tool items.
        /// </summary>
        private void ToolItemSwitch(ToolItem itemA, ToolItem itemB)
        {
            string tKey = itemA.TKey;
            string pKey = itemA.PKey;
            itemA.TKey = itemB.TKey;
            itemA.PKey = itemB.PKey;
            itemB.TKey = tKey;
            itemB.PKey = pKey;
        }

        /// <summary>
        /// Runs a menu entry's command. Unknown commands do nothing; an error while ending the
        /// slide show is swallowed.
        /// </summary>
        private void ExeMenuCommand(MenuItem item)
        {
            string cmd = item.Command;
            switch (cmd)
            {
                case "sendproblem":
                    this.ShowTimerOptions();
                    break;
                case "showprobresult":
                    if (ProblemSlide != null && ProblemSlide.Problem != null)
                    {
                        // Countable answers go to the column chart, others to the reply list with
                        // its first reply selected.
                        if (ProblemSlide.Problem.HasCountableAnswers == true)
                        {
                            this.ShowColumnChart((int)ProblemSlide.Problem.ProblemID);
                        }
                        else
                        {
                            this.ShowReplyList();
                            if (subjReList.Items.Count > 0)
                            {
                                subjReList.SelectedIndex = 0;
                                subjReList.ScrollIntoView(subjReList.Items[0]);
                            }
                        }
                    }
                    break;
                case "limitprolong":
                    this.ShowTimerOptions();
                    break;
                case "endproblem":
                    if (ProblemSlide != null && ProblemSlide.Problem != null)
                    {
                        this.EndProblemNow((int)ProblemSlide.Problem.ProblemID);
                    }
                    break;
                case "showqrcode":
                    Globals.ThisAddIn.ShowQRCode(99);
                    break;
                case "showpaper":
                    this.ShowPaperList();
                    break;
                case "danmuon":
                    Globals.ThisAddIn.TurnOnDanmu(true, true);
                    // Swaps the entry after the lesson's danmu state changes, so the menu offers
                    // the opposite command next time.
                    this.DanmuSwitch(item);
                    break;
                case "danmuoff":
                    Globals.ThisAddIn.TurnOnDanmu(false, true);
                    this.DanmuSwitch(item);
                    break;
                case "showdanmu":
                    this.ShowDanmuList();
                    if (this.danmuList.Items.Count > 0)
                    {
                        this.danmuList.SelectedIndex = 0;
                        this.danmuList.ScrollIntoView(this.danmuList.Items[0]);
                    }
                    break;
                case "showpost":
                    this.ShowPostList();
                    if (postList.Items.Count > 0)
                    {
                        postList.SelectedIndex = 0;
                        postList.ScrollIntoView(postList.Items[0]);
                    }
                    break;
                case "showthumb":
                    // The menu is hidden without returning focus, since the thumbnail strip opens
                    // next.
                    this.HideMenu(false);
                    this.ShowThumbnail();
                    break;
                case "rollingcall":
                    this.ShowRollCallReady(Globals.ThisAddIn.Participations.Count);
                    break;
                case "endshow":
                    try
                    {
                        Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Exit();
                    }
                    catch
                    {
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Close button handler: resets the pointer, refreshes the pad state and collapses the
        /// element that holds the button's Viewbox, reached through Button, StackPanel and Viewbox
        /// parents, then activates the slide show window.
        /// </summary>
        private void HideParent(object sender, RoutedEventArgs e)
        {
            (parentWin as NTWin).ResetSlideShowPointerType();
            (parentWin as NTWin).DoRainUSBDeviceChanged(false);
            (((sender as Button).Parent as StackPanel).Parent as Viewbox).Parent.SetValue(UIElement.VisibilityProperty, Visibility.Collapsed);
            if ((parentWin as NTWin).SlideShowWnd != null)
            {
                WndUtils.SlideShowWindowActivate((parentWin as NTWin).SlideShowWnd);
            }
        }

        /// <summary>
        /// Opens the selected danmu only when the clicked Grid's Tag is true.
        /// </summary>
        private void DanmuItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var bl = (bool?)(sender as Grid).Tag;
            if (bl == true)
            {
                if (this.danmuList.SelectedItem != null)
                {
                    this.DanmuItemClick();
                }
            }
        }

        /// <summary>
        /// Hides the list and shows the selected danmu on its own with a new message ID.
        /// </summary>
        private void DanmuItemClick()
        {
            var kvp = (KeyValuePair<int, string>)this.danmuList.SelectedItem;
            this.danmuListGrid.Visibility = Visibility.Collapsed;
            this.ShowDanmuStill(Globals.ThisAddIn.ActiveLesson.ID, kvp.Key, kvp.Value, RainProtocol.NewMsgID());
        }

        private void HideParentWithAnimation(object sender, RoutedEventArgs e)
        {
            this.AnimateSlideOut();
        }

        /// <summary>
        /// Grows the thumbnail strip horizontally from 0 to 1 over 0.2 s. FillBehavior.Stop returns
        /// ScaleX to its base value when done, and completion scrolls the selected slide into view.
        /// </summary>
        public void AnimateSlideIn()
        {
            CubicEase ease = new CubicEase();
            ease.EasingMode = EasingMode.EaseOut;
            DoubleAnimation widthAnimation = new DoubleAnimation()
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop,
                EasingFunction = ease
            };
            widthAnimation.Completed += (s, a) =>
            {
                this.slideList.ScrollIntoView(this.slideList.Items[this.slideList.SelectedIndex]);
            };
            this.slideScaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, widthAnimation);
        }

        /// <summary>
        /// Shrinks the strip from 1 to 0 over 0.2 s, then on completion resets the pointer, hides
        /// the strip, stops doubt polling and activates the slide show window.
        /// </summary>
        public void AnimateSlideOut()
        {
            CubicEase ease = new CubicEase();
            ease.EasingMode = EasingMode.EaseOut;
            DoubleAnimation widthAnimation = new DoubleAnimation()
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop,
                EasingFunction = ease
            };
            widthAnimation.Completed += (s, a) =>
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    (parentWin as NTWin).ResetSlideShowPointerType();
                    (parentWin as NTWin).DoRainUSBDeviceChanged(false);
                    this.HideThumbnail(true);
                    doubtsUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    if ((parentWin as NTWin).SlideShowWnd != null)
                    {
                        WndUtils.SlideShowWindowActivate((parentWin as NTWin).SlideShowWnd);
                    }
                }));
            };
            this.slideScaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, widthAnimation);
        }

        /// <summary>
        /// Visibility handler for the overlay grids; e.NewValue is the new visibility as a bool. A
        /// grid that appears becomes VisibleElement; one that hides clears it, stops each poller
        /// whose panel is not visible, stops the countdown when no problem slide exists and returns
        /// focus to the slide show if nothing else is open.
        /// </summary>
        private void GridVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                this.VisibleElement = sender as UIElement;
                (parentWin as NTWin).ShowPointerForRainPad();
            }
            else
            {
                this.VisibleElement = null;
                if (columnChartGrid.Visibility != Visibility.Visible)
                {
                    this.colChartUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                if (slidesGrid.Visibility != Visibility.Visible)
                {
                    this.doubtsUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                if (pieChartGrid.Visibility != Visibility.Visible)
                {
                    this.pieChartUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    this.paperQuizTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                if (this.paperGrid.Visibility != Visibility.Visible)
                {
                    this.quizListTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                if (ProblemSlide == null || ProblemSlide.Problem == null)
                {
                    this.countTimerStarted = false;
                    this.synCountDownTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                this.ResetPointerType();
            }
            // Runs on both paths, so the paper quiz clock restarts whenever any overlay changes
            // visibility while the paper list is shown.
            if (this.paperGrid.Visibility == Visibility.Visible)
            {
                this.quizListTimer.Change(0, 500);
            }
        }

        /// <summary>
        /// Adds the problem entries that match the send state when the problem controls appear and
        /// removes them all when they hide; ItemsSource is reassigned afterwards.
        /// </summary>
        private void ProblemCanvas_VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (ProblemSlide != null && ProblemSlide.Problem != null)
                {
                    SwitchProbMenu(ProblemSlide.Problem.IsSend);
                    menuList.SelectedIndex = 0;
                }
            }
            else
            {
                for (int i = 0; i < problemMenus.Count; i++)
                {
                    if (menuItems.Contains(problemMenus[i]))
                    {
                        menuItems.Remove(problemMenus[i]);
                    }
                }
            }
            menuList.ItemsSource = menuItems;
        }

        private void SendProblem_Checked(object sender, RoutedEventArgs e)
        {
            SwitchProbMenu(true);
            menuList.ItemsSource = menuItems;
        }

        private void SendProblem_Unchecked(object sender, RoutedEventArgs e)
        {
            SwitchProbMenu(false);
            menuList.ItemsSource = menuItems;
        }

        private void ClearProbMenu()
        {
            for (int i = 0; i < problemMenus.Count; i++)
            {
                if (menuItems.Contains(problemMenus[i]))
                {
                    menuItems.Remove(problemMenus[i]);
                }
            }
        }

        /// <summary>
        /// Rebuilds the problem entries at the front of the menu. Before sending only "sendproblem"
        /// appears; after sending, "answerdetail" always, "prolongtime" while a limit exists and
        /// "endproblem" until the problem ends. Example: a sent, running problem with a limit gets
        /// answerdetail, prolongtime and endproblem at indices 0 to 2.
        /// </summary>
        private void SwitchProbMenu(bool probSended)
        {
            ClearProbMenu();
            sendProblemMenu.Clear();
            if (probSended)
            {
                for (int i = 1; i < problemMenus.Count; i++)
                {
                    switch (i)
                    {
                        case 1:
                            sendProblemMenu.Add(problemMenus[i]);
                            break;
                        case 2:
                            if (this.CDVM.HasLimit)
                            {
                                sendProblemMenu.Add(problemMenus[i]);
                            }
                            break;
                        case 3:
                            if (!this.CDVM.Ended)
                            {
                                sendProblemMenu.Add(problemMenus[i]);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                sendProblemMenu.Add(problemMenus[0]);
            }
            for (int i = 0; i < sendProblemMenu.Count; i++)
            {
                if (!this.menuItems.Contains(sendProblemMenu[i]))
                {
                    this.menuItems.Insert(i, sendProblemMenu[i]);
                }
            }
        }

        /// <summary>
        /// Back buttons close the current panel and navigate to its parent.
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            bool handled = false;
            this.HideCurUIElement(ref handled, true);
        }

        /// <summary>
        /// Opens the selected folder only when the clicked Grid's Tag is true.
        /// </summary>
        private void PaperFolder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var bl = (bool?)(sender as Grid).Tag;
            if (bl == true)
            {
                if (this.paperList.SelectedItem != null)
                {
                    this.PaperFolderClick();
                }
            }
        }

        /// <summary>
        /// Enters the selected folder: loads it, remembers its ID in UpperID for
        /// BackPaperDirectory, raises FolderLevel and starts the quiz clock; an empty folder shows
        /// folderEmpty and focuses the back-to-parent button.
        /// </summary>
        private void PaperFolderClick()
        {
            var pqi = this.paperList.SelectedItem as Rain.PaperQuizInfo;
            Globals.ThisAddIn.ActiveUser.PM.UpdatePaperQuizDirectory(pqi.Direct_id);
            this.QVM.UpperID = pqi.Direct_id;
            this.QVM.FolderLevel++;
            paperList.ItemsSource = Globals.ThisAddIn.ActiveUser.PM.PaperQuizList;
            this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
            this.paperGrid.Visibility = Visibility.Visible;
            this.parentWin.Activate();
            if (this.paperList.Items.Count > 0)
            {
                this.paperList.SelectedIndex = 0;
                this.paperList.ScrollIntoView(this.paperList.Items[this.paperList.SelectedIndex]);
                this.quizListTimer.Change(0, 500);
            }
            else
            {
                this.rootEmpty.Visibility = Visibility.Collapsed;
                this.folderEmpty.Visibility = Visibility.Visible;
                this.pqBackListBtn.Focus();
            }
        }

        private void PaperItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var bl = (bool?)(sender as Grid).Tag;
            if (bl == true)
            {
                if (this.paperList.SelectedItem != null)
                {
                    this.PaperItemClick();
                }
            }
        }

        /// <summary>
        /// A paper asks for confirmation, with SendPaper as the confirm action; any other entry
        /// opens its quiz result pie chart.
        /// </summary>
        private void PaperItemClick()
        {
            var pqi = this.paperList.SelectedItem as PaperQuizInfo;
            if (pqi.IsPaper)
            {
                SCVM.StatusClear();
                SCVM.ConfirmText = LHO.GetMsgLableValue("sendconfirm", true) + "「" + pqi.Title + "」?";
                SCVM.ConfirmVisible = true;
                SendMethod = SendPaper;
                ShowConfirm();
                sendCancelBtn.Focus();
            }
            else
            {
                PieChartInfo = pqi;
                ShowPieChart(pqi.Quiz_id);
            }
        }

        /// <summary>
        /// Goes up one level to the root list and selects the entry matching id, whether it is a
        /// folder, a paper or a quiz; without a match the first entry is selected.
        /// </summary>
        private void BackPaperDirectory(int id)
        {
            this.QVM.FolderLevel--;
            paperList.ItemsSource = Globals.ThisAddIn.ActiveUser.PM.PathList;
            int index = 0;
            for (int i = 0; i < Globals.ThisAddIn.ActiveUser.PM.PathList.Count; i++)
            {
                if ((Globals.ThisAddIn.ActiveUser.PM.PathList[i].IsFolder && Globals.ThisAddIn.ActiveUser.PM.PathList[i].Direct_id == id)
                    || (Globals.ThisAddIn.ActiveUser.PM.PathList[i].IsPaper && Globals.ThisAddIn.ActiveUser.PM.PathList[i].Paper_id == id)
                    || (!Globals.ThisAddIn.ActiveUser.PM.PathList[i].IsPaper && Globals.ThisAddIn.ActiveUser.PM.PathList[i].Quiz_id == id))
                {
                    index = i;
                    break;
                }
            }
            paperList.SelectedIndex = index;
            this.parentWin.Activate();
            this.quizListTimer.Change(0, 500);
        }

        private void BackPaperList_Click(object sender, RoutedEventArgs e)
        {
            this.BackPaperDirectory(this.QVM.UpperID);
        }

        /// <summary>
        /// Runs whichever action was set by the code that opened the confirm popup.
        /// </summary>
        private void SendConfirm_Click(object sender, RoutedEventArgs e)
        {
            SendMethod();
        }

        private void SendCancel_Click(object sender, RoutedEventArgs e)
        {
            this.sendCGrid.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Sends the selected paper. Success shows the sending state and restarts the quiz clock;
        /// failure shows the failed state and closes the popup about 2 seconds later through
        /// popupTimer.
        /// </summary>
        private void SendPaper()
        {
            var pqi = this.paperList.SelectedItem as PaperQuizInfo;
            if (pqi.IsPaper)
            {
                if (Globals.ThisAddIn.ActiveUser.PM.SendQuiz(ref pqi))
                {
                    SCVM.StatusClear();
                    SCVM.SendingVisible = true;
                    ShowConfirm();
                    quizListTimer.Change(0, 500);
                }
                else
                {
                    SCVM.StatusClear();
                    SCVM.FailedVisible = true;
                    ShowConfirm();
                    popupTimer.Start();
                }
            }
        }

        /// <summary>
        /// Switches an open popup to success and closes it about 2 seconds later; a closed popup
        /// stays closed.
        /// </summary>
        public void QuizSended()
        {
            if (sendCGrid.Visibility == Visibility.Visible)
            {
                SCVM.StatusClear();
                SCVM.SuccessVisible = true;
                ShowConfirm();
                popupTimer.Start();
            }
        }

        /// <summary>
        /// Runs the selected time choice only when the clicked option's Viewbox is scaled above 1.
        /// </summary>
        private void TimerOption_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            Viewbox vb = grid.Parent as Viewbox;
            if ((vb.LayoutTransform as ScaleTransform).ScaleX > 1)
            {
                this.TimerOptionClick();
            }
        }

        /// <summary>
        /// Turns the selected choice into a limit for SendLimit: seconds as given (30), minutes
        /// times IVAL (5 becomes 300), and -1 for the no-limit entry. The heading entry is not
        /// Sendable, so it sends nothing and the choice panel stays open.
        /// </summary>
        private void TimerOptionClick()
        {
            ProblemTimerItem pti = this.timerList.SelectedItem as ProblemTimerItem;
            switch (pti.NumScale)
            {
                case TimeScale.SECOND:
                    this.CDVM.HasLimit = true;
                    this.SendLimit(Convert.ToInt32(pti.Num));
                    break;
                case TimeScale.MINUTE:
                    this.CDVM.HasLimit = true;
                    this.SendLimit(Convert.ToInt32(pti.Num) * IVAL);
                    break;
                default:
                    if (pti.Sendable)
                    {
                        this.CDVM.HasLimit = false;
                        this.SendLimit(-1);
                    }
                    break;
            }
            if (pti.Sendable)
            {
                problemGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Jumps to a thumbnail only when its Grid is scaled above 1.
        /// </summary>
        private void Thumbnail_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            ScaleTransform st = grid.LayoutTransform as ScaleTransform;
            if (st.ScaleX > 1)
            {
                ThumbnailClick();
            }
        }

        /// <summary>
        /// Goes to the selected slide if it differs from the one showing, then closes the strip. If
        /// reading the current slide fails, oldIndex stays 0 and the jump always happens. Returns
        /// false without action when there is no slide show window.
        /// </summary>
        private bool ThumbnailClick()
        {
            if ((parentWin as NTWin).SlideShowWnd != null)
            {
                int oldIndex = 0;
                try
                {
                    oldIndex = (parentWin as NTWin).SlideShowWnd.View.Slide.SlideIndex;
                }
                catch
                {
                }
                Rain.Lesson.Slide slide = slideList.SelectedItem as Rain.Lesson.Slide;
                if (slide.SlideIndex != oldIndex)
                {
                    (parentWin as NTWin).SlideShowWnd.View.GotoSlide(slide.SlideIndex, MsoTriState.msoTrue);
                }
                this.HideThumbnail(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens a post only when its Viewbox is scaled above 1.
        /// </summary>
        private void PostItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ScaleTransform st = (sender as Viewbox).LayoutTransform as ScaleTransform;
            if (st.ScaleX > 1)
            {
                this.PostItemClick();
            }
        }

        /// <summary>
        /// Hides the list and opens the selected post in the viewer.
        /// </summary>
        private void PostItemClick()
        {
            postListGrid.Visibility = Visibility.Collapsed;
            ShowPost(postList.SelectedIndex);
        }

        /// <summary>
        /// Opens a reply only when its Viewbox is scaled above 1.
        /// </summary>
        private void RepoItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ScaleTransform st = (sender as Viewbox).LayoutTransform as ScaleTransform;
            if (st.ScaleX > 1)
            {
                this.ShowSubjQuesReply();
            }
        }

        /// <summary>
        /// Asks for confirmation before collecting the quiz, with CollectPaper as the confirm
        /// action.
        /// </summary>
        private void CollectPaper_Click(object sender, RoutedEventArgs e)
        {
            SCVM.StatusClear();
            SCVM.ConfirmText = LHO.GetMsgLableValue("confirmcollect", true);
            SCVM.ConfirmTip = LHO.GetMsgLableValue("confirmcollecttip", true);
            SCVM.ConfirmVisible = true;
            SendMethod = CollectPaper;
            ShowConfirm();
            sendCancelBtn.Focus();
        }

        /// <summary>
        /// Finishes the open quiz with a blocking POST when a quiz ID is set. On success the popup
        /// closes and the collect button is disabled; on failure the popup stays open.
        /// </summary>
        private void CollectPaper()
        {
            if (Globals.ThisAddIn.ActiveLesson.PCRM.QuizID > 0)
            {
                RainUser ru = Globals.ThisAddIn.ActiveUser;
                CallRet postRet = Utils.PostJSON("/api/quiz/quiz_finish_pc",
                     new
                     {
                         teacher_id = ru.UserID,
                         teacher_auth = ru.Auth,
                         version = "1.2",
                         language = ResourcesManager.CurrentUsedCultureName,
                         quiz_id = Globals.ThisAddIn.ActiveLesson.PCRM.QuizID
                     });
                if (postRet.OK)
                {
                    SCVM.StatusClear();
                    sendCGrid.Visibility = Visibility.Collapsed;
                    collectBtn.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Shows the navigate buttons while the reply list has items.
        /// </summary>
        private void SubjReplyList_OnMouseMove(object sender, MouseEventArgs e)
        {
            this.CVM.NavigateBtnVisible = this.subjReList.Items.Count > 0;
        }

        /// <summary>
        /// Steps the selection back by one and scrolls to it; at the first item it does nothing,
        /// and with no selection it scrolls to the first item. CurList is used as a ListBox.
        /// </summary>
        private void Previous_Click(object sender, RoutedEventArgs e)
        {
            if (CurList != null && CurList.SelectedIndex == 0)
            {
                return;
            }
            if (this.CurList != null && CurList.SelectedIndex > 0)
            {
                this.CurList.SelectedIndex--;
                ListBox lb = CurList as ListBox;
                lb.ScrollIntoView(lb.Items[lb.SelectedIndex]);
            }
            else
            {
                if (CurList != null)
                {
                    ListBox lb = CurList as ListBox;
                    lb.ScrollIntoView(lb.Items[0]);
                }
            }
        }

        /// <summary>
        /// Steps the selection forward by one and scrolls to it; at the last item it does nothing,
        /// and with no selection it scrolls to the last item.
        /// </summary>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            if (CurList != null && CurList.SelectedIndex == CurList.Items.Count - 1)
            {
                return;
            }
            if (this.CurList != null && CurList.SelectedIndex < CurList.Items.Count - 1 && CurList.SelectedIndex >= 0)
            {
                this.CurList.SelectedIndex++;
                ListBox lb = CurList as ListBox;
                lb.ScrollIntoView(lb.Items[lb.SelectedIndex]);
            }
            else
            {
                if (CurList != null)
                {
                    ListBox lb = CurList as ListBox;
                    lb.ScrollIntoView(lb.Items[lb.Items.Count - 1]);
                }
            }
        }

        /// <summary>
        /// Only disables previous at the first post and next at the last; enabling is left to
        /// callers, which enable the opposite tool before calling.
        /// </summary>
        private void SetPostPNStatus()
        {
            if (postFlipView.SelectedIndex == 0)
            {
                this.postToolDics["toolprevious"].IsEnabled = false;
            }
            if (postFlipView.SelectedIndex == (postFlipView.Items.Count - 1))
            {
                this.postToolDics["toolnext"].IsEnabled = false;
            }
        }

        private void PreviousPost_Click(object sender, RoutedEventArgs e)
        {
            if (this.postFlipView.Items.Count > 0 && postFlipView.SelectedIndex > 0)
            {
                this.postFlipView.SelectedIndex--;
            }
            this.postToolDics["toolnext"].IsEnabled = true;
            this.SetPostPNStatus();
        }

        private void NextPost_Click(object sender, RoutedEventArgs e)
        {
            if (this.postFlipView.Items.Count > 0 && postFlipView.SelectedIndex < (postFlipView.Items.Count - 1))
            {
                this.postFlipView.SelectedIndex++;
            }
            this.postToolDics["toolprevious"].IsEnabled = true;
            this.SetPostPNStatus();
        }

        private void ShowPostPic_Click(object sender, RoutedEventArgs e)
        {
            this.ShowPostPic(true);
        }

        private void ShowPostText_Click(object sender, RoutedEventArgs e)
        {
            this.ShowPostPic(false);
        }

        /// <summary>
        /// Switches the post between picture and text, clears its zoom state, rebuilds the tools
        /// and selects index 2, where the new toggle sits.
        /// </summary>
        private void ShowPostPic(bool showpic)
        {
            this.ClearPostStatus();
            this.PVM.ShowPic = showpic;
            this.SetPostTools();
            this.postToolList.SelectedIndex = 2;
        }

        private void ClearPostStatus()
        {
            this.PVM.ClearStatus();
        }

        /// <summary>
        /// Updates the zoom tools after a zoom change: DoubleScale.Compare sets ReachMax and
        /// ReachMin for the new scale, which disable enlarge or narrow, and the pan offset is
        /// reset.
        /// </summary>
        private void SetPostZoomStatus()
        {
            DoubleScale.Compare(this.PVM.ZoomScale);
            this.PVM.MaxScaleEnable = !DoubleScale.ReachMax;
            this.PVM.MinScaleEnable = !DoubleScale.ReachMin;
            this.postToolDics["toolenlarge"].IsEnabled = this.PVM.MaxScaleEnable;
            this.postToolDics["toolnarrow"].IsEnabled = this.PVM.MinScaleEnable;
            this.PVM.TranslateX = 0;
            this.PVM.TranslateY = 0;
        }

        private void PostEnlarge_Click(object sender, RoutedEventArgs e)
        {
            this.PVM.ZoomScale = DoubleScale.GetNext(this.PVM.ZoomScale);
            SetPostZoomStatus();
        }

        private void PostNarrow_Click(object sender, RoutedEventArgs e)
        {
            this.PVM.ZoomScale = DoubleScale.GetPrevious(this.PVM.ZoomScale);
            SetPostZoomStatus();
        }

        /// <summary>
        /// Rotates by DoubleAngle's next step and resets the pan offset.
        /// </summary>
        private void RotatePostPic_Click(object sender, RoutedEventArgs e)
        {
            this.PVM.RotateAngle = DoubleAngle.GetNext(this.PVM.RotateAngle);
            this.PVM.TranslateX = 0;
            this.PVM.TranslateY = 0;
        }

        /// <summary>
        /// Asks for confirmation before sending the post to all, with SendPost as the confirm
        /// action; does nothing while sending is disabled.
        /// </summary>
        private void SendPost_Click(object sender, RoutedEventArgs e)
        {
            if (this.PVM.SendEnable)
            {
                SCVM.StatusClear();
                SCVM.ConfirmText = LHO.GetMsgLableValue("sendpostconfirm", true);
                SCVM.ConfirmVisible = true;
                SendMethod = SendPost;
                ShowConfirm();
                sendCancelBtn.Focus();
            }
        }

        /// <summary>
        /// Disables sending before the message goes out, saves PVM in ptVM for BtnEnableTimer_Tick,
        /// sends "sendpost" and marks the post sent.
        /// </summary>
        private void SendPost()
        {
            this.postToolDics["toolsendtoall"].IsEnabled = false;
            sendCGrid.Visibility = Visibility.Collapsed;
            this.ptVM = this.PVM;
            this.PVM.SendEnable = false;
            PostInfo pi = this.postFlipView.SelectedItem as PostInfo;
            if (pi != null)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "sendpost", lessonid = Globals.ThisAddIn.ActiveLesson.ID, postid = pi.ID });
                pi.IsSend = true;
            }
        }

        private void ShowTimerOptions_Click(object sender, RoutedEventArgs e)
        {
            this.ShowTimerOptions();
        }

        private void EndProblem_Click(object sender, RoutedEventArgs e)
        {
            if (ProblemSlide != null && ProblemSlide.Problem != null)
            {
                this.EndProblemNow((int)ProblemSlide.Problem.ProblemID);
            }
        }

        private void ShowReplyPic_Click(object sender, RoutedEventArgs e)
        {
            this.ShowReplyPic(true);
        }

        private void ShowReplyText_Click(object sender, RoutedEventArgs e)
        {
            this.ShowReplyPic(false);
        }


        private void ClearReplyStatus()
        {
            this.SRVM.ClearStatus();
        }

        /// <summary>
        /// Switches the reply between picture and text, clears its zoom state, rebuilds the tools
        /// and selects index 0, where the new toggle sits.
        /// </summary>
        private void ShowReplyPic(bool showpic)
        {
            this.ClearReplyStatus();
            this.SRVM.ShowPic = showpic;
            this.SetSubjTools();
            this.subjToolList.SelectedIndex = 0;
        }
        /// <summary>
        /// Same as SetPostZoomStatus for the reply viewer.
        /// </summary>
        private void SetReplyZoomStatus()
        {
            DoubleScale.Compare(this.SRVM.ZoomScale);
            this.SRVM.MaxScaleEnable = !DoubleScale.ReachMax;
            this.SRVM.MinScaleEnable = !DoubleScale.ReachMin;
            this.subjToolDics["toolenlarge"].IsEnabled = this.SRVM.MaxScaleEnable;
            this.subjToolDics["toolnarrow"].IsEnabled = this.SRVM.MinScaleEnable;
            this.SRVM.TranslateX = 0;
            this.SRVM.TranslateY = 0;
        }

        private void ReplyEnlarge_Click(object sender, RoutedEventArgs e)
        {
            this.SRVM.ZoomScale = DoubleScale.GetNext(this.SRVM.ZoomScale);
            SetReplyZoomStatus();
        }

        private void ReplyNarrow_Click(object sender, RoutedEventArgs e)
        {
            this.SRVM.ZoomScale = DoubleScale.GetPrevious(this.SRVM.ZoomScale);
            SetReplyZoomStatus();
        }

        private void RotateReplyPic_Click(object sender, RoutedEventArgs e)
        {
            this.SRVM.RotateAngle = DoubleAngle.GetNext(this.SRVM.RotateAngle);
            this.SRVM.TranslateX = 0;
            this.SRVM.TranslateY = 0;
        }

        /// <summary>
        /// Asks for confirmation before sending the reply to all, with SendSubjReply as the confirm
        /// action.
        /// </summary>
        private void SendSubjReply_Click(object sender, RoutedEventArgs e)
        {
            if (this.SRVM.SendEnable)
            {
                SCVM.StatusClear();
                SCVM.ConfirmText = LHO.GetMsgLableValue("sendsubjreplyconfirm", true);
                SCVM.ConfirmVisible = true;
                SendMethod = SendSubjReply;
                ShowConfirm();
                sendCancelBtn.Focus();
            }
        }

        /// <summary>
        /// Disables sending, saves SRVM in ptVM, sends "sendsproblem" for the reply in replyGrid
        /// and marks it sent.
        /// </summary>
        private void SendSubjReply()
        {
            this.subjToolDics["toolsendtoall"].IsEnabled = false;
            this.sendCGrid.Visibility = Visibility.Collapsed;
            this.ptVM = this.SRVM;
            this.SRVM.SendEnable = false;
            SubjQuesReplyInfo sqri = this.replyGrid.DataContext as SubjQuesReplyInfo;
            if (sqri != null)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new { op = "sendsproblem", lessonid = Globals.ThisAddIn.ActiveLesson.ID, spid = sqri.ID });
                sqri.IsSend = true;
            }
        }

        /// <summary>
        /// Starts a picture drag at the pointer position relative to the image's parent Grid.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                Image img = sender as Image;
                Grid gd = img.Parent as Grid;
                startPoint = e.GetPosition(gd);
            }
        }

        /// <summary>
        /// Pans the picture while the left button is held. The step is divided by ZoomScale because
        /// the offset is applied before scaling, and each axis moves only while its scaled offset
        /// plus the step stays within plus or minus the half-difference between grid and image,
        /// widened by 100.
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && startPoint != null)
            {
                Image img = sender as Image;
                Grid gd = img.Parent as Grid;
                curPoint = e.GetPosition(gd);
                ptVM = gd.Tag as PicTextVM;
                double extendWidth = 100;
                double distX = (curPoint.Value.X - startPoint.Value.X) / ptVM.ZoomScale;
                double distY = (curPoint.Value.Y - startPoint.Value.Y) / ptVM.ZoomScale;
                // Quarter-turn index: 0°, 90°, 180° and 270° select cases 0 to 3, and 450° again
                // gives 1. Turned images map screen axes onto the swapped or negated offset axes.
                switch (((int)ptVM.RotateAngle / 90) % 4)
                {
                    case 0:
                        var curX1 = ptVM.TranslateX * ptVM.ZoomScale + (curPoint.Value.X - startPoint.Value.X);
                        var curY1 = ptVM.TranslateY * ptVM.ZoomScale + (curPoint.Value.Y - startPoint.Value.Y);
                        // Example: grid 800 wide, image 400 at zoom 1 gives bounds -100 to 100;
                        // image 1200 at zoom 1 gives -300 to 300.
                        var minX1 = -Math.Abs((-gd.ActualWidth + img.ActualWidth * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxX1 = Math.Abs((gd.ActualWidth - img.ActualWidth * ptVM.ZoomScale) / 2 - extendWidth);
                        var minY1 = -Math.Abs((-gd.ActualHeight + img.ActualHeight * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxY1 = Math.Abs((gd.ActualHeight - img.ActualHeight * ptVM.ZoomScale) / 2 - extendWidth);
                        if (curX1 >= minX1 && curX1 <= maxX1)
                        {
                            ptVM.TranslateX += distX;
                        }
                        if (curY1 >= minY1 && curY1 <= maxY1)
                        {
                            ptVM.TranslateY += distY;
                        }
                        break;
                    case 1:
                        var curX2 = -ptVM.TranslateY * ptVM.ZoomScale + (curPoint.Value.X - startPoint.Value.X);
                        var curY2 = ptVM.TranslateX * ptVM.ZoomScale + (curPoint.Value.Y - startPoint.Value.Y);
                        // At 90° and 270° the image's height spans the screen's width, so width
                        // and height swap in the bounds.
                        var minX2 = -Math.Abs((-gd.ActualWidth + img.ActualHeight * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxX2 = Math.Abs((gd.ActualWidth - img.ActualHeight * ptVM.ZoomScale) / 2 - extendWidth);
                        var minY2 = -Math.Abs((-gd.ActualHeight + img.ActualWidth * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxY2 = Math.Abs((gd.ActualHeight - img.ActualWidth * ptVM.ZoomScale) / 2 - extendWidth);
                        if (curX2 >= minX2 && curX2 <= maxX2)
                        {
                            ptVM.TranslateY += -distX;
                        }
                        if (curY2 >= minY2 && curY2 <= maxY2)
                        {
                            ptVM.TranslateX += distY;
                        }
                        break;
                    case 2:
                        var curX3 = -ptVM.TranslateX * ptVM.ZoomScale + (curPoint.Value.X - startPoint.Value.X);
                        var curY3 = -ptVM.TranslateY * ptVM.ZoomScale + (curPoint.Value.Y - startPoint.Value.Y);
                        var minX3 = -Math.Abs((-gd.ActualWidth + img.ActualWidth * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxX3 = Math.Abs((gd.ActualWidth - img.ActualWidth * ptVM.ZoomScale) / 2 - extendWidth);
                        var minY3 = -Math.Abs((-gd.ActualHeight + img.ActualHeight * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxY3 = Math.Abs((gd.ActualHeight - img.ActualHeight * ptVM.ZoomScale) / 2 - extendWidth);
                        if (curX3 >= minX3 && curX3 <= maxX3)
                        {
                            ptVM.TranslateX += -distX;
                        }
                        if (curY3 >= minY3 && curY3 <= maxY3)
                        {
                            ptVM.TranslateY += -distY;
                        }
                        break;
                    case 3:
                        var curX4 = ptVM.TranslateY * ptVM.ZoomScale + (curPoint.Value.X - startPoint.Value.X);
                        var curY4 = -ptVM.TranslateX * ptVM.ZoomScale + (curPoint.Value.Y - startPoint.Value.Y);
                        var minX4 = -Math.Abs((-gd.ActualWidth + img.ActualHeight * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxX4 = Math.Abs((gd.ActualWidth - img.ActualHeight * ptVM.ZoomScale) / 2 - extendWidth);
                        var minY4 = -Math.Abs((-gd.ActualHeight + img.ActualWidth * ptVM.ZoomScale) / 2 + extendWidth);
                        var maxY4 = Math.Abs((gd.ActualHeight - img.ActualWidth * ptVM.ZoomScale) / 2 - extendWidth);
                        if (curX4 >= minX4 && curX4 <= maxX4)
                        {
                            ptVM.TranslateY += distX;
                        }
                        if (curY4 >= minY4 && curY4 <= maxY4)
                        {
                            ptVM.TranslateX += -distY;
                        }
                        break;
                }
                // The current point becomes the new anchor so the next move applies only its own
                // delta.
                startPoint = curPoint;
            }
        }

        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                startPoint = null;
            }
        }

        /// <summary>
        /// Snaps horizontal scrolling in the active list: a change larger than gravity plus 0.5
        /// moves the offset by gravity more in the same direction. Example: Tag 300 with WidthScale
        /// 1366 gives gravity 300, so a change of 320 adds another 300 while a change of 200 is
        /// left alone.
        /// </summary>
        private void ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.HorizontalChange != 0)
            {
                if (CurList != null && CurList.FlowDirection == FlowDirection.LeftToRight)
                {
                    ScrollViewer scrollViewer = sender as ScrollViewer;
                    double totalOffset = scrollViewer.HorizontalOffset;
                    //根据缩放比例来配置手势滑动距离
                    //(画面比例缩小时，滑动距离也相应缩小)
                    //默认按照1366*768进行设置
                    double gravity = Convert.ToInt32(scrollViewer.Tag) * CVM.WidthScale / 1366.0;
                    if (e.HorizontalChange > gravity + 0.5)
                    {
                        totalOffset += gravity;
                        scrollViewer.ScrollToHorizontalOffset(totalOffset);
                    }
                    else if (e.HorizontalChange < -gravity - 0.5)
                    {
                        totalOffset -= gravity;
                        scrollViewer.ScrollToHorizontalOffset(totalOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the clicked post tool only when its Border is scaled above 1 and the selected tool
        /// is enabled; the command comes from the Border's Tag.
        /// </summary>
        private void PostToolItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Border grid = sender as Border;
            ScaleTransform st = grid.RenderTransform as ScaleTransform;
            if (st.ScaleX > 1)
            {
                ToolItem item = this.postToolList.SelectedItem as ToolItem;
                if (item != null && item.IsEnabled)
                {
                    string tag = grid.Tag.ToString();
                    this.PostToolItemCmd(tag);
                }
            }
        }

        /// <summary>
        /// Maps a post tool key to its handler; unknown keys do nothing.
        /// </summary>
        private void PostToolItemCmd(string tag)
        {
            switch (tag)
            {
                case "toolnext":
                    this.NextPost_Click(null, null);
                    break;
                case "toolprevious":
                    this.PreviousPost_Click(null, null);
                    break;
                case "toolshowtext":
                    this.ShowPostText_Click(null, null);
                    break;
                case "toolshowpic":
                    this.ShowPostPic_Click(null, null);
                    break;
                case "toolenlarge":
                    this.PostEnlarge_Click(null, null);
                    break;
                case "toolnarrow":
                    this.PostNarrow_Click(null, null);
                    break;
                case "toolrotate":
                    this.RotatePostPic_Click(null, null);
                    break;
                case "toolsendtoall":
                    this.SendPost_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same as PostToolItem_MouseDown for the reply tools.
        /// </summary>
        private void SubjToolItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Border grid = sender as Border;
            ScaleTransform st = grid.RenderTransform as ScaleTransform;
            if (st.ScaleX > 1)
            {
                ToolItem item = this.subjToolList.SelectedItem as ToolItem;
                if (item != null && item.IsEnabled)
                {
                    string tag = grid.Tag.ToString();
                    this.SubjToolItemCmd(tag);
                }
            }
        }

        /// <summary>
        /// Maps a reply tool key to its handler; unknown keys do nothing.
        /// </summary>
        private void SubjToolItemCmd(string tag)
        {
            switch (tag)
            {
                case "toolshowtext":
                    this.ShowReplyText_Click(null, null);
                    break;
                case "toolshowpic":
                    this.ShowReplyPic_Click(null, null);
                    break;
                case "toolenlarge":
                    this.ReplyEnlarge_Click(null, null);
                    break;
                case "toolnarrow":
                    this.ReplyNarrow_Click(null, null);
                    break;
                case "toolrotate":
                    this.RotateReplyPic_Click(null, null);
                    break;
                case "toolsendtoall":
                    this.SendSubjReply_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts a text drag at the pointer position relative to the Grid that holds the text's
        /// Viewbox.
        /// </summary>
        private void Text_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                TextBlock tb = sender as TextBlock;
                Grid gd = (((tb.Parent as StackPanel).Parent as Viewbox).Parent as Grid);
                txtStartPoint = e.GetPosition(gd);
            }
        }

        /// <summary>
        /// Pans the text while the left button is held. The text's size is scaled from the 1366×768
        /// design, using the Viewbox size when the text is larger, and the margin is 100 times the
        /// larger scale. Unlike the picture drag, the step is not divided by ZoomScale.
        /// </summary>
        private void Text_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && txtStartPoint != null)
            {
                TextBlock tb = sender as TextBlock;
                Viewbox vb = (tb.Parent as StackPanel).Parent as Viewbox;
                Grid gd = (vb.Parent as Grid);
                txtCurPoint = e.GetPosition(gd);
                ptVM = gd.Tag as PicTextVM;
                // Example: HeightScale 1080 and WidthScale 1920 give about 1.406 for both, so the
                // margin is about 140.6.
                double hscale = CVM.HeightScale / 768;
                double wscale = CVM.WidthScale / 1366;
                double tbWidth = (tb.ActualWidth < (vb.ActualWidth / wscale)) ? (tb.ActualWidth * wscale) : vb.ActualWidth;
                double tbHeight = (tb.ActualHeight < (vb.ActualHeight / hscale)) ? (tb.ActualHeight * hscale) : vb.ActualHeight;
                double extendWidth = 100 * ((hscale > wscale) ? hscale : wscale);
                double curX = ptVM.TranslateX + (txtCurPoint.Value.X - txtStartPoint.Value.X);
                double curY = ptVM.TranslateY + (txtCurPoint.Value.Y - txtStartPoint.Value.Y);
                var minX = -Math.Abs((-gd.ActualWidth + tbWidth * ptVM.ZoomScale) / 2 + extendWidth);
                var maxX = Math.Abs((gd.ActualWidth - tbWidth * ptVM.ZoomScale) / 2 - extendWidth);
                var minY = -Math.Abs((-gd.ActualHeight + tbHeight * ptVM.ZoomScale) / 2 + extendWidth);
                var maxY = Math.Abs((gd.ActualHeight - tbHeight * ptVM.ZoomScale) / 2 - extendWidth);
                if (curX >= minX && curX <= maxX)
                {
                    ptVM.TranslateX += (txtCurPoint.Value.X - txtStartPoint.Value.X);
                }
                if (curY >= minY && curY <= maxY)
                {
                    ptVM.TranslateY += (txtCurPoint.Value.Y - txtStartPoint.Value.Y);
                }
                txtStartPoint = txtCurPoint;
            }
        }

        /// <summary>
        /// Ends the text drag so a later move without a press does nothing.
        /// </summary>
        private void Text_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                txtStartPoint = null;
            }
        }
    }
}
