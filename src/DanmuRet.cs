/*
 * Requests one page of danmu messages for the active user and lesson and reads the reply into
 * itself in two passes. The first pass fills the envelope fields inherited from RainDataRet; only
 * when its OK flag is set does the second pass read the Data payload, filling Direction, Rest_num,
 * Response_num and Danmu_List. GetDanmuList returns the resulting list.
 */
using Newtonsoft.Json;
using Rain;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;

namespace Rain
{
    public class DanmuRet:RainDataRet
    {
        public int Direction;
        public int Rest_num;
        public int Response_num;

        public List<DanmuInfo> Danmu_List;

        public DanmuRet()
        {
            Danmu_List = new List<DanmuInfo>();
        }

      /// <summary>
      /// 获取最新的弹幕消息列表
      /// </summary>
      /// <param name="start">起始弹幕Id</param>
      /// <param name="count">弹幕数量</param>
      /// <returns></returns>
        public List<DanmuInfo> GetDanmuList(int start, int count)
        {
            RainUser user = Globals.ThisAddIn.ActiveUser;
            // The body carries the user's id and session token, the current culture name, the
            // paging start id and page size, and the active lesson's id.
            var data = new { user_id = user.UserID, session_token = user.Auth,api_ver="1.2",lang= ResourcesManager.CurrentUsedCultureName, danmu_start = start,danmu_count=count,lesson_id=Globals.ThisAddIn.ActiveLesson.ID,need_recent=0 };
            string url = "/api/danmu/danmu_list";//接口地址
            int timeOut = 100000;//超时时间
            CallRet ret = Utils.PostJSON(url, data, timeOut);
            // Reset before parsing so that a failed call returns an empty list rather than the
            // previous page; DanmuManager treats an empty list as the end of paging.
            Danmu_List = new List<DanmuInfo>();
            if (ret.OK)
            {
                // Parse errors are swallowed, and whatever Danmu_List holds at that point is
                // returned.
                try
                {
                    JsonConvert.PopulateObject(ret.Response, this);
                    if (this.OK)
                    {
                        JsonConvert.PopulateObject(this.Data.ToString(), this);
                    }
                }
                catch
                {
                }

            }
            return Danmu_List;

        }


    }
}
