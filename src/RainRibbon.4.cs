/*
 * Imports questions into slides and handles several other ribbon buttons. ImportBtn_Click gets a
 * Word file path or pasted text through ImportForm and ImportConfirmForm, can prepare a new
 * presentation, and then shows a modal ImportResForm. That form's Shown event starts
 * ShowImportResult2 on a background thread. The thread reads the document, parses questions with
 * Text2Question and passes them to Que2ProblemSlides, reporting progress, errors and counts
 * through the static ImportRF. NewPaper runs every PowerPoint call on the add-in's Dispatcher,
 * chaining each new slide after the shared afterSlide field. The other handlers build a vertical
 * preview deck, insert a single-choice problem, open dialogs and launch a sharing link.
 */
namespace Rain
{
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Tools.Ribbon;
    using Rain.Logs;
    using Rain.PaperGenerateTool;
    using Rain.Problem;
    using RainData.Properties;
    using RainUtils;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Rain.ProblemImport;
    using Microsoft.Office.Core;

    public partial class RainRibbon : RibbonBase
    {
        /// <summary>
        /// Runs the whole import on a new thread and returns as soon as that thread starts. When
        /// importFile is true, txt is a path to a Word file; when false, txt is the question text
        /// itself. Results reach the user only through ImportRF's NotifyProgress, Completed and
        /// label setters.
        /// </summary>
        private void ShowImportResult2(string txt, bool importFile)
        {
            new Thread(() =>
            {
                List<string> exMsg = new List<string>();
                // Passing -1 to BehaviorLogManager.Log asks it for a new instance ID for the start
                // record; the later Log calls close that same instance.
                int behaviorInstanceID = -1;
                int behaviorTypeID = -1;
                // These counts stay 0 until Que2ProblemSlides fills them, so every failure path
                // before that point reports 0 matched, 0 unmatched and 0 unknown (validCount -
                // macthCount - unmatchCount).
                int validCount = 0;
                int macthCount = 0;
                int unmatchCount = 0;
                // Stays null unless a file import runs with a logged-in user and the improvement
                // setting allows it; every write to the log item below checks for null first.
                ImportLogItem importLogItem = null;
                // ShowImportResult2 starts this thread once ImportBtn_Click has shown ImportRF.
                try
                {
                    // The file branch logs behavior type 310 and the text branch logs 311.
                    if (importFile)
                    {
                        behaviorTypeID = 310;
                        behaviorInstanceID = BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, DateTime.UtcNow);
                        if (Globals.ThisAddIn.IsLogin)
                        {
                            bool lp = true;
                            // If the IMPROVEMENTPLAN setting is not a parseable boolean, logging
                            // stays enabled, so only an explicit false value turns it off.
                            if (!bool.TryParse(Rain.Properties.Settings.Default.IMPROVEMENTPLAN, out lp))
                                lp = true;
                            if (lp)
                                importLogItem = new ImportLogItem(behaviorTypeID, DateTime.UtcNow);
                        }
                        // ImportRF is copied into a local each time so that the null check and the
                        // call use the same reference, even if the static field is replaced
                        // meanwhile.
                        var h = ImportRF;
                        if (h != null && h.NotifyProgress != null)
                        {
                            h.NotifyProgress(1, Resources.String_RAINPROBLEM_IMPORT_PROGRESS_READINGCONTEXTFROMDOC);
                        }

                        var fname = "";
                        // The file name is taken only when logging, because it is used only to
                        // name the temp copies; if Path.GetFileName throws, the exception is
                        // swallowed and fname stays empty.
                        if (importLogItem != null)
                        {
                            try
                            {
                                importLogItem.LocalWord = txt;
                                fname = Path.GetFileName(txt);
                            }
                            catch { }
                        }

                        HtmlParseResult ts = null;
                        string tts = null;
                        try
                        {
                            // If ReadMsWord2Html throws, the catch below logs the failure, reports
                            // the read error and returns without parsing.
                            ts = ReadMsWord2Html(txt);
                            if (ts != null)
                            {
                                tts = ts.TextContent;

                                if (importLogItem != null)
                                {
                                    try
                                    {
                                        // The serialized parse result is saved for the log. For
                                        // fname "a.docx" the path is the temp folder plus
                                        // "a.docx.input". Without a name, GetTempFileName creates
                                        // a unique empty file, which is then overwritten. Errors
                                        // here are swallowed so that logging never stops the
                                        // import.
                                        string tinput = ts.HtmlParseResultToString();
                                        if (!string.IsNullOrEmpty(tinput))
                                        {
                                            string tpath = "";
                                            if (string.IsNullOrEmpty(fname))
                                            {
                                                tpath = Path.GetTempFileName();
                                            }
                                            else
                                            {
                                                tpath = Path.Combine(Path.GetTempPath(), fname + ".input");
                                            }
                                            File.WriteAllText(tpath, tinput);
                                            importLogItem.LocalInput = tpath;
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Closes the behavior record with success false for the instance
                            // opened above.
                            BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, null, DateTime.UtcNow, false);
                            exMsg.Add(Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGCONTEXTFROMDOCFAILED);
                            if (importLogItem != null)
                            {
                                try
                                {
                                    StringBuilder msg = new StringBuilder();
                                    foreach(string s in exMsg)
                                    {
                                        msg.AppendLine(s);
                                    }
                                    // The log message lists the user-facing lines first, then the
                                    // exception type, its message and its stack trace.
                                    msg.AppendLine(ex.GetType().FullName);
                                    msg.AppendLine(ex.Message);
                                    msg.AppendLine(ex.StackTrace);
                                    importLogItem.SetEnd(DateTime.UtcNow);
                                    importLogItem.Message = msg.ToString();
                                    importLogItem.Success = false;
                                }
                                catch { }
                            }
                            h = ImportRF;
                            if (h != null && h.Completed != null)
                            {
                                h.Completed(exMsg, false);
                                // SetResTitleLabel takes two arguments: the matched and
                                // not-matched counts joined with separators, and the unknown count
                                // on its own.
                                h.SetResTitleLabel(string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, macthCount) +
                                    Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER +
                                    string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, unmatchCount) +
                                    Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER,
                                    string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, validCount - macthCount - unmatchCount)
                                    );
                            }

                            // Returning here skips both the success report and the success
                            // behavior log at the end of the thread.
                            return;
                        }

                        // A document that reads without error but yields null or empty text is
                        // handled by the else branch below as the same read failure.
                        if (!string.IsNullOrEmpty(tts))
                        {
                            h = ImportRF;
                            if (h != null && h.NotifyProgress != null)
                            {
                                h.NotifyProgress(1, Resources.String_RAINPROBLEM_IMPORT_PROGRESS_ANALYZING);
                            }
                            // The file branch passes the HTML parse result ts to Que2ProblemSlides
                            // along with the questions; the text branch passes null.
                            List<Question> questions = Text2Question(tts);

                            if (importLogItem != null)
                            {
                                try
                                {
                                    // The parsed questions are written to a temp ".output" file
                                    // using the same naming rule as the ".input" copy, and errors
                                    // are swallowed the same way.
                                    string toutput = PaperGenerateHandler.PaperToString(questions);
                                    if (!string.IsNullOrEmpty(toutput))
                                    {
                                        string tpath = "";
                                        if (string.IsNullOrEmpty(fname))
                                        {
                                            tpath = Path.GetTempFileName();
                                        }
                                        else
                                        {
                                            tpath = Path.Combine(Path.GetTempPath(), fname + ".output");
                                        }
                                        File.WriteAllText(tpath, toutput);
                                        importLogItem.LocalOutput = tpath;
                                    }
                                }
                                catch { }
                            }

                            // exMsg is replaced by the list that Que2ProblemSlides returns, and
                            // the three counts come back through out parameters.
                            exMsg = Que2ProblemSlides(out validCount, out macthCount, out unmatchCount, questions, ts);
                        }
                        else
                        {
                            // Follows the same failure steps as the catch above, except the log
                            // message has no exception details.
                            BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, null, DateTime.UtcNow, false);
                            exMsg.Add(Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGCONTEXTFROMDOCFAILED);
                            if (importLogItem != null)
                            {
                                try
                                {
                                    StringBuilder msg = new StringBuilder();
                                    foreach (string s in exMsg)
                                    {
                                        msg.AppendLine(s);
                                    }
                                    importLogItem.SetEnd(DateTime.UtcNow);
                                    importLogItem.Message = msg.ToString();
                                    importLogItem.Success = false;
                                }
                                catch { }
                            }
                            h = ImportRF;
                            if (h != null && h.Completed != null)
                            {
                                h.Completed(exMsg, false);
                                h.SetResTitleLabel(string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, macthCount) +
                                    Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER +
                                    string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, unmatchCount) +
                                    Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER,
                                    string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, validCount - macthCount - unmatchCount)
                                    );
                            }
                            return;
                        }
                    }

                    else
                    {
                        behaviorTypeID = 311;
                        behaviorInstanceID = BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, DateTime.UtcNow);
                        // The text branch creates no log item, writes no temp files and sends no
                        // progress message before parsing.
                        var questions = Text2Question(txt);
                        exMsg = Que2ProblemSlides(out validCount, out macthCount, out unmatchCount, questions, null);
                    }
                }

                catch (Exception ex)
                {
                    // Catches anything thrown in the text branch and anything thrown by
                    // Text2Question or Que2ProblemSlides in either branch; the exception's own
                    // message is added to the list shown to the user.
                    BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, null, DateTime.UtcNow, false);
                    exMsg.Add(ex.Message);
                    if (importLogItem != null)
                    {
                        try
                        {
                            StringBuilder msg = new StringBuilder();
                            foreach (string s in exMsg)
                            {
                                msg.AppendLine(s);
                            }
                            msg.AppendLine(ex.GetType().FullName);
                            msg.AppendLine(ex.Message);
                            msg.AppendLine(ex.StackTrace);
                            importLogItem.SetEnd(DateTime.UtcNow);
                            importLogItem.Message = msg.ToString();
                            importLogItem.Success = false;
                        }
                        catch { }
                    }
                    var h = ImportRF;
                    if (h != null && h.Completed != null)
                    {
                        h.Completed(exMsg, false);
                        h.SetResTitleLabel(string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, macthCount) +
                            Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER +
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, unmatchCount) +
                            Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER,
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, validCount - macthCount - unmatchCount)
                            );
                    }
                    return;
                }
                // On the success path, Completed is called with true even when exMsg holds
                // warnings.
                var h1 = ImportRF;
                if (h1 != null && h1.Completed != null)
                {
                    h1.Completed(exMsg, true);

                    // With no messages, the counts go to SetTotalCountLabel as one string. With
                    // warnings, they go to SetResTitleLabel split into two arguments, as on the
                    // failure paths. Example: validCount 10, macthCount 7 and unmatchCount 2 give
                    // 1 unknown.
                    if (exMsg == null || exMsg.Count == 0)
                    {
                        h1.SetTotalCountLabel(
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, macthCount) +
                            Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER +
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, unmatchCount) +
                            Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER +
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, validCount - macthCount - unmatchCount)
                            );
                    }
                    else
                    {
                        h1.SetResTitleLabel(
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, macthCount) +
                            Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER +
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, unmatchCount) +
                            Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER,
                            string.Format(Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, validCount - macthCount - unmatchCount)
                            );
                    }

                }
                // Records success even when exMsg holds warnings; only an exception or an
                // unreadable document records false.
                BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, null, DateTime.UtcNow, true);
                if (importLogItem != null)
                {
                    try
                    {
                        importLogItem.SetEnd(DateTime.UtcNow);
                        // The import log is marked Success in both cases; its message is either
                        // the warnings, one per line, or "Succeeded".
                        if (exMsg != null && exMsg.Count > 0)
                        {
                            StringBuilder msg = new StringBuilder();
                            foreach (string s in exMsg)
                            {
                                msg.AppendLine(s);
                            }
                            importLogItem.Message = msg.ToString();
                        }
                        else
                        {
                            importLogItem.Message = "Succeeded";
                        }  
                        importLogItem.Success = true;
                    }
                    catch { }
                }
            }
            ).Start();
        }

        /// <summary>
        /// Inserts one slide per question, in order, after the current slide. It appends
        /// per-question failures to msg and then signals completion on ImportRF. PowerPoint and
        /// clipboard calls run synchronously on the Dispatcher, while progress is reported from the
        /// calling thread between questions.
        /// </summary>
        private void NewPaper(List<Question> ques, ref List<string> msg)
        {
            // i tracks the slide index of afterSlide and goes up by one with each inserted slide.
            var i = 1;
            var exMsg = new List<string>();
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // Uses the slide shown in the active window. If that cannot be read, the catch
                    // falls back to the second-to-last slide, or to slide 1 when the deck has at
                    // most one slide. Example: 5 slides give i = 4, so afterSlide is slide 4.
                    afterSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    i = afterSlide.SlideIndex;
                    // The clipboard is cleared on both paths before any slide is built.
                    System.Windows.Forms.Clipboard.Clear();//清除剪贴板
                }
                catch
                {
                    i = Globals.ThisAddIn.Application.ActivePresentation.Slides.Count - 1;
                    if (i > 0)
                    {
                        afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[i] as Slide;
                    }
                    else
                    {
                        afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[1] as Slide;
                    }
                    System.Windows.Forms.Clipboard.Clear();//清除剪贴板
                }
            }));

            // Only single- and multiple-choice questions get a number; info slides take none.
            // Example: Single, Info1, Multiple are titled "1. …", left as they are, and "2. …".
            int qIndex = 1;
            for (var index = 1; index <= ques.Count; index++)
            {
                var h = ImportRF;
                if (h != null && h.NotifyProgress != null)
                {
                    // Example: question 3 of 8 gives (int)(0.375 * 100) = 37, and the last
                    // question always gives 100.
                    var prog = (int)((float)index / ques.Count * 100);
                    h.NotifyProgress(prog, Resources.String_RAINPROBLEM_IMPORT_PROGRESS_CREATINGSLIDES);
                }
                // q is a local taken on each pass, so the Invoke lambda uses the question for this
                // pass.
                var q = ques[index - 1];
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        RainProblem problem = null;
                        InfoSlide problemInfo = null;
                        switch (q.Type)
                        {                                           
                            case QUESTION_TYPE.Type_Single:
                                // The number prefix is written into the Question object itself.
                                q.Title = qIndex + ". " + q.Title;
                                qIndex++;
                                problem = new MultipleChoiceSA(afterSlide, q, clipboardSlide);
                                // Moving afterSlide to the new slide makes the next question go
                                // after it, which keeps the slides in question order.
                                afterSlide = problem.ProblemSlide as Slide;
                                i++;
                                break;
                            case QUESTION_TYPE.Type_Multiple:
                                q.Title = qIndex + ". " + q.Title;
                                qIndex++;
                                problem = new MultipleChoiceMA(afterSlide, q, clipboardSlide);
                                afterSlide = problem.ProblemSlide as Slide;
                                i++;
                                break;
                            case QUESTION_TYPE.Type_Info1:
                            case QUESTION_TYPE.Type_Info2:
                                // An info question whose title is empty or whitespace produces no
                                // slide.
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    problemInfo = new InfoSlide(afterSlide, q, clipboardSlide);
                                    afterSlide = problemInfo.InfomationSlide;
                                    i++;
                                }
                                break;
                        }
                        // A problem is registered in ProblemTable only when no new presentation
                        // was prepared, that is, when newPres is null.
                        if (problem != null&&newPres==null)
                        {
                            Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as Slide] = problem;
                        }
                    }
                    catch (Exception ex)
                    {
                        var x = ex.Message;
                        // If a choice question fails inside its constructor, qIndex has already
                        // moved on, so qIndex - 1 is that question's own number; for a failed info
                        // slide it is the number of the last choice question before it.
                        int problemIndex = qIndex - 1;
                        exMsg.Add(string.Format(Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNIMPORTEDPROBLEMFORMAT, problemIndex));
                    }

                }));
            }
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // clipboardSlide is deleted once, after all questions are done; a failure to
                    // delete it is ignored.
                    clipboardSlide.Delete();
                }
                catch { }
            }));
            // The warnings are added to the caller's list, which is then passed to Completed with
            // success true.
            msg.AddRange(exMsg);
            var h1 = ImportRF;
            if (h1 != null && h1.Completed != null)
            {
                h1.Completed(msg, true);
            }
        }
        /// <summary>
        /// Packs five fixed image files into one stream file at toFileName with StreamFileUtils,
        /// using key, then reads that file back with GetStream; the value read back is not kept.
        /// </summary>
        private void Test01_OnClick(object sender, RibbonControlEventArgs e)
        {
            string[] fileNames = 
                { 
                    @"D:\code2016\20170815\rain_classroom_nt\install\CustomLogo\SOLVINO\ykt_white0.png", 
                    @"D:\code2016\20170815\rain_classroom_nt\install\CustomLogo\SOLVINO\normal.png",
                    @"D:\code2016\20170815\rain_classroom_nt\install\CustomLogo\SOLVINO\title.png",
                    @"D:\code2016\20170815\rain_classroom_nt\install\CustomLogo\SOLVINO\stamp.png",
                    @"D:\code2016\20170815\rain_classroom_nt\install\CustomLogo\SOLVINO\start_lesson_back0.png"

                };
            string toFileName = @"D:\code2016\20170815\rain_classroom_nt\install\CustomLogo\SOLVINO\custom";
            string key = "YOUR_STREAM_FILE_KEY";
            StreamFileUtils.FileToStream(key, fileNames, toFileName);
            StreamFileUtils.GetStream(toFileName);
        }

        /// <summary>
        /// Runs TagSpliter over a sample string with one sub tag and one sup tag and then reads
        /// TextList; the result is not used further.
        /// </summary>
        private void  TagSpliterTest()
        {
            var ts = new TagSpliter();
           string tttt = "presub<sub>2</sub>aftersub&" +
                "presup<sup>3</sup>aftersup";
            ts.Split(tttt);
            var fff = ts.TextList;
        }
        /// <summary>
        /// Switches the window to normal view and activates pane 2. When that pane shows slides, it
        /// creates a MultipleChoiceSA placed relative to the current slide, selects it, registers
        /// it and opens its options. Every exception is swallowed, so a failure shows no message.
        /// </summary>
        private void NewMultiSingle_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide nslide = null;
                    try
                    {
                        // If no slide can be read, nslide stays null and MultipleChoiceSA receives
                        // null.
                        nslide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    {

                    }
                    MultipleChoiceSA mm = new MultipleChoiceSA(nslide, 1, 0);
                    (mm.ProblemSlide as Slide).Select();
                    Globals.ThisAddIn.ProblemTable[mm.ProblemSlide as Slide] = mm;
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(mm);
                }
            }
            catch
            {
            }
        }

        private void Reconnectbutton_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.RainMessager.ReconnectRemote();
        }

        /// <summary>
        /// Creates a new visible presentation with vertical 16:10 on-screen slides, formats its
        /// second custom layout, and adds a first slide with set font sizes. Only the layout
        /// formatting and the version-specific width change are guarded by try blocks.
        /// </summary>
        private void newPreview_Click(object sender, RibbonControlEventArgs e)
        {
            int behaviorTypeID = 402;
            int behaviorInstanceID = BehaviorLogManager.Log(-1, behaviorTypeID, DateTime.UtcNow);
            var vslide = Globals.ThisAddIn.Application.Presentations.Add(MsoTriState.msoTrue);
            vslide.PageSetup.SlideOrientation = MsoOrientation.msoOrientationVertical;
            vslide.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeOnScreen16x10;
            try
            {
                // When the app version's numeric value is below 14 and the app is not WPP, the
                // width is forced to 5/8 of the height. Example: a height of 720 gives a width of
                // 450.
                if ((int)Globals.ThisAddIn.AppVersion < 14 && Globals.ThisAddIn.AppVersion != Rain.ThisAddIn.ApplicationVersion.WPP)
                {
                    var tt = vslide.PageSetup.SlideHeight * 5 / 8;
                    if (vslide.PageSetup.SlideWidth != tt)
                    {
                        vslide.PageSetup.SlideWidth = tt;
                    }
                }
            }
            catch
            {
            }
            try
            {
                // In layout 2 the title is centered at height/18 and the other placeholders are
                // top-anchored and justified at height/24. Example: a height of 720 gives 40 and
                // 30.
                if (vslide.SlideMaster.CustomLayouts.Count >= 2)
                {
                    var cl = vslide.SlideMaster.CustomLayouts[2];
                    Shape t = null;
                    try
                    {
                        if (cl.Shapes.HasTitle == MsoTriState.msoTrue)
                        {
                            t = cl.Shapes.Title;
                            SetTextFormat(t, MsoHorizontalAnchor.msoAnchorCenter, MsoVerticalAnchor.msoAnchorMiddle,
                                PpParagraphAlignment.ppAlignCenter, MsoTextOrientation.msoTextOrientationHorizontal,
                                vslide.PageSetup.SlideHeight / 18);
                        }
                    }
                    catch { }
                    // s != t skips the title that was already formatted; when the layout has no
                    // title, t is null and every placeholder is formatted.
                    foreach (Shape s in cl.Shapes)
                    {
                        try
                        {
                            if (s != t && s.Type == MsoShapeType.msoPlaceholder)
                            {
                                SetTextFormat(s, MsoHorizontalAnchor.msoAnchorNone, MsoVerticalAnchor.msoAnchorTop,
                                    PpParagraphAlignment.ppAlignJustify, MsoTextOrientation.msoTextOrientationHorizontal,
                                    vslide.PageSetup.SlideHeight / 24);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            // The new slide goes at position 1 using layout 1. Every text shape is set to size 24,
            // and the title is then raised to 40 because it is set after the loop.
            var nslide = vslide.Slides.AddSlide(1, vslide.SlideMaster.CustomLayouts[1]);
            for (int i = 1; i <= nslide.Shapes.Count; i++)
            {
                if (nslide.Shapes[i].HasTextFrame == MsoTriState.msoTrue)
                {
                    nslide.Shapes[i].TextFrame.TextRange.Font.Size = 24;
                }
            }
            if (nslide.Shapes.HasTitle == MsoTriState.msoTrue)
            {
                nslide.Shapes.Title.TextFrame.TextRange.Font.Size = 40;
            }

            // The success record is written only if nothing above threw outside its try blocks.
            BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, null, DateTime.UtcNow, true);
        }

        /// <summary>
        /// Brings a shape's text frame to the given anchors, alignment, orientation and font size.
        /// It also sets paragraph spacing to 0 before and after and to single line spacing. Each
        /// property is compared first and written only when it differs, so properties already at
        /// the target are left untouched.
        /// </summary>
        private static void SetTextFormat(Shape shape, MsoHorizontalAnchor hAnchor, MsoVerticalAnchor vAnchor, PpParagraphAlignment pAlignment, MsoTextOrientation orientation, float fontSize)
        {
            if (shape.TextFrame.HorizontalAnchor != hAnchor)
            {
                shape.TextFrame.HorizontalAnchor = hAnchor;
            }
            if (shape.TextFrame.TextRange.ParagraphFormat.Alignment != pAlignment)
            {
                shape.TextFrame.TextRange.ParagraphFormat.Alignment = pAlignment;
            }

            if (shape.TextFrame.VerticalAnchor != vAnchor)
            {
                shape.TextFrame.VerticalAnchor = vAnchor;
            }
            if (shape.TextFrame.TextRange.Font.Size != fontSize)
            {
                shape.TextFrame.TextRange.Font.Size = fontSize;
            }
            if (shape.TextFrame.Orientation != orientation)
            {
                shape.TextFrame.Orientation = orientation;
            }
            if (shape.TextFrame.TextRange.ParagraphFormat.SpaceAfter != 0)
            {
                shape.TextFrame.TextRange.ParagraphFormat.SpaceAfter = 0;
            }
            if (shape.TextFrame.TextRange.ParagraphFormat.SpaceBefore != 0)
            {
                shape.TextFrame.TextRange.ParagraphFormat.SpaceBefore = 0;
            }
            if (shape.TextFrame.TextRange.ParagraphFormat.SpaceWithin != 1)
            {
                shape.TextFrame.TextRange.ParagraphFormat.SpaceWithin = 1;
            }
        }


        private void shareButton_Click(object sender, RibbonControlEventArgs e)
        {
            // loginRequired runs the callback passed to it; the pres argument is not used inside.
            loginRequired(RainData.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_MASSMESSAGE,
                false,
               (pres) =>
               {
                   int behaviorTypeID = 407;
                   int behaviorInstanceID = BehaviorLogManager.Log(-1, behaviorTypeID, DateTime.UtcNow);
                   // The token is the user's Auth value followed by the server timestamp. It is
                   // encrypted with a key made from a fixed prefix and the UserID.
                   string tt = global::Rain.Globals.ThisAddIn.ActiveUser.Auth + Utils.GetServerTimeStamp();
                   Exception exception = null;
                   string sMsg = Utils.GetEncryptString(tt, "ID_KEY_PREFIX_PLACEHOLDER" + Globals.ThisAddIn.ActiveUser.UserID.ToString(), out exception);
                   // If encryption fails, the error is shown and the handler returns before the
                   // behavior record is closed.
                   if (exception != null)
                   {
                       MessageBoxManager.Show_InvokeRequired
                            (exception.Message,
                            RainData.Properties.Resources.String_GENERAL_ERROR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1
                            );
                       return;
                   }
                   // The link fills ADD_LINK with the user ID, the escaped token, the literal
                   // "1.3" and the current culture name. In the token, escaped spaces ("%20") are
                   // turned into "+".
                   global::RainUtils.Utils.LaunchBrowser(string.Format(Conf.Config.ADD_LINK
                                        , global::Rain.Globals.ThisAddIn.ActiveUser.UserID.ToString()
                                        , Uri.EscapeDataString(sMsg).Replace("%20", "+")
                                        , "1.3"
                                        , ResourcesManager.CurrentUsedCultureName
                                        ));
                   BehaviorLogManager.Log(behaviorInstanceID, behaviorTypeID, null, DateTime.UtcNow, true);
               });
        }

        private void SettingBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // HasForm is true exactly while the settings dialog is modal.
            SettingForm sform = new SettingForm();
            global::Rain.Globals.ThisAddIn.HasForm = true;
            sform.ShowDialog();
            global::Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void AboutBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // HasForm is set the same way around the About dialog.
            global::Rain.AboutUs aboutUs = new AboutUs();
            global::Rain.Globals.ThisAddIn.HasForm = true;
            aboutUs.ShowDialog();
            global::Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void showPresentation_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowPresentation();
        }

        /// <summary>
        /// Static, so one instance is shared by every RainRibbon. Each import replaces it, and the
        /// import thread reads it whenever it reports.
        /// </summary>
        static ImportResForm ImportRF = null;
        /// <summary>
        /// Outside WPP, ImportForm picks a file first, and cancelling it ends the import. With no
        /// path, the confirm form opens on the text-input tab, and under WPP that tab is locked;
        /// otherwise it opens on the file tab with the path filled in.
        /// </summary>
        private void ImportBtn_Click(object sender, RibbonControlEventArgs e)
        {
            string path = null;
            if (Globals.ThisAddIn.AppVersion != Rain.ThisAddIn.ApplicationVersion.WPP)
            {
                ImportForm fr = new ImportForm();
                Globals.ThisAddIn.HasForm = true;
                var d = fr.ShowDialog();
                Globals.ThisAddIn.HasForm = false;
                if (d != DialogResult.OK)
                {
                    return;
                }
                path = fr.FileName;
            }

            var cfr = new ImportConfirmForm();
            if (string.IsNullOrEmpty(path))
            {
                cfr.SetInputTab();
                if (Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP)
                {
                    cfr.LockTab();
                }
            }
            else
            {
                cfr.SetFileTab(path);
            }
            Globals.ThisAddIn.HasForm = true;
            var dd = cfr.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
            if (dd != DialogResult.OK)
            {
                return;
            }
            // With NewPPTCheck, a new deck from PreparePaper becomes the target and afterSlide
            // starts at its slide 1. Setting newPres here is what makes NewPaper skip
            // ProblemTable. The first slide's title becomes the file name without extension, so
            // "C:\x\quiz.docx" gives "quiz".
            if (cfr.NewPPTCheck)
            {
                newPres = Rain.Paper.PaperInfo.PreparePaper();
                afterSlide = newPres.Slides[1];
                if (!string.IsNullOrEmpty(path))
                {
                    try
                    {
                        path = System.IO.Path.GetFileNameWithoutExtension(path);
                    }
                    catch { }
                    newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = path;
                }
                newPres.Slides[1].Select();
            }
            // The import thread starts once the modal result form is shown, so its progress and
            // completion reach that form.
            ImportRF = new ImportResForm();
            // cfr.Data and cfr.ImportFile are read when the form is shown, after the confirm
            // dialog has closed with OK.
            ImportRF.Shown += delegate { ShowImportResult2(cfr.Data, cfr.ImportFile); };
            Globals.ThisAddIn.HasForm = true;
            ImportRF.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        private void FuncWizardBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.OpenHelpPres();
        }
    }
}
