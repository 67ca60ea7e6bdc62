using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Properties;

namespace Rain.Video
{
    /// <summary>
    /// Takes a web video address, checks it against WebVideo's site patterns and inserts the video
    /// placeholder on the current slide. ThisAddIn keeps it as WebVideoDialog while it is open so
    /// that a new site list reaches its tips.
    /// </summary>
    public partial class WebVideoForm : Form
    {
        public WebVideoForm()
        {
            InitializeComponent();
            ResetWebVideoTips();
            // As the help dialog does, each opening fetches the server's site list and patterns.
            new System.Threading.Thread(WebVideo.UpdateVideoRegulars) { IsBackground = true }.Start();
        }

        public void ResetWebVideoTips()
        {
            TipsLabel.Text = string.Format(Resources.String_VIDEO_WEB_RIBBONSUPERTIPSFORMAT, WebVideo.SUPPORTED_SITES);
        }

        /// <summary>
        /// Returns the video of the entered address, or null (and shows the error) when no site
        /// pattern matches it.
        /// </summary>
        internal WebVideo CheckAddress()
        {
            WebVideo video = WebVideo.TryGetWebVideo(AddressTextBox.Text.Trim());
            ErrorLabel.Visible = video == null;
            return video;
        }

        private void InsertBtn_Click(object sender, EventArgs e)
        {
            WebVideo video = CheckAddress();
            if (video == null) return;
            Slide slide = null;
            try { slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide; }
            catch { }
            if (slide == null) return;
            bool intersectant;
            video.AddVideoShape(slide, out intersectant);
            if (intersectant)
            {
                System.Windows.Forms.MessageBoxManager.Show(this, "The new video overlaps another video on this slide. Please move one of them.", Resources.String_GENERAL_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.DialogResult = DialogResult.OK;
        }

        private void AddressTextBox_TextChanged(object sender, EventArgs e)
        {
            ErrorLabel.Visible = false;
        }
    }
}
