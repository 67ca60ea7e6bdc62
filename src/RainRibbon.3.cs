/*
 * Imports questions into the active PowerPoint presentation from a Word file or from plain text.
 * ShowImportResult does the work on a new thread; it saves and clears the clipboard first and
 * restores it at the end. For a file, ReadMsWord copies the document into a scratch Word document.
 * It moves each equation and picture onto a scratch slide tagged with SHAPE_ID, leaves a text
 * marker where that item was, and passes the text to TexttoProblems, which parses it into
 * questions for NewPaper. Que2ProblemSlides and Html2PPT turn parsed questions into slides, each
 * one anchored on the shared afterSlide field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Problem;
using Word = Microsoft.Office.Interop.Word;
using System.Threading;
using Rain.Globals;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Clipboard = System.Windows.Forms.Clipboard;
using Rain.PaperGenerateTool;
namespace Rain
{
    public partial class RainRibbon : RibbonBase
    {
        #region 定义响应事件
        /// <summary>
        /// 转换pptslide成题目并返回上张slide
        /// </summary>
        /// <param name="slideCountOut">ppt中产生的slide数</param>
        /// <param name="problemCountOut">产生的题目数</param>
        /// <param name="typeInfoCountOut">产生的lecture个数</param>
        /// <param name="ques"></param>
        /// <param name="htmlRes">html转换结果</param>
        /// <returns>解析过程中的消息</returns>
        public List<string> Que2ProblemSlides(out int slideCountOut, out int problemCountOut, out int typeInfoCountOut, List<Question> ques, HtmlParseResult htmlRes = null)
        {
            // afterSlide is a shared field. It stays null when the presentation has no slides.
            // Otherwise it starts at the current slide, and each slide built below replaces it as
            // the anchor for the next question.
            afterSlide = null;
            List<string> msg = new List<string>();
            // The starting slide is read inside a dispatcher call, the same way every
            // slide-building step in this method runs.
            ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                if (ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
                {
                    try
                    {
                        // If reading the active view's slide throws, the catch falls back to the
                        // last slide of the presentation.
                        afterSlide = ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    {
                        afterSlide = ThisAddIn.Application.ActivePresentation.Slides[ThisAddIn.Application.ActivePresentation.Slides.Count];
                    }
                }
            }));
            var problemCount = 0;
            var slideCount = 0;
            var typeInfoCount = 0;
            // The loop is 1-based only for the progress figure, and ques[i - 1] picks the item.
            // With 4 questions, i = 1 reports 25 percent and i = 4 reports 100.
            for (int i = 1; i <= ques.Count; i++)
            {
                if (ImportRF != null && ImportRF.NotifyProgress != null)
                {
                    // The float cast keeps the division from being done on integers, which would
                    // give 0 for every step except the last.
                    var percent = (int)((float)i / ques.Count * 100);
                    ImportRF.NotifyProgress.Invoke(percent, RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_CREATINGSLIDES);
                }
                var q = ques[i - 1];
                // Each question is built in its own dispatcher call. An exception inside one is
                // caught there, so that question is skipped and the loop goes on with the next.
                ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        RainProblem p = null;
                        InfoSlide infoSlide = null;
                        switch (q.Type)
                        {
                            // A self-adjustment choice question with no parsed options gets two
                            // default options, A and B, taken from resources. It is then built
                            // like a single-answer choice. The options are added to q itself, so
                            // the caller's question list sees them too.
                            case QUESTION_TYPE.MULTIPLE_CHOICE_SELFADJUSTMENT:
                                if (q.Options.Count == 0)
                                {
                                    q.Options.Add(new QueOption("A", RainData.Properties.Resources.String_RAINPROBLEM_MULTIPULCHOICEADJUSTMENT_YES));
                                    q.Options.Add(new QueOption("B", RainData.Properties.Resources.String_RAINPROBLEM_MULTIPULCHOICEADJUSTMENT_NO));
                                }
                                p = new MultipleChoiceSA(afterSlide, q, htmlRes);
                                // The new problem slide becomes afterSlide, which is the anchor
                                // passed to the next question's constructor.
                                afterSlide = p.ProblemSlide as Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case QUESTION_TYPE.MULTIPLE_CHOICE_SA:
                                p = new MultipleChoiceSA(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case QUESTION_TYPE.MULTIPLE_CHOICE_MA:
                                p = new MultipleChoiceMA(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            // Both poll types are built with the same Polling class.
                            case QUESTION_TYPE.POLL_1:
                            case QUESTION_TYPE.POLL_2:
                                p = new Polling(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case QUESTION_TYPE.SUBJECTIVE_QUESTION:
                                p = new SubjectiveQuestion(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case QUESTION_TYPE.FILL_BLANK:
                                p = new FillBlank(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            // A type-info row with a blank title produces nothing. A non-empty one
                            // adds an InfoSlide and counts a slide but not a problem. Title must
                            // not be null, because it is trimmed before the empty check.
                            case QUESTION_TYPE.TYPE_INFO:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    infoSlide = new InfoSlide(afterSlide, q, htmlRes);
                                    afterSlide = infoSlide.InfomationSlide;
                                    // AddExportExceptionShape is applied to type-info slides only,
                                    // not to lecture slides.
                                    PPTProblem.AddExportExceptionShape(afterSlide);
                                    slideCount++;
                                }
                                break;
                            // Lecture slides are counted in typeInfoCount. They also clear
                            // ShowPrompt, so no warning is added for them after the switch.
                            case QUESTION_TYPE.LECTURE:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    infoSlide = new InfoSlide(afterSlide, q, htmlRes);
                                    afterSlide = infoSlide.InfomationSlide;
                                    q.ShowPrompt = false;
                                    typeInfoCount++;
                                    slideCount++;
                                }
                                break;
                            case QUESTION_TYPE.MAIN_TITLE:
                                // A main title adds no slide. It overwrites the title placeholder
                                // on slide 1 of newPres, and only when newPres holds a
                                // presentation.
                                if (!string.IsNullOrEmpty(q.Title.Trim()) && newPres != null)
                                {
                                    newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = q.Title;
                                }
                                break;
                            default:
                                break;
                        }
                        // The warning shows afterSlide's index. After the switch, that is the
                        // slide just built, or the earlier anchor when this question built none.
                        if (q.ShowPrompt)
                        {
                            msg.Add(String.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_WARNINGSLIDEINDEXFORMAT, afterSlide.SlideIndex));
                        }
                        if (p != null)
                        {
                            // Each problem is registered in ProblemTable, keyed by its slide.
                            ThisAddIn.ProblemTable[p.ProblemSlide as Slide] = p;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed question adds nothing to msg. The counters keep whatever
                        // increments ran before the throw.
                        var temp = ex.Message;
                    }
                }));
            }
            // The out values are set from the local counters only after every question has been
            // tried.
            slideCountOut = slideCount;
            problemCountOut = problemCount;
            typeInfoCountOut = typeInfoCount;
            return msg;
        }


        /// <summary>
        /// Parses the HTML result's text with the same generator settings that TexttoProblems uses.
        /// It builds only single-answer and multiple-answer choice slides, plus info and lecture
        /// slides, and skips every other type. Nothing is counted or reported back.
        /// </summary>
        public void Html2PPT(HtmlParseResult htmlRes)
        {
            PaperGenerateHandler handler = new PaperGenerateHandler();
            var splitedString = handler.ParseContextToStrList(htmlRes.TextContent);
            List<string> outd = new List<string>();
            var ques = handler.GeneratePaper(splitedString, ref outd, ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, SCORE_TYPE.AGGRESSION_FRONT, EXPLAIN_TYPE.EVERY_QUESTION, false);
            afterSlide = null;
            // The anchor is chosen as in Que2ProblemSlides: the current slide, or the last slide
            // if reading the view throws, or null when the presentation is empty.
            if (ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
            {
                try
                {
                    afterSlide = ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                }
                catch
                {
                    afterSlide = ThisAddIn.Application.ActivePresentation.Slides[ThisAddIn.Application.ActivePresentation.Slides.Count];
                }
            }
            for (int i = 1; i <= ques.Count; i++)
            {
                Question q = ques[i - 1];
                ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        RainProblem p = null;
                        InfoSlide infoSlide = null;
                        switch (q.Type)
                        {
                            case QUESTION_TYPE.MULTIPLE_CHOICE_SA:
                                p = new MultipleChoiceSA(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                break;
                            case QUESTION_TYPE.MULTIPLE_CHOICE_MA:
                                p = new MultipleChoiceMA(afterSlide, q, htmlRes);
                                afterSlide = p.ProblemSlide as Slide;
                                break;
                            case QUESTION_TYPE.TYPE_INFO:
                            case QUESTION_TYPE.LECTURE:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    infoSlide = new InfoSlide(afterSlide, q, htmlRes);
                                    afterSlide = infoSlide.InfomationSlide;
                                }
                                break;
                            default:
                                break;
                        }
                        // Problems are registered in ProblemTable only when newPres is null.
                        if (p != null)
                        {
                            if (newPres == null)
                            {
                                ThisAddIn.ProblemTable[p.ProblemSlide as Slide] = p;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var temp = ex.Message;
                    }
                }));
            }
        }
        /// <summary>
        /// Extracts import text from a Word file and passes it to TexttoProblems. If the text is
        /// empty, it reports failure through ImportRF.Completed and returns instead. msg is
        /// appended to and never replaced.
        /// </summary>
        public void ReadMsWord(string filePath, ref List<string> msg)//传入msword
        {
            if (ImportRF != null && ImportRF.NotifyProgress != null)
            {
                ImportRF.NotifyProgress.Invoke(1, RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_READINGFROMDOC);
            }
            List<string> exMsg = new List<string>();
            // A separate Word instance is started for this import. The finally block quits it even
            // if a step in between throws.
            var wordApp = new Word.Application();
            object miss = System.Reflection.Missing.Value;
            object path = filePath;
            object readOnly = true;
            Word.Document docs = null;
            Word.Document document = null;
            string Text = "";
            bool readFailed = false;
            try
            {
            docs = wordApp.Documents.Open(ref path, ref miss, ref readOnly, ref miss, ref miss, ref miss,
                                                        ref miss, ref miss, ref miss, ref miss, ref miss, ref miss,
                                                        ref miss, ref miss, ref miss, ref miss);
            // The whole source document is copied and pasted into a new document, so the edits
            // below touch only the copy. The source itself is opened read-only.
            docs.ActiveWindow.Selection.WholeStory();
            docs.ActiveWindow.Selection.Copy();
            document = wordApp.Documents.Add(ref miss, ref miss, ref miss, ref miss);
            // Spell checking is turned off on the scratch copy.
            document.SpellingChecked = false;
            document.ShowSpellingErrors = false;
            document.Paragraphs.Add(ref miss);
            document.Paragraphs.First.Range.Paste();
            // ConvertNumbersToText turns automatic list numbering into literal characters, so
            // question and option labels appear in Range.Text where the parser can read them.
            document.Content.ListFormat.ConvertNumbersToText(ref miss);
            Word.Range range;
            Word.Document doc = document as Word.Document;
            range = doc.Range(ref miss, ref miss);
            Word.Find find = range.Find;
            // In Word's find syntax, ^l is a manual line break and ^p a paragraph mark. Replacing
            // all of them turns every manual line break into a paragraph break.
            object FindText = @"^l";
            object ReplaceWith = @"^p";
            object ReplaceType = Word.WdReplace.wdReplaceAll;
            object replaceObj = Type.Missing;
            object replaceRange = Type.Missing;
            object matchCaseObj = Type.Missing;
            object matchAllWord = Type.Missing;
            find.Execute(ref FindText, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref ReplaceWith, ref ReplaceType, ref replaceObj, ref replaceRange, ref matchCaseObj, ref matchAllWord);
            var s0 = range.Text;
            var word = document.WordOpenXML;//具体的xml代码，可以调试的时候看一看
            // If the presentation is empty, a first slide is added and selected. clipboardSlide is
            // then appended at the end with layout 1, and its placeholder shapes are removed so
            // that only pasted equations and pictures sit on it.
            ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    //清除剪贴板上空slideshape
                    //预备第一张空白幻灯片
                    if (ThisAddIn.Application.ActivePresentation.Slides.Count == 0)
                    {
                        ThisAddIn.Application.ActivePresentation.Slides.AddSlide(1, ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                        ThisAddIn.Application.ActivePresentation.Slides[1].Select();
                    }
                    clipboardSlide = ThisAddIn.Application.ActivePresentation.Slides.AddSlide(ThisAddIn.Application.ActivePresentation.Slides.Count + 1,
                                                                                            ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                    foreach (Shape shape in clipboardSlide.Shapes)
                    {
                        shape.Delete();
                    }
                }
                catch
                {
                }
            }));//因为多线程调用的问题，避免了错误
            //read from table
            foreach (Word.Table table in range.Tables)
            {
                var tableRange = table.Range;
                // Each table is converted to plain text so its cell contents stay in the extracted
                // text.
                table.ConvertToText(ref miss, ref miss);
            }

            //read from omath
            int shapeIndex = 1;
            // shapeIndex is shared by equations and pictures. With two equations and one picture,
            // the equations get ids 1 and 2 and the picture gets 3, so each marker id matches one
            // SHAPE_ID tag on the scratch slide. The id also advances for items that fail. ToList
            // takes a snapshot first, because each pass deletes the equation from the range.
            foreach (Word.OMath math in range.OMaths.Cast<Word.OMath>().ToList())
            {
                ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        // The clipboard is cleared before the copy, and the 500 ms wait gives Word
                        // time to place the equation on the clipboard before PowerPoint pastes it.
                        System.Windows.Forms.Clipboard.Clear();
                        math.Range.Copy();
                        Thread.Sleep(500);
                        // The pasted shape is tagged with its id so it can be matched to its
                        // marker text.
                        clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", shapeIndex.ToString());//设定一个标识符，以便于表示插入行内元素在文字之中的位置
                        System.Windows.Forms.Clipboard.Clear();
                        // The marker is set as RTF so that Range.Paste inserts it as text. It
                        // names the shape type and id between two Utils.Spliter strings.
                        System.Windows.Forms.Clipboard.SetText(Utils.Spliter + String.Format("shapetype:'OMath', id:'{0}'", shapeIndex) + Utils.Spliter,
                                                System.Windows.Forms.TextDataFormat.Rtf);
                        // r is taken before the delete, so the marker is pasted at the equation's
                        // old position.
                        var r = math.Range;
                        math.Range.Delete(ref miss, ref miss);
                        r.Paste();
                        // Words in the pasted marker that Word flags as spelling errors are set to
                        // NoProofing.
                        foreach (Word.Range error in r.SpellingErrors)
                        {
                            error.NoProofing = 1;
                        }
                    }
                    catch
                    {
                        // If moving the equation fails, a numbered placeholder is put in its place
                        // and a message is added to exMsg.
                        UnresolvedTips(ref exMsg, shapeIndex, math);
                    }
                }));
                shapeIndex++;
            }

            //read from inline shape
            foreach (Word.InlineShape shape in range.InlineShapes.Cast<Word.InlineShape>().ToList())
            {
                ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        // Only picture inline shapes are moved. Every other inline shape type is
                        // replaced by a placeholder through UnresolvedTips.
                        if (shape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapePicture)
                        {
                            System.Windows.Forms.Clipboard.Clear();
                            shape.Range.Copy();
                            Thread.Sleep(500);
                            clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", shapeIndex.ToString());//设定一个标识符，以便于表示插入行内元素在文字之中的位置
                            System.Windows.Forms.Clipboard.Clear();
                            System.Windows.Forms.Clipboard.SetText(Utils.Spliter + String.Format("shapetype:'InlineShapes', id:'{0}'", shapeIndex) + Utils.Spliter,
                                                    System.Windows.Forms.TextDataFormat.Rtf);
                            // The range is kept before the shape is deleted, so the marker takes
                            // the picture's place in the text.
                            var r = shape.Range;//将该剪贴板的上被替换，保留在当前的行内占位置之上
                            shape.Delete();
                            r.Paste();
                            foreach (Word.Range error in r.SpellingErrors)
                            {
                                error.NoProofing = 1;
                            }
                        }
                        else
                        {
                            UnresolvedTips(ref exMsg, shapeIndex, shape);
                        }
                    }
                    catch
                    {
                        UnresolvedTips(ref exMsg, shapeIndex, shape);
                    }
                }));
                shapeIndex++;
            }
            ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // The final text is read inside a dispatcher call. If the read fails,
                    // readFailed is set, so the empty-text branch shows the read-failed message
                    // instead of the empty-document one.
                    Text = document.Range().Text;
                }
                catch (Exception)
                {
                    readFailed = true;
                }
            }));
            }
            finally
            {
            // Both documents are closed and Word is quit even when extraction throws. Any
            // exception then leaves this method, and ShowImportResult catches it.
            if (docs != null) docs.Close(ref miss, ref miss, ref miss);
            if (document != null) document.Close(Word.WdSaveOptions.wdDoNotSaveChanges);
            wordApp.Quit(ref miss, ref miss, ref miss);
            }
            // Placeholder and unprocessed-shape messages are added to msg before the empty check,
            // so they reach Completed in either case.
            msg.AddRange(exMsg);
            // Empty or whitespace-only text stops the import here. No slides are built, the
            // scratch slide is removed, and Completed reports the failure after the message box.
            if (string.IsNullOrWhiteSpace(Text.Trim()))
            {
                ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    if (readFailed)
                    {
                        MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGFROMDOCFAILED,
                        RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_DOCISEMPTY,
                        RainData.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1);
                    }
                    try
                    {
                        clipboardSlide.Delete();
                    }
                    catch
                    {
                    }
                }));
                // msg gets the read-failed text both when reading failed and when the document was
                // empty.
                msg.Add(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGFROMDOCFAILED);
                if (ImportRF != null && ImportRF.Completed != null)
                {
                    ImportRF.Completed.Invoke(msg, false);
                }
                return;
            }
            // Only non-empty text goes on to be parsed into problems.
            TexttoProblems(Text, ref msg);
        }
        /// <summary>
        /// Replaces an inline shape that could not be moved with a numbered placeholder string from
        /// resources, and records a message that names the placeholder. If that replacement also
        /// fails, only an unprocessed-shape warning with the number is recorded.
        /// </summary>
        private static void UnresolvedTips(ref List<string> exMsg, int i, Word.InlineShape shape)
        {
            try
            {
                System.Windows.Forms.Clipboard.Clear();
                var tips = string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PLACEHOLDERFORUSER_UNIMPORTEDITEMFORMAT, i);
                System.Windows.Forms.Clipboard.SetText(tips, System.Windows.Forms.TextDataFormat.Rtf);
                // The range is kept before Delete, so the placeholder is pasted where the shape
                // was.
                var r = shape.Range;
                shape.Delete();
                r.Paste();
                exMsg.Add(string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_PLACEHOLDERFORUSEREXISTEDFORMAT, tips));
            }
            catch
            {
                exMsg.Add(String.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNPROCESSEDSHAPEFORMAT, i));
            }
        }
        /// <summary>
        /// Works like the inline-shape overload, but for an equation, which is removed by deleting
        /// its range.
        /// </summary>
        private static void UnresolvedTips(ref List<string> exMsg, int i, Word.OMath shape)
        {
            try
            {
                System.Windows.Forms.Clipboard.Clear();
                var tips = string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PLACEHOLDERFORUSER_UNIMPORTEDITEMFORMAT, i);
                System.Windows.Forms.Clipboard.SetText(tips, System.Windows.Forms.TextDataFormat.Rtf);
                var r = shape.Range;
                object miss = Type.Missing;
                shape.Range.Delete(ref miss, ref miss);
                r.Paste();
                exMsg.Add(string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_PLACEHOLDERFORUSEREXISTEDFORMAT, tips));
            }
            catch
            {
                exMsg.Add(String.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNPROCESSEDSHAPEFORMAT, i));
            }
        }

        /// <summary>
        /// Parses the text into a list of questions with fixed generator settings. It copies the
        /// generator's messages from outd into msg in their original order, then passes the
        /// questions and msg to NewPaper.
        /// </summary>
        private void TexttoProblems(string text, ref List<string> msg)
        {
            if (ImportRF != null && ImportRF.NotifyProgress != null)
            {
                ImportRF.NotifyProgress.Invoke(1, RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_POPULATINGPROBLEMS);
            }
            PaperGenerateHandler handler = new PaperGenerateHandler();
            var splitedString = handler.ParseContextToStrList(text);
            List<string> outd = new List<string>();
            var ques = handler.GeneratePaper(splitedString, ref outd, ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, SCORE_TYPE.AGGRESSION_FRONT, EXPLAIN_TYPE.EVERY_QUESTION, false);
            //到错误列表里面去
            foreach (var s in outd)
            {
                msg.Add(s);
            }
            NewPaper(ques, ref msg);
        }
        #endregion
        #region csharp打开word文档
        /// <summary>
        /// Asks the user for a file and passes its path to ReadMsWord2Html. Cancelling the dialog
        /// does nothing.
        /// </summary>
        public void OpenMsWord()
        {
            string strFileName = null;
            OpenFileDialog opf = new OpenFileDialog();
            opf.Title = "Word File";
            opf.RestoreDirectory = true;
            if (opf.ShowDialog() == DialogResult.OK)
            {
                strFileName = opf.FileName.ToString();
                ReadMsWord2Html(strFileName);
            }
        }
        #endregion
        #region ShowImportResult
        /// <summary>
        /// txt is a file path when importFile is true, and question text otherwise. The work runs
        /// on a new thread, so this method returns before the import finishes.
        /// </summary>
        private void ShowImportResult(string txt, bool importFile)//信息处理
        {
            Thread t = new Thread(() =>
            {
                List<string> msg = new List<string>();
                object temp = null;
                try
                {
                    ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // The clipboard is saved and cleared because the import uses it to
                            // move equations, pictures and markers. The saved object is put back
                            // at the end.
                            temp = Clipboard.GetDataObject();
                            Clipboard.Clear();
                        }
                        catch
                        {
                        }
                    }));
                    if (importFile)
                    {
                        ReadMsWord(txt, ref msg);
                    }
                    else
                    {
                        ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                // Text import also gets a scratch slide appended at the end, but
                                // its placeholder shapes are not removed.
                                clipboardSlide = ThisAddIn.Application.ActivePresentation.Slides.AddSlide(ThisAddIn.Application.ActivePresentation.Slides.Count + 1,
                                                                                        ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                                Clipboard.Clear();
                            }
                            catch
                            {
                            }

                        }));
                        TexttoProblems(txt, ref msg);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from either path adds its message to msg, deletes the scratch
                    // slide if one exists, and reports failure through Completed.
                    msg.Add(ex.Message);
                    if (clipboardSlide != null)
                    {
                        try
                        {
                            clipboardSlide.Delete();
                        }
                        catch
                        {
                        }
                    }
                    if (ImportRF != null && ImportRF.Completed != null)
                    {
                        ImportRF.Completed.Invoke(msg, false);
                    }
                }
                // Runs after both success and failure. It clears newPres and puts back the saved
                // clipboard contents, or clears the clipboard when nothing was saved.
                ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() => {
                    try
                    {
                        newPres = null;//将生产生的新ppt屏蔽
                        if (temp == null)
                        {
                            Clipboard.Clear();
                        }
                        else
                        {
                            Clipboard.SetDataObject(temp);
                        }
                    }
                    catch
                    {
                    }
                }));

                return;
            });
            t.Start();
        }
        #endregion
    }
}
