/*
 * Runs a borderless, transparent, topmost overlay window that swaps between page controls kept in
 * a fixed array indexed by the *_Ctrl constants, and passes keys to the active page. Assigning
 * SlideShowWnd installs a window-procedure hook on the slideshow window, so that a change in its
 * bounds repositions the add-in's windows. After load, four Ctrl+Shift+Alt hotkeys are translated
 * through two static maps into function keys that are handled per page, and a shared timer
 * debounces USB receiver checks. Hiding the window clears the active page's data and returns to
 * RainPad; closing it releases the hotkeys and the hook.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.Office.Core;
using System.ComponentModel;
using System.Threading;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows.Interop;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Windows.Media.Animation;
using System.Collections.Concurrent;
using Forms = System.Windows.Forms;
using System.Dynamic;

namespace Rain
{
    class NTWin : Window
    {
        /// <summary>
        /// Mask type names, used both as GetStatusCode arguments and as the type field of the
        /// object GetMaskObject returns.
        /// </summary>
        public const string MASK_TYPE_ALL = "all";
        public const string MASK_TYPE_CALL = "call";
        public const string MASK_TYPE_QRCODE = "qrcode";
        public const string MASK_TYPE_POST = "post";
        public const string MASK_TYPE_DANMU = "danmu";
        public const string MASK_TYPE_SUBJREPLY = "subjective";

        /// <summary>
        /// The three page instances, also stored in pages at their *_Ctrl slots and each given this
        /// window through SetParent.
        /// </summary>
        public RainPad p;
        public SharedVersion sv;
        public DanmakuCurtain dc;

        /// <summary>
        /// Slot indexes into pages; the constructor fills only slots 0, 3 and 5.
        /// </summary>
        public const int RainPad_Ctrl = 0;
        public const int DanmakuCurtain_Ctrl = 3;
        public const int SharedVersion_Ctrl = 5;

        //记录F8按下次数
        public int F8Count = 0;//连续按下3次F8快捷键，显示笔功能提示
        private Microsoft.Office.Interop.PowerPoint.SlideShowWindow _slideShowWnd;

        public Microsoft.Office.Interop.PowerPoint.SlideShowWindow SlideShowWnd {
            get { return _slideShowWnd; }
            set
            {
                // On a change, the old hook is released before the new window is stored, so at
                // most one ProcHook exists. Assigning the same window again keeps the current
                // hook, and assigning null leaves no hook.
                if (this._slideShowWnd != value)
                {
                    this.ReleaseCallWndProc();
                    this._slideShowWnd = value;
                    if (this._slideShowWnd != null)
                    {
                        this._procHook = new ProcHook(new IntPtr(this._slideShowWnd.HWND));
                        this._procHook.WndProcRetCallBack += WndProcHookCallBack;
                    }
                }
            }
        } //当前幻灯片窗口

        /// <summary>
        /// Set when a key press hands focus back to the slideshow; ActiveSlideShowWnd acts only
        /// while this is true.
        /// </summary>
        public bool NeedToActiveSlideShowWnd = false;

        /// <summary>
        /// Re-armed by RollingTimer_Tick with the interval read from dc; nothing in this class
        /// starts it initially.
        /// </summary>
        public Timer timerRolling; //点名计时器
        private Timer timer;

        /// <summary>
        /// Created in NTWin_Loaded; _hotKeys is released again when the window closes.
        /// </summary>
        private HotKeys _hotKeys;
        private USBDeviceChecker _usbDeviceChecker;

        /// <summary>
        /// Time of the first press in the current F8 run; set to DateTime.MinValue after a run
        /// completes.
        /// </summary>
        private DateTime f8Time;
        private ProcHook _procHook;

        /// <summary>
        /// Raised on the window's dispatcher by DoRainUSBDeviceChanged, only when HasRainUSBDevice
        /// actually changes.
        /// </summary>
        internal event EventHandler RainUSBDeviceChanged;

        /// <summary>
        /// Pointer type saved by ShowPointerForRainPad; null means nothing is saved, and
        /// ResetSlideShowPointerType sets it back to null.
        /// </summary>
        [DefaultValue(null)]
        internal System.Nullable<Microsoft.Office.Interop.PowerPoint.PpSlideShowPointerType> LastPointerType { get; set; }

        [DefaultValue(false)]
        internal bool HasRainUSBDevice
        {
            get { return this._hasRainUSBDevice; }
            set { this._hasRainUSBDevice = value; }
        }
        private bool _hasRainUSBDevice = false;

        [DefaultValue(null)]
        internal string DeviceVersion { get; set; }

        public int ActivePageIndex = -1;
        private UserControl[] pages = new UserControl[8];

        /// <summary>
        /// F6 to F9 combined with Shift, Control and Alt; these are the keys of _hotKeyMap, so
        /// HotKeys_KeyCallBack acts only on a vk equal to one of them.
        /// </summary>
        private const Forms.Keys RAINF6 = Forms.Keys.F6 | Forms.Keys.Shift | Forms.Keys.Control | Forms.Keys.Alt;
        private const Forms.Keys RAINF7 = Forms.Keys.F7 | Forms.Keys.Shift | Forms.Keys.Control | Forms.Keys.Alt;
        private const Forms.Keys RAINF8 = Forms.Keys.F8 | Forms.Keys.Shift | Forms.Keys.Control | Forms.Keys.Alt;
        private const Forms.Keys RAINF9 = Forms.Keys.F9 | Forms.Keys.Shift | Forms.Keys.Control | Forms.Keys.Alt;

        public NTWin()
        {
            this.Topmost = true;          //窗口是否置顶
            this.WindowStyle = WindowStyle.None;          //窗口样式无 
            this.ShowInTaskbar = false;                   //不现实在任务栏 
            this.AllowsTransparency = true;               //允许透明 
            this.ResizeMode = ResizeMode.NoResize;

            this.Background = Brushes.Transparent;//透明色

            // Each page is created once and kept for the window's lifetime; switching pages only
            // swaps Content.
            this.p = new RainPad();//白板控件
            this.pages[RainPad_Ctrl] = p;
            this.dc = new DanmakuCurtain();
            this.pages[DanmakuCurtain_Ctrl] = this.dc;
            this.dc.SetParent(this);

            this.sv = new SharedVersion();
            this.pages[SharedVersion_Ctrl] = this.sv;
            this.sv.SetParent(this);

            // RainPad is shown first and ActivePageIndex is set to match, because the visibility
            // handler uses that index into pages.
            this.Content = this.p;//默认加载RainPad
            this.p.SetParent(this);
            this.ActivePageIndex = RainPad_Ctrl;

            this.timer = new Timer(Timer_Tick, null, Timeout.Infinite, Timeout.Infinite);
            this.timerRolling = new Timer(RollingTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);

            this.IsVisibleChanged += NTWin_IsVisibleChanged;

            this.Closed += Window_Closed;
            this.Loaded += NTWin_Loaded;
        }

        public void SetLange() {
            this.dc.SetLange();
            this.p.SetLange();
            this.sv.SetLange();
        }


        /// <summary>
        /// One-shot step. The timer is disarmed, then on the UI thread one roll is performed. While
        /// dc.interval is under 300 the timer is re-armed with that interval; otherwise
        /// SetRollingBtn(false) and SetCallStop end the sequence. For example, an interval of 120
        /// re-arms for 120 ms, while 300 stops the rolling.
        /// </summary>
        private void RollingTimer_Tick(object sender)//点名计时器
        {
            // Disarming before the dispatcher call keeps the periodic timer from firing again
            // while the UI step is still running.
            timerRolling.Change(Timeout.Infinite, Timeout.Infinite);

            this.Dispatcher.Invoke(new Action(() =>
            {
                this.dc.RollOne();
                if (this.dc.interval < 300)
                {
                    timerRolling.Change(this.dc.interval, this.dc.interval);
                }
                else
                {
                    this.dc.SetRollingBtn(false);
                    this.dc.SetCallStop();
                }
            }));
        }

        private void Timer_Tick(object sender)//计时器
        {
            this.timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void HideTimeLimit()
        {
            if (this.dc.CDVM != null)
                this.dc.CDVM.IsSend = false;
        }

        /***** 切换窗口的方法 *****/

        /// <summary>
        /// 页面隐藏之后执行的操作
        /// </summary>
        private void NTWin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On hide, the general timer is stopped and a page that implements ILoadingData has
            // its data cleared. Any page other than RainPad is then swapped out, so the next show
            // starts on RainPad.
            if (!this.IsVisible)
            {
                //回收定时
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                //清除页面数据
                if (typeof(ILoadingData).IsAssignableFrom(pages[this.ActivePageIndex].GetType()))
                    (pages[this.ActivePageIndex] as ILoadingData).ClearData();
                if (!(pages[this.ActivePageIndex] is RainPad))
                {
                    this.Content = p;
                    this.ActivePageIndex = RainPad_Ctrl;
                }
            }
        }

        /// <summary>
        /// 显示指定页面
        /// </summary>
        public void ShowWin(int winID,int param)
        {
            // Out-of-range ids are ignored and the current page stays in place.
            if (winID < 0 || winID >= this.pages.Length) return;
            // Clearing Content first means that showing the already active page still replaces
            // Content.
            this.Content = null;
            this.Content = pages[winID];
            if (typeof(RainPad).IsAssignableFrom(pages[winID].GetType()))
            {
                this.p.IsActive = true;
                this.p.SetBarVisibility();
                this.Activate();
            }

            if (typeof(DanmakuCurtain).IsAssignableFrom(pages[winID].GetType()))
            {
                // The DanmakuCurtain notice bar is made visible exactly when HasRainUSBDevice is
                // true.
                this.dc.CVM.NoticeBarVisible = this.HasRainUSBDevice;
            }
            this.ActivePageIndex = winID;
        }

        /// <summary>
        /// Returns -1 unless the type matches the active page: call is answered only on
        /// DanmakuCurtain and qrcode only on RainPad. Any other type, such as post or danmu, always
        /// returns -1.
        /// </summary>
        public int GetStatusCode(string type) 
        {
            int result = -1;
            switch (type)
            {
                case MASK_TYPE_CALL:
                    if (this.ActivePageIndex == DanmakuCurtain_Ctrl) {
                        result = this.dc.GetStatusCode(NTWin.MASK_TYPE_CALL);
                    }
                    break;
                case MASK_TYPE_QRCODE:
                    if (this.ActivePageIndex == RainPad_Ctrl) { result = this.p.GetQRCodeState(false); }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds an anonymous object for the active page. On RainPad it holds the qrcode type and
        /// state. On DanmakuCurtain it holds the call type, status and participant count, but only
        /// when the status is not negative. In every other case it returns null.
        /// </summary>
        public object GetMaskObject() {
            object result = null;

            switch (this.ActivePageIndex) {
                case RainPad_Ctrl:
                    int qrState = this.p.GetQRCodeState(false);
                    result = new { type = MASK_TYPE_QRCODE, status = qrState };
                    break;
                case DanmakuCurtain_Ctrl:
                    int callStatus = this.dc.GetStatusCode(NTWin.MASK_TYPE_CALL);
                    if (callStatus > -1) {
                        result = new { type = MASK_TYPE_CALL, status = callStatus, count = Globals.ThisAddIn.Participations.Count };
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// When a pointer type was saved and it was not the plain arrow, the slideshow pointer is
        /// set to the auto arrow. The saved value is then cleared in either case, and interop
        /// failures are swallowed.
        /// </summary>
        internal void ResetSlideShowPointerType()
        {
            try
            {
                if (this.LastPointerType != null
                      && this.LastPointerType.HasValue
                      && this.LastPointerType != PpSlideShowPointerType.ppSlideShowPointerArrow)
                {
                    // The change runs through the add-in's dispatcher; the inner catch keeps a COM
                    // failure from escaping Invoke.
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() => {
                        try
                        {
                            if (this.SlideShowWnd != null) {
                                this.SlideShowWnd.View.PointerType = Microsoft.Office.Interop.PowerPoint.PpSlideShowPointerType.ppSlideShowPointerAutoArrow;
                            }
                        }
                        catch { }
                    }));
                }
                this.LastPointerType = null;
            }
            catch
            { }
        }

        /// <summary>
        /// Saves the current pointer type and switches to the arrow only when nothing is saved yet,
        /// so repeated calls keep the first saved type for ResetSlideShowPointerType.
        /// </summary>
        internal void ShowPointerForRainPad()
        {
            try
            {
                if (this.LastPointerType == null || !this.LastPointerType.HasValue)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            if (this.SlideShowWnd != null)
                            {
                                this.LastPointerType = SlideShowWnd.View.PointerType;
                                SlideShowWnd.View.PointerType = PpSlideShowPointerType.ppSlideShowPointerArrow;
                            }
                        }
                        catch { }
                    }));
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Re-activates this window and then the slideshow only when the flag is set, the current
        /// window reported by WndUtils is the slideshow, and the DanmakuCurtain page is visible
        /// with its menu allowed.
        /// </summary>
        internal void ActiveSlideShowWnd()
        {
            if (this.NeedToActiveSlideShowWnd
                && WndUtils.GetCurrentHWND() == this.SlideShowWnd.HWND)
            {
                try
                {
                    if (this.Visibility == Visibility.Visible && this.ActivePageIndex == DanmakuCurtain_Ctrl && this.dc.CanMenuActive)
                    {
                        this.Activate();
                        WndUtils.SlideShowWindowActivate(this.SlideShowWnd);
                    }
                }
                catch
                { }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.ReleaseHotKeys();
            this.ReleaseCallWndProc();
        }

        private void ReleaseHotKeys()
        {
            if (this._hotKeys != null)
            {
                try
                {
                    // Both handlers are detached before Dispose, and the field is set to null so a
                    // second call does nothing.
                    this._hotKeys.KeyCallBack -= new HotKeys.HotKeyCallBackHanlder(HotKeys_KeyCallBack);
                    this._hotKeys.KeyCallBack -= new HotKeys.HotKeyCallBackHanlder(NTWin_HotKeysCallBack);
                    this._hotKeys.Dispose();
                    this._hotKeys = null;
                }
                catch
                { }
            }
        }

        private void ReleaseCallWndProc()
        {
            if (this._procHook != null)
            {
                try
                {
                    // Unsubscribing and disposing sit in separate try blocks, so a failure in the
                    // first still lets the hook be disposed; _procHook becomes null only after
                    // Dispose succeeds.
                    this._procHook.WndProcRetCallBack -= new ProcHook.WndHookCallBackHanlder(WndProcHookCallBack);
                }
                catch { }

                try
                {
                    this._procHook.Dispose();
                    this._procHook = null;
                }
                catch { }
            }
        }


        /// <summary>
        /// All four hotkeys use the same Ctrl+Shift+Alt modifiers and report to
        /// HotKeys_KeyCallBack.
        /// </summary>
        private void NTWin_Loaded(object sender, RoutedEventArgs e)
        {
            this._hotKeys = new HotKeys(this);
            this._hotKeys.KeyCallBack += new HotKeys.HotKeyCallBackHanlder(HotKeys_KeyCallBack);
            this._hotKeys.Regist(HotKeys.KeyModifierKeys.MOD_ALT | HotKeys.KeyModifierKeys.MOD_CONTROL | HotKeys.KeyModifierKeys.MOD_SHIFT, Forms.Keys.F6);
            this._hotKeys.Regist(HotKeys.KeyModifierKeys.MOD_ALT | HotKeys.KeyModifierKeys.MOD_CONTROL | HotKeys.KeyModifierKeys.MOD_SHIFT, Forms.Keys.F7);
            this._hotKeys.Regist(HotKeys.KeyModifierKeys.MOD_ALT | HotKeys.KeyModifierKeys.MOD_CONTROL | HotKeys.KeyModifierKeys.MOD_SHIFT, Forms.Keys.F8);
            this._hotKeys.Regist(HotKeys.KeyModifierKeys.MOD_ALT | HotKeys.KeyModifierKeys.MOD_CONTROL | HotKeys.KeyModifierKeys.MOD_SHIFT, Forms.Keys.F9);
            // Each device change starts a receiver check; one check now finds a receiver already plugged in.
            this._usbDeviceChecker = new USBDeviceChecker(this);
            this._usbDeviceChecker.USBDeviceChangedCallBack += () => CheckUSBDeviceChangedAsync();
            CheckUSBDeviceChangedAsync();
        }

        /// <summary>
        /// Maps each hotkey to function names tried in order; for F9, Close is tried before Menu,
        /// and the first one that sets handled stops the rest.
        /// </summary>
        private static Dictionary<Forms.Keys, List<string>> _hotKeyMap = new Dictionary<Forms.Keys, List<string>>() {
            {RAINF6, new List<string>() { "Back" } },
            {RAINF7, new List<string>() { "ThumbnailList" } },
            {RAINF8, new List<string>() { "Enter" } },
            {RAINF9, new List<string>() { "Close", "Menu" } }
        };

        /// <summary>
        /// Maps a function name to the key value given to NTWin_HotKeysCallBack; for F3 and F10 the
        /// modifiers are part of the value and are checked there.
        /// </summary>
        private static Dictionary<string, Forms.Keys> _functionKeyMap = new Dictionary<string, Forms.Keys>(){
                {"Menu", Forms.Keys.F10 | Forms.Keys.Shift | Forms.Keys.Alt },
                {"ThumbnailList", Forms.Keys.F3 | Forms.Keys.Shift | Forms.Keys.Alt },
                {"Close", Forms.Keys.Escape},
                {"Enter", Forms.Keys.Return },
                {"Back", Forms.Keys.Back }
            };

        /// <summary>
        /// Receiving any mapped hotkey is taken as a sign that a receiver is present, so
        /// HasRainUSBDevice is set to true before the key is dispatched.
        /// </summary>
        private void HotKeys_KeyCallBack(Forms.Keys vk, ref bool handled)
        {
            if (_hotKeyMap.ContainsKey(vk) && !handled)
            {
                this.DoRainUSBDeviceChanged(true);
                this.DoHotKeyCallBack(vk, ref handled);
            }
        }

        /// <summary>
        /// Tries each mapped function until one sets handled. It then counts unhandled F8 hotkeys:
        /// three presses within 2 s of the first one call dc.ShowLaserTip and reset the count.
        /// </summary>
        private void DoHotKeyCallBack(Forms.Keys vk, ref bool handled) {
            if (_hotKeyMap[vk] != null)
            {
                foreach (var functionName in _hotKeyMap[vk])
                {
                    if (handled) break;
                    if (_functionKeyMap.ContainsKey(functionName))
                    {
                        var functionKey = _functionKeyMap[functionName];
                        if (functionKey != Forms.Keys.None)
                        {
                            this.NTWin_HotKeysCallBack(functionKey, ref handled);
                        }
                    }
                }

                // For example, presses at 0 s, 1 s and 1.5 s show the tip. Presses at 0 s, 1 s and
                // 3 s restart the run, with the third press counted as its first.
                if (vk == (Forms.Keys.F8 | Forms.Keys.Shift | Forms.Keys.Control | Forms.Keys.Alt) && !handled)
                {
                    if (F8Count == 0)
                    { f8Time = DateTime.Now; }
                    F8Count++;
                    if (F8Count >= 3)
                    {
                        if ((DateTime.Now - f8Time).TotalSeconds <= 2)
                        {
                            F8Count = 0;
                            f8Time = DateTime.MinValue;
                            dc.ShowLaserTip();
                        }
                        else
                        {
                            F8Count = 1;
                            f8Time = DateTime.Now;
                        }
                    }
                }
                else
                {
                    // Any other hotkey, or an F8 that was handled, breaks the run and resets the
                    // count.
                    this.F8Count = 0;
                }
            }
        }

        /// <summary>
        /// Acts only while the window is visible and a slideshow window is attached. On Back or
        /// Escape, RainPad and SharedVersion leave the key unhandled; for a page outside the three
        /// known slots, this window is hidden and the DanmakuCurtain is shown.
        /// </summary>
        private void NTWin_HotKeysCallBack(Forms.Keys vk, ref bool handled)
        {
            if (handled) return;
            if (this.Visibility == Visibility.Visible && this.SlideShowWnd != null && handled == false)
            {
                // Masking with KeyCode strips the modifiers, which is why F3 and F10 check
                // Shift+Alt again below.
                switch (vk & Forms.Keys.KeyCode)
                {
                    case Forms.Keys.Back:
                        switch (this.ActivePageIndex)
                        {
                            case RainPad_Ctrl://RainPad
                                break;
                            case SharedVersion_Ctrl://SharedVersion
                                break;
                            case DanmakuCurtain_Ctrl://DanmakuCurtain
                                this.dc.HideCurUIElement(ref handled, true);
                                break;                                                       
                            default:
                                if (this.ActivePageIndex > -1)
                                {
                                    Globals.ThisAddIn.HideNTWin();
                                    Globals.ThisAddIn.ShowDanmakuCurtain();
                                    handled = true;
                                }
                                break;
                        }
                        break;
                    case Forms.Keys.Return:
                        switch (this.ActivePageIndex)
                        {
                            //白板
                            case RainPad_Ctrl://RainPad
                                this.p.DoEnter(ref handled);                                
                                break;
                            case DanmakuCurtain_Ctrl://DanmakuCurtain
                                this.dc.DoEnter(ref handled);
                                break;
                        }
                        break;
                    case Forms.Keys.F3:
                        if ((vk & Forms.Keys.Modifiers) == (Forms.Keys.Shift | Forms.Keys.Alt)
                            && this.ActivePageIndex == DanmakuCurtain_Ctrl && this.dc.CanThumbnailAct())
                        { 
                            // F3 toggles the thumbnail list, sliding it out when it is shown and
                            // showing it otherwise.
                            if (dc.ThumbnaiShown) this.dc.AnimateSlideOut();
                            else this.dc.ShowThumbnail();
                            handled = true;
                        }
                        break;
                    case Forms.Keys.F10:
                        if ((vk & Forms.Keys.Modifiers) == (Forms.Keys.Shift | Forms.Keys.Alt)) {
                            switch (this.ActivePageIndex) {
                                case DanmakuCurtain_Ctrl://DanmakuCurtain页面
                                    // When the menu cannot open, F10 falls through to
                                    // HideCurUIElement with false, as Escape does, and that call
                                    // decides handled.
                                    if (this.dc.CanMenuActive)
                                    {
                                        this.dc.ShowMenu();
                                        handled = true;
                                    }
                                    else
                                    {
                                        this.dc.HideCurUIElement(ref handled,false);
                                    }
                                    break;
                            }
                        }
                        break;
                    case Forms.Keys.Escape:
                        switch (this.ActivePageIndex) {
                            case DanmakuCurtain_Ctrl://DanmakuCurtain页面
                                this.dc.HideCurUIElement(ref handled, false);
                                break;
                            case RainPad_Ctrl:
                            case SharedVersion_Ctrl:
                                break;
                            default:
                                Globals.ThisAddIn.HideNTWin();
                                Globals.ThisAddIn.ShowDanmakuCurtain();
                                handled = true;
                                break;
                        }
                        break;
                }
            }
        }

        private void DoKeyDown(Forms.Keys key, ref bool handled)
        {
            if (this.Visibility == Visibility.Visible && handled == false)
            {
                switch(this.ActivePageIndex)
                {
                    case DanmakuCurtain_Ctrl:
                        dc.DoKeyDown(key, ref handled);
                        break;
                    case RainPad_Ctrl:
                        p.DoKeyDown(key, ref handled);
                        break;
                }
            }
        }

        /// <summary>
        /// The active page gets the key first. Then, on DanmakuCurtain with no element shown, focus
        /// goes back to the slideshow and arrow keys become slide navigation. Only keys still
        /// unhandled reach the base handler.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (this.Visibility == Visibility.Visible && !e.Handled)
            {
                switch (this.ActivePageIndex)
                {
                    case SharedVersion_Ctrl:
                        break;
                    case DanmakuCurtain_Ctrl:
                        dc.DoKeyDown(e);
                        break;
                    case RainPad_Ctrl:
                        p.DoKeyDown(e);
                        break;
                }
            }

            if (!e.Handled && this.ActivePageIndex == DanmakuCurtain_Ctrl && dc.VisibleElement == null)
            {
                try
                {
                    // Resets the pointer, activates the slideshow, sets NeedToActiveSlideShowWnd,
                    // then activates this window and the slideshow again; failures are swallowed
                    // so the navigation below still runs.
                    this.ResetSlideShowPointerType();
                    WndUtils.SlideShowWindowActivate(this.SlideShowWnd);
                    this.NeedToActiveSlideShowWnd = true;

                    this.Activate();
                    WndUtils.SlideShowWindowActivate(this.SlideShowWnd);
                }
                catch
                { }

                // Right and Down go to the next slide, Left and Up to the previous one; other keys
                // stay unhandled.
                switch (e.Key)
                {
                    case Key.Right:
                    case Key.Down:
                        Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Next();
                        e.Handled = true;
                        break;
                    case Key.Left:
                    case Key.Up:
                        Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Previous();
                        e.Handled = true;
                        break;
                }
            }

            if (!e.Handled)
            {
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Repeated reports of the same state raise nothing; only a real change raises the event.
        /// </summary>
        internal void DoRainUSBDeviceChanged(bool hasDevice)
        {
            if (this.HasRainUSBDevice != hasDevice)
            {
                this.HasRainUSBDevice = hasDevice;

                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (this.RainUSBDeviceChanged != null)
                        {
                            this.RainUSBDeviceChanged(this, null);
                        }
                    }
                    catch { }
                }));
            }
        }

        /// <summary>
        /// Static, so every NTWin instance shares one timer and any check request restarts it.
        /// </summary>
        private static Forms.Timer _timerFindUSBReceiver = null;
        /// <summary>
        /// Debounces receiver checks: each call restarts a 1600 ms one-shot timer, so a burst of
        /// device changes leads to a single scan 1.6 s after the last call.
        /// </summary>
        public static void CheckUSBDeviceChangedAsync(int? vendorID = null)
        {
            if (_timerFindUSBReceiver == null)
            {
                _timerFindUSBReceiver = new Forms.Timer();
                _timerFindUSBReceiver.Interval = 1600;
                _timerFindUSBReceiver.Tick += (sender, e) =>
                {
                    // Stopping inside Tick makes each start yield exactly one scan, whose result
                    // is passed to the add-in's DoRainUSBDeviceChanged.
                    _timerFindUSBReceiver.Stop();
                    string deviceVersion = null;
                    var result = USBDeviceUtils.HasUSBReceiver(out deviceVersion, null);
                    Globals.ThisAddIn.DoRainUSBDeviceChanged(result);
                };
            }

            // Stopping and then starting restarts the full interval instead of letting a running
            // countdown finish.
            if (_timerFindUSBReceiver.Enabled)
            {
                _timerFindUSBReceiver.Stop();
            }
            _timerFindUSBReceiver.Start();
        }

        /// <summary>
        /// Called through the slideshow hook. It compares the slideshow window's screen bounds with
        /// the edges stored on the add-in and calls ResetAllWndPos only when any edge differs.
        /// </summary>
        private void WndProcHookCallBack() {
            try
            {
                if (this.SlideShowWnd != null)
                {
                    var bounds = Utils.GetScreenBounds(new IntPtr(this.SlideShowWnd.HWND));
                    if (bounds.Left != Globals.ThisAddIn.wLeft
                        || bounds.Top != Globals.ThisAddIn.wTop
                        || bounds.Right != Globals.ThisAddIn.wRight
                        || bounds.Bottom != Globals.ThisAddIn.wBottom)
                    {

                        Globals.ThisAddIn.ResetAllWndPos(this.SlideShowWnd, bounds);
                    }
                }
            }
            catch
            { }
        }
    }
}
