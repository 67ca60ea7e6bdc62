/*
 * GetProblemResult reads two message labels on the add-in's dispatcher, posts the problem number
 * to the server and fills a ProblemResultsRet from the JSON reply. On success it swaps in new
 * chart columns, sets ShowAnswer and CompareCol, and clears the remembered error. On failure it
 * picks a message and status and shows the message only when the text differs from the last one.
 * ResumeErrorRecord resets that memory.
 */
using Rain.Lesson;
using System;
using System.Collections.ObjectModel;

namespace Rain
{
    /// <summary>
    /// Holds the latest answer counts of one problem for the column chart and remembers the last
    /// error shown, so repeated polling does not raise the same message twice.
    /// </summary>
    public class ColCResManager
    {
        public int ProblemID;
        public ObservableCollection<ColumnData> Collection = new ObservableCollection<ColumnData>();
        public bool ShowAnswer;
        public ColumnData CompareCol;

        /// <summary>
        /// -1 means no error is remembered; failures set -3 (call not OK), -2 (reply could not be
        /// handled) or the server's own status.
        /// </summary>
        internal int RequestStatus = -1;

        private string LastErrorMsgForProblemResult = null;

        public void GetProblemResult(int problemID)
        {
            string failedtip1 = "";
            string failedtip3 = "";
            // Invoke waits for the lambda to finish, so both tips are filled before they are used
            // below.
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                failedtip1 = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue("failedtip1", true);
                failedtip3 = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue("failedtip3", true);
            }));
            RainUser user = Globals.ThisAddIn.ActiveUser;
            CallRet ret = Utils.PostJSON("/api/lesson_problem_results", new { user_id = user.UserID, auth = user.Auth, api_ver = "1.0", num = problemID });
            // These defaults describe a failed call and are kept when ret.OK is false.
            string error = failedtip3;
            int status = -3;
            if (ret.OK)
            {
                try
                {
                    ProblemResultsRet result = new ProblemResultsRet();
                    Newtonsoft.Json.JsonConvert.PopulateObject(ret.Response, result);
                    if (result.OK)
                    {
                        // A fresh collection is filled and then swapped in, so the old Collection
                        // is untouched until the swap; a null Data gives an empty chart.
                        ObservableCollection<ColumnData> collection = new ObservableCollection<ColumnData>();
                        if (result.Data != null)
                        {
                            foreach (ProblemRusultData d in result.Data)
                            {
                                collection.Add(new ColumnData { Name = d.label, Value = d.value });
                            }
                        }
                        ProblemID = problemID;
                        Collection = collection;
                        // For example, answer "B" with RightCount 12 gives CompareCol named B with
                        // value 12; a null or empty answer sets ShowAnswer to false.
                        ShowAnswer = !string.IsNullOrEmpty(result.Answer);
                        CompareCol = new ColumnData { Name = result.Answer, Value = result.RightCount };
                        // Success clears the remembered error, so a later failure with the same
                        // text is shown again.
                        ResumeErrorRecord();
                        return;
                    }
                    error = result.Msg;
                    status = result.Status;
                }
                catch
                {
                    // Any exception inside the try, in parsing or in building the columns, ends
                    // here.
                    error = failedtip1;
                    status = -2;
                }
            }
            // The message is shown only when it differs, ignoring case, from the last one.
            if (!String.Equals(LastErrorMsgForProblemResult, error, StringComparison.OrdinalIgnoreCase))
            {
                // RequestStatus changes only together with a new message; a repeat of the same
                // text keeps the earlier status.
                RequestStatus = status;
                LastErrorMsgForProblemResult = error;
                Globals.ThisAddIn.ShowMessage(LastErrorMsgForProblemResult);
            }
        }

        /// <summary>
        /// Clears the remembered error so the next failure is shown again.
        /// </summary>
        internal void ResumeErrorRecord()
        {
            LastErrorMsgForProblemResult = null;
            RequestStatus = -1;
        }
    }
}
