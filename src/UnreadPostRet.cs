/*
 * Asks the server how many posts for a lesson are unread. Returns 0 without a request when
 * lessonid is 0 or less; otherwise it returns Unread_num, which stays at its current value, 0 for
 * a fresh instance, when the call or parsing fails.
 */
using Newtonsoft.Json;

namespace Rain
{
    public class UnreadPostRet : RainDataRet
    {
        public int Unread_num;

        public int GetUnreadNum(int lessonid)
        {
            if (lessonid > 0)
            {
                RainUser ru = Globals.ThisAddIn.ActiveUser;
                CallRet ret = Utils.PostJSON("/v/api/tougao/teacher_pc/unread_num",
                                     new
                                     {
                                         userid = ru.UserID,
                                         auth = ru.Auth,
                                         api = "1.2",
                                         culture = ResourcesManager.CurrentUsedCultureName,
                                         lessonid = lessonid,
                                     });
                if (ret.OK)
                {
                    try
                    {
                        // The envelope is parsed first; only when it reports OK is the Data
                        // payload parsed into Unread_num.
                        JsonConvert.PopulateObject(ret.Response, this);
                        if (OK)
                        {
                            JsonConvert.PopulateObject(Data.ToString(), this);
                        }
                    }
                    catch
                    {
                    }
                }
                return Unread_num;
            }
            return 0;
        }
    }
}
