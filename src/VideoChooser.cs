using System;
using System.Windows.Forms;
using Rain.Conf;

namespace Rain
{
    /// <summary>
    /// Task pane with the MOOC course list page. A click on a video link of the page opens that
    /// video in the preview pane instead of in the browser.
    /// </summary>
    public partial class VideoChooser : UserControl
    {
        private const string VIDEO_LINK_KEY = "XTVideoInfo?id=";
        private bool _loaded = false;

        public VideoChooser()
        {
            InitializeComponent();
            webControl.HomePage = Config.XTCOURSE_LIST_URL;
            webControl.HookBrowserNavigating(WebControl_Navigating);
        }

        /// <summary>
        /// With stay set, a list that was already loaded keeps its page.
        /// </summary>
        public void LoadPage(bool stay)
        {
            if (stay && _loaded) return;
            _loaded = true;
            webControl.LoadHomePage();
        }

        private void WebControl_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            string url = e.Url.ToString();
            int index = url.IndexOf(VIDEO_LINK_KEY, StringComparison.OrdinalIgnoreCase);
            int videoId;
            if (index >= 0 && int.TryParse(url.Substring(index + VIDEO_LINK_KEY.Length).Split('&')[0], out videoId))
            {
                e.Cancel = true;
                Globals.ThisAddIn.GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(videoId, null);
                Globals.ThisAddIn.ShowVideoPreview(true);
            }
        }
    }
}
