/*
 * Decides whether to warn about other connected PowerPoint COM add-ins and runs the warning
 * dialog. SetPrompt settles the list of names to check, using the local cache or a newer copy from
 * a global-config request. It compares that list with the host's connected add-ins, writes any
 * matches into lblItems and returns whether any were found. It has to run before the form is shown
 * for the list to appear. Load then attaches the help link, applies localized text, and re-applies
 * it on each culture change until the form closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Win32;
using Microsoft.Office.Core;
using RainData;
using Rain.Conf;

namespace Rain
{
    public partial class SoftwareConflictPromptForm : RainForms.ShadowForm
    {
        /// <summary>
        /// 记录全局配置软件冲突列表的更新时间
        /// </summary>
        private static DateTime UPDATED_AT;

        /// <summary>
        /// 默认软件冲突列表的更新时间
        /// </summary>
        private static DateTime DEFAULT_SOFTWARE_CONFLICT_PROMPT_UPDATED = new DateTime(2018, 06, 16, 0, 0, 0, DateTimeKind.Utc);

        public SoftwareConflictPromptForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The link data is the URL string stored in Load; any failure to start it is swallowed, so
        /// the dialog stays open.
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                linkLabel.Links[0].Visited = true;
                System.Diagnostics.Process.Start(e.Link.LinkData as string);
            }
            catch
            {
            }
        }

        private string DefaultWebBrowserFilePath()
        {
            var browserKey = Registry.ClassesRoot.OpenSubKey(
                @"http\shell\open\command", false);
            var rawName = browserKey.GetValue("").ToString();
            // A quoted command keeps only the quoted executable: "C:\b\x.exe" -- "%1" loses its
            // leading quote, then is cut at the next quote, giving C:\b\x.exe. An unquoted value
            // is returned whole, arguments included.
            if (rawName.Contains("\""))
            {
                rawName = rawName.TrimStart('"');
                rawName = rawName.Substring(0, rawName.IndexOf('"'));
            }
            browserKey.Close();

            return rawName;
        }

        private string IEFilePath()
        {
            return System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Internet Explorer", "iexplore.exe");
        }

        /// <summary>
        /// Returns true only when at least one listed name matches a connected add-in; any
        /// exception anywhere in the method gives false.
        /// </summary>
        public bool SetPrompt()
        {
            try
            {
                var dataStr = Utils.GetUserSettingsValueOnly("APPSETTING__SOFTWARE_CONFLICT_PROMPT");
                var dataStrDate = Utils.GetUserSettingsValueOnly("APPSETTING__SOFTWARE_CONFLICT_PROMPT_DATE");
                // Falls back to app settings unless both user values are present, so the list and
                // its date always come from the same store.
                if (string.IsNullOrEmpty(dataStr) || string.IsNullOrEmpty(dataStrDate))
                {
                    dataStr = Utils.GetAppSettingsValue("SOFTWARE_CONFLICT_PROMPT");
                    dataStrDate = Utils.GetAppSettingsValue("SOFTWARE_CONFLICT_PROMPT_DATE");
                }

                var data = JsonConvert.DeserializeObject<string[]>(dataStr);
                // An empty or null list gets the fixed default timestamp, so any non-empty server
                // list with a later modify time replaces it.
                if (data == null || data.Length == 0)
                {
                    UPDATED_AT = DEFAULT_SOFTWARE_CONFLICT_PROMPT_UPDATED;
                }
                else if (!string.IsNullOrEmpty(dataStrDate) && DateTime.TryParse(dataStrDate, out UPDATED_AT))
                {
                    // Stored dates end in Z and parse as local time; converting back to UTC keeps
                    // the comparison with modify_time, also UTC, consistent.
                    UPDATED_AT = UPDATED_AT.ToUniversalTime();
                }
                else
                {
                    UPDATED_AT = DEFAULT_SOFTWARE_CONFLICT_PROMPT_UPDATED;
                }

                var ret = Utils.GetJSON("/api/ppt_global_config/software_conflict_prompt");
                if (ret.OK)
                {
                    var globalConfigRet = new Rain.Conf.GlobalConfigRet<string[]>();
                    JsonConvert.PopulateObject(ret.Response, globalConfigRet);
                    globalConfigRet.modify_time = globalConfigRet.modify_time.ToUniversalTime();
                    // The server list wins only when it is strictly newer and non-empty; an equal
                    // timestamp keeps the cached list.
                    if (UPDATED_AT < globalConfigRet.modify_time && globalConfigRet.data != null && globalConfigRet.data != null && globalConfigRet.data.Length != 0)
                    {
                        data = globalConfigRet.data;
                        try
                        {
                            Utils.UpdateAppSettings("SOFTWARE_CONFLICT_PROMPT", JsonConvert.SerializeObject(data));
                            if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly("APPSETTING__SOFTWARE_CONFLICT_PROMPT")))
                            {
                                // Clearing the user copies stops the user-first lookup above from
                                // returning the older values next time.
                                Utils.UpdateUserSettings("APPSETTING__SOFTWARE_CONFLICT_PROMPT", "");
                            }
                            // A modify time of 2:30 UTC is written as ...T02:30:00Z; the literal Z
                            // lets the parse at the top read it back as UTC.
                            Utils.UpdateAppSettings("SOFTWARE_CONFLICT_PROMPT_DATE", globalConfigRet.modify_time.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                            if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly("APPSETTING__SOFTWARE_CONFLICT_PROMPT_DATE")))
                            {
                                Utils.UpdateUserSettings("APPSETTING__SOFTWARE_CONFLICT_PROMPT_DATE", "");
                            }
                        }
                        catch
                        {
                            // If writing app settings throws, both values go to user settings
                            // instead, which the next call reads first.
                            Utils.UpdateUserSettings("APPSETTING__SOFTWARE_CONFLICT_PROMPT", JsonConvert.SerializeObject(data));
                            Utils.UpdateUserSettings("APPSETTING__SOFTWARE_CONFLICT_PROMPT_DATE",
                                globalConfigRet.modify_time.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                        }
                    }
                }

                var comAddins = Globals.ThisAddIn.Application.COMAddIns;
                var addins = new List<string>();
                // COMAddIns is indexed from 1, so the loop runs from 1 to Count inclusive; only
                // connected add-ins are kept, lower-cased.
                for (int i = 1; i <= comAddins.Count; i++)
                {
                    var addin = comAddins.Item(i);
                    if (addin.Connect)
                    {
                        addins.Add(addin.ProgId.ToLower());
                    }
                }

                var conflictSoftwares = new Dictionary<string, string>();
                // Keys must be lower case to match the lower-cased list entries; values are
                // fragments searched for inside ProgIds. A list entry with no key here never
                // matches, whatever the server sends.
                conflictSoftwares["abdocs office addin"] = "acerpowerpointaddin";
                conflictSoftwares["print2flash"] = "print2flash";
                conflictSoftwares["ispring free"] = "ispringfree";
                conflictSoftwares["onekey 6 pro"] = "onekey";
                conflictSoftwares["pocket animation"] = "pocketanimation";

                var haveConflictSoftwares = new List<string>();
                if (data == null || data.Length == 0)
                    return false;

                //因PPT加载时候是Prompt顺序去加载AddIn，所以应该把最后安装的程序先加载，然后原生的PPT程序最后加载，因此要排在最下面。
                //比如：雨课堂和Print2Flash原来的提示的顺序是：雨课堂、Print2Flash；修改的提示顺序是：Print2Flash、雨课堂
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    bool hasItem = false;
                    var dataT = data[i].ToLower();
                    if (conflictSoftwares.ContainsKey(dataT))
                    {
                        foreach (var item in addins)
                        {
                            // This is a substring match: any connected ProgId that contains the
                            // fragment flags the entry, and the loop keeps scanning after a hit.
                            if (item.Contains(conflictSoftwares[dataT]))
                            {
                                hasItem = true;
                            }
                        }
                    }

                    if (hasItem)
                    {
                        // Names are stored lower-cased, so the dialog shows them in lower case and
                        // in reverse list order.
                        haveConflictSoftwares.Add(dataT);
                    }
                }

                if (haveConflictSoftwares.Count > 0)
                {
                    var items = string.Join("\n", haveConflictSoftwares.ToArray());
                    lblItems.Text = items;
                }

                return haveConflictSoftwares.Count > 0;
            }
            catch { return false; }
        }

        private void panelInner_Paint(object sender, PaintEventArgs e)
        {
            var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(171, 173, 173), 1);
            // Width - 1 and Height - 1 keep the right and bottom edges of the 1-pixel border
            // inside the panel's drawable area.
            e.Graphics.DrawRectangle(pen, 0, 0, panelInner.Width - 1, panelInner.Height - 1);
        }

        private void SoftwareConflictPromptForm_Load(object sender, EventArgs e)
        {
            var url = "http://help.example/help?detail=75";
            // The link covers the first url.Length characters of the label text and carries the
            // URL as its data for the click handler.
            linkLabel.Links.Add(0, url.Length, url);
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
            // The culture event is static; unsubscribing on close stops it from calling into a
            // closed form.
            FormClosed += (s, args) => ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        private void ApplyResources()
        {
            // Invoke runs the update on the form's UI thread, whichever thread raised the event.
            // lblItems is not re-applied, so the list set by SetPrompt survives a culture change;
            // any error is ignored.
            Invoke(new MethodInvoker(() =>
            {
                try
                {
                    var resource = new System.ComponentModel.ComponentResourceManager(typeof(SoftwareConflictPromptForm));
                    var culture = ResourcesManager.CurrentResourcesCulture;
                    this.SuspendLayout();
                    resource.ApplyResources(lblPrompt, "lblPrompt", culture);
                    resource.ApplyResources(lblDes, "lblDes", culture);
                    resource.ApplyResources(linkLabel, "linkLabel", culture);
                    resource.ApplyResources(btnOK, "btnOK", culture);
                    resource.ApplyResources(this, "$this", culture);
                    this.ResumeLayout(false);
                    this.PerformLayout();
                }
                catch { }
            }));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
