/*
 * A WPF pad shown in a parent window before a PowerPoint slide show starts: it shows an invite
 * code and QR code, a launch button, and a minimized bar that counts down and then launches the
 * presentation. Launching hides the pad, has the add-in show the current slide, starts participant
 * and sign-in list updates, and reactivates the slide show window. ZoomIn and ZoomOut only flip
 * scaleBtn.IsChecked and leave the layout change and the state report (1, 2, or 101, 102 when
 * replayed) to ZoomChecked and ZoomUnchecked, passing the replay flag through a field. Two
 * System.Threading timers, the launch countdown and the hover counter, tick off the UI thread and
 * share the remaining-time and hover fields, marshalling UI work through Dispatcher.Invoke.
 * SetParent must run before visibility, key or launch handling, since those cast parentWin to
 * NTWin.
 */
using MessagingToolkit.QRCode.Codec;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Properties;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Rain
{
    public partial class RainPad : UserControl, IWin
    {
        /// <summary>
        /// Any exception during setup is swallowed, so a failed InitializeComponent or missing
        /// resource leaves later controls and CVM unset; SlideShowWnd is cleared after the try
        /// either way.
        /// </summary>
        public RainPad()
        {
            this.ImageList = new List<string>();
            this.NameList = new List<string>();
            this._launch_RemainingTime = 5;
            try
            {
                InitializeComponent();

                // The 'as' cast yields null if the resource is not a LanguageHelper, and the next
                // line then throws into the empty catch.
                this.LHO = this.Resources["LanguageHelper"] as LanguageHelper;
                this.LHO.SetLanguage(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);

                this.MainGrid.Visibility = System.Windows.Visibility.Visible;

                this.helpimg.Source = Utils.BitmapToImageSource(Globals.ThisAddIn.LanguageHelperObj.GetMsgLableBitmap("help_detail", true));
                this.helpGrid.Visibility = System.Windows.Visibility.Hidden;
                this.loading.Visibility = Visibility.Visible;
                // Hooked here so every later show or hide of the pad stops timers or fades it in.
                this.IsVisibleChanged += RainPad_IsVisibleChanged;

                this.MinimizationGrid.Visibility = Visibility.Collapsed;
                this.label_Bottom.Content = this.LHO.GetMsgLableValue("aglessonstart", true);

                this._launch_CountDown = null;

                CVM = new ContainerVM();
                // 768 by 1366 is the baseline size; layout heights below are written as pixel
                // values at HeightScale 768 and scaled by HeightScale / 768.
                CVM.HeightScale = 768;
                CVM.WidthScale = 1366;
                codeGrid.DataContext = CVM;
                button.DataContext = CVM;
                barPanelView.DataContext = CVM;
                barTipView.DataContext = CVM;
                logoView.DataContext = CVM;
                buttonView.DataContext = CVM;
            }
            catch
            {
            }

            this.SlideShowWnd = null;
        }

        /// <summary>
        /// Reapplies the add-in's selected culture and reloads the localized help image after a
        /// language change.
        /// </summary>
        public void SetLange()
        {
            this.LHO.SetLanguage(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
            this.helpimg.Source = Utils.BitmapToImageSource(Globals.ThisAddIn.LanguageHelperObj.GetMsgLableBitmap("help_detail", true));
        }

        /// <summary>
        /// Hiding closes overlays and pauses both timers with Change(Infinite) rather than
        /// disposing them, so StartLaunchCountDown and MouseEnter can reuse them.
        /// </summary>
        void RainPad_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility != System.Windows.Visibility.Visible)
            {
                this.helpGrid.Visibility = System.Windows.Visibility.Collapsed;
                this.reconnectConfirmGrid.Visibility = System.Windows.Visibility.Collapsed;

                if (this._launch_CountDown != null) this._launch_CountDown.Change(Timeout.Infinite, Timeout.Infinite);
                if (this._btnShowFullScreen_MouseHoverCounter != null) this._btnShowFullScreen_MouseHoverCounter.Change(Timeout.Infinite, Timeout.Infinite);
            }
            else
            {
                // The bar panel appears only when the parent reports the device; its tip view is
                // hidden at the same time.
                if (((NTWin)this.parentWin).HasRainUSBDevice)
                {
                    if (this.barTipView.Visibility == System.Windows.Visibility.Visible)
                        this.barTipView.Visibility = System.Windows.Visibility.Collapsed;
                    this.barPanel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.barPanel.Visibility = System.Windows.Visibility.Collapsed;
                }

                if (this.MainGrid.Visibility == System.Windows.Visibility.Visible)
                {
                    // Passing null removes any running opacity animation so the local value of 1
                    // takes effect at once when the full pad is shown.
                    this.BeginAnimation(OpacityProperty, null);
                    this.Opacity = 1;
                    if (((NTWin)this.parentWin).HasRainUSBDevice)
                        this.SelectDefaultButton();
                }
                else
                {
                    // In the minimized state the pad fades in from 0 to 1 over 200 ms instead.
                    var animation = new DoubleAnimation(0.0, 1.0, new Duration(TimeSpan.FromMilliseconds(200)));
                    this.BeginAnimation(OpacityProperty, animation, HandoffBehavior.Compose);
                }
            }
        }


        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.reconnectConfirmGrid.Visibility == System.Windows.Visibility.Visible)
                this.reconnectConfirmGrid.Visibility = System.Windows.Visibility.Collapsed;

            // Resetting the retry count and giving a due time of 0 makes the upload timer fire at
            // once and then every updateInterval.
            Globals.ThisAddIn.NewPresTimesRetried = 0;
            Globals.ThisAddIn.UploadTimer.Change(0, Globals.ThisAddIn.updateInterval);
        }

        private void IgnoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.reconnectConfirmGrid.Visibility == System.Windows.Visibility.Visible)
                this.reconnectConfirmGrid.Visibility = System.Windows.Visibility.Collapsed;
            // Ignoring the reconnect prompt launches the presentation without another upload
            // attempt.
            this.DoLaunchPresentation();
        }

        /// <summary>
        /// Shows the reconnect prompt, whose Retry and Ignore buttons hide it again, and hides the
        /// add-in's message.
        /// </summary>
        internal void ReconnectConfirm()
        {
            if (this.reconnectConfirmGrid.Visibility != System.Windows.Visibility.Visible)
                this.reconnectConfirmGrid.Visibility = System.Windows.Visibility.Visible;
            Globals.ThisAddIn.HideMessage();
        }

        void button_Click(object sender, RoutedEventArgs e)
        {
            DoLaunchPresentation();
        }
        /// <summary>
        /// When the full pad is showing, launch goes straight to the second overload; when
        /// minimized, the pad first fades out over 200 ms and the storyboard's Completed event
        /// calls that overload.
        /// </summary>
        void DoLaunchPresentation()
        {
            ((NTWin)this.parentWin).DoRainUSBDeviceChanged(false);

            if (MainGrid.Visibility == System.Windows.Visibility.Visible)
            {
                this.DoLaunchPresentation(null, null);
                return;
            }

            var fadeOutAnimation = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromMilliseconds(200)));
            fadeOutAnimation.SetValue(Storyboard.TargetProperty, this);
            var fadeOutStoryboard = new Storyboard();
            Storyboard.SetTarget(fadeOutAnimation, this);
            Storyboard.SetTargetProperty(fadeOutAnimation, new PropertyPath("Opacity", new object[0]));
            fadeOutStoryboard.Children.Add(fadeOutAnimation);
            fadeOutStoryboard.Completed += new EventHandler(this.DoLaunchPresentation);
            fadeOutStoryboard.Begin(this);
        }

        /// <summary>
        /// Minimizes the pad (which also pauses the countdown), marks it inactive and hides it;
        /// every launch step after that is skipped when SlideShowWnd is null.
        /// </summary>
        void DoLaunchPresentation(object sender, EventArgs e)
        {
            this.SetPadState(false);
            this.IsActive = false;
            this.Visibility = System.Windows.Visibility.Hidden;

            if (SlideShowWnd != null)
            {
                // Runs synchronously on the add-in dispatcher; errors are swallowed so the list
                // updates below still start.
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try {
                            // The slide to show is the one currently displayed in the slide show
                            // view.
                            Globals.ThisAddIn.ShowPresentation(SlideShowWnd.View.Slide.SlideIndex);
                            Globals.ThisAddIn.RefreshProblemPad(SlideShowWnd);
                        } catch {}
                    }));
                    Globals.ThisAddIn.Participations.StartUpdateList();
                    // Requests the first page of the called list, starting at offset 0, with the
                    // configured page size.
                    SignInList.CalledList(
                        Globals.ThisAddIn.ActiveLesson.ID,
                        RainProtocol.NewMsgID(),
                        0,
                        SignInList.CalledListPageSize);

                    // The slide show window is activated, then the parent, then the slide show
                    // window again, so the slide show is the last one activated while the parent
                    // is flagged to reactivate it.
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            ((NTWin)this.parentWin).ResetSlideShowPointerType();

                            WndUtils.SlideShowWindowActivate(SlideShowWnd);

                            ((NTWin)this.parentWin).NeedToActiveSlideShowWnd = true;
                            this.parentWin.Activate();

                            WndUtils.SlideShowWindowActivate(SlideShowWnd);
                        }
                        catch { }
                    }));
            }
        }

        /// <summary>
        /// Launch is ignored while the button is disabled; AdjustComponent disables it and
        /// ResumeButton enables it, so the countdown and the bottom bar do nothing until
        /// ResumeButton runs.
        /// </summary>
        public void LaunchPresentation()
        {
            if (this.button.IsEnabled)
            {
                DoLaunchPresentation();
            }
        }

        /// <summary>
        /// Clearing QRCodeImg makes the next DownloadAndShowQRCode build a new image from the new
        /// URL or text.
        /// </summary>
        public void ChangeQRCode(string url, String inviteStr, string codeStr)
        {
            this.inviteCodeLabel.Text = inviteStr;
            this.inviteLabel.Visibility = System.Windows.Visibility.Visible;
            this.inviteCodeLabel.Visibility = System.Windows.Visibility.Visible;
            QRCodeURL = url;
            QRCodeImg = null;
            QRCodeText = codeStr;
        }

        /// <summary>
        /// Does nothing when no URL is set or an image already exists, so QRCodeURL must be
        /// non-null even when the code is generated from QRCodeText.
        /// </summary>
        public void DownloadAndShowQRCode()
        {
            if (QRCodeURL != null && QRCodeImg == null)
            {
                Thread thread = new Thread(new ThreadStart(delegate()
                {
                    try
                    {
                        // An empty QRCodeText means the image is loaded from QRCodeURL; otherwise
                        // a QR image is generated from the text.
                        if (string.IsNullOrEmpty(QRCodeText))
                        {
                            QRCodeImg = Utils.BitmapImageToImageSource(this.QRCodeURL);
                        }
                        else
                        {
                            QRCodeImg = Utils.BitmapToImageSource(Utils.JPCreateQRCode(QRCodeText));
                        }
                    }
                    catch { }

                    // The UI update runs even after a failure: the loading indicator is hidden
                    // either way and the scale button shows only when an image was produced.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.qrcodeLabel.Background = new ImageBrush(this.QRCodeImg);
                        this.loading.Visibility = Visibility.Hidden;
                        if (this.QRCodeImg != null)
                        {
                            this.scaleBtn.Visibility = Visibility.Visible;
                        }
                    }));
                }));
                thread.Start();
            }
        }

        /// <summary>
        /// Code 1 shrinks and code 2 enlarges the QR code, first restoring the full pad if
        /// minimized; any other value only restores the pad. replay is false, so the reported codes
        /// are 1 or 2.
        /// </summary>
        public void ZoomQRCode(int qrcode)
        {
            if (this.MainGrid.Visibility != System.Windows.Visibility.Visible)
                this.SetPadState(true);

            switch (qrcode)
            {
                case 1:
                    if (scaleBtn.IsChecked == true)
                        this.ZoomOut(false);
                    break;
                case 2:
                    if (scaleBtn.IsChecked == false)
                        this.ZoomIn(false);
                    break;
            }
        }

        /// <summary>
        /// Zoomed maps to 2 and normal to 1, with 100 added for a replay: zoomed with replay gives
        /// 102.
        /// </summary>
        public int GetQRCodeState(bool replay = false)
        {
            if (scaleBtn.IsChecked == true)
                return replay ? 102 : 2;
            return replay ? 101 : 1;
        }

        /// <summary>
        /// Set to false on launch; nothing here sets it to true.
        /// </summary>
        public bool IsActive;
        public LanguageHelper LHO;
        public string QRCodeURL;
        public string QRCodeText;
        public ImageSource QRCodeImg;

        /// <summary>
        /// Captured slide show window used to choose the slide and to reactivate it; launch steps
        /// are skipped when null.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.SlideShowWindow SlideShowWnd { get; set; }

        /// <summary>
        /// Lazily created by StartLaunchCountDown and driven one tick at a time.
        /// </summary>
        Timer _launch_CountDown = null;
        /// <summary>
        /// Seconds left before an automatic launch; 0 or less means the countdown has finished.
        /// </summary>
        int _launch_RemainingTime = 5;
        /// <summary>
        /// The hover fields track whether the pointer rests on the full-screen button and for how
        /// many still seconds, which can hold back an automatic launch.
        /// </summary>
        bool _btnShowFullScreen_IsMouseOver = false;
        System.Threading.Timer _btnShowFullScreen_MouseHoverCounter = null;
        int _btnShowFullScreen_MouseHoverTime = 0;
        /// <summary>
        /// Assumed to be an NTWin by every cast in this class.
        /// </summary>
        Window parentWin;
        double height;
        double width;
        public List<string> ImageList;
        public List<string> NameList;
        int count;
        /// <summary>
        /// Carries the replay flag from ZoomIn or ZoomOut to the Checked or Unchecked handler,
        /// which clears it after reporting.
        /// </summary>
        bool replay;

        public ContainerVM CVM;

        /// <summary>
        /// Keeps the newest 5 image paths and 3 names, dropping the oldest entry before adding once
        /// a list is full.
        /// </summary>
        public void UpdateSignIn(string name, string path)
        {
            this.count++;
            if (this.ImageList.Count == 5)
                this.ImageList.RemoveAt(0);
            if (this.NameList.Count == 3)
                this.NameList.RemoveAt(0);

            this.ImageList.Add(path);
            this.NameList.Add(name);
            // Joins the names with '、' and replaces a '、' in the final character position, if
            // present, with '等'.
            StringBuilder build = Utils.ToString(this.NameList, '、');
            build.Replace('、', '等', build.Length - 1, 1);
        }

        /// <summary>
        /// Stores the size and resets the layout to the unzoomed dimensions used by ZoomUnchecked
        /// without changing scaleBtn; at HeightScale 768 the invite row is 100 px. The launch
        /// button stays disabled until ResumeButton.
        /// </summary>
        public void AdjustComponent(double width, double height)
        {
            this.height = height;
            this.width = width;
            this.qrCodeGrid.Width = 480;
            inviteLabel.FontSize = 34;
            invitecodeRow.Height = new GridLength(100 * CVM.HeightScale / 768);
            invitecodeVbox.VerticalAlignment = VerticalAlignment.Top;
            inviteCodePanel.Height = 80;
            inviteCodeLabel.FontSize = 64;
            this.buttonLable.Content = this.LHO.GetMsgLableValue("lessonconnect", true);
            this.button.IsEnabled = false;
            this.label_Bottom.Content = this.LHO.GetMsgLableValue("aglessonstart", true);
        }

        /// <summary>
        /// Enables launch and starts the automatic countdown: 5 seconds when resuming a lesson, 2
        /// when starting one.
        /// </summary>
        public void ResumeButton(bool isResuming)
        {
            this.button.IsEnabled = true;

            if (isResuming)
            {
                buttonLable.Content = this.LHO.GetMsgLableValue("lessoncontinue", true);
                this._launch_RemainingTime = 5;
            }
            else
            {
                buttonLable.Content = this.LHO.GetMsgLableValue("lessonstart", true);
                this._launch_RemainingTime = 2;
            }
            
            this.label_Bottom.Content = this.LHO.GetMsgLableValue("aglessoncontinue", true);
            // The countdown only starts if the pad is minimized at this point.
            this.StartLaunchCountDown();
        }

        /// <summary>
        /// Each call adds another subscription to the parent's device event.
        /// </summary>
        public void SetParent(Window win)
        {
            this.parentWin = win;
            ((NTWin)this.parentWin).RainUSBDeviceChanged += RainPad_RainUSBDeviceChanged;
        }

        void RainPad_RainUSBDeviceChanged(object sender, EventArgs e)
        {
            this.SetBarVisibility();
        }

        /// <summary>
        /// With the device present, the button bar replaces the tip and focus moves to the default
        /// control; without it the tip replaces the bar.
        /// </summary>
        public void SetBarVisibility()
        {
            if (((NTWin)this.parentWin).HasRainUSBDevice)
            {
                this.barTipView.Visibility = System.Windows.Visibility.Collapsed;
                this.barPanel.Visibility = System.Windows.Visibility.Visible;
                this.SelectDefaultButton();
            }
            else
            {
                this.barTipView.Visibility = System.Windows.Visibility.Visible;
                this.barPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // The || short-circuits, so the OK/Cancel confirmation appears only while the launch
            // button is disabled; when enabled, closing proceeds at once.
            if (this.button.IsEnabled || System.Windows.Forms.MessageBoxManager.Show(this.LHO.GetMsgLableValue("cancelupload", true), this.LHO.GetMsgLableValue("String_PRODUCTNAME_RAIN", true), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
            {
                ((NTWin)this.parentWin).DoRainUSBDeviceChanged(false);
                this.SetPadState(false);
                this.parentWin.Hide();
                WndUtils.SlideShowWindowActivate(SlideShowWnd);
                // Ends the running slide show, then stops the upload timer and the helpers'
                // background work.
                Globals.ThisAddIn.Application.ActivePresentation.SlideShowWindow.View.Exit();
                Globals.ThisAddIn.UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);
                UploadHelper.StopExCover();
                UploadHelper.StopExCoverOne();
                SlideFingerprint.StopExCoverOne();
            }
        }

        private void helpBtn_Click(object sender, RoutedEventArgs e)
        {
            this.helpGrid.Visibility = System.Windows.Visibility.Visible;
        }

        private void helpCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.helpGrid.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Already zoomed: no Checked event will fire, so a replay is reported here as 102
        /// directly; otherwise the flag is stored for ZoomChecked to report.
        /// </summary>
        public void ZoomIn(bool replay)
        {
            if (this.scaleBtn.IsChecked == true)
            {
                if (replay)
                    Globals.ThisAddIn.QRCodeZoomed(102);
                return;
            }
            this.replay = replay;
            this.scaleBtn.IsChecked = true;
        }

        /// <summary>
        /// Mirror of ZoomIn: an unzoomed pad reports 101 directly on replay, otherwise
        /// ZoomUnchecked reports.
        /// </summary>
        public void ZoomOut(bool replay)
        {
            if (this.scaleBtn.IsChecked == false)
            {
                if (replay)
                    Globals.ThisAddIn.QRCodeZoomed(101);
                return;
            }
            this.replay = replay;
            this.scaleBtn.IsChecked = false;
        }

        /// <summary>
        /// Focuses the QR label only when the bar is visible and the launch button does not already
        /// hold focus.
        /// </summary>
        public void SelectDefaultButton()
        {
            if (this.barPanel.Visibility == Visibility.Visible && !this.button.IsFocused)
                this.qrcodeLabel.Focus();
        }

        internal void DoKeyDown(System.Windows.Forms.Keys key, ref bool handled)
        {
            // The mask test rejects keys with modifier bits: Shift+Right has a bit outside
            // KeyCode, so it is not handled.
            if (this.Visibility == Visibility.Visible && !handled && (key & System.Windows.Forms.Keys.KeyCode) == key)
            {
                switch (key)
                {
                    case System.Windows.Forms.Keys.Right:
                    case System.Windows.Forms.Keys.Down:
                        this.DoDown(ref handled);
                        break;
                    case System.Windows.Forms.Keys.Left:
                    case System.Windows.Forms.Keys.Up:
                        this.DoUp(ref handled);
                        break;
                    case System.Windows.Forms.Keys.Return:
                        this.DoEnter(ref handled);
                        break;
                }
            }
        }

        internal void DoKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (this.Visibility == Visibility.Visible && !e.Handled)
            {
                // A property cannot be passed by ref, so the flag is copied to a local and written
                // back after the switch.
                var handled = e.Handled;
                switch (e.Key)
                {
                    case System.Windows.Input.Key.Right:
                    case System.Windows.Input.Key.Down:
                        this.DoDown(ref handled);
                        break;
                    case System.Windows.Input.Key.Left:
                    case System.Windows.Input.Key.Up:
                        this.DoUp(ref handled);
                        break;
                    case System.Windows.Input.Key.Return:
                        this.DoEnter(ref handled);
                        break;
                }
                e.Handled = handled;
            }
        }

        /// <summary>
        /// Up and Left always move focus to the QR label and consume the key.
        /// </summary>
        private void DoUp(ref bool handled)
        {
            this.qrcodeLabel.Focus();
            handled = true;
        }

        /// <summary>
        /// The key is consumed even when the button is disabled and focus does not move.
        /// </summary>
        private void DoDown(ref bool handled)
        {
            if (this.button.IsEnabled)
                this.button.Focus();
            handled = true;
        }

        /// <summary>
        /// Enter launches when the enabled button has focus, or toggles zoom when the QR label has
        /// focus; otherwise handled is left unchanged.
        /// </summary>
        internal void DoEnter(ref bool handled)
        {
            if (this.button.IsEnabled && this.button.IsFocused)
            {
                this.button_Click(this.button, null);
                handled = true;
            }
            else if (this.qrcodeLabel.IsFocused)
            {
                this.scaleBtn.IsChecked = !this.scaleBtn.IsChecked;
                handled = true;
            }
        }

        /// <summary>
        /// Applies the enlarged layout (QR grid 624 wide, invite row 46 px at HeightScale 768) and
        /// reports 2, or 102 for a replay.
        /// </summary>
        private void ZoomChecked(object sender, RoutedEventArgs e)
        {
            // Focus is read before the layout changes and given back to the QR label afterwards if
            // it had it.
            bool isqrcodeLabelFocused = this.qrcodeLabel.IsFocused;
            this.qrCodeGrid.Width = 624;
            this.inviteLabel.FontSize = 30;
            this.invitecodeRow.Height = new GridLength(46 * CVM.HeightScale / 768);
            this.invitecodeVbox.VerticalAlignment = VerticalAlignment.Bottom;
            this.inviteCodePanel.Height = 46;
            this.inviteCodeLabel.FontSize = 30;

            Globals.ThisAddIn.QRCodeZoomed(this.replay ? 102 : 2);
            // Cleared so a later user toggle reports a plain code.
            this.replay = false;

            if (isqrcodeLabelFocused)
            {
                this.qrcodeLabel.Focus();
            }
        }

        /// <summary>
        /// Applies the normal layout (QR grid 480 wide, invite row 100 px at HeightScale 768) and
        /// reports 1, or 101 for a replay.
        /// </summary>
        private void ZoomUnchecked(object sender, RoutedEventArgs e)
        {
            bool qrcodeLabelFocused = this.qrcodeLabel.IsFocused;
            this.qrCodeGrid.Width = 480;
            this.inviteLabel.FontSize = 34;
            this.invitecodeRow.Height = new GridLength(100 * CVM.HeightScale / 768);
            this.invitecodeVbox.VerticalAlignment = VerticalAlignment.Top;
            this.inviteCodePanel.Height = 80;
            this.inviteCodeLabel.FontSize = 64;

            Globals.ThisAddIn.QRCodeZoomed(this.replay ? 101 : 1);
            this.replay = false;

            if (qrcodeLabelFocused)
            {
                this.qrcodeLabel.Focus();
            }
        }

        private void button_ShowFullScreen_Click(object sender, RoutedEventArgs e)
        {
            this.SetPadState(true);
        }

        /// <summary>
        /// Pauses the countdown and resets hover tracking before switching; true shows the full
        /// pad, false the minimized bar.
        /// </summary>
        public void SetPadState(bool fullScreen)
        {
            if (this._launch_CountDown != null)
                this._launch_CountDown.Change(Timeout.Infinite, Timeout.Infinite);
            this.SetState_MouseLeave();

            try
            {
                if (fullScreen)
                {
                    MinimizationGrid.Visibility = Visibility.Collapsed;
                    MainGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    MinimizationGrid.Visibility = Visibility.Visible;
                    MainGrid.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only in the minimized state; the first tick comes one second after starting or
        /// restarting.
        /// </summary>
        private void StartLaunchCountDown()
        {
            if (this.MinimizationGrid.Visibility == Visibility.Visible)
            {
                if (this._launch_CountDown == null)
                {
                    this._launch_CountDown = new Timer(new TimerCallback(this.LaunchCountDown_Tick), this, 1000, 1000);
                }
                else
                {
                    this._launch_CountDown.Change(1000, 1000);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; the timer is stopped first and re-armed only while time
        /// remains, so ticks never overlap.
        /// </summary>
        private void LaunchCountDown_Tick(Object sender)
        {
            this._launch_CountDown.Change(Timeout.Infinite, Timeout.Infinite);

            this._launch_RemainingTime--;
            // With 2 seconds left, the first tick leaves 1 and re-arms, and the second reaches 0
            // and launches, unless the pointer rests on the full-screen button for under 2
            // seconds; then the timer stays stopped and MouseLeave or the hover counter launches.
            if (this._launch_RemainingTime <= 0)
            {
                if (! this._btnShowFullScreen_IsMouseOver || this._btnShowFullScreen_MouseHoverTime >= 2 )
                {
                    this.Dispatcher.Invoke(new System.Action(delegate()
                        {
                            this.LaunchPresentation();
                        }));
                }
            }
            else
            {
                this._launch_CountDown.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Counts still seconds over the full-screen button, stopping at 3, and re-arms each second
        /// until the count reaches 2 after the countdown has finished.
        /// </summary>
        private void BtnMouseHoverCounter_Tick(Object sender)
        {
            this._btnShowFullScreen_MouseHoverCounter.Change(Timeout.Infinite, Timeout.Infinite);

            if (this._btnShowFullScreen_MouseHoverTime <= 2) this._btnShowFullScreen_MouseHoverTime++;
            if (this._btnShowFullScreen_MouseHoverTime >= 2 && (_launch_RemainingTime <= 0))
            {
                // Runs the leave logic on the UI thread, which resets hover state and launches if
                // the pad is still minimized.
                this.Dispatcher.Invoke(new System.Action(delegate()
                    {
                        this.button_ShowFullScreen_MouseLeave(this, null);
                    }));
            }
            else
            {
                this._btnShowFullScreen_MouseHoverCounter.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Clicking the bottom bar launches at once, subject to the button being enabled.
        /// </summary>
        private void grid_Bottom_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.LaunchPresentation();
        }

        /// <summary>
        /// Starts or restarts the hover counter with its first tick one second later.
        /// </summary>
        private void button_ShowFullScreen_MouseEnter(object sender, MouseEventArgs e)
        {
            this._btnShowFullScreen_IsMouseOver = true;
            if (this._btnShowFullScreen_MouseHoverCounter == null)
            {
                this._btnShowFullScreen_MouseHoverCounter = new Timer(new TimerCallback(this.BtnMouseHoverCounter_Tick), this, 1000, 1000);
            }
            else
            {
                this._btnShowFullScreen_MouseHoverCounter.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Leaving after the countdown has finished launches, but only while the pad is minimized.
        /// </summary>
        private void button_ShowFullScreen_MouseLeave(object sender, MouseEventArgs e)
        {
            this.SetState_MouseLeave();

            if (this._launch_RemainingTime <= 0 && this.MainGrid.Visibility != Visibility.Visible)
            {
                this.Dispatcher.Invoke(new System.Action(delegate()
                    {
                        this.LaunchPresentation();
                    }));
            }
        }

        /// <summary>
        /// The hover time is reset only when the counter timer exists.
        /// </summary>
        private void SetState_MouseLeave()
        {
            this._btnShowFullScreen_IsMouseOver = false;

            if (this._btnShowFullScreen_MouseHoverCounter != null)
            {
                this._btnShowFullScreen_MouseHoverCounter.Change(Timeout.Infinite, Timeout.Infinite);
                this._btnShowFullScreen_MouseHoverTime = 0;
            }
        }

        /// <summary>
        /// Any movement restarts the still-time count, so moving the pointer over the button holds
        /// back an expired countdown until it rests for 2 ticks or leaves.
        /// </summary>
        private void button_ShowFullScreen_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._btnShowFullScreen_IsMouseOver)
                this._btnShowFullScreen_MouseHoverTime = 0;
        }
    }
}
