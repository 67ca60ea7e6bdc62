using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;

namespace Rain
{
    /// <summary>
    /// Checks the paid Rain courseware in a deck. A slide or shape of a courseware carries the
    /// courseware's METADATA tag; the server says whether the signed-in user may use it. Allowed
    /// coursewares go to the decoded list and the others to the denied list, each asked once.
    /// Whatever cannot be confirmed (no user, no answer, an unreadable answer) is refused
    /// through the exception.
    /// </summary>
    public static class RainCoursewareHelper
    {
        private const string METADATA_TAG = "METADATA";

        public static void CheckSlide(Slide slide, ref Dictionary<string, string> decoded, ref Dictionary<string, RainCourseInfo> denied, out Exception ex)
        {
            Check(PPTTagUtils.GetSlideTag(slide, METADATA_TAG), decoded, denied, out ex);
        }

        public static void CheckShape(Shape shape, ref Dictionary<string, string> decoded, ref Dictionary<string, RainCourseInfo> denied, out Exception ex)
        {
            Check(PPTTagUtils.GetShapeTag(shape, METADATA_TAG), decoded, denied, out ex);
        }

        /// <summary>
        /// The code of the signed-in user that coursewares are licensed to.
        /// </summary>
        public static string GetCurrentUserCode(out Exception ex)
        {
            ex = null;
            RainUser user = Globals.ThisAddIn.ActiveUser;
            if (user == null || user.UserID <= 0)
            {
                ex = new Exception("用户未登录");
                return null;
            }
            return user.UserID.ToString();
        }

        private static void Check(string metadata, Dictionary<string, string> decoded, Dictionary<string, RainCourseInfo> denied, out Exception ex)
        {
            ex = null;
            if (string.IsNullOrEmpty(metadata) || decoded.ContainsKey(metadata) || denied.ContainsKey(metadata))
                return;
            try
            {
                string userCode = GetCurrentUserCode(out ex);
                if (ex != null)
                    return;
                RainUser user = Globals.ThisAddIn.ActiveUser;
                CallRet ret = Utils.PostJSON("/api/" + Conf.Config.RAIN_COURSEWARE, new { user_id = user.UserID, auth = user.Auth, api_ver = "1.2", lang = ResourcesManager.CurrentUsedCultureName, user_code = userCode, metadata = metadata });
                if (!ret.OK)
                {
                    ex = ret.Exception ?? new Exception(ret.Response);
                    return;
                }
                RainDataRet verify = JsonConvert.DeserializeObject<RainDataRet>(ret.Response);
                if (verify.OK)
                    decoded[metadata] = verify.Data == null ? string.Empty : verify.Data.ToString();
                else if (verify.Status == 403)
                    denied[metadata] = new RainCourseInfo { ID = metadata };
                else
                    ex = new Exception(verify.Msg);
            }
            catch (Exception e)
            {
                ex = e;
            }
        }
    }
}
