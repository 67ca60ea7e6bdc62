/*
 * Imports questions into the active PowerPoint presentation, from a Word document or from text.
 * DoImportProblemFrom saves the user's clipboard on the add-in dispatcher, runs the import, and
 * then restores the clipboard, because the equation steps copy and paste through it. Each parsed
 * question goes to WriteProblemToSlide or WriteProblemToPreview, which build its slide after
 * afterSlide and then move afterSlide to the new slide. The PasteEquationDirect overloads copy a
 * Word equation or picture onto clipboardSlide and tag it with an id. They then replace the item
 * in Word with an RTF marker text that carries the same id. The fields afterSlide, clipboardSlide,
 * newPres and the counters are shared across these methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

using Rain.Resources;
using Rain.Common;
using Rain.PaperGenerateTool;
using Rain.PaperGenerateTool.Win32;
using Math = RainOffice.Math;
using RF = RainOffice.FBD;
using Newtonsoft.Json.Linq;

namespace Rain
{
    public partial class RainRibbon
    {
        #region Import

        private void DoImportProblemFrom(string txt, bool importFile)
        {
            List<string> msg = new List<string>();
            // Holds the clipboard content captured before the import so it can be put back at the
            // end; if the capture fails it stays null, and the clipboard is only cleared at the
            // end.
            object temp = null;
            try
            {
                // Clipboard work runs through the add-in dispatcher because Windows Forms
                // clipboard calls need an STA thread, while the import itself continues on the
                // calling thread.
                Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
                {
                    try
                    {
                        temp = System.Windows.Forms.Clipboard.GetDataObject();
                        // Clearing right after the capture gives the copy-and-paste steps that
                        // follow an empty clipboard to start from.
                        System.Windows.Forms.Clipboard.Clear();
                    }
                    catch { }
                }));

                // When importFile is true, txt goes to ReadMsWord; otherwise txt is handed to
                // TexttoProblems as text, after a scratch slide has been appended to take pasted
                // shapes.
                if (importFile)
                {
                    ReadMsWord(txt, ref msg);
                }
                else
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
                    {
                        try
                        {
                            // The scratch slide goes at the end and uses the master's first custom
                            // layout; if this throws, the error is swallowed and clipboardSlide
                            // keeps its previous value.
                            clipboardSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                            System.Windows.Forms.Clipboard.Clear();
                        }
                        catch { }
                    }));
                    TexttoProblems(txt, ref msg);
                }
            }
            catch (Exception ex)
            {
                msg.Add(ex.Message);
                // The scratch slide is removed only on this failure path, and the Completed
                // callback then reports the collected messages with false.
                if (clipboardSlide != null)
                {
                    try
                    {
                        clipboardSlide.Delete();
                    }
                    catch { }
                }
                if (ImportRF != null && ImportRF.Completed != null)
                    ImportRF.Completed(msg, false);
            }
            // Runs after both the success path and the caught-failure path: it clears newPres and
            // puts back the saved clipboard object, or empties the clipboard when nothing was
            // saved.
            Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
            {
                try
                {
                    newPres = null;
                    if (temp == null)
                            System.Windows.Forms.Clipboard.Clear();
                    else System.Windows.Forms.Clipboard.SetDataObject(temp);
                }
                catch { }
            }));
        }

        /// <summary>
        /// Builds the slide for one parsed question directly after afterSlide and then advances
        /// afterSlide, so repeated calls produce slides in question order. problemCount counts
        /// question slides, typeInfoCount counts TITLE slides, and slideCount counts every slide
        /// added. Exceptions are swallowed, so a failing question is skipped without stopping the
        /// import.
        /// </summary>
        private void WriteProblemToSlide(Rain.PaperGenerateTool.QuestionData q, StringBuilder htmlRes, ref List<String> msg)
        {
            try
            {
                Rain.Problem.RainProblem problem = null;
                Rain.Problem.InfoSlide info = null;

                switch (q.Type)
                {
                    case QUESTION_TYPE.TINGLITIANKONG:
                        // A TINGLITIANKONG question with no options gets two default options, A
                        // and B, from the yes and no resource strings, and is then built like
                        // DANXUANTI.
                        if (q.Options.Count == 0)
                        {
                            q.Options.Add(new QueOption("A", RainData.Properties.Resources.String_RAINPROBLEM_MULTIPULCHOICEADJUSTMENT_YES));
                            q.Options.Add(new QueOption("B", RainData.Properties.Resources.String_RAINPROBLEM_MULTIPULCHOICEADJUSTMENT_NO));
                        }
                        problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        problemCount++;
                        slideCount++;
                        break;
                    case QUESTION_TYPE.DANXUANTI:
                        problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        problemCount++;
                        slideCount++;
                        break;
                    case QUESTION_TYPE.DUOXUANTI:
                        problem = new Rain.Problem.MultipleChoiceMA(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        problemCount++;
                        slideCount++;
                        break;
                    // DIAGNOSE and POLLING share the Polling slide type.
                    case QUESTION_TYPE.DIAGNOSE:
                    case QUESTION_TYPE.POLLING:
                        problem = new Rain.Problem.Polling(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        problemCount++;
                        slideCount++;
                        break;
                    case QUESTION_TYPE.JIEDATI:
                        problem = new Rain.Problem.SubjectiveQuestion(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        problemCount++;
                        slideCount++;
                        break;
                    case QUESTION_TYPE.TIANKONGTI:
                        problem = new Rain.Problem.FillBlank(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        problemCount++;
                        slideCount++;
                        break;
                    case QUESTION_TYPE.NEW_PAGE:
                        // A title that is empty or only whitespace adds no slide and leaves
                        // afterSlide where it was.
                        if (!string.IsNullOrEmpty(q.Title.Trim()))
                        {
                            info = new Rain.Problem.InfoSlide(afterSlide, q, htmlRes);
                            afterSlide = info.InfomationSlide;
                            // Only NEW_PAGE info slides get the export-exception shape; TITLE
                            // slides do not.
                            Rain.Problem.PPTProblem.AddExportExceptionShape(afterSlide);
                            slideCount++;
                        }
                        break;
                    case QUESTION_TYPE.TITLE:
                        if (!string.IsNullOrEmpty(q.Title.Trim()))
                        {
                            info = new Rain.Problem.InfoSlide(afterSlide, q, htmlRes);
                            afterSlide = info.InfomationSlide;
                            // Turning off ShowPrompt here keeps TITLE slides from adding a warning
                            // to msg below.
                            q.ShowPrompt = false;
                            typeInfoCount++;
                            slideCount++;
                        }
                        break;
                    case QUESTION_TYPE.METATABLE:
                        if (!string.IsNullOrEmpty(q.Title.Trim()))
                        {
                            // METATABLE adds no slide; its title only replaces the title text of
                            // the first slide of newPres, and only when newPres is set.
                            if (newPres != null)
                            {
                                newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = q.Title;
                            }
                        }
                        break;
                }

                if (q.ShowPrompt)
                {
                    // The index is that of afterSlide, which is the slide just added, or the
                    // earlier slide when this question added none.
                    msg.Add(string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_WARNINGSLIDEINDEXFORMAT, afterSlide.SlideIndex));
                }

                if (problem != null)
                {
                    // Keys the problem by its slide, so a later entry for the same slide replaces
                    // the earlier one.
                    Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as PowerPoint.Slide] = problem;
                }
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }
        }

        /// <summary>
        /// Preview variant that builds slides only for DANXUANTI, DUOXUANTI, NEW_PAGE and TITLE,
        /// ignores every other type, keeps no counters and writes no warnings.
        /// </summary>
        private void WriteProblemToPreview(Rain.PaperGenerateTool.QuestionData q, StringBuilder htmlRes)
        {
            try
            {
                Rain.Problem.RainProblem problem = null;
                Rain.Problem.InfoSlide info = null;

                switch (q.Type)
                {
                    case QUESTION_TYPE.DANXUANTI:
                        problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        break;
                    case QUESTION_TYPE.DUOXUANTI:
                        problem = new Rain.Problem.MultipleChoiceMA(afterSlide, q, htmlRes);
                        afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                        break;
                    case QUESTION_TYPE.NEW_PAGE:
                    case QUESTION_TYPE.TITLE:
                        if (!string.IsNullOrEmpty(q.Title.Trim()))
                        {
                            info = new Rain.Problem.InfoSlide(afterSlide, q, htmlRes);
                            afterSlide = info.InfomationSlide;
                        }
                        break;
                }

                // Problems are registered in ProblemTable only when no separate newPres is being
                // built.
                if (problem != null && newPres == null)
                {
                    Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as PowerPoint.Slide] = problem;
                }
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }
        }

        /// <summary>
        /// Copies a Word equation onto clipboardSlide as a shape tagged SHAPE_ID = i. It then puts
        /// RTF text on the clipboard that wraps shapetype 'OMath' and id i in Utils.Spliter,
        /// deletes the equation and pastes that text in its place, so marker i can later be matched
        /// to the tagged shape. Any exception hands the equation to UnresolvedTips with exMsg.
        /// </summary>
        private void PasteEquationDirect(int i, Math math)
        {
            try
            {
                System.Windows.Forms.Clipboard.Clear();
                math.Range.Copy();
                // Waits half a second between the copy and the PowerPoint paste.
                System.Threading.Thread.Sleep(500);
                clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", ((int)i).ToString());
                System.Windows.Forms.Clipboard.Clear();
                System.Windows.Forms.Clipboard.SetText(Utils.Spliter + string.Format("shapetype:'OMath', id:'{0}'", i) + Utils.Spliter, System.Windows.Forms.TextDataFormat.Rtf);
                Word.Range wr = math.Range;
                // wr and wr2 both cover the equation; wr2 is deleted, and wr then receives the
                // marker paste at the same position.
                Word.Range wr2 = math.Range;
                object nothing1 = System.Type.Missing;
                object nothing2 = System.Type.Missing;
                wr2.Delete(ref nothing1, ref nothing2);
                wr.Paste();
                // Each spelling error found in the pasted range gets NoProofing set to 1.
                foreach (Microsoft.Office.Interop.Word.Range wr1 in wr.SpellingErrors)
                    wr1.NoProofing = 1;
            }
            catch
            {
                UnresolvedTips(ref exMsg, i, math);
            }
        }

        /// <summary>
        /// Returns the full text of document, or an empty string when reading throws. Both empty
        /// outcomes show an information box, with one message for a failed read and another for an
        /// empty document.
        /// </summary>
        private string GetTextFrom(Word.Document document)
        {
            string Text = "";
            bool readFailed = false;
            try
            {
                Text = document.Range().Text;
            }
            catch (Exception)
            {
                readFailed = true;
            }

            if (readFailed == true)
            {
                MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGFROMDOCFAILED,
                    RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            else if (Text == "")
            {
                MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_DOCISEMPTY,
                    RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            return Text;
        }

        /// <summary>
        /// Does the same marker swap as the equation overload, for Word inline shapes, with
        /// shapetype 'InlineShapes'. Only pictures are moved; any other inline shape type, or an
        /// exception, is reported through UnresolvedTips.
        /// </summary>
        private void PasteEquationDirect(int i, Word.InlineShape shape)
        {
            try
            {
                if (shape.Type == Word.WdInlineShapeType.wdInlineShapePicture)
                {
                    System.Windows.Forms.Clipboard.Clear();
                    shape.Range.Copy();
                    System.Threading.Thread.Sleep(500);
                    clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", ((int)i).ToString());
                    System.Windows.Forms.Clipboard.Clear();
                    System.Windows.Forms.Clipboard.SetText(Utils.Spliter + string.Format("shapetype:'InlineShapes', id:'{0}'", (int)i) + Utils.Spliter, System.Windows.Forms.TextDataFormat.Rtf);
                    // The range is taken before the shape is deleted, so the marker is pasted
                    // where the picture was.
                    Word.Range wr = shape.Range;
                    shape.Delete();
                    wr.Paste();
                    foreach (Word.Range wr1 in wr.SpellingErrors)
                        wr1.NoProofing = 1;
                }
                else UnresolvedTips(ref exMsg, i, shape);
            }
            catch
            {
                UnresolvedTips(ref exMsg, i, shape);
            }
        }
        #endregion
    }
}
