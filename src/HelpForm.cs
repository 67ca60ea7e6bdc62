/*
 * Shows a help dialog whose QR code image, support phone number and help-center link each come
 * from the first available of three sources: a newer value from the server, a value cached in app
 * settings, or one built into the program. The static constructor loads the cache once. Each new
 * form starts a background thread running UpdateHelpCenter, which takes a server value only when
 * its modify_time is later than the one held, refreshes any open dialog through the Reset methods,
 * and saves the value and its time back to app settings. ApplyResources lays out localized text,
 * reapplies the three values, and runs again whenever the culture changes while the form is open.
 */
#pragma warning disable 0168

using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using RainForms;
using Newtonsoft.Json;

using Rain.Conf;

namespace Rain
{
    public partial class HelpForm : ShadowForm
    {
        /// <summary>
        /// App settings keys in pairs: each cached value has a companion key holding the UTC time
        /// it last changed. UpdateHelpCenter writes both keys and the static constructor reads both
        /// back.
        /// </summary>
        const string HELPCENTER_MINIP_QRCODE_IMAGE = "HELPCENTER_MINIP_QRCODE_IMAGE";
        const string HELPCENTER_MINIP_QRCODE_DATE = "HELPCENTER_MINIP_QRCODE_DATE";

        const string HELPCENTER_URL = "HELPCENTER_URL";
        const string HELPCENTER_URL_DATE = "HELPCENTER_URL_DATE";

        const string HELPCENTER_TELDIC = "HELPCENTER_TELDIC";
        const string HELPCENTER_TELDIC_DATE = "HELPCENTER_TELDIC_DATE";

        /// <summary>
        /// Fallback times used when there is no cached value or no readable date. Any server value
        /// whose modify_time is later replaces the local one.
        /// </summary>
        static DateTime DEFAULT_QRCODE_UPDATED = new DateTime(2018, 5, 5, 0, 0, 0, DateTimeKind.Utc);
        static DateTime DEFAULT_URL_UPDATED = new DateTime(2018, 5, 5, 0, 0, 0, DateTimeKind.Utc);
        static DateTime DEFAULT_TELDIC_UPDATED = new DateTime(2018, 6, 16, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Shared state. It is written by the static constructor and by UpdateHelpCenter on a
        /// background thread, and read by the Set methods on the UI thread. Each *_UPDATED_AT holds
        /// the UTC modify time of the value beside it.
        /// </summary>
        static DateTime QRCODE_UPDATED_AT;
        static Image MINIP_QRCODE = null;

        static DateTime URL_UPDATED_AT;
        static string HELP_CENTER_URL = "http://helpcenter.example/help";

        static DateTime TELDIC_UPDATED_AT;
        /// <summary>
        /// Maps a culture name such as "zh-CN" to the phone number shown for it; null when nothing
        /// usable is cached.
        /// </summary>
        static Dictionary<string, string> TELDIC = null;

        /// <summary>
        /// Runs once, before the class is first used. Each of the three values falls back on its
        /// own, so a broken QR cache does not affect the phone or URL entries.
        /// </summary>
        static HelpForm()
        {
            // An empty or non-Base64 setting, or bytes that are not an image, leave MINIP_QRCODE
            // null, so the code below falls back to the embedded image.
            try
            {
                var imgStr = Utils.GetAppSettingsValue(HELPCENTER_MINIP_QRCODE_IMAGE);
                if (!string.IsNullOrEmpty(imgStr))
                {
                    try
                    {
                        var img = Convert.FromBase64String(imgStr);
                        if (img != null && img.Length > 0)
                        {
                            using (var m = new System.IO.MemoryStream(img))
                            {
                                var image = Image.FromStream(m);
                                if (image != null)
                                {
                                    // Copied into a new Bitmap because an Image from FromStream
                                    // depends on its stream, which the using block disposes.
                                    HelpForm.MINIP_QRCODE = new Bitmap(image);
                                }
                            }
                        }   
                    }
                    catch { }
                }
            }
            catch { }
           
            // The cached date is read only when the cached image loaded. The built-in image is
            // therefore always paired with the default time, and any server image will replace it.
            if (HelpForm.MINIP_QRCODE == null)
            {
                HelpForm.MINIP_QRCODE = Rain.Properties.Resources.minip_qrcode_contact_rain;
                HelpForm.QRCODE_UPDATED_AT = DEFAULT_QRCODE_UPDATED;
            }
            else
            {
                var dt = Utils.GetAppSettingsValue(HELPCENTER_MINIP_QRCODE_DATE);
                // The date is saved as UTC with a trailing Z. TryParse yields local time, and
                // ToUniversalTime brings it back to UTC for the comparisons in UpdateHelpCenter.
                // On a failed parse, the default below overwrites the out field.
                if (!string.IsNullOrEmpty(dt) && DateTime.TryParse(dt, out HelpForm.QRCODE_UPDATED_AT))
                {
                    HelpForm.QRCODE_UPDATED_AT = HelpForm.QRCODE_UPDATED_AT.ToUniversalTime();
                }
                else
                {
                    HelpForm.QRCODE_UPDATED_AT = DEFAULT_QRCODE_UPDATED;
                }
            }

            var str = Utils.GetAppSettingsValue(HELPCENTER_TELDIC);
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    HelpForm.TELDIC = JsonConvert.DeserializeObject<Dictionary<string, string>>(str);
                }
                catch { }
            }

            // An empty dictionary counts as no cache, so the default time is kept and any
            // non-empty server dictionary will be taken.
            if (HelpForm.TELDIC == null || HelpForm.TELDIC.Count == 0)
            {
                HelpForm.TELDIC_UPDATED_AT = DEFAULT_TELDIC_UPDATED;
            }
            else
            {
                var dt = Utils.GetAppSettingsValue(HELPCENTER_TELDIC_DATE);
                if (!string.IsNullOrEmpty(dt) && DateTime.TryParse(dt, out HelpForm.TELDIC_UPDATED_AT))
                {
                    HelpForm.TELDIC_UPDATED_AT = HelpForm.TELDIC_UPDATED_AT.ToUniversalTime();
                }
                else
                {
                    HelpForm.TELDIC_UPDATED_AT = DEFAULT_TELDIC_UPDATED;
                }
            }

            // This block comes last because it returns early. With no cached URL, the field gets
            // the built-in address and the default time.
            var url = Utils.GetAppSettingsValue(HELPCENTER_URL);
            if (string.IsNullOrEmpty(url))
            {
                HELP_CENTER_URL = "http://helpcenter.example/help";
                URL_UPDATED_AT = DEFAULT_URL_UPDATED;
                return;
            }
            HELP_CENTER_URL = url;

            var u = Utils.GetAppSettingsValue(HELPCENTER_URL_DATE);
            if (!string.IsNullOrEmpty(u) && DateTime.TryParse(u, out URL_UPDATED_AT))
            {
                URL_UPDATED_AT = URL_UPDATED_AT.ToUniversalTime();
                return;
            }

            URL_UPDATED_AT = DEFAULT_URL_UPDATED;
        }

        /// <summary>
        /// Three independent fetches, each in its own try, so a failed request or bad JSON skips
        /// only that value. Example: with URL_UPDATED_AT at its default and a server modify_time
        /// one day later with non-empty data, the URL and time are replaced, the dialog is
        /// refreshed, and both are saved. A later fetch returning the same time changes nothing,
        /// because the comparison is strict.
        /// </summary>
        static void UpdateHelpCenter()
        {
            try
            {
                var r = Utils.GetJSON("/api/ppt_global_config/help_center_url", 15000);
                if (r.OK)
                {
                    var ret = new GlobalConfigRet<string>();
                    // Fills data and modify_time. modify_time is made UTC so it compares correctly
                    // with the stored UTC time.
                    JsonConvert.PopulateObject(r.Response, ret);
                    ret.modify_time = ret.modify_time.ToUniversalTime();
                    if (URL_UPDATED_AT < ret.modify_time
                        && !string.IsNullOrEmpty(ret.data))
                    {
                        HELP_CENTER_URL = ret.data;
                        URL_UPDATED_AT = ret.modify_time;

                        // The open dialog is refreshed before saving, so a failed settings write
                        // still leaves the new URL shown for this session.
                        HelpForm.ResetHelpCenterUrl();

                        try
                        {
                            Utils.UpdateAppSettings(HELPCENTER_URL, HELP_CENTER_URL);
                            Utils.UpdateAppSettings(HELPCENTER_URL_DATE, URL_UPDATED_AT.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                        }
                        catch { }
                    }
                }
            }
            catch { }

            try
            {
                var r = Utils.GetJSON("/api/ppt_global_config/help_tel", 15000);
                if (r.OK)
                {
                    var ret = new GlobalConfigRet<Dictionary<string, string>>();
                    JsonConvert.PopulateObject(r.Response, ret);
                    ret.modify_time = ret.modify_time.ToUniversalTime();
                    if (HelpForm.TELDIC_UPDATED_AT < ret.modify_time && ret.data != null && ret.data.Count > 0)
                    {
                        HelpForm.TELDIC = ret.data;
                        HelpForm.TELDIC_UPDATED_AT = ret.modify_time;

                        ResetTelDic();

                        try
                        {
                            // Saved as JSON, the form the static constructor deserializes.
                            Utils.UpdateAppSettings(HELPCENTER_TELDIC, JsonConvert.SerializeObject(HelpForm.TELDIC));
                            Utils.UpdateAppSettings(HELPCENTER_TELDIC_DATE, HelpForm.TELDIC_UPDATED_AT.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                        }
                        catch { }
                    }
                }
            }
            catch { }

            try
            {
                var r = Utils.GetJSON("/api/ppt_global_config/minip_qrcode_url", 15000);
                if (r.OK)
                {
                    var ret = new GlobalConfigRet<string>();
                    JsonConvert.PopulateObject(r.Response, ret);
                    ret.modify_time = ret.modify_time.ToUniversalTime();
                    if (HelpForm.QRCODE_UPDATED_AT < ret.modify_time
                        && !string.IsNullOrEmpty(ret.data))
                    {
                        // Here ret.data is a download address. The image bytes are fetched, and
                        // only a non-empty result is decoded.
                        var data = Utils.DownloadData(ret.data);
                        if (data != null && data.Length > 0)
                        {
                            using (var m = new System.IO.MemoryStream(data))
                            {
                                // A Bitmap built from a stream needs that stream kept open, so a
                                // copy is kept; this stream is disposed when the using block ends.
                                Bitmap image;
                                using (var src = new Bitmap(m)) image = new Bitmap(src);
                                if (image != null)
                                {
                                    HelpForm.MINIP_QRCODE = image;
                                    HelpForm.QRCODE_UPDATED_AT = ret.modify_time;

                                    HelpForm.ResetMinipQRCode();

                                    try
                                    {
                                        // The raw downloaded bytes are cached as Base64, which the
                                        // static constructor decodes on the next start.
                                        Utils.UpdateAppSettings(HELPCENTER_MINIP_QRCODE_IMAGE, Convert.ToBase64String(data));
                                        Utils.UpdateAppSettings(HELPCENTER_MINIP_QRCODE_DATE, HelpForm.QRCODE_UPDATED_AT.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the update on the add-in's dispatcher, because UpdateHelpCenter calls this from a
        /// background thread; Invoke waits until the update finishes. Nothing happens when no help
        /// dialog is open, and errors are swallowed.
        /// </summary>
        static void ResetMinipQRCode()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if (Globals.ThisAddIn.HelpDialog != null)
                    {
                        Globals.ThisAddIn.HelpDialog.SetMinipQRCode();
                    }
                }
                catch { }
            }));
        }

        /// <summary>
        /// Same dispatcher pattern, applied to the phone label. It is public so other code can
        /// trigger the refresh.
        /// </summary>
        public static void ResetTelDic()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if (Globals.ThisAddIn.HelpDialog != null)
                    {
                        Globals.ThisAddIn.HelpDialog.SetTel();
                    }
                }
                catch { }
            }));
        }

        static void ResetHelpCenterUrl()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if (Globals.ThisAddIn.HelpDialog != null)
                    {
                        Globals.ThisAddIn.HelpDialog.SetHelpCenterUrl();
                    }
                }
                catch { }
            }));
        }

        Thread _threadUpdateHelpCenter;

        /// <summary>
        /// Each new form starts its own refresh thread. IsBackground lets the process exit without
        /// waiting for it.
        /// </summary>
        public HelpForm()
        {
            InitializeComponent();

            this.SkinMobile = true;

            _threadUpdateHelpCenter = new Thread(UpdateHelpCenter);
            _threadUpdateHelpCenter.IsBackground = true;
            _threadUpdateHelpCenter.Start();
        }

        private void HelpForm_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Closing comes from the button's DialogResult of Cancel, set in the designer, which
        /// closes a form shown with ShowDialog.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
        }

        private void CancelBtn_MouseEnter(object sender, EventArgs e)
        {
            CancelBtn.BackgroundImage = Properties.Resources.close_dialog_hover;
        }

        private void CancelBtn_MouseLeave(object sender, EventArgs e)
        {
            CancelBtn.BackgroundImage = Properties.Resources.close_dialog;
        }

        /// <summary>
        /// Re-applies localized resources with layout suspended, so the controls are laid out once
        /// at the end. The three Set calls follow, so the server or cached QR code, phone number
        /// and link replace whatever the resource pass assigned.
        /// </summary>
        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
            System.Globalization.CultureInfo culture = Rain.ResourcesManager.CurrentResourcesCulture;
            this.MainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.QRCodePicBox)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            resources.ApplyResources(this.TipsLabel, "TipsLabel");
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            resources.ApplyResources(this.MainPanel, "MainPanel");
            resources.ApplyResources(this.QRCodePicBox, "QRCodePicBox");
            resources.ApplyResources(this.Label3_1, "Label3_1");
            resources.ApplyResources(this.Label3, "Label3");
            resources.ApplyResources(this.Label2_2, "Label2_2");
            resources.ApplyResources(this.Label2_1, "Label2_1");
            resources.ApplyResources(this.Label2, "Label2");
            resources.ApplyResources(this.Label1, "Label1");
            resources.ApplyResources(this, "$this");
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.QRCodePicBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            SetMinipQRCode();

            SetTel();

            SetHelpCenterUrl();
        }

        void SetMinipQRCode()
        {
            if (HelpForm.MINIP_QRCODE != null) this.QRCodePicBox.Image = HelpForm.MINIP_QRCODE;
        }

        void SetTel()
        {
            string tel = null;
            // Example: with culture "en-US" and a dictionary holding only "zh-CN", the built-in
            // resource string is used. An empty result leaves the label's current text.
            if (TELDIC != null && TELDIC.ContainsKey(ResourcesManager.CurrentUsedCultureName))
            {
                tel = TELDIC[ResourcesManager.CurrentUsedCultureName];
            }
            else
            {
                tel = Rain.Properties.Resources.String_HELPTEL;
            }

            if (!string.IsNullOrEmpty(tel)) this.Label2_2.Text = tel;
        }

        void SetHelpCenterUrl()
        {
            if (!string.IsNullOrEmpty(HelpForm.HELP_CENTER_URL)) this.Label3_1.Text = HelpForm.HELP_CENTER_URL;
        }

        /// <summary>
        /// Subscribing here and unsubscribing in FormClosed keeps the static event from holding a
        /// reference to a closed form and calling ApplyResources on it.
        /// </summary>
        private void HelpForm_Load(object sender, EventArgs e)
        {
            ApplyResources();

            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }

        private void HelpForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        /// <summary>
        /// Stops the refresh thread if it is still running when the dialog closes. Values it
        /// already stored in the static fields stay in place.
        /// </summary>
        private void HelpForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_threadUpdateHelpCenter != null)
            {
                if (_threadUpdateHelpCenter.IsAlive)
                {
                    _threadUpdateHelpCenter.Abort();
                    _threadUpdateHelpCenter = null;
                }
            }
        }

        /// <summary>
        /// Opens the current help-center address in the browser, then closes the dialog.
        /// </summary>
        private void Label3_1_Click(object sender, EventArgs e)
        {
            Utils.LaunchBrowser(HelpForm.HELP_CENTER_URL);
            this.Close();
        }
    }
}
