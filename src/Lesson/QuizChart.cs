/*
 * Shows quiz results as a square pie chart sized to fit the control. On Loaded, the pie's side
 * becomes the smaller render dimension minus 100, and a margin places it along the longer side.
 * ShowDataResult posts the user's id, auth and the quiz id to the quiz results endpoint. On a
 * reply that parses, it stores the finished flag and hands the data collection to the chart, so
 * IsDataCollectComplete reflects the last successful fetch. The close button hides the window
 * supplied through SetParent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using PieControls;
using Newtonsoft.Json;

namespace Rain.Lesson
{
    /// <summary>
    /// QuizChart.xaml 的交互逻辑
    /// </summary>
    public partial class QuizChart : UserControl, ILoadingData, IWin
    {
        private Window parentWin;

        public int QuizID { get; set; }
        private bool dataComplete;

        public QuizChart()
        {
            InitializeComponent();
            this.Loaded += QuizChart_Loaded;
        }

        private void QuizChart_Loaded(object sender, RoutedEventArgs e)
        {
            // The sizing runs only once, on Loaded, so later resizes keep the first layout. For a
            // 600x400 render size, width is 400 and the pie becomes 300x300.
            double width = Math.Min(this.RenderSize.Width, this.RenderSize.Height);
            this.chart.PieHeight = this.chart.PieWidth = width - 100;
            // The first branch is taken when height is the smaller side or the sides are equal.
            // For 600x400 it gives a left margin of (600 - 300*1.25)/2 = 112.5 and a top of 50.
            // For 300x500 the else branch gives a 200 pie, a left of 50 and a top of (500-200)/2 =
            // 150.
            if(width == this.RenderSize.Height)
                this.chart.Margin = new Thickness(
                        (this.RenderSize.Width - (this.chart.PieWidth * 1.25)) / 2, 50, 0, 0);
            else
                this.chart.Margin = new Thickness(
                        50, (this.RenderSize.Height - this.chart.PieHeight) / 2, 0, 0);
        }

        public void ShowDataResult()
        {
            // An id of zero or below sends no request and leaves the chart and the finished flag
            // unchanged.
            if (QuizID > 0)
            {
                RainUser ret = Globals.ThisAddIn.ActiveUser;
                var aret = Utils.PostJSON(Rain.Conf.Config.API_HOST + "lesson_quiz_results", new { id = ret.UserID, auth = ret.Auth, ver = "0.3", quizId = QuizID });
                if (aret.OK)
                {
                    try
                    {
                        QuizResultsRet rs = new QuizResultsRet();
                        JsonConvert.PopulateObject(aret.Response, rs);
                        // The finished flag is only updated when the response parses. A failed
                        // request or bad JSON keeps the previous value.
                        this.dataComplete = rs.QuizFinished;
                        this.chart.Data = rs.collection;
                    }
                    catch (Exception e)
                    {
                        var str = e.Message;
                    }
                }
            }
        }

        public void SetLoadingData(int id)
        {
            QuizID = id;
        }

        public bool IsDataCollectComplete() { return this.dataComplete; }

        public void SetParent(Window win)
        {
            this.parentWin = win;
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // SetParent must have been called first, since parentWin is otherwise null.
            this.parentWin.Hide();
        }

    }
}
