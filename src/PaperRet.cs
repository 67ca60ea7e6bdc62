/*
 * Fetches the active lesson's quiz and paper lists from the server and fills Quiz_data in place.
 */
using Newtonsoft.Json;

namespace Rain
{
    public class PaperRet : RainDataRet
    {
        public LessonQuiz Quiz_data;
        public PaperRet()
        {
            this.Quiz_data = new LessonQuiz();
        }
        public void GetLessonQuizList()
        {
            RainUser rainUser = Globals.ThisAddIn.ActiveUser;
            CallRet callRet = Utils.PostJSON("/api/mina/lesson_quiz_list_pc/" + Globals.ThisAddIn.ActiveLesson.ID + "/", new { _token_user_id = rainUser.UserID, _token_auth = rainUser.Auth, ver = "1.2", language = ResourcesManager.CurrentUsedCultureName });
            if (callRet.OK)
            {
                try
                {
                    // The reply is read twice: first into this object for the OK flag and Data,
                    // then Data into Quiz_data. Any failure or exception leaves Quiz_data as it
                    // was, at first the empty lists.
                    JsonConvert.PopulateObject(callRet.Response, this);
                    if (this.OK)
                    {
                        JsonConvert.PopulateObject(this.Data.ToString(), this.Quiz_data);
                    }
                }
                catch
                { }
            }
        }

       
    }
}
