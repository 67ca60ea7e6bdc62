/*
 * Shows a network notice panel in a borderless, transparent, topmost window pinned to the top-left
 * corner of the screen and sized from Utils.normalHeight and Utils.normalWidth. The panel sits in
 * a 520 by 55 rounded border, centred horizontally 5 pixels below the window's top edge.
 * SetMessage fills the panel and then shows the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace Rain
{
    class MsgNetWin: Window
    {
        private Border border = new Border();
        private MessageNet msgContent = new MessageNet();

        public MsgNetWin()
        {
            this.Topmost = true;          //窗口是否置顶
            this.WindowStyle = WindowStyle.None;          //窗口样式无 
            this.ShowInTaskbar = false;                   //不现实在任务栏 
            this.AllowsTransparency = true;               //允许透明 
            this.Height = Utils.normalHeight;       //窗体高度 
            this.Width = Utils.normalWidth;        //窗体宽度 
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = 0;
            this.Top = 0;
            this.Background = System.Windows.Media.Brushes.Transparent;//透明色
            this.border.BorderThickness=new Thickness(1);
            this.border.CornerRadius = new CornerRadius(10);
            // Alpha is 0x00, so the one-pixel outline of the rounded frame is fully transparent.
            this.border.BorderBrush = new SolidColorBrush(Color.FromArgb(0x00, 0xFF, 0xFF, 0xCC));
            this.msgContent.ParentWin=this;
            this.border.HorizontalAlignment = HorizontalAlignment.Center;
            this.border.VerticalAlignment = VerticalAlignment.Top;
            this.border.Margin=new Thickness(0,5,0,0);
            this.border.Height = 55;
            this.border.Width = 520;

            this.border.Child = this.msgContent;

            this.Content = this.border;
        }

        public void SetMessage(string msg, string btnText, string closeText)
        {
            // Content is assigned again before showing, so the border is back in place even if
            // Content was changed after construction.
            this.Content = this.border;
            msgContent.SetMessage(msg, btnText, closeText);
            this.Show();
        }
    }
}
