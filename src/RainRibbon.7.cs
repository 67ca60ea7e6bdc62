using System;
using System.IO;
using System.Text;
using Office = Microsoft.Office.Core;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;
using Rain;
using Rain.Problem;
using Rain.Logs;
using Rain.Globals;
using Rain.ProblemImport;
using Rain.PaperGenerateTool;
using Rain.Windows.Drawing;
using Rain.Windows.Controls;
using IButtonCaptionVisible = Rain.Problem.IButtonCaptionVisible;
using BulletPointType = Rain.Drawing.ParagraphFormat.BulletPointType;

namespace Rain
{
    public partial class RainRibbon : RibbonBase
    {
        private void ProblemImportThread(List<string> errors, string txt, bool importFile)
        {
            int userBehaviorID = -1;
            int BehaviorType = -1;
            int importedCount = 0;
            int qIndex = 0;
            int notImportCount = 0;
            ProblemImport.ImportLogItem importLog = null;

            Thread.Sleep(100);

            try
            {
                //导入文本型文件
                if (importFile)
                {
                    BehaviorType = 310;
                    userBehaviorID = BehaviorLogManager.Log(userBehaviorID, BehaviorType, DateTime.UtcNow);

                    //如果处在登录状态，并且保存用户的操作改善方案设置为允许保存，则产生一个新的日志文件
                    if (ThisAddIn.IsLogin)
                    {
                        bool save = true;
                        if (!Boolean.TryParse(Rain.Properties.Settings.Default.IMPROVEMENTPLAN, out save))
                        {
                            save = true;
                        }
                        if (save)
                        {
                            importLog = new ImportLogItem(BehaviorType, DateTime.UtcNow);
                        }
                    }

                    if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
                    {
                        this.ImportRF.NotifyProgress(1, RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_READINGCONTEXTFROMDOC);
                    }

                    string filename = "";
                    if (importLog != null)
                    {
                        try
                        {
                            importLog.LocalWord = txt;
                            filename = Path.GetFileName(txt);
                        }
                        catch { }
                    }

                    //1) 从word中获取到文字排版信息
                    HtmlParseResult result = null;
                    string textOfHtml = null;
                    try
                    {
                        result = ReadMsWord2Html(txt);
                        if(result!=null)
                        {
                            textOfHtml = result.TextContent;
                            if (importLog != null)
                            {
                                try
                                {
                                    string content = result.HtmlParseResultToString();
                                    if (!string.IsNullOrEmpty(content))
                                    {
                                        string tempFile = "";
                                        if (string.IsNullOrEmpty(filename))
                                        {
                                            tempFile = Path.GetTempFileName();
                                        }
                                        else
                                        {
                                            tempFile = Path.Combine(Path.GetTempPath(), filename + ".input");
                                        }
                                        File.WriteAllText(tempFile, content);
                                        importLog.LocalInput = tempFile;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //写分析错误日志
                        BehaviorLogManager.Log(userBehaviorID, BehaviorType, null, DateTime.UtcNow, false);

                        //返回特定的错误消息
                        errors.Add(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGCONTEXTFROMDOCFAILED);

                        if (importLog != null)
                        {
                            try
                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (var err in errors)
                                {
                                    sb.AppendLine(err);
                                }
                                sb.AppendLine(ex.GetType().FullName);
                                sb.AppendLine(ex.Message);
                                sb.AppendLine(ex.StackTrace);

                                importLog.SetEnd(DateTime.UtcNow);
                                importLog.Message = sb.ToString();
                                importLog.Success = false;
                            }
                            catch { }
                        }

                        if (this.ImportRF != null && this.ImportRF.Completed != null)
                        {
                            this.ImportRF.Completed(errors, false);

                            this.ImportRF.SetResTitleLabel(
                            string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, importedCount)
                                + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                                + string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, notImportCount)
                                + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                            , string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, (qIndex - importedCount - notImportCount))
                            );
                        }

                        return;
                    }
                    
                    if (!string.IsNullOrEmpty(textOfHtml))
                    {
                        if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
                        {
                            this.ImportRF.NotifyProgress(1, RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_ANALYZING);
                        }

                        //2) 从处理后的Word内容中获取到题目
                        List<Question> questions = Text2Question(textOfHtml);
                        if (importLog != null)
                        {
                            try
                            {
                                string content = PaperGenerateHandler.PaperToString(questions);
                                if (!string.IsNullOrEmpty(content))
                                {
                                    string tempFile = "";
                                    if (string.IsNullOrEmpty(filename))
                                    {
                                        tempFile = Path.GetTempFileName();
                                    }
                                    else
                                    {
                                        tempFile = Path.Combine(Path.GetTempPath(), filename + ".output");
                                    }
                                    File.WriteAllText(tempFile, content);
                                    importLog.LocalOutput = tempFile;
                                }
                            }
                            catch { }
                        }

                        //3) 将题目输出到PPT上
                        errors = Que2ProblemSlides(out qIndex, out importedCount, out notImportCount, questions,result);
                    }
                    else
                    {
                        //写分析错误日志
                        BehaviorLogManager.Log(userBehaviorID, BehaviorType, null, DateTime.UtcNow, false);

                        //返回特定的错误消息
                        errors.Add(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGCONTEXTFROMDOCFAILED);

                        if (importLog != null)
                        {
                            try
                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (var err in errors)
                                {
                                    sb.AppendLine(err);
                                }
                                importLog.SetEnd(DateTime.UtcNow);
                                importLog.Message = sb.ToString();
                                importLog.Success = false;
                            }
                            catch { }
                        }
                        if (this.ImportRF != null && this.ImportRF.Completed != null)
                        {
                            this.ImportRF.Completed(errors, false);

                            this.ImportRF.SetResTitleLabel(
                            string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, importedCount)
                                + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                                + string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, notImportCount)
                                + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                            , string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, (qIndex - importedCount - notImportCount))
                            );
                        }
                        return;
                    }
                }
                else //导入纯文本文件
                {
                    BehaviorType = 311;
                    userBehaviorID = BehaviorLogManager.Log(userBehaviorID, BehaviorType, DateTime.UtcNow);

                    List<Question> questions = Text2Question(txt);
                    errors = Que2ProblemSlides(out qIndex, out importedCount, out notImportCount, questions,null);
                }
            }
            catch (Exception ex)
            {
                //写分析错误日志
                BehaviorLogManager.Log(userBehaviorID, BehaviorType, null, DateTime.UtcNow, false);

                errors.Add(ex.Message);

                if (importLog != null)
                {
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var err in errors)
                        {
                            sb.AppendLine(err);
                        }
                        sb.AppendLine(ex.GetType().FullName);
                        sb.AppendLine(ex.Message);
                        sb.AppendLine(ex.StackTrace);

                        importLog.SetEnd(DateTime.UtcNow);
                        importLog.Message = sb.ToString();
                        importLog.Success = false;
                    }
                    catch { }
                }

                if (this.ImportRF != null && this.ImportRF.Completed != null)
                {
                    this.ImportRF.Completed(errors, false);

                    this.ImportRF.SetResTitleLabel(
                    string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, importedCount)
                        + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                        + string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, notImportCount)
                        + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                    , string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, (qIndex - importedCount - notImportCount))
                    );
                }

                return;
            }

            if (this.ImportRF != null && this.ImportRF.Completed != null)
            {
                this.ImportRF.Completed(errors, true);

                if (errors == null || errors.Count == 0)
                {
                    this.ImportRF.SetTotalCountLabel(
                        string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, importedCount)
                        + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                        + string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, notImportCount)
                        + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                        + string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, (qIndex - importedCount - notImportCount))
                    );
                }
                else
                {
                    this.ImportRF.SetResTitleLabel(
                        string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_PROBLEMIMPORTEDCOUNTFORMAT, importedCount)
                        + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                        + string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_NOTPROBLEMIMPORTEDCOUNTFORMAT, notImportCount)
                        + RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_IMPORTEDINFOSEPARATER
                        , string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_UNKNOWNIMPORTEDCOUNTFORMAT, (qIndex - importedCount - notImportCount))
                    );
                }
            }

            BehaviorLogManager.Log(userBehaviorID, BehaviorType, null, DateTime.UtcNow, true);
            if (importLog != null)
            {
                try
                {
                    importLog.SetEnd(DateTime.UtcNow);
                    if (errors != null && errors.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var err in errors)
                        {
                            sb.AppendLine(err);
                        }
                        importLog.Message = sb.ToString();
                    }
                    else
                    {
                        importLog.Message = "Succeeded";
                    }
                    importLog.Success = true;
                }
                catch { }
            }
        }

        private Slide afterSlide = null;
        private void GetStartSlide()
        {
            try
            {
                afterSlide = ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                i = afterSlide.SlideIndex;
                Clipboard.Clear();
            }
            catch
            {
                i = ThisAddIn.Application.ActivePresentation.Slides.Count - 1;
                if (i > 0)
                {
                    afterSlide = ThisAddIn.Application.ActivePresentation.Slides[i];
                }
                else //防止空文档时Index为0，报错
                {
                    afterSlide = ThisAddIn.Application.ActivePresentation.Slides[1];
                }
                Clipboard.Clear();
            }
        }

        private void OutputQuestionToSlide(Question q)
        {
            try
            {
                RainProblem problem = null;
                InfoSlide infoSlide = null;
                switch (q.Type)
                {
                    case QUESTION_TYPE.SINGLE_CH:
                        //新加，给每一道题前面加上题号
                        q.Title = qIndex + @". " + q.Title;
                        qIndex++;
                        problem = new MultipleChoiceSA(this.afterSlide, q, this.clipboardSlide);
                        this.afterSlide = problem.ProblemSlide as Slide;
                        i++;
                        break;
                    case QUESTION_TYPE.MULTI_CH:
                        //新加，给每一道题前面加上题号
                        q.Title = qIndex + @". " + q.Title;
                        qIndex++;
                        problem = new MultipleChoiceMA(this.afterSlide, q, this.clipboardSlide);
                        this.afterSlide = problem.ProblemSlide as Slide;
                        i++;
                        break;
                    case QUESTION_TYPE.UNQUEZVIEW:
                    case QUESTION_TYPE.UNQUEZEDIT:
                        if (!string.IsNullOrEmpty(q.Title.Trim()))
                        {
                            infoSlide = new InfoSlide(this.afterSlide, q, this.clipboardSlide);
                            this.afterSlide = infoSlide.InfomationSlide;
                            i++;
                        }
                        break;
                }
                if (problem != null && this.newPres == null)
                {
                    ThisAddIn.ProblemTable[problem.ProblemSlide as Slide] = problem;
                }
            }
            catch (Exception)
            {
                int num = qIndex - 1;
                exMsg.Add(string.Format(RainData.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNIMPORTEDPROBLEMFORMAT, num));
            }
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal RainRibbon RainRibbon
        {
            get
            {
                return this.GetRibbon<RainRibbon>();
            }
        }

        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
