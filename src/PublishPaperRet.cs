/*
 * Asks the server to publish one paper of the active lesson as a quiz. On success, it rewrites the
 * passed PaperQuizInfo into that quiz.
 */
using Newtonsoft.Json;

namespace Rain
{
    public class PublishPaperRet : RainDataRet
    {
        public int quizID;
        public string quiz_publish_time;
        /// <summary>
        /// Returns false for a null paper, a failed call, a reply without OK, or any exception
        /// during parsing.
        /// </summary>
        public bool SendQuiz(ref PaperQuizInfo paper)
        {
            if (paper != null)
            {
                RainUser rainUser = Globals.ThisAddIn.ActiveUser;
                CallRet callRet = Utils.PostJSON("/api/publish_lesson_paper_pc", new { _token_user_id = rainUser.UserID, _token_auth = rainUser.Auth, ver = "1.2", language = ResourcesManager.CurrentUsedCultureName, lesson_id = Globals.ThisAddIn.ActiveLesson.ID, paper_id = paper.Paper_id });
                if (callRet.OK)
                {
                    try
                    {
                        JsonConvert.PopulateObject(callRet.Response, this);
                        if (this.OK)
                        {
                            // The data object is populated into this same instance, supplying
                            // quizID and quiz_publish_time.
                            JsonConvert.PopulateObject(this.Data.ToString(), this);
                            paper.IsPaper = false;
                            // IsPaper is cleared before Quiz_id is set. Setting QuizTime
                            // afterwards parses the server time and recomputes LocalPublishTime.
                            paper.Quiz_id = this.quizID;
                            paper.QuizTime = this.quiz_publish_time;
                            return true;
                        }
                    }
                    catch
                    { }
                }
            }
            return false;
        }

    }
}
