/*
 * Runs a set of environment checks when the form loads and shows each one as an expandable row in
 * the result list. Load applies localized resources, subscribes to culture changes and starts a
 * background thread. That thread runs five sections in a fixed order: product, operating system,
 * host office application, network and conflicting add-ins. Each section adds a row with a loading
 * icon, fills in child rows, then swaps the icon for ok or error. All list changes go through
 * Invoke onto the UI thread, while the worker gathers values and builds a plain-text report. The
 * report is written to a log file unless FormClosing set _abortRequested first.
 */
using Rain.Controls;
using Rain.Conf;
using RainForms;
using RainUtils;
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rain
{
    public partial class DiagnosisForm : ShadowForm
    {
        /// <summary>
        /// Worker thread created by Diagnosis; FormClosing aborts it if it is still alive.
        /// </summary>
        private System.Threading.Thread _runThread;
        /// <summary>
        /// Set on the UI thread by FormClosing and read by Run before each UI step. Once it is
        /// true, Run returns at its next check and its finally block skips writing the log file.
        /// </summary>
        private bool _abortRequested;

        public DiagnosisForm()
        {
            // Must run first, because it creates the controls that the next lines and every
            // handler use.
            InitializeComponent();

            // Resting close image; the MouseEnter and MouseLeave handlers swap between this image
            // and the hover image.
            CancelBtn.BackgroundImage = RainData.Properties.Resources.close_dialog;

            SkinMobile = true;
        }

        private void DiagnosisForm_Paint(object sender, PaintEventArgs e)
        {
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
        }

        private void CancelBtn_MouseEnter(object sender, EventArgs e)
        {
            // Paired with CancelBtn_MouseLeave, which restores the resting image.
            CancelBtn.BackgroundImage = RainData.Properties.Resources.close_dialog_hover;
        }

        private void CancelBtn_MouseLeave(object sender, EventArgs e)
        {
            CancelBtn.BackgroundImage = RainData.Properties.Resources.close_dialog;
        }

        private void Btn_MouseEnter(object sender, EventArgs e)
        {
            // Hover handler shared by LogFolderBtn. The as cast with a null check means a sender
            // that is not a Button is ignored instead of throwing.
            Button b = sender as Button;
            if (null != b)
            {
                // Light tint while hovered; Btn_MouseLeave sets it back to the white that the
                // designer assigns.
                b.BackColor = System.Drawing.Color.FromArgb(255, 236, 243, 253);
            }
        }

        private void Btn_MouseLeave(object sender, EventArgs e)
        {
            Button b = sender as Button;
            if (null != b)
            {
                // Restores the same white BackColor that InitializeComponent gives LogFolderBtn.
                b.BackColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// Reapplies localized text and layout to every control for the current resource culture.
        /// Invoke runs the delegate on the UI thread and waits for it, so this works both from Load
        /// and from a CultureChanged event raised on another thread. Any failure is swallowed, and
        /// the controls keep their previous resources.
        /// </summary>
        internal void ApplyResources()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosisForm));
                    // The culture is passed on each call, so lookups follow ResourcesManager's
                    // culture rather than the thread's UI culture.
                    System.Globalization.CultureInfo en = ResourcesManager.CurrentResourcesCulture;

                    // Both containers are suspended so the batch of property changes below does
                    // not relayout after each control; they are resumed inner first.
                    MainPanel.SuspendLayout();
                    this.SuspendLayout();

                    resources.ApplyResources(this.CancelBtn, "CancelBtn", en);
                    resources.ApplyResources(this.TitleLabel, "TitleLabel", en);
                    resources.ApplyResources(this.MainPanel, "MainPanel", en);
                    resources.ApplyResources(this.ResultPanel, "ResultPanel", en);
                    resources.ApplyResources(this.ResultListView, "ResultListView", en);
                    resources.ApplyResources(this.LogFolderBtn, "LogFolderBtn", en);
                    // "$this" is the resource key for the form itself, the same key
                    // InitializeComponent uses.
                    resources.ApplyResources(this, "$this", en);

                    // ResumeLayout(false) followed by an explicit PerformLayout gives one layout
                    // pass per container once all resources are set.
                    MainPanel.ResumeLayout(false);
                    MainPanel.PerformLayout();
                    this.ResumeLayout(false);
                    this.PerformLayout();
                }
                catch
                {
                }
            }));
        }

        private void DiagnosisForm_Load(object sender, EventArgs e)
        {
            // Runs before the checks start, so titles are in the current language when rows begin
            // to appear.
            ApplyResources();

            // Removed again in FormClosed, so a later culture change does not call ApplyResources
            // on a closed form.
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;

            // Returns at once after starting the worker, so Load finishes and the window shows
            // while the checks run.
            Diagnosis();
        }

        private void DiagnosisForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        private void DiagnosisForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is set before the abort. A worker that is between steps still returns at
            // its next check, and Run's finally block sees the flag and skips the log.
            _abortRequested = true;
            if (null != _runThread && _runThread.IsAlive)
            {
                // Abort raises ThreadAbortException inside Run. Run's catch block handles it, and
                // its finally block still runs.
                _runThread.Abort();
                _runThread = null;
            }
        }

        private void ResultPanel_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel grey border. Width and height are reduced by one because a
            // one-pixel DrawRectangle covers one pixel past its size. For a panel 200 wide, the
            // edges land at x = 0 and x = 199, inside the client area.
            e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 217, 217, 217), 1.0f), 0, 0, ResultPanel.Width - 1, ResultPanel.Height - 1);
        }

        private void LogFolderBtn_Click(object sender, EventArgs e)
        {
            // Disabled to block repeated clicks while the call runs; the finally block re-enables
            // it even when the call throws.
            LogFolderBtn.Enabled = false;
            try
            {
                // Any error from reaching the log directory is ignored, and the button simply
                // becomes usable again.
                Utils.ExplorerFile(Utils.GetLogDirectory(), "addin.debug.log");
            }
            catch
            {
            }
            finally
            {
                LogFolderBtn.Enabled = true;
            }
        }

        private void Diagnosis()
        {
            // Removes rows from a previous run before the new thread starts adding rows.
            ResultListView.Clear();

            _runThread = new System.Threading.Thread(Run);
            // A background thread does not keep the process alive if the form or host exits while
            // checks are still running.
            _runThread.IsBackground = true;
            _runThread.Start();
        }

        private void Run()
        {
            // Collects one "key = value" line per fact across all sections. It is written in the
            // finally block, so an exception that ends the run early still leaves a partial
            // report, unless the run was aborted.
            StringBuilder sbDebug = new StringBuilder();

            try
            {
                sbDebug.AppendLine("ProductID" + "       = " + 0);

                DetailsListViewItem rcItem = null;
                // Each section checks the abort flag before every Invoke, so a closed form stops
                // the worker between UI steps.
                if (_abortRequested)
                {
                    return;
                }
                // Invoke blocks until the UI thread has run the delegate. rcItem is therefore
                // assigned before the next Invoke reads it. If creation fails, rcItem stays null,
                // and the later lambdas fail inside their own try blocks.
                this.Invoke(new Action(() => 
                {
                    try
                    {
                        rcItem = DetailsListView.NewItem(ResultListView, Conf.Config_Addin.PRODUCT_NAME, true, RainData.Properties.Resources.loading_icon);
                        ResultListView.Items.Add(rcItem);
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                    }
                }));

                // Per-section status: a failure while adding child rows sets it to false, and the
                // icon step reads it afterward. The captured variable is shared with the lambdas.
                bool ok = true;

                sbDebug.AppendLine("ProductVersion  = " + "3.0.3.625");
                sbDebug.AppendLine("ServerProtocol  = " + Conf.Config.SERVER_INDEX);
                sbDebug.AppendLine("ProtocolVersion = " + "1.3");

                // Looked up on the worker thread, outside Invoke, so registry and path lookups do
                // not hold up the UI.
                string installDir = RegistryHelpers.GetInstallPath();
                string runPath = Utils.GetAssemblyPath();

                sbDebug.AppendLine("InstallDir      = " + installDir);
                sbDebug.AppendLine("ExecutingDir    = " + runPath);

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        DetailsListViewItem.NewItem(rcItem, RainData.Properties.Resources.String_GENERAL_VERSION + ": " + "3.0.3.625");
                        DetailsListViewItem.NewItem(rcItem, RainData.Properties.Resources.String_GENERAL_INSTALLDIR + ": " + installDir);
                        DetailsListViewItem.NewItem(rcItem, RainData.Properties.Resources.String_GENERAL_EXECUTINGDIR + ": " + runPath);

                        // The item's details are refreshed first, then the list, so the new child
                        // rows are shown.
                        rcItem.RefreshDetailsUI();
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                        // Turns the section's icon to error in the next Invoke.
                        ok = false;
                    }
                }));

                if (_abortRequested)
                {
                    return;
                }
                // The icon is swapped in its own Invoke, after the child rows are in place.
                this.Invoke(new Action(() => 
                {
                    try
                    {
                        if (ok)
                        {
                            rcItem.Icon = RainData.Properties.Resources.ok_icon;
                        }
                        else
                        {
                            rcItem.Icon = RainData.Properties.Resources.error_icon;
                        }
                    }
                    catch
                    {
                    }
                }));

                DetailsListViewItem osItem = null;
                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        osItem = DetailsListView.NewItem(ResultListView, RainData.Properties.Resources.String_GENERAL_OS, true, RainData.Properties.Resources.loading_icon);
                        ResultListView.Items.Add(osItem);
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                    }
                }));
                // The operating-system section starts as ok; only a failure while adding its rows
                // turns it to error.
                ok = true;

                sbDebug.AppendLine("OSVersion       = " + Environment.OSVersion.VersionString);
                sbDebug.AppendLine("OSx64           = " + Environment.Is64BitOperatingSystem.ToString());

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        DetailsListViewItem.NewItem(osItem, RainData.Properties.Resources.String_GENERAL_VERSION + ": " + Environment.OSVersion.VersionString);
                        // Reports the bitness of the operating system; the office section below
                        // reports the bitness of the current process instead.
                        if (Environment.Is64BitOperatingSystem)
                        {
                            DetailsListViewItem.NewItem(osItem, RainData.Properties.Resources.String_GENERAL_TYPE + ": " + "x64");
                        }
                        else
                        {
                            DetailsListViewItem.NewItem(osItem, RainData.Properties.Resources.String_GENERAL_TYPE + ": " + "x86");
                        }

                        osItem.RefreshDetailsUI();
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                        ok = false;
                    }
                }));

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (ok)
                        {
                            osItem.Icon = RainData.Properties.Resources.ok_icon;
                        }
                        else
                        {
                            osItem.Icon = RainData.Properties.Resources.error_icon;
                        }
                    }
                    catch
                    {
                    }
                }));

                DetailsListViewItem officeItem = null;
                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        officeItem = DetailsListView.NewItem(ResultListView, RainData.Properties.Resources.String_GENERAL_OFFICE, true, RainData.Properties.Resources.loading_icon);
                        ResultListView.Items.Add(officeItem);
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                    }
                }));
                // The office section starts as not ok and becomes ok only when AppVersion, cast to
                // int, is non-zero. A positive value gives "MS Office <version>". A negative value
                // reads the alternative suite's version from the registry. Zero leaves the unknown
                // text in place and shows the error icon.
                ok = false;

                string officeVersion = RainData.Properties.Resources.String_GENERAL_UNKNOWN;
                if ((int)Globals.ThisAddIn.AppVersion > 0)
                {
                    officeVersion = String.Format("MS Office {0}", Globals.ThisAddIn.AppVersion);
                    ok = true;
                }
                else if ((int)Globals.ThisAddIn.AppVersion < 0)
                {
                    string wpsVersion = null;
                    try
                    {
                        // A failed read leaves wpsVersion null. String.Format renders null as an
                        // empty string, so the text ends after the suite name and the section is
                        // still ok.
                        wpsVersion = RegistryHelpers.GetRegistryValue(@"Software\Kingsoft\Office\6.0\Common", "Version", Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch
                    {
                    }
                    officeVersion = String.Format("WPS Office {0}", wpsVersion);
                    ok = true;
                }
                sbDebug.AppendLine("OfficeVersion   = " + officeVersion);
                // Process bitness, not operating-system bitness. A 32-bit process on a 64-bit
                // system is reported here as 32-bit.
                sbDebug.AppendLine("Officex64       = " + Environment.Is64BitProcess.ToString());

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        DetailsListViewItem.NewItem(officeItem, RainData.Properties.Resources.String_GENERAL_VERSION + ": " + officeVersion);
                        if (Environment.Is64BitProcess)
                        {
                            DetailsListViewItem.NewItem(officeItem, RainData.Properties.Resources.String_GENERAL_TYPE + ": " + RainData.Properties.Resources.String_GENERAL_64BIT);
                        }
                        else
                        {
                            DetailsListViewItem.NewItem(officeItem, RainData.Properties.Resources.String_GENERAL_TYPE + ": " + RainData.Properties.Resources.String_GENERAL_32BIT);
                        }

                        officeItem.RefreshDetailsUI();
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                        ok = false;
                    }
                }));

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (ok)
                        {
                            officeItem.Icon = RainData.Properties.Resources.ok_icon;
                        }
                        else
                        {
                            officeItem.Icon = RainData.Properties.Resources.error_icon;
                        }
                    }
                    catch
                    {
                    }
                }));

                DetailsListViewItem networkItem = null;
                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        networkItem = DetailsListView.NewItem(ResultListView, RainData.Properties.Resources.String_GENERAL_NETWORKSTATUS, true, RainData.Properties.Resources.loading_icon);
                        ResultListView.Items.Add(networkItem);
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                    }
                }));
                // The network section is ok only when both checks return true. An exception from
                // either call leaves ok false, and any flag not yet set stays false.
                ok = false;

                bool isNetworkOK = false;
                bool isConnectedToInternet = false;
                try
                {
                    // Local adapter availability and internet reachability are reported as two
                    // separate child rows, so either one can fail on its own.
                    isNetworkOK = NetworkInterface.GetIsNetworkAvailable();
                    isConnectedToInternet = AddinClient.IsConnectedToInternet();
                    ok = isNetworkOK && isConnectedToInternet;
                }
                catch
                {
                }

                sbDebug.AppendLine("IsNetworkOK     = " + isNetworkOK.ToString());
                sbDebug.AppendLine("IsConnToInternet= " + isConnectedToInternet.ToString());

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (isNetworkOK)
                        {
                            DetailsListViewItem.NewItem(networkItem, RainData.Properties.Resources.String_GENERAL_NETWORKAVAILABLE);
                        }
                        else
                        {
                            DetailsListViewItem.NewItem(networkItem, RainData.Properties.Resources.String_GENERAL_NETWORKNOTAVAILABLE);
                        }

                        if (isConnectedToInternet)
                        {
                            DetailsListViewItem.NewItem(networkItem, RainData.Properties.Resources.String_GENERAL_CONNECTED);
                        }
                        else
                        {
                            DetailsListViewItem.NewItem(networkItem, RainData.Properties.Resources.String_GENERAL_CONNECTIONFAILED);
                        }

                        networkItem.RefreshDetailsUI();
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                        ok = false;
                    }
                }));

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (ok)
                        {
                            networkItem.Icon = RainData.Properties.Resources.ok_icon;
                        }
                        else
                        {
                            networkItem.Icon = RainData.Properties.Resources.error_icon;
                        }
                    }
                    catch
                    {
                    }
                }));

                DetailsListViewItem conflictsItem = null;
                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        conflictsItem = DetailsListView.NewItem(ResultListView, RainData.Properties.Resources.String_GENERAL_ADDINCONFLICT, true, RainData.Properties.Resources.loading_icon);
                        ResultListView.Items.Add(conflictsItem);
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                    }
                }));
                // Reset before the conflict check; the UI lambda below then sets it from the list
                // count.
                ok = true;

                // Called on the worker thread. ConflictPrompt moves its own COM access onto the
                // add-in's dispatcher. It returns a list that is never null.
                List<string> conflicts = ConflictPrompt();

                StringBuilder sbConeflict = new StringBuilder();
                try
                {
                    // Joins the names with a separator after each one. For example, ["x", "y"]
                    // gives "x; y; ", and an empty list gives an empty string.
                    foreach (string s in conflicts)
                    {
                        sbConeflict.Append(s);
                        sbConeflict.Append("; ");
                    }
                }
                catch
                {
                }
                sbDebug.AppendLine("ConflictAddins: " + sbConeflict.ToString());

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        // Any conflict gives an error icon with one child row per name. No
                        // conflicts give a single "none" row and the ok icon.
                        if (null != conflicts && conflicts.Count > 0)
                        {
                            ok = false;
                            foreach (string s in conflicts)
                            {
                                DetailsListViewItem.NewItem(conflictsItem, s);
                            }
                        }
                        else
                        {
                            ok = true;
                            DetailsListViewItem.NewItem(conflictsItem, RainData.Properties.Resources.String_GENERAL_NONE);
                        }

                        conflictsItem.RefreshDetailsUI();
                        ResultListView.RefreshUI();
                    }
                    catch
                    {
                        ok = false;
                    }
                }));

                if (_abortRequested)
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (ok)
                        {
                            conflictsItem.Icon = RainData.Properties.Resources.ok_icon;
                        }
                        else
                        {
                            conflictsItem.Icon = RainData.Properties.Resources.error_icon;
                        }
                    }
                    catch
                    {
                    }
                }));

                // The finally block still runs after this return, so the report is written on
                // normal completion.
                return;
            }
            catch
            {
                // Also reached by the ThreadAbortException from FormClosing. The runtime re-raises
                // that exception when this block ends, but the finally block runs first.
                return;
            }
            finally
            {
                // The log is written only when the run was not aborted, the config flag allows it
                // and the log directory already exists. The directory is never created here.
                if (!_abortRequested && Config.SAVEFILEFORDEBUGLOG)
                {
                    string directory = Utils.GetLogDirectory();
                    if (Directory.Exists(directory))
                    {
                        string fileName = Path.Combine(directory, "diagnosis.log");
                        try
                        {
                            if (File.Exists(fileName))
                            {
                                // Deleting first makes each run start a fresh file. If the delete
                                // fails, AppendAllText adds the new report after the old content.
                                File.Delete(fileName);
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            File.AppendAllText(fileName, sbDebug.ToString());
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fallback for UPDATED_AT when no conflict names are configured or the stored date cannot
        /// be parsed.
        /// </summary>
        private static DateTime DEFAULT_SOFTWARE_CONFLICT_PROMPT_UPDATED = new DateTime(2018, 6, 16, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Static, so it is shared by all instances and overwritten by every ConflictPrompt call.
        /// </summary>
        private static DateTime UPDATED_AT;
        /// <summary>
        /// Reads a JSON array of add-in names from user settings, falling back to app settings. It
        /// lists the connected COM add-ins from the host application. It returns each configured
        /// name, in lower case, whose mapped fragment appears in a connected add-in's ProgId. Any
        /// exception ends the work and returns whatever was collected, often an empty list, never
        /// null.
        /// </summary>
        public List<string> ConflictPrompt()
        {
            List<string> conflictList = new List<string>();
            try
            {
                string setting = Utils.GetUserSettingsValueOnly("APPSETTING__SOFTWARE_CONFLICT_PROMPT");
                string updated_at = Utils.GetUserSettingsValueOnly("APPSETTING__SOFTWARE_CONFLICT_PROMPT_DATE");
                // Both user values must be present. If either is missing, both come from app
                // settings, so the name list and its date always come from the same source.
                if (String.IsNullOrEmpty(setting) || String.IsNullOrEmpty(updated_at))
                {
                    setting = Utils.GetAppSettingsValue("SOFTWARE_CONFLICT_PROMPT");
                    updated_at = Utils.GetAppSettingsValue("SOFTWARE_CONFLICT_PROMPT_DATE");
                }

                // A JSON null yields a null array, which takes the default-date branch and later
                // matches nothing.
                string[] conflictArray = JsonConvert.DeserializeObject<string[]>(setting);
                if (null == conflictArray || conflictArray.Length == 0)
                {
                    UPDATED_AT = DEFAULT_SOFTWARE_CONFLICT_PROMPT_UPDATED;
                }
                else
                {
                    // TryParse writes straight into UPDATED_AT. A value parsed without an offset
                    // is treated as local time by ToUniversalTime.
                    if (!String.IsNullOrEmpty(updated_at) && DateTime.TryParse(updated_at, out UPDATED_AT))
                    {
                        UPDATED_AT = UPDATED_AT.ToUniversalTime();
                    }
                    else
                    {
                        UPDATED_AT = DEFAULT_SOFTWARE_CONFLICT_PROMPT_UPDATED;
                    }
                }

                List<string> addinList = new List<string>();
                // The dispatcher runs the COM enumeration synchronously, so addinList is complete
                // before Invoke returns to this worker thread. COM errors inside are swallowed and
                // leave a partial list.
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        Microsoft.Office.Core.COMAddIns addins = Globals.ThisAddIn.Application.COMAddIns;
                        // The COM collection is indexed from 1, so i runs from 1 to Count
                        // inclusive. Item takes the index as a ref object, which is why i is boxed
                        // into index.
                        for (int i = 1; i <= addins.Count; ++i)
                        {
                            object index = i;
                            Microsoft.Office.Core.COMAddIn addin = addins.Item(ref index);
                            // Only add-ins that are currently connected are compared; ProgIds are
                            // lowercased so the fragment comparison ignores case.
                            if (addin.Connect)
                            {
                                addinList.Add(addin.ProgId.ToLower());
                            }
                        }
                    }
                    catch
                    {
                    }
                }), new object[0]);

                // Maps each lower-case configured name to a fragment searched for inside ProgIds.
                // A configured name without an entry here can never match, whatever add-ins are
                // installed.
                Dictionary<string, string> check_list = new Dictionary<string, string>();
                check_list["abdocs office addin"] = "acerpowerpointaddin";
                check_list["print2flash"] = "print2flash";
                check_list["ispring free"] = "ispringfree";
                check_list["onekey 6 pro"] = "onekey";
                check_list["pocket animation"] = "pocketanimation";

                if (null != conflictArray && conflictArray.Length > 0)
                {
                    // Walks the configured names from the end, so matches come out in reverse of
                    // the configured order. For example, configured [A, B] with both present gives
                    // [b, a].
                    for (int i = conflictArray.Length - 1; i >= 0; --i)
                    {
                        bool isMatch = false;
                        string confiltAddinName = conflictArray[i].ToLower();
                        // Keys are lower case, and the configured name was lowercased above, so
                        // configured names match regardless of case.
                        if (check_list.ContainsKey(confiltAddinName))
                        {
                            foreach (string s in addinList)
                            {
                                // A substring test: any connected ProgId containing the fragment
                                // counts as a match, and one hit is enough to stop the scan.
                                if (s.Contains(check_list[confiltAddinName]))
                                {
                                    isMatch = true;
                                    break;
                                }
                            }
                        }

                        if (isMatch)
                        {
                            // Adds the lowercased configured name, not the ProgId, so the result
                            // rows show the configured names in lower case.
                            conflictList.Add(confiltAddinName);
                        }
                    }
                }
            }
            catch
            {
            }
            // Never null: it is the list created at the top, possibly empty after an exception.
            return conflictList;
        }
    }
}
