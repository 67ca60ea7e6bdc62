/*
 * Localizes the ribbon at load time and again whenever ResourcesManager raises CultureChanged, by
 * reapplying resource entries under the current resources culture to the tab, each of its groups,
 * each control and the items inside split buttons. RainRibbon_Load does the first localization
 * directly and then subscribes; RainRibbon_Close removes the subscription. Visibility is read
 * before each ApplyResources call and put back afterward, so relocalizing does not undo visibility
 * set at runtime by login state or by Disable. The load handler also runs a one-time first-run
 * path gated by the JUST_INSTALL app setting. Disable and DisableFor2007 hide controls for
 * restricted modes.
 */
using System;

namespace Rain
{
    partial class RainRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
         private void ApplyResources()
        {
            try
            {
                // ComponentResourceManager looks up entries by the name passed to ApplyResources,
                // so the Name of each component below must match a key in RainRibbon's resources,
                // or that component is left unchanged.
                System.ComponentModel.ComponentResourceManager resources =
               new System.ComponentModel.ComponentResourceManager(typeof(Rain.RainRibbon));
                System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;

                // Layout is suspended on the tab, the listed groups and the ribbon itself, so the
                // many property changes below are laid out together; each call is paired with a
                // ResumeLayout and PerformLayout at the end of the try.
                blTab.SuspendLayout();
                loginLabel.SuspendLayout();
                lessonGroup.SuspendLayout();
                problemGroup.SuspendLayout();
                resourcesGroup.SuspendLayout();
                versionGroup.SuspendLayout();
                debugGroup.SuspendLayout();
                this.SuspendLayout();

                // A resource entry can set Visible; saving it first lets the code restore the
                // runtime value, e.g. a tab hidden at runtime stays hidden even if the resource
                // says true.
                bool isVisible = blTab.Visible;
                try
                {
                    resources.ApplyResources(this.blTab, "blTab", culture);
                }
                catch { }
                if (this.blTab.Visible != isVisible)
                {
                    this.blTab.Visible = isVisible;
                }


                foreach (Microsoft.Office.Tools.Ribbon.RibbonGroup group in blTab.Groups)
                {
                    isVisible = group.Visible;
                    try
                    {
                        // Each group's Name is its resource key; a failure on one group is
                        // swallowed so the remaining groups are still processed.
                        resources.ApplyResources(group, group.Name, culture);

                    }
                    catch { }
                    if (group.Visible != isVisible)
                    {
                        group.Visible = isVisible;
                    }

                    try
                    {
                        foreach (Microsoft.Office.Tools.Ribbon.RibbonControl control in group.Items)
                        {
                            // While logged in, the avatar button is skipped so that resource
                            // values cannot overwrite the user name and picture put on it by
                            // InitAvatarBtn.
                            if (control != avatarBtn || !Globals.ThisAddIn.IsLogin)
                            {
                                isVisible = control.Visible;
                                try
                                {
                                    resources.ApplyResources(control, control.Name, culture);
                                }
                                catch { }
                                if (control.Visible != isVisible)
                                {
                                    control.Visible = isVisible;
                                }
                            }
                            // Items of a split button are not reached by the group loop, so they
                            // are localized here in a nested pass with the same save-and-restore
                            // of Visible.
                            if(control is Microsoft.Office.Tools.Ribbon.RibbonSplitButton)
                            {
                                try
                                {
                                    foreach (Microsoft.Office.Tools.Ribbon.RibbonControl subControl in (control as Microsoft.Office.Tools.Ribbon.RibbonSplitButton).Items)
                                    {
                                        isVisible = subControl.Visible;
                                        try
                                        {
                                            resources.ApplyResources(subControl, subControl.Name, culture);
                                        }
                                        catch { }
                                        if (subControl.Visible != isVisible)
                                        {
                                            subControl.Visible = isVisible;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }


                // Runs after the loop, so when the prompt button is showing this label replaces
                // the versionGroup label just loaded from resources; Disable sets the same label.
                if (versionGroup.Visible && PromptBtn.Visible)
                {
                    versionGroup.Label = RainData.Properties.Resources.String_RIBBON_GROUP_SYSTEMPROMPT;
                }

                if (resourcesGroup.Visible && webVideo.Visible)
                {
                    // The supported-sites update is done only while the web video button is
                    // visible.
                    Rain.Video.WebVideo.UpdateSupportedSites();
                }


                // The tab label comes from configuration, overriding whatever the resource loop
                // set.
                blTab.Label = Conf.Config_Addin.PRODUCT_NAME;


                // ResumeLayout(false) followed by PerformLayout applies the deferred layout once
                // per component.
                blTab.ResumeLayout(false);
                blTab.PerformLayout();
                loginLabel.ResumeLayout(false);
                loginLabel.PerformLayout();
                lessonGroup.ResumeLayout(false);
                lessonGroup.PerformLayout();
                problemGroup.ResumeLayout(false);
                problemGroup.PerformLayout();
                resourcesGroup.ResumeLayout(false);
                resourcesGroup.PerformLayout();
                versionGroup.ResumeLayout(false);
                versionGroup.PerformLayout();
                debugGroup.ResumeLayout(false);
                debugGroup.PerformLayout();
                this.ResumeLayout(false);
            }
            catch
            { }
        }

        private void RainRibbon_Close(object sender, EventArgs e)
        {
            // Removes the handler added in RainRibbon_Load; because CultureChanged is a static
            // event, a handler left attached would keep this ribbon reachable and keep calling
            // ApplyResources on it.
            Rain.ResourcesManager.CultureChanged -= new EventHandler(ResourcesManager_CultureChanged);
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            this.ApplyResources();
        }

        private void RainRibbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            this.ApplyResources();
            // Later culture changes reach ApplyResources through this handler.
            Rain.ResourcesManager.CultureChanged += new EventHandler(ResourcesManager_CultureChanged);


            // First-run path: the flag is set back to "false" first, so this block runs once per
            // install.
            if (Rain.Utils.GetAppSettingsValue("JUST_INSTALL") == "true")
            {

                try
                {
                    Rain.Utils.UpdateAppSettings("JUST_INSTALL", "false");
                    // Any stored product version is cleared, but only when one exists.
                    if (!string.IsNullOrEmpty(Rain.Utils.GetUserSettingsValueOnly("APPSETTING__PRODUCTVERSION")))
                    {
                        Rain.Utils.UpdateUserSettings("APPSETTING__PRODUCTVERSION", "");
                    }
                }
                catch
                {
                    // If updating settings throws, the stored product version is compared with a
                    // fixed value: when it already matches, the method returns before activating
                    // the tab or setting the help flag; otherwise it stores that value and
                    // continues.
                    if (Rain.Utils.GetUserSettingsValue("APPSETTING__PRODUCTVERSION") == "3.0.3.625")
                    {
                        return;
                    }

                    Rain.Utils.UpdateUserSettings("APPSETTING__PRODUCTVERSION", "3.0.3.625");
                }
                // The tab is activated only when AppVersion is WPP or PPT2010 and later.
                if(Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP || Globals.ThisAddIn.AppVersion >= Rain.ThisAddIn.ApplicationVersion.PPT2010)
                {
                    this.blTab.RibbonUI.ActivateTab(Rain.Conf.Config.PRODUCT_ID);
                }
                
                Globals.ThisAddIn.NeedOpenHelpAfterNextPres = true;

            }
        }


        internal void Disable()
        {
            if (blTab != null && blTab.Groups != null)
            {
                foreach (Microsoft.Office.Tools.Ribbon.RibbonGroup group in blTab.Groups)
                {
                    if (group != null)
                    {
                        group.Visible = false;
                    }
                }

                versionGroup.Visible = true;
                versionGroup.Label = RainData.Properties.Resources.String_RIBBON_GROUP_SYSTEMPROMPT;
                if (versionGroup.Items != null)
                {
                    foreach (Microsoft.Office.Tools.Ribbon.RibbonControl control in versionGroup.Items)
                    {
                        if (control != null)
                        {
                            control.Visible = false;
                        }
                    }
                }

                AboutBtn.Visible = true;
                PromptBtn.Visible = true;
            }
        }

        internal void DisableFor2007()
        {
            ImportBtn.Visible = false;
        }

        /// <summary>
        /// Formats the web video button's super tip from the resource format string and the current
        /// SUPPORTED_SITES value.
        /// </summary>
        internal void ResetWebVideoSuperTip()
        {
            webVideo.SuperTip = string.Format(RainData.Properties.Resources.String_VIDEO_WEB_RIBBONSUPERTIPSFORMAT, Rain.Video.WebVideo.SUPPORTED_SITES);
        }
    }
}
