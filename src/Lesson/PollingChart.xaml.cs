/*
 * A WPF user control that shows one poll's results as a column chart, with the answer text and an
 * optional countdown label. The host calls SetLoadingData with a poll ID, which clears the
 * previous chart and answer. ShowDataResult then posts that ID with the active user's credentials
 * and binds the returned values to the chart, or shows a message when the request or the response
 * fails. SetParent must be called with an NTWin before the control can be closed. DoKeyDown lets
 * the host route Enter or Escape to the close button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Rain.Lesson
{
    /// <summary>
    /// PollingChart.xaml 的交互逻辑
    /// </summary>
    public partial class PollingChart : UserControl, ILoadingData, IWin
    {
        /// <summary>
        /// Hosting window, set by SetParent; closeBtn_Click hides it and casts it to NTWin.
        /// </summary>
        private Window parentWin;
        private bool dataComplete;
        #region 倒计时显隐位置相关
        /// <summary>倒计时距离顶部距离</summary>
        private const double CountdownTop = 5;
        /// <summary>倒计时文字大小</summary>
        private const double CountdownIconSize = 45;
        #endregion

        /// <summary>
        /// ShowDataResult queries results only while this is positive.
        /// </summary>
        public int PollingID
        {
            get;
            set;
        }

        public PollingChart()
        {
            InitializeComponent();
        }

        public bool IsDataCollectComplete()
        {
            return this.dataComplete;
        }

        /// <summary>
        /// Clears the chart binding and the answer text so the previous poll's results stay hidden
        /// until ShowDataResult loads the new ones.
        /// </summary>
        public void SetLoadingData(int id)
        {
            this.PollingID = id;
            this.ColumnChart.DataContext = null;
            this.answerLabel.Content = "";
        }

        public void SetParent(Window win)
        {
            this.parentWin = win;
        }

        public void ShowDataResult()
        {
            // A zero or negative ID leaves the view unchanged and sends no request.
            if (PollingID > 0)
            {
                var user = Globals.ThisAddIn.ActiveUser;
                // The request sends the active user's ID and auth token together with the poll
                // number.
                var apiRet = Utils.PostJSON("/api/lesson_problem_results", new { user_id = user.UserID, auth = user.Auth, api_ver = "1.0", num = PollingID }, 0, 0);
                if (apiRet.OK)
                {
                    try
                    {
                        var result = new ProblemResultsRet();
                        // A malformed response makes PopulateObject throw, and the catch below
                        // reports it as a generic failure.
                        Newtonsoft.Json.JsonConvert.PopulateObject(apiRet.Response, result);
                        // When OK is false, the server's Msg is shown and the chart keeps its
                        // current binding.
                        if (result.OK)
                        {
                            this.answerLabel.Content = result.Answer;
                            // The server supplies the y-axis step, so tick spacing follows the
                            // returned counts.
                            yAxis.Interval = result.Interval;
                            ColumnChart.DataContext = result.ValueList;
                        }
                        else
                            Globals.ThisAddIn.ShowMessage(result.Msg, null, false);
                    }
                    catch
                    {
                        Globals.ThisAddIn.ShowMessage("操作失败，请重试", null, false);
                    }
                }
                else
                {
                    // This branch handles a failed request, which is separate from a bad response.
                    Globals.ThisAddIn.ShowMessage("网络连接失败，请重试", null, false);
                }
            }
        }

        /// <summary>
        /// Hides the host, restores the slide show pointer through NTWin, then shows the danmaku
        /// curtain again; SetParent must already have supplied an NTWin.
        /// </summary>
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.parentWin.Hide();
            ((NTWin)this.parentWin).ResetSlideShowPointerType();
            Globals.ThisAddIn.ShowDanmakuCurtain();
        }

        /// <summary>
        /// 清空数据（表格清空及坐标区域填充），方便切换
        /// </summary>
        public void ClearData()
        {
            this.ColumnChart.DataContext = null;
            // The summary calls this a clear that also fills the axis area, so an empty list is
            // bound rather than leaving the binding null.
            var emptyList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, int>>();
            ColumnChart.DataContext = emptyList;
        }

        #region 倒计时显示相关
        /// <summary>
        /// 针对比例，设置倒计时标签显示位置
        /// </summary>
        /// <param name="scale">比例，如1:1栏传1，2:1栏传0.5</param>
        internal void SetTimeLimitPosition(double scale, ImageSource imageSrc)
        {
            // Every size is derived from the two constants. For example, scale 0.5 gives a top
            // margin of 2.5 and a singleSize of 22.5, so the border is 27 high and 101.25 wide,
            // the panel is 45 high and the font is 22.5.
            this.borderTimeCountDown.Margin = new Thickness(0, CountdownTop * scale, 0, 0);

            var singleSize = CountdownIconSize * scale;
            this.borderTimeCountDown.Height = singleSize * 1.2;
            this.borderTimeCountDown.Width = singleSize * 4.5;
            this.panelTimeCountDown.Height = singleSize * 2;
            this.labelTimeCountDown.FontSize = singleSize;

            this.imageTimeCountDown.Source = imageSrc;
            this.imageTimeCountDown.Width = singleSize;
            this.imageTimeCountDown.Height = singleSize;
        }

        /// <summary>
        /// 展示倒计时标签
        /// </summary>
        /// <param name="content">标签内容</param>
        internal void ShowTimeLimitLabel(string content)
        {
            // Null or empty content hides the label instead of showing an empty border.
            if (string.IsNullOrEmpty(content))
            {
                HideTimeLimitLabel();
                return;
            }

            this.labelTimeCountDown.Content = content;
            this.borderTimeCountDown.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 隐藏计时标签
        /// </summary>
        internal void HideTimeLimitLabel()
        {
            // Hidden keeps the label's layout space, so surrounding elements do not move when the
            // countdown toggles.
            this.borderTimeCountDown.Visibility = Visibility.Hidden;
        }
        #endregion

        internal void DoKeyDown(KeyEventArgs e)
        {
            // Acts only while the control is visible and no earlier handler has taken the key.
            if (this.Visibility == Visibility.Visible && !e.Handled)
            {
                // Any modifier, such as Ctrl+Enter, makes the key pass through untouched.
                if (e.KeyboardDevice.Modifiers != ModifierKeys.None) return;
                switch (e.Key)
                {
                    case Key.Enter:
                    case Key.Escape:
                        // Enter and Escape both close the control, but only while the close button
                        // is enabled; the key is marked handled in either case.
                        if (this.closeBtn.IsEnabled)
                        {
                            this.closeBtn_Click(this.closeBtn, null);
                        }
                        e.Handled = true;
                        break;
                }
            }
        }
    }
}
