/*
 * Shows a warning panel in a borderless, transparent, topmost window kept out of the taskbar,
 * which can hide itself after a delay. The window starts with an empty canvas. SetMessage swaps in
 * the sized border that holds the panel, shows the window and, for a positive delay, arms a
 * thread-pool timer. That timer's callback marshals Hide onto the window's dispatcher, and hiding
 * the window by any route disarms the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;

namespace Rain
{
    class MessageWin: Window
    {
        private Timer _closeCountDown;

        private Border border = new Border();
        private MessageContent msgContent = new MessageContent();
        private Canvas defaultCanvas = new Canvas();

        public MessageWin()
        {
            this.Topmost = true;          //窗口是否置顶
            this.WindowStyle = WindowStyle.None;          //窗口样式无 
            this.ShowInTaskbar = false;                   //不现实在任务栏 
            this.AllowsTransparency = true;               //允许透明 
            this.ResizeMode = ResizeMode.NoResize;
            this.Background = System.Windows.Media.Brushes.Transparent;//透明色
            this.msgContent.ParentWin=this;
            this.border.HorizontalAlignment = HorizontalAlignment.Center;
            this.border.VerticalAlignment = VerticalAlignment.Center;
            this.border.Height = 195;
            this.border.Width = 536;

            this.border.Child = this.msgContent;

            this.Content = this.defaultCanvas;

            // Created disarmed: Timeout.Infinite for both arguments means no first tick and no
            // repeat until Change is called.
            this._closeCountDown = new Timer(CloseCountDown, null, Timeout.Infinite, Timeout.Infinite);
            this.IsVisibleChanged += MessageWin_IsVisibleChanged;
        }

        private void MessageWin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.Visibility != Visibility.Visible)
            {
                this._closeCountDown.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void CloseCountDown(object state) {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Hide();
            }));
        }

        public void SetMessage(string msg, string btnText, bool showOK, int closeCountDown=-1)
        {
            this.Content = this.border;
            msgContent.SetMessage(msg, btnText, showOK);
            this.Show();

            // The delay is used as both due time and period, so 5000 hides the window after 5 s;
            // the hide then triggers the visibility handler, which disarms the timer before it can
            // repeat.
            if (closeCountDown > 0)
                this._closeCountDown.Change(closeCountDown, closeCountDown);
        }
    }
}
