/*
 * Fetches the results of one quiz from the server and copies them into public fields for a pie
 * chart: the segment collection, finished and scoring flags, and the publish and deadline times. A
 * failure leaves Failed set, records a negative RequestStatus and shows a localized or server
 * message. The same message is shown only once in a row, until a success or ResumeErrorRecord
 * clears the record.
 */
using Rain.Lesson;
using Rain.PieControls;
using System;

namespace Rain
{
    public class PieCResManager
    {
        public bool IsQuizFinished;
        public PieDataCollection<PieSegment> Collection;
        public int QuizID;
        public bool HasScore;
        public bool NoTurnin;
        public string Deadline;

        public string PublishTime;
        public DateTime LocalPublishTime;



        public bool Failed;

        /// <summary>
        /// -1 means no recorded error; -2 marks a reply that could not be processed, -3 a failed
        /// request, and any other value is the status the server sent with its error.
        /// </summary>
        internal int RequestStatus = -1;

        /// <summary>
        /// Last error message shown; compared case-insensitively so a repeated error is not shown
        /// again.
        /// </summary>
        private string LastErrorMsgForQuizResult = null;
        public PieCResManager()
        {

        }

        /// <summary>
        /// FOR DEBUG
        /// </summary>
        private void mimicData()
        {
            // Collection must already be set; segment i gets i + 1, so three segments get 1, 2 and
            // 3.
            for (int i = 0; i < Collection.Count; i++)
            {
                Collection[i].Value = i + 1;
            }
        }
        public void SetRandomData()
        {
            mimicData();
        }

        /// <summary>
        /// Does nothing unless QuizID is positive.
        /// </summary>
        public void GetQuizResult()
        {
            if (QuizID > 0)
            {
                string failedtip1 = "";
                string failedtip3 = "";

                // Invoke blocks until the UI dispatcher has read both localized strings, so they
                // are ready before any failure branch uses them.
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(()=>
                {
                    failedtip1 = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue("failedtip1", true);
                    failedtip3 = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue("failedtip3", true);
                }));
                RainUser user = Globals.ThisAddIn.ActiveUser;
                // Set first, so every path except full success leaves it true.
                Failed = true;
                var data = new { user_id = user.UserID, session_token = user.Auth, api_ver = "1.2" , lang= (ResourcesManager.CurrentUsedCultureName), quiz_id = QuizID };
                CallRet ret = Utils.PostJSON("/api/lesson_quiz_results", data, 100000);

                if (ret.OK)
                {
                    try
                    {
                        QuizResultsRet quizRet = new QuizResultsRet();

                        Newtonsoft.Json.JsonConvert.PopulateObject(ret.Response, quizRet);

                        if (quizRet.OK)
                        {
                            this.IsQuizFinished = quizRet.QuizFinished;
                            // HasScore and NoTurnin store the negations of the reply's flags.
                            this.HasScore = !quizRet.IsAllPoll;
                            this.NoTurnin = !quizRet.AllPollAnswered;
                            this.Collection = quizRet.collection;

                            this.PublishTime = quizRet.PublishTime;
                            this.Deadline = quizRet.Deadline;
                            try
                            {
                                // Shifts the server publish time by the gap between the local
                                // clock and the server time DT, so it reads on the local clock.
                                // For example, publish 10:00:00, DT 10:05:00 and local now
                                // 10:07:00 give a two-minute gap and a local publish time of
                                // 10:02:00.
                                this.LocalPublishTime = DateTime.ParseExact(quizRet.PublishTime, "yyyy-MM-dd HH:mm:ss", null);
                                TimeSpan ts = DateTime.Now - DateTime.ParseExact(quizRet.DT, "yyyy-MM-dd HH:mm:ss", null);
                                this.LocalPublishTime = this.LocalPublishTime.AddMilliseconds(ts.TotalMilliseconds);
                            }
                            catch {
                                // A missing or unparsable DT falls back to the raw publish time;
                                // an unparsable PublishTime throws from here into the outer catch,
                                // leaving the fields above already updated and Failed true.
                                this.LocalPublishTime = DateTime.ParseExact(quizRet.PublishTime, "yyyy-MM-dd HH:mm:ss", null);
                            }
                            // Success clears the error record so that the next failure is shown
                            // again.
                            this.Failed = false;
                            RequestStatus = -1;
                            LastErrorMsgForQuizResult = null;
                        }
                        else
                        {
                            // Server-reported errors are shown only if their text differs from the
                            // last one shown.
                            if (!String.Equals(LastErrorMsgForQuizResult, quizRet.Msg, StringComparison.OrdinalIgnoreCase))
                            {
                                RequestStatus = quizRet.Status;
                                LastErrorMsgForQuizResult = quizRet.Msg;
                                Globals.ThisAddIn.ShowMessage(LastErrorMsgForQuizResult);
                            }
                        }

                    }
                    catch
                    {
                        // Any exception while reading the reply is recorded as -2 and shows the
                        // first localized failure text once.
                        if (!String.Equals(LastErrorMsgForQuizResult, failedtip1, StringComparison.OrdinalIgnoreCase))
                        {
                            RequestStatus = -2;
                            LastErrorMsgForQuizResult = failedtip1;
                            Globals.ThisAddIn.ShowMessage(LastErrorMsgForQuizResult);
                        }
                    }
                }
                else
                {
                    // A failed request is recorded as -3 and shows the other localized failure
                    // text once.
                    if (!String.Equals(LastErrorMsgForQuizResult, failedtip3, StringComparison.OrdinalIgnoreCase))
                    {
                        RequestStatus = -3;
                        LastErrorMsgForQuizResult = failedtip3;
                        Globals.ThisAddIn.ShowMessage(LastErrorMsgForQuizResult);
                    }
                }
            }
        }

        /// <summary>
        /// Forgets the last shown error, so the next failure is shown even if its message repeats.
        /// </summary>
        internal void ResumeErrorRecord()
        {
            LastErrorMsgForQuizResult = null;
            RequestStatus = -1;
        }
    }
}
