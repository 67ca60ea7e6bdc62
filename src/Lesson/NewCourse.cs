/*
 * Lets the user either create a new course together with its first classroom, or add a classroom
 * to an existing course, depending on what SetDataSource receives. SetDataSource picks the mode
 * and collects the names already taken. The OK handler then validates the text boxes and asks
 * Utils.GetName for a name that does not clash. On a clash it shows a confirmation panel;
 * otherwise it starts a background thread that posts to /api/new_classroom. The reply is
 * marshalled back with Invoke and passed to the owning ClassroomChooser through ContentAction.
 * Culture changes re-run ApplyResources until the chooser form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using MSOWord = Microsoft.Office.Interop.Word;
using MSPpt = Microsoft.Office.Interop.PowerPoint;
using AngleSharp;
using Newtonsoft.Json;

using Rain.Properties;
using Microsoft.Win32;
using RainForms;

namespace Rain.Lesson
{
    /// <summary>
    /// Embedded in a ClassroomChooser and fed through IDataSource.SetDataSource. OptionPanel is
    /// disabled while a name confirmation or a server request is pending. It is enabled again by
    /// cancel, by each failure path that shows a message, or by the next SetDataSource call.
    /// </summary>
    public class NewCourse : UserControl, IDataSource
    {
        /// <summary>
        /// Owning chooser. It is used for window dragging, for the ContentAction callback that
        /// switches pages, for the CloseRequested check after a request, and for FormClosed to
        /// unsubscribe.
        /// </summary>
        ClassroomChooser form;

        /// <summary>
        /// Names already used in the current context: classroom names of the given course, or
        /// course names of the user. SetDataSource refills the list, and NewCourse_Click passes it
        /// to Utils.GetName.
        /// </summary>
        private List<string> _existedNames = new List<string>();
        /// <summary>
        /// Set only in classroom mode. AddClassroomOnly reads its ID and inserts the new classroom
        /// into this same object.
        /// </summary>
        private _Course course;
        /// <summary>
        /// True only when the data source is exactly a _Course. It selects which text box is
        /// checked for clashes, which tip format is shown and which request is sent.
        /// </summary>
        private bool AddClassroom;
        /// <summary>
        /// Chooses between the back images and the close images for GoBackBtn. SetDataSource sets
        /// it to true only when a non-empty course list was supplied.
        /// </summary>
        private bool _showGoBack = false;
        /// <summary>
        /// Name suggested by Utils.GetName after a clash. It is cleared by SetDataSource and
        /// applied to the text box by the confirm button.
        /// </summary>
        private string _newName = null;

        /// <summary>
        /// Drag handlers are attached to the control's own surface, so pressing and dragging its
        /// background moves the chooser window.
        /// </summary>
        public NewCourse(ClassroomChooser cc)
        {
            InitializeComponent();
            form = cc;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(ControlMouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(ControlMouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(ControlMouseMove);
        }
		
        /// <summary>
        /// The culture handler is reached through the ResourcesManager type rather than an
        /// instance. It is removed when the chooser form closes, not when this control unloads.
        /// </summary>
        private void NewCourse_Load(object sender, EventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
            form.FormClosed += this.Form_FormClosed;
        }
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }
		
        /// <summary>
        /// 应用资源
        /// </summary>
        internal void ApplyResources()
        {
            // Re-applies localized resources without losing runtime state. Applying resources
            // resets properties to their designer values, so typed text, ConfirmPanel visibility,
            // OptionPanel enablement and courseNameTb enablement are saved first and restored
            // afterwards. Layout is suspended on all four panels and the control so the many
            // property changes cause one layout pass at the end.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewCourse));
            System.Globalization.CultureInfo cultureInfo = ResourcesManager.CurrentResourcesCulture;
            OptionPanel.SuspendLayout();
            ClassTBBackPanel.SuspendLayout();
            CourseTBBackPanel.SuspendLayout();
            ConfirmPanel.SuspendLayout();
            SuspendLayout();
            // Texts are saved before the text boxes get their resources. Only non-empty texts are
            // restored below, so an empty box keeps whatever the resource supplies.
            string strbak_text_courseNameTb = courseNameTb.Text;
            string strbak_text_classNameTb = classNameTb.Text;

            resources.ApplyResources(this, "$this", cultureInfo);
            bool bak_visible_ConfirmPanel = ConfirmPanel.Visible;
            resources.ApplyResources(this.ConfirmPanel, "ConfirmPanel", cultureInfo);
            if (ConfirmPanel.Visible != bak_visible_ConfirmPanel) { ConfirmPanel.Visible = bak_visible_ConfirmPanel; }
            bool bak_enabled_OptionPanel = OptionPanel.Enabled;
            resources.ApplyResources(this.OptionPanel, "OptionPanel", cultureInfo);
            if (OptionPanel.Enabled != bak_enabled_OptionPanel) { OptionPanel.Enabled = bak_enabled_OptionPanel; }
            resources.ApplyResources(this.CourseTBBackPanel, "CourseTBBackPanel", cultureInfo);
            resources.ApplyResources(this.ClassTBBackPanel, "ClassTBBackPanel", cultureInfo);
            resources.ApplyResources(this.TipsLabel_Existed, "TipsLabel_Existed", cultureInfo);
            // The resource text of TipsLabel_Existed is a raw value, so the formatted clash
            // message for the current mode and _newName is rebuilt right after it.
            ResetExistedTips();
            resources.ApplyResources(this.ConfirmBtn_NameChanged, "ConfirmBtn_NameChanged", cultureInfo);
            resources.ApplyResources(this.CancelBtn_NameChanged, "CancelBtn_NameChanged", cultureInfo);
            resources.ApplyResources(this.classNameTb, "classNameTb", cultureInfo);
            resources.ApplyResources(this.GoBackBtn, "GoBackBtn", cultureInfo);
            // Applying GoBackBtn's resources can change its appearance, so the image is reset
            // afterwards to match _showGoBack.
            ResetGoBackBackgroundImage();
            resources.ApplyResources(this.Tips, "Tips", cultureInfo);
            resources.ApplyResources(this.okBtn, "okBtn", cultureInfo);
            resources.ApplyResources(this.courseNameLabel, "courseNameLabel", cultureInfo);
            resources.ApplyResources(this.classroomLabel, "classroomLabel", cultureInfo);
            // The variable is reused here to hold courseNameTb.Enabled, which SetDataSource sets
            // to false in classroom mode. Without restoring it, the fixed course name would become
            // editable after a culture change.
            bak_enabled_OptionPanel = this.courseNameTb.Enabled;
            resources.ApplyResources(this.courseNameTb, "courseNameTb", cultureInfo);
            if (courseNameTb.Enabled != bak_enabled_OptionPanel) { courseNameTb.Enabled = bak_enabled_OptionPanel; }

            if (!string.IsNullOrEmpty(strbak_text_courseNameTb)) { courseNameTb.Text = strbak_text_courseNameTb; }
            if (!string.IsNullOrEmpty(strbak_text_classNameTb)) { classNameTb.Text = strbak_text_classNameTb; }

            OptionPanel.ResumeLayout(false);
            OptionPanel.PerformLayout();
            ClassTBBackPanel.ResumeLayout(false);
            ClassTBBackPanel.PerformLayout();
            CourseTBBackPanel.ResumeLayout(false);
            CourseTBBackPanel.PerformLayout();
            ConfirmPanel.ResumeLayout(false);
            ConfirmPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Picks the classroom or course clash format according to AddClassroom and fills it with
        /// _newName. ApplyResources and NewCourse_Click call it once _newName or the culture
        /// changes.
        /// </summary>
        private void ResetExistedTips()
        {
            if (AddClassroom)
            {
                TipsLabel_Existed.Text = string.Format(Properties.Resources.String_LESSONCLASSROOM_WARNINGMSG_CLASSROOMNAMEEXISTSFORMAT, _newName);
            }
            else
            {
                TipsLabel_Existed.Text = string.Format(Properties.Resources.String_LESSONCLASSROOM_WARNINGMSG_COURSENAMEEXISTSFORMAT, _newName);
            }
        }

        /// <summary>
        /// Resets the form for a new data source and chooses the mode. A source whose exact type is
        /// _Course gives classroom mode: the course name is shown read-only, and its classroom
        /// names become the taken names. Any other source gives course mode with an empty, editable
        /// course name. A _MyCourse with courses adds their names and shows the back button; a null
        /// source, an empty list or another type shows the close button instead. Null items and
        /// items whose Name throws are skipped.
        /// </summary>
        public void SetDataSource(object source)
        {
            OptionPanel.Enabled = true;
            ConfirmPanel.Visible = false;
            _newName = null;
            _existedNames.Clear();
            bool hidegoback = false;
            if (source != null && source.GetType() == typeof(_Course))
            {
                course = source as _Course;
                AddClassroom = true;

                courseNameTb.Text = course.Name;
                courseNameTb.Enabled = false;

                try
                {
                    if (course.Classrooms != null && course.Classrooms.Count > 0)
                    {
                        foreach(var it in course.Classrooms) {try{if(it != null) _existedNames.Add(it.Name);}catch{}}
                    }
                }
                catch { }

                // _newName was just set to null, so the placeholder formats as empty. The real
                // name appears only after ResetExistedTips runs in NewCourse_Click.
                TipsLabel_Existed.Text = string.Format(Properties.Resources.String_LESSONCLASSROOM_WARNINGMSG_CLASSROOMNAMEEXISTSFORMAT, _newName);
            }
            else
            {
                AddClassroom = false;

                courseNameTb.Text = string.Empty;
                courseNameTb.Enabled = true;

                if (source != null && source is _MyCourse)
                {
                    var myCourses = source as _MyCourse;
                    if (myCourses != null && myCourses.Courses != null && myCourses.Courses.Count > 0)
                    {
                        try
                        {
                            foreach (var it in myCourses.Courses) { try { if (it != null) _existedNames.Add(it.Name); } catch { } }
                        }
                        catch { }
                    }
                    else { hidegoback = true; }
                }
                else { hidegoback = true; }

                TipsLabel_Existed.Text = string.Format(Properties.Resources.String_LESSONCLASSROOM_WARNINGMSG_COURSENAMEEXISTSFORMAT, _newName);
            }

            // The classroom name box is cleared in both modes.
            classNameTb.Text = string.Empty;

            // The flag and the image change only when they disagree with the new mode. For
            // example, with _showGoBack false and hidegoback false, the flag becomes true and the
            // back image is loaded.
            if (_showGoBack == hidegoback)
            {
                _showGoBack = !hidegoback;
                ResetGoBackBackgroundImage();
            }
        }

        /// <summary>
        /// Sends a course name and a classroom name so the server creates both. The text is read on
        /// the UI thread before the worker starts, and all later UI work is posted back with
        /// Invoke.
        /// </summary>
        private void AddCourseAndClassroom()
        {
            string courseName = courseNameTb.Text;
            string className = classNameTb.Text;
            Thread thread = new Thread(new ThreadStart(() =>
            {
                var post = new { Id = Globals.ThisAddIn.ActiveUser.UserID, Auth = Globals.ThisAddIn.ActiveUser.Auth, apiver = "1.2", locale = ResourcesManager.CurrentUsedCultureName, name = courseName, classroomName = className };
                CallRet postRet = null;
                postRet = Utils.PostJSON("/api/new_classroom", post, 100000, 0, 0);
                // If the chooser is closing, the reply is dropped without touching the UI, and
                // OptionPanel stays disabled.
                if (form.CloseRequested) { return; }
                this.Invoke(new MethodInvoker(() =>
                {
                    bool err = false;
                    if (postRet == null || !postRet.OK) { err = true; }
                    else
                    {
                        // A reply that cannot be parsed, or one whose Classroom is missing, throws
                        // here and is reported as a general communication failure.
                        try
                        {
                            NewClassroomRet ret = new NewClassroomRet();
                            JsonConvert.PopulateObject(postRet.Response, ret);
                            if (ret.OK)
                            {
                                // The chooser receives a new _Course object holding only the
                                // created classroom, built from the IDs and names the server
                                // returned.
                                _Course course = new _Course(ret.Classroom.CourseId, ret.Classroom.CourseName);
                                _Classroom newclass = new _Classroom(ret.Classroom.Id, ret.Classroom.Name, ret.Classroom.BarCode);
                                course.Classrooms = new List<_Classroom>();
                                course.Classrooms.Add(newclass);
                                if (form.ContentAction != null) { form.ContentAction(ClassroomChooser.CLASSROOM_LIST, course); }
                            }
                            else
                            {
                                // A reply with OK false shows the server's own message instead of
                                // the generic one. err stays false, so only one message box
                                // appears.
                                MessageBoxManager.Show(this, ret.Msg, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                OptionPanel.Enabled = true;
                            }
                        }
                        catch { err = true; }
                    }
                    if (err)
                    {
                        MessageBoxManager.Show(this, Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OptionPanel.Enabled = true;
                    }
                }));
            }));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Adds a classroom to the course given in SetDataSource by sending nocid with that
        /// course's ID instead of a course name. Threading and close handling match
        /// AddCourseAndClassroom.
        /// </summary>
        private void AddClassroomOnly()
        {
            string className = classNameTb.Text;
            Thread thread = new Thread(new ThreadStart(() =>
            {
                var post = new { Id = Globals.ThisAddIn.ActiveUser.UserID, Auth = Globals.ThisAddIn.ActiveUser.Auth, apiver = "1.2", locale = ResourcesManager.CurrentUsedCultureName, nocid = course.ID, classroomName = className };
                CallRet postRet = null;
                postRet = Utils.PostJSON("/api/new_classroom", post, 100000, 0, 0);
                if (form.CloseRequested) { return; }
                this.Invoke(new MethodInvoker(() =>
                {
                    bool err = false;
                    // A 403 status is checked before the OK flag so it gets its own message. It
                    // returns early, so the generic error message is not shown as well.
                    if (postRet != null && postRet.StatusCode == HttpStatusCode.Forbidden)
                    {
                        MessageBoxManager.Show(this, Properties.Resources.String_LESSONCLASSROOM_ERRORMSG_403_TANEWCLASSROOM, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OptionPanel.Enabled = true;
                        return;
                    }
                    else if (postRet == null || !postRet.OK) { err = true; }
                    else
                    {
                        try
                        {
                            NewClassroomRet ret = new NewClassroomRet();
                            JsonConvert.PopulateObject(postRet.Response, ret);
                            if (ret.OK)
                            {
                                _Classroom newclass = new _Classroom(ret.Classroom.Id, ret.Classroom.Name, ret.Classroom.BarCode);
                                if (course.Classrooms == null) { course.Classrooms = new List<_Classroom>(); }
                                // The new classroom goes to the front of the existing course's
                                // list and becomes its current classroom. The same course object
                                // is then handed to the chooser, so the updated list is what gets
                                // shown.
                                course.Classrooms.Insert(0, newclass);
                                course.CurrentClassroom = newclass;
                                if (form.ContentAction != null) { form.ContentAction(ClassroomChooser.CLASSROOM_LIST, course); }
                            }
                            else
                            {
                                MessageBoxManager.Show(this, ret.Msg, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                OptionPanel.Enabled = true;
                            }
                        }
                        catch { err = true; }
                    }
                    if (err)
                    {
                        MessageBoxManager.Show(this, Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OptionPanel.Enabled = true;
                    }
                }));
            }));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Validates in a fixed order, focusing the offending box and stopping at the first
        /// problem: course name present, course name length, classroom name present, classroom name
        /// length. Only then does it check for name clashes. In classroom mode the course name is
        /// the read-only name filled by SetDataSource, so it normally passes.
        /// </summary>
        private void NewCourse_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(courseNameTb.Text))
            {
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_NEW_COURSENAMEMISSED, Rain.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information);
                courseNameTb.Focus();
                return;
            }

            // The length test compares the base name with Utils.GetString_CharacterEllipsis cut to
            // 100 minus the ellipsis length. If the two differ, the name is too long. If computing
            // the base throws, the raw text is used; if the comparison throws, the name is
            // accepted.
            string base_courseName = null;
            try { base_courseName = Utils.CalcNameString(courseNameTb.Text).Base; } catch { base_courseName = courseNameTb.Text; }
            try
            {
                if (base_courseName != Utils.GetString_CharacterEllipsis(base_courseName, 100 - Utils.EllipsisStr.Length))
                {
                    MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_ERRORMSG_COURSENAMELIMIT, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    courseNameTb.Focus();
                    return;
                }
            }
            catch { }

            if (string.IsNullOrEmpty(classNameTb.Text))
            {
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_NEW_CLASSROOMMISSED, Rain.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information);
                classNameTb.Focus();
                return;
            }

            string base_className = null;
            try { base_className = Utils.CalcNameString(classNameTb.Text).Base; } catch { base_className = classNameTb.Text; }
            try
            {
                if (base_className != Utils.GetString_CharacterEllipsis(base_className, 100 - Utils.EllipsisStr.Length))
                {
                    MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_ERRORMSG_CLASSROOMNAMELIMIT, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    classNameTb.Focus();
                    return;
                }
            }
            catch { }

            // Disabled before the clash check so the inputs stay locked while the confirm panel is
            // shown or a request runs.
            OptionPanel.Enabled = false;

            bool _changed = false;
            // Only the field that matters in the current mode is checked against _existedNames.
            // When Utils.GetName reports a change, its suggestion is stored and shown in the
            // confirm panel, and sending waits for the user's choice.
            _newName = Utils.GetName(AddClassroom ? classNameTb.Text : courseNameTb.Text, _existedNames, out _changed);
            if (_changed)
            {
                ResetExistedTips();
                ConfirmPanel.Visible = true;
                return;
            }

            if (AddClassroom) { AddClassroomOnly(); }
            else { AddCourseAndClassroom(); }
        }

        /// <summary>
        /// Passing null with CLASSROOM_LIST returns the chooser to its list page without a newly
        /// created course.
        /// </summary>
        private void Goback_Click(object sender, EventArgs e)
        {
            if (form.ContentAction != null)
            {
                form.ContentAction(ClassroomChooser.CLASSROOM_LIST, null);
            }
        }

        private void NewCourse_Paint(object sender, PaintEventArgs e)
        {
            // The border is drawn at Width - 1 and Height - 1 because DrawRectangle covers one
            // pixel beyond the given size, which would otherwise fall outside the control.
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(255, 99, 158, 244), 1.0F), 0, 0, this.Width - 1, this.Height - 1);
        }

        /// <summary>
        /// Shared by both text-box backing panels. The sender is the panel being painted, so each
        /// gets its own 1-pixel grey border.
        /// </summary>
        private void TBBackPanel_Paint(object sender, PaintEventArgs e)
        {
            Panel p = sender as Panel;
            Pen pen = new Pen(Color.FromArgb(255, 171, 173, 173), 1.0F);
            e.Graphics.DrawRectangle(pen, 0, 0, p.Width - 1, p.Height - 1);
        }

        private void GoBackBtn_MouseEnter(object sender, EventArgs e)
        {
            // The hover image follows the same back or close choice as ResetGoBackBackgroundImage.
            if (_showGoBack) { GoBackBtn.BackgroundImage = Rain.Properties.Resources.back_dialog_hover; }
            else { GoBackBtn.BackgroundImage = Rain.Properties.Resources.close_dialog_hover; }
        }

        private void GoBackBtn_MouseLeave(object sender, EventArgs e)
        {
            ResetGoBackBackgroundImage();
        }
        private void ResetGoBackBackgroundImage()
        {
            if (_showGoBack) { GoBackBtn.BackgroundImage = Rain.Properties.Resources.back_dialog; }
            else { GoBackBtn.BackgroundImage = Rain.Properties.Resources.close_dialog; }
        }

        /// <summary>
        /// Moves the chooser only while the left button is held. The drag itself is begun and ended
        /// by the down and up handlers.
        /// </summary>
        private void ControlMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                form.MoveWithMouse();
            }
        }

        private void ControlMouseUp(object sender, MouseEventArgs e)
        {
            form.EndDrag();
        }

        /// <summary>
        /// Only a left press starts a drag. Any other button ends a drag that may still be active.
        /// </summary>
        private void ControlMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                form.BeginDrag();
            }
            else
            {
                form.EndDrag();
            }
        }

        /// <summary>
        /// Writes the suggested name into the matching text box before sending, because the request
        /// methods read the text boxes. If _newName is empty, the text the user typed is sent
        /// unchanged.
        /// </summary>
        private void ConfirmBtn_NameChanged_Click(object sender, EventArgs e)
        {
            ConfirmPanel.Visible = false;
            if (AddClassroom)
            {
                if (!string.IsNullOrEmpty(_newName))
                { classNameTb.Text = _newName; }
                AddClassroomOnly();
            }
            else
            {
                if (!string.IsNullOrEmpty(_newName))
                { courseNameTb.Text = _newName; }
                AddCourseAndClassroom();
            }
        }

        /// <summary>
        /// Keeps the name the user typed, unlocks the inputs and focuses the field that clashed so
        /// it can be edited.
        /// </summary>
        private void CancelBtn_NameChanged_Click(object sender, EventArgs e)
        {
            ConfirmPanel.Visible = false;
            OptionPanel.Enabled = true;
            if (AddClassroom)
            { classNameTb.Focus(); }
            else
            { courseNameTb.Focus(); }
        }

        /// <summary>
        /// Container for designer components. Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox classNameTb;
        private System.Windows.Forms.Button GoBackBtn;
        private System.Windows.Forms.Label Tips;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label courseNameLabel;
        private System.Windows.Forms.Label classroomLabel;
        private System.Windows.Forms.TextBox courseNameTb;
        private System.Windows.Forms.Panel OptionPanel;
        private System.Windows.Forms.Panel ClassTBBackPanel;
        private System.Windows.Forms.Panel CourseTBBackPanel;
        private System.Windows.Forms.Panel ConfirmPanel;
        private System.Windows.Forms.Button CancelBtn_NameChanged;
        private System.Windows.Forms.Button ConfirmBtn_NameChanged;
        private System.Windows.Forms.Label TipsLabel_Existed;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. okBtn runs NewCourse_Click, and both confirmation buttons,
        /// GoBackBtn and the two backing panels get their handlers here. Child controls added
        /// earlier sit in front in WinForms z-order, so where they overlap, GoBackBtn and
        /// ConfirmPanel are drawn over OptionPanel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewCourse));
            this.classNameTb = new System.Windows.Forms.TextBox();
            this.GoBackBtn = new System.Windows.Forms.Button();
            this.Tips = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.courseNameLabel = new System.Windows.Forms.Label();
            this.classroomLabel = new System.Windows.Forms.Label();
            this.courseNameTb = new System.Windows.Forms.TextBox();
            this.OptionPanel = new System.Windows.Forms.Panel();
            this.ClassTBBackPanel = new System.Windows.Forms.Panel();
            this.CourseTBBackPanel = new System.Windows.Forms.Panel();
            this.ConfirmPanel = new System.Windows.Forms.Panel();
            this.CancelBtn_NameChanged = new System.Windows.Forms.Button();
            this.ConfirmBtn_NameChanged = new System.Windows.Forms.Button();
            this.TipsLabel_Existed = new System.Windows.Forms.Label();
            this.OptionPanel.SuspendLayout();
            this.ClassTBBackPanel.SuspendLayout();
            this.CourseTBBackPanel.SuspendLayout();
            this.ConfirmPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // classNameTb
            // 
            resources.ApplyResources(this.classNameTb, "classNameTb");
            this.classNameTb.BackColor = System.Drawing.Color.White;
            this.classNameTb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.classNameTb.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.classNameTb.Name = "classNameTb";
            // 
            // GoBackBtn
            // 
            resources.ApplyResources(this.GoBackBtn, "GoBackBtn");
            this.GoBackBtn.BackColor = System.Drawing.Color.Transparent;
            this.GoBackBtn.BackgroundImage = Rain.Properties.Resources.back_dialog;
            this.GoBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.GoBackBtn.FlatAppearance.BorderSize = 0;
            this.GoBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.GoBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.GoBackBtn.Name = "GoBackBtn";
            this.GoBackBtn.UseVisualStyleBackColor = false;
            this.GoBackBtn.Click += new System.EventHandler(this.Goback_Click);
            this.GoBackBtn.MouseEnter += new System.EventHandler(this.GoBackBtn_MouseEnter);
            this.GoBackBtn.MouseLeave += new System.EventHandler(this.GoBackBtn_MouseLeave);
            // 
            // Tips
            // 
            resources.ApplyResources(this.Tips, "Tips");
            this.Tips.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.Tips.Name = "Tips";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.okBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.okBtn.ForeColor = System.Drawing.Color.White;
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.NewCourse_Click);
            // 
            // courseNameLabel
            // 
            resources.ApplyResources(this.courseNameLabel, "courseNameLabel");
            this.courseNameLabel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.courseNameLabel.Name = "courseNameLabel";
            // 
            // classroomLabel
            // 
            resources.ApplyResources(this.classroomLabel, "classroomLabel");
            this.classroomLabel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.classroomLabel.Name = "classroomLabel";
            // 
            // courseNameTb
            // 
            resources.ApplyResources(this.courseNameTb, "courseNameTb");
            this.courseNameTb.BackColor = System.Drawing.Color.White;
            this.courseNameTb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.courseNameTb.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.courseNameTb.Name = "courseNameTb";
            // 
            // OptionPanel
            // 
            resources.ApplyResources(this.OptionPanel, "OptionPanel");
            this.OptionPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.OptionPanel.Controls.Add(this.ClassTBBackPanel);
            this.OptionPanel.Controls.Add(this.CourseTBBackPanel);
            this.OptionPanel.Controls.Add(this.courseNameLabel);
            this.OptionPanel.Controls.Add(this.classroomLabel);
            this.OptionPanel.Controls.Add(this.okBtn);
            this.OptionPanel.Name = "OptionPanel";
            // 
            // ClassTBBackPanel
            // 
            resources.ApplyResources(this.ClassTBBackPanel, "ClassTBBackPanel");
            this.ClassTBBackPanel.BackColor = System.Drawing.Color.White;
            this.ClassTBBackPanel.Controls.Add(this.classNameTb);
            this.ClassTBBackPanel.Name = "ClassTBBackPanel";
            this.ClassTBBackPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TBBackPanel_Paint);
            // 
            // CourseTBBackPanel
            // 
            resources.ApplyResources(this.CourseTBBackPanel, "CourseTBBackPanel");
            this.CourseTBBackPanel.BackColor = System.Drawing.Color.White;
            this.CourseTBBackPanel.Controls.Add(this.courseNameTb);
            this.CourseTBBackPanel.Name = "CourseTBBackPanel";
            this.CourseTBBackPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TBBackPanel_Paint);
            // 
            // ConfirmPanel
            // 
            resources.ApplyResources(this.ConfirmPanel, "ConfirmPanel");
            this.ConfirmPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.ConfirmPanel.Controls.Add(this.CancelBtn_NameChanged);
            this.ConfirmPanel.Controls.Add(this.ConfirmBtn_NameChanged);
            this.ConfirmPanel.Controls.Add(this.TipsLabel_Existed);
            this.ConfirmPanel.Name = "ConfirmPanel";
            // 
            // CancelBtn_NameChanged
            // 
            resources.ApplyResources(this.CancelBtn_NameChanged, "CancelBtn_NameChanged");
            this.CancelBtn_NameChanged.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.CancelBtn_NameChanged.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.CancelBtn_NameChanged.ForeColor = System.Drawing.Color.White;
            this.CancelBtn_NameChanged.Name = "CancelBtn_NameChanged";
            this.CancelBtn_NameChanged.UseVisualStyleBackColor = false;
            this.CancelBtn_NameChanged.Click += new System.EventHandler(this.CancelBtn_NameChanged_Click);
            // 
            // ConfirmBtn_NameChanged
            // 
            resources.ApplyResources(this.ConfirmBtn_NameChanged, "ConfirmBtn_NameChanged");
            this.ConfirmBtn_NameChanged.BackColor = System.Drawing.Color.White;
            this.ConfirmBtn_NameChanged.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.ConfirmBtn_NameChanged.ForeColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.ConfirmBtn_NameChanged.Name = "ConfirmBtn_NameChanged";
            this.ConfirmBtn_NameChanged.UseVisualStyleBackColor = false;
            this.ConfirmBtn_NameChanged.Click += new System.EventHandler(this.ConfirmBtn_NameChanged_Click);
            // 
            // TipsLabel_Existed
            // 
            resources.ApplyResources(this.TipsLabel_Existed, "TipsLabel_Existed");
            this.TipsLabel_Existed.ForeColor = System.Drawing.Color.FromArgb(248, 79, 65);
            this.TipsLabel_Existed.Name = "TipsLabel_Existed";
            // 
            // NewCourse
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.GoBackBtn);
            this.Controls.Add(this.Tips);
            this.Controls.Add(this.ConfirmPanel);
            this.Controls.Add(this.OptionPanel);
            this.Name = "NewCourse";
            this.Load += new System.EventHandler(this.NewCourse_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.NewCourse_Paint);
            this.OptionPanel.ResumeLayout(false);
            this.OptionPanel.PerformLayout();
            this.ClassTBBackPanel.ResumeLayout(false);
            this.ClassTBBackPanel.PerformLayout();
            this.CourseTBBackPanel.ResumeLayout(false);
            this.CourseTBBackPanel.PerformLayout();
            this.ConfirmPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
