/*
 * Keeps the add-in's display language, limited to zh-CN and en-US, in step with a user setting or,
 * when that is empty, with Office's UI language. ChangeCulture saves a new choice and calls
 * ApplyCulture. ApplyCulture sets Properties.Resources.Culture, informs the add-in through
 * SetLange, and raises CultureChanged so open forms such as HelpForm reapply their text.
 * LogCultureRequired reports the language in use to the behavior log on a background thread.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Rain
{
    //资源管理类
    static class ResourcesManager
    {
        /// <summary>
        /// Key of the user setting that holds the chosen language, followed by the only two values
        /// AdjustCultureName ever returns.
        /// </summary>
        internal const string LANGUAGE_CONFIGKEY = "LANGUAGE";
        internal const string LANGUAGE_CONFIGVALUE_ZH_CN = "zh-CN";
        internal const string LANGUAGE_CONFIGVALUE_EN_US = "en-US";

        /// <summary>
        /// Raised with null sender and args after the resource culture changes. Because the event
        /// is static, it keeps each subscriber reachable until that subscriber unsubscribes.
        /// </summary>
        public static event EventHandler CultureChanged;

        /// <summary>
        /// Set only after a log send succeeds, so a failed send is retried on the next unforced
        /// call.
        /// </summary>
        public static bool CultureLogged = false;                   //标识当前语言在日志中声明

        /// <summary>
        /// Empty means no saved choice; ApplyCulture then follows Office's UI language.
        /// </summary>
        public static string ConfigCultureName = "";                //配置文件中保存的语言


        static ResourcesManager()
        {
            //针对首次使用的处理 ChangeCulture 检查原来的配置，如果和现在的配置不一致会进行修复
            ConfigCultureName = Utils.GetUserSettingsValue(LANGUAGE_CONFIGKEY);
        }

        /// <summary>
        /// 提供当前获取到资源的语言类型
        /// </summary>
        public static CultureInfo CurrentResourcesCulture
        {
            // May be null before ApplyCulture first sets it.
            get { return Rain.Properties.Resources.Culture; }
        }

        /// <summary>
        /// 显示合法的语言名称
        /// </summary>
        public static string CurrentUsedCultureName
        {
            get
            {
                // Falls back to the current culture when no resource culture is set, so the result
                // can be an unsupported name such as "fr-FR".
                if (Rain.Properties.Resources.Culture != null)
                {
                    return Rain.Properties.Resources.Culture.Name;
                }
                return CultureInfo.CurrentCulture.Name;
            }
        }


        /// <summary>
        /// 改变当前显示语言
        /// </summary>
        /// <param name="cultureName"></param>
        public static void ChangeCulture(string cultureName)
        {
            try
            {
                // The name is normalized first, so unsupported input is saved as en-US. The
                // setting is written only when it differs from the stored one.
                cultureName = AdjustCultureName(cultureName);
                ConfigCultureName = Utils.GetUserSettingsValue(LANGUAGE_CONFIGKEY);
                if (!string.Equals(ConfigCultureName, cultureName))
                {
                    Utils.UpdateUserSettings(LANGUAGE_CONFIGKEY, cultureName);
                    ConfigCultureName = cultureName;
                }
            }
            catch { }
            // Applied and logged even if saving failed. The log is forced, so every explicit
            // change is reported.
            ApplyCulture();
            LogCultureRequired(true);
        }

        /// <summary>
        /// 应用语言配置
        /// </summary>
        public static void ApplyCulture()
        {
            CultureInfo setCulture = null;

            try
            {
                // Office's UI language is a numeric language ID. GetCultureInfo throws for an
                // unknown ID, and the catch turns that into a null culture.
                if (string.IsNullOrEmpty(ConfigCultureName))
                {
                    //默认处理
                    setCulture = CultureInfo.GetCultureInfo(Globals.ThisAddIn.Application.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI]);
                }
                else
                {
                    setCulture = CultureInfo.GetCultureInfo(ConfigCultureName);
                }

                if (setCulture != null)
                {
                    //命名写死的，只有中文和英文
                    var adjustedCultureName = AdjustCultureName(setCulture.Name);
                    // Example: Office in fr-FR becomes en-US, while zh-CN stays as is.
                    if (!string.Equals(adjustedCultureName, setCulture.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        setCulture = CultureInfo.GetCultureInfo(adjustedCultureName);
                    }
                }
            }
            catch { setCulture = null; }


            try
            {
                // When both cultures exist, listeners run only on a real change. When either is
                // null, the culture is assigned and listeners run every time. A null resource
                // culture makes the generated resources use the thread's UI culture.
                if ((Rain.Properties.Resources.Culture != null
                    && setCulture != null)
                    )
                {
                    if (!Rain.Properties.Resources.Culture.Equals(setCulture))
                    {

                        Rain.Properties.Resources.Culture = setCulture;

                        Globals.ThisAddIn.SetLange(setCulture);

                        if (CultureChanged != null)
                        {
                            CultureChanged(null, null);
                        }
                    }
                }
                else if ((Rain.Properties.Resources.Culture == null
                    || setCulture == null)
                    )
                {
                    Rain.Properties.Resources.Culture = setCulture;

                    Globals.ThisAddIn.SetLange(setCulture);

                    if (CultureChanged != null)
                    {
                        CultureChanged(null, null);
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// 判断是否需要在日志中声明并声明
        /// </summary>
        public static void LogCultureRequired(bool forced = false)
        {
            // forced skips the already-logged check. Each call that passes starts its own thread,
            // so two quick calls can send two entries.
            if (!CultureLogged || forced)
            {
                new Thread(() =>
                {
                    try
                    {
                        Logs.BehaviorLogManager.SendLog(
                            new ChangeSettingsLogItem(501, DateTime.UtcNow, DateTime.UtcNow, true)
                            {
                                NewSettings =
                                {
                                    ["Language"] = ResourcesManager.CurrentUsedCultureName
                                }
                            });
                        CultureLogged = true;
                    }
                    catch { }
                }) { IsBackground = true }.Start();


            }
        }

        /// <summary>
        /// 获取基于ppt语言的资源语言
        /// </summary>
        /// <returns></returns>
        public static string GetCultureNameBasedOnOffice()
        {
            // Returns an empty string when Office's language cannot be read; otherwise returns the
            // normalized name.
            string cultureName = "";
            try
            {
                CultureInfo setCulture = CultureInfo.GetCultureInfo(Globals.ThisAddIn.Application.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI]);

                if (setCulture != null)
                {
                    cultureName = AdjustCultureName(setCulture.Name);
                }
            }
            catch { }

            return cultureName;
        }

        // 规范化语言名称，只有中文和英文
        internal static string AdjustCultureName(string cultureName)
        {
            // Only zh-CN or zh-CHS, in any letter case, map to zh-CN. Everything else, including
            // null and zh-TW, maps to en-US.
            if (cultureName != null)
            {
                if (string.Equals(cultureName, LANGUAGE_CONFIGVALUE_ZH_CN, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(cultureName, "zh-CHS", StringComparison.OrdinalIgnoreCase))
                {
                    return LANGUAGE_CONFIGVALUE_ZH_CN;
                }
            }
            return LANGUAGE_CONFIGVALUE_EN_US;
        }

    }
}
