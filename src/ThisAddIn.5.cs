/*
 * Declares the add-in class and its computed properties: host detection, per-culture temporary
 * picture files, the active user and lesson, and the dispatcher the other parts marshal onto.
 * Setting ActiveLesson replaces the object in n and tells the message channel about a changed
 * lesson. Settings readers, the loading-mask timer and language events are also handled.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using XmlDocument = System.Xml.XmlDocument;
using XmlNode = System.Xml.XmlNode;
using XmlNodeList = System.Xml.XmlNodeList;
using ConfigurationUserLevel = System.Configuration.ConfigurationUserLevel;
using Rain.Login;
using Rain.Lesson;
using Rain.PPTalk;
using Rain.Problem;
using Rain.Debug;
using Rain.DTO;
using Rain.Video;
using System.IO;
using Microsoft.Office.Tools;
using Rain.Dialogs;
using Microsoft.Office.Core;
using System.Linq;
using Rain.Data;
using Newtonsoft.Json;

namespace Rain
{
    using Forms;
    using Conf;

    [StartupObject(0)]
    [global::System.Security.Permissions.PermissionSet(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        /// <summary>
        /// Reports false while n.PIsActive is set, whatever value was stored.
        /// </summary>
        public bool CurrentSlideHasVideoOrAnimation
        {
            get
            {
                if ((n != null) && n.PIsActive)
                {
                    return false;
                }
                else
                {
                    return _currentSlideHasVideoOrAnimation;
                }                
            }
            set { _currentSlideHasVideoOrAnimation = value; }
        }

        /// <summary>
        /// Returns a temporary picture file per culture, writing Settings_Shape to a new temp file
        /// when none is recorded or the recorded file is gone. A failed write records null and
        /// returns it. ThisAddIn_Shutdown deletes these files.
        /// </summary>
        public string ProblemSettingsPicturePath
        {
            get
            {
                System.Globalization.CultureInfo culture = RainData.Properties.Resources.Culture;
                if (culture == null) { culture = System.Globalization.CultureInfo.CurrentCulture; }
                if ((!_problemSettingsPicturePaths.ContainsKey(culture.Name))
                    || string.IsNullOrEmpty(_problemSettingsPicturePaths[culture.Name])
                    || !File.Exists(_problemSettingsPicturePaths[culture.Name]))
                {
                    try
                    {
                        _problemSettingsPicturePaths[culture.Name] = Path.GetTempFileName();
                        RainData.Properties.Resources.Settings_Shape.Save(_problemSettingsPicturePaths[culture.Name]);
                    }
                    catch
                    { _problemSettingsPicturePaths[culture.Name] = null; }
                }
                return _problemSettingsPicturePaths[culture.Name];
            }
        }

        /// <summary>
        /// Same scheme as ProblemSettingsPicturePath, with VideoBack_Shape as the picture.
        /// </summary>
        public string VideoBackgroundPicturePath
        {
            get 
            {
                System.Globalization.CultureInfo culture = RainData.Properties.Resources.Culture;
                if (culture == null) { culture = System.Globalization.CultureInfo.CurrentCulture; }
                if ((!_videoBackgroundPicturePaths.ContainsKey(culture.Name))
                    || string.IsNullOrEmpty(_videoBackgroundPicturePaths[culture.Name])
                    || !File.Exists(_videoBackgroundPicturePaths[culture.Name])) 
                {
                    try
                    {
                        _videoBackgroundPicturePaths[culture.Name] = Path.GetTempFileName();
                        RainData.Properties.Resources.VideoBack_Shape.Save(_videoBackgroundPicturePaths[culture.Name]);
                    }
                    catch
                    { _videoBackgroundPicturePaths[culture.Name] = null; }
                }
                return _videoBackgroundPicturePaths[culture.Name];
            }
        }

        /// <summary>
        /// Detects the host once. Any of three executables in the application folder marks WPP;
        /// otherwise the digits before the first dot of Application.Version become the enum value,
        /// so 16.0 gives 16. If nothing parses, the value stays Unknown and detection runs again on
        /// the next read.
        /// </summary>
        internal ApplicationVersion AppVersion
        {
            get
            {
                if (_appVersion == ApplicationVersion.Unknown)
                {
                    if (File.Exists(Path.Combine(Application.Path, "wpp.exe")) || File.Exists(Path.Combine(Application.Path, "wpsoffice.exe"))
                        || File.Exists(Path.Combine(Application.Path, "wps.exe")))
                    {
                        _appVersion = ApplicationVersion.WPP;
                    }
                    else
                    {
                        string sVersion = Application.Version;
                        string verStr = "";
                        foreach (char c in sVersion)
                        {
                            if (c == '.')
                            {
                                break;
                            }
                            else if ((c >= 48) && (c <= 57))
                            {
                                verStr += c.ToString();
                            }
                        }
                        if (!string.IsNullOrEmpty(verStr))
                        {
                            try
                            {
                                _appVersion = (ApplicationVersion)Convert.ToInt32(verStr);
                            }
                            catch
                            { }
                        }
                    }
                }
                return _appVersion;
            }
        }

        public RainUser ActiveUser { get { return _user; } }

        public Dispatcher Dispatcher { get { return _dispatcher; } }

        public Lesson.RainLesson ActiveLesson 
        {
            get 
            {
                return _lesson;
            }
            // Setting a lesson always drops the object in n and creates a new NTWinInfo for a
            // non-null lesson. newLesson is true when exactly one of old and new is null or their
            // IDs differ; only then is updatelesson sent, with the serialized lesson, or without
            // one when cleared. Reassigning the same ID sends nothing but still recreates n.
            set 
            {
                if (n != null) 
                {
                    n = null;
                }
                bool newLesson = false;
                if ((_lesson == null) && (value == null))
                {
                    newLesson = false;
                }
                else if ((_lesson == null) || (value == null) || (_lesson.ID != value.ID))
                {
                    newLesson = true;
                }

                _lesson = value;
                if (value != null)
                {
                    try
                    {
                        n = new NTWinInfo(); 
                    }
                    catch
                    { }
                    if (newLesson)
                    {
                        try 
                        {
                            RainMessager.WSSendQ(new
                            {
                                cmd = "updatelesson",
                                from = "addin",
                                lesson = JsonConvert.SerializeObject(_lesson)
                            });
                        }
                        catch
                        { }
                    }
                }
                else
                {
                    if (newLesson)
                    {
                        try
                        {
                            RainMessager.WSSendQ(new
                            {
                                cmd = "updatelesson",
                                from = "addin"
                            });
                        }
                        catch
                        { }
                    }
                }
            }
        }

        #region Settings
        /// <summary>
        /// An unparsable value leaves slideNavInterval unchanged; a negative one becomes 0, for
        /// which callers use 2500 ms as the repeat period.
        /// </summary>
        internal void ReadUserSettings_SlideNavInterval()
        {
            string sInterval = Properties.Settings.Default.SLIDENAVINTERVAL;
            int interval = 2500;
            if (int.TryParse(sInterval, out interval))
            {
                slideNavInterval = interval;
                if (slideNavInterval < 0)
                {
                    slideNavInterval = 0;
                }
            }
        }

        /// <summary>
        /// An unparsable width leaves slideWidth4Export unchanged; a parsed width below 320 is
        /// raised to 320.
        /// </summary>
        internal void ReadUserSettings_SlideWidth4Export()
        {
            string sWidth = Properties.Settings.Default.SLIDEWIDTH4EXPORTING;
            int width = 640;
            if (int.TryParse(sWidth, out width))
            {
                slideWidth4Export = width;
                if (slideWidth4Export < 320)
                {
                    slideWidth4Export = 320;
                }
            }
        }
        #endregion

        /// <summary>
        /// One-shot: stops itself and hides the loading mask shown by ShowPresentation.
        /// </summary>
        private void CloseMaskTimer_Tick(object sender, EventArgs e)
        {
            closeMaskTimer.Stop();
            loadingMask.Hide();
        }

        private void ResourcesManager_OnWriteLanguageConfig(string cultureName)
        {
            try
            {
                Utils.UpdateUserSettings("LANGUAGE", cultureName);
            }
            catch
            { }
        }

        /// <summary>
        /// Returns an empty string if the setting cannot be read.
        /// </summary>
        private string ResourcesManager_OnReadLanguageConfig()
        {
            try
            {
                return Utils.GetUserSettingsValue("LANGUAGE");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Tells the message channel about the new culture, once RainMessager exists.
        /// </summary>
        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            if (RainMessager != null)
            {
                RainMessager.WSSendQ(new
                {
                    cmd = "updatelang",
                    lang = ResourcesManager.CurrentUsedCultureName
                }, false);
            }
        }
    }
}
