/*
 * Plays one MOOC video and acts on it, with the fields tracking which video is shown, which is
 * still loading and which slide shape it belongs to. TrySetMOOCVideo shows the loading placeholder
 * and points Player at the video's info page. Player_DocumentCompleted then records that page's
 * title as the video's title. ActionBtn_Click reads the same state. In INSERT mode it puts a
 * tagged shape on the slide and switches to DELETE mode; in DELETE mode it removes VideoShape and
 * hides the pane.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Conf;
using Rain.Properties;
using Rain.Video;

namespace Rain
{
    /// <summary>
    /// Task pane that plays one MOOC video. In INSERT mode (opened from the chooser) it puts the
    /// video on the current slide and links back to the list; in DELETE mode (opened for a video
    /// shape) it removes that shape.
    /// </summary>
    public partial class VideoPreview : UserControl
    {
        /// <summary>
        /// Only "INSERT" is tested for; any other value acts as DELETE in both SetAction and
        /// ActionBtn_Click.
        /// </summary>
        public string action = "INSERT";
        /// <summary>
        /// -1 means no page is awaited; any other value is the ID whose info page Player is
        /// loading.
        /// </summary>
        private int _loadingID = -1;

        public MOOCVideo VideoInfo
        {
            get { return _videoInfo; }
            set
            {
                _videoInfo = value;
                // Null and the placeholder (ID 0) both show the loading text, since neither has a
                // real title.
                TitleLabel.Text = value == null || value.ID == MOOCVideo.LoadingMOOCVideo.ID ? Resources.String_RAINWEBBROWSER_LOADINGLABEL_TEXT : value.Title;
            }
        }
        private MOOCVideo _videoInfo;

        public Shape VideoShape { get; private set; }

        public VideoPreview()
        {
            InitializeComponent();
            SetAction(action);
        }

        public void SetAction(string action)
        {
            this.action = action;
            ActionBtn.Text = action == "INSERT" ? "Insert" : "Delete";
            BackLinkLabel.Visible = action == "INSERT";
        }

        /// <summary>
        /// Shows the video with this ID; shape is the slide's video shape, or null for a video
        /// picked from the list.
        /// </summary>
        public void TrySetMOOCVideo(int videoId, Shape shape)
        {
            VideoShape = shape;
            // VideoShape is updated before this check, so asking again for the same video (e.g. ID
            // 7 while 7 is shown) keeps the page playing but still targets the new shape.
            if (VideoInfo != null && VideoInfo.ID == videoId) return;
            // Set before Navigate so that Player_DocumentCompleted knows which ID the arriving
            // page belongs to.
            _loadingID = videoId;
            VideoInfo = MOOCVideo.LoadingMOOCVideo;
            Player.Navigate(Config.SERVER_HOST + Config.API_KEYWORD + string.Format(Config.XTVIDEO_INFO, videoId));
        }

        public void PausePlayer()
        {
            try
            {
                // Document is null until Player has navigated once.
                if (Player.Document == null) return;
                foreach (HtmlElement video in Player.Document.GetElementsByTagName("video"))
                {
                    video.InvokeMember("pause");
                }
            }
            catch { }
        }

        private void Player_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Only the first completion after a TrySetMOOCVideo call records the video; later
            // completions leave VideoInfo as it is.
            if (_loadingID < 0) return;
            VideoInfo = new MOOCVideo { ID = _loadingID, Title = Player.DocumentTitle };
            _loadingID = -1;
        }

        private void ActionBtn_Click(object sender, EventArgs e)
        {
            // Any failure here, such as having no slide window, is swallowed and the click does
            // nothing.
            try
            {
                if (action == "INSERT")
                {
                    // No insert while the title is still loading.
                    if (VideoInfo == null || VideoInfo.ID == MOOCVideo.LoadingMOOCVideo.ID) return;
                    Slide slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    Shape shape = Utils.AddFakeVideoShape(slide, Resources.String_TASKPANES_VIDEOCHOOSER_TITLE, VideoInfo.Title, Resources.String_VIDEO_GENERAL_RECTANGLE_TIPS);
                    if (shape == null) return;
                    // MOOCVideo.GetMOOCVideoID reads this tag back to recognise the shape as this
                    // video.
                    PPTTagUtils.SetShapeTag(shape, PPTTagUtils.MOOC_VIDEO_TAG, VideoInfo.ID.ToString(), false);
                    VideoShape = shape;
                    // The next click now deletes the shape just added.
                    SetAction("DELETE");
                }
                else if (VideoShape != null)
                {
                    VideoShape.Delete();
                    VideoShape = null;
                    Globals.ThisAddIn.GetRainTaskPanes().VideoPreviewPane.Visible = false;
                }
            }
            catch { }
        }

        private void BackLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Globals.ThisAddIn.ShowVideoChooser(true);
        }
    }
}
