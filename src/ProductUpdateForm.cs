/*
 * Shows details of an available new version and lets the user ignore it or start an upgrade. The
 * constructor copies the version data from a ProductVersion into fields, and ApplyResources writes
 * it into the controls. Load subscribes to the culture-change event and FormClosed unsubscribes
 * from it. Each time the culture changes, ApplyResources reloads the localized resources and then
 * puts back the data-driven texts and the checkbox state. The upgrade button runs a local updater
 * copied from the install folder, or else opens a download page in the browser.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace Rain
{
    public partial class ProductUpdateForm : Form
    {
        /// <summary>
        /// These fields are set once in the constructor and read again on every ApplyResources
        /// call, because a culture change re-runs it.
        /// </summary>
        private string downloadUrl;
        private string newVersion;
        private DateTime launchDate;
        private string changeLog;


        /// <summary>
        /// WhatsNewRTB.Text must be set after InitializeComponent; ApplyResources later keeps this
        /// text by saving and restoring it.
        /// </summary>
        public ProductUpdateForm(ProductVersion nVersion)
        {
            InitializeComponent();

            newVersion = nVersion.Version;
            launchDate = nVersion.LaunchDate;
            changeLog = nVersion.ChangeLog;
            downloadUrl = nVersion.DownloadURL;
            WhatsNewRTB.Text = changeLog;
        }

        //窗体加载过程
        private void ProductUpdateForm_Load(object sender, EventArgs e)
        {
            ApplyResources();

            // ResourcesManager.CultureChanged is reached through the type, so it is a static
            // member; the handler removed in FormClosed stops the static event from keeping the
            // closed form alive and still calling it.
            ResourcesManager.CultureChanged += new EventHandler(ResourcesManager_CultureChanged);
        }

        void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        //窗体关闭
        private void ProductUpdateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        /// <summary>
        /// Reapplying resources resets text, size and layout for the current resource culture, so
        /// each value that comes from data is written again after its own ApplyResources call.
        /// </summary>
        private void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductUpdateForm));
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;

            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel", culture);
            // 
            // NewVersionLabel_Title
            // 
            resources.ApplyResources(this.NewVersionLabel_Title, "NewVersionLabel_Title", culture);
            // This must come after the resource text is applied; otherwise the localized text
            // would replace the "V"-prefixed formatted version.
            this.NewVersionLabel_Title.Text = string.Format("V{0}", Utils.FormatVersionString(newVersion));
            // 
            // UpdatedAtLabel
            // 
            resources.ApplyResources(this.UpdatedAtLabel, "UpdatedAtLabel", culture);
            // 
            // WhatsNewRTB
            // 
            string oldWhatsNewRTBText = this.WhatsNewRTB.Text;
            // Applying resources may reset Text to the resource value, so the changelog saved just
            // above is restored if it changed.
            resources.ApplyResources(this.WhatsNewRTB, "WhatsNewRTB", culture);
            if (this.WhatsNewRTB.Text != oldWhatsNewRTBText)
            {
                this.WhatsNewRTB.Text = oldWhatsNewRTBText;
            }
            // 
            // IgnoreButton
            // 
            resources.ApplyResources(this.IgnoreButton, "IgnoreButton", culture);
            // The Ignore button's text depends on the checkbox, so it is recomputed instead of
            // keeping the resource text.
            SwitchIgnoreBtnText();
            // 
            // NewVersionDateLabel
            // 
            resources.ApplyResources(this.NewVersionDateLabel, "NewVersionDateLabel", culture);
            // ToShortDateString formats with the thread's current culture, not with the resource
            // culture used above.
            this.NewVersionDateLabel.Text = launchDate.ToShortDateString();
            // 
            // WhatsNewLabel
            // 
            resources.ApplyResources(this.WhatsNewLabel, "WhatsNewLabel", culture);
            // 
            // CurrentVersionLabel_Front
            // 
            resources.ApplyResources(this.CurrentVersionLabel_Front, "CurrentVersionLabel_Front", culture);
            // 
            // CurrentVersionLabel_End
            // 
            resources.ApplyResources(this.CurrentVersionLabel_End, "CurrentVersionLabel_End", culture);
            // 
            // curVersionLabel
            // 
            resources.ApplyResources(this.curVersionLabel, "curVersionLabel", culture);
            // Shows a fixed version string, passed through the same formatter as the new version.
            this.curVersionLabel.Text = Utils.FormatVersionString("2.2.1.396");
            // 
            // GetNewVersionButton
            // 
            resources.ApplyResources(this.GetNewVersionButton, "GetNewVersionButton", culture);
            // 
            // ForgetItCheckBox
            // 
            bool olderForgetItCheckboxIsChecked = this.ForgetItCheckBox.Checked;
            resources.ApplyResources(this.ForgetItCheckBox, "ForgetItCheckBox", culture);
            // Setting Checked back raises CheckedChanged, which runs SwitchIgnoreBtnText again, so
            // the button text matches the restored state.
            if (this.ForgetItCheckBox.Checked != olderForgetItCheckboxIsChecked)
            {
                this.ForgetItCheckBox.Checked = olderForgetItCheckboxIsChecked;
            }
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this", culture);
            this.ResumeLayout(false);
            // Layout is suspended for the whole block, so every resource change is laid out once
            // here.
            this.PerformLayout();
        }

        /// <summary>
        /// The version is stored under "VersionIgnore" only when the checkbox is ticked; a failure
        /// to save is ignored, and the form closes in either case.
        /// </summary>
        private void IgnoreButton_Click(object sender, EventArgs e)
        {
            //标记这个版本的信息为已读
            if (this.ForgetItCheckBox.Checked)
            {
                try
                {
                    Utils.UpdateAppSettings("VersionIgnore", this.newVersion);
                }
                catch { }
            }

            this.Close();
        }

        /// <summary>
        /// The local updater is used only when the install path is known and its Update folder
        /// contains the updater executable; in every other case doDownload stays false and the
        /// browser fallback runs.
        /// </summary>
        private void GetNewVersionButton_Click(object sender, EventArgs e)
        {
            bool doDownload = false;

            string installPath = RegistryHelpers.GetInstallPath();
            if (!string.IsNullOrEmpty(installPath))
            {
                string source = Path.Combine(installPath, "Update");
                if (Directory.Exists(source) && File.Exists(Path.Combine(source, "RainClassroomUpdate.exe")))
                {
                    string userRainDesktopPath = Path.Combine(System.IO.Path.GetTempPath(), "RainClassroom");
                    // Failures to create folders are ignored; if the copy then fails, the
                    // File.Exists check below finds no executable and the browser fallback is
                    // used.
                    try { if (!Directory.Exists(userRainDesktopPath)) { System.IO.Directory.CreateDirectory(userRainDesktopPath); } }
                    catch { }

                    userRainDesktopPath = Path.Combine(userRainDesktopPath, "Update");
                    try { if (!Directory.Exists(userRainDesktopPath)) { System.IO.Directory.CreateDirectory(userRainDesktopPath); } }
                    catch { }

                    // The whole Update folder is copied into the temp path with overwrite, and the
                    // copied executable is the one started.
                    Copy(source, userRainDesktopPath, true);

                    userRainDesktopPath = Path.Combine(userRainDesktopPath, "RainClassroomUpdate.exe");
                    if (File.Exists(userRainDesktopPath))
                    {
                        // The current culture name is passed as the only command-line argument.
                        System.Diagnostics.Process.Start(userRainDesktopPath, ResourcesManager.CurrentUsedCultureName);
                        doDownload = true;
                    }
                }
            }

            if (!doDownload)
            {
                // EscapeDataString turns each space into "%20", and the Replace changes it to "+",
                // so "a b" becomes "a+b".
                Utils.LaunchBrowser(this.downloadUrl + "/download?version=" + Uri.EscapeDataString("2.2.1.396").Replace("%20", "+"));
            }

            this.Close();
        }

        /// <summary>
        /// 复制文件夹，存在文件忽略异常
        /// </summary>
        /// <param name="sourceFolderName"></param>
        /// <param name="destFolderName"></param>
        /// <param name="overwrite"></param>
        public static void Copy(string sourceFolderName, string destFolderName,
            bool overwrite)
        {
            // Recursive: subfolders are created and then copied, and files are copied one by one.
            // GetFileSystemEntries throws when the source folder is missing, which is why the
            // caller checks Directory.Exists first.
            foreach (var sourceFileSystemName in Directory.GetFileSystemEntries(
                sourceFolderName))
            {
                var fileName = Path.GetFileName(sourceFileSystemName);
                var destFileSystemName = Path.Combine(destFolderName, fileName);
                if (Directory.Exists(sourceFileSystemName))
                {
                    try { if (!Directory.Exists(destFileSystemName)) { Directory.CreateDirectory(destFileSystemName); } } catch { }
                    Copy(sourceFileSystemName, destFileSystemName, overwrite);
                }
                else
                {
                    // Each file's failure is swallowed, so one locked file does not stop the rest;
                    // with overwrite false, an existing target file is left as it is.
                    try { File.Copy(sourceFileSystemName, destFileSystemName, overwrite); } catch { }
                }
            }
        }

        private void Ignore_CheckChanged(object sender, EventArgs e)
        {
            SwitchIgnoreBtnText();
        }

        /// <summary>
        /// Checked shows the "forget it" text and unchecked shows the "ignore" text; both come from
        /// the project resources.
        /// </summary>
        private void SwitchIgnoreBtnText()
        {
            if (this.ForgetItCheckBox.Checked)
            {
                this.IgnoreButton.Text = Rain.Properties.Resources.String_PRODUCTUPDATE_BUTTON_FORGETIT;
            }
            else
            {
                this.IgnoreButton.Text = Rain.Properties.Resources.String_PRODUCTUPDATE_BUTTON_IGNORE;
            }
        }
    }

    /// <summary>
    /// Holds the data of one published version; ProductUpdateForm reads all four properties in its
    /// constructor.
    /// </summary>
    public class ProductVersion
    {
        ///<![CDATA[
        ///版本号
        ///]]>
        public string Version { get; set; }
        ///<![CDATA[
        ///更新内容
        ///]]>
        public string ChangeLog { get; set; }
        ///<![CDATA[
        ///发布日期
        ///]]>
        public DateTime LaunchDate { get; set; }
        ///<![CDATA[
        ///新版地址
        ///]]>
        public string DownloadURL { get; set; }

        public ProductVersion()
        {
        }

        ///<![CDATA[
        ///指定版本号比当前软件版本号是否要新
        ///Newer than current installation version
        ///]]>
        public Boolean ElderThan(string currentVersion)
        {
            //无效的版本
            if (String.IsNullOrEmpty(Version))
            {
                // An empty or null Version is treated as invalid and never counts as a result.
                return false;
            }
            // The outcome depends entirely on Utils.VersionCompare, called with this version first
            // and currentVersion second.
            return (Utils.VersionCompare(this.Version, currentVersion));
        }
    }

}
