/*
 * Shows a server-reported result for a lesson problem as an answer label and a column chart.
 * SetLoadingData stores the problem id and clears the label and chart. ShowDataResult then posts
 * the active user's id, auth and that problem id to the problem results endpoint, and on a
 * successful reply fills the label, the axis interval and the chart data. The close button hides
 * the window passed to SetParent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Newtonsoft.Json;

namespace Rain.Lesson
{
    /// <summary>
    /// ProblemChart.xaml 的交互逻辑
    /// </summary>
    public partial class ProblemChart : UserControl, ILoadingData, IWin
    {
        private Window parentWin;
        public int ProblemID { get; set; }

        /// <summary>
        /// Nothing in this class assigns dataComplete, so IsDataCollectComplete keeps returning its
        /// initial false.
        /// </summary>
        private bool dataComplete = false;

        public ProblemChart()
        {
            InitializeComponent();
            ColumnChart.DataContext = null;
            this.DataContext = this;
        }
        public void SetLoadingData(int id)
        {
            ProblemID = id;
            ColumnChart.DataContext = null;
            answerLabel.Content = "";
        }

        public void ShowDataResult()
        {
            // An id of zero or below sends no request and leaves the cleared label and chart as
            // they are.
            if (ProblemID > 0)
            {
                RainUser ret = Globals.ThisAddIn.ActiveUser;
                var aret = Utils.PostJSON(Rain.Conf.Config.API_HOST + "lesson_problem_results", new { id = ret.UserID, auth = ret.Auth, ver = "0.3", problemId = ProblemID });
                if (aret.OK)
                {
                    try
                    {
                        ProblemResultsRet rs = new ProblemResultsRet();
                        // If the JSON does not parse, the catch below is reached before the label
                        // or chart is touched, so both keep their earlier values.
                        JsonConvert.PopulateObject(aret.Response, rs);
                        answerLabel.Content = rs.Answer;
                        yAxis.Interval = rs.Interval;
                        ColumnChart.DataContext = rs.ValueList;
                    }
                    catch (Exception e)
                    {
                        var x = e.Message;
                    }
                }
            }
        }

        public bool IsDataCollectComplete() { return this.dataComplete; }

        public void SetParent(Window win)
        {
            this.parentWin = win;
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // SetParent must have been called first; otherwise parentWin is null here.
            this.parentWin.Hide();
        }

    }
}
