using Microsoft.Win32;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Office = Microsoft.Office.Core;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using MessagingToolkit.QRCode.Codec;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Rain.Debug;
using Rain.PPTalk;
using Rain.Problem;
using Rain.Login;
using Rain.Conf;
using Rain.Video;
using Rain.Logs;
using System.Runtime.InteropServices.ComTypes;
using Rain.Properties;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace Rain
{
    [StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public string ProblemSettingsPicturePath
        {
            get
            {
                string cn = (Resources.Culture ?? CultureInfo.CurrentCulture).Name;
                if (_problemSettingsPicturePaths.ContainsKey(cn) == false ||
                    string.IsNullOrEmpty(_problemSettingsPicturePaths[cn]) ||
                    File.Exists(_problemSettingsPicturePaths[cn]) == false)
                {
                    try
                    {
                        _problemSettingsPicturePaths[cn] = Path.GetTempFileName();
                        Resources.Settings_Shape.Save(_problemSettingsPicturePaths[cn]);
                    }
                    catch 
                    {
                        _problemSettingsPicturePaths[cn] = null;
                    }
                }
                return _problemSettingsPicturePaths[cn];
            }
        }

        public string VideoBackgroundPicturePath
        {
            get
            {
                string cn = (Resources.Culture ?? CultureInfo.CurrentCulture).Name;
                if (_videoBackgroundPicturePaths.ContainsKey(cn) == false ||
                    string.IsNullOrEmpty(_videoBackgroundPicturePaths[cn]) ||
                    File.Exists(_videoBackgroundPicturePaths[cn]) == false)
                {
                    try
                    {
                        _videoBackgroundPicturePaths[cn] = Path.GetTempFileName();
                        Resources.VideoBack_Shape.Save(_videoBackgroundPicturePaths[cn]);
                    }
                    catch
                    {
                        _videoBackgroundPicturePaths[cn] = null;
                    }
                }
                return _videoBackgroundPicturePaths[cn];
            }
        }

        internal ApplicationVersion AppVersion
        {
            get
            {
                if (_appVersion == ApplicationVersion.UNKNOWN)
                {
                    if (Application.Path.ToUpper().Contains("WPS") && File.Exists(Path.Combine(Application.Path, "wpp.exe")))
                    {
                        _appVersion = ApplicationVersion.WPP;
                        return _appVersion;
                    }
                    else
                    {
                        string v = Application.Version;
                        string sv = "";
                        foreach (char c in v)
                        {
                            if (c == '.')
                                break;
                            if ('0' <= c && c <= '9')
                                sv += c;
                        }
                        if (!string.IsNullOrEmpty(sv))
                        {
                            try
                            {
                                _appVersion = (ApplicationVersion)Convert.ToInt32(sv);
                            }
                            catch { }
                        }
                    }

                }
                return _appVersion;
            }
        }

        public RainUser ActiveUser
        {
            get
            {
                return _user;
            }
        }

        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get
            {
                return _dispatcher;
            }
        }

        public Lesson.RainLesson ActiveLesson
        {
            get { return _lesson; }
            set
            {
                if (n != null)
                    n.Dispatcher.Invoke(new System.Action(
                        () =>
                        {
                            if (n != null)
                            {
                                n.Close();
                                n = null;
                            }
                        }));
                _lesson = value;

                if (value != null)
                {
                    try
                    {
                        n = new NTWin();
                    }
                    catch (System.Exception e)
                    {
                        Globals.ThisAddIn.log(e.Message);
                    }
                    n.p.ChangeQRCode(_lesson.QRCodeURL, _lesson.InviteCode, _lesson.QRCodeText);
                    Participations.LessonID = _lesson.ID;
                }
                else
                {
                    Participations.LessonID = 0;
                }
            }
        }
        public void SetLange(CultureInfo newCulture)
        {
            Globals.ThisAddIn.LanguageHelperObj.SetLanguage(newCulture.Name);
            if (n != null)
                n.SetLange();
        }

        private void SlideShowSetting()
        {
            while (true)
            {
                lock (_SlideShowHash)
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    if (IsLogin && !IsSlideShow && Application.ActivePresentation != null)
                                    {
                                        if (!_SlideShowHash.ContainsKey(Application.ActivePresentation))
                                        {
                                            _SlideShowHash[Application.ActivePresentation] = new List<KeyValuePair<Slide, Lesson.SlideShowTransition>>();
                                        }
                                        int startSlide = Application.ActivePresentation.SlideShowSettings.StartingSlide;
                                        int selectSlide = Application.ActiveWindow.Selection.SlideRange.SlideIndex;
                                        for (int i = _SlideShowHash[Application.ActivePresentation].Count - 1; i >= 0; i--)
                                        {
                                            try
                                            {
                                                KeyValuePair<Slide, Lesson.SlideShowTransition> item = _SlideShowHash[Application.ActivePresentation][i];
                                                if (item.Key.SlideIndex != startSlide && item.Key.SlideIndex != selectSlide)
                                                {
                                                    item.Key.SlideShowTransition.EntryEffect = item.Value.EntryEffect;
                                                    item.Key.SlideShowTransition.Duration = item.Value.Duration;
                                                    _SlideShowHash[Application.ActivePresentation].RemoveAt(i);
                                                }
                                            }
                                            catch
                                            {
                                                _SlideShowHash[Application.ActivePresentation].RemoveAt(i);
                                            }
                                        }
                                        foreach (Slide slide in Application.ActivePresentation.Slides)
                                        {
                                            if (slide.SlideShowTransition.Duration == 0.999F)
                                                continue;
                                            if (slide.SlideIndex == startSlide || slide.SlideIndex == selectSlide)
                                            {
                                                bool hasRecord = false;
                                                foreach (KeyValuePair<Slide, Lesson.SlideShowTransition> item in _SlideShowHash[Application.ActivePresentation])
                                                {
                                                    if (item.Key.SlideIndex == slide.SlideIndex)
                                                    {
                                                        item.Value.EntryEffect = slide.SlideShowTransition.EntryEffect;
                                                        item.Value.Duration = slide.SlideShowTransition.Duration;
                                                        hasRecord = true;
                                                        break;
                                                    }
                                                }
                                                if (!hasRecord)
                                                {
                                                    Lesson.SlideShowTransition ssT = new Lesson.SlideShowTransition
                                                    {
                                                        EntryEffect = slide.SlideShowTransition.EntryEffect,
                                                        Duration = slide.SlideShowTransition.Duration,
                                                    };
                                                    _SlideShowHash[Application.ActivePresentation].Add(new KeyValuePair<Slide, Lesson.SlideShowTransition>(slide, ssT));
                                                }
                                                slide.SlideShowTransition.EntryEffect = PpEntryEffect.ppEffectNone;
                                                slide.SlideShowTransition.Duration = 0.999F;
                                            }
                                        }
                                    }
                                    if (!IsLogin && _SlideShowHash.ContainsKey(Application.ActivePresentation))
                                    {
                                        foreach (KeyValuePair<Slide, Lesson.SlideShowTransition> item in _SlideShowHash[Application.ActivePresentation])
                                        {
                                            item.Key.SlideShowTransition.EntryEffect = item.Value.EntryEffect;
                                            item.Key.SlideShowTransition.Duration = item.Value.Duration;
                                        }
                                        _SlideShowHash[Application.ActivePresentation].Clear();
                                    }
                                }
                                catch { }
                            }));
                }
                Thread.Sleep(1000);
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
        }

        public void SetMsgNetLocation()
        {
            bool useDefaultLocation = IsSlideShow;
            if (IsSlideShow == false)
            {
                try
                {
                    msgForm.Width = Globals.ThisAddIn.Application.ActiveWindow.Width * 96F / 72F;
                    msgForm.Height = Globals.ThisAddIn.Application.ActiveWindow.Height * 96F / 72F;
                    msgForm.Left = Globals.ThisAddIn.Application.ActiveWindow.Left * 96F / 72F;
                    msgForm.Top = Globals.ThisAddIn.Application.ActiveWindow.Top * 96F / 72F;
                    try
                    {
                        if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                        {
                            double width = msgForm.Width * Globals.ThisAddIn.Application.ActiveWindow.SplitHorizontal / 100;
                            msgForm.Left += width;
                            msgForm.Width -= width;
                        }
                    }
                    catch { }
                }
                catch
                {
                    useDefaultLocation = true;
                }
            }
            if (useDefaultLocation)
            {
                msgForm.Width = aWidth;
                msgForm.Height = aHeight;
                msgForm.Left = aLeft;
                msgForm.Top = aTop;
            }
        }

        public Presentation CheckActivePresentation(Presentation pres = null)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch
                {
                    pres = null;
                    if (AppVersion != ApplicationVersion.WPP)
                    {
                        try
                        {
                            if (Application.ActiveProtectedViewWindow.Active == MsoTriState.msoTrue)
                            {
                                MessageBoxManager.Show(Resources.String_PPT_ERRORMSG_PROTECTEDWINDOW,
                                    Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                        }
                        catch { }
                    }
                }
            }
            if (pres != null)
            {
                try
                {
                    if (pres.Final == true)
                    {
                        MessageBoxManager.Show(Resources.String_PPT_ERRORMSG_FINALPRESENTATION,
                            Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        pres = null;
                    }
                    else if (pres.ReadOnly != MsoTriState.msoFalse)
                    {
                        MessageBoxManager.Show(Resources.String_PPT_ERRORMSG_READONLYPRESENTATION,
                            Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        pres = null;
                    }
                    else
                    {
                        try
                        {
                            pres.Saved = pres.Saved;
                        }
                        catch
                        {
                            MessageBoxManager.Show(Resources.String_PPT_ERRORMSG_READONLYPRESENTATION,
                            Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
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

        public void ShowPresentation()
        {
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
                return;
            gotoIndex = 1;
            try
            {
                gotoIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.SlideIndex;
            }
            catch { }
            Globals.ThisAddIn.Application.ActivePresentation.SlideShowSettings.RangeType = PpSlideShowRangeType.ppShowAll;
            Globals.ThisAddIn.Application.ActivePresentation.SlideShowSettings.Run();
        }

        private void DoPresentationBeforeClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            if (_lesson != null &&
                Application.Presentations.Count == 1)
            {
                EndClassForm dialog = new EndClassForm();
                HasForm = true;
                DialogResult dr = dialog.ShowDialog();
                HasForm = false;
                if (dr == DialogResult.Yes)
                {
                    if (RainMessager.IsNetworkOK == true)
                    {
                        Globals.ThisAddIn.EndLessonNow(true, _user.UserID, _user.Auth, _lesson.ID);
                        Globals.ThisAddIn.ActiveUser.Logout();
                        Globals.Ribbons.RainRibbon.SwitchLoginBtn();
                    }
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

        private void DoPresentationClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            DoByePresentation(Pres);
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            SetUserConfig();
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
            foreach (KeyValuePair<string, string> item in _problemSettingsPicturePaths)
            {
                try
                {
                    if (!string.IsNullOrEmpty(item.Value) && File.Exists(item.Value))
                    {
                        File.Delete(item.Value);
                    }
                }
                catch { }
            }
            _problemSettingsPicturePaths.Clear();
            foreach (KeyValuePair<string, string> item in _videoBackgroundPicturePaths)
            {
                try
                {
                    if (!string.IsNullOrEmpty(item.Value) && File.Exists(item.Value))
                    {
                        File.Delete(item.Value);
                    }
                }
                catch { }
            }
            _videoBackgroundPicturePaths.Clear();

            if (Config.IS_DEBUG == true)
            {
                logForm.Dispose();
            }
            RainMessager.CloseConnection();
        }

        private void SetUserConfig()
        {
            try
            {
                string configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Microsoft_Corporation\\Rain_Classroom_Vsto");
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(
                    System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
                if (!Directory.Exists(configPath))
                {
                    Directory.CreateDirectory(configPath);
                }
                string configFilePath = Path.Combine(configPath, Path.GetFileName(config.FilePath));
                config.SaveAs(configFilePath);
            }
            catch { }
        }

        private void GetUserConfig()
        {
            try
            {
                string configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Microsoft_Corporation\\Rain_Classroom_Vsto");
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(
                    System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
                string configFilePath = Path.Combine(configPath, Path.GetFileName(config.FilePath));
                string exePath = Path.GetDirectoryName(config.FilePath);
                if (!Directory.Exists(exePath))
                {
                    Directory.CreateDirectory(exePath);
                }
                if (File.Exists(configFilePath))
                {
                    File.Copy(configFilePath, config.FilePath, true);
                }
            }
            catch { }
        }

        public void ClearTableData()
        {
            CardsTable.Clear();
            ClearSlideShowTableData();
            ProblemTable.Clear();
            RainMessager.ClearData();
        }

        public void ClearSlideShowTableData()
        {
            foreach (KeyValuePair<Microsoft.Office.Interop.PowerPoint.Presentation, Rain.Lesson.Presentation> item in SlideShowTable)
            {
                try
                {
                    if (item.Value != null && !string.IsNullOrEmpty(item.Value.TempDir))
                    {
                        Utils.DeleteDirectory(item.Value.TempDir);
                    }
                }
                catch { }
            }
            SlideShowTable.Clear();
        }

        public void HideTaskPanes()
        {
            foreach (KeyValuePair<Microsoft.Office.Interop.PowerPoint.Presentation, RainTaskPanes> item in taskPaneTable)
            {
                item.Value.HideAllPanes();
            }
        }

        private void processSelectedShape(Microsoft.Office.Interop.PowerPoint.Shape selectedShape, Microsoft.Office.Interop.PowerPoint.Shape lastSelectedShape, Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            if (SkipProcessingSelection == true)
                return;

            HideMOOCVedioButtons(null);

            RainTaskPanes taskPanes = GetRainTaskPanes();

            if (selectedShape != null)
            {
                if (TryShowMOOCVedioButtons(selectedShape) == false)
                {
                    // check if current shape has problem tag.
                    if (PPTTagUtils.GetShapeTag(selectedShape, PPTTagUtils.PROBLEM_TAG) != null)
                    {
                        bool aggressive = PPTTagUtils.GetShapeTag(selectedShape, PPTTagUtils.PROBLEM_TYPE_TAG) != "ProblemTypeMarker";
                        try
                        {
                            Slide currenSlide = GetCurrentSlide(selectedShape);
                            ProcessSlideProblem(currenSlide, Sel, aggressive);
                        }
                        catch
                        {
                            try
                            {
                                if (taskPanes != null && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                                {
                                    taskPanes.MultipleChoiceOptionsPane.Visible = false;
                                }
                            }
                            catch { }
                        }
                    }
                    // hide while video preview pane visible.
                    try
                    {
                        if (taskPanes != null && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW))
                        {
                            CloseVideoPreview(taskPanes);
                        }
                    }
                    catch { }
                }
            }
            else
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                {
                    try
                    {
                        Slide currenSlide = GetCurrentSlide();
                        bool aggressive = taskPanes != null && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS);
                        ProcessSlideProblem(currenSlide, Sel, aggressive);

                    }
                    catch
                    {
                        try
                        {
                            if (taskPanes != null && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                            {
                                taskPanes.MultipleChoiceOptionsPane.Visible = false;
                            }
                        }
                        catch { }
                    }

                    // hide while video preview pane visible.
                    try
                    {
                        if (taskPanes != null && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW))
                        {
                            CloseVideoPreview(taskPanes);
                        }
                    }
                    catch { }
                }
            }
        }

        private void CloseVideoPreview(RainTaskPanes taskPanes)
        {
            try
            {
                VideoPreview vp = taskPanes.VideoPreviewPane.Control as VideoPreview;
                if (vp != null)
                {
                    if (vp.VideoShape != null)
                    {
                        Slide pptSlide = vp.VideoShape.Parent as Slide;
                        if (pptSlide != null)
                        {
                            Slide slide = this.GetCurrentSlide();
                            if (slide == null || slide.SlideID != pptSlide.SlideID)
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

        private static Slide GetCurrentSlide(Shape selectedShape)
        {
            Slide currenSlide = selectedShape.Parent as Slide;
            if (currenSlide == null)
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                currenSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
            }

            try
            {
                if (currenSlide != null && Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP)
                {
                    currenSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[currenSlide.SlideIndex];
                }
            }
            catch { }

            return currenSlide;
        }

        private Slide GetCurrentSlide()
        {
            Slide currenSlide = Application.ActiveWindow.View.Slide as Slide;
            if (currenSlide == null)
            {
                Pane pane = Application.ActiveWindow.ActivePane;
                Application.ActiveWindow.Panes[2].Activate();
                currenSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                if (pane != null)
                {
                    pane.Activate();
                }
            }

            try
            {
                if (currenSlide != null && Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP)
                {
                    currenSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[currenSlide.SlideIndex];
                }
            }
            catch { }

            return currenSlide;
        }


        private bool CheckProblemDefaultTextShape(Selection sel, PPTProblem problem)
        {
            try
            {
                if (problem != null && sel != null)
                {
                    if (sel.Type == PpSelectionType.ppSelectionShapes || sel.Type == PpSelectionType.ppSelectionText)
                    {
                        if (sel.ShapeRange != null && sel.ShapeRange.Count == 1)
                        {
                            try
                            {
                                Shape shape = sel.ShapeRange[1];
                                string ptag = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG);
                                if ((ptag == "ProblemBody") && shape.HasTextFrame == MsoTriState.msoTrue && problem.IsDefaultBodyText(shape.TextFrame.TextRange.Text) ||
                                    (ptag == "ProblemItem") && shape.HasTextFrame == MsoTriState.msoTrue && problem is MultipleChoice && (problem as MultipleChoice).IsDefaultItemTips(shape.TextFrame.TextRange.Text))
                                {
                                    shape.TextFrame.TextRange.Select();
                                    return true;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        internal void HideMOOCVedioButtons(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch { }
            }

            MOOCVideoButtons buttonsWnd = null;
            if (MOOCVideoButtonStripTable.ContainsKey(pres) == true)
                buttonsWnd = MOOCVideoButtonStripTable[pres];
            if (buttonsWnd != null && buttonsWnd.Visibility == System.Windows.Visibility.Visible)
                buttonsWnd.CollapseWindow();
        }

        internal void DestroyMOOCVedioButtons(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch { }
            }

            MOOCVideoButtons buttonsWnd = null;
            if (MOOCVideoButtonStripTable.ContainsKey(pres) == true)
            {
                buttonsWnd = MOOCVideoButtonStripTable[pres];
                MOOCVideoButtonStripTable.Remove(pres);
                if (buttonsWnd != null)
                    buttonsWnd.Close();
            }

        }

        private bool TryShowMOOCVedioButtons(Shape selectedShape, Presentation pres = null)
        {
            if (selectedShape != null)
            {
                int mid = MOOCVideo.GetMOOCVideoID(selectedShape);
                if (mid >= 0)
                {
                    if (pres == null)
                    {
                        try
                        {
                            pres = Application.ActivePresentation;
                        }
                        catch { }
                    }
                    MOOCVideoButtons buttonsWnd = null;
                    if (pres != null)
                    {
                        if (MOOCVideoButtonStripTable.ContainsKey(pres) == true)
                            buttonsWnd = MOOCVideoButtonStripTable[pres];
                        if (buttonsWnd == null || buttonsWnd.CanWork == false)
                        {
                            buttonsWnd = new MOOCVideoButtons(Globals.ThisAddIn.Application.ActiveWindow);
                            MOOCVideoButtonStripTable[pres] = buttonsWnd;
                        }
                    }

                    if (buttonsWnd != null && buttonsWnd.CanWork == true)
                    {
                        buttonsWnd.ShowWindow(mid, selectedShape);
                        if (GetRainTaskPanes().GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW) == true)
                        {
                            GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(mid, selectedShape);
                        }
                    }
                    else
                    {
                        GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(mid, selectedShape);
                        ShowVideoPreview();
                    }

                    return true;
                }
            }
            return false;
        }

        internal bool TryShowMOOCVedioButtons(Presentation pres)
        {
            if (pres == null)
            {
                try
                {
                    pres = Application.ActivePresentation;
                }
                catch { }
            }

            Shape selectedShape = null;
            if (selectedShapeTable.ContainsKey(pres) == true)
                selectedShape = selectedShapeTable[pres];

            if (selectedShape != null)
            {
                return TryShowMOOCVedioButtons(selectedShape);
            }
            else
            {
                HideMOOCVedioButtons(pres);
                return false;
            }
        }

        internal void ProcessSlideProblem(Slide slide, Selection sel, bool aggressive)
        {
            if (slide != null)
            {
                RainProblem problem = null;
                string warningMsg = null;
                try
                {
                    problem = ParseProblemSlide(slide, false, ref warningMsg);
                }
                catch (ProblemException pe)
                {
                    if (pe.Status == 104)
                    {
                        // history problem removed.
                        ProblemTable.Remove(slide);

                        // turn pane off while mutpliple choice options dialog present.
                        RainTaskPanes taskPanes = GetRainTaskPanes();
                        if (taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                        {
                            taskPanes.MultipleChoiceOptionsPane.Visible = false;
                        }
                    }
                    else
                    {
                        // only alert once for the same problem
                        try
                        {
                            if ((problemSession == null) || (problemSession.Problem.ProblemSlide != slide) || (DateTime.Now - problemSession.TimeStamp).TotalMilliseconds > 5000)
                            {
                                // check current is selecting. and clear it.
                                ClearMouseSelect();
                                MessageBoxManager.Show(pe.Message, Config.PRODUCT_NAME,
                                     MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                        }
                        catch { }
                        pe.TimeStamp = DateTime.Now;
                        problemSession = pe;
                    }
                }
                if (string.IsNullOrEmpty(warningMsg) == false)
                {
                    if (warningMsg.EndsWith("\r") == false && warningMsg.EndsWith("\n") == false)
                    {
                        warningMsg += Environment.NewLine;
                    }
                    warningMsg += Resources.String_RAINPROBLEM_WARNINGMSG_ENDPART.Trim();
                    // check current is selecting. and clear it.
                    ClearMouseSelect();
                    MessageBoxManager.Show(warningMsg, Config.PRODUCT_NAME,
                                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }

                if (problem is MultipleChoiceSA || problem is MultipleChoiceMA || problem is Polling || problem is SubjectiveQuestion)
                {
                    CheckProblemDefaultTextShape(sel, problem as PPTProblem);
                    if (aggressive)
                    {
                        Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);
                    }
                    else
                    {
                        try
                        {
                            RainTaskPanes taskPanes = GetRainTaskPanes((problem as PPTProblem).Pres);
                            // update dialog while dialog present.
                            if (taskPanes != null && taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                            {
                                taskPanes.GetMultipleChoiceOptions(problem);
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    // turn pane off while mutpliple choice options dialog present.
                    RainTaskPanes taskPanes = GetRainTaskPanes();
                    if (taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                    {
                        taskPanes.MultipleChoiceOptionsPane.Visible = false;
                    }
                }
            }
        }
        public RainTaskPanes GetRainTaskPanes(Presentation Pres = null)
        {
            if (Pres == null)
                Pres = Application.ActivePresentation;
            RainTaskPanes rtp = null;
            if (!taskPaneTable.TryGetValue(Pres, out rtp) || rtp == null)
            {
                rtp = new RainTaskPanes(this, Pres);
                taskPaneTable[Pres] = rtp;
            }
            return rtp;
        }

        public void ShowVideoPreview(bool backLink = false)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (taskPanes != null)
                taskPanes.ShowVideoPreview(backLink, true);
        }

        public void ShowVideoPreviewWithSelectedShape()
        {
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (taskPanes != null)
                taskPanes.ShowVideoPreview(false, false);
        }

        public void ShowVideoChooser(bool stay)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes();
            if (taskPanes != null)
                taskPanes.ShowVideoChooser(stay);
        }

        public void ShowMultipleChoiceOptions(RainProblem problem)
        {
            RainTaskPanes taskPanes = GetRainTaskPanes((problem as PPTProblem).Pres);
            if (taskPanes != null)
                taskPanes.ShowMultipleChoiceOptions(problem);
        }

        public RainProblem ParseProblemSlide(Slide slide, bool strict, ref string warningMsg)
        {
            RainProblem rp = null;
            if (ProblemTable.TryGetValue(slide, out rp))
            {

                rp.BuildProblem(strict, ref warningMsg);
            }
            else
            {
                rp = ProblemFactory.NewProblem(slide, strict, ref warningMsg);
                ProblemTable[slide] = rp;
            }
            problemSession = null;
            return rp;
        }

        #region - wross methods for slide show -
        private void ShowPresAsync(Microsoft.Office.Interop.PowerPoint.Presentation activePresentation)
        {
            _lastErrorMsgForUpload = null;
            NewPresTimesRetried = 0;
            if (!SlideShowTable.TryGetValue(activePresentation, out ActivePres))
            {
                ActivePres = new Rain.Lesson.Presentation(ActiveLesson, activePresentation);
                ActivePres.Width = activePresentation.PageSetup.SlideWidth;
                ActivePres.Height = activePresentation.PageSetup.SlideHeight;
                ActivePres.Title = Rain.Utils.GetPresentationTitle(activePresentation);
                Exception ex = null;

                Dictionary<string, string> rainThumbnails = new Dictionary<string, string>();
                Dictionary<string, RainCourseInfo> deniedRainCoursewares = new Dictionary<string, RainCourseInfo>();
                string problemCaption = null;
                for (int slideIndex = 1; slideIndex <= activePresentation.Slides.Count; slideIndex++)
                {
                    try
                    {
                        Microsoft.Office.Interop.PowerPoint.Slide pptSlide = activePresentation.Slides[slideIndex];
                        RainCoursewareHelper.CheckSlide(pptSlide, ref rainThumbnails, ref deniedRainCoursewares, out ex);
                        if (ex != null)
                            break;
                        Rain.Lesson.Slide slide = new Rain.Lesson.Slide(pptSlide.SlideIndex, pptSlide);

                        slide.Cover = "";
                        slide.Thumbnail = "";
                        try
                        {
                            slide.Problem = Globals.ThisAddIn.ParseProblemSlide(pptSlide, true, ref problemCaption);
                        }
                        catch { }

                        if (slide.Problem != null)
                        {
                            try
                            {
                                slide.Problem.HideCorrectAnswer();
                                // problem slide added.
                                slide.Problem.LessonSlide = slide;
                            }
                            catch { }
                        }
                        try
                        {
                            for (int sIndex = 1; sIndex <= pptSlide.Shapes.Count; sIndex++)
                            {
                                try
                                {
                                    Shape shape = pptSlide.Shapes[sIndex];
                                    RainCoursewareHelper.CheckShape(shape, ref rainThumbnails, ref deniedRainCoursewares, out ex);
                                    if (ex != null)
                                        break;
                                    if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, "RAINCOURSEWARETIP")))
                                    {
                                        if (shape.Visible == MsoTriState.msoTrue)
                                        {
                                            shape.Visible = MsoTriState.msoFalse;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }
                        if (ex != null)
                        {
                            break;
                        }

                        SlideFingerprint.SignSlide(slide);

                        // track slide shapes changed
                        ActiveLesson.PCM.SetSlideShapes(slide.PPTSlide, slide);
                        ActivePres.AddSlide(slide);
                    }
                    catch { }
                }
                // raincourseware license is invalid. show error.
                if (ex != null)
                {
                    ShowMessage(string.Format(Resources.String_RAINCOURSEWARE_ERRORFORMAT_ACCESSDENIED, ex.Message), null, false);
                    return;
                }
                // need buy raincourseware
                if (deniedRainCoursewares.Count > 0)
                {
                    
                    List<RainCourseInfo> coursewarelist = new List<RainCourseInfo>();
                    foreach (KeyValuePair<string, RainCourseInfo> item in deniedRainCoursewares)
                    {
                        coursewarelist.Add(item.Value);
                    }
                    DeniedRainCoursewares = coursewarelist;

                    if (n != null && n.SlideShowWnd != null)
                    {
                        n.SlideShowWnd.View.Exit();
                    }
                    return;
                }
                ActivePres.FinalUpdated = false;
                //calc cover remain
                ActivePres.CoverRemain = ActivePres.ThumbRemain = activePresentation.Slides.Count;
                ActivePres.ErrCount = 0;

                SlideShowTable.Add(activePresentation, ActivePres);

                UploadHelper.InitExCover(new System.EventHandler(DoUploadCompleted));
                UploadTimer.Change(updateInterval, updateInterval);
            }
            else
            {
                string problemCaption = null;
                List<Slide> staleSlides = new List<Slide>();
                foreach (Rain.Lesson.Slide slide in ActivePres.Slides)
                {
                    try
                    {
                        if (activePresentation.Slides.FindBySlideID(slide.PPTSlide.SlideID) == null)
                        {
                            // slide already deleted by user.
                            slide.Problem = null;
                            continue;
                        }
                    }
                    catch
                    {
                        // slide already deleted by user.
                        slide.Problem = null;
                        continue;
                    }
                    staleSlides.Add(slide.PPTSlide);
                    try
                    {
                        slide.Problem = Globals.ThisAddIn.ParseProblemSlide(slide.PPTSlide, true, ref problemCaption);
                    }
                    catch
                    {
                        // parse problem failed. so, clear the slide's problem.
                        slide.Problem = null;
                        try
                        {
                            if(ProblemTable.ContainsKey(slide.PPTSlide))
                            {
                                ProblemTable.Remove(slide.PPTSlide);
                            }
                        }
                        catch { }
                    }
                    if (slide.Problem != null)
                    {
                        try
                        {
                            slide.Problem.HideCorrectAnswer();
                            slide.Problem.LessonSlide = slide;
                        }
                        catch { }
                    }
                }
                for (int i = 1; i <= activePresentation.Slides.Count; i++)
                {
                    if (!staleSlides.Contains(activePresentation.Slides[i]))
                    {
                        Slide cs = activePresentation.Slides[i];
                        Rain.Lesson.Slide s = null;
                        if (LessonSlideTable.ContainsKey(activePresentation.Slides[i]))
                        {
                            s = LessonSlideTable[activePresentation.Slides[i]];
                        }
                        RainProblem p = null;
                        try
                        {
                            p = Globals.ThisAddIn.ParseProblemSlide(cs, true, ref problemCaption);
                        }
                        catch
                        {
                            p = null;
                            try
                            {
                                if (ProblemTable.ContainsKey(cs))
                                {
                                    ProblemTable.Remove(cs);
                                }
                            }
                            catch { }
                        }
                        if (p != null)
                        {
                            try
                            {
                                p.HideCorrectAnswer();
                                if (s != null)
                                {
                                    p.LessonSlide = s;
                                }
                            }
                            catch { }
                        }
                        if (s != null)
                        {
                            s.Problem = p;
                        }
                    }
                }
                var pid = ActivePres.PresentationID;
                if (pid.HasValue && pid.Value > 0)
                {
                    n.p.ResumeButton(true);
                    n.p.ZoomOut(true);
                }
                ActiveLesson.PCM.StartUpdateChanges();
            }
        }

        internal void BuyRainCoursewareStart()
        {
            if (DeniedRainCoursewares != null && DeniedRainCoursewares.Count > 0)
            {
                Thread thread = new Thread(() =>
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        BuyRainCoursewareNow();
                    }));
                });
                thread.Start();
            }
        }

        internal void BuyRainCoursewareNow()
        {
            if (DeniedRainCoursewares != null && DeniedRainCoursewares.Count > 0)
            {
                RainPPTNotifyForm notifyForm = new RainPPTNotifyForm();
                notifyForm.Coursewares = DeniedRainCoursewares;
                DeniedRainCoursewares = null;
                HasForm = true;
                notifyForm.ShowDialog();
                HasForm = false;
            }
        }

        internal void DoUploadCompleted(object sender, EventArgs e)
        {
            UploadTimer.Change(0, updateInterval);
        }

        private void UploadTimer_Tick(object state)
        {
            if (_isUploading == false)
            {
                _isUploading = true;
                try
                {
                    UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    if (ActivePres != null)
                    {
                        if (ActivePres.CoverRemain + ActivePres.ThumbRemain == 0 && ActivePres.ErrCount == 0)
                            ActivePres.DataCompleted = true;
                        try
                        {
                            if (ActivePres.PresentationID == null || ActivePres.PresentationID.Value < 1)
                            {
                                NewPresentation();
                            }
                            else
                            {
                                UpdatePresentation();
                            }
                        }
                        catch { }
                    }
                    if (ActivePres != null)
                    {
                        if (ActivePres.PresentationID != null && ActivePres.PresentationID.Value > 0)
                        {
                            NewPresTimesRetried = 0;
                        }
                        else
                        {
                            NewPresTimesRetried++;
                        }

                        if (NewPresTimesRetried < 2)
                        {
                            if (ActivePres.DataCompleted)
                            {
                                UploadHelper.StopExCover();
                            }
                            else if (!UploadHelper.IsExCoverAlive())
                            {
                                if (ActivePres.CoverRemain + ActivePres.ThumbRemain > 0 || ActivePres.ErrCount > 0)
                                {
                                    UploadHelper.InitExCover(new System.EventHandler(DoUploadCompleted));
                                }
                            }

                            if (ActivePres.FinalUpdated == false)
                            {
                                UploadTimer.Change(updateInterval, updateInterval);
                            }
                        }
                        else if (n != null && n.p != null && n.p.IsActive == true)
                        {
                            n.Dispatcher.Invoke(new Action(
                                () =>
                                {
                                    n.p.ReconnectConfirm();
                                }));
                        }
                    }
                    else
                    {
                        UploadHelper.StopExCover();
                    }
                }
                finally
                {
                    _isUploading = false;
                }
            }
        }

        private bool UpdatePresentation()
        {
            bool ret = false;
            if (ActivePres != null && ActivePres.PresentationID != null && ActivePres.PresentationID.Value > 0)
            {
                CallRet callRet = Utils.PostJSON("/api/update_presentation", ActivePres, 15000, 0, 0);
                if (callRet.OK == true)
                {
                    try
                    {
                        Lesson.NewPresentationRet newPres = new Lesson.NewPresentationRet();
                        JsonConvert.PopulateObject(callRet.Response, newPres);
                        if (newPres.OK == true)
                        {
                            ActivePres.PresentationID = newPres.PresentationID;

                            RainMessager.WSSend(new { WhatToDo = "presentationupdated", LessonID = ActiveLesson.ID, PresentationID = ActivePres.PresentationID, DataCompleted = ActivePres.DataCompleted });
                            ret = true;
                            if (ActivePres.DataCompleted == true)
                            {
                                ActivePres.FinalUpdated = true;
                            }
                            _lastErrorMsgForUpload = null;
                        }
                        else
                        {
                            if (!string.Equals(_lastErrorMsgForUpload, newPres.Msg, StringComparison.OrdinalIgnoreCase))
                            {
                                _lastErrorMsgForUpload = newPres.Msg;
                                ShowMessage(_lastErrorMsgForUpload, null, false);
                            }
                        }
                    }
                    catch
                    {
                        if (!string.Equals(_lastErrorMsgForUpload, Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase))
                        {
                            _lastErrorMsgForUpload = Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON;
                            ShowMessage(_lastErrorMsgForUpload, null, false);
                        }
                    }
                }
                else
                {
                    if (!string.Equals(_lastErrorMsgForUpload, Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase))
                    {
                        _lastErrorMsgForUpload = Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON;
                        ShowMessage(_lastErrorMsgForUpload, null, false);
                    }
                }
            }
            return ret;
        }
        private bool NewPresentation()
        {
            bool ret = false;
            if (ActivePres != null)
            {
                CallRet callRet = Utils.PostJSON("/api/new_presentation", ActivePres, 15000, 0, 0);
                if (callRet.OK == true)
                {
                    try
                    {
                        Lesson.NewPresentationRet newPres = new Lesson.NewPresentationRet();
                        JsonConvert.PopulateObject(callRet.Response, newPres);
                        if (newPres.OK == true)
                        {
                            ActivePres.PresentationID = newPres.PresentationID;
                            for (int i = 0; i < ActivePres.Slides.Count; i++)
                            {
                                if (newPres.SlidesID[i].Contains(":"))
                                {
                                    ActivePres.Slides[i].SlideID = Convert.ToInt32(newPres.SlidesID[i].Substring(0, newPres.SlidesID[i].IndexOf(":")));
                                    ActivePres.Slides[i].Problem.ProblemID = Convert.ToInt32(newPres.SlidesID[i].Substring(newPres.SlidesID[i].IndexOf("-") + 1));
                                }
                                else
                                {
                                    ActivePres.Slides[i].SlideID = Convert.ToInt32(newPres.SlidesID[i]);
                                }
                            }
                            RainMessager.WSSend(new { WhatToDo = "presentationcreated", LessonID = ActiveLesson.ID, PresentationID = ActivePres.PresentationID, DataCompleted = ActivePres.DataCompleted });
                            n.Dispatcher.Invoke(new Action(() => n.p.ResumeButton(false)));
                            ret = true;
                            if (ActivePres.DataCompleted == true)
                            {
                                ActivePres.FinalUpdated = true;
                            }
                            _lastErrorMsgForUpload = null;
                        }
                        else
                        {
                            if (!string.Equals(_lastErrorMsgForUpload, newPres.Msg, StringComparison.OrdinalIgnoreCase))
                            {
                                _lastErrorMsgForUpload = newPres.Msg;
                                ShowMessage(_lastErrorMsgForUpload, null, false);
                            }
                        }
                    }
                    catch
                    {
                        if (!string.Equals(_lastErrorMsgForUpload, Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase))
                        {
                            _lastErrorMsgForUpload = Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_UPLOADONLESSON;
                            ShowMessage(_lastErrorMsgForUpload, null, false);
                        }
                    }
                }
                else
                {
                    if (!string.Equals(_lastErrorMsgForUpload, Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON, StringComparison.OrdinalIgnoreCase))
                    {
                        _lastErrorMsgForUpload = Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_UPLOADONLESSON;
                        ShowMessage(_lastErrorMsgForUpload, null, false);
                    }
                }
            }
            return ret;
        }
        private void DoBeginSlideShow(SlideShowWindow wnd)
        {
            if (IsLogin == true)
            {
                if (_lesson == null)
                {
                    return;
                }

                if (CheckActivePresentation(wnd.Presentation) == null)
                {
                    wnd.View.Exit();
                    return;
                }

                if (n != null)
                {
                    n.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            if (n.Content != n.p)
                            {
                                n.Content = n.p;
                                n.ActivePageIndex = 0;
                            }
                        }));
                    n.LastPointerType = null;
                }

                n.SlideShowWnd = wnd;
                n.p.SlideShowWnd = wnd;

                System.Drawing.Rectangle bounds = Utils.GetScreenBounds(new System.IntPtr(wnd.HWND));

                ResetAllWndPos(wnd, bounds);
                n.ShowPointerForRainPad();
                
                if (SharedVersion == true)
                {
                    if (!SlideShowTable.TryGetValue(wnd.Presentation, out ActivePres))
                    {
                        n.Dispatcher.Invoke(new Action(
                            () =>
                            {
                                try
                                {
                                    n.sv.Init(aWidth, aHeight);
                                    n.ShowWin(WindowType.Teacher, -1);
                                    n.Show();
                                    n.Activate();
                                }
                                catch { }
                            }));
                        return;
                    }
                    StartRainLesson(wnd);
                }
                else
                {
                    StartRainLesson(wnd);
                }
            }
        }

        internal void ResetAllWndPos(SlideShowWindow wnd, System.Drawing.Rectangle bounds)
        {
            CalSizePosition(wnd);
            wWidth = bounds.Width;
            wHeight = bounds.Height;
            wLeft = bounds.Left;
            wTop = bounds.Top;
            wRight = bounds.Right;
            wBottom = bounds.Bottom;

            n.Width = wWidth;
            n.Height = wHeight;
            n.Left = wLeft;
            n.Top = wTop;

            n.dc.CVM.WidthScale = wWidth;
            n.dc.CVM.HeightScale = wHeight;

            n.p.CVM.WidthScale = wWidth;
            n.p.CVM.HeightScale = wHeight;

            n.dc.CVM.PPTWidth = aWidth;
            n.dc.CVM.PPTHeight = aHeight;

            n.dc.CVM.PPTLeft = aLeft;
            n.dc.CVM.PPTTop = aTop;

            n.dc.CVM.PPTRight = aRight;
            n.dc.CVM.PPTBottom = aBottom;

            n.p.CVM.PPTWidth = aWidth;
            n.p.CVM.PPTHeight = aHeight;

            n.p.CVM.PPTLeft = aLeft;
            n.p.CVM.PPTTop = aTop;

            n.p.CVM.PPTRight = aRight;
            n.p.CVM.PPTBottom = aBottom;

            msgWin.Width = aWidth;
            msgWin.Height = aHeight;
            msgWin.Left = aLeft;
            msgWin.Top = aTop;
            msgForm.Width = aWidth;
            msgForm.Height = aHeight;
            msgForm.Left = aLeft;
            msgForm.Top = aTop;
        }

        public void StartRainLesson(SlideShowWindow wnd)
        {
            n.p.AdjustComponent(n.Width, n.Height);
            ShowRainPad();
            ShowPresAsync(wnd.Presentation);
            if (gotoIndex != wnd.View.Slide.SlideIndex)
            {
                wnd.View.GotoSlide(gotoIndex);
                Rain.WndUtils.SlideShowWindowActivate(n.SlideShowWnd);
                n.Activate();
            }
        }

        private void ShowRainPad()
        {
            try
            {
                IsSlideShow = true;
                n.DoRainUSBDeviceChanged(false);

                n.ShowWin(NTWin.RainPad_Ctrl, -1);

                n.p.Visibility = System.Windows.Visibility.Visible;
                n.NeedToActiveSlideShowWnd = false;

                n.Show();
                n.Activate();

                n.p.DownloadAndShowQRCode();
            }
            catch { }
        }

        public int GetNWinPage()
        {
            if (n != null)
                return n.ActivePageIndex;
            return -1;
        }

        private void CalSizePosition(SlideShowWindow wnd)
        {
            DPIUtils.SetWin(wnd.Left * 96F / 72F, wnd.Top * 96F / 72F);
            double width = 0;
            double height = 0;

            Rain.WndUtils.Rect rect;
            rect = new Rain.WndUtils.Rect();
            if (Rain.WndUtils.GetClientRectSafe(new IntPtr(wnd.HWND), ref rect))
            {
                width = (rect.Right - rect.Left) / (DPIUtils.DpiX / 96F);
                height = (rect.Bottom - rect.Top) / (DPIUtils.DpiY / 96F);
            }
            else
            {
                width = wnd.Width * 96F / 72F;
                height = wnd.Height * 96F / 72F;
            }

            aWidth = width;
            aHeight = wnd.Presentation.PageSetup.SlideHeight / wnd.Presentation.PageSetup.SlideWidth * aWidth;
            if (aHeight > height)
            {
                aHeight = height;
                aWidth = wnd.Presentation.PageSetup.SlideWidth / wnd.Presentation.PageSetup.SlideHeight * aHeight;
            }
            aLeft = wnd.Left * 96F / 72F + (wnd.Width * 96F / 72F - aWidth) / 2;
            aTop = wnd.Top * 96F / 72F + (wnd.Height * 96F / 72F - aHeight) / 2;
            aRight = (wnd.Width * 96F / 72F - aWidth) / 2;
            aBottom = (wnd.Height * 96F / 72F - aHeight) / 2;
        }

        internal double GetScale(SlideShowWindow wnd)
        {
            return wHeight / wnd.View.Slide.CustomLayout.Height;
        }

        public bool ShowMessage(string msg, string btnText = null, bool showOK = false, int closeCountDown = -1)
        {
            if (msgWin != null)
                if (ActivePres != null)
                    if (n != null)
                        if (n.Visibility == System.Windows.Visibility.Visible)
                        {
                            msgWin.Dispatcher.Invoke(new Action(() => 
                            {
                                try
                                {
                                    msgWin.SetMessage(msg, btnText, showOK, closeCountDown);
                                }
                                catch { }
                            }));
                            return true;
                        }
            return false;
        }
        public bool MessageWinActive()
        {
            if (msgWin != null)
                if (ActivePres != null)
                    if (n != null)
                        if (n.Visibility == System.Windows.Visibility.Visible)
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
                                catch { }
                            }));
                            return true;
                        }
            return false;
        }
        public void HideMessage()
        {
            if (msgWin != null)
                if (ActivePres != null)
                    if (n != null)
                        if (n.Visibility == System.Windows.Visibility.Visible)
                            msgWin.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    if (msgWin.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        msgWin.Hide();
                                    }
                                }
                                catch { }
                            }));
        }

        public void ShowMsgForm(string msg, string btnTxt, string closeText)
        {
            Dispatcher.Invoke(new MethodInvoker(() =>
            {
                if (msgForm != null)
                {
                    SetMsgNetLocation();
                    msgForm.SetMessage(msg, btnTxt, closeText);
                }
            }));
        }

        public void HideMsgForm()
        {
            Dispatcher.Invoke(new MethodInvoker(() =>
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
        public void MsgNetWinClick(object obj)
        {
            HideMsgForm();
            Globals.ThisAddIn.RainMessager.Reconnect();
        }

        private void DoEndSlideShow(Presentation pres)
        {
            if (n != null)
            {
                if (n.p.SlideShowWnd != null)
                {
                    IsSlideShow = false;

                    try
                    {
                        UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        UploadHelper.StopExCover();
                        UploadHelper.StopExCoverOne();
                        SlideFingerprint.StopExCoverOne();

                        try
                        {
                            if (ActiveLesson != null && ActiveLesson.PCM != null)
                                ActiveLesson.PCM.StopUpdateChanges();
                        }
                        catch { }
                        if (timer != null)
                            timer.Change(Timeout.Infinite, Timeout.Infinite);
                        if (timerSum != null)
                            timerSum.Change(Timeout.Infinite, Timeout.Infinite);
                        if (_slideShowDoneTimer != null)
                            _slideShowDoneTimer.Stop();
                        _sliceSend = true;
                        _sliceSend_Last = true;

                        n.NeedToActiveSlideShowWnd = false;
                        n.p.SlideShowWnd = null;
                        n.p.IsActive = false;
                        n.SlideShowWnd = null;
                        n.Hide();
                        msgWin.Hide();
                    }
                    catch { }

                    EndPresentation();

                    if (ActivePres != null)
                    foreach (Rain.Lesson.Slide slide in ActivePres.Slides)
                    {
                        if (slide.Problem != null)
                        {
                            try
                            {
                                slide.Problem.ShowCorrectAnswer();
                            }
                            catch { }
                        }
                    }

                    BuyRainCoursewareStart();
                }
            }
        }

        private void Timer_Tick(object sender)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            timerSum.Change(Timeout.Infinite, Timeout.Infinite);

            if (CurrentSlideIndex == 0)
                return;

            if (IsLogin && ActiveLesson != null && ActivePres != null && ActivePres.PresentationID != null && ActivePres.PresentationID.Value > 0)
            {
                RainMessager.WSSend(new
                {
                    WhatToDo = "slidenav",
                    LessonID = ActiveLesson.ID,
                    PresentationID = ActivePres.PresentationID,
                    CurrentSlideIndex = CurrentSlideIndex,
                    SlideID = ActivePres.Slides[CurrentSlideIndex - 1].SlideID,
                    SlideSequences = _slideSequences,
                    SlideSequenceStep = _slideSequenceStep,
                    UseCacheImage = false,
                });
                _sliceSend = true;
                _sliceSend_Last = (_slideSequences <= 0 || _slideSequenceStep == -1 || _slideSequenceStep == _slideSequences);
            }
        }

        private void DoNextClick(SlideShowWindow wnd, Effect nEff)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            bool nex = false;
            if (_slideSequenceStep != -1 && _slideSequenceStep != _slideSequences)
            {
                try
                {
                    _slideSequenceStep = wnd.View.GetClickIndex();
                }
                catch { }
                if (_slideSequenceStep == _slideSequences)
                {
                    _slideSequenceStep = -1;
                    nex = true;
                }
            }

            if (IsLogin && ActiveLesson != null && ActivePres != null && ActivePres.PresentationID != null && ActivePres.PresentationID.Value > 0)
            {
                if (!_sliceSend)
                {
                    this.timer.Change(2500, 2500);
                }
                else if (nex && !_sliceSend_Last)
                {
                    timer.Change(0, 2500);
                }
            }
        }

        internal void DoNextSlideSlideShow(SlideShowWindow wnd)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            timerSum.Change(Timeout.Infinite, Timeout.Infinite);

            if (wnd.View.State != PpSlideShowState.ppSlideShowDone)
            {
                CurrentSlideIndex = wnd.View.Slide.SlideIndex;
            }

            _slideSequences = 0;
            _slideSequenceStep = -1;
            if (AppVersion != ApplicationVersion.WPP)
            {
                try
                {
                    _slideSequences = wnd.View.GetClickCount();
                    if (_slideSequences > 0)
                    {
                        _slideSequenceStep = wnd.View.GetClickIndex();
                    }
                }
                catch { }
            }

            if ((n != null) && (n.dc != null))
                n.dc.ProblemSlide = null;
            if (IsLogin && ActiveLesson != null && ActivePres != null && ActivePres.PresentationID != null && ActivePres.PresentationID.Value > 0)
            {
                if (n.p.IsActive == false)
                {
                    RainMessager.WSSend(new
                    {
                        WhatToDo = "slidenav",
                        LessonID = ActiveLesson.ID,
                        PresentationID = ActivePres.PresentationID,
                        CurrentSlideIndex = CurrentSlideIndex,
                        SlideID = ActivePres.Slides[CurrentSlideIndex - 1].SlideID,
                        SlideSequences = _slideSequences,
                        SlideSequenceStep = _slideSequenceStep,
                        UseCacheImage = true,
                    });
                }
                RefreshProblemPad(wnd);
                if (n.p.IsActive == false)
                {
                    this.timer.Change(2500, 2500);
                    if (_slideSequences > 0)
                    {
                        timerSum.Change(5000, 5000);
                    }
                    _sliceSend = false;
                    _sliceSend_Last = false;
                }
            }
        }

        private void StartSlideShowDoneTimer()
        {
            if (_slideShowDoneTimer == null)
            {
                _slideShowDoneTimer = new System.Windows.Forms.Timer();
                _slideShowDoneTimer.Interval = 500;
                _slideShowDoneTimer.Tick += new EventHandler(BlackPageTimer_Tick);
            }
            if (_slideShowDoneTimer.Enabled == false)
            {
                _slideShowDoneTimer.Start();
            }
        }

        private void BlackPageTimer_Tick(object sender, EventArgs e)
        {
            if ((IsSlideShow == false) ||
                (ActivePres == null) ||
                (n == null) ||
                (n.Visibility != System.Windows.Visibility.Visible) ||
                (CurrentSlideIndex < ActivePres.Slides.Count))
            {
                _slideShowDoneTimer.Stop();
                return;
            }
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                               () =>
                               {
                                   try
                                   {
                                       if (n != null)
                                       {
                                           if (n.SlideShowWnd != null
                                               && n.SlideShowWnd.View.State == PpSlideShowState.ppSlideShowDone)
                                           {
                                               n.dc.SetBtnVisible(false);
                                               n.HideTimeLimit();
                                           }
                                       }
                                   }
                                   catch { }
                               }));
        }

        internal void RefreshProblemPad(SlideShowWindow wnd)
        {
            Rain.Lesson.Slide s = null;
            if ((CurrentSlideIndex > 0) && (CurrentSlideIndex <= ActivePres.Slides.Count))
            {
                s = ActivePres.Slides[CurrentSlideIndex - 1];
            }

            if (s != null && s.Problem != null && s.Problem.ProblemID.HasValue && s.Problem.ProblemID.Value > 0)
            {
                n.dc.SetCtrlPosition(s, wnd.View.Slide.CustomLayout.Width, wnd.View.Slide.CustomLayout.Height);

                if (CurrentSlideIndex >= ActivePres.Slides.Count)
                    StartSlideShowDoneTimer();
            }
            else
            {
                n.dc.SetBtnVisible(false);
            }
            if (n.p.IsActive == false)
                n.Dispatcher.Invoke(new Action(
                              () =>
                              {
                                  n.ShowWin(WindowType.RPad, -1);
                                  n.Show();
                              }));
        }

        internal void RefreshProblemPad()
        {
            try
            {
                if (Application.SlideShowWindows.Count > 0)
                    RefreshProblemPad(Application.SlideShowWindows[1]);
            }
            catch { }
        }
        #endregion

        private void DoAfterNewPresentation(Presentation Pres)
        {
            if (AppVersion != ApplicationVersion.WPP && (int)AppVersion < 15)
            {
                AutoOpenHelpPres(Pres);
            }
        }

        private void DoNewPresentation(Presentation Pres)
        {
            DoNewOrOpenPresentation(Pres);

            if (AppVersion == ApplicationVersion.WPP || (int)AppVersion >= 15)
            {
                AutoOpenHelpPres(Pres);
            }
        }

        private void DoNewOrOpenPresentation(Presentation Pres)
        {
            RainTaskPanes rtp = null;
            if (!taskPaneTable.TryGetValue(Pres, out rtp) || rtp == null)
                taskPaneTable[Pres] = new RainTaskPanes(this, Pres);
            if (!selectedShapeTable.ContainsKey(Pres))
                selectedShapeTable.Add(Pres, null);

            try
            {
                foreach (Slide slide in Pres.Slides)
                {
                    if (!string.IsNullOrEmpty(PPTTagUtils.GetSlideTag(slide, "METADATA")))
                    {
                        foreach (Shape shape in slide.Shapes)
                        {
                            if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, "RAINCOURSEWARETIP")))
                            {
                                if (shape.Visible != MsoTriState.msoTrue)
                                    break;
                                shape.Visible = MsoTriState.msoFalse;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void AutoOpenHelpPres(Presentation Pres)
        {
            if (NeedOpenHelpAfterNextPres == true)
            {
                NeedOpenHelpAfterNextPres = false;

                if (IsHelpPres(Pres, Path.Combine(Path.GetTempPath(), "V2.2.1.pptx")) == false)
                {
                    OpenHelpPres();
                }
                else
                {
                    HelpPres = Pres;
                }
            }
        }

        private void DoByePresentation(Presentation Pres)
        {
            RainTaskPanes rtp = null;
            if (taskPaneTable.TryGetValue(Pres, out rtp))
            {
                taskPaneTable.Remove(Pres);
                if (rtp != null)
                    rtp.DestroyTaskPanes();
            }
            if (selectedShapeTable.ContainsKey(Pres))
                selectedShapeTable.Remove(Pres);

            if (HelpPres == Pres)
                HelpPres = null;

            try
            {
                DestroyMOOCVedioButtons(Pres);
            }
            catch { }
        }

        private void DoWindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            if (AppVersion == ApplicationVersion.WPP || (int)AppVersion < (int)ApplicationVersion.Version14)
            {
                foreach (KeyValuePair<Presentation, RainTaskPanes> item in taskPaneTable)
                {
                    if (item.Key != Pres)
                    {
                        item.Value.HideAllPanes();
                    }
                }
            }
        }

        private void DoWindowSelectionChange(Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            if (ChangingSelection == true)
                return;

            ChangingSelection = true;
            try
            {
                Presentation activePresentation = Application.ActivePresentation;
                Shape lastSelectedShape = null;
                if (selectedShapeTable.ContainsKey(activePresentation))
                {
                    lastSelectedShape = selectedShapeTable[activePresentation];
                }
                else
                {
                    selectedShapeTable[activePresentation] = null;
                }
                switch (Sel.Type)
                {
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        {
                            ShapeRange ShapeRg = Sel.ShapeRange;
                            Shape selectedShape = null;
                            if (ShapeRg.Count == 1)
                            {
                                foreach (Shape sel in ShapeRg)
                                {
                                    selectedShape = sel;
                                }
                                // only process while selection changed.
                                if (selectedShape != null && !PPTShapeEquals(lastSelectedShape, selectedShape))
                                {
                                    selectedShapeTable[activePresentation] = selectedShape;
                                    processSelectedShape(selectedShape, lastSelectedShape, Sel);
                                }
                            }
                            break;
                        }
                    case PpSelectionType.ppSelectionNone:
                        if (lastSelectedShape != null)
                        {
                            selectedShapeTable[activePresentation] = null;
                            processSelectedShape(null, lastSelectedShape, Sel);
                        }
                        else
                        {
                            HideMOOCVedioButtons(null);
                        }
                        break;
                }
            }
            catch { }
            finally
            {
                ChangingSelection = false;
            }
        }

        private bool PPTShapeEquals(Shape lastShape, Shape newShape)
        {
            bool result = lastShape == newShape;
            if (result == false && AppVersion == ApplicationVersion.WPP && lastShape != null && newShape != null)
            {
                try
                {
                    if (lastShape.Id == newShape.Id)
                    {
                        Slide lastSlide = FindParentSlide(lastShape);
                        Slide newSlide = FindParentSlide(newShape);
                        if (lastSlide != null && newSlide != null)
                        {
                            if (lastSlide == newSlide)
                            {
                                result = true;
                            }
                            else if (lastSlide.SlideID == newSlide.SlideID)
                            {
                                Presentation lastPres = FindParentPres(lastSlide);
                                Presentation newPres = FindParentPres(newSlide);
                                if (lastPres != null && newPres != null)
                                {
                                    if (lastPres == newPres || lastPres.FullName == newPres.FullName)
                                    {
                                        result = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
            }
            return result;
        }

        private Slide FindParentSlide(Shape shape)
        {
            try
            {
                if (shape != null && shape.Parent != null)
                {
                    if (shape.Parent is Slide)
                    {
                        return shape.Parent as Slide;
                    }
                    else
                    {
                        return FindParentSlide(shape.Parent as Shape);
                    }
                }
            }
            catch { }
            return null;
        }

        private Presentation FindParentPres(Slide slide)
        {
            try
            {
                if (slide != null && slide.Parent != null)
                {
                    if (slide.Parent is Presentation)
                    {
                        return slide.Parent as Presentation;
                    }
                    else
                    {
                        return FindParentPres(slide.Parent as Slide);
                    }
                }
            }
            catch { }
            return null;
        }

        private void DoSlideSelectionChanged(SlideRange SldRange)
        {
            if (ChangingSelection == true)
                return;

            ChangingSelection = true;
            try
            {
                Presentation activePresentation = Application.ActivePresentation;
                Shape lastSelectedShape = null;
                if (selectedShapeTable.ContainsKey(activePresentation))
                {
                    lastSelectedShape = selectedShapeTable[activePresentation];
                }
                else
                {
                    selectedShapeTable[activePresentation] = null;
                }
                if (lastSelectedShape != null)
                {
                    // no shape selected.
                    selectedShapeTable[activePresentation] = null;
                }

                if (SldRange.Count == 1)
                {
                    gotoIndex = SldRange.SlideIndex;

                    // process problem while no shape selected.
                    processSelectedShape(null, lastSelectedShape, Application.ActiveWindow.Selection);
                }
                else
                {
                    if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                    {
                        try
                        {
                            Slide visibleSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                            if (visibleSlide != null)
                            {
                                gotoIndex = visibleSlide.SlideIndex;
                            }
                        }
                        catch { }
                    }

                    RainTaskPanes taskPanes = GetRainTaskPanes();
                    // turn pane off while mutpliple choice options dialog present.
                    try
                    {
                        if (taskPanes.GetPaneVisible(RainTaskPanes.PaneType.MULTIPLE_CHOICE_OPTIONS))
                        {
                            taskPanes.MultipleChoiceOptionsPane.Visible = false;
                        }
                    }
                    catch { }
                    // hide while video preview pane visible.
                    try
                    {
                        if (taskPanes.GetPaneVisible(RainTaskPanes.PaneType.VIDEO_PREVIEW))
                        {
                            CloseVideoPreview(taskPanes);
                        }
                    }
                    catch { }
                }
            }
            catch { }
            finally
            {
                ChangingSelection = false;
            }
        }

        public void EndPresentation()
        {
            if (ActivePres != null && ActivePres.PresentationID != null)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    RainMessager.WSSend(new { WhatToDo = "showfinished", LessonID = ActiveLesson.ID, PresentationID = ActivePres.PresentationID, Title = ActivePres.Title });
                    CallRet postRet = Utils.PostJSON("/api/end_presentation", new
                    {
                        UserID = ActiveUser.UserID,
                        Auth = ActiveUser.Auth,
                        ClientOS = "1.2",
                        Language = ResourcesManager.CurrentUsedCultureName,
                        PresentationID = ActivePres.PresentationID,
                        Title = ActivePres.Title,
                    }, 100000);
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                () =>
                                {
                                    if (postRet.OK == true)
                                    {
                                        try
                                        {
                                            RainRet ret = new RainRet();
                                            JsonConvert.PopulateObject(postRet.Response, ret);
                                            if (ret.OK == true)
                                            {
                                                ActivePres = null;
                                            }
                                            else
                                            {
                                                MessageBoxManager.Show(ret.Msg, Properties.Resources.String_GENERAL_ERROR,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                            }
                                        }
                                        catch
                                        {
                                            MessageBoxManager.Show(Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_GENERAL, Properties.Resources.String_GENERAL_ERROR,
                                                 MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);                                        
                                        }
                                    }
                                    else
                                    {
                                        MessageBoxManager.Show(Properties.Resources.String_SERVER_ERRORMSG_CONNECTFAILED_GENERAL, Properties.Resources.String_GENERAL_ERROR,
                                             MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                    }
                                }));
                }));
                thread.Start();
            }
        }

        public void EndLessonNow(bool quiet, int userid, string auth, int lessonid)
        {
            if (quiet == true)
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        ClearLessonData();
                                        Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                    }));
            }
            CallRet postRet = Utils.PostJSON("/api/end_lesson", new
            {
                UserID = userid,
                Auth = auth,
                ClientOS = "1.2",
                Language = ResourcesManager.CurrentUsedCultureName,
                LessonID = lessonid
            }, 100000);
            if (quiet == true)
            {
                return;
            }
            if (postRet.OK == true)
            {
                try
                {
                    RainRet ret = new RainRet();
                    JsonConvert.PopulateObject(postRet.Response, ret);
                    if (ret.OK == true)
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                            () =>
                                            {
                                                ClearLessonData();
                                                Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                            }));
                    }
                    else
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                            () =>
                                            {
                                                MessageBoxManager.Show(ret.Msg, Properties.Resources.String_GENERAL_ERROR,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                            }));
                    }
                }
                catch
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                            () =>
                                            {
                                                MessageBoxManager.Show(Properties.Resources.String_SERVER_ERRORMSG_JSONCONVERTFAILED_GENERAL, Properties.Resources.String_GENERAL_ERROR,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                            }));
                }
            }
            else
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                            () =>
                                            {
                                                MessageBoxManager.Show(Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_RETRY, Properties.Resources.String_GENERAL_ERROR,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                            }));
            }
        }

        internal void ClearLessonData()
        {
            if (ActivePres != null)
            {
                if (IsSlideShow == true)
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(
                                        () =>
                                        {
                                            try
                                            {
                                                if (ActivePres.OPres != null && ActivePres.OPres.SlideShowWindow != null)
                                                {
                                                    ActivePres.OPres.SlideShowWindow.View.Exit();
                                                }
                                                return;
                                            }
                                            catch { }
                                            ActivePres = null;
                                        }));
                }
                else
                {
                    ActivePres = null;
                }
            }
            ActiveLesson = null;
            ClearSlideShowTableData();
            ProblemTable.Clear();
        }

        private void EndLessonNowByID(bool quiet, int userid, string auth, int lessonid)
        {
            CallRet postRet = Utils.PostJSON("/api/end_lesson", new
            {
                UserID = userid,
                Auth = auth,
                ClientOS = "1.2",
                Language = ResourcesManager.CurrentUsedCultureName,
                LessonID = lessonid
            }, 100000);
        }
        public void EndLesson(bool quiet, int userid, string auth, int lessonid)
        {
            Thread thread = new Thread(new ThreadStart(() => EndLessonNow(quiet, userid, auth, lessonid)));
            thread.Start();
        }
        public void EndLessonByID(bool quiet, int userid, string auth, int lessonid)
        {
            Thread thread = new Thread(new ThreadStart(() => EndLessonNowByID(quiet, userid, auth, lessonid)));
            thread.Start();
        }

        public bool IsLogin
        {
            get
            {
                return _user.IsLogined;
            }
        }

        public void ShowLogin(bool isSwitch)
        {
            int logType = isSwitch ? 102 : 101;
            int logID = BehaviorLogManager.Log(-1, logType, DateTime.UtcNow);
            try
            {
                Application.ActiveWindow.Activate();// Bring PPT window to foreground
            }
            catch { }
            LoginDialog = new QRLoginForm();
            HasForm = true;
            LoginDialog.ShowDialog();
            HasForm = false;
            if (LoginDialog.LoginSucceeded)
            {
                try
                {
                    Utils.GetServerDateTime();
                }
                catch { }

                try
                {
                    ResourcesManager.LogCultureRequired(false);
                }
                catch { }
                try
                {
                    if (Globals.ThisAddIn.ActiveUser.User_On_Lessons != null && Globals.ThisAddIn.ActiveUser.User_On_Lessons.Count > 0)
                    {
                        if (Globals.ThisAddIn.ActiveLesson == null || Globals.ThisAddIn.ActiveLesson.ID <= 0 ||
                            Globals.ThisAddIn.ActiveLesson.ID != Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID)
                        {
                            // clear last lesson data for new lesson.
                            Globals.ThisAddIn.ClearLessonData();
                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                            // lesson exists,show the start msg.
                            string start = Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Start;
                            DateTime dt;
                            if(DateTime.TryParse(start, out dt))
                            {
                                start = string.Format(Resources.String_LOGIN_HASSTARTEDLESSON_DATETIMEFORMAT, dt, dt);
                            }
                            if (MessageBoxManager.Show(string.Format(Properties.Resources.String_LOGIN_HASSTARTEDLESSON_FORMAT, 
                                    start,
                                    Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Title),
                                Properties.Resources.String_GENERAL_PROMPT,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                Globals.ThisAddIn.ActiveLesson = new Lesson.RainLesson(Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Title,
                                        Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID,
                                        Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Classroom_ID,
                                        Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].QR_Code,
                                        Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Invite_Code,
                                        Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].QR_Code_Text);
                                Globals.ThisAddIn.ClearSlideShowTableData();
                                Globals.ThisAddIn.ProblemTable.Clear();
                                Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                try
                                {
                                    n.p.SetPadState(false);
                                }
                                catch { }
                                Globals.ThisAddIn.ActiveLesson.DM.GetDanmuList();
                            }
                            else
                            {
                                Globals.ThisAddIn.EndLessonByID(true, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID);
                            }
                        }
                    }
                    else if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                    {
                        Globals.ThisAddIn.ClearLessonData();
                        Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                    }
                }
                catch { }
                finally
                {
                    if (Globals.ThisAddIn.ActiveUser.User_On_Lessons != null)
                    {
                        Globals.ThisAddIn.ActiveUser.User_On_Lessons.Clear();
                    }
                }

                try
                {
                    if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                    {
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID != null && Globals.ThisAddIn.ActivePres.PresentationID.Value > 0)
                        {
                            int slideid = 0;
                            try
                            {
                                slideid = Globals.ThisAddIn.ActivePres.Slides[Globals.ThisAddIn.CurrentSlideIndex - 1].SlideID.Value;
                            }
                            catch { }
                            Globals.ThisAddIn.RainMessager.WSSend(new
                            {
                                WhatToDo = "hello",
                                ClientHostName = "addin",
                                UserID = Globals.ThisAddIn.ActiveUser.UserID,
                                Auth = Globals.ThisAddIn.ActiveUser.Auth,
                                ClientOS = "1.2",
                                LessonID = Globals.ThisAddIn.ActiveLesson.ID,
                                StatusCode = Globals.ThisAddIn.GetStatusCode("call"),
                                PresentationID = Globals.ThisAddIn.ActivePres.PresentationID,
                                SlideIndex = Globals.ThisAddIn.CurrentSlideIndex,
                                SlideID = slideid
                            });
                        }
                        else
                        {
                            Globals.ThisAddIn.RainMessager.WSSend(new
                            {
                                WhatToDo = "hello",
                                ClientHostName = "addin",
                                UserID = Globals.ThisAddIn.ActiveUser.UserID,
                                Auth = Globals.ThisAddIn.ActiveUser.Auth,
                                ClientOS = "1.2",
                                LessonID = Globals.ThisAddIn.ActiveLesson.ID,
                                StatusCode = Globals.ThisAddIn.GetStatusCode("call"),
                            });
                        }

                        // 进入课程始终存在rollcall数据文件：学生列表
                        SignInList.CalledList(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), 0, SignInList.CalledListPageSize);
                    }
                    else
                    {
                        Globals.ThisAddIn.RainMessager.WSSend(new
                        {
                            WhatToDo = "hello",
                            ClientHostName = "addin",
                            UserID = Globals.ThisAddIn.ActiveUser.UserID,
                            Auth = Globals.ThisAddIn.ActiveUser.Auth,
                            ClientOS = "1.2"
                        });
                    }
                    BehaviorLogManager.Log(logID, logType, null, DateTime.UtcNow, true);
                }
                catch 
                {
                    BehaviorLogManager.Log(logID, logType, null, DateTime.UtcNow, false);
                    MessageBoxManager.Show(Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_LOGIN,
                        Properties.Resources.String_GENERAL_ERROR,
                         MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                BehaviorLogManager.Log(logID, logType, null, DateTime.UtcNow, false);
            }
            LoginDialog = null;

            if (!isSwitch)
            {
                if (IsLogin == true && ActiveUser.Stable.ElderThan("2.2.1.396") == true)
                {
                    string ignoreVer = Utils.GetAppSettingsValue("VersionIgnore");
                    if (string.IsNullOrEmpty(ignoreVer) || ActiveUser.Stable.ElderThan(ignoreVer))
                    {
                        ProductUpdateForm puForm = new ProductUpdateForm(Globals.ThisAddIn.ActiveUser.Stable);
                        Globals.ThisAddIn.HasForm = true;
                        puForm.ShowDialog();
                        Globals.ThisAddIn.HasForm = false;
                    }
                }
            }
        }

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
            Globals.ThisAddIn.HasForm = true;
            userInfoDialog.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }



        public void QRCodeZoomed(int qrcode)
        {
            RainMessager.WSSend(new { WhatToDo = "qrcodezoomed", LessonID = ActiveLesson.ID, QRCode = qrcode });
        }

        public void WakeLesson()
        {
            RainMessager.WSSend(new { WhatToDo = "wakelesson", LessonID = ActiveLesson.ID });
        }

        public void SpeedTest(string msgid, string rec)
        {
            RainMessager.WSSend(new { WhatToDo = "speedtest", ClientHostName = "addin", MsgID = msgid, LessonID = ActiveLesson.ID, Rec = rec });
        }

        public void ShowPresentation(int slideIndex)
        {
            CurrentSlideIndex = slideIndex;
            int slideID = 0;
            try
            {
                slideID = ActivePres.Slides[slideIndex - 1].SlideID.Value;
            }
            catch { }
            RainMessager.WSSend(new
            {
                WhatToDo = "showpresentation",
                LessonID = ActiveLesson.ID,
                PresentationID = ActivePres.PresentationID,
                SlideIndex = slideIndex,
                SlideID = slideID,
                SlideSequences = _slideSequences,
                SlideSequenceStep = _slideSequenceStep,
                Title = ActivePres.Title,
            });
            _sliceSend = true;
            _sliceSend_Last = (_slideSequences <= 0 || _slideSequenceStep == -1 || _slideSequenceStep == _slideSequences);
        }

        public void ShowColumnChart(int problemid)
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowColumnChart(problemid);
                   }));
            }
        }

        public void HideColumnChart()
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.HideColumnChart(false, true);
                   }));
            }
        }

        public void ShowQuizResult(int quizid)
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowPieChart(quizid);
                   }));
            }
        }

        public void QuizSended(QuizNew item)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       Globals.ThisAddIn.ActiveUser.PM.QuizSended(item);
                       n.dc.QuizSended();
                   }));
        }

        public void QuizFinished(int quizid)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       Globals.ThisAddIn.ActiveUser.PM.QuizCollected(quizid);
                       n.dc.QuizCollected();
                   }));
        }

        public void HideQuizResult()
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.HidePieChart(false, true);
                   }));
            }
        }

        public void ShowRollCallReady()
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowRollCallReady(Globals.ThisAddIn.Participations.Count);
                   }));
        }

        public void ShowRollCallStart(int lessonid, int? msgid)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowRollCallStart(lessonid, msgid);
                   }));
        }

        public void ShowDanmuStill(int lessonid, int danmuid, string danmu, int msgid)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowDanmuStill(lessonid, danmuid, danmu, msgid);
                   }));
        }

        public void ShowPost(int lessonid, int postid)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowPost(lessonid, postid);
                   }));
        }
        public void PostSend(int lessonid, int postid, Boolean issend)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.dc.PostSend(lessonid, postid, issend);
                   }));
        }

        public void SubjQuesReplySend(int lessonid, int spid, Boolean issend)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.dc.SubjQuesReplySend(lessonid, spid, issend);
                   }));
        }

        public void ShowSubjQuesReply(int lessonid, int spid, int msgid)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.ShowSubjQuesReply(lessonid, spid, msgid);
                   }));
        }

        public void RollStop(int lessonid, int? msgid, int uid, long dt)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.dc.RollStop(lessonid, msgid, uid, dt);
                   }));
        }

        public void HideRollCall(bool wsSend)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.HideRollCall(wsSend, true);
                   }));
        }

        public void HidePost(bool wsSend)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.HidePost(wsSend, true);
                   }));
        }

        public void HideSubjReply(bool wsSend)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.HideSubjQuesReply(wsSend, true);
                   }));
        }

        public void HideDanmu(bool wsSend)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       n.dc.HideDanmu(wsSend, true);
                   }));
        }

        public void HideAll(bool wsSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        n.ShowWin(WindowType.RPad, -1);
                        n.Show();
                        n.dc.HideAll(false);
                    }));
                if (wsSend)
                    RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "all");
            }
        }

        public void HideNTWin()
        {
            if (n != null)
            {
                n.ResetSlideShowPointerType();
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.Hide();
                   }));
            }
        }

        public void SetProblemTime(bool isSend, DateTime? endTime, DateTime? startTime)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.dc.SetProblemTime(isSend, endTime, startTime);
                   }));
        }

        public void ShowDanmakuCurtain()
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.ShowWin(WindowType.RPad, -1);
                       n.Show();
                       if (n.SlideShowWnd != null)
                       {
                           Rain.WndUtils.SlideShowWindowActivate(n.SlideShowWnd);
                       }
                   }));
        }

        public void LaunchPresentation()
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.p.LaunchPresentation();
                   }));
        }

        public void NewDanmaku(string danmu, int id = -1)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       try
                       {
                           if (id > 0)
                           {
                               Globals.ThisAddIn.ActiveLesson.DM.AddDanmu(id, danmu);
                           }
                           if (n.dc.CanMenuActive)
                           {
                               n.ShowWin(WindowType.RPad, -1);
                               n.Show();
                               n.dc.Shoot(danmu);
                           }
                       }
                       catch { }
                   }));
        }

        public void SetDanmuMenu(bool danmuOn)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.dc.DanmuSwitch(danmuOn);
                   }));
        }

        internal void TurnOnDanmu(bool danmuOn, bool sendMessage = false)
        {
            Globals.ThisAddIn.ActiveLesson.DanmuOn = danmuOn;
            if (Globals.ThisAddIn.ActiveLesson.DanmuOn == true)
            {
                ShowDanmakuCurtain();
                if (GetNWinPage() == NTWin.DanmakuCurtain_Ctrl)
                {
                    NewDanmaku(Properties.Resources.String_ONLESSON_DANMUKU_TURNONTIP, -1);
                }
            }
            if (sendMessage == true)
            {
                if (Globals.ThisAddIn.ActiveLesson.DanmuOn == true)
                    RainMessager.WSSend(new
                    {
                        WhatToDo = "turnondanmu",
                        LessonID = ActiveLesson.ID,
                        Item = new
                        {
                            Name = "event",
                            Value = Properties.Resources.String_ONLESSON_DANMUKU_TURNONTIP,
                            DataTime = Utils.GetTimeStemp(DateTime.UtcNow)
                        }
                    });
                else
                    RainMessager.WSSend(new
                    {
                        WhatToDo = "turnoffdanmu",
                        LessonID = ActiveLesson.ID,
                        Item = new
                        {
                            Name = "event",
                            Value = Properties.Resources.String_ONLESSON_DANMUKU_TURNOFFTIP,
                            DataTime = Utils.GetTimeStemp(DateTime.UtcNow)
                        }
                    });
            }
        }

        public void ClearDanmaku()
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       n.dc.ClearDanmu();
                   }));
        }

        public void ShowQRCode(int qrcode)
        {
            if (n != null)
                n.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       if (qrcode == 99)
                       {
                           n.ShowPointerForRainPad();
                           n.Content = n.p;
                           n.ActivePageIndex = 0;
                           n.NeedToActiveSlideShowWnd = false;
                           n.p.SetPadState(true);
                           n.p.ResumeButton(true);
                           n.p.Visibility = System.Windows.Visibility.Visible;

                           n.Show();
                           n.Activate();
                           n.p.SelectDefaultButton();
                           QRCodeZoomed(99);
                       }
                       else
                       {
                           if (n.ActivePageIndex == NTWin.RainPad_Ctrl)
                               n.p.ZoomQRCode(qrcode);
                       }
                   }));
        }

        public void ShowQRCode(string qrcode, string loginID, int expireSeconds)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() => LoginDialog.ShowQRCode(qrcode, loginID, expireSeconds)));
            }
        }

        public int GetStatusCode(string type)
        {
            if (n != null)
            {
                return n.GetStatusCode(type);
            }
            return -1;
        }

        public void ActiveSlideShowWnd()
        {
            if (n != null)
            {
                if (n.NeedToActiveSlideShowWnd == true)
                {
                    n.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            try
                            {
                                n.ActiveSlideShowWnd();
                            }
                            catch { }
                        }));
                }
            }
        }

        public void LoginSuccess(string jcmd, string loginID)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() => LoginDialog.LoginSuccess(jcmd, loginID)));
            }
        }

        public void LoginSendCode(string loginID)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() => LoginDialog.SendCode(loginID)));
            }
        }

        public void LoginVerifyCode(string loginID, bool error)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke(new MethodInvoker(() => LoginDialog.VerifyCode(loginID, error)));
            }
        }

        internal void ClearMouseSelect()
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes || Globals.ThisAddIn.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText)
                {
                    try
                    {
                        if (selectedShapeTable.ContainsKey(Application.ActivePresentation))
                        {
                            selectedShapeTable[Application.ActivePresentation] = null;
                        }
                    }
                    catch { }
                    Globals.ThisAddIn.Application.ActiveWindow.Selection.Unselect();
                }
            }
            catch { }
        }

        private static bool IsHelpPres(Presentation Pres, string destPath)
        {
            bool ret = false;
            if (Pres != null)
            {
                try
                {
                    string ep = Utils.GetShortPath(Pres.FullName);
                    destPath = Utils.GetShortPath(destPath);
                    ret = string.Equals(destPath.Replace('/', '\\'), ep.Replace('/', '\\'), StringComparison.OrdinalIgnoreCase);
                }
                catch { }
            }
            return ret;
        }

        public void OpenHelpPres()
        {
            string destPath = Path.Combine(Path.GetTempPath(), "V2.2.1.pptx");
            try
            {
                if (IsHelpPres(HelpPres, destPath))
                {
                    try
                    {
                        HelpPres.Windows[1].Activate();
                    }
                    catch { }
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
            string path = Rain.RegistryHelpers.GetInstallPath();
            if (!string.IsNullOrEmpty(path))
            {
                string source = Path.Combine(path, "V2.2.1.pptx");
                if (File.Exists(source) == true)
                {
                    try
                    {
                        File.Copy(source, destPath, true);
                    }
                    catch { }
                    if (File.Exists(destPath) == true)
                    {
                        Globals.ThisAddIn.HelpPres = Globals.ThisAddIn.Application.Presentations.Open(destPath,
                                                                        MsoTriState.msoFalse,
                                                                        MsoTriState.msoFalse,
                                                                        MsoTriState.msoTrue);
                        if (Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP || (int)Globals.ThisAddIn.AppVersion >= (int)ApplicationVersion.Version14)
                        {
                            try
                            {
                                Globals.Ribbons.RainRibbon.blTab.RibbonUI.ActivateTab(Config.PRODUCT_ID);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        internal void DoRainUSBDeviceChanged(bool hasDevice)
        {
            try
            {
                if (n != null)
                {
                    n.DoRainUSBDeviceChanged(hasDevice);
                }
            }
            catch { }
        }

        private void initDebug()
        {
            if (logForm == null || logForm.IsDisposed)
                logForm = new LogForm();
            logForm.Show();
        }
        public void ShowDebugWin(SlideShowWindow wnd=null)
        {
            if (debugWin == null)
            {
                debugWin = new DebugWin();
                debugWin.ShowWin(WindowType.RPad, -1);
                debugWin.SlideShowWnd = wnd;

                if (debugWin.SlideShowWnd != null)
                {
                    SlideShowWindow sswnd = debugWin.SlideShowWnd;
                    debugWin.Width = sswnd.Presentation.PageSetup.SlideWidth * sswnd.View.Zoom / 100 * 96 / 72;
                    debugWin.Height = sswnd.Presentation.PageSetup.SlideHeight * sswnd.View.Zoom / 100 * 96 / 72;
                    debugWin.Left = sswnd.Left * 96 / 72 + (sswnd.Width * 96 / 72 - debugWin.Width) / 2;
                    debugWin.Top = sswnd.Top * 96 / 72 + (sswnd.Height * 96 / 72 - debugWin.Height) / 2;
                }
                else if (wnd != null)
                {
                    debugWin.SlideShowWnd = wnd;
                    debugWin.Width = wnd.Presentation.PageSetup.SlideWidth * wnd.View.Zoom / 100 * 96 / 72;
                    debugWin.Height = wnd.Presentation.PageSetup.SlideHeight * wnd.View.Zoom / 100 * 96 / 72;
                    debugWin.Left = wnd.Left * 96 / 72 + (wnd.Width * 96 / 72 - debugWin.Width) / 2;
                    debugWin.Top = wnd.Top * 96 / 72 + (wnd.Height * 96 / 72 - debugWin.Height) / 2;
                }
                debugWin.Show();
                Rain.WndUtils.SlideShowWindowActivate(debugWin.SlideShowWnd);
            }
        }
        public void ShowDebugWin_DanmukuPreview(double left, double top, double width, double height)
        {
            if (debugWin == null)
            {
                debugWin = new DebugWin();
                debugWin.SlideShowWnd = null;
            }
            debugWin.ShowWin(WindowType.RPad, -1);
            debugWin.WindowState = WindowState.Maximized;
            debugWin.Show();
        }

        public void PreviewDanmuku(string value)
        {
            if (debugWin != null)
            {
                if (debugWin.ActivePageIndex == (int)WindowType.DanmuPreview)
                {
                    debugWin.dc.Shoot(value);
                }
            }
        }

        public void CloseDebugWindow()
        {
            if (debugWin != null)
            {
                debugWin.Close();
                debugWin = null;
            }
        }

        public void log(string logText)
        {
            if (Config.IS_DEBUG == true)
            {
                logForm.Invoke(new MethodInvoker(() =>
                {
                    if (logText != null)
                        logForm.appendLog(logText);
                    else
                        logForm.appendLog("#### null string ####");
                }));
            }
        }

        #region VSTO generated code

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Factory factory, System.IServiceProvider serviceProvider) :
            base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            taskPaneTable = new Dictionary<Presentation, RainTaskPanes>();
            CardsTable = new Dictionary<Presentation, Cards>();
            SlideShowTable = new Dictionary<Presentation, Rain.Lesson.Presentation>();
            ProblemTable = new Dictionary<Slide, RainProblem>();
            LessonSlideTable = new Dictionary<Slide, Rain.Lesson.Slide>();
            MOOCVideoButtonStripTable = new Dictionary<Presentation, MOOCVideoButtons>();
            updateInterval = 10000;
            _sliceSend = true;
            _sliceSend_Last = true;
            selectedShapeTable = new Dictionary<Presentation, Shape>();
            _problemSettingsPicturePaths = new Dictionary<string, string>();
            _videoBackgroundPicturePaths = new Dictionary<string, string>();
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _SlideShowHash = new Dictionary<Presentation, List<KeyValuePair<Slide, Lesson.SlideShowTransition>>>();
            _slideSequenceStep = -1;
            missing = System.Type.Missing;
            Globals.Factory = factory;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.PowerPoint.Application>(typeof(Microsoft.Office.Interop.PowerPoint.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (this.DataHost == null)
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }

        #endregion
    }
}
