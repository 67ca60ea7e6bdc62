using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    /// <summary>
    /// Floating button strip beside the selected MOOC video shape of a document window. Its
    /// button opens the video preview pane for that video.
    /// </summary>
    public class MOOCVideoButtons : Window
    {
        private const int ButtonWidth = 37;
        private const int ButtonHeight = 48;

        private PowerPoint.DocumentWindow docWnd;
        private PowerPoint.Shape videoShape;
        private int videoID = -1;
        private bool closed = false;

        public MOOCVideoButtons(PowerPoint.DocumentWindow wnd)
        {
            this.docWnd = wnd;
            this.Topmost = true;
            this.WindowStyle = WindowStyle.None;
            this.ShowInTaskbar = false;
            this.ShowActivated = false;
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;

            Button previewBtn = new Button();
            previewBtn.Width = ButtonWidth;
            previewBtn.Height = ButtonHeight;
            previewBtn.Content = "\u25B6";
            previewBtn.Click += PreviewBtn_Click;
            StackPanel panel = new StackPanel();
            panel.Children.Add(previewBtn);
            this.Content = panel;

            this.Closed += (s, e) => this.closed = true;
        }

        /// <summary>
        /// False once the window is closed or its document window has gone; the caller then makes
        /// a new strip for the active window.
        /// </summary>
        public bool CanWork
        {
            get
            {
                if (this.closed || this.docWnd == null)
                    return false;
                try
                {
                    return this.docWnd.Presentation != null;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Shows the strip at the top right corner of the shape, converted from slide points to
        /// screen pixels and then to device-independent units.
        /// </summary>
        public void ShowWindow(int videoId, PowerPoint.Shape shape)
        {
            this.videoID = videoId;
            this.videoShape = shape;
            try
            {
                double dpiScale;
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    dpiScale = g.DpiX / 96.0;
                }
                this.Left = this.docWnd.PointsToScreenPixelsX(shape.Left + shape.Width) / dpiScale;
                this.Top = this.docWnd.PointsToScreenPixelsY(shape.Top) / dpiScale;
            }
            catch
            { }
            this.Visibility = Visibility.Visible;
            this.Show();
        }

        public void CollapseWindow()
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void PreviewBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.videoShape == null)
                return;
            this.CollapseWindow();
            Globals.ThisAddIn.GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(this.videoID, this.videoShape);
            Globals.ThisAddIn.ShowVideoPreviewWithSelectedShape();
        }
    }
}
