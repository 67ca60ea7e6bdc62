/*
 * Recognizes video links from a fixed set of web sites, turns each into a source tag plus video
 * ID, and inserts a placeholder shape for it on a PowerPoint slide. The static constructor loads
 * the URL patterns and the per-culture supported-site text from app settings, falling back to
 * built-in patterns and resource text. UpdateVideoRegulars refreshes both from server config
 * endpoints and saves newer versions back to settings. TryGetWebVideo matches a URL against the
 * patterns in list order. All of these share static state: the pattern list, its UTC timestamp,
 * the site dictionary and a flag raised while an update runs.
 */
using System;
using System.Collections.Generic;
using Rain.Conf;

namespace Rain.Video
{
    public class WebVideo
    {
        public string URL { get; set; }
        public string ID { get; set; }
        public string Source { get; set; }

        /// <summary>
        /// Keys into the app settings where the pattern timestamp, the pattern JSON and the site
        /// JSON are stored.
        /// </summary>
        private const string VIDEO_REGULAR_DATE = "VIDEO_REGULAR_DATE";
        private const string VIDEO_REGULAR_EXPRESSIONS = "VIDEO_REGULAR_EXPRESSIONS";
        private const string VIDEO_REGULAR_SITES = "VIDEO_REGULAR_SITES";

        /// <summary>
        /// Timestamp given to the built-in patterns, or used when no stored date parses, so any
        /// newer server version replaces them.
        /// </summary>
        private static readonly DateTime DEFAULT_WEBVEDIOPATTERN_UPDATED = new DateTime(2018, 6, 10, 0, 0, 0, DateTimeKind.Utc);
        public static string SUPPORTED_SITES = Rain.Properties.Resources.String_VIDEO_WEB_DEFAULTWEBSITES;
        /// <summary>
        /// Maps a culture name to the supported-site text for that culture; stays null when nothing
        /// valid is stored.
        /// </summary>
        private static Dictionary<string, string> SUPPORTED_SITES_RESOURCES;

        /// <summary>
        /// Key is a regex and Value is the source tag; order matters because TryGetWebVideo stops
        /// at the first pattern that matches.
        /// </summary>
        private static List<KeyValuePair<string, string>> WEB_VIDEO_PATTERN;
        private static DateTime UPDATED_AT;

        /// <summary>
        /// Raised while UpdateVideoRegulars runs so that TryGetWebVideo briefly waits for the new
        /// patterns.
        /// </summary>
        private static bool UPDATING_RE = false;

        static WebVideo()
        {
            string expressionsJson = Rain.Utils.GetAppSettingsValue(VIDEO_REGULAR_EXPRESSIONS);
            if (!string.IsNullOrEmpty(expressionsJson))
            {
                try
                {
                    // A parse failure is swallowed and leaves the list null, which the check below
                    // treats like an empty setting.
                    WEB_VIDEO_PATTERN = Newtonsoft.Json.JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(expressionsJson);
                }
                catch { }
            }
            if (WEB_VIDEO_PATTERN == null || WEB_VIDEO_PATTERN.Count == 0)
            {
                WEB_VIDEO_PATTERN = new List<KeyValuePair<string, string>>();
                // Each pattern puts the host and path in a lookbehind and the tail in a lookahead,
                // so the whole match text is the ID alone.
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=youku\.com\/(v_show|video)\/id_)([a-zA-Z0-9]+\=\=)(?=.*)", "ykvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=youku\.com\/embed\/)([a-zA-Z0-9]+\=\=)(?=.*)", "ykvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=youku\.com\/(v_show|video)\/id_)(.+)(?=\.html.*)", "ykvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=v\.qq\.com\/(x\/)?cover\/.+vid\=)([a-zA-Z0-9]+)(?=(&([a-zA-Z0-9]+\=)?([a-zA-Z0-9]+)?)*)", "txvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=v\.qq\.com\/x\/(page|cover)\/([a-zA-Z0-9]+\/)*)([a-zA-Z0-9]+)(?=\.html.*)", "txvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=v\.qq\.com\/(boke\/)?page\/([a-zA-Z0-9]+\/)+)([a-zA-Z0-9]+)(?=\.html.*)", "txvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=v\.qq\.com\/iframe\/.+vid\=)([a-zA-Z0-9]+)(?=.*)", "txvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=iqiyi\.com\/.+\.html.+curid\=)([a-zA-Z0-9_]+)(?=.*)", "iqyvideo"));
                // Two patterns cover both orders of the vid and tvId query parameters; named
                // groups first and second later become "first_second".
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=iqiyi\.com\/.+\.html.+vid\=)(?<second>[a-zA-Z0-9]+).+tvId\=(?<first>[a-zA-Z0-9]+)(?=.*)", "iqyvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=iqiyi\.com\/.+\.html.+tvId\=)(?<first>[a-zA-Z0-9]+).+vid\=(?<second>[a-zA-Z0-9]+)(?=.*)", "iqyvideo"));
                // Patterns that also capture a part number come before the bare pattern; otherwise
                // the bare one would match first and drop the part number.
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=bilibili\.com\/video\/av)(?<first>[a-zA-Z0-9]+).+p\=(?<second>[a-zA-Z0-9]+)(?=.*)", "blblvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=bilibili\.com\/player\.html\?.*aid\=)(?<first>[a-zA-Z0-9]+).+page\=(?<second>[a-zA-Z0-9]+)(?=.*)", "blblvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=bilibili\.com\/video\/av)([a-zA-Z0-9]+)(?=.*)", "blblvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=youtube\.com\/.+\?.*v\=)([a-zA-Z0-9_-]+)(?=.*)", "ytbvideo"));
                WEB_VIDEO_PATTERN.Add(new KeyValuePair<string, string>(@"(?<=youtube\.com\/embed\/)([a-zA-Z0-9_-]+)(?=.*)", "ytbvideo"));
                UPDATED_AT = DEFAULT_WEBVEDIOPATTERN_UPDATED;
            }
            else
            {
                string n = Rain.Utils.GetAppSettingsValue(VIDEO_REGULAR_DATE);
                // TryParse writes straight into UPDATED_AT; on failure the else branch overwrites
                // whatever it wrote.
                if (!string.IsNullOrEmpty(n) && DateTime.TryParse(n, out UPDATED_AT))
                {
                    // The date is saved with a trailing Z, which parses to local time, so it is
                    // converted back to UTC for comparisons.
                    UPDATED_AT = UPDATED_AT.ToUniversalTime();
                }
                else
                {
                    UPDATED_AT = DEFAULT_WEBVEDIOPATTERN_UPDATED;
                }
            }

            string sitesJson = Rain.Utils.GetAppSettingsValue(VIDEO_REGULAR_SITES);
            if (!string.IsNullOrEmpty(sitesJson))
            {
                try
                {
                    SUPPORTED_SITES_RESOURCES = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(sitesJson);
                }
                catch { }
            }

            // Runs last so that the site dictionary loaded above is already in place.
            UpdateSupportedSites();
        }

        /// <summary>
        /// Picks the site text for ResourcesManager.CurrentUsedCultureName and falls back to the
        /// resource default when there is no dictionary or no entry for that culture.
        /// </summary>
        public static void UpdateSupportedSites()
        {
            if (SUPPORTED_SITES_RESOURCES != null && SUPPORTED_SITES_RESOURCES.ContainsKey(ResourcesManager.CurrentUsedCultureName))
            {
                SUPPORTED_SITES = SUPPORTED_SITES_RESOURCES[ResourcesManager.CurrentUsedCultureName];
            }
            else
            {
                SUPPORTED_SITES = Rain.Properties.Resources.String_VIDEO_WEB_DEFAULTWEBSITES;
            }

            // Invoke runs the UI refresh on the add-in dispatcher and blocks until it finishes;
            // each refresh has its own catch so a ribbon error does not skip the dialog.
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try { Globals.Ribbons.RainRibbon.ResetWebVideoSuperTip(); } catch { }
                try
                {
                    if (Globals.ThisAddIn.WebVideoDialog != null)
                    {
                        Globals.ThisAddIn.WebVideoDialog.ResetWebVideoTips();
                    }
                }
                catch { }
            }));
        }

        public static void UpdateVideoRegulars()
        {
            // Raised before any request so lookups that start during the update wait for it.
            UPDATING_RE = true;
            try
            {
                var ret = Utils.GetJSON("/api/ppt_global_config/video_ss", 15000);
                if (ret.OK)
                {
                    GlobalConfigRet<Dictionary<string, string>> data = new GlobalConfigRet<Dictionary<string, string>>();
                    // PopulateObject fills the prepared object in place from the response JSON.
                    Newtonsoft.Json.JsonConvert.PopulateObject(ret.Response, data);
                    data.modify_time = data.modify_time.ToUniversalTime();
                    // Accepts site data only when it is non-empty and newer than UPDATED_AT; this
                    // block does not advance UPDATED_AT, so the pattern check below compares
                    // against the same timestamp.
                    if (WebVideo.UPDATED_AT < data.modify_time && data.data != null && data.data.Count > 0)
                    {
                        SUPPORTED_SITES_RESOURCES = data.data;
                        UpdateSupportedSites();

                        try
                        {
                            Utils.UpdateAppSettings(VIDEO_REGULAR_SITES, Newtonsoft.Json.JsonConvert.SerializeObject(SUPPORTED_SITES_RESOURCES));
                        }
                        catch { }
                    }
                }
            }
            catch { }
            try
            {
                var ret = Utils.GetJSON("/api/ppt_global_config/video_re_ex", 15000);
                if (ret.OK)
                {
                    GlobalConfigRet<List<KeyValuePair<string, string>>> data = new GlobalConfigRet<List<KeyValuePair<string, string>>>();
                    Newtonsoft.Json.JsonConvert.PopulateObject(ret.Response, data);
                    data.modify_time = data.modify_time.ToUniversalTime();
                    if (WebVideo.UPDATED_AT < data.modify_time && data.data != null && data.data.Count > 0)
                    {
                        // Replaces the whole pattern list and then advances the timestamp, so a
                        // later refresh needs a strictly newer modify_time.
                        WebVideo.WEB_VIDEO_PATTERN = data.data;
                        UPDATING_RE = false;
                        WebVideo.UPDATED_AT = data.modify_time;
                        try
                        {
                            Utils.UpdateAppSettings(VIDEO_REGULAR_EXPRESSIONS, Newtonsoft.Json.JsonConvert.SerializeObject(WebVideo.WEB_VIDEO_PATTERN));
                            // Saved in the same UTC text form that the static constructor parses
                            // back.
                            Utils.UpdateAppSettings(VIDEO_REGULAR_DATE, data.modify_time.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                        }
                        catch { }
                   }
                }
            }
            catch { }
            finally
            {
                // Runs even when a request or a parse throws, so lookups never stay blocked.
                UPDATING_RE = false;
            };
        }

        /// <summary>
        /// For example, Source "ytbvideo" with ID "abc" gives "ytbvideo/id/abc"; this string is
        /// stored as the shape tag.
        /// </summary>
        public string RainID
        {
            get
            {
                return string.Format("{0}/id/{1}", this.Source, this.ID);
            }
        }

        public static WebVideo TryGetWebVideo(string url)
        {
            if (url == null) return null;
            // Waits at most three one-second sleeps while an update runs, then continues with
            // whatever patterns are current.
            for (int t = 3; UPDATING_RE && t > 0; t--) { System.Threading.Thread.Sleep(1000); }
            for (int i = 0; i < WebVideo.WEB_VIDEO_PATTERN.Count; i++)
            {
                var regex = new System.Text.RegularExpressions.Regex(WebVideo.WEB_VIDEO_PATTERN[i].Key);
                var match = regex.Match(url);
                if (match.Success)
                {
                    WebVideo video = new WebVideo();
                    video.URL = url;
                    video.Source = WebVideo.WEB_VIDEO_PATTERN[i].Value;
                    try
                    {
                        // Asking for a group name that the pattern lacks gives an empty Value, so
                        // such patterns fall through to the whole match.
                        var first = match.Groups["first"].Value;
                        var second = match.Groups["second"].Value;
                        if (string.IsNullOrEmpty(second) || string.IsNullOrEmpty(first))
                        {
                            // Captures[0] is the whole match text, which is only the ID because
                            // the surrounding context sits in lookarounds.
                            video.ID = match.Captures[0].Value;
                        }
                        else
                        {
                            // For example, tvId=123 with vid=ab gives the ID "123_ab", whichever
                            // order the two parameters appear in.
                            video.ID = string.Format("{0}_{1}", first, second);
                        }
                    }
                    catch
                    {
                        video.ID = match.Captures[0].Value;
                    }
                    return video;
                }
            }
            return null;
        }

        /// <summary>
        /// intersectant reports whether the new placeholder overlaps any video shape already on the
        /// slide.
        /// </summary>
        public void AddVideoShape(Microsoft.Office.Interop.PowerPoint.Slide slide, out bool intersectant)
        {
            intersectant = false;
            List<Microsoft.Office.Interop.PowerPoint.Shape> old_video_shapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
            // Existing shapes are collected before the new one is added, so the new shape is never
            // compared with itself.
            PPTTagUtils.GetVedioShapes(slide.Shapes, ref old_video_shapes);
            var videoShape = Utils.AddFakeVideoShape(slide, Rain.Properties.Resources.String_VIDEO_WEB_RECTANGLE_TITLE, string.Format(Rain.Properties.Resources.String_VIDEO_WEB_RECTANGLE_TEXTFORMAT, this.URL), Rain.Properties.Resources.String_VIDEO_GENERAL_RECTANGLE_TIPS);
            if (videoShape != null)
            {
                PPTTagUtils.SetShapeTag(videoShape, PPTTagUtils.WEB_VIDEO_TAG, this.RainID, false);
            }
            if (old_video_shapes.Count > 0)
            {
                try
                {
                    foreach (var ovs in old_video_shapes)
                    {
                        // Axis-aligned overlap test with strict comparisons: a shape at Left 0 and
                        // Width 100 does not overlap one at Left 100, because only touching edges
                        // meet.
                        if (ovs.Left < videoShape.Left + videoShape.Width && ovs.Left + ovs.Width > videoShape.Left && ovs.Top < videoShape.Top + videoShape.Height && ovs.Top + ovs.Height > videoShape.Top)
                        {
                            intersectant = true;
                            break;
                        }
                    }
                }
                catch { }
            }
        }
    }
}
