/*
 * Drives the add-in inside PowerPoint: while editing it reacts to selection changes on problem
 * slides and MOOC video shapes, and during a slide show it prepares a Lesson.Presentation, uploads
 * it on a timer and reports window geometry and slide navigation through RainMessager.
 * Per-presentation dictionaries (task panes, remembered selected shape, side boxes, button strips,
 * prepared shows) and a per-slide problem cache are shared by most methods. A show runs in order:
 * DoBeginSlideShow records the window and arms DelayStartingLessonTimer, StartRainLesson calls
 * ShowPresAsync, which arms UploadTimer for NewPresentation or UpdatePresentation, and
 * DoEndSlideShow stops the timers and calls EndPresentation.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using XmlDocument = System.Xml.XmlDocument;
using XmlNode = System.Xml.XmlNode;
using XmlNodeList = System.Xml.XmlNodeList;
using ConfigurationUserLevel = System.Configuration.ConfigurationUserLevel;
using Rain.Login;
using Rain.PPTalk;
using Rain.Problem;
using Rain.Debug;
using Rain.DTO;
using Rain.Video;
using System.IO;
using Microsoft.Office.Tools;
using Rain.Dialogs;
using Microsoft.Office.Core;
using System.Linq;

namespace Rain
{
    using Forms;
    using Conf;
    using Newtonsoft.Json;

    public partial class ThisAddIn
    {
        /// <summary>
        /// Runs forever, polling about once a second. For the active presentation it keeps a list
        /// pairing slides with their saved transition. The starting slide and the currently
        /// selected slide get their entry effect set to none and their duration set to 0.999, and
        /// once a slide stops being either one, its saved effect and duration are written back.
        /// Example: with start slide 1 and selected slide 3 both are neutralised; selecting slide 5
        /// then restores slide 3 and neutralises slide 5. After logout every saved transition is
        /// restored and the list is emptied.
        /// </summary>
        private void SlideShowSetting()
        {
            while (true)
            {
                // The dictionary stays locked for the whole pass, including the dispatcher call,
                // so any other code that locks it waits until the pass has finished.
                lock (_SlideShowHash)
                {
                    // All PowerPoint object access for the pass runs on the add-in's dispatcher.
                    // Any exception inside is swallowed by the outer catch, which skips the rest
                    // of that pass; the next pass starts after the one-second sleep.
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            // Neutralising happens only while logged in and outside a slide show.
                            // An entry list is created the first time a presentation is seen, so
                            // later lookups by presentation never miss.
                            if (IsLogin && !IsSlideShow && Application.ActivePresentation != null)
                            {
                                if (!_SlideShowHash.ContainsKey(Application.ActivePresentation))
                                {
                                    _SlideShowHash[Application.ActivePresentation] = new List<KeyValuePair<Slide, Lesson.SlideShowTransition>>();
                                }
                                // Both protected indexes are read once per pass. Reading the
                                // selected slide index throws when the selection holds no slide
                                // range, which ends the pass through the outer catch without
                                // touching any slide.
                                int indexStart = Application.ActivePresentation.SlideShowSettings.StartingSlide;
                                int indexCurrent = Application.ActiveWindow.Selection.SlideRange.SlideIndex;
                                // Walks backwards so that RemoveAt does not shift entries that are
                                // still to be visited.
                                for (int i = _SlideShowHash[Application.ActivePresentation].Count - 1; i >= 0; i--)
                                {
                                    try
                                    {
                                        KeyValuePair<Slide, Lesson.SlideShowTransition> slideTransition = _SlideShowHash[Application.ActivePresentation][i];
                                        // Entries for slides that are still the start slide or the
                                        // selected slide are kept; every other entry gets its
                                        // original effect and duration back and is dropped from
                                        // the list.
                                        if ((slideTransition.Key.SlideIndex != indexStart) && (slideTransition.Key.SlideIndex != indexCurrent))
                                        {
                                            slideTransition.Key.SlideShowTransition.EntryEffect = slideTransition.Value.EntryEffect;
                                            slideTransition.Key.SlideShowTransition.Duration = slideTransition.Value.Duration;
                                            _SlideShowHash[Application.ActivePresentation].RemoveAt(i);
                                        }
                                    }
                                    catch
                                    {
                                        // Reading a slide that has been deleted throws; its entry
                                        // is then dropped without restoring anything, since there
                                        // is no slide left to restore.
                                        _SlideShowHash[Application.ActivePresentation].RemoveAt(i);
                                    }
                                }
                                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in Application.ActivePresentation.Slides)
                                {
                                    // A duration of exactly 0.999 marks a slide this loop has
                                    // already neutralised, so its transition is not saved a second
                                    // time over the stored original values.
                                    if (slide.SlideShowTransition.Duration != 0.999f)
                                    {
                                        if ((slide.SlideIndex == indexStart) || (slide.SlideIndex == indexCurrent))
                                        {
                                            // Looks for an existing entry with the same slide
                                            // index. A match is refreshed with the slide's current
                                            // values instead of adding another entry, so this path
                                            // keeps at most one entry per index.
                                            bool found = false;
                                            foreach (KeyValuePair<Microsoft.Office.Interop.PowerPoint.Slide, Lesson.SlideShowTransition> pair in _SlideShowHash[Application.ActivePresentation])
                                            {
                                                if (pair.Key.SlideIndex == slide.SlideIndex)
                                                {
                                                    pair.Value.EntryEffect = slide.SlideShowTransition.EntryEffect;
                                                    pair.Value.Duration = slide.SlideShowTransition.Duration;
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            if (!found)
                                            {
                                                Lesson.SlideShowTransition tran = new Lesson.SlideShowTransition() { EntryEffect = slide.SlideShowTransition.EntryEffect, Duration = slide.SlideShowTransition.Duration };
                                                _SlideShowHash[Application.ActivePresentation].Add(new KeyValuePair<Slide, Lesson.SlideShowTransition>(slide, tran));
                                            }
                                            // The original values were saved just above before
                                            // being overwritten here, which is what lets the
                                            // restore branches put them back later.
                                            slide.SlideShowTransition.EntryEffect = PpEntryEffect.ppEffectNone;
                                            slide.SlideShowTransition.Duration = 0.999f;
                                        }
                                    }
                                }
                            }
                            // Logout undoes every stored change for the active presentation,
                            // whichever slide it belongs to, and empties its list; the list itself
                            // stays in the dictionary for later reuse.
                            if (!IsLogin)
                            {
                                if (_SlideShowHash.ContainsKey(Application.ActivePresentation))
                                {
                                    foreach (KeyValuePair<Slide, Lesson.SlideShowTransition> slideTransition in _SlideShowHash[Application.ActivePresentation])
                                    {
                                        slideTransition.Key.SlideShowTransition.EntryEffect = slideTransition.Value.EntryEffect;
                                        slideTransition.Key.SlideShowTransition.Duration = slideTransition.Value.Duration;
                                    }
                                    _SlideShowHash[Application.ActivePresentation].Clear();
                                }
                            }
                        }
                        catch
                        { }
                    }));
                }
                // One pass per second; the loop has no exit condition.
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Keeps two kinds of problem-tagged shapes in place after a resize; shapes with any other
        /// tag are left alone. A shape tagged ProblemRemarkBoard always gets the slide height and a
        /// width of 0.56 times that height, so on a 540-point slide it becomes 540 by 302.4. A
        /// ProblemRemark shape is kept inside a column that starts 30 points to the right of the
        /// slide's right edge and is exactly as wide as the board.
        /// </summary>
        private void DoAfterShapeSizeChange(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            if (PPTTagUtils.GetShapeTag(shp, PPTTagUtils.PROBLEM_TAG) == "ProblemRemarkBoard")
            {
                shp.Height = Globals.ThisAddIn.Application.ActivePresentation.PageSetup.SlideHeight;
                shp.Width = shp.Height * 0.56f;
            }
            else if (PPTTagUtils.GetShapeTag(shp, PPTTagUtils.PROBLEM_TAG) == "ProblemRemark")
            {
                // Example for a 960 by 540 slide: the column runs from 990 to 1292.4 points
                // horizontally and from 0 to 540 vertically.
                float pHeight = Globals.ThisAddIn.Application.ActivePresentation.PageSetup.SlideHeight;
                float maxRemarkWidth = pHeight * 0.56f;
                float leftBorderX = Globals.ThisAddIn.Application.ActivePresentation.PageSetup.SlideWidth + 30f;
                float rightBorderX = leftBorderX + maxRemarkWidth;
                // If the shape sticks out on either side it is moved to the column's left edge,
                // and only if it still overflows is its width cut to the column width, 302.4 in
                // the example.
                if ((shp.Left + shp.Width > rightBorderX) || (shp.Left < leftBorderX))
                {
                    shp.Left = leftBorderX;
                    if (shp.Left + shp.Width > rightBorderX)
                    {
                        shp.Width = maxRemarkWidth;
                    }
                }
                // Vertically the same rule applies with a fixed top of 100 points: a shape taller
                // than the remaining 440 points of a 540-point slide has its height cut to exactly
                // 440.
                if ((shp.Top + shp.Height > pHeight) || (shp.Top < 0))
                {
                    shp.Top = 100f;
                    if (shp.Top + shp.Height > pHeight)
                    {
                        shp.Height = pHeight - 100f;
                    }
                }
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lays msgForm over the active document window. PowerPoint reports window geometry in
        /// points, and multiplying by 96/72 turns it into pixels at 96 DPI, so a 720-point-wide
        /// window gives 960. While a slide show runs, or if reading the window throws, the form
        /// instead takes the slide-show view area held in aLeft, aTop, aWidth and aHeight, which
        /// CalSizePosition fills.
        /// </summary>
        public void SetMsgNetLocation()
        {
            if (!IsSlideShow)
            {
                try
                {
                    msgForm.Width = Globals.ThisAddIn.Application.ActiveWindow.Width * 96 / 72;
                    msgForm.Height = Globals.ThisAddIn.Application.ActiveWindow.Height * 96 / 72;
                    msgForm.Left = Globals.ThisAddIn.Application.ActiveWindow.Left * 96 / 72;
                    msgForm.Top = Globals.ThisAddIn.Application.ActiveWindow.Top * 96 / 72;
                    try
                    {
                        // In normal view the left pane takes SplitHorizontal percent of the
                        // window, so the form is pushed right past it: with a width of 960 and a
                        // split of 15 the shift is 144, giving the old left plus 144 and a width
                        // of 816. A failure here keeps the unshifted geometry.
                        if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                        {
                            double shift = msgForm.Width * Globals.ThisAddIn.Application.ActiveWindow.SplitHorizontal / 100;
                            msgForm.Left += shift;
                            msgForm.Width -= shift;
                        }
                    }
                    catch
                    { }
                }
                catch
                {
                    // Falls back to the same area used during a slide show when any read of the
                    // document window throws.
                    msgForm.Width = aWidth;
                    msgForm.Height = aHeight;
                    msgForm.Left = aLeft;
                    msgForm.Top = aTop;
                }
            }
            else
            {
                msgForm.Width = aWidth;
                msgForm.Height = aHeight;
                msgForm.Left = aLeft;
                msgForm.Top = aTop;
            }
        }

        /// <summary>
        /// Returns a presentation the add-in may edit, or null after telling the user why not. With
        /// no argument it uses the active presentation. A final presentation, one whose ReadOnly is
        /// anything but false, and one that rejects a write are each refused with an informational
        /// message box, while any other failure during the checks yields null silently.
        /// DoBeginSlideShow uses the null result to exit a show at once.
        /// </summary>
        public Presentation CheckActivePresentation(Presentation pres = null)
        {
            if (pres == null)
            {
                try
                {
                    // Reading ActivePresentation may throw; that case falls through to the
                    // protected-view check and leaves pres null.
                    pres = Application.ActivePresentation;
                }
                catch
                {
                    pres = null;
                    // The protected-view window is only checked outside the WPP host, and its
                    // prompt appears only when that window is the active one; any error while
                    // asking is ignored.
                    if (AppVersion != ApplicationVersion.WPP)
                    {
                        try
                        {
                            if (Application.ActiveProtectedViewWindow.Active == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_PPT_ERRORMSG_PROTECTEDWINDOW, RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            if (pres != null)
            {
                try
                {
                    if (pres.Final)
                    {
                        // Final and read-only presentations get different messages; in both cases
                        // pres becomes null so the caller stops.
                        System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_PPT_ERRORMSG_FINALPRESENTATION, RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        pres = null;
                    }
                    else if (pres.ReadOnly != MsoTriState.msoFalse)
                    {
                        System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_PPT_ERRORMSG_READONLYPRESENTATION, RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        pres = null;
                    }
                    else
                    {
                        try
                        {
                            // Assigning Saved its own value changes nothing in the file but fails
                            // on a presentation that cannot be modified, so it serves as a write
                            // probe; the failure reuses the read-only message.
                            pres.Saved = pres.Saved;
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_PPT_ERRORMSG_READONLYPRESENTATION, RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                            pres = null;
                        }
                    }
                }
                catch
                {
                    pres = null;
                }
            }
            return pres;
        }

        public void HideLoading()
        {
            loadingMask.Hide();
        }

        /// <summary>
        /// Starts a full slide show from the selected slide after checking the presentation with
        /// CheckActivePresentation. isRainSlideShow and gotoIndex are read later by
        /// StartRainLesson, which moves the show to gotoIndex once the lesson has started if the
        /// show opened on a different slide.
        /// </summary>
        public void ShowPresentation()
        {
            if (Globals.ThisAddIn.CheckActivePresentation(null) != null)
            {
                // The loading mask is shown only when no presentation has been prepared yet, that
                // is, when SlideShowTable is empty; closeMaskTimer hides it again through
                // CloseMaskTimer_Tick.
                if (SlideShowTable.Count == 0)
                {
                    loadingMask.SetLoadingText();
                    loadingMask.Show();
                    closeMaskTimer.Start(); 
                }
                isRainSlideShow = true;
                // Defaults to slide 1 when the selection holds no slide range and reading its
                // index throws.
                gotoIndex = 1;
                try
                {
                    gotoIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.SlideIndex;
                }
                catch
                { }
                // The show always covers every slide, whatever range was set before; on the WPP
                // host presenter view is also switched off before Run.
                Globals.ThisAddIn.Application.ActivePresentation.SlideShowSettings.RangeType = PpSlideShowRangeType.ppShowAll;
                if (AppVersion == ApplicationVersion.WPP)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.SlideShowSettings.ShowPresenterView = MsoTriState.msoFalse;
                }
                Globals.ThisAddIn.Application.ActivePresentation.SlideShowSettings.Run();
            }
        }

        /// <summary>
        /// Runs when the loading mask is closed: it exits the running slide show on the dispatcher
        /// and sends showfinished marked as coming from exe. Failures are only logged at debug
        /// level, so closing the mask never raises.
        /// </summary>
        private void LoadingMask_OnClose()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    Globals.ThisAddIn.Application.ActivePresentation.SlideShowWindow.View.Exit();
                    Globals.ThisAddIn.RainMessager.WSSendQ(new
                    {
                        cmd = "showfinished",
                        from = "exe"
                    });
                }
                catch(Exception ex) 
                {
                    Globals.ThisAddIn.log(ex.Message, Conf.Config.LogLevel.D);
                }
            }));
        }

        /// <summary>
        /// Asks whether to end the lesson when a lesson is active and the last open presentation is
        /// about to close. HasForm is true only while the modal dialog is up. Yes ends the lesson
        /// through EndLessonNow with quiet set, which clears local state before posting, and lets
        /// the close go ahead; No lets it close with the lesson still running; any other result
        /// sets Cancel and keeps the presentation open.
        /// </summary>
        private void DoPresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            if ((_lesson != null) && (Application.Presentations.Count == 1))
            {
                EndClassForm form = new EndClassForm();
                HasForm = true;
                DialogResult dr = form.ShowDialog();
                HasForm = false;
                if (dr == DialogResult.Yes)
                {
                    try
                    {
                        // Errors while ending are swallowed so that the close itself goes ahead
                        // even when the server call fails.
                        Globals.ThisAddIn.EndLessonNow(true, _user.UserID, _user.Auth, _lesson.ID);
                    }
                    catch
                    { }
                    Cancel = false;
                }
                else if (dr == DialogResult.No)
                {
                    Cancel = false;
                }
                else
                {
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// Asks the same end-lesson question as DoPresentationBeforeClose but cannot cancel, so
        /// only a Yes answer has an effect. Afterwards DoByePresentation always releases the
        /// presentation's task panes, remembered selection, button strip and side box, whether or
        /// not a lesson was active.
        /// </summary>
        private void DoPresentationClose(Presentation Pres)
        {
            if ((_lesson != null) && (Application.Presentations.Count == 1))
            {
                EndClassForm form = new EndClassForm();
                HasForm = true;
                DialogResult dr = form.ShowDialog();
                HasForm = false;
                if (dr == DialogResult.Yes)
                {
                    try
                    {
                        Globals.ThisAddIn.EndLessonNow(true, _user.UserID, _user.Auth, _lesson.ID);
                    }
                    catch
                    { }
                }
            }
            DoByePresentation(Pres);
        }

        /// <summary>
        /// Runs once when the add-in unloads. User settings are backed up first by SetUserConfig,
        /// so GetUserConfig can restore them on the next start. The temporary pictures written by
        /// ProblemSettingsPicturePath and VideoBackgroundPicturePath are deleted one by one,
        /// ignoring failures, and their dictionaries emptied; then in debug builds the log timer is
        /// stopped and the log form disposed, and finally the message connection is closed.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Globals.ThisAddIn.log("ThisAddIn Shutdown", Conf.Config.LogLevel.I);
            SetUserConfig();
            SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
            foreach (KeyValuePair<string, string> kvPair in _problemSettingsPicturePaths)
            {
                try
                {
                    if (!string.IsNullOrEmpty(kvPair.Value) && File.Exists(kvPair.Value))
                    {
                        File.Delete(kvPair.Value);
                    }
                }
                catch
                { }
            }
            _problemSettingsPicturePaths.Clear();
            foreach (KeyValuePair<string, string> kvPair in _videoBackgroundPicturePaths)
            {
                try
                {
                    if (!string.IsNullOrEmpty(kvPair.Value) && File.Exists(kvPair.Value))
                    {
                        File.Delete(kvPair.Value);
                    }
                }
                catch
                { }
            }
            _videoBackgroundPicturePaths.Clear();
            if (Conf.Config.IS_DEBUG)
            {
                if (_logsTimer != null)
                {
                    // Passing -1 for both the due time and the period disables the timer, so no
                    // log flush fires against the disposed form.
                    _logsTimer.Change(-1, -1);
                }
                logForm.Dispose();
            }
            if (RainMessager != null)
            {
                try
                {
                    RainMessager.CloseConnection();
                }
                catch { }
            }
            Globals.ThisAddIn.log("ThisAddIn Shutdown (done)", Conf.Config.LogLevel.I);
        }

        /// <summary>
        /// Copies the current per-user configuration file into a fixed folder under the local
        /// application data folder, creating the folder when missing. GetUserConfig later reads the
        /// copy from that same path. Nothing is written when the configuration has no file yet, and
        /// every error, from folder creation to the copy, is ignored.
        /// </summary>
        private void SetUserConfig()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft_Corporation\Rain_Classroom_Vsto");
                // PerUserRoamingAndLocal opens the merged per-user configuration, whose FilePath
                // names the local user configuration file.
                System.Configuration.Configuration configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The copy keeps the configuration file's own name, which is how GetUserConfig
                // finds it again.
                string configFile = Path.Combine(path, Path.GetFileName(configuration.FilePath));
                if (configuration.HasFile)
                {
                    configuration.SaveAs(configFile);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Restores settings from the copy made by SetUserConfig. Every setting element with a name
        /// and a non-empty value is examined: ordinary keys are written into the user settings only
        /// when they differ from the current value, while keys starting with APPSETTING__ are
        /// collected first and then applied by rules that compare them with the shipped application
        /// settings. A missing copy means nothing happens, and any error anywhere is swallowed.
        /// </summary>
        private void GetUserConfig()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft_Corporation\Rain_Classroom_Vsto");
                System.Configuration.Configuration configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                // The copy is located exactly as SetUserConfig built it: same folder and same file
                // name as the current configuration.
                string configFile = Path.Combine(path, Path.GetFileName(configuration.FilePath));
                if (File.Exists(configFile))
                {
                    XmlDocument xDoc = new XmlDocument();
                    // With XmlResolver set to null, no external DTD or entity is fetched while the
                    // file is loaded.
                    xDoc.XmlResolver = null;
                    xDoc.Load(configFile);
                    // The query matches setting elements with a name attribute anywhere in the
                    // document; their value is the text of the first child node of their value
                    // element.
                    XmlNodeList appSettingList = xDoc.SelectNodes("//setting[@name]");
                    Dictionary<string, string> modifiedAppSettings = new Dictionary<string, string>();
                    foreach (XmlNode node in appSettingList)
                    {
                        try
                        {
                            if (node.Attributes["name"] != null)
                            {
                                string configKey = node.Attributes["name"].Value;
                                string configValue = null;
                                try
                                {
                                    XmlNode numfiguNode = node.SelectSingleNode("value");
                                    if ((numfiguNode != null) && (numfiguNode.FirstChild != null))
                                    {
                                        configValue = numfiguNode.FirstChild.Value;
                                    }
                                }
                                catch
                                { }
                                // Empty or missing values are skipped entirely, so an empty entry
                                // in the copy never clears a current setting.
                                if (!string.IsNullOrEmpty(configValue))
                                {
                                    // APPSETTING__ keys are only collected here; their values are
                                    // written, reset or dropped by the blocks below.
                                    if (configKey.StartsWith("APPSETTING__"))
                                    {
                                        modifiedAppSettings[configKey] = configValue;
                                    }
                                    else
                                    {
                                        // Ordinary keys are written only when they differ from the
                                        // stored user value.
                                        if (!string.Equals(configValue, Utils.GetUserSettingsValueOnly(configKey)))
                                        {
                                            Utils.UpdateUserSettings(configKey, configValue);
                                        }
                                    }
                                }
                            }
                        }
                        catch 
                        { }
                    }
                    // The special rules run only if at least one APPSETTING__ key was present in
                    // the copy.
                    if (modifiedAppSettings.Count > 0)
                    {
                        try
                        {
                            string productVerKey = "APPSETTING__PRODUCTVERSION";
                            string productVerVal = null;
                            if (modifiedAppSettings.ContainsKey(productVerKey))
                            {
                                productVerVal = modifiedAppSettings[productVerKey];
                            }
                            if (productVerVal == "3.0.3.625")
                            {
                                if (!string.Equals(productVerVal, Utils.GetUserSettingsValueOnly(productVerKey)))
                                {
                                    Utils.UpdateUserSettings(productVerKey, productVerVal);
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(productVerKey)))
                                {
                                    Utils.RemoveUserSettings(productVerKey);
                                }
                                if (modifiedAppSettings.ContainsKey("APPSETTING__SHARED_DESKTOP"))
                                {
                                    modifiedAppSettings.Remove("APPSETTING__SHARED_DESKTOP");
                                }
                            }
                        }
                        catch
                        { }
                        try
                        {
                            string shareModeKey = "APPSETTING__SHARED_DESKTOP";
                            string shareModeVal = null;
                            if (modifiedAppSettings.ContainsKey(shareModeKey))
                            {
                                shareModeVal = modifiedAppSettings[shareModeKey];
                            }
                            // A shared-desktop value that is present is stored in lower case, so
                            // TRUE and true end up the same; an absent one resets any stored value
                            // to an empty string.
                            if (!string.IsNullOrEmpty(shareModeVal))
                            {
                                shareModeVal = shareModeVal.ToLower();
                                if (!string.Equals(shareModeVal, Utils.GetUserSettingsValueOnly(shareModeKey)))
                                {
                                    Utils.UpdateUserSettings(shareModeKey, shareModeVal);
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(shareModeKey)))
                                {
                                    Utils.UpdateUserSettings(shareModeKey, @"");
                                }
                            }
                        }
                        catch
                        { }
                        // Each call applies the date-and-data rule of CheckAppSettings to one pair
                        // of keys, given without the APPSETTING__ prefix.
                        CheckAppSettings(modifiedAppSettings, "SOFTWARE_CONFLICT_PROMPT_DATE", "SOFTWARE_CONFLICT_PROMPT");
                        CheckAppSettings(modifiedAppSettings, "HELPCENTER_MINIP_QRCODE_DATE", "HELPCENTER_MINIP_QRCODE_IMAGE");
                        CheckAppSettings(modifiedAppSettings, "HELPCENTER_URL_DATE", "HELPCENTER_URL");
                        CheckAppSettings(modifiedAppSettings, "HELPCENTER_TELDIC_DATE", "HELPCENTER_TELDIC");
                        // The following block repeats the CheckAppSettings rule for one date key
                        // and two data keys; here either data value being present is enough for
                        // the copied values to be considered.
                        string matchDateKey = "VIDEO_REGULAR_DATE";
                        string sitesKey = "VIDEO_REGULAR_EXPRESSIONS";
                        string expressionsKey = "VIDEO_REGULAR_SITES";
                        string configMatchDateKey = "APPSETTING__" + matchDateKey;
                        string configSitesKey = "APPSETTING__" + sitesKey;
                        string configExpressionsKey = "APPSETTING__" + expressionsKey;
                        string matchDate = null;
                        string sites = null;
                        string expressions = null;
                        if (modifiedAppSettings.ContainsKey(configMatchDateKey))
                        {
                            matchDate = modifiedAppSettings[configMatchDateKey];
                        }
                        if (modifiedAppSettings.ContainsKey(configSitesKey))
                        {
                            sites = modifiedAppSettings[configSitesKey];
                        }
                        if (modifiedAppSettings.ContainsKey(configExpressionsKey))
                        {
                            expressions = modifiedAppSettings[configExpressionsKey];
                        }
                        // dateValid true means the stored overrides are blanked so the shipped
                        // values apply; false means the copied values are written back.
                        bool dateValid = true;
                        try
                        {
                            if (!string.IsNullOrEmpty(matchDate))
                            {
                                // The copy needs a date and at least one data value to be
                                // considered; if it lacks either, or its date does not parse,
                                // dateValid stays true and the overrides are blanked.
                                if (!string.IsNullOrEmpty(sites) || !string.IsNullOrEmpty(expressions))
                                {
                                    DateTime configDt;
                                    if (DateTime.TryParse(matchDate, out configDt))
                                    {
                                        string backupDate = Utils.GetAppSettingsValue(matchDateKey);
                                        string backupSites = Utils.GetAppSettingsValue(sitesKey);
                                        string backupExpressions = Utils.GetAppSettingsValue(expressionsKey);
                                        DateTime dt;
                                        // The copied values win when the shipped date is missing
                                        // or unparsable, both shipped data values are empty, or
                                        // the shipped date is earlier than the copied one after
                                        // both are converted to UTC. Equal dates keep dateValid
                                        // true.
                                        if (string.IsNullOrEmpty(backupDate) || ((string.IsNullOrEmpty(backupSites) && string.IsNullOrEmpty(backupExpressions))) || !DateTime.TryParse(backupDate, out dt) || (dt.ToUniversalTime() < configDt.ToUniversalTime()))
                                        {
                                            dateValid = false;
                                        }
                                    }
                                }
                            }
                            if (dateValid)
                            {
                                // Each key is blanked only when it currently holds something, so
                                // keys that are already empty are not written again.
                                if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(configMatchDateKey)))
                                {
                                    Utils.UpdateUserSettings(configMatchDateKey, @"");
                                }
                                if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(configSitesKey)))
                                {
                                    Utils.UpdateUserSettings(configSitesKey, @"");
                                }
                                if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(configExpressionsKey)))
                                {
                                    Utils.UpdateUserSettings(configExpressionsKey, @"");
                                }
                            }
                            else
                            {
                                // Each copied value is written only when it differs from what is
                                // stored.
                                if (!string.Equals(matchDate, Utils.GetUserSettingsValueOnly(configMatchDateKey)))
                                {
                                    Utils.UpdateUserSettings(configMatchDateKey, matchDate);
                                }
                                if (!string.Equals(sites, Utils.GetUserSettingsValueOnly(configSitesKey)))
                                {
                                    Utils.UpdateUserSettings(configSitesKey, sites);
                                }
                                if (!string.Equals(expressions, Utils.GetUserSettingsValueOnly(configExpressionsKey)))
                                {
                                    Utils.UpdateUserSettings(configExpressionsKey, expressions);
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Decides whether a pair of overrides, a date and a data value from the backup copy,
        /// should stay in the user settings. The arguments are bare names: the override keys are
        /// those names with the APPSETTING__ prefix, and the shipped values are read under the bare
        /// names. The copy wins only when both its date and data are present, its date parses, and
        /// the shipped pair is missing, unparsable or older in UTC; otherwise both overrides are
        /// blanked. Example: a copied date later than the shipped one writes both values back,
        /// while equal dates blank them.
        /// </summary>
        private static void CheckAppSettings(Dictionary<string, string> modifiedAppSettings, string appDateKey, string appDataKey)
        {
            string configDateKey = "APPSETTING__" + appDateKey;
            string configDataKey = "APPSETTING__" + appDataKey;
            string configDate = null;
            string configData = null;
            if (modifiedAppSettings.ContainsKey(configDateKey))
            {
                configDate = modifiedAppSettings[configDateKey];
            }
            if (modifiedAppSettings.ContainsKey(configDataKey))
            {
                configData = modifiedAppSettings[configDataKey];
            }
            bool dateValid = true;
            try
            {
                DateTime configDt;
                if (!string.IsNullOrEmpty(configDate) && !string.IsNullOrEmpty(configData) && DateTime.TryParse(configDate, out configDt))
                {
                    string backupDate = Utils.GetAppSettingsValue(appDateKey);
                    string backupPic = Utils.GetAppSettingsValue(appDataKey);
                    DateTime dt;
                    if (string.IsNullOrEmpty(backupDate) || string.IsNullOrEmpty(backupPic) || !DateTime.TryParse(backupDate, out dt) || (dt.ToUniversalTime() < configDt.ToUniversalTime()))
                    {
                        dateValid = false;
                    }
                }
                if (dateValid)
                {
                    if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(configDateKey)))
                    {
                        Utils.UpdateUserSettings(configDateKey, @"");
                    }
                    if (!string.IsNullOrEmpty(Utils.GetUserSettingsValueOnly(configDataKey)))
                    {
                        Utils.UpdateUserSettings(configDataKey, @"");
                    }
                }
                else
                {
                    if (!string.Equals(configDate, Utils.GetUserSettingsValueOnly(configDateKey)))
                    {
                        Utils.UpdateUserSettings(configDateKey, configDate);
                    }
                    if (!string.Equals(configData, Utils.GetUserSettingsValueOnly(configDataKey)))
                    {
                        Utils.UpdateUserSettings(configDataKey, configData);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Drops all lesson-related caches at once: PPTalk cards, prepared slide-show presentations
        /// together with their temporary folders, parsed problems, and the messenger's own data.
        /// </summary>
        public void ClearTableData()
        {
            Globals.ThisAddIn.CardsTable.Clear();
            Globals.ThisAddIn.ClearSlideShowTableData();
            Globals.ThisAddIn.ProblemTable.Clear();
            Globals.ThisAddIn.RainMessager.ClearData();
        }

        /// <summary>
        /// Deletes each prepared presentation's temporary folder before emptying SlideShowTable,
        /// ignoring failures, so the next show of any presentation starts a fresh build in
        /// ShowPresAsync.
        /// </summary>
        public void ClearSlideShowTableData()
        {
            foreach (KeyValuePair<Microsoft.Office.Interop.PowerPoint.Presentation, Lesson.Presentation> lp in SlideShowTable)
            {
                try
                {
                    if ((lp.Value != null) && !string.IsNullOrEmpty(lp.Value.TempDir))
                    {
                        Utils.DeleteDirectory(lp.Value.TempDir);
                    }
                }
                catch
                { }
            }
            SlideShowTable.Clear();
        }

        /// <summary>
        /// Hides every pane of every presentation's RainTaskPanes, not just the active one's.
        /// </summary>
        public void HideTaskPanes()
        {
            foreach (KeyValuePair<Microsoft.Office.Interop.PowerPoint.Presentation, RainTaskPanes> taskPaneKV in taskPaneTable)
            {
                taskPaneKV.Value.HideAllPanes();
            }
        }

        /// <summary>
        /// Updates the problem and video helpers for a new selection. Nothing happens while
        /// SkipProcessingSelection is set, and the fill-in-blank side box is collapsed first on
        /// every call. With a selected shape, a MOOC video shape gets its button strip and
        /// processing stops there; otherwise a problem-tagged shape has its slide parsed, an open
        /// video preview belonging to another slide is closed, and the MOOC buttons are hidden.
        /// With no shape, the same happens for the current slide, but only in normal view.
        /// </summary>
        private void processSelectedShape(Microsoft.Office.Interop.PowerPoint.Shape selectedShape, Microsoft.Office.Interop.PowerPoint.Shape lastSelectedShape, Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            if (SkipProcessingSelection)
            {
                return;
            }
            HideProblemSideBox(null);
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (selectedShape != null)
            {
                // TryShowMOOCVideoButtons returns true only for a shape carrying a MOOC video ID,
                // so every other shape continues to the problem checks.
                if (!TryShowMOOCVideoButtons(selectedShape, null))
                {
                    if (PPTTagUtils.GetShapeTag(selectedShape, PPTTagUtils.PROBLEM_TAG) != null)
                    {
                        // aggressive lets ProcessSlideProblem open the options pane when the
                        // selected shape is not an editable problem part; shapes whose problem
                        // type tag is ProblemTypeMarker never force it open.
                        bool aggressive = (PPTTagUtils.GetShapeTag(selectedShape, PPTTagUtils.PROBLEM_TYPE_TAG) != "ProblemTypeMarker");
                        try
                        {
                            Globals.ThisAddIn.log("Try process problem", Conf.Config.LogLevel.D);
                            Slide slide = GetCurrentSlide(selectedShape);
                            ProcessSlideProblem(slide, Sel, aggressive);
                        }
                        catch (Exception ex)
                        {
                            // A failed parse is logged with its full exception, and the options
                            // pane is hidden if it was visible.
                            Globals.ThisAddIn.log("Exception when checking problem", Conf.Config.LogLevel.E);
                            Globals.ThisAddIn.log(ex.ToString(), Conf.Config.LogLevel.E);
                            try
                            {
                                if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                                {
                                    taskPanes.MultipleChoiceOptionsPane.Visible = false;
                                }
                            }
                            catch
                            { }
                        }
                    }
                    try
                    {
                        // A preview pane showing a video from another slide is closed; one for the
                        // current slide stays open.
                        if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW))
                        {
                            CloseVideoPreview(taskPanes);
                        }
                    }
                    catch
                    { }
                    HideMOOCVedioButtons(null);
                }
            }
            else
            {
                // Selections without a shape only matter in normal view; other views leave every
                // pane as it is.
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                {
                    try
                    {
                        Globals.ThisAddIn.log("Try process problem", Conf.Config.LogLevel.D);
                        Slide slide = GetCurrentSlide();
                        // With no shape selected, the options pane is refreshed only if it is
                        // already open; it is never opened from here.
                        bool aggressive = ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS));
                        ProcessSlideProblem(slide, Sel, aggressive);
                    }
                    catch (Exception ex)
                    {
                        Globals.ThisAddIn.log("Exception when checking problem", Conf.Config.LogLevel.E);
                        Globals.ThisAddIn.log(ex.ToString(), Conf.Config.LogLevel.E);
                        try
                        {
                            if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                            {
                                taskPanes.MultipleChoiceOptionsPane.Visible = false;
                            }
                        }
                        catch
                        { }
                    }
                    try
                    {
                        if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW))
                        {
                            CloseVideoPreview(taskPanes);
                        }
                    }
                    catch
                    { }
                    HideMOOCVedioButtons(null);
                }
            }
        }

        /// <summary>
        /// Hides the video preview pane unless the video it shows sits on the current slide,
        /// compared by SlideID. The pane is also hidden when its control is not a VideoPreview,
        /// when the video shape's parent is not a slide, or when anything throws; a preview whose
        /// VideoShape is null is left visible.
        /// </summary>
        private void CloseVideoPreview(RainTaskPanes taskPanes)
        {
            try
            {
                VideoPreview preview = taskPanes.VideoPreviewPane.Control as VideoPreview;
                if (preview != null)
                {
                    if (preview.VideoShape != null)
                    {
                        Slide slide = preview.VideoShape.Parent as Slide;
                        if (slide != null)
                        {
                            Slide activeSlide = GetCurrentSlide();
                            if ((activeSlide == null) || (activeSlide.SlideID != slide.SlideID))
                            {
                                taskPanes.VideoPreviewPane.Visible = false;
                            }
                        }
                        else
                        {
                            taskPanes.VideoPreviewPane.Visible = false;
                        }
                    }
                }
                else
                {
                    taskPanes.VideoPreviewPane.Visible = false;
                }
            }
            catch
            {
                taskPanes.VideoPreviewPane.Visible = false;
            }
        }

        /// <summary>
        /// Returns the slide holding the shape. When the shape's parent is not a slide, the window
        /// is switched to normal view and its second pane activated so that View.Slide yields the
        /// displayed slide; unlike the parameterless overload, the earlier view and pane are not
        /// restored. Under WPP the slide is fetched again from the presentation's Slides collection
        /// by index, so callers receive that collection's object; a failure there returns the first
        /// result.
        /// </summary>
        private static Slide GetCurrentSlide(Microsoft.Office.Interop.PowerPoint.Shape selectedShape)
        {
            Slide currentSlide = selectedShape.Parent as Slide;
            if (currentSlide == null)
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                currentSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
            }
            try
            {
                if ((currentSlide != null) && (Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP))
                {
                    currentSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[currentSlide.SlideIndex];
                }
            }
            catch
            { }
            return currentSlide;
        }

        /// <summary>
        /// Returns the slide shown in the active window, or null. If the view has no slide, the
        /// second pane is activated just long enough to read one and the previously active pane is
        /// then re-activated. The WPP re-fetch by index works as in the shape overload.
        /// </summary>
        private Slide GetCurrentSlide()
        {
            Slide currentSlide = Application.ActiveWindow.View.Slide as Slide;
            if (currentSlide == null)
            {
                Microsoft.Office.Interop.PowerPoint.Pane lp = Application.ActiveWindow.ActivePane;
                Application.ActiveWindow.Panes[2].Activate();
                currentSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                if (lp != null)
                {
                    lp.Activate();
                }
            }
            try
            {
                if ((currentSlide != null) && (Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP))
                {
                    currentSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[currentSlide.SlideIndex];
                }
            }
            catch
            { }
            return currentSlide;
        }

        /// <summary>
        /// Helps the user overwrite placeholder text: when exactly one shape is selected and it
        /// still holds the problem's default body, remark or, for multiple-choice problems, item
        /// text, its whole text range is selected so typing replaces it. Returns true in those
        /// cases and also for any remark or remark-board shape even when its text was edited; false
        /// for everything else, including null arguments and errors.
        /// </summary>
        private bool CheckProblemDefaultTextShape(Microsoft.Office.Interop.PowerPoint.Selection sel, RainProblem problem) 
        {
            try
            {
                if ((problem != null) && (sel != null))
                {
                    if ((sel.Type == PpSelectionType.ppSelectionShapes) || (sel.Type == PpSelectionType.ppSelectionText))
                    {
                        if ((sel.ShapeRange != null) && (sel.ShapeRange.Count == 1))
                        {
                            try
                            {
                                Microsoft.Office.Interop.PowerPoint.Shape sele = sel.ShapeRange[1];
                                string tag = PPTTagUtils.GetShapeTag(sele, PPTTagUtils.PROBLEM_TAG);
                                if ((tag == "ProblemBody") && (sele.HasTextFrame == MsoTriState.msoTrue) && problem.IsDefaultBodyText(sele.TextFrame.TextRange.Text))
                                {
                                    sele.TextFrame.TextRange.Select();
                                    return true;
                                }
                                else if ((tag == "ProblemRemark") && (sele.HasTextFrame == MsoTriState.msoTrue) && problem.IsDefaultRemarkText(sele.TextFrame.TextRange.Text))
                                {
                                    sele.TextFrame.TextRange.Select();
                                    return true;
                                }
                                else if ((tag == "ProblemItem") 
                                    && (sele.HasTextFrame == MsoTriState.msoTrue)
                                    && (problem is MultipleChoice) && (problem as MultipleChoice).IsDefaultItemTips(sele.TextFrame.TextRange.Text))
                                {
                                    sele.TextFrame.TextRange.Select();
                                    return true;
                                }
                                else if ((tag == "ProblemRemarkBoard") || (tag == "ProblemRemark"))
                                {
                                    // A ProblemRemark with non-default text fails the second test
                                    // and lands here, so it still returns true but without
                                    // selecting its text.
                                    return true;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// True only when exactly one shape or text selection belongs to one of the four editable
        /// problem parts: body, item, remark or remark board. Null arguments, other tags and any
        /// error give false.
        /// </summary>
        private bool CheckProblemEditableShape(Microsoft.Office.Interop.PowerPoint.Selection sel, PPTProblem problem)
        {
            try
            {
                if (problem != null)
                {
                    if (sel != null)
                    {
                        if ((sel.Type == PpSelectionType.ppSelectionShapes) || (sel.Type == PpSelectionType.ppSelectionText))
                        {
                            if ((sel.ShapeRange != null) && (sel.ShapeRange.Count == 1))
                            {
                                try
                                {
                                    string tag = PPTTagUtils.GetShapeTag(sel.ShapeRange[1], PPTTagUtils.PROBLEM_TAG);
                                    if ((tag == "ProblemBody")
                                        || (tag == "ProblemItem")
                                        || (tag == "ProblemRemark")
                                        || (tag == "ProblemRemarkBoard"))
                                    {
                                        return true;
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                }
            }
            catch
            { }
            return false;
        }
        
        /// <summary>
        /// True when the single selected shape overlaps the page of the problem's presentation
        /// according to ShapeInPage; remark shapes placed to the right of the slide by
        /// DoAfterShapeSizeChange therefore count as outside.
        /// </summary>
        private bool CheckProblemArea(Microsoft.Office.Interop.PowerPoint.Selection sel, PPTProblem problem)
        {
            if ((problem != null) && (sel != null))
            {
                if ((sel.Type == PpSelectionType.ppSelectionShapes) || (sel.Type == PpSelectionType.ppSelectionText))
                {
                    if ((sel.ShapeRange != null) && (sel.ShapeRange.Count == 1))
                    {
                        try
                        {
                            Microsoft.Office.Interop.PowerPoint.Shape sele = sel.ShapeRange[1];
                            return ShapeInPage(problem.Pres as Microsoft.Office.Interop.PowerPoint.Presentation, sele);
                        }
                        catch {}
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests whether the shape's bounding box overlaps the slide rectangle from (0,0) to the
        /// slide size, with strict comparisons, so merely touching an edge counts as outside.
        /// Example on a 960 by 540 slide: a shape at left 990 is outside because 990 is not below
        /// 960; a shape at left -10 with width 10 ends at 0, which is not above 0, so it is outside
        /// too.
        /// </summary>
        public bool ShapeInPage(Microsoft.Office.Interop.PowerPoint.Presentation pres, Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            float shape_left = shape.Left;
            float shape_right = shape.Left + shape.Width;
            float shape_top = shape.Top;
            float shape_bottom = shape.Top + shape.Height;
            float slideWidth_left = 0f;
            float slideWidth_right = pres.PageSetup.SlideWidth;
            float slideHeight_top = 0f;
            float slideHeight_bottm = pres.PageSetup.SlideHeight;
            if ((shape_left < slideWidth_right) && (shape_right > slideWidth_left) && (shape_top < slideHeight_bottm) && (shape_bottom > slideHeight_top))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Collapses the fill-in-blank side box of a presentation, defaulting to the active one; a
        /// presentation with no box entry is left alone.
        /// </summary>
        internal void HideProblemSideBox(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                { }
            }
            Problem.BlankSideBox sideBox = null;
            if (ProblemSideBoxTable.ContainsKey(pres))
            {
                sideBox = ProblemSideBoxTable[pres];
            }
            if (sideBox != null)
            {
                if (sideBox.Visibility == System.Windows.Visibility.Visible)
                {
                    sideBox.CollapseWindow();
                }
            }
            if (sideBox != null)
            {
                sideBox.CollapseWindow();
            }
        }

        /// <summary>
        /// Removes the presentation's side box from ProblemSideBoxTable before closing it, so a
        /// later TryShowProblemSideBox builds a new box for that presentation.
        /// </summary>
        internal void DestroySideBox(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                { }
            }
            Problem.BlankSideBox sideBox = null;
            if (ProblemSideBoxTable.ContainsKey(pres))
            {
                sideBox = ProblemSideBoxTable[pres];
                ProblemSideBoxTable.Remove(pres);
                if (sideBox != null)
                {
                    sideBox.Close();
                }
            }
        }

        /// <summary>
        /// Shows the fill-in-blank side box next to the shape, creating one box per presentation on
        /// first use and storing it in ProblemSideBoxTable. Returns true whenever a shape was
        /// given, even if no presentation could be found and nothing was shown.
        /// </summary>
        private bool TryShowProblemSideBox(Microsoft.Office.Interop.PowerPoint.Shape selectedShape, FillBlank problem, Presentation pres = null)
        {
            bool retVal = false;
            if (selectedShape != null)
            {
                if (pres == null)
                {
                    try
                    {
                        pres = Application.ActivePresentation;
                    }
                    catch
                    { }
                }
                Problem.BlankSideBox sideBox =null;
                if (pres != null)
                {
                    if (ProblemSideBoxTable.ContainsKey(pres))
                    {
                        sideBox = ProblemSideBoxTable[pres];
                    }
                    if (sideBox == null)
                    {
                        // A new box is bound to the window that is active at this moment.
                        sideBox = new Problem.BlankSideBox(Globals.ThisAddIn.Application.ActiveWindow);
                        ProblemSideBoxTable[pres] = sideBox;
                    }
                }
                if (sideBox != null)
                {
                    sideBox.ShowWindow(selectedShape, problem);
                }
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Reuses the shape remembered in selectedShapeTable for the presentation; with none
        /// remembered the side box is collapsed and false returned. The inner call resolves the
        /// active presentation again rather than using this one.
        /// </summary>
        internal bool TryShowProblemSideBox(Presentation pres, FillBlank problem)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                { }
            }
            Microsoft.Office.Interop.PowerPoint.Shape selectedShape = null;
            if (selectedShapeTable.ContainsKey(pres))
            {
                selectedShape = selectedShapeTable[pres];
            }
            if (selectedShape != null)
            {
                return TryShowProblemSideBox(selectedShape, problem);
            }
            else
            {
                HideProblemSideBox(pres);
                return false;
            }
        }

        /// <summary>
        /// Collapses the MOOC video button strip of a presentation, defaulting to the active one,
        /// only if it is visible; lookup errors are ignored.
        /// </summary>
        internal void HideMOOCVedioButtons(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                { }
            }
            Video.MOOCVideoButtons strip = null;
            try
            {
                if (MOOCVideoButtonStripTable.ContainsKey(pres))
                {
                    strip = MOOCVideoButtonStripTable[pres];
                }
                if (strip != null)
                {
                    if (strip.Visibility == System.Windows.Visibility.Visible)
                    {
                        strip.CollapseWindow();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Takes the presentation's button strip out of MOOCVideoButtonStripTable and then closes
        /// it, so the next show creates a new strip; errors are ignored.
        /// </summary>
        internal void DestroyMOOCVedioButtons(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                { }
            }
            Video.MOOCVideoButtons strip = null;
            try
            {
                if (MOOCVideoButtonStripTable.ContainsKey(pres))
                {
                    strip = MOOCVideoButtonStripTable[pres];
                    MOOCVideoButtonStripTable.Remove(pres);
                    if (strip != null)
                    {
                        strip.Close();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Handles a shape that GetMOOCVideoID maps to an ID of 0 or more; a negative ID means it
        /// is not such a video and false is returned. A per-presentation button strip is reused
        /// while CanWork is true and replaced otherwise. A working strip is shown for the video and
        /// an open preview pane is pointed at the same video; when the strip cannot work, the
        /// preview pane is loaded and shown instead. Returns true once either path succeeds and
        /// false if anything throws.
        /// </summary>
        private bool TryShowMOOCVideoButtons(Microsoft.Office.Interop.PowerPoint.Shape selectedShape, Presentation pres = null)
        {
            if (selectedShape != null)
            {
                int videoID = Video.MOOCVideoPPTHelper.GetMOOCVideoID(selectedShape);

                if (videoID >= 0)
                {
                    Globals.ThisAddIn.log("MOOC Video " + videoID, Conf.Config.LogLevel.I);

                    if (pres == null)
                    {
                        try
                        {
                            pres = Application.ActivePresentation;
                        }
                        catch
                        { }
                    }
                    Video.MOOCVideoButtons strip = null;
                    try
                    {
                        if (pres != null)
                        {
                            if (MOOCVideoButtonStripTable.ContainsKey(pres))
                            {
                                strip = MOOCVideoButtonStripTable[pres];
                            }
                            // A stored strip that can no longer work is replaced by a new one
                            // bound to the active window.
                            if ((strip == null) || !strip.CanWork)
                            {
                                strip = new Video.MOOCVideoButtons(Globals.ThisAddIn.Application.ActiveWindow);
                                MOOCVideoButtonStripTable[pres] = strip;
                            }
                        }
                        if ((strip != null) && strip.CanWork)
                        {
                            Globals.ThisAddIn.log("Show MOOC video buttons", Conf.Config.LogLevel.I);
                            strip.ShowWindow(videoID, selectedShape);
                            if (GetRainTaskPanes().GetPaneVisible(Rain.RainTaskPanes.PaneType.VIDEO_PREVIEW))
                            {
                                GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(videoID, selectedShape);
                            }
                        }
                        else
                        {
                            // Without a working strip the video goes straight into the preview
                            // pane, which is then shown.
                            Globals.ThisAddIn.log("Show MOOC video preview", Conf.Config.LogLevel.I);
                            GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(videoID, selectedShape);
                            ShowVideoPreview();
                        }
                        return true;
                    }
                    catch 
                    {  }
                }
            }
            return false;
        }

        /// <summary>
        /// Re-runs the MOOC check for the shape remembered for the presentation, or hides the strip
        /// when no shape is remembered; errors return false.
        /// </summary>
        internal bool TryShowMOOCVideoButtons(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                { }
            }
            bool retVal = false;
            try
            {
                Microsoft.Office.Interop.PowerPoint.Shape selectedShape = null;
                if (selectedShapeTable.ContainsKey(pres))
                {
                    selectedShape = selectedShapeTable[pres];
                }
                if (selectedShape != null)
                {
                    retVal = TryShowMOOCVideoButtons(selectedShape, null);
                }
                else
                {
                    HideMOOCVedioButtons(pres);
                    retVal = false;
                }
            }
            catch
            { }
            return retVal;
        }

        /// <summary>
        /// Parses the slide as a problem and updates the panes. A ProblemException with NOT_PROBLEM
        /// removes the slide from ProblemTable and hides the options pane; any other status shows
        /// its message, limited as described below. Parser warnings are shown with a closing
        /// sentence added. For the supported problem kinds the selection is checked three ways and
        /// the side box or options pane updated; any other result, including null after a failed
        /// parse, hides the options pane.
        /// </summary>
        internal void ProcessSlideProblem(Slide slide, Microsoft.Office.Interop.PowerPoint.Selection sel, bool aggressive)
        {
            if (slide != null)
            {
                RainProblem problem = null;
                string warning = null;
                try
                {
                    problem = ParseProblemSlide(slide, false, ref warning);
                }
                catch (ProblemException ex)
                {
                    Globals.ThisAddIn.log("Not a problem", Conf.Config.LogLevel.D);
                    switch (ex.Status)
                    { 
                        case (int)ProblemStatus.NOT_PROBLEM:
                            ProblemTable.Remove(slide);
                            RainTaskPanes taskPanes = GetRainTaskPanes();
                            if (taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                            {
                                taskPanes.MultipleChoiceOptionsPane.Visible = false;
                            }
                            break;
                        default:
                            try
                            {
                                // The error box is shown only if no earlier error is recorded, the
                                // recorded one came from another slide, or it is more than 5000 ms
                                // old. Each error replaces the record with a fresh time, so errors
                                // on one slide arriving every 3 seconds show a single box, while a
                                // 6-second gap shows it again.
                                if ((problemSession == null) || (problemSession.Problem.ProblemSlide != slide) || ((DateTime.Now - problemSession.TimeStamp).TotalMilliseconds > 5000))
                                {
                                    Globals.ThisAddIn.ClearMouseSelect();
                                    System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(ex.Message, Conf.Config_Addin.PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                            catch
                            { }
                            ex.TimeStamp = DateTime.Now;
                            problemSession = ex;
                            break;
                    }
                }
                // Warnings are collected by the parser even when it succeeds, and are shown
                // separately from errors.
                if (!string.IsNullOrEmpty(warning))
                {
                    // A line break is added only if the warning does not already end in one, so
                    // the closing text always starts on its own line.
                    if (!warning.EndsWith("\r") && !warning.EndsWith("\n"))
                    {
                        warning += Environment.NewLine;
                    }
                    warning += RainData.Properties.Resources.String_RAINPROBLEM_WARNINGMSG_ENDPART.Trim();
                    // The selection is cleared before the box appears; ClearMouseSelect also
                    // forgets the remembered shape, so the next selection of the same shape is
                    // processed again.
                    Globals.ThisAddIn.ClearMouseSelect();
                    System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(warning, Conf.Config_Addin.PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                // Only these five problem kinds take part in the selection checks below.
                if ((problem is MultipleChoiceSA) || (problem is MultipleChoiceMA) || (problem is Polling) || (problem is SubjectiveQuestion) || (problem is FillBlank))
                {
                    // Selects placeholder text when the user has picked an untouched problem part.
                    CheckProblemDefaultTextShape(sel, problem as PPTProblem);
                    bool editable = CheckProblemEditableShape(sel, problem as PPTProblem);
                    bool inArea = CheckProblemArea(sel, problem as PPTProblem);
                    // The side box appears only for a fill-in-blank problem whose selected part is
                    // editable and overlaps the slide.
                    if (editable && (problem is FillBlank) && inArea)
                    {
                        TryShowProblemSideBox(sel.ShapeRange[1], problem as FillBlank);
                    }
                    // When aggressive, picking a non-editable part opens the options pane and ends
                    // here; otherwise an already visible pane is merely refreshed for this
                    // problem.
                    if (aggressive && !editable)
                    {
                        Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);
                        return;
                    }
                    try
                    {
                        RainTaskPanes taskPanes = GetRainTaskPanes(problem.Pres as Presentation);
                        if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                        {
                            taskPanes.GetMultipleChoiceOptions(problem);
                        }
                    }
                    catch
                    { }
                }
                else
                {
                    RainTaskPanes taskPanes = GetRainTaskPanes();
                    if (taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                    {
                        taskPanes.MultipleChoiceOptionsPane.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the task panes of the presentation, defaulting to the active one, and creates
        /// and stores a RainTaskPanes when none is stored or the stored value is null.
        /// </summary>
        public RainTaskPanes GetRainTaskPanes(Presentation Pres = null) 
        {
            if (Pres == null)
            {
                Pres = Application.ActivePresentation;
            }
            RainTaskPanes retVal = null;
            if (!taskPaneTable.TryGetValue(Pres, out retVal) || (retVal == null))
            {
                retVal = new RainTaskPanes(this, Pres);
                taskPaneTable[Pres] = retVal;
            }
            return retVal;
        }

        /// <summary>
        /// The video helpers resolve panes from the active presentation, while the problem helpers
        /// below use the problem's own presentation.
        /// </summary>
        public void ShowVideoPreview(bool backLink = false)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (taskPanes != null)
            {
                taskPanes.ShowVideoPreview(backLink, true);
            }
        }

        public void ShowVideoPreviewWithSelectedShape()
        {
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (taskPanes != null)
            {
                taskPanes.ShowVideoPreview(false, false);
            }
        }

        public void ShowVideoChooser(bool stay)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (taskPanes != null)
            {
                taskPanes.ShowVideoChooser(stay);
            }
        }

        public void ShowMultipleChoiceOptions(RainProblem problem)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes(problem.Pres as Presentation);
            if (taskPanes != null)
            {
                taskPanes.ShowMultipleChoiceOptions(problem);
            }
        }

        public void ResizeProblemPanes(RainProblem problem)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes(problem.Pres as Presentation);
            if (taskPanes != null)
            {
                taskPanes.ResizeProblemPane(problem);
            }
        }

        /// <summary>
        /// Returns the problem for a slide, caching one object per slide in ProblemTable. A cached
        /// problem is rebuilt in place with BuildProblem; an unknown slide goes through
        /// ProblemFactory and is cached only if that succeeds. strict and warningMsg are passed
        /// through unchanged. Any exception propagates before problemSession is cleared, so the
        /// error throttling in ProcessSlideProblem is reset only by a successful parse.
        /// </summary>
        public RainProblem ParseProblemSlide(Slide slide, bool strict, ref string warningMsg)
        {
            RainProblem problem = null;
            if (ProblemTable.TryGetValue(slide, out problem))
            {
                Globals.ThisAddIn.log("Build existing problem", Config.LogLevel.D);
                problem.BuildProblem(strict, ref warningMsg);
            }
            else
            {
                Globals.ThisAddIn.log("New problem instance", Conf.Config.LogLevel.D);
                problem = ProblemFactory.NewProblem(slide, strict, ref warningMsg);
                ProblemTable[slide] = problem;
            }
            problemSession = null;
            return problem;
        }

        /// <summary>
        /// Prepares the Lesson.Presentation for the presentation entering the show and announces it
        /// with showpresasync. On the first show every slide is checked for courseware access,
        /// parsed for a problem, fingerprinted and added; the result is stored in SlideShowTable
        /// and the cover export and UploadTimer are started. On later shows the stored object is
        /// refreshed instead: notes and problems are re-read, and deleted slides lose their
        /// problem. An access error or denied courseware aborts the first build without storing
        /// anything.
        /// </summary>
        internal void ShowPresAsync(Presentation activePresentation)
        {
            _lastErrorMsgForUpload = null;
            NewPresTimesRetried = 0;

            List<Data.Lesson.SlideInfoIgnored> slideInfos_Ignored;
            // TryGetValue writes straight into ActivePres, so on a miss the field is null until
            // the new object is created on the next line.
            if (!SlideShowTable.TryGetValue(activePresentation, out ActivePres))
            {
                ActivePres = new Lesson.Presentation(ActiveLesson, activePresentation);
                ActivePres.Width = activePresentation.PageSetup.SlideWidth;
                ActivePres.Height = activePresentation.PageSetup.SlideHeight;
                // Width and height are copied in points from the page setup, not scaled.
                ActivePres.Title = Utils.GetPresentationTitle(activePresentation);
                Exception exCaptured = null;
                Dictionary<string, string> nameMap = new Dictionary<string, string>();
                Dictionary<string, RainCourseInfo> ignoredRainCoursewares = new Dictionary<string, RainCourseInfo>();
                string warningMsg = null;
                for (int slideIndex = 1; slideIndex <= activePresentation.Slides.Count; slideIndex++)
                {
                    try
                    {
                        Slide pptSlide = activePresentation.Slides[slideIndex];
                        // An exception captured by the courseware checks ends the slide loop at
                        // once; it is reported after the loop.
                        RainCoursewareHelper.CheckSlide(pptSlide, ref nameMap, ref ignoredRainCoursewares, out exCaptured);
                        if (exCaptured != null)
                        {
                            break;
                        }
                        Lesson.Slide lessonSlide = new Lesson.Slide(pptSlide.SlideIndex, pptSlide);
                        // Cover and thumbnail start empty; CoverRemain and ThumbRemain are set to
                        // the slide count below, and UploadTimer_Tick treats the data as complete
                        // only when both are zero.
                        lessonSlide.Cover = "";
                        lessonSlide.Thumbnail = "";
                        try
                        {
                            // Problems are parsed strictly here; a slide whose parse fails is
                            // still added, only without a problem.
                            lessonSlide.Problem = ParseProblemSlide(pptSlide, true, ref warningMsg);
                        }
                        catch
                        { }
                        if (lessonSlide.Problem != null)
                        {
                            try
                            {
                                // Correct answers are hidden for the show and shown again by
                                // DoEndSlideShow through ShowCorrectAnswer.
                                lessonSlide.Problem.HideCorrectAnswer();
                                lessonSlide.Problem.LessonSlide = lessonSlide;
                            }
                            catch
                            { }
                        }
                        try
                        {
                            for (int shapeIndex = 1; shapeIndex <= pptSlide.Shapes.Count; shapeIndex++)
                            {
                                try
                                {
                                    Microsoft.Office.Interop.PowerPoint.Shape ppShape = pptSlide.Shapes[shapeIndex];
                                    RainCoursewareHelper.CheckShape(ppShape, ref nameMap, ref ignoredRainCoursewares, out exCaptured);
                                    if (exCaptured != null)
                                    {
                                        // This break leaves only the shape loop; the check after
                                        // the shape loop then leaves the slide loop as well.
                                        break;
                                    }
                                    // Visible shapes carrying a RAINCOURSEWARETIP tag are hidden
                                    // before the show; hidden ones are left as they are.
                                    if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(ppShape, "RAINCOURSEWARETIP")) && (ppShape.Visible == MsoTriState.msoTrue))
                                    {
                                        ppShape.Visible = MsoTriState.msoFalse;
                                    }
                                }
                                catch
                                { }
                            }
                        }
                        catch
                        { }
                        if (exCaptured != null)
                        {
                            break;
                        }
                        // Only slides that got through every check reach these three calls and are
                        // added to ActivePres, in slide order; a slide whose steps throw is
                        // skipped silently.
                        SlideFingerprint.SignSlide(lessonSlide);
                        ActiveLesson.PCM.SetSlideShapes(lessonSlide.PPTSlide, lessonSlide);
                        ActivePres.AddSlide(lessonSlide);
                    }
                    catch
                    { }
                }
                // A captured exception shows the access-denied text and returns without storing
                // ActivePres in SlideShowTable, so the next show starts the build again.
                if (exCaptured != null)
                {
                    ShowMessage(string.Format(RainData.Properties.Resources.String_RAINCOURSEWARE_ERRORFORMAT_ACCESSDENIED, exCaptured.Message), null, false);
                    return;
                }
                else if (ignoredRainCoursewares.Count > 0)
                {
                    // Denied coursewares are kept in DeniedRainCoursewares and the running show is
                    // exited; BuyRainCoursewareStart, called from DoEndSlideShow, later offers
                    // them in a dialog. Nothing is stored, so the next show rebuilds.
                    List<RainCourseInfo> deniedRcws = new List<RainCourseInfo>();
                    foreach (KeyValuePair<string, RainCourseInfo> pair in ignoredRainCoursewares)
                    {
                        deniedRcws.Add(pair.Value);
                    }
                    DeniedRainCoursewares = deniedRcws;
                    if ((n != null) && (n.SlideShowWnd != null)) 
                    {
                        n.SlideShowWnd.View.Exit();
                    }
                    return;
                }
                // A fresh build starts with nothing final, both export counters at the slide count
                // and no errors; UploadTimer first fires after updateInterval, 10000 ms unless
                // changed.
                ActivePres.FinalUpdated = false;
                ActivePres.CoverRemain = ActivePres.ThumbRemain = activePresentation.Slides.Count;
                ActivePres.ErrCount = 0;
                SlideShowTable.Add(activePresentation, ActivePres);
                // Cover export reports completion through DoUploadCompleted, which makes
                // UploadTimer fire at once.
                UploadHelper.InitExCover(DoUploadCompleted);
                UploadTimer.Change(updateInterval, updateInterval);
            }
            else
            {
                // reset becomes true when any slide's notes changed; it then clears FinalUpdated
                // so the next upload round is not treated as final.
                bool reset = false;
                string warningMsg = null;
                List<Slide> slideList = new List<Slide>();
                for (int i = 0; i < ActivePres.Slides.Count; i++)
                {
                    Lesson.Slide lsSd = ActivePres.Slides[i];
                    try
                    {
                        // A slide no longer in the presentation, or whose lookup throws, keeps its
                        // place in ActivePres but loses its problem and is not refreshed further.
                        if (activePresentation.Slides.FindBySlideID(lsSd.PPTSlide.SlideID) == null)
                        {
                            lsSd.Problem = null;
                            continue;
                        }
                    }
                    catch { lsSd.Problem = null; continue; }
                    slideList.Add(lsSd.PPTSlide);
                    // Notes are compared and refreshed before the problem is parsed again.
                    if (ResetNotes(lsSd.PPTSlide, lsSd))
                    {
                        reset = true;
                    }
                    try
                    {
                        // A strict parse failure drops the slide's problem and its ProblemTable
                        // entry, so a later parse starts fresh through ProblemFactory.
                        lsSd.Problem = ParseProblemSlide(lsSd.PPTSlide, true, ref warningMsg);
                    }
                    catch
                    {
                        lsSd.Problem = null;
                        try
                        { 
                            if (ProblemTable.ContainsKey(lsSd.PPTSlide))
                            {
                                ProblemTable.Remove(lsSd.PPTSlide);
                            }
                        }
                        catch
                        { }
                    }
                    if (lsSd.Problem != null)
                    {
                        try
                        {
                            lsSd.Problem.HideCorrectAnswer();
                            lsSd.Problem.LessonSlide = lsSd;
                        }
                        catch 
                        { }
                    }
                }
                // Slides added since the first build are not added to ActivePres; only a
                // Lesson.Slide found in LessonSlideTable gets its notes and problem refreshed.
                for (int i = 1; i <= activePresentation.Slides.Count; i++)
                {
                    if (!slideList.Contains(activePresentation.Slides[i]))
                    {
                        Slide pptSd = activePresentation.Slides[i];
                        Lesson.Slide lsSd = null;
                        if (LessonSlideTable.ContainsKey(activePresentation.Slides[i]))
                        {
                            lsSd = LessonSlideTable[activePresentation.Slides[i]];
                        }
                        if ((lsSd != null) && ResetNotes(pptSd, lsSd))
                        {
                            reset = true;
                        }
                        RainProblem rp = null;
                        try
                        {
                            rp = ParseProblemSlide(pptSd, true, ref warningMsg);
                        }
                        catch
                        {
                            rp = null;
                            try
                            {
                                if (ProblemTable.ContainsKey(pptSd))
                                {
                                    ProblemTable.Remove(pptSd);
                                }
                            }
                            catch
                            { }
                        }
                        if (rp != null)
                        {
                            try
                            {
                                rp.HideCorrectAnswer();
                                if (lsSd != null) 
                                {
                                    rp.LessonSlide = lsSd;
                                }
                            }
                            catch 
                            { }
                        }
                        if (lsSd != null) 
                        {
                            lsSd.Problem = rp;
                        }
                    }
                }
                if (reset)
                {
                    ActivePres.FinalUpdated = false;
                }
                // The presentation's PCM is told to resume tracking changes after the refresh.
                ActiveLesson.PCM.StartUpdateChanges();
            }
            // Each slide's ignored-info part is sent alongside the presentation; if collecting
            // fails, whatever was gathered so far is sent.
            slideInfos_Ignored = new List<Data.Lesson.SlideInfoIgnored>();
            try
            {
                foreach (Lesson.Slide sl in ActivePres.Slides)
                {
                    slideInfos_Ignored.Add(sl.SlideInfo_Ignored);
                }
            }
            catch
            { }
            RainMessager.WSSendQ(new
            {
                cmd = "showpresasync",
                lessonid = ActivePres.LessonID,
                chksum = ActivePres.PresGUID,
                presentation = ActivePres,
                slideinfosignored = slideInfos_Ignored
            });
        }

        /// <summary>
        /// Refreshes lessonSlide.Note from the slide's notes page and reports whether it changed.
        /// Text of every notes shape that has text is joined with line breaks, and the carriage
        /// returns between paragraphs become Environment.NewLine. Example: shapes holding A CR B
        /// and C give A, newline, B, newline, C. No text at all gives null. On PPT2007 notes are
        /// read regardless of HasNotesPage; elsewhere a slide without a notes page clears an
        /// existing note.
        /// </summary>
        internal static bool ResetNotes(Slide pptSlide, Rain.Lesson.Slide lessonSlide)
        {
            bool reset = false;
            try
            {
                if ((Globals.ThisAddIn.AppVersion == ApplicationVersion.PPT2007) || (pptSlide.HasNotesPage == MsoTriState.msoTrue))
                {
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    try
                    {
                        for (int i = 1; i <= pptSlide.NotesPage.Count; i++)
                        {
                            try
                            {
                                Slide notesSlide = pptSlide.NotesPage[i];
                                if (notesSlide.Shapes.Count > 0)
                                {
                                    for (int j = 1; j <= notesSlide.Shapes.Count; j++)
                                    {
                                        try
                                        {
                                            Microsoft.Office.Interop.PowerPoint.Shape shp = notesSlide.Shapes[j];
                                            if ((shp.HasTextFrame == MsoTriState.msoTrue) && (shp.TextFrame.HasText == MsoTriState.msoTrue))
                                            {
                                                if (builder.Length > 0)
                                                {
                                                    builder.AppendLine();
                                                }
                                                // Character 13 is the paragraph separator in the
                                                // text returned here; replacing it keeps line breaks
                                                // consistent with those added by AppendLine.
                                                string text = shp.TextFrame.TextRange.Text.Replace(@"" + (char)13, Environment.NewLine);
                                                builder.Append(text);
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                            catch
                            { }
                        }
                    }
                    catch
                    { }
                    string newVal = null;
                    if (builder.Length > 0)
                    {
                        newVal = builder.ToString();
                    }
                    // Only a real change sets the flag, so refreshing an unchanged slide leaves
                    // FinalUpdated alone.
                    if (!string.Equals(lessonSlide.Note, newVal))
                    {
                        lessonSlide.Note = newVal;
                        reset = true;
                    }
                }
                else if (lessonSlide.Note != null)
                {
                    // A note that was set but no longer has a notes page behind it is cleared and
                    // counts as a change.
                    lessonSlide.Note = null;
                    reset = true;
                }
            }
            catch
            { }
            return reset;
        }

        /// <summary>
        /// Shows the denied-courseware dialog without blocking the caller: a new thread hands
        /// BuyRainCoursewareNow to the dispatcher and waits there until the dialog closes. Nothing
        /// starts when the list is null or empty.
        /// </summary>
        internal void BuyRainCoursewareStart()
        {
            if ((DeniedRainCoursewares != null) && (DeniedRainCoursewares.Count > 0)) 
            {
                System.Threading.Thread sub_thread = new System.Threading.Thread(() =>
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        BuyRainCoursewareNow();
                    }));
                });
                sub_thread.Start();
            }
        }

        /// <summary>
        /// The list is cleared before the modal dialog opens, so the same coursewares are offered
        /// only once; HasForm is true while the dialog is open.
        /// </summary>
        internal void BuyRainCoursewareNow()
        {
            try
            {
                if ((DeniedRainCoursewares != null) && (DeniedRainCoursewares.Count > 0))
                {
                    RainPPTNotifyForm form = new RainPPTNotifyForm();
                    form.Coursewares = DeniedRainCoursewares;
                    DeniedRainCoursewares = null;
                    HasForm = true;
                    form.ShowDialog();
                    HasForm = false;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Called when an export finishes: a due time of 0 makes UploadTimer fire right away and
        /// then every updateInterval.
        /// </summary>
        internal void DoUploadCompleted(object sender, EventArgs e)
        {
            UploadTimer.Change(0, updateInterval);
        }

        /// <summary>
        /// One upload round, run by UploadTimer. _isUploading skips a tick that arrives while a
        /// round is running, and the timer is stopped for the duration. The data count as complete
        /// when both export counters are zero with no errors and, if Animate is set, shapes have
        /// been exported. Without a server PresentationID the presentation is created, otherwise
        /// updated. The timer is re-armed only while the presentation is not final and fewer than
        /// two rounds in a row have ended without an ID.
        /// </summary>
        private void UploadTimer_Tick(object state)
        {
            if (!_isUploading)
            {
                _isUploading = true;
                try
                {
                    UploadTimer.Change(-1, -1);
                    if (ActivePres != null)
                    {
                        if ((ActivePres.CoverRemain + ActivePres.ThumbRemain == 0) && (ActivePres.ErrCount == 0))
                        {
                            if (!Animate || (Animate && ActivePres.ShapesExported))
                            {
                                ActivePres.DataCompleted = true;
                            }
                        }

                        try
                        {
                            // A missing or non-positive PresentationID means the server has not
                            // created the presentation yet.
                            if (!ActivePres.PresentationID.HasValue || (ActivePres.PresentationID < 1))
                            {
                                NewPresentation();
                            }
                            else
                            {
                                UpdatePresentation();
                            }
                        }
                        catch
                        { }
                    }
                    // NewPresTimesRetried counts consecutive rounds that ended without an ID and
                    // is reset by ShowPresAsync: a first failed creation gives 1 and the timer is
                    // re-armed, a second gives 2 and the timer stays off.
                    if (ActivePres != null)
                    {
                        if (ActivePres.PresentationID.HasValue && (ActivePres.PresentationID.Value > 0))
                        {
                            NewPresTimesRetried = 0;
                        }
                        else
                        {
                            NewPresTimesRetried++;
                        }
                        if (NewPresTimesRetried < 2)
                        {
                            // While rounds continue, the exporter is stopped once the data are
                            // complete, or started again if it has stopped while covers,
                            // thumbnails, errors or animated shapes are still outstanding.
                            if (ActivePres.DataCompleted)
                            {
                                UploadHelper.StopExCover();
                            }
                            else if (!UploadHelper.IsExCoverAlive())
                            {
                                if ((ActivePres.CoverRemain + ActivePres.ThumbRemain > 0)
                                    || (ActivePres.ErrCount > 0)
                                    || (Animate && !ActivePres.ShapesExported))
                                {
                                    UploadHelper.InitExCover(DoUploadCompleted);
                                }
                            }
                            // Once FinalUpdated is set by a successful call after completion, the
                            // timer is not re-armed and uploads end.
                            if (!ActivePres.FinalUpdated)
                            {
                                UploadTimer.Change(updateInterval, updateInterval);
                            }
                        }
                        else if (n != null && n.PIsActive)
                        {
                            // After two rounds without an ID, and only while n.PIsActive is set,
                            // renewpresconfirm is sent and the message window hidden; otherwise
                            // uploads simply stop.
                            Globals.ThisAddIn.RainMessager.WSSend(new { cmd = "renewpresconfirm" }, true);
                            Globals.ThisAddIn.HideMessage();
                        }
                    }
                    else
                    {
                        // With no active presentation the exporter is stopped and the timer stays
                        // off.
                        UploadHelper.StopExCover();
                    }
                }
                finally
                {
                    _isUploading = false;
                }
            }
        }

        /// <summary>
        /// Posts the whole ActivePres to /api/update_presentation and reads the reply into
        /// NewPresentationRet. On success it stores the returned ID, sends presentationupdated with
        /// the ignored slide info (adding isclone when the lesson's Clone is 1), and marks the
        /// presentation final once its data are complete, which stops UploadTimer from re-arming.
        /// Returns true only on that path.
        /// </summary>
        private bool UpdatePresentation()
        {
            bool retVal = false;
            if (ActivePres != null)
            {
                if (ActivePres.PresentationID.HasValue && (ActivePres.PresentationID > 0))
                {
                    CallRet postRet = Utils.PostJSON("/api/update_presentation", ActivePres, 100000, 0, 0);
                    if (postRet.OK)
                    {
                        try
                        {
                            Lesson.NewPresentationRet retObj = new Lesson.NewPresentationRet();
                            JsonConvert.PopulateObject(postRet.Response, retObj);
                            // The HTTP call can succeed while the server still reports failure in
                            // retObj.OK; that case shows retObj.Msg.
                            if (retObj.OK)
                            {
                                ActivePres.PresentationID = retObj.PresentationID;
                                List<Data.Lesson.SlideInfoIgnored> slideInfos_Ignored = new List<Data.Lesson.SlideInfoIgnored>();
                                try
                                {
                                    foreach (Lesson.Slide sl in ActivePres.Slides)
                                    {
                                        slideInfos_Ignored.Add(sl.SlideInfo_Ignored);
                                    }
                                }
                                catch
                                { }
                                if (ActiveLesson.Clone == 1)
                                {
                                    RainMessager.WSSendQ(new
                                    {
                                        cmd = "presentationupdated",
                                        lessonid = ActiveLesson.ID,
                                        chksum = Globals.ThisAddIn.ActivePres.PresGUID,
                                        presentation = ActivePres,
                                        slideinfosignored = slideInfos_Ignored,
                                        isclone = true
                                    });
                                }
                                else
                                {
                                    RainMessager.WSSendQ(new
                                    {
                                        cmd = "presentationupdated",
                                        lessonid = ActiveLesson.ID,
                                        chksum = Globals.ThisAddIn.ActivePres.PresGUID,
                                        presentation = ActivePres,
                                        slideinfosignored = slideInfos_Ignored
                                    });
                                }
                                retVal = true;
                                // FinalUpdated is set only when the uploaded data were already
                                // complete, so an update sent mid-export is followed by further
                                // rounds.
                                if (ActivePres.DataCompleted)
                                {
                                    ActivePres.FinalUpdated = true;
                                }
                                _lastErrorMsgForUpload = null;
                            }
                            else
                            {
                                // Error messages are shown through ShowMessage only when they
                                // differ, ignoring case, from the last one shown, so a failure
                                // repeated every round appears once; a success resets this memory.
                                if (!string.Equals(_lastErrorMsgForUpload, retObj.Msg, StringComparison.OrdinalIgnoreCase))
                                {
                                    _lastErrorMsgForUpload = retObj.Msg;
                                    Globals.ThisAddIn.ShowMessage(_lastErrorMsgForUpload, null, false);
                                }
                            }
                        }
                        catch
                        {
                            if (!string.Equals(_lastErrorMsgForUpload, RainData.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase))
                            {
                                _lastErrorMsgForUpload = RainData.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON;
                                Globals.ThisAddIn.ShowMessage(_lastErrorMsgForUpload, null, false);
                            }
                        }
                    }
                    else
                    {
                        // A communication failure is not shown at all while BluetoothLogin is set.
                        if (!string.Equals(_lastErrorMsgForUpload, RainData.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase)
                            && !BluetoothLogin)
                        {
                            _lastErrorMsgForUpload = RainData.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON;
                            Globals.ThisAddIn.ShowMessage(_lastErrorMsgForUpload, null, false);
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Creates the presentation on the server through /api/new_presentation and, on success,
        /// copies the server IDs back into the slides. Reporting and error handling follow
        /// UpdatePresentation, with presentationcreated as the message.
        /// </summary>
        private bool NewPresentation() 
        {
            bool retVal = false;
            if (ActivePres != null)
            {
                CallRet postRet = Utils.PostJSON("/api/new_presentation", ActivePres, 100000, 0, 0);
                if (postRet.OK)
                {
                    try
                    {
                        Lesson.NewPresentationRet retObj = new Lesson.NewPresentationRet();
                        JsonConvert.PopulateObject(postRet.Response, retObj);
                        if (retObj.OK)
                        {
                            ActivePres.PresentationID = retObj.PresentationID;
                            // SlidesID holds one entry per slide in ActivePres order. An entry
                            // without a colon is the slide ID; one with a colon gives the slide ID
                            // before it and the problem ID after the first hyphen, so 12:3-45
                            // gives slide 12 and problem 45. An array shorter than the slide list
                            // throws into the catch below, which shows the JSON-failure message.
                            for (int i = 0; i < ActivePres.Slides.Count; i++)
                            {
                                if (retObj.SlidesID[i].Contains(":"))
                                {
                                    ActivePres.Slides[i].SlideID = Convert.ToInt32(retObj.SlidesID[i].Substring(0, retObj.SlidesID[i].IndexOf(":")));
                                    ActivePres.Slides[i].Problem.ProblemID = Convert.ToInt32(retObj.SlidesID[i].Substring(retObj.SlidesID[i].IndexOf("-")+1));
                                }
                                else
                                {
                                    ActivePres.Slides[i].SlideID = Convert.ToInt32(retObj.SlidesID[i]);
                                }
                            }
                            List<Data.Lesson.SlideInfoIgnored> slideInfos_Ignored = new List<Data.Lesson.SlideInfoIgnored>();
                            try
                            {
                                foreach (Lesson.Slide sl in ActivePres.Slides)
                                {
                                    slideInfos_Ignored.Add(sl.SlideInfo_Ignored);
                                }
                            }
                            catch
                            { }
                            if (ActiveLesson.Clone == 1)
                            {
                                RainMessager.WSSendQ(new
                                {
                                    cmd = "presentationcreated",
                                    lessonid = ActiveLesson.ID,
                                    chksum = Globals.ThisAddIn.ActivePres.PresGUID,
                                    presentation = ActivePres,
                                    slideinfosignored = slideInfos_Ignored,
                                    isclone = true
                                });
                            }
                            else
                            {
                                RainMessager.WSSendQ(new
                                {
                                    cmd = "presentationcreated",
                                    lessonid = ActiveLesson.ID,
                                    chksum = Globals.ThisAddIn.ActivePres.PresGUID,
                                    presentation = ActivePres,
                                    slideinfosignored = slideInfos_Ignored
                                });
                            }
                            retVal = true;
                            // As in UpdatePresentation, creation counts as final only if the data
                            // were already complete.
                            if (ActivePres.DataCompleted)
                            {
                                ActivePres.FinalUpdated = true;
                            }
                            _lastErrorMsgForUpload = null;
                        }
                        else
                        {
                            if (!string.Equals(_lastErrorMsgForUpload, retObj.Msg, StringComparison.OrdinalIgnoreCase))
                            {
                                _lastErrorMsgForUpload = retObj.Msg;
                                Globals.ThisAddIn.ShowMessage(_lastErrorMsgForUpload, null, false);
                            }
                        }
                    }
                    catch
                    {
                        if (!string.Equals(_lastErrorMsgForUpload, RainData.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase))
                        {
                            _lastErrorMsgForUpload = RainData.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON;
                            Globals.ThisAddIn.ShowMessage(_lastErrorMsgForUpload, null, false);
                        }
                    }
                }
                else
                {
                    if (!string.Equals(_lastErrorMsgForUpload, RainData.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase)
                        && !BluetoothLogin)
                    {
                        _lastErrorMsgForUpload = RainData.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON;
                        Globals.ThisAddIn.ShowMessage(_lastErrorMsgForUpload, null, false);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sends lessonresumed with the window rectangle (the w fields) and the slide view area
        /// (the a fields). During a show with a prepared presentation it also sends the
        /// presentation, its ignored slide info, the current slide index and the show window
        /// handle.
        /// </summary>
        internal void LessonResume()
        {
            if (Globals.ThisAddIn.IsSlideShow && (Globals.ThisAddIn.ActivePres != null))
            {
                List<Data.Lesson.SlideInfoIgnored> slideInfos_Ignored = new List<Rain.Data.Lesson.SlideInfoIgnored>();
                try
                {
                    foreach (Rain.Lesson.Slide sl in Globals.ThisAddIn.ActivePres.Slides)
                    {
                        slideInfos_Ignored.Add(sl.SlideInfo_Ignored);
                    }
                }
                catch
                { }
                RainMessager.WSSendQ(new
                {
                    cmd = "lessonresumed",
                    lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                    wwidth = Globals.ThisAddIn.wWidth,
                    wheight = Globals.ThisAddIn.wHeight,
                    wleft = Globals.ThisAddIn.wLeft,
                    wtop = Globals.ThisAddIn.wTop,
                    wright = Globals.ThisAddIn.wRight,
                    wbottom = Globals.ThisAddIn.wBottom,
                    awidth = Globals.ThisAddIn.aWidth,
                    aheight = Globals.ThisAddIn.aHeight,
                    aleft = Globals.ThisAddIn.aLeft,
                    atop = Globals.ThisAddIn.aTop,
                    aright = Globals.ThisAddIn.aRight,
                    abottom = Globals.ThisAddIn.aBottom,
                    chksum = Globals.ThisAddIn.ActivePres.PresGUID,
                    presentation = Globals.ThisAddIn.ActivePres,
                    slideinfosignored = slideInfos_Ignored,
                    slideindex = Globals.ThisAddIn.CurrentSlideIndex,
                    hwnd = n.SlideShowWnd.HWND
                }, true);
            }
            else
            {
                RainMessager.WSSendQ(new
                {
                    cmd = "lessonresumed",
                    lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                    wwidth = Globals.ThisAddIn.wWidth,
                    wheight = Globals.ThisAddIn.wHeight,
                    wleft = Globals.ThisAddIn.wLeft,
                    wtop = Globals.ThisAddIn.wTop,
                    wright = Globals.ThisAddIn.wRight,
                    wbottom = Globals.ThisAddIn.wBottom,
                    awidth = Globals.ThisAddIn.aWidth,
                    aheight = Globals.ThisAddIn.aHeight,
                    aleft = Globals.ThisAddIn.aLeft,
                    atop = Globals.ThisAddIn.aTop,
                    aright = Globals.ThisAddIn.aRight,
                    abottom = Globals.ThisAddIn.aBottom
                }, true);
            }
        }

        /// <summary>
        /// Handles the start of a slide show while logged in with an active lesson. An unusable
        /// presentation ends the show at once. Otherwise the show window is recorded, the screen
        /// area computed and stored through ResetAllWndPos without broadcasting, and beginslideshow
        /// sent with the geometry. Unless a shared-version presentation has not been prepared yet,
        /// DelayStartingLessonTimer is armed so DelayStartingLessonTimer_Tick calls StartRainLesson
        /// two seconds later. Duplicate design and layout names are made unique last.
        /// </summary>
        private void DoBeginSlideShow(SlideShowWindow wnd)
        {
            if (IsLogin && (_lesson != null))
            {
                var pres = Globals.ThisAddIn.CheckActivePresentation(wnd.Presentation);
                if (pres == null)
                {
                    wnd.View.Exit();
                    return;
                }
                if ((n != null))
                {
                    n.PIsActive = true;
                }
                n.SlideShowWnd = wnd;
                // _needStartLesson lets StartRainLesson do its work once for this show, whether
                // the delay timer or an explicit call reaches it first.
                _needStartLesson = true;
                IntPtr hwnd = new IntPtr(wnd.HWND);
                System.Drawing.Rectangle bounds = new Rectangle();
                Globals.ThisAddIn.log("Calculate Screen Working Area", Config.LogLevel.I);
                Globals.ThisAddIn.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        // The client bounds are asked for in pixels; if that fails, the window's
                        // point geometry is converted at 96/72, so 720 by 405 points become 960 by
                        // 540 pixels.
                        if (!WndUtils.GetWndClientBounds(hwnd, (int)Math.Round(wnd.Left * 96.0 / 72.0), (int)Math.Round(wnd.Top * 96.0 / 72.0), out bounds))
                        {
                            bounds = new Rectangle((int)Math.Round(wnd.Left * 96.0 / 72.0), (int)Math.Round(wnd.Top * 96.0 / 72.0),
                                (int)Math.Round(wnd.Width * 96.0 / 72.0), (int)Math.Round(wnd.Height * 96.0 / 72.0));
                        }
                    }));
                Globals.ThisAddIn.log("WorkingArea size: " + (bounds.Right - bounds.Left) + " X " + (bounds.Bottom - bounds.Top), Config.LogLevel.I);
                Globals.ThisAddIn.log("WorkingArea location: " + bounds.Left + " X " + bounds.Top, Config.LogLevel.I);
                // false keeps resetwndpos from being sent here; beginslideshow below carries the
                // same geometry.
                ResetAllWndPos(wnd, bounds, false);
                if (SharedVersion)
                {
                    // TryGetValue overwrites ActivePres; for a presentation not yet prepared it
                    // becomes null, and beginslideshow reports newpres true without arming the
                    // delay timer.
                    if (!SlideShowTable.TryGetValue(wnd.Presentation, out ActivePres))
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "beginslideshow",
                            newpres = true,
                            hwnd = wnd.HWND,
                            wwidth = wWidth,
                            wheight = wHeight,
                            wleft = wLeft,
                            wtop = wTop,
                            wright = wRight,
                            wbottom = wBottom,
                            awidth = aWidth,
                            aheight = aHeight,
                            aleft = aLeft,
                            atop = aTop,
                            aright = aRight,
                            abottom = aBottom
                        }, false);
                    }
                    else
                    {
                        // Two seconds later DelayStartingLessonTimer_Tick starts the lesson; the
                        // timer stops itself on that first tick.
                        DelayStartingLessonTimer.Change(2000, 2000);
                        RainMessager.WSSendQ(new
                        {
                            cmd = "beginslideshow",
                            newpres = false,
                            hwnd = wnd.HWND,
                            wwidth = wWidth,
                            wheight = wHeight,
                            wleft = wLeft,
                            wtop = wTop,
                            wright = wRight,
                            wbottom = wBottom,
                            awidth = aWidth,
                            aheight = aHeight,
                            aleft = aLeft,
                            atop = aTop,
                            aright = aRight,
                            abottom = aBottom
                        }, false);
                    }
                }
                else
                {
                    DelayStartingLessonTimer.Change(2000, 2000);
                    RainMessager.WSSendQ(new
                    {
                        cmd = "beginslideshow",
                        newpres = false,
                        hwnd = wnd.HWND,
                        wwidth = wWidth,
                        wheight = wHeight,
                        wleft = wLeft,
                        wtop = wTop,
                        wright = wRight,
                        wbottom = wBottom,
                        awidth = aWidth,
                        aheight = aHeight,
                        aleft = aLeft,
                        atop = aTop,
                        aright = aRight,
                        abottom = aBottom
                    }, false);
                }
                CheckDesignsName(pres);
            }
        }

        /// <summary>
        /// Stores the window rectangle in the w fields, recomputes the slide view area with
        /// CalSizePosition, which sends nothing for -1, optionally broadcasts resetwndpos, and
        /// finally resizes msgWin and msgForm to that area on the dispatcher.
        /// </summary>
        internal void ResetAllWndPos(SlideShowWindow wnd, System.Drawing.Rectangle bounds, bool share = true)
        {
            wWidth = bounds.Width;
            wHeight = bounds.Height;
            wLeft = bounds.Left;
            wTop = bounds.Top;
            wRight = bounds.Right;
            wBottom = bounds.Bottom;
            CalSizePosition(wnd, -1);
            if (share)
            {
                RainMessager.WSSendQ(new
                {
                    cmd = "resetwndpos",
                    wwidth = wWidth,
                    wheight = wHeight,
                    wleft = wLeft,
                    wtop = wTop,
                    wright = wRight,
                    wbottom = wBottom,
                    awidth = aWidth,
                    aheight = aHeight,
                    aleft = aLeft,
                    atop = aTop,
                    aright = aRight,
                    abottom = aBottom
                }, true);
            }
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    msgWin.Width = aWidth;
                    msgWin.Height = aHeight;
                    msgWin.Left = aLeft;
                    msgWin.Top = aTop;
                    msgForm.Width = aWidth;
                    msgForm.Height = aHeight;
                    msgForm.Left = aLeft;
                    msgForm.Top = aTop;
                }
                catch
                { }
            }));
        }

        /// <summary>
        /// Refreshes window geometry on demand. During a show n.WndProcHookCallBack is called;
        /// otherwise the screen bounds of the active document window are read and applied, with a
        /// broadcast, only when non-empty and different from the stored w rectangle.
        /// </summary>
        internal void ResetAllWndPos()
        {
            if (n != null && n.SlideShowWnd != null)
            {
                n.WndProcHookCallBack();
            }
            else
            {
                System.Drawing.Rectangle bounds = new Rectangle();
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (Application.ActiveWindow != null)
                        {
                            IntPtr hwnd = new IntPtr(Application.ActiveWindow.HWND);
                            bounds = WndUtils.GetScreenBounds(hwnd);
                        }
                    }
                    catch
                    { }
                }));
                if ((bounds.Width > 0) && (bounds.Height > 0))
                {
                    if ((bounds.Left != Globals.ThisAddIn.wLeft) || (bounds.Top != Globals.ThisAddIn.wTop)
                        || (bounds.Right != Globals.ThisAddIn.wRight) || (bounds.Bottom != Globals.ThisAddIn.wBottom))
                    {
                        Globals.ThisAddIn.ResetAllWndPos(null, bounds, true);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the slide's view area inside the show window in 96-DPI pixels. The client size
        /// comes from the client rectangle divided by DPI over 96, so 2880 device pixels at 144 DPI
        /// give 1920; failing that, from the window size at 96/72. The slide is fitted by width
        /// first and by height if too tall: a 960 by 540 slide in a 1920 by 1200 client gives 1920
        /// by 1080, while a 720 by 540 slide in 1920 by 1080 gives 1440 by 1080.
        /// </summary>
        public void CalSizePosition(SlideShowWindow wnd, int exemsgid)
        {
            // With no window given, the one recorded in n is used; with none at all the area
            // becomes the stored w rectangle with zero margins.
            if ((wnd == null) && (n != null))
            {
                wnd = n.SlideShowWnd;
            }
            if (wnd != null) 
            {
                Globals.ThisAddIn.log("SlideShowWindow location (with PPT default scale): " + (wnd.Left * 96.0 / 72.0) + ", " + (wnd.Top * 96.0 / 72.0), Config.LogLevel.I);
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        DPIUtils.SetWin(wnd.Left * 96.0 / 72.0, wnd.Top * 96.0 / 72.0);
                        double clientWidth = 0.0;
                        double clientHeight = 0.0;
                        WndUtils.Rect clientRect = new WndUtils.Rect();
                        if (WndUtils.GetClientRectSafe(new IntPtr(wnd.HWND), ref clientRect))
                        {
                            Globals.ThisAddIn.log("SlideShowWindow Client Rect size: " + (clientRect.Right - clientRect.Left) + " X " + (clientRect.Bottom - clientRect.Top), Config.LogLevel.I);
                            Globals.ThisAddIn.log("SlideShowWindow Client Rect location: " + clientRect.Left + " X " + clientRect.Top, Config.LogLevel.I);
                            Globals.ThisAddIn.log("Screen(Device) DPI: " + DPIUtils.DpiX + " X " + DPIUtils.DpiY, Config.LogLevel.I);
                            clientWidth = (clientRect.Right - clientRect.Left) / (DPIUtils.DpiX / 96.0f);
                            clientHeight = (clientRect.Bottom - clientRect.Top) / (DPIUtils.DpiY / 96.0f);
                            Globals.ThisAddIn.log("SlideShowWindow Client Rect size (with DPI): " + (clientWidth) + " X " + (clientHeight), Config.LogLevel.I);
                        }
                        else
                        {
                            clientWidth = wnd.Width * 96.0 / 72.0;
                            clientHeight = wnd.Height * 96.0 / 72.0;
                            Globals.ThisAddIn.log("SlideShowWindow size (with PPT default scale): " + (clientWidth) + " X " + (clientHeight), Config.LogLevel.I);
                        }
                        aWidth = clientWidth;
                        aHeight = wnd.Presentation.PageSetup.SlideHeight / wnd.Presentation.PageSetup.SlideWidth * aWidth;
                        if (aHeight > clientHeight)
                        {
                            aHeight = clientHeight;
                            aWidth = wnd.Presentation.PageSetup.SlideWidth / wnd.Presentation.PageSetup.SlideHeight * aHeight;
                        }
                        Globals.ThisAddIn.log("SlideShowWindow view area size: " + aWidth + "X" + aHeight, Config.LogLevel.I);
                        // aLeft and aTop centre the area in the window, and aRight and aBottom are
                        // the side margins, not coordinates. Example: a 960-pixel window at left 0
                        // with a 900-pixel area gives aLeft 30 and aRight 30.
                        aLeft = wnd.Left * 96.0 / 72.0 + (wnd.Width * 96.0 / 72.0 - aWidth) / 2.0;
                        aTop = wnd.Top * 96.0 / 72.0 + (wnd.Height * 96.0 / 72.0 - aHeight) / 2.0;
                        Globals.ThisAddIn.log("SlideShowWindow view area location: " + aLeft + "X" + aTop, Config.LogLevel.I);
                        aRight = (wnd.Width * 96.0 / 72.0 - aWidth) / 2.0;
                        aBottom = (wnd.Height * 96.0 / 72.0 - aHeight) / 2.0;
                    }
                    catch { }
                }));
            }
            else
            {
                aWidth = wWidth;
                aHeight = wHeight;
                aLeft = wLeft;
                aTop = wTop;
                aRight = 0;
                aBottom = 0;
            }
            // A non-negative exemsgid sends the area back as resetwndarea; ResetAllWndPos passes
            // -1 to skip it and RefreshProblemPad passes 0.
            if (exemsgid >= 0)
            {
                RainMessager.WSSend(new
                {
                    cmd = "resetwndarea",
                    exemsgid = exemsgid,
                    awidth = aWidth,
                    aheight = aHeight,
                    aleft = aLeft,
                    atop = aTop,
                    aright = aRight,
                    abottom = aBottom
                }, true);
                Globals.ThisAddIn.log("Send SlideShowWindow view area to NTWin", Config.LogLevel.I);
            }
        }

        /// <summary>
        /// Fires once: the timer is stopped first, then IsSlideShow is set and StartRainLesson runs
        /// on the dispatcher, provided a show window is still recorded.
        /// </summary>
        private void DelayStartingLessonTimer_Tick(object sender)
        {
            DelayStartingLessonTimer.Change(-1, -1);
            if ((n != null) && (n.SlideShowWnd != null))
            {
                IsSlideShow = true;
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        StartRainLesson();
                    }
                    catch
                    { }
                }));
            }
        }

        /// <summary>
        /// Starts the lesson side of a show once. Stopping DelayStartingLessonTimer first means an
        /// explicit call cancels a pending tick. A positive nHwnd is stored in n.Hwnd. After
        /// ShowPresAsync the show moves to gotoIndex if it was launched by ShowPresentation and
        /// opened elsewhere; on WPP the show instead steps to another slide and back to its current
        /// one. In both cases, when n.PIsActive is set, the show window is deactivated and the
        /// stored window and n are activated.
        /// </summary>
        public void StartRainLesson(int nHwnd = 0)
        {
            DelayStartingLessonTimer.Change(-1, -1);
            if ((n != null) && (n.SlideShowWnd != null))
            {
                if (nHwnd > 0)
                {
                    n.Hwnd = nHwnd;
                }
                if (!_needStartLesson)
                {
                    return;
                }
                _needStartLesson = false;
                var wnd = n.SlideShowWnd;
                ShowPresAsync(wnd.Presentation);
                // isRainSlideShow is cleared on use, so only the first start after
                // ShowPresentation jumps to gotoIndex.
                if (isRainSlideShow && gotoIndex != wnd.View.Slide.SlideIndex)
                {
                    isRainSlideShow = false;
                    wnd.View.GotoSlide(gotoIndex, MsoTriState.msoTrue);
                    if (n.PIsActive)
                    {
                        n.SlideShowWindowDeactivate();
                        if (n.Hwnd > 0)
                        {
                            WndUtils.Activate(n.Hwnd);
                        }
                        n.TryActivate(true);
                    }
                }
                else
                {
                    if (AppVersion == ApplicationVersion.WPP)
                    {
                        int index = wnd.View.Slide.SlideIndex;
                        // On WPP the detour slide is 2 when showing slide 1, the last slide when
                        // there is only one, and slide 1 otherwise; the next call returns to the
                        // original index.
                        if (index == 1)
                        {
                            if (wnd.Presentation.Slides.Count > 1)
                            {
                                wnd.View.GotoSlide(2, MsoTriState.msoTrue);
                            }
                            else
                            {
                                wnd.View.Last();
                            }
                        }
                        else
                        {
                            wnd.View.GotoSlide(1, MsoTriState.msoTrue);
                        }
                        wnd.View.GotoSlide(index, MsoTriState.msoTrue);

                        if (n.PIsActive)
                        {
                            n.SlideShowWindowDeactivate();
                            if (n.Hwnd > 0)
                            {
                                WndUtils.Activate(n.Hwnd);
                            }
                            n.TryActivate(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the in-show message window's text on the dispatcher. Outside a show, or without a
        /// prepared presentation, it does nothing and returns false, so callers can tell the
        /// message was not shown.
        /// </summary>
        public bool ShowMessage(string msg, string btnText, bool showOK, int closeCountDown = -1)
        {
            if ((msgWin != null) && (ActivePres != null) && (n != null) && IsSlideShow)
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            msgWin.SetMessage(msg, btnText, showOK, closeCountDown);
                        }
                        catch
                        { }
                    }));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Brings the message window to the front only when it is visible; the return value says
        /// whether the show conditions held, not whether anything was activated.
        /// </summary>
        public bool MessageWinActive()
        {
            if ((msgWin != null) && (ActivePres != null) && (n != null) && IsSlideShow)
            {
                msgWin.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (msgWin.Visibility == System.Windows.Visibility.Visible)
                        {
                            msgWin.Activate();
                        }
                    }
                    catch
                    { }
                }));
                return true;
            }
            else
            {
                return false;
            }
        }

        public void HideMessage()
        {
            if ((msgWin != null) && (ActivePres != null) && (n != null) && IsSlideShow)
            {
                msgWin.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (msgWin.Visibility == System.Windows.Visibility.Visible)
                        {
                            msgWin.Hide();
                        }
                    }
                    catch
                    { }
                }));
            }
        }

        /// <summary>
        /// Repositions msgForm over the window with SetMsgNetLocation before setting its text, all
        /// on the dispatcher.
        /// </summary>
        public void ShowMsgForm(string msg, string btnTxt, string closeText, int secCount = 0)
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                if (msgForm != null)
                {
                    SetMsgNetLocation();
                    msgForm.SetMessage(msg, btnTxt, closeText, secCount);
                }
            }));
        }

        public void HideMsgForm()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                if (msgForm != null)
                {
                    msgForm.Hide();
                }
            }));
        }

        public void MsgWinClick(object obj)
        {
            HideMessage();
        }

        /// <summary>
        /// Closing the form also asks the messenger to reconnect.
        /// </summary>
        public void MsgNetWinClick(object obj)
        {
            HideMsgForm();
            Globals.ThisAddIn.RainMessager.ReconnectRemote();
        }

        /// <summary>
        /// Tears down show state when a recorded show ends. Flags are cleared, uploads and
        /// exporters stopped, navigation and end-screen timers disabled, and the _sliceSend flags
        /// set to true so no navigation counts as pending. The window and focus fields of n are
        /// reset and the message window hidden; failures in this block are ignored as a whole.
        /// Correct answers hidden by ShowPresAsync are then shown again, EndPresentation reports
        /// the end, and any denied coursewares are offered.
        /// </summary>
        private void DoEndSlideShow(Presentation pres)
        {
            if ((n != null) && (n.SlideShowWnd != null))
            {
                IsSlideShow = false;
                isRainSlideShow = false;
                try
                {
                    UploadTimer.Change(-1, -1);
                    UploadHelper.StopExCover();
                    UploadHelper.StopExCoverOne();
                    SlideFingerprint.StopExCoverOne();
                    try
                    {
                        if (ActiveLesson != null && ActiveLesson.PCM != null)
                        {
                            ActiveLesson.PCM.StopUpdateChanges();
                        }
                    }
                    catch
                    { }
                    if (timer != null)
                    {
                        timer.Change(-1, -1);
                    }
                    if (timerSum != null)
                    {
                        timerSum.Change(-1, -1);
                    }
                    if (_slideShowDoneTimer != null) 
                    {
                        _slideShowDoneTimer.Stop();
                    }
                    _sliceSend = true;
                    _sliceSend_Last = true;
                    n.NeedToActiveSlideShowWnd = false;
                    n.NeedResetFocusForSlideShowWnd = false;
                    n.PIsActive = false;
                    n.SlideShowWnd = null;
                    n.Hwnd = 0;
                    msgWin.Hide();
                }
                catch
                { }
                if (ActivePres != null)
                {
                    try
                    {
                        foreach (Lesson.Slide sl in ActivePres.Slides)
                        {
                            if (sl.Problem != null)
                            {
                                try
                                {
                                    sl.Problem.ShowCorrectAnswer();
                                }
                                catch
                                { }
                            }
                        }
                    }
                    catch
                    { }
                }
                EndPresentation();
                BuyRainCoursewareStart();
            }
        }

        /// <summary>
        /// Sends the delayed slidenav for the current slide once. Both timers are disabled first,
        /// and nothing is sent while no slide index is known, which is 0. After sending, _sliceSend
        /// is set, and _sliceSend_Last records whether the sent step was the final one: no steps,
        /// step -1, or step equal to the total.
        /// </summary>
        private void Timer_Tick(object sender)
        {
            timer.Change(-1, -1);
            timerSum.Change(-1, -1);
            if (CurrentSlideIndex == 0)
            {
                return;
            }
            if (IsLogin && (ActiveLesson != null) && (ActivePres != null) && ActivePres.PresentationID.HasValue && (ActivePres.PresentationID > 0))
            {
                RainMessager.WSSendQ(new
                {
                    cmd = "slidenav",
                    lessonid = ActiveLesson.ID,
                    presid = ActivePres.PresentationID,
                    slideindex = CurrentSlideIndex,
                    slideid = ActivePres.Slides[CurrentSlideIndex-1].SlideID,
                    steps = _slideSequences,
                    step = _slideSequenceStep,
                    log = false   // 在线配音特定使用:不进入日志
                }, false);
                _sliceSend = true;
                _sliceSend_Last = (_slideSequences <= 0) || (_slideSequenceStep == -1) || (_slideSequenceStep == _slideSequences);
            }
        }

        /// <summary>
        /// Tracks the click step within the current slide and schedules the slidenav sent by
        /// Timer_Tick. Without Animate, the step follows GetClickIndex until it reaches the total,
        /// at which point it becomes -1 and counts as the last step. If nothing was sent since the
        /// slide changed, each click restarts the timer, so one message follows a burst of clicks;
        /// if a message was sent but not for the final step, reaching the last step sends at once.
        /// </summary>
        private void DoNextClick(SlideShowWindow wnd, Effect nEff)
        {
            if (!Animate)
            {
                timer.Change(-1, -1);
                bool last = false;
                // Once the step is -1 or equals the total, further clicks leave it unchanged.
                if ((_slideSequenceStep != -1) && (_slideSequenceStep != _slideSequences))
                {
                    try
                    {
                        _slideSequenceStep = wnd.View.GetClickIndex();
                    }
                    catch
                    { }
                    if (_slideSequenceStep == _slideSequences)
                    {
                        _slideSequenceStep = -1;
                        last = true;
                    }
                }
                if (IsLogin && (ActiveLesson != null) && (ActivePres != null) && ActivePres.PresentationID.HasValue && (ActivePres.PresentationID > 0))
                {
                    // A non-positive slideNavInterval makes the period 2500 ms; the due time is
                    // still slideNavInterval, so an interval of 0 sends on the next tick.
                    int slideInterval = slideNavInterval > 0 ? slideNavInterval : 2500;
                    if (!_sliceSend)
                    {
                        timer.Change(slideNavInterval, slideInterval);
                    }
                    else if (last && !_sliceSend_Last)
                    {
                        timer.Change(0, slideInterval);
                    }
                }
            }
            else
            {
                // With Animate every click counts as unsent, so the timer is always restarted.
                // Step counts come from EffectHash by slide ID, 0 when the slide is not listed.
                _sliceSend = false;
                timer.Change(-1, -1);
                bool last = false;
                int slideID = -1;
                try
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        slideID = wnd.View.Slide.SlideID;
                    }));
                }
                catch
                { }
                _slideSequences = EffectHash.ContainsKey(slideID) ? EffectHash[slideID] : 0;
                if ((_slideSequenceStep != -1) && (_slideSequenceStep != _slideSequences))
                {
                    if (AppVersion != ApplicationVersion.WPP)
                    {
                        try
                        {
                            _slideSequenceStep = wnd.View.GetClickIndex();
                        }
                        catch
                        { }
                    }
                    else
                    {
                        // On WPP the step is derived from the effect: its index minus the slide's
                        // automatic effects minus 1, so index 5 with 2 automatic effects gives
                        // step 2. A null effect counts as the final step.
                        if (nEff != null)
                        {
                            _slideSequenceStep = nEff.Index - (AutoEffectHash.ContainsKey(slideID) ? AutoEffectHash[slideID] : 0) - 1;
                        }
                        else
                        {
                            _slideSequenceStep = _slideSequences;
                        }
                    }
                    if (_slideSequenceStep == _slideSequences)
                    {
                        _slideSequenceStep = -1;
                        last = true;
                    }
                }
                if (IsLogin && (ActiveLesson != null) && (ActivePres != null) && ActivePres.PresentationID.HasValue && (ActivePres.PresentationID > 0))
                {
                    // A positive step is also reported immediately and logged, in addition to the
                    // delayed message.
                    if (_slideSequenceStep > 0)
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "slidenav",
                            lessonid = ActiveLesson.ID,
                            presid = ActivePres.PresentationID,
                            slideindex = CurrentSlideIndex,
                            slideid = ActivePres.Slides[CurrentSlideIndex-1].SlideID,
                            steps = _slideSequences,
                            step = _slideSequenceStep,
                            log = true
                        }, false);
                    }
                    int slideInterval = slideNavInterval > 0 ? slideNavInterval : 2500;
                    if (!_sliceSend)
                    {
                        timer.Change(slideNavInterval, slideInterval);
                    }
                    else if (last && !_sliceSend_Last)
                    {
                        timer.Change(0, slideInterval);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each slide change during a show. It resets the step counters, records the new
        /// slide index unless the show has reached its end screen, marks whether the prepared slide
        /// contains a media shape, and sends slidenav. When n.PIsActive is clear and the
        /// presentation has a server ID the full message goes out, the problem area is refreshed
        /// and the delayed timers armed; otherwise only the lesson and slide index are sent.
        /// </summary>
        internal void DoNextSlideSlideShow(SlideShowWindow wnd)
        {
            if (!Animate)
            {
                timer.Change(-1, -1);
                timerSum.Change(-1, -1);
                // At the end screen State is ppSlideShowDone and CurrentSlideIndex keeps the last
                // real slide.
                if (wnd.View.State != PpSlideShowState.ppSlideShowDone)
                {
                    CurrentSlideIndex = wnd.View.Slide.SlideIndex;
                    CurrentSlideHasVideoOrAnimation = false;
                }
                _slideSequences = 0;
                _slideSequenceStep = -1;
                if (AppVersion != ApplicationVersion.WPP)
                {
                    try
                    {
                        // Outside WPP the total steps are the click count plus the effects in
                        // interactive sequences; the current step is the click index, at least 0.
                        // On WPP the counts stay 0 and -1.
                        _slideSequences = wnd.View.GetClickCount();
                        _slideSequences += GetInteractiveEffectCount(wnd.View);
                        if (_slideSequences > 0)
                        {
                            _slideSequenceStep = wnd.View.GetClickIndex();
                            if (_slideSequenceStep < 0)
                            {
                                _slideSequenceStep = 0;
                            }
                        }
                    }
                    catch
                    { }
                }
                // ActivePres.Slides is indexed from 0 while slide indexes start at 1.
                if ((ActivePres != null) && ActivePres.Slides[CurrentSlideIndex - 1].Shapes.Count > 0)
                {
                    for (int i = 0; i < ActivePres.Slides[CurrentSlideIndex - 1].Shapes.Count; i++)
                    {
                        if (ActivePres.Slides[CurrentSlideIndex - 1].Shapes[i].PPTShapeType == MsoShapeType.msoMedia)
                        {
                            CurrentSlideHasVideoOrAnimation = true;
                            break;
                        }
                    }
                }
                if (IsLogin && (ActiveLesson != null) && (ActivePres != null))
                {
                    if (!n.PIsActive && ActivePres.PresentationID.HasValue && (ActivePres.PresentationID > 0))
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "slidenav",
                            lessonid = ActiveLesson.ID,
                            presid = ActivePres.PresentationID,
                            slideindex = CurrentSlideIndex,
                            slideid = ActivePres.Slides[CurrentSlideIndex-1].SlideID,
                            steps = _slideSequences,
                            step = _slideSequenceStep,
                            log = true
                        }, false);
                        RefreshProblemPad(wnd);
                        int slideInterval = slideNavInterval > 0 ? slideNavInterval : 2500;
                        // timer repeats the slidenav after slideNavInterval; timerSum is armed at
                        // twice that when the slide has steps, so 5000 ms for the default 2500.
                        timer.Change(slideNavInterval, slideInterval);
                        #region 用于向其他屏幕发送缓慢导航
                        if ((_slideSequences > 0) && (slideNavInterval > 0))
                        {
                            timerSum.Change(slideNavInterval * 2, slideInterval * 2);
                        }
                        #endregion
                        // Clearing both flags lets the next clicks restart the timer in
                        // DoNextClick.
                        _sliceSend = false;
                        _sliceSend_Last = false;
                    }
                    else
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "slidenav",
                            lessonid = ActiveLesson.ID,
                            slideindex = CurrentSlideIndex,
                            log = true
                        }, false);
                    }
                }
            }
            else
            {
                timer.Change(-1, -1);
                timerSum.Change(-1, -1);
                int slideID = -1;
                // In the Animate branch the slide ID is read on the dispatcher, steps come from
                // EffectHash, and the step starts at 0 rather than -1.
                if (wnd.View.State != PpSlideShowState.ppSlideShowDone)
                {
                    CurrentSlideIndex = wnd.View.Slide.SlideIndex;
                    CurrentSlideHasVideoOrAnimation = false;
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        slideID = wnd.View.Slide.SlideID;
                    }));
                }
                _slideSequences = EffectHash.ContainsKey(slideID) ? EffectHash[slideID] : 0;
                _slideSequenceStep = 0;
                if ((ActivePres != null) && ActivePres.Slides[CurrentSlideIndex - 1].Shapes.Count > 0)
                {
                    for (int i = 0; i < ActivePres.Slides[CurrentSlideIndex - 1].Shapes.Count; i++)
                    {
                        if (ActivePres.Slides[CurrentSlideIndex - 1].Shapes[i].PPTShapeType == MsoShapeType.msoMedia)
                        {
                            CurrentSlideHasVideoOrAnimation = true;
                            break;
                        }
                    }
                }
                if (IsLogin && (ActiveLesson != null) && (ActivePres != null))
                {
                    if (!n.PIsActive && ActivePres.PresentationID.HasValue && (ActivePres.PresentationID > 0))
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "slidenav",
                            lessonid = ActiveLesson.ID,
                            presid = ActivePres.PresentationID,
                            slideindex = CurrentSlideIndex,
                            slideid = ActivePres.Slides[CurrentSlideIndex-1].SlideID,
                            steps = _slideSequences,
                            step = _slideSequenceStep,
                            log = true
                        }, false);
                        RefreshProblemPad(wnd);
                        int slideInterval = slideNavInterval > 0 ? slideNavInterval : 2500;
                        timer.Change(slideNavInterval, slideInterval);
                        #region 用于向其他屏幕发送缓慢导航
                        if ((_slideSequences > 0) && (slideNavInterval > 0))
                        {
                            timerSum.Change(slideNavInterval * 2, slideInterval * 2);
                        }
                        #endregion
                        _sliceSend = false;
                        _sliceSend_Last = false;
                    }
                    else
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "slidenav",
                            lessonid = ActiveLesson.ID,
                            slideindex = CurrentSlideIndex,
                            log = true
                        }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Adds up the effects of every interactive sequence on the view's slide; an error returns
        /// the count gathered so far, 0 if none.
        /// </summary>
        private int GetInteractiveEffectCount(SlideShowView view) 
        {
            int count = 0;
            try
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    #region 统计有交互作用的序列里的特效
                    foreach (Microsoft.Office.Interop.PowerPoint.Sequence sq in view.Slide.TimeLine.InteractiveSequences)
                    {
                        count += sq.Count;
                    }
                    #endregion
                }));
            }
            catch
            { }
            return count;
        }

        /// <summary>
        /// Creates the 500 ms WinForms timer once and starts it if idle; its ticks run
        /// BlackPageTimer_Tick.
        /// </summary>
        private void StartSlideShowDoneTimer() 
        {
            if (_slideShowDoneTimer == null)
            {
                _slideShowDoneTimer = new System.Windows.Forms.Timer();
                _slideShowDoneTimer.Interval = 500;
                _slideShowDoneTimer.Tick += new EventHandler(BlackPageTimer_Tick);
            }
            if (!_slideShowDoneTimer.Enabled)
            {
                _slideShowDoneTimer.Start();
            }
        }

        /// <summary>
        /// Stops itself when no show runs, nothing is prepared, or the current slide is not the
        /// last one. Otherwise, while the show sits on its end screen, blackpage is sent on every
        /// tick, that is every 500 ms.
        /// </summary>
        private void BlackPageTimer_Tick(object sender, EventArgs e)
        {
            if (!IsSlideShow || (ActivePres == null) || (n == null) || (CurrentSlideIndex < ActivePres.Slides.Count))
            {
                _slideShowDoneTimer.Stop();
                return;
            }
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if ((n != null) && (n.SlideShowWnd != null) && (n.SlideShowWnd.View.State == PpSlideShowState.ppSlideShowDone))
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "blackpage"
                           
                        }, false);
                    }
                }
                catch
                { }
            })); 
        }

        /// <summary>
        /// Recomputes and sends the view area, with exemsgid 0, when the current slide has a
        /// problem with a server ID, and starts the end-screen timer when that slide is the last
        /// one. A prepared slide with shapes also triggers the recomputation.
        /// </summary>
        private void RefreshProblemPad(SlideShowWindow wnd) 
        {
            Lesson.Slide slide = null;
            if ((CurrentSlideIndex > 0) && (CurrentSlideIndex <= ActivePres.Slides.Count))
            {
                slide = ActivePres.Slides[CurrentSlideIndex - 1];
            }
            if ((slide != null) && (slide.Problem != null))
            {
                if (slide.Problem.ProblemID.HasValue && (slide.Problem.ProblemID.Value > 0))
                {
                    CalSizePosition(wnd, 0);
                    if (CurrentSlideIndex >= ActivePres.Slides.Count) 
                    {
                        StartSlideShowDoneTimer();
                    }
                }
            }
            if ((slide != null) && (slide.Shapes != null) && (slide.Shapes.Count > 0))
            {
                CalSizePosition(wnd, 0);
            }
        }

        internal void RefreshProblemPad()
        {
            try
            {
                if ((n != null) && (n.SlideShowWnd != null))
                {
                    RefreshProblemPad(n.SlideShowWnd);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Registers every new presentation. Whether AutoOpenHelpPres runs here or in
        /// DoAfterNewPresentation depends on the host: WPP or version 15 and later use this
        /// handler, older versions the other one, so each host runs it from exactly one place.
        /// </summary>
        private void DoNewPresentation(Presentation Pres)
        {
            DoNewOrOpenPresentation(Pres);
            if (AppVersion == ApplicationVersion.WPP || (int)AppVersion >= 15)
            {
                AutoOpenHelpPres(Pres);
            }
        }

        private void DoAfterNewPresentation(Presentation Pres)
        {
            if ((AppVersion != ApplicationVersion.WPP) && ((int)AppVersion < 15))
            {
                AutoOpenHelpPres(Pres);
            }
        }

        /// <summary>
        /// Registers a presentation: a RainTaskPanes when none is stored, and a null remembered
        /// shape when no entry exists.
        /// </summary>
        private void DoNewOrOpenPresentation(Presentation Pres)
        {
            RainTaskPanes taskPanes = null;
            if (!taskPaneTable.TryGetValue(Pres, out taskPanes) || (taskPanes == null))
            {
                taskPaneTable[Pres] = new RainTaskPanes(this, Pres);
            }
            if (!selectedShapeTable.ContainsKey(Pres))
            {
                selectedShapeTable.Add(Pres, null);
            }
        }

        /// <summary>
        /// Makes design names, and custom layout names within each design's slide master, unique by
        /// renaming duplicates with StringUtils.GetName against the names seen so far. It runs once
        /// per presentation: PreprocessFlagTable is set after the loops even if single renames
        /// failed, but not if the outer block throws.
        /// </summary>
        internal static void CheckDesignsName(Presentation Pres)
        {
            if (Globals.ThisAddIn.PreprocessFlagTable.ContainsKey(Pres) && Globals.ThisAddIn.PreprocessFlagTable[Pres])
            {
                return;
            }
            try
            {
                if ((Pres.Designs != null) && (Pres.Designs.Count > 0))
                {
                    List<string> designNames = new List<string>();
                    for (int i = 1; i <= Pres.Designs.Count; i++)
                    {
                        try
                        {
                            Microsoft.Office.Interop.PowerPoint.Design design = Pres.Designs[i];
                            try
                            {
                                string designName = design.Name;
                                if (designNames.Contains(designName))
                                {
                                    bool renamed = false;
                                    designName = StringUtils.GetName(designName, designNames, out renamed);
                                    if (renamed)
                                    {
                                        design.Name = designName;
                                    }
                                }
                                // The possibly renamed name joins the list, so a third duplicate
                                // is checked against the second one's new name too.
                                designNames.Add(designName);
                            }
                            catch
                            { }
                            try
                            {
                                if ((design.SlideMaster != null) && (design.SlideMaster.CustomLayouts != null) && (design.SlideMaster.CustomLayouts.Count > 0))
                                {
                                    List<string> layoutNames = new List<string>();
                                    for (int j = 1; j <= design.SlideMaster.CustomLayouts.Count; j++)
                                    {
                                        try
                                        {
                                            Microsoft.Office.Interop.PowerPoint.CustomLayout layout = design.SlideMaster.CustomLayouts[j];
                                            string layoutName = layout.Name;
                                            if (layoutNames.Contains(layoutName))
                                            {
                                                bool renamed = false;
                                                layoutName = StringUtils.GetName(layoutName, layoutNames, out renamed);
                                                if (renamed)
                                                {
                                                    layout.Name = layoutName;
                                                }
                                            }
                                            layoutNames.Add(layoutName);
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                            catch
                            { }
                        }
                        catch
                        { }
                    }
                }
                Globals.ThisAddIn.PreprocessFlagTable[Pres] = true;
            }
            catch
            { }
        }

        /// <summary>
        /// Runs once, when NeedOpenHelpAfterNextPres is set. If the new presentation is itself the
        /// help copy in the temp folder it is remembered as HelpPres; otherwise OpenHelpPres opens
        /// that copy.
        /// </summary>
        private void AutoOpenHelpPres(Presentation Pres)
        {
            if (NeedOpenHelpAfterNextPres)
            {
                NeedOpenHelpAfterNextPres = false;
                if (!IsHelpPres(Pres, Path.Combine(Path.GetTempPath(), "V3.0.pptx")))
                {
                    OpenHelpPres();
                }
                else
                {
                    HelpPres = Pres;
                }
            }
        }

        /// <summary>
        /// Releases everything held for a closing presentation. Entries are removed from the tables
        /// before the panes are destroyed, and HelpPres is forgotten if it was this presentation.
        /// </summary>
        private void DoByePresentation(Presentation Pres)
        {
            RainTaskPanes taskPanes = null;
            if (taskPaneTable.TryGetValue(Pres, out taskPanes))
            {
                taskPaneTable.Remove(Pres);
                if (taskPanes != null)
                {
                    taskPanes.DestroyTaskPanes();
                }
            }
            if (selectedShapeTable.ContainsKey(Pres))
            {
                selectedShapeTable.Remove(Pres);
            }
            if (HelpPres == Pres)
            {
                HelpPres = null;
            }
            DestroyMOOCVedioButtons(Pres);
            try
            {
                DestroySideBox(Pres);
            }
            catch
            { }
        }

        /// <summary>
        /// On WPP and on versions below 14, activating a window hides the panes of every other
        /// presentation.
        /// </summary>
        private void DoWindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            if (AppVersion == ApplicationVersion.WPP || ((int)AppVersion < 14))
            {
                foreach (KeyValuePair<Microsoft.Office.Interop.PowerPoint.Presentation, RainTaskPanes> taskPaneKV in taskPaneTable)
                {
                    if (taskPaneKV.Key != Pres)
                    {
                        taskPaneKV.Value.HideAllPanes();
                    }
                }
            }
        }

        /// <summary>
        /// Handles a selection change in the active window. ChangingSelection makes nested calls
        /// return at once, since the processing itself can change the selection, for example when
        /// placeholder text is selected or the selection cleared. Only a single shape is processed,
        /// and only when it differs from the one remembered for the presentation; clearing the
        /// selection processes the slide if a shape had been selected, or just hides the helpers
        /// otherwise.
        /// </summary>
        private void DoWindowSelectionChange(Selection Sel)
        {
            Globals.ThisAddIn.log("event WindowSelectionChange", Conf.Config.LogLevel.D);
            if (ChangingSelection)
            {
                return;
            }
            ChangingSelection = true;
            Globals.ThisAddIn.log("Do WindowSelectionChange", Conf.Config.LogLevel.D);
            try
            {
                Presentation activePres = Application.ActivePresentation;
                Microsoft.Office.Interop.PowerPoint.Shape lastSelectedShape = null;
                // A presentation seen for the first time gets a null entry, so it has no previous
                // shape.
                if (selectedShapeTable.ContainsKey(activePres))
                {
                    lastSelectedShape = selectedShapeTable[activePres];
                }
                else
                {
                    selectedShapeTable[activePres] = null;
                }
                Globals.ThisAddIn.log("Selection type: " + Sel.Type, Conf.Config.LogLevel.D);
                switch (Sel.Type)
                {
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        Microsoft.Office.Interop.PowerPoint.ShapeRange shapes = Sel.ShapeRange;
                        Microsoft.Office.Interop.PowerPoint.Shape selectedShape = null;
                        if (shapes.Count == 1)
                        {
                            // The range holds exactly one shape here; foreach takes it.
                            foreach (Microsoft.Office.Interop.PowerPoint.Shape sh in shapes)
                            {
                                selectedShape = sh;
                            }
                            if ((selectedShape != null) && (!PPTShapeEquals(lastSelectedShape, selectedShape)))
                            {
                                selectedShapeTable[activePres] = selectedShape;
                                Globals.ThisAddIn.log("Process selected shape (Id = " + selectedShape.Id + ")", Conf.Config.LogLevel.D);
                                processSelectedShape(selectedShape, lastSelectedShape, Sel);
                            }
                        }
                        break;
                    case PpSelectionType.ppSelectionNone:
                        if (lastSelectedShape != null)
                        {
                            selectedShapeTable[activePres] = null;
                            Globals.ThisAddIn.log("Process active Slide", Conf.Config.LogLevel.D);
                            processSelectedShape(null, lastSelectedShape, Sel);
                        }
                        else
                        {
                            HideMOOCVedioButtons(null);
                            HideProblemSideBox(null);
                        }
                        // Clearing the selection on the first slide of a paper presentation also
                        // refreshes its score.
                        if (Paper.PaperInfo.IsPaper(activePres) && (Sel.SlideRange.SlideIndex == 1))
                        {
                            Globals.ThisAddIn.log("Update Paper Score", Conf.Config.LogLevel.D);
                            Paper.PaperInfo.UpdateScore(activePres);
                        }
                        break;
                }
            }
            catch
            {
            }
            finally 
            {
                // The flag is cleared in finally so an exception cannot leave selection handling
                // switched off.
                ChangingSelection = false;
            }
            Globals.ThisAddIn.log("Done WindowSelectionChange", Conf.Config.LogLevel.D);
        }

        /// <summary>
        /// Compares two shapes, first by reference. On WPP they also match when their Id is the
        /// same and their parent slides are the same object, or have the same SlideID in
        /// presentations that are the same object or share a full name. On other hosts only
        /// reference equality counts.
        /// </summary>
        private bool PPTShapeEquals(Microsoft.Office.Interop.PowerPoint.Shape lastShape, Microsoft.Office.Interop.PowerPoint.Shape newShape) 
        {
            bool retVal = object.ReferenceEquals(lastShape, newShape);
            if (!retVal)
            {
                if ((AppVersion == ApplicationVersion.WPP) && (lastShape != null) && (newShape != null)) 
                {
                    try
                    {
                        if (lastShape.Id == newShape.Id)
                        {
                            Slide lastSlide = PpUtils.FindParentSlide(lastShape);
                            Slide newSlide = PpUtils.FindParentSlide(newShape);
                            if ((lastSlide != null) && (newSlide != null))
                            {
                                if (object.ReferenceEquals(lastSlide, newSlide))
                                {
                                    retVal = true;
                                }
                                else if (lastSlide.SlideID == newSlide.SlideID)
                                {
                                    Presentation lastPres = PpUtils.FindParentPres(lastSlide);
                                    Presentation newPres = PpUtils.FindParentPres(newSlide);
                                    if ((lastPres != null) && (newPres != null)) 
                                    {
                                        if (object.ReferenceEquals(lastPres, newPres) || (lastPres.FullName == newPres.FullName))
                                        {
                                            retVal = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Handles a change in the slide selection. The remembered shape is forgotten. With one
        /// slide selected, gotoIndex follows it, a paper's first slide refreshes its score, and the
        /// slide is processed as if no shape were selected; with several, gotoIndex is taken from
        /// the normal-view slide and the options and video preview panes are closed.
        /// ChangingSelection guards re-entry as in DoWindowSelectionChange.
        /// </summary>
        private void DoSlideSelectionChanged(SlideRange SldRange)
        {
            Globals.ThisAddIn.log("event SlideSelectionChanged", Conf.Config.LogLevel.D);
            if (ChangingSelection)
            {
                return;
            }
            ChangingSelection = true;
            Globals.ThisAddIn.log("Do SlideSelectionChanged", Conf.Config.LogLevel.D);
            try
            {
                Presentation activePres = Application.ActivePresentation;
                Microsoft.Office.Interop.PowerPoint.Shape lastSelectedShape = null;
                if (selectedShapeTable.ContainsKey(activePres))
                {
                    lastSelectedShape = selectedShapeTable[activePres];
                }
                else
                {
                    selectedShapeTable[activePres] = null;
                }
                if (lastSelectedShape != null)
                {
                    selectedShapeTable[activePres] = null;
                }
                Globals.ThisAddIn.log("SlideRange Count: " + SldRange.Count, Conf.Config.LogLevel.D);
                if (SldRange.Count == 1)
                {
                    gotoIndex = SldRange.SlideIndex;
                    try
                    {
                        if (Paper.PaperInfo.IsPaper(activePres) && (gotoIndex == 1))
                        {
                            Globals.ThisAddIn.log("Update Paper Score", Conf.Config.LogLevel.D);
                            Paper.PaperInfo.UpdateScore(activePres);
                        }
                    }
                    catch
                    { }
                    Globals.ThisAddIn.log("Active Slide Index: " + gotoIndex, Conf.Config.LogLevel.D);
                    processSelectedShape(null, lastSelectedShape, Application.ActiveWindow.Selection);
                }
                else
                {
                    if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                    {
                        try
                        {
                            Slide slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                            if (slide != null)
                            {
                                gotoIndex = slide.SlideIndex;
                            }
                        }
                        catch
                        { }
                    }
                    Globals.ThisAddIn.log("Active Slide Index: " + gotoIndex, Conf.Config.LogLevel.D);
                    RainTaskPanes taskPanes = GetRainTaskPanes();
                    try
                    {
                        if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                        {
                            taskPanes.MultipleChoiceOptionsPane.Visible = false;
                        }
                    }
                    catch
                    { }
                    try
                    {
                        if ((taskPanes != null) && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW))
                        {
                            CloseVideoPreview(taskPanes);
                        }
                    }
                    catch
                    { }
                    Globals.ThisAddIn.log("Task Panes are hidden.", Conf.Config.LogLevel.D);
                }
            }
            catch 
            {
            }
            finally
            {
                ChangingSelection = false;
            }
            Globals.ThisAddIn.log("Done SlideSelectionChanged", Conf.Config.LogLevel.D);
        }

        /// <summary>
        /// Reports the end of a show on a new thread. A presentation with a server ID sends
        /// showfinished with its IDs and title, posts /api/end_presentation, and on the dispatcher
        /// clears ActivePres if the server agrees or shows an error box. Without an ID only the
        /// checksum is sent, and without a presentation a bare showfinished from exe; ActivePres is
        /// kept in both of those cases.
        /// </summary>
        public void EndPresentation()
        {
            System.Threading.Thread sub_thread = new System.Threading.Thread(() =>
            {
                try
                {
                    if (ActivePres != null)
                    {
                        if (ActivePres.PresentationID.HasValue && (ActivePres.PresentationID.Value > 0))
                        {
                            RainMessager.WSSendQ(new
                            {
                                cmd = "showfinished",
                                lessonid = ActiveLesson.ID,
                                presid = ActivePres.PresentationID,
                                title = ActivePres.Title
                            }, false);
                            CallRet postRet = Utils.PostJSON("/api/end_presentation", new
                            {
                                userid = ActiveUser.UserID,
                                auth = ActiveUser.Auth,
                                v = "1.3",
                                lang = ResourcesManager.CurrentUsedCultureName,
                                presentation_id = ActivePres.PresentationID,
                                title = ActivePres.Title
                            });
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                if (postRet.OK)
                                {
                                    try
                                    {
                                        RainRet retObj = new RainRet();
                                        JsonConvert.PopulateObject(postRet.Response, retObj);
                                        if (retObj.OK)
                                        {
                                            ActivePres = null;
                                        }
                                        else
                                        {
                                            System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(retObj.Msg, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                        }
                                    }
                                    catch
                                    {
                                        System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_GENERAL, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                    }
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_CONNECTFAILED_GENERAL, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }));
                        }
                        else
                        {
                            RainMessager.WSSendQ(new
                            {
                                cmd = "showfinished",
                                from = "exe",
                                chksum = ActivePres.PresGUID
                            }, false);
                        }
                    }
                    else
                    {
                        RainMessager.WSSendQ(new
                        {
                            cmd = "showfinished",
                            from = "exe"
                        }, false);
                    }
                }
                catch
                { }
            });
            sub_thread.Start();
        }

        /// <summary>
        /// Posts the lesson's share-board save; the reply is not examined and errors are ignored.
        /// </summary>
        public void SaveShareBoard(int userid, string auth, int lessonid)
        {
            try
            {
                CallRet postRet = Utils.PostJSON("/api/lesson/file_sharing/save_all_share_board_track", new
                {
                    userid = userid,
                    auth = auth,
                    v = "1.3",
                    lang = ResourcesManager.CurrentUsedCultureName,
                    lessonid = lessonid
                });
            }
            catch
            { }
        }

        /// <summary>
        /// Ends a lesson on the server and blocks until the reply. With quiet, local lesson data
        /// are cleared and the ribbon switched first, and the reply is not examined. Otherwise
        /// local state is cleared only after the server confirms, and error boxes are shown on the
        /// dispatcher. The share board is saved before the end call in both modes.
        /// </summary>
        public void EndLessonNow(bool quiet, int userid, string auth, int lessonid)
        {
            if (quiet)
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    ClearLessonData();
                    Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                }));
            }
            SaveShareBoard(userid, auth, lessonid);
            CallRet postRet = Utils.PostJSON("/api/end_lesson", new
            {
                userid = userid,
                auth = auth,
                v = "1.3",
                lang = ResourcesManager.CurrentUsedCultureName,
                lessonid = lessonid
            });

            if (quiet)
            {
                return;
            }
            if (postRet.OK)
            {
                try
                {
                    RainRet ret = new RainRet();
                    JsonConvert.PopulateObject(postRet.Response, ret);
                    if (ret.OK)
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                        {
                            ClearLessonData();
                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                        }));
                    }
                    else
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                        {
                            System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(ret.Msg, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }));
                    }
                }
                catch
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_GENERAL, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }));
                }
            }
            else
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_RETRY, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }));
            }
        }

        /// <summary>
        /// Clears the active lesson and presentation data. During a show the running show is
        /// exited, and ActivePres is cleared here only if exiting throws; outside a show it is
        /// cleared directly. Setting ActiveLesson to null also drops n and sends updatelesson.
        /// </summary>
        internal void ClearLessonData()
        {
            if (ActivePres != null)
            {
                if (IsSlideShow)
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            if ((ActivePres.OPres != null) && (ActivePres.OPres.SlideShowWindow != null))
                            {
                                ActivePres.OPres.SlideShowWindow.View.Exit();
                            }
                        }
                        catch
                        {
                            ActivePres = null;
                        }
                    }));
                }
                else
                {
                    ActivePres = null;
                }
            }
            if (ActiveLesson != null)
            {
                ActiveLesson = null;
            }
            ClearSlideShowTableData();
            ProblemTable.Clear();
        }

        /// <summary>
        /// Posts the share-board save and the lesson end for the given lesson without touching
        /// local state or examining the replies.
        /// </summary>
        private void EndLessonNowByID(bool quiet, int userid, string auth, int lessonid)
        {
            SaveShareBoard(userid, auth, lessonid);
            try
            {
                CallRet postRet = Utils.PostJSON("/api/end_lesson", new
                {
                    userid = userid,
                    auth = auth,
                    v = "1.3",
                    lang = ResourcesManager.CurrentUsedCultureName,
                    lessonid = lessonid
                });
            }
            catch
            { }
        }

        /// <summary>
        /// Runs EndLessonNow on a new thread so the caller does not wait for the network;
        /// exceptions are swallowed.
        /// </summary>
        public void EndLesson(bool quiet, int userid, string auth, int lessonid)
        {
            System.Threading.Thread sub_thread = new System.Threading.Thread(() =>
            {
                try
                {
                    EndLessonNow(quiet, userid, auth, lessonid);
                }
                catch
                { }
            });
            sub_thread.Start();
        }

        /// <summary>
        /// Same as EndLesson for EndLessonNowByID, which leaves local state alone.
        /// </summary>
        public void EndLessonByID(bool quiet, int userid, string auth, int lessonid)
        {
            System.Threading.Thread sub_thread = new System.Threading.Thread(() =>
            {
                EndLessonNowByID(quiet, userid, auth, lessonid);
            });
            sub_thread.Start();
        }

        public bool IsLogin
        {
            get
            {
                return _user.IsLogined;
            }
        }

        /// <summary>
        /// Runs the login dialogs and then reconciles the lesson state with the server. A behaviour
        /// log entry is opened with 102 when switching and 101 otherwise, and closed with the
        /// outcome. The QR dialog is skipped for a Bluetooth login; choosing Bluetooth opens that
        /// dialog, and if it ends without a login the method runs again. After a successful login
        /// the lessons reported for the user are compared with the active one, hello is sent with
        /// whatever lesson and presentation state remain, and an update offer may follow.
        /// </summary>
        public void ShowLogin(bool isSwitch, bool isBluetoothLogin = false)
        {
            CustomLogo();
            LoginDialog = null;
            BluetoothLoginDialog = null;
            LoginByShowLogin = true;
            int bId = isSwitch ? 102 : 101;
            int bllId = Rain.Logs.BehaviorLogManager.Log(-1, bId, DateTime.UtcNow);
            try
            {
                Application.ActiveWindow.Activate();
            }
            catch
            { }
            LoginDialog = new Login.QRLoginForm(isBluetoothLogin);
            HasForm = true;
            if (!isBluetoothLogin)
            {
                LoginDialog.ShowDialog();
            }
            if (LoginDialog.BluetoothLogin)
            {
                BluetoothLoginDialog = new BluetoothLoginForm(false);
                BluetoothLoginDialog.ShowDialog();
            }
            if ((BluetoothLoginDialog != null) && !BluetoothLoginDialog.BluetoothLogin)
            {
                // The nested call repeats the login from the start with isSwitch false.
                ShowLogin(false, isBluetoothLogin);
            }
            HasForm = false;
            if (LoginDialog.LoginSucceeded)
            {
                try
                {
                    ResourcesManager.LogCultureRequired(false);
                }
                catch
                { }
                try
                {
                    if ((Globals.ThisAddIn.ActiveUser.User_On_Lessons != null) && (Globals.ThisAddIn.ActiveUser.User_On_Lessons.Count > 0))
                    {
                        // A reported lesson that differs from the active one clears local data and
                        // asks whether to continue it: Yes builds a RainLesson from the first
                        // reported entry and clears prepared shows and problems, No ends that
                        // lesson quietly on a background thread.
                        if ((Globals.ThisAddIn.ActiveLesson == null) || (Globals.ThisAddIn.ActiveLesson.ID <= 0) || (Globals.ThisAddIn.ActiveLesson.ID != Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID))
                        {
                            Globals.ThisAddIn.ClearLessonData();
                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                            {
                                string startTime = Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Start;
                                DateTime startDateTime;
                                if (DateTime.TryParse(startTime, out startDateTime))
                                {
                                    startTime = string.Format(RainData.Properties.Resources.String_LOGIN_HASSTARTEDLESSON_DATETIMEFORMAT, startDateTime, startDateTime);
                                }
                                if (System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(string.Format(RainData.Properties.Resources.String_LOGIN_HASSTARTEDLESSON_FORMAT, startTime, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Title), RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                {
                                    Globals.ThisAddIn.ActiveLesson = new Lesson.RainLesson(Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Title, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Classroom_ID, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].QR_Code, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Invite_Code, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].QR_Code_Text, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Clone, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].CloneClassrooms);
                                    Globals.ThisAddIn.ClearSlideShowTableData();
                                    Globals.ThisAddIn.ProblemTable.Clear();
                                    Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                }
                                else
                                {
                                    Globals.ThisAddIn.EndLessonByID(true, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID);
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the server reports no running lesson, a lesson still held locally
                        // is cleared.
                        if ((Globals.ThisAddIn.ActiveLesson != null) && (Globals.ThisAddIn.ActiveLesson.ID > 0))
                        {
                            Globals.ThisAddIn.ClearLessonData();
                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                        }
                    }
                }
                catch
                { }
                finally
                {
                    // The reported list is emptied afterwards so it is handled only once per
                    // login.
                    if (Globals.ThisAddIn.ActiveUser.User_On_Lessons != null)
                    {
                        Globals.ThisAddIn.ActiveUser.User_On_Lessons.Clear();
                    }
                }
                try
                {
                    if ((Globals.ThisAddIn.ActiveLesson != null) && (Globals.ThisAddIn.ActiveLesson.ID > 0))
                    {
                        if ((Globals.ThisAddIn.ActivePres != null) && Globals.ThisAddIn.ActivePres.PresentationID.HasValue && (Globals.ThisAddIn.ActivePres.PresentationID.Value > 0))
                        {
                            // slideID stays 0 when no current slide can be read.
                            int slideID = 0;
                            try
                            {
                                slideID = Globals.ThisAddIn.ActivePres.Slides[Globals.ThisAddIn.CurrentSlideIndex - 1].SlideID.Value;
                            }
                            catch
                            { }
                            if (Globals.ThisAddIn.LoginDialog.BluetoothLogin)
                            {
                                Globals.ThisAddIn.RainMessager.WSSendQ(new
                                {
                                    cmd = "hello",
                                    from = "addin",
                                    logintype = "Bluetooth",
                                    userid = Globals.ThisAddIn.ActiveUser.UserID,
                                    auth = Globals.ThisAddIn.ActiveUser.Auth,
                                    v = "1.3",
                                    lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                    presid = Globals.ThisAddIn.ActivePres.PresentationID,
                                    slideindex = Globals.ThisAddIn.CurrentSlideIndex,
                                    slideid = slideID
                                }, false);
                            }
                            else
                            {
                                Globals.ThisAddIn.RainMessager.WSSendQ(new
                                {
                                    cmd = "hello",
                                    from = "addin",
                                    userid = Globals.ThisAddIn.ActiveUser.UserID,
                                    auth = Globals.ThisAddIn.ActiveUser.Auth,
                                    v = "1.3",
                                    lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                    presid = Globals.ThisAddIn.ActivePres.PresentationID,
                                    slideindex = Globals.ThisAddIn.CurrentSlideIndex,
                                    slideid = slideID
                                }, false);
                            }
                        }
                        else
                        {
                            if (Globals.ThisAddIn.LoginDialog.BluetoothLogin)
                            {
                                Globals.ThisAddIn.RainMessager.WSSendQ(new
                                {
                                    cmd = "hello",
                                    from = "addin",
                                    logintype = "Bluetooth",
                                    userid = Globals.ThisAddIn.ActiveUser.UserID,
                                    auth = Globals.ThisAddIn.ActiveUser.Auth,
                                    v = "1.3",
                                    lessonid = Globals.ThisAddIn.ActiveLesson.ID
                                }, false);
                            }
                            else
                            {
                                Globals.ThisAddIn.RainMessager.WSSendQ(new
                                {
                                    cmd = "hello",
                                    from = "addin",
                                    userid = Globals.ThisAddIn.ActiveUser.UserID,
                                    auth = Globals.ThisAddIn.ActiveUser.Auth,
                                    v = "1.3",
                                    lessonid = Globals.ThisAddIn.ActiveLesson.ID
                                }, false);
                            }
                        }
                        // With an active lesson, hello is followed by lessonresumed.
                        Globals.ThisAddIn.RainMessager.WSSendQ(new
                        {
                            cmd = "lessonresumed",
                            lessonid = Globals.ThisAddIn.ActiveLesson.ID
                        }, false);
                    }
                    else
                    {
                        if (Globals.ThisAddIn.BluetoothLogin)
                        {
                            Globals.ThisAddIn.RainMessager.WSSendQ(new
                            {
                                cmd = "hello",
                                from = "addin",
                                logintype = "Bluetooth",
                                userid = Globals.ThisAddIn.ActiveUser.UserID,
                                auth = Globals.ThisAddIn.ActiveUser.Auth,
                                v = "1.3"
                            }, false);
                        }
                        else
                        {
                            Globals.ThisAddIn.RainMessager.WSSendQ(new
                            {
                                cmd = "hello",
                                from = "addin",
                                userid = Globals.ThisAddIn.ActiveUser.UserID,
                                auth = Globals.ThisAddIn.ActiveUser.Auth,
                                v = "1.3"
                            }, false);
                        }
                    }
                    Rain.Logs.BehaviorLogManager.Log(bllId, bId, null, DateTime.UtcNow, true);
                }
                catch (Exception ex)
                {
                    // A failure while sending closes the behaviour log entry as failed and shows a
                    // login communication error.
                    Rain.Logs.BehaviorLogManager.Log(bllId, bId, null, DateTime.UtcNow, false);
                    System.Windows.Forms.MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_LOGIN, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                Rain.Logs.BehaviorLogManager.Log(bllId, bId, null, DateTime.UtcNow, false);
            }
            LoginByShowLogin = false;
            if (!isSwitch && IsLogin && !Globals.ThisAddIn.BluetoothLogin && ActiveUser.Stable.ElderThan("3.0.3.625"))
            {
                // The ignored version is read from the user settings first and from the app
                // settings only when the user has none.
                string ignore_version = Utils.GetUserSettingsValueOnly("APPSETTING__VERSIONIGNORE");
                if (string.IsNullOrEmpty(ignore_version))
                {
                    ignore_version = Utils.GetAppSettingsValue("VERSIONIGNORE");
                }
                if (string.IsNullOrEmpty(ignore_version) || ActiveUser.Stable.ElderThan(ignore_version))
                {
                    ProductUpdateForm update = new ProductUpdateForm(ActiveUser.Stable);
                    HasForm = true;
                    update.ShowDialog();
                    HasForm = false;
                }
            }
        }

        /// <summary>
        /// Creates the user-info dialog on first use and afterwards only refreshes it with
        /// ActiveUser.
        /// </summary>
        public void UpdateUserInfoDialog()
        {
            if (userInfoDialog == null)
            {
                userInfoDialog = new UserInfoForm(ActiveUser);
            }
            else
            {
                userInfoDialog.UpdateInfo(ActiveUser);
            }
        }

        public void ShowUserInfoDialog()
        {
            if (userInfoDialog == null)
            {
                UpdateUserInfoDialog();
            }
            HasForm = true;
            userInfoDialog.ShowDialog();
            HasForm = false;
        }

        public void QRCodeZoomed(int qrcode)
        {
            RainMessager.WSSendQ(new
            {
                cmd = "qrcodezoomed",
                lessonid = ActiveLesson.ID,
                qrcode = qrcode
            });
        }

        public void WakeLesson()
        {
            if (ActiveLesson.Clone == 1)
            {
                RainMessager.WSSendQ(new
                {
                    cmd = "wakelesson",
                    lessonid = ActiveLesson.ID,
                    isclone = true
                });
            }
            else
            {
                RainMessager.WSSendQ(new
                {
                    cmd = "wakelesson",
                    lessonid = ActiveLesson.ID
                });
            }
        }

        public void SpeedTest(string msgid, string rec)
        {
            RainMessager.WSSendQ(new
            {
                cmd = "speedtest",
                from = "addin",
                msgid = msgid,
                lessonid = ActiveLesson.ID,
                rec = rec
            });
        }

        /// <summary>
        /// Announces the given slide with showpresentation and marks it as sent, using the same
        /// last-step rule as Timer_Tick. The slide ID is 0 if it cannot be read.
        /// </summary>
        public void ShowPresentation(int slideIndex)
        {
            CurrentSlideIndex = slideIndex;
            int slideID = 0;
            try
            {
                slideID = ActivePres.Slides[slideIndex - 1].SlideID.Value;
            }
            catch
            { }
            RainMessager.WSSendQ(new
            {
                cmd = "showpresentation",
                lessonid = ActiveLesson.ID,
                presid = ActivePres.PresentationID,
                slideindex = slideIndex,
                slideid = slideID,
                steps = _slideSequences,
                step = _slideSequenceStep,
                title = ActivePres.Title
            }, false);
            _sliceSend = true;
            _sliceSend_Last = (_slideSequences <= 0) || (_slideSequenceStep == -1) || (_slideSequenceStep == _slideSequences);
        }

        /// <summary>
        /// Clears n.PIsActive and, during a show, re-announces the current slide, refreshes the
        /// problem area and re-activates the show window. The two dispatcher calls are separate so
        /// a failure in the first does not skip the activation.
        /// </summary>
        public void LaunchPresentation()
        {
            if (n != null)
            {
                n.PIsActive = false;
                Globals.ThisAddIn.log("addin Do Launch Presentation", Conf.Config.LogLevel.I);
                if (n.SlideShowWnd != null)
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            Globals.ThisAddIn.ShowPresentation(n.SlideShowWnd.View.Slide.SlideIndex);
                            Globals.ThisAddIn.RefreshProblemPad(n.SlideShowWnd);
                            Globals.ThisAddIn.log("addin Show Slide with current index", Conf.Config.LogLevel.D);
                        }
                        catch
                        { }
                    }));

                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            n.SlideShowWindowActivate(true);
                        }
                        catch
                        { }
                    }));
                }
            }
        }

        public void ShowQRCode(int qrcode)
        {
            if (n != null)
            {
                n.PIsActive = true;
            }
        }

        /// <summary>
        /// Passes a QR code to the login dialog on the dialog's own thread, ignoring null values or
        /// a non-positive expiry.
        /// </summary>
        public void ShowQRCode(string qrcode, string loginID, int expireSeconds)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() =>
                {
                    if ((qrcode != null) && (loginID != null) && (expireSeconds > 0))
                    {
                        LoginDialog.ShowQRCode(qrcode, loginID, expireSeconds);
                    }
                }));
            }
        }

        /// <summary>
        /// Sets NeedResetFocusForSlideShowWnd, then returns if the foreground window is the one
        /// stored in n.Hwnd. Otherwise, when activation is wanted and the foreground window is the
        /// show window itself, the show window is activated again with false.
        /// </summary>
        public void ActiveSlideShowWndAfterExport()
        {
            if (n != null)
            {
                n.NeedResetFocusForSlideShowWnd = true;
                int hwnd = -1;
                try
                {
                    hwnd = WndUtils.GetCurrentHWND();
                }
                catch
                { }
                if ((hwnd > 0) && (hwnd == n.Hwnd))
                {
                    return;
                }
                if (n.NeedToActiveSlideShowWnd && (n.SlideShowWnd != null) && (n.SlideShowWnd.HWND == hwnd))
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            n.SlideShowWindowActivate(false);
                        }
                        catch
                        { }
                    }));
                }
            }
        }

        /// <summary>
        /// Records whether the show window should be active; when true, it is activated if its
        /// handle matches hwnd, where 0 matches any window.
        /// </summary>
        public void ActiveSlideShowWnd(int hwnd, bool active)
        {
            if (n != null)
            {
                Globals.ThisAddIn.log("addin Active SlideShowWindow: " + active.ToString(), Conf.Config.LogLevel.D);
                n.NeedToActiveSlideShowWnd = active;
                if (active)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            if (n.SlideShowWnd != null)
                            {
                                if ((hwnd == 0) ||  (n.SlideShowWnd.HWND == hwnd))
                                {
                                    n.SlideShowWindowActivate(true);
                                }
                            }
                        }
                        catch
                        { }
                    }));
                }
            }
        }

        public void ActiveNTWnd(bool async = true)
        {
            if (Globals.ThisAddIn.IsSlideShow && (n != null))
            {
                Globals.ThisAddIn.log("addin Active NTWin", Conf.Config.LogLevel.D);
                n.TryActivate(async);
            }
        }

        public void SetRainPadActive(bool active)
        {
            if (n != null)
            {
                n.PIsActive = active;
            }
        }

        /// <summary>
        /// Calls the dialog directly when already on its thread, otherwise through Invoke.
        /// </summary>
        public void LoginSuccess(string jcmd, string loginID)
        {
            if (LoginDialog != null)
            {
                if (LoginDialog.InvokeRequired)
                {
                    LoginDialog.Invoke(new MethodInvoker(() =>
                    {
                        LoginDialog.LoginSuccess(jcmd, loginID);
                    }));
                }
                else
                {
                    LoginDialog.LoginSuccess(jcmd, loginID);
                }
            }
        }

        public void LoginSendCode(string loginID)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() =>
                {
                    LoginDialog.SendCode(loginID);
                }));
            }
        }

        public void LoginVerifyCode(string loginID, bool error)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() =>
                {
                    LoginDialog.VerifyCode(loginID, error);
                }));
            }
        }

        /// <summary>
        /// Clears a shape or text selection and forgets the remembered shape, so selecting the same
        /// shape again is processed as new.
        /// </summary>
        internal void ClearMouseSelect() 
        {
            try
            {
                if ((Globals.ThisAddIn.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes) || (Globals.ThisAddIn.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText))
                {
                    try
                    {
                        if (selectedShapeTable.ContainsKey(Application.ActivePresentation))
                        {
                            selectedShapeTable[Application.ActivePresentation] = null;
                        }
                    }
                    catch
                    { }
                    Globals.ThisAddIn.Application.ActiveWindow.Selection.Unselect();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Compares two file paths after converting both with Utils.GetShortPath and unifying
        /// slashes, ignoring case. A null presentation or any error gives false.
        /// </summary>
        private static bool IsHelpPres(Presentation Pres, string destPath)
        {
            bool retVal = false;
            if (Pres != null)
            {
                try
                {
                    string pr = Utils.GetShortPath(Pres.FullName);
                    destPath = Utils.GetShortPath(destPath);
                    retVal = string.Equals(destPath.Replace('/', '\\'), pr.Replace('/', '\\'), StringComparison.OrdinalIgnoreCase);
                }
                catch
                { }
            }
            return retVal;
        }

        /// <summary>
        /// Checks the custom logo ID on a background thread, only when LoadCustomFile has set code.
        /// A valid result passes false to CResources.SetDefault and sends customlogo with setting
        /// false; an invalid one passes true for both. code is cleared only after a successful
        /// reply, so a failed request is tried again on the next call, and meanwhile false is
        /// applied.
        /// </summary>
        public void CustomLogo() 
        {
            if (code != null) 
            {
                new System.Threading.Thread(() =>
                {
                    CallRet result = null;
                    result = Utils.PostJSON("/edu_admin/api/check_pro_ppt_valid", new
                    {
                        v = "1.3",
                        lang = ResourcesManager.CurrentUsedCultureName,
                        id = StreamFileUtils.ID
                    });
                    if (result.OK)
                    {
                        RainDataRet ret = new RainDataRet();
                        Newtonsoft.Json.JsonConvert.PopulateObject(result.Response, ret);
                        RainCustomValid obj = new RainCustomValid();
                        Newtonsoft.Json.JsonConvert.PopulateObject(ret.Data.ToString(), obj);
                        if (obj.CheckValidation())
                        {
                            CResources.SetDefault(false);
                            RainMessager.WSSend(new { cmd = "customlogo", setting = false }, true);
                        }
                        else
                        {
                            CResources.SetDefault(true);
                            RainMessager.WSSend(new { cmd = "customlogo", setting = true }, true);
                        }
                        code = null;
                    }
                    else 
                    {
                        CResources.SetDefault(false);
                        RainMessager.WSSend(new { cmd = "customlogo", setting = false }, true);
                    }
                }).Start();
            }
        }

        /// <summary>
        /// Reads the file named custom from the install path, if both exist, and keeps
        /// StreamFileUtils.ID in code for CustomLogo.
        /// </summary>
        public void LoadCustomFile() 
        {
            string path = RegistryHelpers.GetInstallPath();
            if (!string.IsNullOrEmpty(path))
            {
                string file = Path.Combine(path, "custom");
                if (File.Exists(file))
                {
                    StreamFileUtils.GetStream(file);
                    code = StreamFileUtils.ID;
                }
            }
        }

        /// <summary>
        /// Activates the help presentation if HelpPres is already the temp copy; otherwise copies
        /// V3.0.pptx from the install path over any existing temp copy and opens it writable, with
        /// its file name and a window. On WPP or version 14 and later the add-in's ribbon tab is
        /// then activated. Nothing opens when the install path or the source file is missing.
        /// </summary>
        public void OpenHelpPres()
        {
            string destPath = Path.Combine(Path.GetTempPath(), "V3.0.pptx");
            try
            {
                if (IsHelpPres(HelpPres, destPath))
                {
                    try
                    {
                        HelpPres.Windows[1].Activate();
                    }
                    catch
                    { }
                    return;
                }
                else
                {
                    HelpPres = null;
                }
            }
            catch
            {
                HelpPres = null;
            }
            string path = RegistryHelpers.GetInstallPath();
            if (!string.IsNullOrEmpty(path))
            {
                string sourcePath = Path.Combine(path, "V3.0.pptx");
                if (File.Exists(sourcePath))
                {
                    try
                    {
                        // A failed copy is ignored; an older temp copy, if present, is then opened
                        // instead.
                        File.Copy(sourcePath, destPath, true);
                    }
                    catch
                    { }
                    if (File.Exists(destPath))
                    {
                        Globals.ThisAddIn.HelpPres = Globals.ThisAddIn.Application.Presentations.Open(destPath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                        if ((Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP) || ((int)Globals.ThisAddIn.AppVersion >= 14))
                        {
                            try
                            {
                                Globals.Ribbons.RainRibbon.blTab.RibbonUI.ActivateTab(Conf.Config.PRODUCT_ID);
                            }
                            catch
                            { }
                        }
                    }
                }
            }
        }
    }
}
