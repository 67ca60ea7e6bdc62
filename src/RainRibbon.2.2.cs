/*
 * Holds the ribbon handlers for inserting a subjective question, starting and ending a lesson,
 * preparing a paper and uploading, plus helpers that turn a Word file into parsed HTML and HTML
 * text into questions. Starting a lesson and uploading both put their work in a delegate handed to
 * loginRequired, which receives the presentation to act on. The lesson flow opens a
 * ClassroomChooser whose callbacks are the request methods below. Each of those posts one JSON
 * request to an API path, logs the outcome and returns the CallRet for the chooser to inspect.
 * Shared add-in state on Globals.ThisAddIn (ActiveLesson, ActiveUser, ProblemTable, HasForm) is
 * read and written throughout, with HasForm set to true around every ShowDialog call here and
 * cleared after it.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IoDrawing = System.Drawing;
using IoIO = System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Rain.Problem;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Rain.Data;
using Rain.Conf;
using Rain.Logs;
using RainData;
using Rain.Models.Requests.ThisAddIn;
using Rain.Models.Requests.Lesson;
using Rain.Models.Responses.Lesson;
using Rain.Models.Responses.ThisAddIn;
using AngleSharp.Dom;
using Rain.Models.Requests.RainRibbon;
using Rain.Models.Responses.ClassroomChooser;
using Rain.Models.Responses.RainRibbon;

namespace Rain
{
    public partial class RainRibbon
    {
        /// <summary>
        /// Inserts a subjective question on the current slide, registers it in ProblemTable and
        /// opens the shared question dialog for it. A behaviour log entry is opened at the start
        /// and closed with true only when the whole path completes. A wrong pane type or any
        /// exception closes it with false instead.
        /// </summary>
        private void SubjectiveQuestionBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // This check runs before the log entry is opened, so a null result leaves no log
            // record at all.
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
            {
                //用户拒绝修改原始文档
                return;
            }

            // 学生操作日志 操作内容：插入主观题
            int index = BehaviorLogManager.Log(-1, 304, DateTime.UtcNow, null, null);

            Slide activeSlide = null;
            string msg = null;
            try
            {
                // The window is forced into Normal view before the pane is activated, so the pane
                // check below works on the Normal view layout.
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                // Insertion goes ahead only when the second pane reports single-slide view.
                // Otherwise the log entry is closed as failed and the user sees no message.
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    try
                    {
                        // Reading View.Slide can throw. The error is swallowed and activeSlide
                        // stays null, and that null is passed on to the SubjectiveQuestion
                        // constructor as it is.
                        activeSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch { }

                    SubjectiveQuestion q = new SubjectiveQuestion(activeSlide);
                    // The question is registered under its own ProblemSlide rather than under
                    // activeSlide, and that slide is then selected.
                    Globals.ThisAddIn.ProblemTable[q.ProblemSlide as Slide] = q;
                    (q.ProblemSlide as Slide).Select();
                    // 防止在添加Problem形状之前点击确认键
                    try
                    {
                        // The problem shapes are built before the dialog opens only under the WPP
                        // host. Any exception here is ignored, and the message written into msg is
                        // never read.
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)                   //WPP
                        {
                            q.BuildProblem(false, ref msg);
                        }
                    }
                    catch { }
                    //利用ShowMultipleChoiceOptions统一的修改问题时的弹窗界面
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(q);
                    // When the active presentation is recognised as a paper, its scores are
                    // recalculated after the question has been added and edited.
                    if (Paper.PaperInfo.IsPaper(Globals.ThisAddIn.Application.ActivePresentation))
                    {
                        Paper.PaperInfo.UpdateScore(Globals.ThisAddIn.Application.ActivePresentation);
                    }
                    BehaviorLogManager.Log(index, 304, null, DateTime.UtcNow, true);
                }
                else
                {
                    BehaviorLogManager.Log(index, 304, null, DateTime.UtcNow, false);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                BehaviorLogManager.Log(index, 304, null, DateTime.UtcNow, false);
            }
        }

        /// <summary>
        /// Starts a lesson. CustomLogo runs immediately, and everything else is wrapped in delegate
        /// c and given to loginRequired together with the start-lesson login message. The delegate
        /// refuses to run when a lesson is already active and rejects empty presentations before
        /// any dialog appears.
        /// </summary>
        private void rainClassroomBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.CustomLogo();
            rainBtnOp c = delegate (Presentation pres)
                {
                    // A lesson whose ID is 0 or below counts as not started and does not block a
                    // new one. This return happens before the log entry is opened, so a blocked
                    // start is not logged.
                    if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                    {
                        return;
                    }
                    // 学生操作日志 操作内容：开始上课
                    int index = BehaviorLogManager.Log(-1, 201, DateTime.UtcNow, null, null);

                    // An empty presentation closes the log entry as failed and shows an error. No
                    // chooser is created in that case.
                    if (pres.Slides.Count <= 0)
                    {
                        BehaviorLogManager.Log(index, 201, null, DateTime.UtcNow, false);

                        MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_LESSON_ERRORMSG_PRESENTATIONISEMPTY, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // The chooser gets the working-area handler and one callback per SetAction
                    // call, all registered before ShowDialog. Course lists, pictures, the network
                    // state and lesson, course and classroom creation are therefore all served by
                    // the methods below while the dialog is open.
                    Lesson.ClassroomChooser cc = new Lesson.ClassroomChooser(Globals.ThisAddIn.BluetoothLogin);
                    cc.RequestWorkingAreaAction += new Lesson.ClassroomChooser.GetAreaHandler(this.ClassroomChooser_RequestWorkingAreaAction);
                    cc.SetAction_GetDefaultTitle(ClassroomList_GetDefaultTitle);
                    cc.SetAction_RequestClassroomList(ClassroomList_RequestClassroomList);
                    cc.SetAction_GetPicData(ClassroomList_GetPicData);
                    cc.SetAction_IsNetworkOK(ClassroomList_IsNetworkOK);
                    cc.SetAction_RequestNewLesson(ClassroomList_RequestNewLesson);
                    cc.SetAction_RequestNewCourse(NewCourse_RequestNewCourse);
                    cc.SetAction_RequestNewClassroom(NewCourse_RequestNewClassroom);
                    // HasForm is cleared after both dialog outcomes at the end of the delegate.
                    Globals.ThisAddIn.HasForm = true;

                    if (cc.ShowDialog() == DialogResult.OK)
                    {
                        // ActiveLesson is rebuilt from the chooser's ActivingLesson, including its
                        // clone mode and clone classroom list. It is assigned before
                        // SwitchLessonBtn and WakeLesson run.
                        Globals.ThisAddIn.ActiveLesson = new Lesson.RainLesson(cc.ActivingLesson.Title, cc.ActivingLesson.ID, cc.ActivingLesson.ClassroomID, cc.ActivingLesson.QRCodeURL, cc.ActivingLesson.InviteCode, cc.ActivingLesson.QRCodeText, cc.ActivingLesson.Clone, cc.ActivingLesson.CloneClassrooms);
                        Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                        Globals.ThisAddIn.WakeLesson();
                        // The slide show is started only when the chooser reports
                        // ShowSlidesChecked.
                        if (cc.ShowSlidesChecked)
                        {
                            Globals.ThisAddIn.ShowPresentation();
                        }
                        BehaviorLogManager.Log(index, 201, null, DateTime.UtcNow, true);

                    }
                    else
                    {
                        BehaviorLogManager.Log(index, 201, null, DateTime.UtcNow, false);
                    }
                    Globals.ThisAddIn.HasForm = false;
                };
            // Nothing in the delegate runs in this handler itself. It runs only as loginRequired
            // invokes it, with the presentation it supplies.
            this.loginRequired(RainData.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_STARTLESSON, true, c);
        }

        /// <summary>
        /// 获取默认的课程名称
        /// </summary>
        /// <returns>课件标题</returns>
        private string ClassroomList_GetDefaultTitle()
        {
            // Stays null when there is no active presentation or when reading the title throws, so
            // the caller then receives null as the default title.
            string p = null;
            try
            {
                Presentation ap = Globals.ThisAddIn.Application.ActivePresentation;
                if (ap != null)
                {
                    p = Utils.GetPresentationTitle(ap);
                    Globals.ThisAddIn.log("Default Lesson Title: " + p, Config.LogLevel.INFO);
                }
            }
            catch { }
            return p;
        }

        /// <summary>
        /// 请求并获取课程列表
        /// </summary>
        /// <returns>课程列表返回结果</returns>
        private CallRet ClassroomList_RequestClassroomList()
        {
            CallRet ret = null;

            Globals.ThisAddIn.log("Get Course List of UserID " + Globals.ThisAddIn.ActiveUser.UserID, Config.LogLevel.INFO);
            // Builds the course-list request from the active user's ID and Auth, a fixed "1.3"
            // value and the current culture name.
            var json = new GetCourseListRequest(Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, "1.3",
                ResourcesManager.CurrentUsedCultureName);

            Globals.ThisAddIn.log(Config.SERVER_HOST + "/api/my_course", Config.LogLevel.TRACE);
            if (json != null)
                Globals.ThisAddIn.log(JsonConvert.SerializeObject(json, Newtonsoft.Json.Formatting.None), Config.LogLevel.TRACE);

            // The CallRet is returned unchanged whatever the outcome. This method only logs
            // success or failure, so the caller must check ret.OK itself.
            ret = Utils.PostJSON("/api/my_course", json);
            Globals.ThisAddIn.log("Current Host: " + Config.SERVER_HOST, Config.LogLevel.TRACE);

            // On failure the status code is logged at WARN. At TRACE follow the exception, the
            // WebException status when the exception is of that type, and the response body when
            // it is not empty.
            if (ret.OK)
            {
                Globals.ThisAddIn.log("Course List: " + ret.Response, Config.LogLevel.INFO);
            }
            else
            {
                Globals.ThisAddIn.log("Get Course List Failed. Status Code: " + ret.StatusCode, Config.LogLevel.WARN);
                if (ret.Exception != null)
                {
                    Globals.ThisAddIn.log(ret.Exception.ToString(), Config.LogLevel.TRACE);
                    if (ret.Exception is System.Net.WebException)
                        Globals.ThisAddIn.log("Status: " + ((System.Net.WebException)ret.Exception).Status, Config.LogLevel.TRACE);
                }

                if (!string.IsNullOrEmpty(ret.Response))
                {
                    Globals.ThisAddIn.log("Response: " + ret.Response, Config.LogLevel.TRACE);
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取课程图片
        /// </summary>
        /// <param name="url">图片URL</param>
        /// <returns></returns>
        private byte[] ClassroomList_GetPicData(string url)
        {
            // Exceptions from the download are not caught here and reach the caller.
            return Utils.DownloadData(url);
        }

        private bool ClassroomList_IsNetworkOK()
        {
            // Reads the messager's flag on every call, so the chooser gets the current network
            // state each time it asks.
            return Globals.ThisAddIn.RainMessager.IsNetworkOK;
        }

        /// <summary>
        /// 打开新课程
        /// </summary>
        /// <param name="classroomID">课程ID</param>
        /// <param name="lessonTitle">课名</param>
        /// <param name="clone">fork 模式1.快速开始2.课程资源3.课堂状态</param>
        /// <param name="cloneClassrooms"> 要克隆的课程ID列表 </param>
        /// <returns>返回值是否成功</returns>
        private CallRet ClassroomList_RequestNewLesson(int classroomID, string lessonTitle, int clone, List<int> cloneClassrooms)
        {
            CallRet ret = null;
            Globals.ThisAddIn.log("Create new Lesson of Classroom " + classroomID, Config.LogLevel.INFO);
            // clone and cloneClassrooms are put into NewLessonRequest without any check, so
            // whatever mode value or list the chooser supplies, including an empty or null list,
            // goes into the request.
            var json = new NewLessonRequest(Globals.ThisAddIn.ActiveUser.UserID,
                Globals.ThisAddIn.ActiveUser.Auth, "1.3",
                ResourcesManager.CurrentUsedCultureName, classroomID, lessonTitle, clone, cloneClassrooms);

            Globals.ThisAddIn.log(Config.SERVER_HOST + "/api/new_lesson", Config.LogLevel.TRACE);
            if (json != null)
                Globals.ThisAddIn.log(JsonConvert.SerializeObject(json, Newtonsoft.Json.Formatting.None), Config.LogLevel.TRACE);

            // The result is logged with the same failure sequence as the course-list request and
            // returned as it is.
            ret = Utils.PostJSON("/api/new_lesson", json);

            Globals.ThisAddIn.log("Current Host: " + Config.SERVER_HOST, Config.LogLevel.TRACE);
            if (ret.OK)
            {
                Globals.ThisAddIn.log("Lesson: " + ret.Response, Config.LogLevel.INFO);
            }
            else
            {
                Globals.ThisAddIn.log("New Lesson Failed. Status Code: " + ret.StatusCode, Config.LogLevel.WARN);
                if (ret.Exception != null)
                {
                    Globals.ThisAddIn.log(ret.Exception.ToString(), Config.LogLevel.TRACE);
                    if (ret.Exception is System.Net.WebException)
                        Globals.ThisAddIn.log("Status: " + ((System.Net.WebException)ret.Exception).Status, Config.LogLevel.TRACE);
                }

                if (!string.IsNullOrEmpty(ret.Response))
                {
                    Globals.ThisAddIn.log("Response: " + ret.Response, Config.LogLevel.TRACE);
                }
            }

            return ret;
        }

        /// <summary>
        /// Creates a course and a classroom in one call, using the NewClassroomRequest overload
        /// that takes a course name. NewCourse_RequestNewClassroom posts to the same
        /// /api/new_classroom path and differs only by passing an existing course ID instead.
        /// </summary>
        private CallRet NewCourse_RequestNewCourse(string courseName, string className)
        {
            CallRet ret = null;
            Globals.ThisAddIn.log(String.Format("Create new Course '{0}' and Classroom '{1}'", courseName, className), Config.LogLevel.INFO);
            var json = new NewClassroomRequest(Globals.ThisAddIn.ActiveUser.UserID,
                Globals.ThisAddIn.ActiveUser.Auth, "1.3",
                ResourcesManager.CurrentUsedCultureName, courseName, className);

            Globals.ThisAddIn.log(Config.SERVER_HOST + "/api/new_classroom", Config.LogLevel.TRACE);
            if (json != null)
                Globals.ThisAddIn.log(JsonConvert.SerializeObject(json, Newtonsoft.Json.Formatting.None), Config.LogLevel.TRACE);

            ret = Utils.PostJSON("/api/new_classroom", json);

            Globals.ThisAddIn.log("Current Host: " + Config.SERVER_HOST, Config.LogLevel.TRACE);
            if (ret.OK)
            {
                Globals.ThisAddIn.log("Course: " + ret.Response, Config.LogLevel.INFO);
            }
            else
            {
                Globals.ThisAddIn.log("New Course Failed. Status Code: " + ret.StatusCode, Config.LogLevel.WARN);
                if (ret.Exception != null)
                {
                    Globals.ThisAddIn.log(ret.Exception.ToString(), Config.LogLevel.TRACE);
                    if (ret.Exception is System.Net.WebException)
                        Globals.ThisAddIn.log("Status: " + ((System.Net.WebException)ret.Exception).Status, Config.LogLevel.TRACE);
                }

                if (!string.IsNullOrEmpty(ret.Response))
                {
                    Globals.ThisAddIn.log("Response: " + ret.Response, Config.LogLevel.TRACE);
                }
            }

            return ret;
        }

        private CallRet NewCourse_RequestNewClassroom(int courseID, string className)
        {
            CallRet ret = null;
            // The format placeholders are swapped, so the log shows the class name first and the
            // course ID second.
            Globals.ThisAddIn.log(String.Format("Create new Classroom '{1}' of Course {0}", courseID, className), Config.LogLevel.INFO);
            var json = new NewClassroomRequest(Globals.ThisAddIn.ActiveUser.UserID,
                Globals.ThisAddIn.ActiveUser.Auth, "1.3",
                ResourcesManager.CurrentUsedCultureName, courseID, className);

            Globals.ThisAddIn.log(Config.SERVER_HOST + "/api/new_classroom", Config.LogLevel.TRACE);
            if (json != null)
                Globals.ThisAddIn.log(JsonConvert.SerializeObject(json, Newtonsoft.Json.Formatting.None), Config.LogLevel.TRACE);

            // Uses the same path as the new-course request. The server receives a course ID here
            // rather than a course name.
            ret = Utils.PostJSON("/api/new_classroom", json);

            Globals.ThisAddIn.log("Current Host: " + Config.SERVER_HOST, Config.LogLevel.TRACE);
            if (ret.OK)
            {
                Globals.ThisAddIn.log("Course with new Classroom: " + ret.Response, Config.LogLevel.INFO);
            }
            else
            {
                Globals.ThisAddIn.log("New Classroom Failed. Status Code: " + ret.StatusCode, Config.LogLevel.WARN);
                if (ret.Exception != null)
                {
                    Globals.ThisAddIn.log(ret.Exception.ToString(), Config.LogLevel.TRACE);
                    if (ret.Exception is System.Net.WebException)
                        Globals.ThisAddIn.log("Status: " + ((System.Net.WebException)ret.Exception).Status, Config.LogLevel.TRACE);
                }

                if (!string.IsNullOrEmpty(ret.Response))
                {
                    Globals.ThisAddIn.log("Response: " + ret.Response, Config.LogLevel.TRACE);
                }
            }

            return ret;
        }

        /// <summary>
        /// Ends the lesson only when the user is logged in and an ActiveLesson object exists. In
        /// the other two cases a notice is shown and SwitchLessonBtn is still called afterwards.
        /// </summary>
        private void endLesson_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.IsLogin)
            {
                if (Globals.ThisAddIn.ActiveLesson != null)
                {
                    // The ID is taken from ActiveLesson as it is. Unlike the start flow, no check
                    // for an ID above 0 is made here.
                    Globals.ThisAddIn.EndLesson(false, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveLesson.ID);
                }
                else
                {
                    MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_LESSON_ERRORMSG_ENDLESSONERROR_NOTSTARTED, RainData.Properties.Resources.String_GENERAL_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    SwitchLessonBtn();
                }
            }
            else
            {
                MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_LESSON_ERRORMSG_ENDLESSONERROR_NOTLOGGEDIN, RainData.Properties.Resources.String_GENERAL_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                SwitchLessonBtn();
            }
        }

        /// <summary>
        /// 打开试卷命题窗口
        /// </summary>
        /// <param name="sender">调用者引用</param>
        /// <param name="e">事件句柄</param>
        private void newPaper_Click(object sender, RibbonControlEventArgs e)
        {
            Paper.PaperInfo.PreparePaper();
        }



        /// <summary>
        /// Uploading also runs through a delegate given to loginRequired. The checks run in a fixed
        /// order: slide count, CheckActivePresentation, network, then token. A failing check stops
        /// the upload before any form opens.
        /// </summary>
        private void UploadBtn_Click(object sender, RibbonControlEventArgs e)
        {
            rainBtnOp c = delegate (Presentation pres)
                {
                    if (pres.Slides.Count <= 0)
                    {
                        MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_UPLOAD_ERRORMSG_PRESENTATIONISEMPTY, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    // The slide count is checked first, so an empty presentation is rejected
                    // before CheckActivePresentation is asked. After that, pres is replaced by
                    // whatever presentation the call returns.
                    pres = Globals.ThisAddIn.CheckActivePresentation(pres);
                    if (pres == null)
                    {
                        //用户拒绝修改原始文档
                        return;
                    }
                    if (!Globals.ThisAddIn.RainMessager.IsNetworkOK)
                    {
                        MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_CONNECTFAILED_GENERAL, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    try
                    {
                        // The return value is discarded. An exception's message becomes the text
                        // of the error box and ends the upload.
                        Utils.GetRainToken(true);
                    }
                    catch (Exception ex)
                    {
                        MessageBoxManager.Show_InvokeRequired(ex.Message, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    // 弹窗选择是上传到云盘还是上传到课程
                    UploadConfirmForm confirmForm = new UploadConfirmForm(pres);
                    Globals.ThisAddIn.HasForm = true;
                    DialogResult uploadResult = confirmForm.ShowDialog();
                    Globals.ThisAddIn.HasForm = false;
                    // Both upload forms receive the TargetID and TargetName chosen in the confirm
                    // form. CID 2 selects the paper upload form, and every other CID selects the
                    // PPTalk form.
                    if (uploadResult == DialogResult.OK)
                    {
                        if (confirmForm.CID == 2) //决定跳转到所选课程下的试卷上传界面
                        {
                            Paper.PaperUploadForm _uploadform = new Paper.PaperUploadForm(pres);
                            _uploadform.TargetID = confirmForm.TargetID;
                            _uploadform.TargetName = confirmForm.TargetName;
                            Globals.ThisAddIn.HasForm = true;
                            _uploadform.ShowDialog();
                            Globals.ThisAddIn.HasForm = false;
                        }
                        else   //其余皆跳转到以前的PPT小微课上传界面
                        {
                            PPTalk.UploadForm _uploadform = new PPTalk.UploadForm(pres);
                            _uploadform.TargetID = confirmForm.TargetID;
                            _uploadform.TargetName = confirmForm.TargetName;
                            Globals.ThisAddIn.HasForm = true;
                            _uploadform.ShowDialog();
                            Globals.ThisAddIn.HasForm = false;
                        }


                        // Runs after either upload form closes, whatever that form returned, but
                        // only when the confirm form returned OK.
                        Globals.ThisAddIn.BuyRainCoursewareNow();   // 上传云盘时跳转到购买课次数界面
                    }
                };
            this.loginRequired(RainData.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_UPLOAD, true, c);
        }

        /// <summary>
        /// 读取并解析一个Word文档，将其转换为Html。
        /// </summary>
        /// <param name="filePath">被解析的文件路径</param>
        public Rain.PaperGenerateTool.HtmlParseResult ReadMsWord2Html(string filePath)
        {
            // The source file is copied into a fresh temporary directory under the name "temp", so
            // Word opens only the copy and never the source path.
            string tempDir = Utils.GetTemporaryDirectory();
            object SavePath = tempDir + "\\temp";
            object oMissing = System.Reflection.Missing.Value;
            object readOnly = false;
            object saveChanges = false;
            object paramFalse = false;
            // Any existing temp file is overwritten. An exception from File.Copy is not caught and
            // reaches the caller.
            File.Copy(filePath, (string)SavePath, true);

            if (File.Exists((string)SavePath))
            {
                // A Word application object is created through its CLSID on each call. It is quit
                // in the finally block whether or not the conversion succeeds.
                Microsoft.Office.Interop.Word.Application wordApplication = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046") /* CLSID_Application */));
                Microsoft.Office.Interop.Word.Document myWordDoc = null;

                string file = null;
                try
                {
                    // open the input doc
                    myWordDoc = wordApplication.Documents.Open(
                        ref SavePath, ref oMissing, ref readOnly,
                        ref paramFalse, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                    // Bugfix: Word could not recognize编号转换为文本=true， 因为这货把自动编号当文本插入了
                    myWordDoc.Final = false;
                    // List numbering across the whole content range is turned into literal text
                    // before saving, so the numbers appear as plain text in the HTML that the
                    // parser reads.
                    Microsoft.Office.Interop.Word.ListFormat tmp = myWordDoc.Content.ListFormat;
                    object missing = Type.Missing;
                    tmp.ConvertNumbersToText(ref missing);
                    // TempDir, a member shared with the rest of the class, is assigned only after
                    // the document has opened. A failed open leaves its previous value.
                    TempDir = tempDir;
                    file = tempDir + "\\temp.htm";
                    // save file
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP || (int)Globals.ThisAddIn.AppVersion >= 14)
                    {
                        myWordDoc.SaveAs2(file, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatFilteredHTML, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, myWordDoc.TextEncoding, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing);
                    }
                    else
                    {
                        myWordDoc.SaveAs(file, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatFilteredHTML, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                             Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, myWordDoc.TextEncoding, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing);
                    }
                }
                finally
                {
                    // 关闭文档
                    if (myWordDoc != null)
                    {
                        try
                        {
                            // The document is closed without saving, so the numbering conversion
                            // never reaches the temp copy. Errors from Close and Quit are
                            // swallowed, so an exception raised in the try block is the one that
                            // propagates.
                            myWordDoc.Close(ref saveChanges, ref oMissing, ref oMissing);
                        }
                        catch { }
                    }

                    try
                    {
                        // 关闭应用
                        wordApplication.Quit(ref oMissing, ref oMissing, ref oMissing);
                    }
                    catch { }
                }

                // When no HTML file was written, the method falls through and returns null, as it
                // does when the copy is missing.
                if ((!string.IsNullOrEmpty(file)) && File.Exists(file))
                {
                    // The HTML is read from the local file and parsed straight into the result
                    // that is returned.
                    string HtmlStr = Utils.DownloadString(file, true);
                    Rain.PaperGenerateTool.HtmlParserTool parser = new Rain.PaperGenerateTool.HtmlParserTool();
                    return parser.parseWordHtmlStrToResult(HtmlStr);
                }
            }

            return null;


        }

        /// <summary>
        /// 获取Html文本并解析为试题列表。
        /// </summary>
        /// <param name="text">HTML文本</param>
        public List<Rain.PaperGenerateTool.Question> Text2Question(string text)
        {
            // Splits the text into a string list, then builds questions with the fixed options
            // EVERY_QUESTION_IN_MAINTITLE, AGGRESSION_FRONT and EVERY_QUESTION and false as the
            // last argument. The errors list that GeneratePaper fills is not returned, so callers
            // get no parse errors.
            PaperGenerateTool.PaperGenerateHandler handler = new PaperGenerateTool.PaperGenerateHandler();
            List<string> str = handler.ParseContextToStrList(text);
            List<String> errors = new List<string>();
            return handler.GeneratePaper(str, ref errors, PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);
        }
    }
}
