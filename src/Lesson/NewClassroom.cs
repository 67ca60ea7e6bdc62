/*
 * A WinForms control hosted in a ClassroomChooser that creates a new classroom for one course.
 * SetDataSource must supply a _Course first; it sets the title and clears the name box. The OK
 * button posts the name to /api/new_classroom on a background thread. The reply is handled through
 * Invoke on the UI thread: the new classroom is added to the course, made current, and the chooser
 * is told to show the classroom list. Cancel returns to that list with no course. Mouse events are
 * passed to the chooser for dragging, and localized texts are reapplied when the culture changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using Rain.Properties;
using System.Drawing;
using System.Threading;
namespace Rain.Lesson
{
    public class NewClassroom : UserControl, IDataSource
    {
        /// <summary>
        /// The host chooser is used for navigation (ContentAction), dragging and the CloseRequested
        /// check. The course stays null until SetDataSource receives one.
        /// </summary>
        ClassroomChooser form = null;
        _Course course = null;

        private System.ComponentModel.IContainer components = null;
        private TextBox classNameTb;
        private Button cancelBtn;
        private Label Tips;
        private Button okBtn;
        private Label classroomLabel;
        private Panel OptionPanel;
        private Panel TBBackPanel;

        public NewClassroom(ClassroomChooser cc)
        {
            InitializeComponent();
            this.form = cc;
            // These handlers are attached to the control itself, so pressing and dragging on its
            // empty areas moves the host form.
            MouseDown += ControlMouseDown;
            MouseUp += ControlMouseUp;
            MouseMove += ControlMouseMove;

        }

        private void NewClassroom_Load(object sender, EventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
            // CultureChanged is a static event. Unsubscribing when the host form closes stops it
            // from keeping this control alive and calling into it.
            form.FormClosed += Form_FormClosed;
        }
        
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        internal void ApplyResources()
        {
            var res = new System.ComponentModel.ComponentResourceManager(typeof(NewClassroom));
            var culture = ResourcesManager.CurrentResourcesCulture;
            this.OptionPanel.SuspendLayout();
            this.TBBackPanel.SuspendLayout();
            this.SuspendLayout();
            // Applying resources resets the text box's Text. A name the user already typed is
            // saved here and restored after the call.
            var old_text = this.classNameTb.Text;
            res.ApplyResources(this.classNameTb, "classNameTb", culture);
            res.ApplyResources(this.cancelBtn, "cancelBtn", culture);
            res.ApplyResources(this.Tips, "Tips", culture);
            res.ApplyResources(this.okBtn, "okBtn", culture);
            res.ApplyResources(this.classroomLabel, "classroomLabel", culture);
            res.ApplyResources(this.OptionPanel, "OptionPanel", culture);
            res.ApplyResources(this.TBBackPanel, "TBBackPanel", culture);
            res.ApplyResources(this, "$this", culture);
            
            
            
            // The resources put back the default Tips text, so the course-specific title is
            // formatted again here.
            this.InitCourseInfo();
            if (!string.IsNullOrEmpty(old_text))
            {
                this.classNameTb.Text = old_text;
            }
            this.OptionPanel.ResumeLayout(false);
            this.OptionPanel.PerformLayout();
            this.TBBackPanel.ResumeLayout(false);
            this.TBBackPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        public void SetDataSource(object source)
        {
            // The type check is exact, so a subclass of _Course is rejected. Any rejected source
            // shows an error and goes back to the list.
            if (source != null && source.GetType() == typeof(_Course))
            {
                course = source as _Course;
                InitCourseInfo();
                this.classNameTb.Text = string.Empty;
            }
            else
            {
                MessageBoxManager.Show(this, Resources.String_LESSONCLASSROOM_ERRORMSG_COURSEMISSEDFORNEWCLASSROOM, Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                this.Goback_Click(this, null);
            }
        }

        private void InitCourseInfo()
        {
            if (course != null)
            {
                // The title is built by inserting the course name into a localized format string.
                this.Tips.Text = String.Format(Resources.String_LESSONCLASSROOM_TITLETEXT_NEWCLASSROOMFORCOURSE,course.Name);
            }
        }

        /// <summary>
        /// 新建课堂按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewClassroom_Click(object sender, EventArgs e)
        {
            // Only an empty name is refused. A name made only of spaces still goes to the server.
            if (string.IsNullOrEmpty(classNameTb.Text))
            {
                MessageBoxManager.Show(
                    this, 
                    Resources.String_LESSONCLASSROOM_INFORMATION_NEW_CLASSROOMMISSED, 
                    Resources.String_GENERAL_PROMPT, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information, 
                    MessageBoxDefaultButton.Button1);
                classNameTb.Focus();
                
            }
            else
            {

                // The text is read here, on the UI thread, because the worker thread must not
                // touch controls.
                string className = classNameTb.Text;
                Thread _th = new Thread(() =>
                {
                    var param = new { Id = Globals.ThisAddIn.ActiveUser.UserID, Auth = Globals.ThisAddIn.ActiveUser.Auth, apiver = "1.2", locale = ResourcesManager.CurrentUsedCultureName, nocid = course.ID, classroomName = className };
                    CallRet postRet =null;
                    postRet = Utils.PostJSON("/api/new_classroom", param, 100000, 0, 0);

                    // If the chooser is closing, the reply is dropped, so no message or course
                    // change happens after the user leaves.
                    if (form.CloseRequested)
                    {
                        return;
                    }

                    // Invoke runs the handling on the UI thread and blocks the worker until it
                    // finishes. The course list and the message boxes are only touched there.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // Any exception while parsing or using the reply, such as a missing
                        // Classroom object, shows the generic communication error.
                        try
                        {
                            if (postRet.OK)
                            {
                                var ret = new NewClassroomRet();
                                // PopulateObject keeps the constructor defaults for fields the
                                // JSON lacks. For example, a reply without a status leaves Status
                                // at 0.
                                JsonConvert.PopulateObject(postRet.Response, ret);
                                if (ret.OK)
                                {
                                    var room = new _Classroom(ret.Classroom.Id, ret.Classroom.Name, ret.Classroom.BarCode);
                                    // A course may arrive with no classroom list, so the list is
                                    // created on the first add.
                                    if (course.Classrooms == null)
                                    {
                                        course.Classrooms = new List<_Classroom>();
                                    }
                                    course.Classrooms.Add(room);
                                    course.CurrentClassroom = room;
                                    if (form.ContentAction != null)
                                    {
                                        // The list view receives this course and can show the new
                                        // classroom as the current one.
                                        form.ContentAction(ClassroomChooser.CLASSROOM_LIST, course);
                                    }
                                }
                                else
                                {
                                    // A 403 status gets a fixed localized message. Every other
                                    // refusal shows the server's own Msg text.
                                    if(ret.Status == 403) {
                                        MessageBoxManager.Show(
                                            this, 
                                            Resources.String_LESSONCLASSROOM_ERRORMSG_403_TANEWCLASSROOM, 
                                            Resources.String_GENERAL_ERROR, 
                                            MessageBoxButtons.OK, 
                                            MessageBoxIcon.Error, 
                                            MessageBoxDefaultButton.Button1);
                                    } else
                                    {
                                        MessageBoxManager.Show(
                                        this, 
                                        ret.Msg, 
                                        Resources.String_GENERAL_ERROR, 
                                        MessageBoxButtons.OK, 
                                        MessageBoxIcon.Error, 
                                        MessageBoxDefaultButton.Button1);
                                        
                                    }
                                }
                                
                            }
                            else
                            {
                                // The request itself failed, so there is no reply body to show.
                                MessageBoxManager.Show(this, Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_GENERAL, Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                        }
                        catch
                        {
                            MessageBoxManager.Show(this, Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_GENERAL, Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        
                    }));
                    
                });
                // As a background thread, the request does not keep the process running once the
                // application exits.
                _th.IsBackground = true;
                _th.Start();
            }
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Goback_Click(object sender, EventArgs e)
        {
            if (form.ContentAction != null)
            {
                // Passing null as the data tells the chooser to go back without a newly created
                // classroom.
                form.ContentAction(ClassroomChooser.CLASSROOM_LIST, null);
            }
        }



        /// <summary>
        /// 绘制边框线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewClassroom_Paint(object sender, PaintEventArgs e)
        {
            // The rectangle is one pixel smaller than the control so its right and bottom edges
            // stay visible. For example, with a width of 300 the edge is drawn at x 299.
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(255, 99, 158, 244), 1.0f), 0, 0, this.Width - 1, this.Height - 1);
        }

        private void TBBackPanel_Paint(object sender, PaintEventArgs e)
        {
            var control = sender as Panel;
            var pen = new Pen(Color.FromArgb(255, 171, 173, 173), 1.0f);
            // This frames the borderless text box, using the same one-pixel inset as the control
            // border.
            e.Graphics.DrawRectangle(pen, 0, 0, control.Width - 1, control.Height - 1);

        }

        private void ControlMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                form.MoveWithMouse();
            }
        }

        private void ControlMouseUp(object sender, MouseEventArgs e)
        {
            form.EndDrag();
        }

        private void ControlMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag. Any other button ends one that is in progress.
            if (e.Button == MouseButtons.Left)
            {
                form.BeginDrag();
            }
            else
            {
                form.EndDrag();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds the controls and applies resources for the current UI culture.
        /// ApplyResources later repeats this for the culture chosen in ResourcesManager. The OK and
        /// cancel buttons are wired to their handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NewClassroom));
            this.classNameTb = new TextBox();
            this.cancelBtn = new Button();
            this.Tips = new Label();
            this.okBtn = new Button();
            this.classroomLabel = new Label();
            this.OptionPanel = new Panel();
            this.TBBackPanel = new Panel();
            this.OptionPanel.SuspendLayout();
            this.TBBackPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // classNameTb
            // 
            resources.ApplyResources(this.classNameTb, "classNameTb");
            this.classNameTb.BackColor = Color.White;
            this.classNameTb.BorderStyle = BorderStyle.None;
            this.classNameTb.ForeColor = Color.FromArgb(51, 51, 51);
            this.classNameTb.Name = "classNameTb";
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.BackColor = Color.White;
            this.cancelBtn.FlatAppearance.BorderColor = Color.FromArgb(99, 158, 244);
            this.cancelBtn.FlatAppearance.MouseDownBackColor = Color.Silver;
            this.cancelBtn.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.cancelBtn.ForeColor = Color.FromArgb(99, 158, 244);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new EventHandler(this.Goback_Click);
            // 
            // Tips
            // 
            resources.ApplyResources(this.Tips, "Tips");
            this.Tips.ForeColor = Color.FromArgb(51, 51, 51);
            this.Tips.Name = "Tips";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.BackColor = Color.FromArgb(99, 158, 244);
            this.okBtn.FlatAppearance.BorderColor = Color.FromArgb(99, 158, 244);
            this.okBtn.ForeColor = Color.White;
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new EventHandler(this.NewClassroom_Click);
            // 
            // classroomLabel
            // 
            resources.ApplyResources(this.classroomLabel, "classroomLabel");
            this.classroomLabel.ForeColor = Color.FromArgb(102, 102, 102);
            this.classroomLabel.Name = "classroomLabel";
            // 
            // OptionPanel
            // 
            resources.ApplyResources(this.OptionPanel, "OptionPanel");
            this.OptionPanel.BackColor = Color.FromArgb(248, 248, 248);
            this.OptionPanel.Controls.Add(this.TBBackPanel);
            this.OptionPanel.Controls.Add(this.classroomLabel);
            this.OptionPanel.Controls.Add(this.okBtn);
            this.OptionPanel.Controls.Add(this.cancelBtn);
            this.OptionPanel.Name = "OptionPanel";
            // 
            // TBBackPanel
            // 
            resources.ApplyResources(this.TBBackPanel, "TBBackPanel");
            this.TBBackPanel.BackColor = Color.White;
            this.TBBackPanel.Controls.Add(this.classNameTb);
            this.TBBackPanel.Name = "TBBackPanel";
            this.TBBackPanel.Paint += new PaintEventHandler(this.TBBackPanel_Paint);
            // 
            // NewClassroom
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.Tips);
            this.Controls.Add(this.OptionPanel);
            this.Name = "NewClassroom";
            this.Load += new EventHandler(this.NewClassroom_Load);
            this.Paint += new PaintEventHandler(this.NewClassroom_Paint);
            this.OptionPanel.ResumeLayout(false);
            this.OptionPanel.PerformLayout();
            this.TBBackPanel.ResumeLayout(false);
            this.TBBackPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// The parsed reply of the new-classroom request. The click handler reads the inherited OK,
    /// Status and Msg, plus Classroom.
    /// </summary>
    public class NewClassroomRet : RainRet
    {
        public NewClassroomRet()
        {
            Status = 0;
        }

        public ClassroomRet Classroom { get; set; }
    }

    /// <summary>
    /// Id and CourseId start at -1, so a reply missing these fields leaves -1 rather than 0.
    /// </summary>
    public class ClassroomRet
    {
        public ClassroomRet()
        {
            Id = -1;
            CourseId = -1;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public int CourseId { get; set; }

        public string CourseName { get; set; }

        public string BarCode { get; set; }
    }
}
