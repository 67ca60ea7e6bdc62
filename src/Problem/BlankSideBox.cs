/*
 * A floating WPF strip window for a fill-in-the-blank problem in PowerPoint: it inserts numbered
 * blank markers into the selected text shape and keeps the problem's blank list in slide tags.
 * ShowWindow stores the FillBlank and ties the window to a shape, CollapseWindow hides it and
 * drops the shape, and the PowerPoint event handlers call one or the other as the user moves
 * around. Clicking to insert edits the shape text, adds a BlankInfo, rewrites the "ProblemBlank"
 * tag as JSON and asks the add-in to resize its problem panes. Localized button texts are
 * reapplied whenever ResourcesManager raises CultureChanged.
 */
using Rain.Controls.ButtonStripBox;

using System;
using System.Collections.Generic;
using System.Linq;
using Office = Microsoft.Office.Interop.PowerPoint;
using System.Windows;
using Rain.Controls;
using Rain;
using Newtonsoft.Json;
using Microsoft.Office.Interop.PowerPoint;

namespace Rain.Problem
{
    public class BlankSideBox: ButtonStripWindow
    {
        /// <summary>
        /// Problem being edited; set by ShowWindow, and every handler that uses it needs ShowWindow
        /// to have run first.
        /// </summary>
        private FillBlank Problem;

        private ImageButton addBtn;
        private ImageButton editBtn;

        /// <summary>
        /// Opens the add-in's options pane for the same FillBlank this window holds.
        /// </summary>
        void ShowTaskPane_Click(object sender, RoutedEventArgs e)
        {
            Globals.ThisAddIn.ShowMultipleChoiceOptions(Problem);
        }

        /// <summary>
        /// Inserts the next blank marker at the text selection, first rewriting any marker keyword
        /// left on the slide by an older keyword resource, then records the new blank and saves the
        /// whole list. Any exception is logged and the steps after it are skipped, so text edits
        /// already made stay in the shape.
        /// </summary>
        private void InsertBlankBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(Problem != null)
                {
                    // Assumes a text shape is selected; the first shape of the selection is the
                    // one whose text is edited.
                    Office.Shape shape = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange[1];
                    // Start offset of the selection within the shape text, logged so marker
                    // placement can be traced.
                    int blankSelection = Globals.ThisAddIn.Application.ActiveWindow.Selection.TextRange.Start;
                    Globals.ThisAddIn.log("blank start = " + blankSelection);
                    //blank tag key
                    int num = Problem.Blanks.Count + 1;
                    // clear a deleted text
                    if (Globals.ThisAddIn.Application.ActiveWindow.Selection.TextRange.Text != shape.TextFrame.TextRange.Text
                        || Globals.ThisAddIn.Application.ActiveWindow.Selection.TextRange.Text == Problem.DefaultBodyText)
                    {
                        // Selected text is dropped before the marker goes in, unless the selection
                        // is the shape's whole text and that text differs from the default body
                        // text.
                        Globals.ThisAddIn.Application.ActiveWindow.Selection.TextRange.Text = "";
                    }
                    // The slide tag records which keyword the slide's markers were written with;
                    // with no tag yet, the current resource keyword is taken and saved.
                    string oldKeyWord = PPTTagUtils.GetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlankKeyWord");
                    if (string.IsNullOrEmpty(oldKeyWord))
                    {
                        oldKeyWord = RainData.Properties.Resources.String_RAINPROBLEM_BLANK;
                        PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlankKeyWord", RainData.Properties.Resources.String_RAINPROBLEM_BLANK);
                    }
                    else if (oldKeyWord != RainData.Properties.Resources.String_RAINPROBLEM_BLANK)
                    {
                        // A stored keyword that differs from the current resource means existing
                        // markers use old wording, so every occurrence is replaced before the new
                        // marker is added, keeping all markers on the slide consistent.
                        Office.TextRange textRange = shape.TextFrame.TextRange;
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                        {
                            // The WPP branch keeps replacing until the shape text no longer
                            // contains the old keyword.
                            while (shape.TextFrame.TextRange.Text.Contains(oldKeyWord))
                            {
                                shape.TextFrame.TextRange.Replace(oldKeyWord, RainData.Properties.Resources.String_RAINPROBLEM_BLANK, 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);

                            }
                        }
                        else
                        {
                            // Replace returns null once no match is left; each new search starts
                            // just after the last replacement, so text already replaced is not
                            // scanned again.
                            Office.TextRange rep = textRange.Replace(oldKeyWord, RainData.Properties.Resources.String_RAINPROBLEM_BLANK, 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                            while (rep != null)
                            {
                                textRange = shape.TextFrame.TextRange.Characters(rep.Start + rep.Length, shape.TextFrame.TextRange.Length);
                                rep = textRange.Replace(oldKeyWord, RainData.Properties.Resources.String_RAINPROBLEM_BLANK, 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                            }
                        }

                        oldKeyWord = RainData.Properties.Resources.String_RAINPROBLEM_BLANK;
                        PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlankKeyWord", RainData.Properties.Resources.String_RAINPROBLEM_BLANK);
                    }

                    Globals.ThisAddIn.log("blank insert ");
                    Office.TextRange blankRange;
                    // The marker is a space, the left bracket resource, the keyword, the 1-based
                    // blank number and the right bracket resource, added after the selection.
                    blankRange = Globals.ThisAddIn.Application.ActiveWindow.Selection.TextRange.InsertAfter(" " + RainData.Properties.Resources.String_RAINPROBLEM_BLANK_LEFT + oldKeyWord + num + RainData.Properties.Resources.String_RAINPROBLEM_BLANK_RIGHT);
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    {
                        Globals.ThisAddIn.log("blank start = " + blankRange.Start);
                        blankRange.InsertAfter(" ");
                        // lfLen is keyword length plus number digits plus 3, the marker's length
                        // when both bracket resources are one character; for a two-character
                        // keyword and blank 3 it is 6, and the span re-read below is 5 characters,
                        // the marker without its leading space.
                        int lfLen = oldKeyWord.Length + num.ToString().Length + 3;
                        Globals.ThisAddIn.log("blank start = " + blankRange.Start);
                        blankRange = shape.TextFrame.TextRange.Characters(blankRange.Start - lfLen, lfLen - 1);
                        Globals.ThisAddIn.log("blank text = " +  blankRange.Text);
                        // Colors only the marker text, located again by offsets from the shape's
                        // text.
                        blankRange.Font.Color.RGB = 0xf49e63;
                    }
                    else
                    {
                        Globals.ThisAddIn.log("blank text = "  + blankRange.Text);
                        blankRange.Font.Color.RGB = 0xf49e63;
                        // The trailing space is set back to black so text typed after the marker
                        // does not take the marker's color.
                        blankRange.InsertAfter(" ").Font.Color.RGB = 0x000000;
                    }
                    BlankInfo blankInfo = new BlankInfo();
                    blankInfo.Num = num;
                    // A new blank starts with one empty answer, which the blank settings panel
                    // shows as an empty answer box.
                    blankInfo.Answers.Add("");
                    Problem.Blanks.Add(blankInfo);
                    // The problem total grows by the new blank's default score; later score edits
                    // recompute the total from all blanks.
                    Problem.Score += blankInfo.Score;
                    // BuildBlank gets a copy of the list, so changes it makes to that list do not
                    // reach Problem.Blanks.
                    List<BlankInfo> tempList = new List<BlankInfo>(Problem.Blanks);
                    Problem.BuildBlank(shape, tempList, RainData.Properties.Resources.String_RAINPROBLEM_BLANK);
                    // Same tag the blank settings panel rewrites on every edit, so both views read
                    // one JSON list.
                    PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
                    Globals.ThisAddIn.ResizeProblemPanes(Problem);
                    Problem.ResetAnswerWarning();
                }
            }
            catch( Exception ex)
            {
                Globals.ThisAddIn.log(ex.Message);
            }
        }

        #region resources
        /// <summary>
        /// Unsubscribes from the static CultureChanged event, which would otherwise keep a
        /// reference to this closed window.
        /// </summary>
        void SideBox_Closed(object sender, EventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        void SideBox_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }

        void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        /// <summary>
        /// Runs on the window's dispatcher because CultureChanged may be raised where WPF elements
        /// cannot be touched; errors are ignored so a missing resource leaves the old texts.
        /// </summary>
        private void ApplyResources()
        {
            this.Dispatcher.Invoke((Action)(() => {
                try
                {
                    GetCurrentFontSize();

                    // The buttons may not exist yet, so each is updated only when present.
                    if (addBtn != null)
                    {
                        addBtn.Text = RainData.Properties.Resources.blankinsert;
                    }
                    if (editBtn != null)
                    {
                        editBtn.Text = RainData.Properties.Resources.edititem;
                    }
                    
                }
                catch
                {

                }
            }),null);
        }

        /// <summary>
        /// Reads the font size resource and falls back to 9 when it is not a positive number:
        /// "10.5" gives 10.5, while "abc" (TryParse sets 0) and "-1" both give 9.
        /// </summary>
        private double GetCurrentFontSize()
        {
            double res = 9;
            try
            {
                if (!double.TryParse(RainData.Properties.Resources.String_MOOCVIDEOBUTTON_FONTSIZE, out res) || res <= 0)
                {
                    res = 9;
                }
            }
            catch
            {
                res = 9;
            }
            return res;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// A slide show starting hides the strip so it does not float over the show.
        /// </summary>
        void Application_SlideShowBegin(SlideShowWindow Wn)
        {
            
            try
            {
                if (this.Visibility == System.Windows.Visibility.Visible)
                {
                    this.CollapseWindow();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The strip is hidden when its document window loses activation.
        /// </summary>
        void Application_WindowDeactivate(Presentation Pres, DocumentWindow Wn)
        {
            try
            {
                if (this.Visibility == System.Windows.Visibility.Visible)
                {
                    this.CollapseWindow();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Keeps the strip only in normal view and only when the add-in manages to show the side
        /// box for this presentation and problem; TryShowProblemSideBox is not called outside
        /// normal view, because || stops at the view check.
        /// </summary>
        void Application_WindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            
            try
            {
                if (Wn.ViewType != PpViewType.ppViewNormal || !Globals.ThisAddIn.TryShowProblemSideBox(Pres, Problem))
                {
                    if (this.Visibility == System.Windows.Visibility.Visible)
                    {
                        this.CollapseWindow();
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Command bar updates reposition the strip while a shape is tracked; after CollapseWindow
        /// has cleared the shape they collapse it instead.
        /// </summary>
        void ApplicationCommandBars_OnUpdate()
        {
            try
            {
                if (_shape != null)
                {
                    Relocate();
                }
                else
                {
                    CollapseWindow();
                }
            }
            catch
            {
                
            }
        }

        void Application_AfterShapeSizeChange(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            try
            {
                // Only a resize of the very shape object being tracked, compared by reference,
                // moves the strip; any other shape's resize collapses it.
                if (_shape != null && object.ReferenceEquals(_shape, shp))
                {
                    Relocate();
                }
                else
                {
                    CollapseWindow();
                }
            }
            catch
            {
                
            }
        }

        #endregion

        #region publics
        /// <summary>
        /// 显示此窗体。
        /// </summary>
        public void ShowWindow(Microsoft.Office.Interop.PowerPoint.Shape shape, FillBlank problem)
        {
            // The problem is stored before the window is placed, so handlers fired by showing see
            // the new one.
            Problem = problem;

            if (this.Visibility != System.Windows.Visibility.Visible)
                this.Show();
            TrySetShape(shape);
            // When Relocate reports it cannot place the strip next to the shape, the window is
            // hidden again at once.
            if (!Relocate())
                this.Hide();
            
            // Activating _parentWnd when it is set hands focus back to it after this window is
            // shown.
            if (_parentWnd != null)
                _parentWnd.Activate();
        }

        public void CollapseWindow()
        {

            // Hide runs only on a loaded, visible window; the shape is cleared either way, so
            // later command bar updates go to the collapse branch.
            if (this.IsLoaded && this.Visibility == System.Windows.Visibility.Visible)
                this.Hide();
            
            if (_shape != null)
                TrySetShape(null);
        }
        #endregion
    }
}
