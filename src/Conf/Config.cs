/*
 * Holds the add-in's fixed settings and a few mutable switches, and defines the JSON shapes for
 * global and per-user configuration. Per-product values sit in parallel four-entry arrays indexed
 * by the RAIN, THUNDER, ULTIMATE and GLOBAL constants. Most public properties read those arrays at
 * CONFIG_INDEX, and they choose between the HTTP and HTTPS host arrays through SERVER_INDEX on
 * every access. RainUserConfig wraps a RainDanmukuConfig, whose serialized SpeedRatio is snapped
 * to one of three presets whenever it is set through SpeedIndex, Reset or SetProperties.
 * RainAPIUserConfig sends a user configuration together with the active user's identity, which it
 * reads anew on each property access.
 */
using System;
using System.Windows;


using Newtonsoft.Json;



namespace Rain.Conf
{
    #region 全局配置返回类 GlobalConfigRet<T>
    /// <summary>
    /// Reply shape for one global configuration entry: a key, a payload whose type the caller picks
    /// through T, and the entry's creation and modification times.
    /// </summary>
    public class GlobalConfigRet<T> : RainRet
    {
        public string key { get; set; }
        public T data { get; set; }
        public DateTime create_time { get; set; }
        public DateTime modify_time { get; set; }
    }
    #endregion

    #region 配置定义类 Config
    public class Config
    {
        #region 公共常量

        /// <summary>
        /// Product indexes into the per-product arrays further down; each of those arrays has
        /// exactly four entries, one per constant here.
        /// </summary>
        public const int RAIN = 0;
        public const int THUNDER = 1;
        public const int ULTIMATE = 2;
        public const int GLOBAL = 3;
        /// <summary>
        /// Fixed column used by the per-product properties; with 0 they all resolve to the RAIN
        /// entries.
        /// </summary>
        public const int CONFIG_INDEX = 0;

        /// <summary>
        /// The only values SERVER_INDEX should hold; they select the HTTPS or the HTTP host arrays.
        /// </summary>
        public const int HTTPS = 0;
        public const int HTTP = 1;

        #endregion

        #region 可调整常量

        /// <summary>
        /// Reported as ProtocolVersion in every BehaviorItem and as Version in RainAPIUserConfig
        /// requests.
        /// </summary>
        public const string VERSION = "1.2";

        
        /// <summary>
        /// Copied into a BehaviorItem's ProductVersion at the moment that item is created.
        /// </summary>
        public const string PRODUCT_VERSION = "2.2.1.396";

        public const string README_FILENAME = "V2.2.1.pptx";

        public const string LOGO_STARTLESSON = "special_logo.png";

        #endregion

        #region 服务相关名称

        /// <summary>
        /// Apart from API_KEYWORD, the names down to HELP_TEL have no leading slash; XTVIDEO_INFO
        /// is a format string that needs one argument for its {0} placeholder.
        /// </summary>
        public const string API_KEYWORD = "/api/";
        public const string NEW_COLLECTION = "new_collection";
        public const string MY_COURSE = "my_course";
        public const string NEW_LESSON = "new_lesson";
        public const string NEW_PRESENTATION = "new_presentation";
        public const string UPDATE_PRESENTATION = "update_presentation";
        public const string CHANGE_PRESENTATION = "lesson/change_presentation";
        public const string SHOW_TEACHER_PPT = "show_teacher_ppt";

        public const string NEW_PAPER = "new_paper";
        public const string END_LESSON = "end_lesson";
        public const string END_PRESENTATION = "end_presentation";
        public const string QUIZ_RESULT = "lesson_quiz_results";
        public const string PROBLEM_RESULT = "lesson_problem_results";
        public const string NEW_CLASSROOM = "new_classroom";

        public const string XTVIDEO_INFO = "XTVideoInfo?id={0}";

        public const string NOW = "now";

        public const string LESSON_UNLOCK_PROBLEM = "lesson_unlock_problem";

        public const string Get_QINIU_TOKEN = "get_qiniu_token";

        public const string GET_VERSION_INFO = "get_version_info";

        public const string PPT_CONFIG = "ppt_config";

        public const string VIDEO_REGULAR_EXPRESSIONS = "ppt_global_config/video_re_ex";

        public const string VIDEO_REGULAR_SUPPORTEDSITES = "ppt_global_config/video_ss";

        public const string SIGN_IN_LIST = "lesson_participations";

        public const string DANMU_LIST = "danmu/danmu_list";

        /// <summary>
        /// Ends with a slash, as RAIN_COURSEWARE does, unlike most names here.
        /// </summary>
        public const string LESSON_QUIZ_LIST = "mina/lesson_quiz_list_pc/";

        public const string PUBLISH_LESSON_PAPER = "publish_lesson_paper_pc";

        public const string QUIZ_FINISH = "quiz/quiz_finish_pc";

        public const string RAIN_COURSEWARE = "rain_courseware/verify_rain_courseware/";

        public const string SUBJECTIVE_PROBLEM_RESULTS = "subjective_problem_result_list_pc";

        public const string LESSON_DELAY_PROBLEM = "lesson/ppt_delay_problem";

        public const string COP_CHANGE_DIRECTORY = "cop/ppt_change_directory";

        public const string MINIP_QRCODE_URL = "ppt_global_config/minip_qrcode_url";

        public const string HELP_CENTER_URL = "ppt_global_config/help_center_url";
        
        public const string HELP_TEL = "ppt_global_config/help_tel";

        /// <summary>
        /// From here on the paths start with a slash and carry their own leading segments, rather
        /// than being bare names.
        /// </summary>
        public const string POST_LIST = "/v/api/tougao/teacher_pc/list";

        public const string POST_UNREAD_NUM = "/v/api/tougao/teacher_pc/unread_num";

        public const string OWN_PAPERS = "/v/quiz/ppt_own_papers";

        public const string OWN_CARDS = "/v/cards/ppt_own_collections";

        public const string WECHAT_LOGIN_SUCCESS = "/oauth/authentication/success";

        /// <summary>
        /// Maps a product index to its display name from the resource strings, and falls back to
        /// the RAIN name for any index outside 0 to 3; GLOBAL uses a fixed literal instead. When
        /// the add-in object exists and the host version is PPT2013 or later, the name is
        /// upper-cased, so the same index can give differently cased text on different hosts.
        /// Before Globals.ThisAddIn is set, the null check keeps the original case.
        /// </summary>
        static string productName(int pruductId)
        {
            string name = null;
            switch (pruductId)
            {
                case RAIN:
                    name = Properties.Resources.String_PRODUCTNAME_RAIN;
                    break;
                case THUNDER:
                    name = Properties.Resources.String_PRODUCTNAME_THUNDER;
                    break;
                case ULTIMATE:
                    name = Properties.Resources.String_PRODUCTNAME_ULTIMATE;
                    break;
                case GLOBAL:
                    name = "RainClassroom";
                    break;
                default:
                    name = Properties.Resources.String_PRODUCTNAME_RAIN;
                    break;
            }
            if (Globals.ThisAddIn != null && Globals.ThisAddIn.AppVersion >= Rain.ThisAddIn.ApplicationVersion.PPT2013)
            {
                name = name.ToUpper();
            }

            return name;
        }

        /// <summary>
        /// Parallel per-product tables, where entry i belongs to product index i. Entries 1 to 3 of
        /// bucket and qiniuBucketURL share one value, so those three products resolve to the same
        /// storage bucket.
        /// </summary>
        private static string[] productID = { "Rain", "Thunder", "Ultimate", "Global" };
        private static string[] bucket = { "rain", "thunder", "thunder", "thunder" };
        private static string[] qiniuBucketURL = { "http://s0.static.example/", "http://st0.static.example/", "http://st0.static.example/", "http://st0.static.example/" };
        /// <summary>
        /// Host tables for each scheme; serverHost and wsHost below pick the pair that matches
        /// SERVER_INDEX.
        /// </summary>
        private static string[] serverHost_HTTP = { "http://www.classroom.example", "http://b.classroom.example", "http://pro.classroom.example", "http://g.classroom.example" };
        private static string[] serverHost_HTTPS = { "https://www.classroom.example", "https://b.classroom.example", "https://pro.classroom.example", "https://g.classroom.example" };
        private static string[] wsHost_HTTP = { "ws://www.classroom.example/wsapp/", "ws://b.classroom.example/wsapp/", "ws://pro.classroom.example/wsapp/", "ws://g.classroom.example/wsapp/" };
        private static string[] wsHost_HTTPS = { "wss://www.classroom.example/wsapp/", "wss://b.classroom.example/wsapp/", "wss://pro.classroom.example/wsapp/", "wss://g.classroom.example/wsapp/" };

        /// <summary>
        /// Chosen anew on each read, so changing SERVER_INDEX at run time switches every derived
        /// URL. Any SERVER_INDEX other than HTTPS or HTTP yields null, and the properties that
        /// index into the result then throw NullReferenceException.
        /// </summary>
        private static string[] serverHost
        {
            get
            {
                switch (SERVER_INDEX)
                {
                    case HTTPS:
                        return serverHost_HTTPS;
                    case HTTP:
                        return serverHost_HTTP;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Same selection as serverHost, but for the ws and wss WebSocket hosts.
        /// </summary>
        private static string[] wsHost
        {
            get
            {
                switch (SERVER_INDEX)
                {
                    case HTTPS:
                        return wsHost_HTTPS;
                    case HTTP:
                        return wsHost_HTTP;
                    default:
                        return null;
                }
            }
        }


        /// <summary>
        /// Always returns the RAIN product name, whatever CONFIG_INDEX holds. RIBBON_ID appends
        /// "Ribbon" to PRODUCT_ID, which gives "RainRibbon" at index 0.
        /// </summary>
        public static string PRODUCT_NAME { get { return productName(RAIN); } }
        public static string PRODUCT_ID { get { return productID[CONFIG_INDEX]; } }
        public static string RIBBON_ID { get { return PRODUCT_ID + "Ribbon"; } }
        public static string DOWNLOAD_PAGE { get { return serverHost[CONFIG_INDEX]; } }
        public static string BUCKET { get { return bucket[CONFIG_INDEX]; } }
        public static string QINIU_BUCKET_URL { get { return qiniuBucketURL[CONFIG_INDEX]; } }


        /// <summary>
        /// SERVER_HOST, API_BASE and DOWNLOAD_PAGE all return the same host root.
        /// </summary>
        public static string SERVER_HOST { get { return serverHost[CONFIG_INDEX]; } }
        public static string API_BASE { get { return serverHost[CONFIG_INDEX] ; } }

        /// <summary>
        /// Format string with three placeholders: id, crypt and ver. The host part follows
        /// SERVER_INDEX as it stands when the property is read.
        /// </summary>
        public static string RAIN_COURSE_MARKET { get { return serverHost[CONFIG_INDEX] + "/api/rain_courseware/ppt_redirect?id={0}&crypt={1}&ver={2}&type=market"; } }

        /// <summary>
        /// Format string with four placeholders: id, crypt, ver and lang.
        /// </summary>
        public static string ADD_LINK { get { return serverHost[CONFIG_INDEX] + "/link/add_links?id={0}&crypt={1}&ver={2}&lang={3}"; } }

        /// <summary>
        /// Format string with five placeholders: id, crypt, ver, type and rc; unlike
        /// RAIN_COURSE_MARKET, the type is left to the caller.
        /// </summary>
        public static string BORV_RAIN_COURSEWARE { get { return serverHost[CONFIG_INDEX] + "/api/rain_courseware/ppt_redirect?id={0}&crypt={1}&ver={2}&type={3}&rc={4}"; } }

        public static string WECHAT_LOGIN { get { return serverHost[CONFIG_INDEX] + "/login/weixinppt/"; } }

        public static string XTCOURSE_LIST_URL { get { return serverHost[CONFIG_INDEX] + "/xtcourse/course_list"; } }


        public static string WS_HOST { get { return wsHost[CONFIG_INDEX]; } }

        #endregion

        #region 日志用字段

        /// <summary>
        /// Mutable switch that serverHost and wsHost read on every access, and that BehaviorItem
        /// copies into ServerProtocol when an item is built; it must stay HTTPS or HTTP.
        /// </summary>
        public static int SERVER_INDEX = HTTPS;

        /// <summary>
        /// When false, ImportLog gives its upload client a WebProxy with no address; when true, the
        /// client uses WebRequest.DefaultWebProxy.
        /// </summary>
        public static bool USEIEPROXY = false;

        /// <summary>
        /// Target of BehaviorLogManager.SendLog, which puts each item here as JSON.
        /// </summary>
        public static string LOG_URL = "http://log.static.example:5048/";

        public static bool IS_DEBUG = false;

        #endregion
    }

    #endregion

    #region 自定义弹幕配置类 RainDanmukuConfig
    /// <summary>
    /// Stores the speed as a continuous SpeedRatio, which is the value that gets serialized, and
    /// exposes it as one of three discrete levels through SpeedIndex.
    /// </summary>
    public class RainDanmukuConfig
    {
        internal const int SPEEDSLOW = 1;
        internal const int SPEEDMIDDLE = 2;
        internal const int SPEEDFAST = 3;

        /// <summary>
        /// Starts at the middle speed, so a new instance holds SpeedRatio 0.095.
        /// </summary>
        public RainDanmukuConfig()
        {
            this.Reset();
        }

        public void Reset()
        {
            SpeedIndex = SPEEDMIDDLE;
        }

        /// <summary>
        /// Copies through SpeedIndex rather than SpeedRatio, so the source ratio is snapped to a
        /// preset: a source ratio of 0.1 reads as SPEEDMIDDLE and is stored as 0.095. A null
        /// argument leaves this instance unchanged.
        /// </summary>
        public void SetProperties(RainDanmukuConfig value)
        {
            if (value != null)
            {
                this.SpeedIndex = value.SpeedIndex;
            }
        }

        public double SpeedRatio { get; set; }

        /// <summary>
        /// Not serialized; it is derived from SpeedRatio on each read. A ratio below 0.085 is slow,
        /// above 0.11 is fast, and anything from 0.085 to 0.11 inclusive is middle, so 0.11 still
        /// reads as middle. Each preset that the setter writes (0.065, 0.095 and 0.115) reads back
        /// as the same level.
        /// </summary>
        [JsonIgnore]
        internal int SpeedIndex
        {
            get
            {
                if (SpeedRatio < 0.085)
                {
                    return SPEEDSLOW;
                }
                else if (SpeedRatio > 0.11)
                {
                    return SPEEDFAST;
                }
                else
                {
                    return SPEEDMIDDLE;
                }
            }
            set
            {
                // Any value other than SPEEDSLOW or SPEEDFAST, including 0 or an out-of-range
                // number, sets the middle ratio.
                switch (value)
                {
                    case SPEEDSLOW:
                        SpeedRatio = 0.065;
                        break;
                    case SPEEDFAST:
                        SpeedRatio = 0.115;
                        break;
                    case SPEEDMIDDLE:
                    default:
                        SpeedRatio = 0.095;
                        break;
                }
            }
        }
    }
    #endregion

    #region 自定义配置远程API请求类 RainAPIUserConfig
    /// <summary>
    /// Request body for user-configuration calls. UserID and Auth are read from
    /// Globals.ThisAddIn.ActiveUser on every access, so an active user must exist whenever they are
    /// read or the instance is serialized.
    /// </summary>
    public class RainAPIUserConfig : IRainAPI
    {
        public int UserID
        { get { return Globals.ThisAddIn.ActiveUser.UserID; } }

        public string Auth
        { get { return Globals.ThisAddIn.ActiveUser.Auth; } }

        public string Version
        { get { return Config.VERSION; } }

        public string Language
        { get { return ResourcesManager.CurrentUsedCultureName; } }

        /// <summary>
        /// Left out of the JSON when null, so a request can carry only op and the identity fields.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RainUserConfig data { get; set; }
        public string op { get; set; }
    }
    #endregion

    #region 自定义配置类 RainUserConfig
    public class RainUserConfig
    {
        /// <summary>
        /// Null-aware value comparison: two nulls are equal, one null is not, and the same
        /// reference is. Otherwise only DanmukuConfig.SpeedRatio is compared, with exact double
        /// equality, so 0.095 and 0.0951 differ even though both read as the middle level.
        /// </summary>
        public static bool Equals(RainUserConfig a, RainUserConfig b)
        {
            if (a == null && b == null) return true;
            if (a == null || b == null) return false;
            if (a == b) return true;

            return a.DanmukuConfig.SpeedRatio == b.DanmukuConfig.SpeedRatio;
        }

        /// <summary>
        /// DanmukuConfig is created here and has a private setter, so code outside the class can
        /// change its contents but cannot replace it.
        /// </summary>
        public RainUserConfig()
        {
            DanmukuConfig = new RainDanmukuConfig();
            IsModified = false;
        }

        /// <summary>
        /// Returns the speed to the middle preset and clears IsModified.
        /// </summary>
        public void Reset()
        {
            DanmukuConfig.Reset();
            IsModified = false;
        }

        /// <summary>
        /// Copies only the speed setting; IsModified is left as it was.
        /// </summary>
        public void SetProperties(RainUserConfig value)
        {
            if (value != null)
            {
                DanmukuConfig.SetProperties(value.DanmukuConfig);
            }
        }

        /// <summary>
        /// Kept out of the JSON; the constructor and Reset set it to false, and otherwise it
        /// changes only through its public setter.
        /// </summary>
        [JsonIgnore]
        public bool IsModified { get; set; }

        public RainDanmukuConfig DanmukuConfig { get;private set; }
    }
    #endregion

    #region 云端自定义配置返回类 UserConfigRet
    public class UserConfigRet : RainRet
    {
        public RainUserConfig data { get; set; }
    }
    #endregion
}
