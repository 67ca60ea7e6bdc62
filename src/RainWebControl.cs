/*
 * Hosts a WebBrowser behind a loading overlay that stays until the home page finishes loading for
 * the first time. ApplyResources localizes the loading text and menu item and appends a product
 * token, built from the file version, VSTO version and current culture, to the user agent of the
 * browser session through urlmon. The base user agent is read from the loaded page, or from the
 * system default when no page is available.
 */
using Microsoft.Office.Core;
using Rain.Properties;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Rain
{
    public partial class RainWebControl : UserControl
    {
        public string HomePage { get; set; }
        private bool _initLoad = false;
        private string _rainUserAgent;

        /// <summary>
        /// Setting the text also repositions the label so it stays centered vertically.
        /// </summary>
        public string LoadingMessage {
            get { return loadingLabel.Text; }
            set { loadingLabel.Text = value; adjustLoadingLabel(); }
        }

        /// <summary>
        /// InitializeComponent must run first because ApplyResources writes to the label and menu
        /// item it creates.
        /// </summary>
        public RainWebControl()
        {
            InitializeComponent();
            ApplyResources();
        }

        /// <summary>
        /// Reads the browser's current user agent from the navigator object of the current page,
        /// or of a blank page if none is loaded.
        /// Returns null if the document is not available yet.
        /// </summary>
        private string GetUserAgent()
        {
            // Navigate is asynchronous, so the document may still be null on the next check and
            // the method then returns null.
            if (RainBrowser.Document == null)
            {
                RainBrowser.Navigate("about:blank");
            }
            if (RainBrowser.Document != null)
            {
                // Reads navigator.userAgent through late-bound calls on the COM window object.
                Object webBrowser = RainBrowser.Document.Window.DomWindow;
                Object window = webBrowser.GetType().InvokeMember("navigator", System.Reflection.BindingFlags.GetProperty, null, webBrowser, new Object[] { });
                return window.GetType().InvokeMember("userAgent", System.Reflection.BindingFlags.GetProperty, null, window, new Object[] { }).ToString();
            }
            return null;
        }

        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int ObtainUserAgentString(int dwOption, StringBuilder pcszUAOut, ref int cbSize);

        /// <summary>
        /// Calls ObtainUserAgentString twice: once with a zero size to learn the buffer length,
        /// then with a buffer of that size; returns null if the size is not positive or the second
        /// call returns nonzero.
        /// </summary>
        private static string GetDefaultUserAgent()
        {
            int size = 0;
            ObtainUserAgentString(0, new StringBuilder(), ref size);
            if (size <= 0) return null;
            StringBuilder buffer = new StringBuilder(size);
            return ObtainUserAgentString(0, buffer, ref size) == 0 ? buffer.ToString() : null;
        }

        internal void ApplyResources()
        {
            LoadingMessage = Resources.String_RAINWEBBROWSER_LOADINGLABEL_TEXT;
            ToolStripMenuItem_Refresh.Text = Resources.String_GENERAL_MENUITEM_REFRESH_TEXT;
            // The token is rebuilt when empty or when it lacks the current culture name; after
            // switching from "zh-CN" to "en-US", the old token lacks "en-US" and is rebuilt with
            // it.
            if (string.IsNullOrEmpty(_rainUserAgent) || !_rainUserAgent.Contains(ResourcesManager.CurrentUsedCultureName))
            {
                _rainUserAgent = string.Format("RainClassroom/{0} ({1}; {2}; {3})", Utils.FormatVersionString(ThisAddIn.AssemblyInfo.FileVersion), ThisAddIn.AssemblyInfo.FileVersion, ThisAddIn.VSTO_VERSION, ResourcesManager.CurrentUsedCultureName);
            }
            string userAgent = GetUserAgent();
            bool hasUpdated = false;
            // With no readable page user agent, the system default is used as the base, or the
            // token alone if that also fails.
            if (userAgent == null)
            {
                userAgent = GetDefaultUserAgent();
                userAgent = userAgent == null ? _rainUserAgent : string.Format("{0} {1}", userAgent, _rainUserAgent);
                hasUpdated = true;
            }
            else if (!userAgent.Contains(_rainUserAgent))
            {
                // A user agent that already contains the token is left unchanged, so repeated
                // calls do not append it twice.
                userAgent = string.Format("{0} {1}", userAgent, _rainUserAgent);
                hasUpdated = true;
            }
            if (hasUpdated)
            {
                // The refresh option is sent before the new string is set.
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT_REFRESH, null, 0,
                                      0);
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, userAgent, userAgent.Length,
                                      0);
            }
        }

        public void LoadHomePage()
        {
            RainBrowser.Navigate(HomePage);
        }

        public void LoadPage(string url)
        {
            RainBrowser.Navigate(url);
        }

        public void HookBrowserNavigating(WebBrowserNavigatingEventHandler handler)
        {
            RainBrowser.Navigating += handler;
        }

        private void RainBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Only the first completed load of HomePage hides the overlay; AbsoluteUri must equal
            // HomePage exactly, so a HomePage not in the normalized form Uri produces never clears
            // it.
            if (!_initLoad && e.Url.AbsoluteUri == HomePage)
            {
                _initLoad = true;
                loadingLabel.Visible = false;
                loadingPic.Visible = false;
            }
        }

        private void ToolStripMenuItem_Refresh_Click(object sender, EventArgs e)
        {
            RainBrowser.Refresh();
        }

        private void loadingPic_SizeChanged(object sender, EventArgs e)
        {
            adjustLoadingLabel();
        }

        private void adjustLoadingLabel()
        {
            // Places the label at half the control height, y = 350 for a height of 700, and
            // stretches it to the full width so its centered text is centered across the control.
            loadingLabel.Location = new System.Drawing.Point(0, this.Height / 2);
            loadingLabel.MinimumSize = new System.Drawing.Size(this.Width, loadingLabel.Height);
        }
    }
}
