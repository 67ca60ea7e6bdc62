/*
 * Creates, shows and rebuilds four Office custom task panes for one presentation: a video preview,
 * a video chooser and two problem-option editors. Each pane is created lazily the first time its
 * Get method, property or Show method is reached, and is then recorded in myPanes so that hiding
 * and teardown can walk every pane that exists. Each Show method hides the other created panes
 * before showing its own. When the UI culture changes, ApplyResources removes and re-adds each
 * existing pane so its title is reloaded, carrying over visibility, dock position, width and the
 * edited content, and DestroyTaskPanes ends that subscription and removes the panes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using PPT = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Rain.Video;
using Rain.Problem;
using Rain.Properties;

namespace Rain
{
    public partial class RainTaskPanes
    {
        /// <summary>
        /// Add-in whose CustomTaskPanes collection owns every pane created here.
        /// </summary>
        private ThisAddIn app;
        /// <summary>
        /// Presentation these panes belong to; its Windows object is passed when each pane is
        /// added, and ApplyResources recreates panes only while it is the active presentation.
        /// </summary>
        private PPT.Presentation pres;
        /// <summary>
        /// Creation is keyed on a control field being null, so each control and its pane field are
        /// created together and cleared together.
        /// </summary>
        private VideoPreview videoPreview;
        private VideoChooser videoChooser;
        private MultipleChoiceOptions multipleChoiceOptions;
        private PollingOptions pollingOptions;
        private CustomTaskPane _videoPreviewPane;
        private CustomTaskPane _videoChooserPane;
        private CustomTaskPane _multipleChoiceOptionsPane;
        private CustomTaskPane _pollingOptionsPane;
        /// <summary>
        /// Panes created so far, by type. Entries are added with Dictionary.Add, which throws on a
        /// duplicate key, so every creation path is guarded by the control being null, and
        /// ApplyResources removes an entry before recreating it.
        /// </summary>
        private Dictionary<PaneType, CustomTaskPane> myPanes;

        /// <summary>
        /// Reading this property creates the preview control and its pane on first use.
        /// </summary>
        public CustomTaskPane VideoPreviewPane
        {
            get
            {
                GetVideoPreview();
                return _videoPreviewPane;
            }
        }

        /// <summary>
        /// Creating the chooser through this property also creates the preview pane, since
        /// GetVideoChooser calls GetVideoPreview.
        /// </summary>
        public CustomTaskPane VideoChooserPane
        {
            get
            {
                GetVideoChooser();
                return _videoChooserPane;
            }
        }

        /// <summary>
        /// Builds the control with no problem attached when none exists yet;
        /// GetMultipleChoiceOptions is the path that attaches one.
        /// </summary>
        public CustomTaskPane MultipleChoiceOptionsPane
        {
            get
            {
                if (multipleChoiceOptions == null)
                {
                    multipleChoiceOptions = new MultipleChoiceOptions();
                    InitPane_ProblemOptions();
                }
                return _multipleChoiceOptionsPane;
            }
        }

        /// <summary>
        /// Same lazy creation as MultipleChoiceOptionsPane, using a PollingOptions control with no
        /// problem.
        /// </summary>
        public CustomTaskPane PollingOptionsPane
        {
            get
            {
                if (pollingOptions == null)
                {
                    pollingOptions = new PollingOptions();
                    InitPane_PollingOptions();
                }
                return _pollingOptionsPane;
            }
        }

        /// <summary>
        /// Keys of myPanes and the argument of GetPaneVisible and HideAllPanesExcept.
        /// </summary>
        public enum PaneType
        {
            VIDEO_PREVIEW,
            VIDEO_CHOOSER,
            MULTIPLE_CHOICE_OPTIONS,
            POLLING_OPTIONS
        };

        /// <summary>
        /// Reports false for a pane that has not been created yet instead of creating it, unlike
        /// the pane properties.
        /// </summary>
        public bool GetPaneVisible(PaneType paneType)
        {
            bool visible = false;
            switch (paneType)
            {
                case PaneType.VIDEO_PREVIEW:
                    visible = _videoPreviewPane != null && _videoPreviewPane.Visible;
                    break;
                case PaneType.VIDEO_CHOOSER:
                    visible = _videoChooserPane != null && _videoChooserPane.Visible;
                    break;
                case PaneType.MULTIPLE_CHOICE_OPTIONS:
                    visible = _multipleChoiceOptionsPane != null && _multipleChoiceOptionsPane.Visible;
                    break;
                case PaneType.POLLING_OPTIONS:
                    visible = _pollingOptionsPane != null && _pollingOptionsPane.Visible;
                    break;
                default:
                    break;
            }
            return visible;
        }

        /// <summary>
        /// The first call creates the chooser pane at 360 pixels wide and then makes sure the
        /// preview pane exists as well; later calls return the same control.
        /// </summary>
        private VideoChooser GetVideoChooser()
        {
            if (videoChooser == null)
            {
                videoChooser = new VideoChooser();
                _videoChooserPane = app.CustomTaskPanes.Add(videoChooser, Resources.String_TASKPANES_VIDEOCHOOSER_TITLE, pres.Windows);
                myPanes.Add(PaneType.VIDEO_CHOOSER, _videoChooserPane);
                _videoChooserPane.Width = 360;
                
                // Ensures the preview control and pane exist whenever the chooser does.
                GetVideoPreview();
            }
            return videoChooser;
        }

        /// <summary>
        /// The first call creates the preview pane at 300 pixels wide and hooks its visibility
        /// event; later calls return the cached control.
        /// </summary>
        public VideoPreview GetVideoPreview()
        {
            if (videoPreview == null)
            {
                videoPreview = new VideoPreview();
                _videoPreviewPane = app.CustomTaskPanes.Add(videoPreview, Resources.String_TASKPANES_VIDEOPREVIEW_TITLE, pres.Windows);
                myPanes.Add(PaneType.VIDEO_PREVIEW, _videoPreviewPane);
                _videoPreviewPane.Width = 300;
                _videoPreviewPane.VisibleChanged += VideoPreview_VisibleChanged;
            }
            return videoPreview;
        }

        /// <summary>
        /// Runs on every visibility change, showing as well as hiding, so hiding the pane through
        /// HideAllPanes or HideAllPanesExcept stops playback.
        /// </summary>
        private void VideoPreview_VisibleChanged(Object sender, EventArgs e)
        {
            videoPreview.PausePlayer();
        }

        /// <summary>
        /// Only the first call constructs the control and its pane; after that the same control is
        /// reused and just switched to the given problem, so one options pane serves every
        /// multiple-choice problem.
        /// </summary>
        public MultipleChoiceOptions GetMultipleChoiceOptions(RainProblem problem)
        {
            if (multipleChoiceOptions == null)
            {
                multipleChoiceOptions = new MultipleChoiceOptions(problem);
                InitPane_ProblemOptions();
            }
            else
            {
                multipleChoiceOptions.Problem = problem;
            }
            return multipleChoiceOptions;
        }

        /// <summary>
        /// Polling counterpart of GetMultipleChoiceOptions, with the same create-once, then
        /// reassign-Problem behaviour.
        /// </summary>
        public PollingOptions GetPollingOptions(Polling problem)
        {
            if (pollingOptions == null)
            {
                pollingOptions = new PollingOptions(problem);
                InitPane_PollingOptions();
            }
            else
            {
                pollingOptions.Problem = problem;
            }
            return pollingOptions;
        }

        /// <summary>
        /// Must run after multipleChoiceOptions is assigned, since that control is what the pane
        /// hosts; the pane starts 256 pixels wide.
        /// </summary>
        private void InitPane_ProblemOptions()
        {
            _multipleChoiceOptionsPane = app.CustomTaskPanes.Add(multipleChoiceOptions, Resources.String_TASKPANES_PROBLEMOPTIONS_TITLE, pres.Windows);
            myPanes.Add(PaneType.MULTIPLE_CHOICE_OPTIONS, _multipleChoiceOptionsPane);
            _multipleChoiceOptionsPane.Width = 256;
        }

        /// <summary>
        /// Must run after pollingOptions is assigned; the pane starts 256 pixels wide.
        /// </summary>
        private void InitPane_PollingOptions()
        {
            _pollingOptionsPane = app.CustomTaskPanes.Add(pollingOptions, Resources.String_TASKPANES_POLLINGOPTIONS_TITLE, pres.Windows);
            myPanes.Add(PaneType.POLLING_OPTIONS, _pollingOptionsPane);
            _pollingOptionsPane.Width = 256;
        }

        /// <summary>
        /// No pane exists yet, so the ApplyResources call here changes nothing; the subscription is
        /// what makes later culture changes rebuild the panes, and DestroyTaskPanes removes it.
        /// </summary>
        public RainTaskPanes(ThisAddIn app, PPT.Presentation pres)
        {
            this.app = app;
            this.pres = pres;
            myPanes = new Dictionary<PaneType, CustomTaskPane>();
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        /// <summary>
        /// Rebuilds each pane that exists so its title is read again from Resources. For each one
        /// it records visibility and, when visible, width and dock position, removes the pane from
        /// the add-in and myPanes, clears both fields, and recreates the pane only if this
        /// presentation is active. A hidden pane comes back hidden at the width its Get method
        /// sets; a pane of an inactive presentation is recreated by its next Get, property or Show
        /// call. Exceptions while reading or restoring state are swallowed and the defaults stay.
        /// </summary>
        private void ApplyResources()
        {
            if (_videoPreviewPane != null)
            {
                bool visible = false;
                // These defaults are used only when the pane was visible but reading its size or
                // dock position threw.
                int width = 256;
                Office.MsoCTPDockPosition pos = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                MOOCVideo video = null;
                string action = "INSERT";

                if (_videoPreviewPane.Visible)
                {
                    visible = true;
                    try
                    {
                        width = _videoPreviewPane.Width;
                        pos = _videoPreviewPane.DockPosition;
                        // The placeholder loading video is not carried over, so a pane rebuilt
                        // while loading starts with no video instead of the loading entry.
                        if (videoPreview.VideoInfo != null && videoPreview.VideoInfo.ID != MOOCVideo.LoadingMOOCVideo.ID)
                        {
                            video = videoPreview.VideoInfo;
                        }
                        action = videoPreview.action;
                    }
                    catch { }
                }

                app.CustomTaskPanes.Remove(_videoPreviewPane);
                myPanes.Remove(PaneType.VIDEO_PREVIEW);
                _videoPreviewPane = null;
                videoPreview = null;
                try
                {
                    // Reading the active presentation can throw; the outer catch then leaves the
                    // pane removed.
                    if (pres == Globals.ThisAddIn.Application.ActivePresentation)
                    {
                        GetVideoPreview();
                        if (visible)
                        {
                            try
                            {
                                _videoPreviewPane.Visible = true;
                                _videoPreviewPane.DockPosition = pos;
                                _videoPreviewPane.Width = width;
                                if (video != null)
                                {
                                    videoPreview.VideoInfo = video;
                                }
                                videoPreview.SetAction(action);
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
            if (_videoChooserPane != null)
            {
                bool visible = false;
                int width = 256;
                Office.MsoCTPDockPosition pos = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                if (_videoChooserPane.Visible)
                {
                    visible = true;
                    try
                    {
                        width = _videoChooserPane.Width;
                        pos = _videoChooserPane.DockPosition;
                    }
                    catch { }
                }

                app.CustomTaskPanes.Remove(_videoChooserPane);
                myPanes.Remove(PaneType.VIDEO_CHOOSER);
                _videoChooserPane = null;
                videoChooser = null;
                try
                {
                    if (pres == Globals.ThisAddIn.Application.ActivePresentation)
                    {
                        GetVideoChooser();
                        if (visible)
                        {
                            try
                            {
                                _videoChooserPane.Visible = true;
                                _videoChooserPane.DockPosition = pos;
                                _videoChooserPane.Width = width;
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
            if (_multipleChoiceOptionsPane != null)
            {
                bool visible = false;
                int width = 256;
                Office.MsoCTPDockPosition pos = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                if (_multipleChoiceOptionsPane.Visible)
                {
                    visible = true;
                    try
                    {
                        width = _multipleChoiceOptionsPane.Width;
                        pos = _multipleChoiceOptionsPane.DockPosition;
                    }
                    catch { }
                }

                // The problem must be read before the control is dropped; with a problem the
                // control is rebuilt through GetMultipleChoiceOptions, otherwise through the
                // property, which creates an empty one.
                RainProblem problem = multipleChoiceOptions.Problem;
                app.CustomTaskPanes.Remove(_multipleChoiceOptionsPane);
                myPanes.Remove(PaneType.MULTIPLE_CHOICE_OPTIONS);
                _multipleChoiceOptionsPane = null;
                multipleChoiceOptions = null;
                try
                {
                    if (pres == Globals.ThisAddIn.Application.ActivePresentation)
                    {
                        if (problem != null)
                        {
                            GetMultipleChoiceOptions(problem);
                        }
                        else
                        {
                            // The property getter has already created the pane and assigned this
                            // field, so the assignment stores the same object.
                            _multipleChoiceOptionsPane = MultipleChoiceOptionsPane;
                        }
                        if (visible)
                        {
                            try
                            {
                                _multipleChoiceOptionsPane.Visible = true;
                                _multipleChoiceOptionsPane.DockPosition = pos;
                                _multipleChoiceOptionsPane.Width = width;
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }

            if (_pollingOptionsPane != null)
            {
                bool visible = false;
                int width = 256;
                Office.MsoCTPDockPosition pos = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                if (_pollingOptionsPane.Visible)
                {
                    visible = true;
                    try
                    {
                        width = _pollingOptionsPane.Width;
                        pos = _pollingOptionsPane.DockPosition;
                    }
                    catch { }
                }

                // Same capture as the multiple-choice branch, keeping the polling problem across
                // the rebuild.
                Polling problem = pollingOptions.Problem;
                app.CustomTaskPanes.Remove(_pollingOptionsPane);
                myPanes.Remove(PaneType.POLLING_OPTIONS);
                _pollingOptionsPane = null;
                pollingOptions = null;
                try
                {
                    if (pres == Globals.ThisAddIn.Application.ActivePresentation)
                    {
                        if (problem != null)
                        {
                            GetPollingOptions(problem);
                        }
                        else
                        {
                            _pollingOptionsPane = PollingOptionsPane;
                        }
                        if (visible)
                        {
                            try
                            {
                                _pollingOptionsPane.Visible = true;
                                _pollingOptionsPane.DockPosition = pos;
                                _pollingOptionsPane.Width = width;
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Detaches from culture changes so no further rebuilds run, then removes every pane
        /// recorded in myPanes from the add-in and empties the dictionary.
        /// </summary>
        public void DestroyTaskPanes()
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
            foreach (CustomTaskPane pane in myPanes.Values)
            {
                app.CustomTaskPanes.Remove(pane);
            }
            myPanes.Clear();
        }

        /// <summary>
        /// Hides the other panes and attaches the problem; only when the pane is not yet visible
        /// does it clear the mouse selection, dock it right and size it, so an already visible pane
        /// keeps its position and width and just shows the new problem.
        /// </summary>
        public PollingOptions ShowPollingOptions(Polling problem)
        {
            HideAllPanesExcept(PaneType.POLLING_OPTIONS);

            PollingOptions options = GetPollingOptions(problem);

            if (!PollingOptionsPane.Visible)
            {
                Globals.ThisAddIn.ClearMouseSelect();
                PollingOptionsPane.DockPosition = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                // The base width is scaled by Utils.GetHeightScale_Real; for a scale of 1.5 this
                // is (int)(256 * 1.5) = 384 pixels.
                PollingOptionsPane.Width = (int)(256 * Utils.GetHeightScale_Real());
                PollingOptionsPane.Visible = true;
            }
            return options;
        }

        /// <summary>
        /// Multiple-choice counterpart of ShowPollingOptions, with the same hide, attach and
        /// first-show steps.
        /// </summary>
        public MultipleChoiceOptions ShowMultipleChoiceOptions(RainProblem problem)
        {
            HideAllPanesExcept(PaneType.MULTIPLE_CHOICE_OPTIONS);

            MultipleChoiceOptions options = GetMultipleChoiceOptions(problem);

            if (!MultipleChoiceOptionsPane.Visible)
            {
                Globals.ThisAddIn.ClearMouseSelect();
                MultipleChoiceOptionsPane.DockPosition = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                MultipleChoiceOptionsPane.Width = (int)(256 * Utils.GetHeightScale_Real());
                MultipleChoiceOptionsPane.Visible = true;
            }
            return options;
        }

        /// <summary>
        /// backLink true selects the "INSERT" action and false selects "DELETE"; clearSelection
        /// only matters when the pane is being made visible, letting a caller keep the current
        /// selection.
        /// </summary>
        public void ShowVideoPreview(bool backLink, bool clearSelection = true)
        {
            // videoPreview is created here on demand if no earlier GetVideoPreview or
            // GetVideoChooser call has created it.
            HideAllPanesExcept(PaneType.VIDEO_PREVIEW);

            GetVideoPreview().SetAction(backLink?"INSERT":"DELETE");

            if (!VideoPreviewPane.Visible)
            {
                if (clearSelection)
                {
                    Globals.ThisAddIn.ClearMouseSelect();
                }
                VideoPreviewPane.DockPosition = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                // 300 pixels at scale 1, for example (int)(300 * 1.5) = 450 at a scale of 1.5.
                VideoPreviewPane.Width = (int)(300 * Utils.GetHeightScale_Real());
                VideoPreviewPane.Visible = true;
            }
        }

        /// <summary>
        /// Docks, sizes and shows the chooser only when it is hidden, and only then calls LoadPage
        /// with stay; showing an already visible chooser reloads nothing. Unlike the other Show
        /// methods it does not clear the mouse selection.
        /// </summary>
        public void ShowVideoChooser(bool stay)
        {
            HideAllPanesExcept(PaneType.VIDEO_CHOOSER);

            if (!VideoChooserPane.Visible)
            {
                VideoChooserPane.DockPosition = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
                VideoChooserPane.Width = (int)(360 * Utils.GetHeightScale_Real());
                VideoChooserPane.Visible = true;
                videoChooser.LoadPage(stay);
            }
        }

        /// <summary>
        /// Walks only panes recorded in myPanes, so panes not yet created are untouched; hiding the
        /// preview this way also pauses its player.
        /// </summary>
        public void HideAllPanesExcept(PaneType type)
        {
            foreach (var p in myPanes)
            {
                if (p.Key != type && p.Value.Visible)
                {
                    p.Value.Visible = false;
                }
            }
        }

        /// <summary>
        /// Hides every created pane, with no exception for any type.
        /// </summary>
        public void HideAllPanes()
        {
            foreach (var p in myPanes)
            {
                if (p.Value.Visible)
                {
                    p.Value.Visible = false;
                }
            }
        }
    }
}
