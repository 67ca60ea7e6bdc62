/*
 * Holds path-like string constants and a product-name lookup in one class. Most constants have no
 * leading slash, while CHECK_PRO, POST_LIST, POST_UNREAD_NUM, OWN_PAPERS and OWN_CARDS begin with
 * '/', so code that joins them to a base must handle both forms. XTVIDEO_INFO is a composite
 * format string whose {0} takes an id. The one computed member, PRODUCT_NAME, calls productName
 * with id 0, which picks a resource string and upper-cases it when the running host reports
 * version V15 or later.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;
using RainData;

namespace Rain.Conf
{
    /// <summary>
    /// Ppt Addin配置
    /// </summary>
    public class Config_Addin
    {
        /// <summary>
        /// 创建新的备课
        /// </summary>
        public const string NEW_COLLECTION = "new_collection";

        public const string MY_COURSE = "my_course";

        public const string NEW_LESSON = "new_lesson";

        public const string NEW_PRESENTATION = "new_presentation";

        public const string UPDATE_PRESENTATION = "update_presentation";

        /// <summary>
        /// Unlike the flat names around it, this value has a '/' and is a two-segment path rather
        /// than a single name.
        /// </summary>
        public const string CHANGE_PRESENTATION = "lesson/change_presentation";

        public const string SHOW_TEACHER_PPT = "show_teacher_ppt";

        /// <summary>
        /// 课堂测验
        /// </summary>
        public const string NEW_PAPER = "new_paper";

        public const string END_LESSON = "end_lesson";

        public const string END_PRESENTATION = "end_presentation";

        /// <summary>
        /// The value differs from the constant's name: it adds a lesson_ prefix and a plural s, so
        /// search the code by value, not by name.
        /// </summary>
        public const string QUIZ_RESULT = "lesson_quiz_results";

        public const string PROBLEM_RESULT = "lesson_problem_results";

        /// <summary>
        /// 创建新的课表
        /// </summary>
        public const string NEW_CLASSROOM = "new_classroom";

        /// <summary>
        /// 视频信息
        /// </summary>
        public const string XTVIDEO_INFO = "XTVideoInfo?id={0}";

        public const string NOW = "now";

        /// <summary>
        /// 当前课程解锁题目
        /// </summary>
        public const string LESSON_UNLOCK_PROBLEM = "lesson_unlock_problem";

        /// <summary>
        /// 获取七牛Token
        /// </summary>
        public const string Get_QINIU_TOKEN = "get_qiniu_token";

        /// <summary>
        /// 检查雨课堂更新
        /// </summary>
        public const string GET_VERSION_INFO = "get_version_info";

        /// <summary>
        /// PPT配置
        /// </summary>
        public const string PPT_CONFIG = "ppt_config";

        /// <summary>
        /// 视频网址
        /// </summary>
        public const string VIDEO_REGULAR_EXPRESSIONS = "ppt_global_config/video_re_ex";

        /// <summary>
        /// 视频帮助文档网址
        /// </summary>
        public const string VIDEO_REGULAR_SUPPORTEDSITES = "ppt_global_config/video_ss";

        /// <summary>
        /// 签到页面
        /// </summary>
        public const string SIGN_IN_LIST = "lesson_participations";

        /// <summary>
        /// 弹幕列表
        /// </summary>
        public const string DANMU_LIST = "danmu/danmu_list";
        
        /// <summary>
        /// 试卷 获得课堂测验列表
        /// </summary>
        public const string LESSON_QUIZ_LIST = "mina/lesson_quiz_list_pc/";

        /// <summary>
        /// 测验 顺序出题接口
        /// </summary>
        public const string PUBLISH_LESSON_PAPER = "publish_lesson_paper_pc";

        /// <summary>
        /// 测验 答题结果与回执
        /// </summary>
        public const string QUIZ_FINISH = "quiz/quiz_finish_pc";

        /// <summary>
        /// 课件库
        /// </summary>
        public const string RAIN_COURSEWARE = "rain_courseware/verify_rain_courseware/";

        /// <summary>
        /// 主观题结果
        /// </summary>
        public const string SUBJECTIVE_PROBLEM_RESULTS = "subjective_problem_result_list_pc";

        /// <summary>
        /// 延迟解锁
        /// </summary>
        public const string LESSON_DELAY_PROBLEM = "lesson/ppt_delay_problem";

        /// <summary>
        /// 课件库 修改文件夹
        /// </summary>
        public const string COP_CHANGE_DIRECTORY = "cop/ppt_change_directory";

        /// <summary>
        /// 小程序二维码URL
        /// </summary>
        public const string MINIP_QRCODE_URL = "ppt_global_config/minip_qrcode_url";

        public const string HELP_CENTER_URL = "ppt_global_config/help_center_url";

        /// <summary>
        /// 技术支持
        /// </summary>
        public const string HELP_TEL = "ppt_global_config/help_tel";

        /// <summary>
        /// 身份验证
        /// </summary>
        public const string CHECK_PRO = "/edu_admin/api/check_pro_ppt_valid";

        /// <summary>
        /// These last values nest several segments under a leading '/', unlike the single-segment
        /// keys near the top.
        /// </summary>
        public const string POST_LIST = "/v/api/tougao/teacher_pc/list";
        
        public const string POST_UNREAD_NUM = "/v/api/tougao/teacher_pc/unread_num";

        public const string OWN_PAPERS = "/v/quiz/ppt_own_papers";

        public const string OWN_CARDS = "/v/cards/ppt_own_collections";

        #region 产品名称
        /// <summary>
        /// Maps a product id to a display name: ids 0 to 2 pick resource strings, 3 picks a fixed
        /// literal, and any other id falls back to the same string as 0. Example: productName(7)
        /// gives the id-0 resource, then the casing rule below may apply.
        /// </summary>
        private static string productName(int pruductId)
        {
            string name = null;
            switch (pruductId)
            {
                case 0:
                    name = RainData.Properties.Resources.String_PRODUCTNAME_RAIN;
                    break;
                case 1:
                    name = RainData.Properties.Resources.String_PRODUCTNAME_THUNDER;
                    break;
                case 2:
                    name = RainData.Properties.Resources.String_PRODUCTNAME_ULTIMATE;
                    break;
                case 3:
                    // This is the only branch not read from resources, so its text does not follow
                    // the resource culture.
                    name = "RainClassroom";
                    break;
                default:
                    name = RainData.Properties.Resources.String_PRODUCTNAME_RAIN;
                    break;
            }

            // The null check lets this run before the add-in object exists; the name then keeps
            // its casing. With the host at V15 or later, it becomes upper case.
            if (Globals.ThisAddIn != null && Globals.ThisAddIn.AppVersion >= Version.V15)
            {
                name = name.ToUpper();
            }

            return name;
        }

        public static string PRODUCT_NAME
        {
            // Fixed to id 0, so callers of this property only ever get the first resource string,
            // never the other branches.
            get { return productName(0); }
        }
        #endregion
    }
}
