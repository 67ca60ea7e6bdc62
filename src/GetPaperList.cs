/*
 * Fetches the active user's quiz papers for the active lesson and fills PaperDirectRet's three
 * PaperDirect lists in place. One endpoint is posted with or without a direct field, and the reply
 * is parsed in two passes: first the envelope into the inherited fields, then the Data payload
 * into the lists. Any failure leaves the lists as they were.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rain
{
    public class PaperDirectRet : RainDataRet
    {
        public List<PaperDirect> directory;
        public List<PaperDirect> papers;
        public List<PaperDirect> quizzes;

        /// <summary>
        /// The lists start empty so that callers can read them even when the request or parsing
        /// fails.
        /// </summary>
        public PaperDirectRet()
        {
            directory = new List<PaperDirect>();
            papers = new List<PaperDirect>();
            quizzes = new List<PaperDirect>();
        }

        /// <summary>
        /// The default of -1 sends no direct field at all; any other value, including 0 or a
        /// negative number, is sent as direct.
        /// </summary>
        public void GetPaperQuizDirect(int directID = -1)
        {
            RainUser ru = Globals.ThisAddIn.ActiveUser;
            CallRet ret = null;
            if (directID == -1)
            {
                ret = Utils.PostJSON("/v/quiz/ppt_own_papers",
                                     new
                                     {
                                         userid = ru.UserID,
                                         auth = ru.Auth,
                                         api = "1.2",
                                         culture = ResourcesManager.CurrentUsedCultureName,
                                         lessonid = Globals.ThisAddIn.ActiveLesson.ID
                                     });
            }
            else
            {
                ret = Utils.PostJSON("/v/quiz/ppt_own_papers",
                                     new
                                     {
                                         userid = ru.UserID,
                                         auth = ru.Auth,
                                         api = "1.2",
                                         culture = ResourcesManager.CurrentUsedCultureName,
                                         lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                         direct = directID
                                     });
            }
            if (ret.OK)
            {
                try
                {
                    // This first pass fills the inherited OK flag and Data from the envelope; the
                    // second pass only runs when OK is set, and its matching keys land in
                    // directory, papers and quizzes. Exceptions from either pass are swallowed.
                    JsonConvert.PopulateObject(ret.Response, this);
                    if (OK)
                    {
                        JsonConvert.PopulateObject(Data.ToString(), this);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public class PaperDirect
    {
        public int count;
        public string create_time;
        public string update_time;
        public string publish_time;

        public int id;
        public string title;
        public bool quiz_end;
    }
}
