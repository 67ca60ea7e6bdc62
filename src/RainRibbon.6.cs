/*
 * Ribbon actions for opening a lesson, managing the scratch paste slide, loading the user avatar,
 * uploading, and opening two browser pages with an encrypted token. OpenLessonButton and
 * UploadBtn_Click check the presentation, set Globals.ThisAddIn.HasForm to true while a modal
 * dialog is open, and act on the dialog result. EstablishSign and the clipboard-slide helpers set
 * afterSlide and clipboardSlide, the fields the import code uses to place new slides and receive
 * pasted shapes. Several handlers wrap their work in BehaviorLogManager.Log calls: the first call
 * passes -1 with a start time and returns a token, and the closing call passes that token with an
 * end time and a success flag.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Microsoft.Office.Tools.Ribbon;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Rain.Resources;
using Rain.Common;
using RC = Rain.Common;
using Rain.PaperGenerateTool;
using Rain.PaperGenerateTool.Win32;
using Rain.PPTalk;
using Rain.Paper;
using Rain.Problem;
using Rain.Lesson;
using Rain.Vocabulary;
using Rain.Logs;
using RainUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RainForms;
using RainData;


namespace Rain
{
    public partial class RainRibbon
    {
        private void OpenLessonButton(PowerPoint.Presentation pres)
        {
            // Does nothing while an active lesson has a positive ID.
            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
            { return; }
            // Opens a log entry for this click; the entry is closed below with true only when a
            // lesson is chosen.
            int reqToken = BehaviorLogManager.Log(-1, BehaviorLogOption.HandByClick,
                 DateTime.UtcNow, null, null);
            // An empty presentation closes the log entry as failed and shows an error instead of
            // opening the chooser.
            if (pres.Slides.Count <= 0)
            {
                BehaviorLogManager.Log(reqToken, BehaviorLogOption.HandByClick,
                     null, DateTime.UtcNow, false);
                MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_LESSON_ERRORMSG_PRESENTATIONISEMPTY, 
                    RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            
            ClassroomChooser cc = new ClassroomChooser(Globals.ThisAddIn.BluetoothLogin);
            cc.RequestWorkingAreaAction += ClassroomChooser_RequestWorkingAreaAction;

            // The chooser gets its data through these callbacks: default titles, classroom lists,
            // pictures, network state, and the creation of lessons, courses and classrooms.
            cc.SetAction_GetDefaultTitle(ClassroomList_GetDefaultTitle);
            cc.SetAction_RequestClassroomList(ClassroomList_RequestClassroomList);
            cc.SetAction_GetPicData(ClassroomList_GetPicData);
            cc.SetAction_IsNetworkOK(ClassroomList_IsNetworkOK);
            cc.SetAction_RequestNewLesson(ClassroomList_RequestNewLesson);

            cc.SetAction_RequestNewCourse(NewCourse_RequestNewCourse);
            cc.SetAction_RequestNewClassroom(NewCourse_RequestNewClassroom);

            // HasForm stays true while the modal chooser is open and is reset after either result.
            Globals.ThisAddIn.HasForm = true;
            if (cc.ShowDialog() == DialogResult.OK)
            {
                // Copies the chosen lesson into a new active RainLesson, then switches the ribbon
                // button and wakes the lesson; the slide show starts only when the chooser's
                // show-slides option was checked.
                Globals.ThisAddIn.ActiveLesson = new RainLesson(cc.ActivingLesson.Title, cc.ActivingLesson.ID, 
                    cc.ActivingLesson.ClassroomID, cc.ActivingLesson.QRCodeURL, 
                    cc.ActivingLesson.InviteCode, cc.ActivingLesson.QRCodeText, cc.ActivingLesson.Clone, cc.ActivingLesson.CloneClassrooms);
                Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                Globals.ThisAddIn.WakeLesson();
                if (cc.ShowSlidesChecked)
                {
                    Globals.ThisAddIn.ShowPresentation();
                }
                BehaviorLogManager.Log(reqToken, BehaviorLogOption.HandByClick,
                     null, DateTime.UtcNow, true);
            }
            else
            {
                BehaviorLogManager.Log(reqToken, BehaviorLogOption.HandByClick,
                     null, DateTime.UtcNow, false);
            }
            Globals.ThisAddIn.HasForm = false;
        }

        /// <summary>
        /// Points afterSlide at the slide shown in the active window so imported slides follow it,
        /// and falls back to the last slide if reading the view throws. With no slides, afterSlide
        /// keeps its previous value.
        /// </summary>
        private void EstablishSign()
        {
            if (Globals.ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
            {
                try
                {
                    afterSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                }
                catch
                {
                    afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[Globals.ThisAddIn.Application.ActivePresentation.Slides.Count];
                }
            }
        }

        /// <summary>
        /// Appends a scratch slide as clipboardSlide and deletes the shapes its layout brought in.
        /// An empty presentation first gets a slide 1, which is then selected, so the scratch slide
        /// comes after an ordinary slide.
        /// </summary>
        private void CreateClipboardSlide()
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActivePresentation.Slides.Count == 0)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                    Globals.ThisAddIn.Application.ActivePresentation.Slides[1].Select();
                }

                clipboardSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                foreach (PowerPoint.Shape shape in clipboardSlide.Shapes)
                {
                    shape.Delete();
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends a new scratch slide without removing its layout shapes and empties the
        /// clipboard; the previous clipboardSlide is not deleted here.
        /// </summary>
        private void RecreateClipboardSlide()
        {
            try
            {
                clipboardSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                System.Windows.Forms.Clipboard.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Removes the scratch slide; an exception from the delete, including one caused by a null
        /// field, is ignored.
        /// </summary>
        private void DeleteClipboardSlide()
        {
            try
            {
                clipboardSlide.Delete();
            }
            catch { }
        }

        //下载用户头像
        private void ReqUserAvatar()
        {
            // Requests the avatar file for user over the messager with a wait limit of 100000 and
            // expects a JSON reply carrying uid and file.
            try
            {
                int msgID = AddinClient.NewMsgID(true);
                string recvStr = Globals.ThisAddIn.RainMessager.WSSendWait(msgID, new bc<string, string, int, int>("useravatar", "addin", msgID, user.UserID), 100000);
                string path = null;
                if (!string.IsNullOrEmpty(recvStr))
                {
                    try
                    {
                        JObject jo = JObject.Parse(recvStr);
                        // The reply is used only when uid is an integer equal to user.UserID and a
                        // file entry is present; a reply that fails to parse leaves path null.
                        if (jo["uid"] != null && jo["uid"].Type == JTokenType.Integer &&
                            (int)jo["uid"] == user.UserID && jo["file"] != null)
                        {
                            path = (string)jo["file"];
                        }
                    }
                    catch { }
                }

                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    // The bitmap is loaded on the dispatcher only when the file exists and user is
                    // still the active user; avatarLocalPath is stored only after the image is set
                    // and shown.
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(delegate()
                    {
                        try
                        {
                            if (user.UserID == Globals.ThisAddIn.ActiveUser.UserID)
                            {
                                Globals.ThisAddIn.ActiveUser.avatarImage = new Bitmap(path);
                                if (Globals.ThisAddIn.ActiveUser.avatarImage != null)
                                {
                                    RefreshUserInfo(Globals.ThisAddIn.ActiveUser.avatarImage);
                                    Globals.ThisAddIn.ActiveUser.avatarLocalPath = path;
                                }
                            }
                        }
                        catch { }
                    }));
                }
            }
            catch { }
        }

        /// <summary>
        /// Decodes ms and shows the result only when user is the active user. Image.FromStream
        /// needs ms to stay open for as long as the image is used. Unlike ReqUserAvatar, this
        /// method stores no local path.
        /// </summary>
        private void SetAvatarFromStream(MemoryStream ms)
        {
            if (user.UserID == Globals.ThisAddIn.ActiveUser.UserID)
            {
                Image avatar = Image.FromStream(ms);
                Globals.ThisAddIn.ActiveUser.avatarImage = avatar;
                RefreshUserInfo(avatar);
            }
        }

        private void AddVideoBtn_Click(PowerPoint.Presentation pres)
        {
            // Logs the opening of the video dialog and closes the entry with true once
            // ShowVideoChooser returns; pres is not used.
            int reqToken = BehaviorLogManager.Log(-1, BehaviorLogOption.InfoFormOpenNewVideoDialog,
                DateTime.UtcNow, null, null);
            Globals.ThisAddIn.ShowVideoChooser(false);
            BehaviorLogManager.Log(reqToken, BehaviorLogOption.InfoFormOpenNewVideoDialog,
                null, DateTime.UtcNow, true);
        }


        private void UploadBtn_Click(PowerPoint.Presentation pres)
        {
            // The checks run in order: slides present, CheckActivePresentation, network state,
            // then a fresh token. Each failure ends the upload, and every failure except a null
            // presentation shows an error box.
            if (pres.Slides.Count <= 0)
            {
                MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_UPLOAD_ERRORMSG_PRESENTATIONISEMPTY,
                    RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            // The returned presentation replaces pres for the rest of the upload; null ends the
            // upload without a message.
            pres = Globals.ThisAddIn.CheckActivePresentation(pres);
            if (pres == null)
            {
                return;
            }

            //检查网络状态
            if (!Globals.ThisAddIn.RainMessager.IsNetworkOK)
            {
                MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_SERVER_ERRORMSG_CONNECTFAILED_GENERAL, 
                    RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
                try
                {
                    Utils.GetRainToken(true);
                }
                catch
                (Exception ex)
                {
                    MessageBoxManager.Show_InvokeRequired(ex.Message, 
                        RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }


            UploadConfirmForm uploadCF = new UploadConfirmForm(pres);
            Globals.ThisAddIn.HasForm = true;
            DialogResult ur = uploadCF.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
            //如果确认上载，弹出上载窗口
            if (ur == DialogResult.OK)
            {
                // CID 2 opens PaperUploadForm and any other value opens UploadForm. Both forms
                // receive the target ID and name from the confirm form, and BuyRainCoursewareNow
                // runs after either one.
                if (uploadCF.CID == 2)
                {
                    Paper.PaperUploadForm sf = new Paper.PaperUploadForm(pres);
                    sf.TargetID = uploadCF.TargetID;
                    sf.TargetName = uploadCF.TargetName;
                    Globals.ThisAddIn.HasForm = true;
                    sf.ShowDialog();
                    Globals.ThisAddIn.HasForm = false;
                    Globals.ThisAddIn.BuyRainCoursewareNow();
                }
                else
                {
                    UploadForm uf = new UploadForm(pres);
                    uf.TargetID = uploadCF.TargetID;
                    uf.TargetName = uploadCF.TargetName;
                    Globals.ThisAddIn.HasForm = true;
                    uf.ShowDialog();
                    Globals.ThisAddIn.HasForm = false;
                    Globals.ThisAddIn.BuyRainCoursewareNow();
                }
            }
        }

        private void RainSubject_Click(PowerPoint.Presentation pres)
        {
            // Opens the online mall with a token. The user's Auth plus the server time stamp is
            // encrypted under the key "RainID" plus the user ID, for example RainID42 for user 42.
            // The result is URL-escaped and formatted into Conf.Config.ADD_LINK with the user ID,
            // "1.3" and the current culture name.
            int reqToken = BehaviorLogManager.Log(-1, BehaviorLogOption.OnlineMallOpen,
                DateTime.UtcNow, null, null);
            string strTimeNow = Utils.GetServerTimeStamp();

            String strText = Globals.ThisAddIn.ActiveUser.Auth + strTimeNow;
            var key = string.Format("RainID{0}", Globals.ThisAddIn.ActiveUser.UserID);
            Exception ex = null;
            var encryptStr = Rain.Utils.GetEncryptString(strText, key, out ex);
            // An encryption error shows the message and skips both the browser launch and the
            // closing log call.
            if (ex != null)
            {
                MessageBoxManager.Show_InvokeRequired(ex.Message,
                    RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            // Replacing %20 with + turns escaped spaces into plus signs, while a literal + is
            // already escaped to %2B by Uri.EscapeDataString, so the two stay distinct.
            RainUtils.Utils.LaunchBrowser(string.Format(Conf.Config.ADD_LINK, 
                Globals.ThisAddIn.ActiveUser.UserID.ToString(), Uri.EscapeDataString(encryptStr).Replace("%20", "+"), "1.3", ResourcesManager.CurrentUsedCultureName));
            BehaviorLogManager.Log(reqToken, BehaviorLogOption.OnlineMallOpen,
                null, DateTime.UtcNow, true);
        }

        private void RCourseMarket_Click(PowerPoint.Presentation pres)
        {
            //获取用户信息
             string userId = "";
            //获取token
            string strTimeNow = Utils.GetServerTimeStamp();
            // Uses the same token scheme as RainSubject_Click, but formats it into
            // Conf.Config.RAIN_COURSE_MARKET with no culture name and writes no behavior log.
            String strText = Globals.ThisAddIn.ActiveUser.Auth + strTimeNow;
                userId = Globals.ThisAddIn.ActiveUser.UserID.ToString();
            // Builds the same key as RainSubject_Click, for example RainID42 for user 42.
            var key = "RainID" + userId;
            Exception ex = null;
            var encryptStr = Rain.Utils.GetEncryptString(strText, key, out ex);
            if (ex != null
                )
            {
                MessageBoxManager.Show_InvokeRequired(ex.Message, 
                    RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            RainUtils.Utils.LaunchBrowser(string.Format(Conf.Config.RAIN_COURSE_MARKET, 
                userId, Uri.EscapeDataString(encryptStr).Replace("%20", "+"), "1.3"));
        }
    }
}
