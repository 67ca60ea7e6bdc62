/*
 * Runs a WinForms control, hosted by a ClassroomChooser, where the user picks a course and a
 * classroom, enters a lesson title and starts a lesson. On load it fetches the course list from
 * "/api/my_course" on a worker thread and binds it to the course box. It then starts a second
 * thread that downloads university logos, which are drawn beside pro course names. Choosing a
 * course rebinds the classroom box; a course with no classrooms shows one placeholder entry with
 * ID -1, which the OK handler rejects. OK posts to "/api/new_lesson" on a third thread, and on
 * success stores a RainLesson and sets the host's DialogResult to OK. Every worker checks the
 * host's CloseRequested before marshalling UI work through Invoke, and all workers are aborted
 * when the host closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;

namespace Rain.Lesson
{
    public class ClassroomList : UserControl, IDataSource
    {
        /// <summary>
        /// Added to the drop-down width as room for the vertical scroll bar when the course list
        /// scrolls (more items than MaxDropDownItems); otherwise a 10-pixel margin is used.
        /// </summary>
        private const int MAXCHARCOUNTOFDISPLAYNAME = 25;
        /// <summary>
        /// Host form; gives access to ContentAction, CloseRequested, DialogResult and the drag
        /// helpers used below.
        /// </summary>
        private ClassroomChooser form;
        private _MyCourse myCourse;
        /// <summary>
        /// One-element list holding the placeholder classroom with ID -1. It is bound to
        /// classroomBox when a course has no classrooms, and to courseBox when ApplyResources finds
        /// no courses.
        /// </summary>
        private List<_Classroom> nullClassroom;
        private Label courseLabel;
        private Label classroomLabel;
        private ComboBox courseBox;
        private ComboBox classroomBox;
        private Button cancelBtn;
        private Label Tips;
        private Button okBtn;
        private Label titleLabel;
        private TextBox titleTextBox;
        /// <summary>
        /// Copied from the UI by StartLesson so the worker thread can read the classroom and title
        /// without touching controls.
        /// </summary>
        private int classroomID;
        private string lessonTitle;
        /// <summary>
        /// Stays null until a new_lesson response reports OK; exposed through ActivingLesson.
        /// </summary>
        private RainLesson _activingLesson;
        /// <summary>
        /// Worker threads, kept in fields so Form_FormClosing can abort any that are still running.
        /// </summary>
        private System.Threading.Thread _getClassroomListThread;
        private System.Threading.Thread _startLessonThread;
        private System.Threading.Thread _downloadLogoThread;
        private Panel OptionPanel;
        private System.ComponentModel.IContainer components = null;
        private CheckBox F5checkBox;
        private Button AddClassroomButton;
        private Button AddCourseButton;
        private Panel TitleTBBackPanel;
        private Panel ClassTBBackPanel;
        private Panel CourseTBBackPanel;

        /// <summary>
        /// The host reference is needed before any handler runs, because both Form_Load and
        /// Form_FormClosing are attached to the host's events here.
        /// </summary>
        public ClassroomList(ClassroomChooser cc)
        {
            this.InitializeComponent();
            this.form = cc;
            this.nullClassroom = new List<_Classroom>();
            // ID -1 marks "no classroom"; okBtn_Click treats any negative selected value as
            // missing.
            _Classroom nullClassroom = new _Classroom(-1, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_CLASSROOMPLACEHOLDER, "");
            this.nullClassroom.Add(nullClassroom);

            this.form.Load += new EventHandler(this.Form_Load);
            this.form.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);

            // Mouse events on the control's own surface drive dragging of the host window; see the
            // drag region below.
            this.MouseDown += new MouseEventHandler(this.ControlMouseDown);
            this.MouseUp += new MouseEventHandler(this.ControlMouseUp);
            this.MouseMove += new MouseEventHandler(this.ControlMouseMove);
        }

        #region 资源管理方法

        /// <summary>
        /// 为当前控件应用程序区域化资源
        /// </summary>
        internal void ApplyResources()
        {
            // Re-applying resources resets properties to the designer's values, so user-visible
            // state is captured first and written back afterwards.
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ClassroomList));
            System.Globalization.CultureInfo ci = ResourcesManager.CurrentResourcesCulture;

            // Layout is suspended on every panel so the many property changes below cause a single
            // layout pass at the end.
            this.OptionPanel.SuspendLayout();
            this.TitleTBBackPanel.SuspendLayout();
            this.ClassTBBackPanel.SuspendLayout();
            this.CourseTBBackPanel.SuspendLayout();
            this.SuspendLayout();

            // 保存用户可能有的修改
            int index_course = -1, index_classroom = -1;
            // Selection indexes are saved only when the course box already holds items, so the
            // first call from ClassroomList_Load leaves both at -1 and skips the rebinding below.
            if (courseBox.Items.Count > 0)
            {
                index_course = courseBox.SelectedIndex;
                index_classroom = classroomBox.SelectedIndex;
            }
            bool checked_of_F5checkBox = this.F5checkBox.Checked;
            string s_of_titleTextBox = this.titleTextBox.Text;
            bool enable_of_okBtn = this.okBtn.Enabled;
            bool enable_of_OptionPanel = this.OptionPanel.Enabled;
            bool visible_of_addbutton = this.AddClassroomButton.Visible;

            resources.ApplyResources(this, "$this", ci);
            resources.ApplyResources(this.OptionPanel, "OptionPanel", ci);
            resources.ApplyResources(this.CourseTBBackPanel, "CourseTBBackPanel", ci);
            resources.ApplyResources(this.ClassTBBackPanel, "ClassTBBackPanel", ci);
            resources.ApplyResources(this.TitleTBBackPanel, "TitleTBBackPanel", ci);
            resources.ApplyResources(this.courseLabel, "courseLabel", ci);
            resources.ApplyResources(this.classroomLabel, "classroomLabel", ci);
            resources.ApplyResources(this.courseBox, "courseBox", ci);
            resources.ApplyResources(this.classroomBox, "classroomBox", ci);
            resources.ApplyResources(this.cancelBtn, "cancelBtn", ci);
            // Set again after ApplyResources so the cancel button keeps closing the host with
            // Cancel whatever the resource values hold.
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.Tips, "Tips", ci);
            resources.ApplyResources(this.okBtn, "okBtn", ci);
            resources.ApplyResources(this.titleLabel, "titleLabel", ci);
            resources.ApplyResources(this.titleTextBox, "titleTextBox", ci);
            resources.ApplyResources(this.F5checkBox, "F5checkBox", ci);
            resources.ApplyResources(this.AddClassroomButton, "AddClassroomButton", ci);
            resources.ApplyResources(this.AddCourseButton, "AddCourseButton", ci);


            // Rebuilds the placeholder so its display text follows the newly selected culture.
            nullClassroom[0] = new _Classroom(-1, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_CLASSROOMPLACEHOLDER, ""); // 重设无班级的标志符；其实 是多此一举

            // 还原用户可能有的修改
            if (this.OptionPanel.Enabled != enable_of_OptionPanel)
                this.OptionPanel.Enabled = enable_of_OptionPanel;

            if (this.AddClassroomButton.Visible != visible_of_addbutton)
                this.AddClassroomButton.Visible = visible_of_addbutton;

            if (this.F5checkBox.Checked != checked_of_F5checkBox)
                this.F5checkBox.Checked = checked_of_F5checkBox;

            // An empty saved title is not written back, so resource text cannot be overwritten by
            // a blank value.
            if (!String.IsNullOrEmpty(s_of_titleTextBox))
                this.titleTextBox.Text = s_of_titleTextBox;

            if (this.okBtn.Enabled != enable_of_okBtn)
                this.okBtn.Enabled = enable_of_okBtn;

            // Tips is restored to match the state: chooser prompt when OK is usable, "starting
            // lesson" text while the start thread is still alive, and the resource value
            // otherwise.
            if (enable_of_okBtn)
                this.Tips.Text = Rain.Properties.Resources.String_LESSONCLASSROOM_TITLETEXT_CLASSROOMCHOOSER;
            else if (this._startLessonThread != null && this._startLessonThread.IsAlive)
                this.Tips.Text = Rain.Properties.Resources.String_LESSONCLASSROOM_TITLETEXT_STARTLESSON;


            // Rebinding the DataSource raises DataSourceChanged, which calls refreshClassroomList
            // and rebinds classroomBox. That is why the classroom index can only be restored after
            // the course index.
            if (index_course >= 0)
            {
                if (myCourse != null && myCourse.Courses != null && myCourse.Courses.Count>0)
                    courseBox.DataSource = myCourse.Courses;
                else
                    courseBox.DataSource = nullClassroom;
                courseBox.DisplayMember = "Name";
                courseBox.ValueMember = "ID";
                courseBox.SelectedIndex = index_course;
                classroomBox.SelectedIndex = index_classroom;
            }

            // Resume order mirrors the suspend order above; PerformLayout then applies the
            // deferred layout once.
            this.OptionPanel.ResumeLayout(false);
            this.OptionPanel.PerformLayout();
            this.TitleTBBackPanel.ResumeLayout(false);
            this.TitleTBBackPanel.PerformLayout();
            this.ClassTBBackPanel.ResumeLayout(false);
            this.CourseTBBackPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion


        #region 事件处理

        /// <summary>
        /// 当用户尝试关闭宿主窗体时，调整此窗体和宿主窗体的关闭流程
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 确定可以取消了
            if (this._getClassroomListThread != null && this._getClassroomListThread.IsAlive)
            {
                // Abort stops a worker blocked in a network call so it cannot Invoke into a form
                // that is closing. The field is cleared so later checks see no live thread.
                this._getClassroomListThread.Abort();
                this._getClassroomListThread = null;
            }
            if (this._startLessonThread != null && this._startLessonThread.IsAlive)
            {
                this._startLessonThread.Abort();
                this._startLessonThread = null;
            }
            if (this._downloadLogoThread != null && this._downloadLogoThread.IsAlive)
            {
                this._downloadLogoThread.Abort();
                this._downloadLogoThread = null;
            }
        }

        /// <summary>
        /// 当窗体加载完毕时，以当前演示文稿的标题填充标题框
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            try
            {
                // Any exception while reading the active presentation is swallowed, leaving the
                // title box as it was.
                Microsoft.Office.Interop.PowerPoint.Presentation curPre = Globals.ThisAddIn.Application.ActivePresentation;
                if (curPre != null)
                    titleTextBox.Text = Utils.GetPresentationTitle(curPre);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 加载课程列表控件
        /// </summary>
        private void ClassroomList_Load(object sender, EventArgs e)
        {
            // 窗体加载时本地化自身
            this.ApplyResources();
            // CultureChanged is a static event, so it holds a reference to this control;
            // Form_FormClosed removes the handler when the host closes.
            ResourcesManager.CultureChanged += new EventHandler(this.ResourcesManager_CultureChanged);
            this.form.FormClosed += new FormClosedEventHandler(this.Form_FormClosed);

            // 控件默认按钮不可用
            this.okBtn.Enabled = false;
            this.OptionPanel.Enabled = false;

            // GetClassroomList
            this._getClassroomListThread = new System.Threading.Thread(this.getClassroomList);
            // The request runs off the UI thread because PostJSON is given a timeout of 100000,
            // which would freeze the dialog while it waits.
            this._getClassroomListThread.Start();
        }

        /// <summary>
        /// 窗口关闭后退订语言资源处理事件
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing a newly created delegate works because delegates for the same method on the
            // same target compare equal.
            ResourcesManager.CultureChanged -= new EventHandler(this.ResourcesManager_CultureChanged);
        }

        /// <summary>
        /// 处理语言资源更新的消息
        /// </summary>
        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            this.ApplyResources();
        }

        /// <summary>
        /// 刷新课堂列表控件的用户界面
        /// </summary>
        private void getClassroomList()
        {
            // Runs on a worker thread: it only builds and sends the request, and every control
            // change goes through Invoke below.
            var postJSON = new { UserID = Globals.ThisAddIn.ActiveUser.UserID, Auth = Globals.ThisAddIn.ActiveUser.Auth, Version = "1.2", Culture = ResourcesManager.CurrentUsedCultureName };
            CallRet postRet = null;
            postRet = Utils.PostJSON("/api/my_course", postJSON, 100000, 0, 0);

            // If the host is already closing, the result is dropped instead of touching disposed
            // controls.
            if (this.form.CloseRequested)  // 宿主窗体已请求关闭
                return;

            this.Invoke(new MethodInvoker(() =>
            {
                // RefreshingUI is set for the whole update and cleared on every path out of the
                // lambda, including the early return for an empty list.
                this.form.RefreshingUI = true;

                this.OptionPanel.Enabled = true;

                // 默认从服务器获取不到列表
                bool failed = false;

                // 如果呼叫服务器成功
                if (postRet != null && postRet.OK)
                {
                    try
                    {
                        // Deserialization either yields a course list or, when Courses is missing,
                        // falls through to reading the body as an error reply. Any exception in
                        // either step marks the call as failed.
                        myCourse = JsonConvert.DeserializeObject<_MyCourse>(postRet.Response);
                        if (myCourse != null && myCourse.Courses != null)
                        {
                            if (myCourse.Courses.Count == 0)    // 如果列表中没有课堂，显示「加课堂界面」
                            {
                                // With zero courses the host switches to its welcome page, and no
                                // course box or error is shown.
                                form.ContentAction?.Invoke(ClassroomChooser.WELCOME_PAGE, null);
                                form.RefreshingUI = false;
                                return;
                            }
                            else
                            {
                                // Setting DataSource raises DataSourceChanged, so the classroom
                                // box is filled for the first course before DisplayMember and
                                // ValueMember are set.
                                courseBox.DataSource = myCourse.Courses;
                                courseBox.DisplayMember = "Name";
                                courseBox.ValueMember = "ID";

                                Tips.Text = Rain.Properties.Resources.String_LESSONCLASSROOM_TITLETEXT_CLASSROOMCHOOSER;
                                ResetCourseBoxDropDownWidth();

                                // Logos are fetched only after the list is bound, because
                                // DownloadLogos reads myCourse and repaints courseBox.
                                this._downloadLogoThread = new System.Threading.Thread(DownloadLogos);
                                this._downloadLogoThread.Start();
                            }
                        }
                        else// 呼叫服务器成功后，自身的响应失败
                        {
                            RainRet ret = new RainRet();
                            // When the reply lacks a course list, the body is read as a generic
                            // result and its Msg is shown, then the host is cancelled.
                            JsonConvert.PopulateObject(postRet.Response, ret);

                            MessageBoxManager.Show(this, ret.Msg, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            this.form.DialogResult = DialogResult.Cancel;
                        }
                    }
                    catch
                    {    // 呼叫服务器成功后，自身的响应失败
                        failed = true;
                    }
                }
                else
                {   // 呼叫服务器失败后，处理
                    failed = true;
                }

                // Both a failed call and an unreadable reply end with the same generic error and
                // close the host with Cancel.
                if (failed)
                {
                    MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_ERRORMSG_GETCOURSEANDCLASSROOMFAILED, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.form.DialogResult = DialogResult.Cancel;
                }

                this.form.RefreshingUI = false;
            }));
        }

        /// <summary>
        /// 课程下拉表列表更新后，同时刷新课堂列表框
        /// </summary>
        private void courseBox_DataSourceChanged(object sender, EventArgs e)
        {
            // Both the DataSourceChanged and SelectedValueChanged handlers delegate here, so any
            // rebinding or selection change refills the classroom list.
            this.refreshClassroomList();
        }

        /// <summary>
        /// 课程下拉表选择后，同时刷新课堂列表框
        /// </summary>
        private void courseBox_SelectedValueChanged(object sender, EventArgs e)
        {
            this.refreshClassroomList();
        }

        /// <summary>
        /// 刷新课堂制下拉表。依据选中的课程的声明，“加入课堂”必须与“创建课堂”分开，即区分专业版和非专业版
        /// </summary>
        private void refreshClassroomList()
        {
            // SelectedValue is null while the course box has no items or no ValueMember yet, in
            // which case nothing changes.
            if (courseBox.SelectedValue != null)
            {
                try
                {
                    // Despite the name, this holds the selected course's ID, because courseBox
                    // uses the course ID as ValueMember.
                    int classroom_ID = (int)courseBox.SelectedValue;
                    foreach (_Course c in myCourse.Courses)
                        try
                        {
                            if (c.ID == classroom_ID)
                            {
                                // The add-classroom button is shown only for non-pro courses, and
                                // is written only when its state actually changes.
                                if (AddClassroomButton.Visible == c.Is_Pro)
                                    AddClassroomButton.Visible = !c.Is_Pro;

                                // Clearing the DataSource first drops the previous course's list;
                                // OK is disabled until classrooms are confirmed.
                                classroomBox.DataSource = null;
                                classroomBox.DropDownWidth = classroomBox.Width;

                                if (okBtn.Enabled)
                                    okBtn.Enabled = false;

                                if (c.Classrooms == null || c.Classrooms.Count == 0)  // 当没有课堂的时候，都需要列出一行提示字样：“暂无”
                                {
                                    // A course with no classrooms gets the placeholder, so the box
                                    // shows a hint and OK stays disabled. For example, a course
                                    // whose Classrooms is empty leaves classroomBox showing the
                                    // placeholder with value -1.
                                    classroomBox.DataSource = nullClassroom;
                                    classroomBox.DisplayMember = "Name";
                                    classroomBox.ValueMember = "ID";
                                    ResetClassroomBoxDropDownWidth();
                                    return;
                                }
                                else
                                {
                                    classroomBox.DataSource = c.Classrooms;
                                    classroomBox.DisplayMember = "Name";
                                    classroomBox.ValueMember = "ID";

                                    // The course's CurrentClassroom, if set, becomes the default
                                    // choice; SelectedItem matches it against the bound list.
                                    if (c.CurrentClassroom != null)
                                        classroomBox.SelectedItem = c.CurrentClassroom;

                                    okBtn.Enabled = true;
                                    ResetClassroomBoxDropDownWidth();
                                    // Course IDs are expected to be unique, so the scan stops at
                                    // the first match.
                                    break;
                                }
                            }
                        }
                        catch
                        {
                        }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 设置 课程列表 下拉框内容大小，以便显示完全 期望使用的函数。在用户切换视图或者学堂数据更新后调用
        /// </summary>
        private void ResetCourseBoxDropDownWidth()
        {
            // Any drawing or cast failure falls back to making the drop-down as wide as the box
            // itself.
            try
            {
                if (courseBox.Items.Count > 0)
                {
                    System.Drawing.Graphics g = this.CreateGraphics();
                    float ms, maxWidth = 0;
                    for (int i = 0; i < courseBox.Items.Count; i++)
                    {
                        // Each item's width is its text width plus, when a logo exists, the logo
                        // scaled to 80% of the item height. Example: text 120.3, ItemHeight 20 and
                        // a 40x20 logo give 16 * 40 / 20 = 32, so 152.3.
                        ms = g.MeasureString((courseBox.Items[i] as _Course).Name, courseBox.Font).Width;
                        Image logo = (courseBox.Items[i] as _Course).UniversityLogoImage;
                        if (logo != null)
                        {
                            float itemLogoHeight = courseBox.ItemHeight * 0.8f;
                            ms += itemLogoHeight * logo.Width / logo.Height;
                        }

                        if (maxWidth < ms)
                            maxWidth = ms;
                    }

                    // Continuing the example, Ceiling(152.3) = 153, plus 10 gives 163, or plus 25
                    // when the list scrolls (IntegralHeight false and more items than
                    // MaxDropDownItems).
                    int newWidth = (int)Math.Ceiling(maxWidth) + (courseBox.IntegralHeight == false && courseBox.Items.Count > courseBox.MaxDropDownItems ? MAXCHARCOUNTOFDISPLAYNAME : 10); // 最后一个数字是下拉列表中条目自动出现的竖向滚动条的宽度，如果间距较小，滚动条就会盖住文字

                    // The drop-down is never narrower than the box, and DropDownWidth is only ever
                    // increased here, never shrunk.
                    if (courseBox.Width > newWidth)
                        newWidth = courseBox.Width;

                    if (courseBox.DropDownWidth < newWidth)
                        courseBox.DropDownWidth = newWidth;
                }
                else
                {
                    courseBox.DropDownWidth = courseBox.Width;
                }
            }
            catch
            {
                courseBox.DropDownWidth = courseBox.Width;
            }
        }

        /// <summary>
        /// 加载课程的LOGO
        /// </summary>
        private void DownloadLogos()
        {
            // Runs on its own thread; it writes UniversityLogoImage on the shared course objects,
            // which courseBox_DrawItem reads on the UI thread.
            if (myCourse != null && myCourse.Courses != null)
            {
                // Courses sharing a logo URL share one Bitmap, so each distinct URL is downloaded
                // at most once per run.
                Dictionary<string, Bitmap> cache = new Dictionary<string, Bitmap>();
                byte[] bytes = null;
                Bitmap bmp = null;
                bool download_ok = false;
                for(int i = 0; i < myCourse.Courses.Count; i++)
                {
                    _Course c = myCourse.Courses[i];
                    // Only pro courses with a logo URL are fetched; the rest keep a null image and
                    // draw as text only.
                    if (c.Is_Pro && !String.IsNullOrEmpty(c.University_Logo))
                    {
                        download_ok = false;
                        bytes = null;
                        bmp = null;
                        try
                        {
                            if (cache.ContainsKey(c.University_Logo))   // 先从缓存中读取图片
                            {
                                c.UniversityLogoImage = cache[c.University_Logo];
                                download_ok = true;
                            }
                            else
                            {
                                bytes = Utils.DownloadData(c.University_Logo);   // 缓存中没有，则下载
                                if (bytes != null && bytes.Length > 0)
                                {
                                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes))
                                    {
                                        // GDI+ Bitmaps made from a stream may need that stream to
                                        // stay open, so a copy that does not depend on the stream
                                        // is kept.
                                        using (Bitmap src = new Bitmap(ms))
                                            bmp = new Bitmap(src);
                                        c.UniversityLogoImage = bmp;
                                        cache[c.University_Logo] = bmp;
                                    }
                                    download_ok = true;
                                }
                            }

                            // A repaint is requested only when the updated item could be on
                            // screen: the list is open or it is the selected item. Invoke waits
                            // for the UI thread, so i is still the index just processed.
                            if (download_ok)
                            {
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    try
                                    {
                                        if (this.courseBox.DroppedDown || this.courseBox.SelectedIndex == i)
                                        {
                                            courseBox.Invalidate();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 绘制课程列表项目。让课堂列表项目呈现图片logo和自动切换颜色的效果
        /// </summary>
        private void courseBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 arrives when the box has no item to draw, so nothing is drawn.
            if (e.Index >= 0)
            {
                _Course thisCourse = this.courseBox.Items[e.Index] as _Course;
                if (thisCourse != null)
                {
                    string name = thisCourse.Name;
                    e.DrawBackground();

                    // Selected items are drawn in white over the highlight background painted by
                    // DrawBackground.
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        e.Graphics.DrawString(name, this.courseBox.Font, new SolidBrush(Color.White), e.Bounds);
                    }
                    else
                    {
                        e.Graphics.DrawString(name, this.courseBox.Font, new SolidBrush(this.courseBox.ForeColor), e.Bounds);
                    }

                    if (thisCourse.Is_Pro)
                    {
                        SizeF ss = e.Graphics.MeasureString(name, this.courseBox.Font);

                        // The logo is drawn only if the text leaves room within the item bounds.
                        if (e.Bounds.Width > ss.Width)
                        {
                            Image logo = thisCourse.UniversityLogoImage;
                            if (logo != null)
                            {
                                // The logo takes 80% of the item height, centered vertically by a
                                // 10% top offset, and sits right after the text. Example: bounds
                                // height 20 gives a 16-pixel logo starting 2 pixels below the top.
                                float logoHeight = e.Bounds.Height * 0.8f;
                                float pointY = e.Bounds.Top + e.Bounds.Height / 10f;
                                float pointW = logoHeight * logo.Width / logo.Height;
                                float pointX = e.Bounds.Left + ss.Width;

                                e.Graphics.DrawImage(logo, pointX, pointY, pointW, logoHeight);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 控件给定一个窗体和开始讲课参数后，开始讲课，调用开始讲课API
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // 检查所选参数
            if (courseBox.SelectedValue == null)
            {
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_START_COURSENAMEMISSED, Rain.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            // A negative value means the placeholder is selected, so the course has no real
            // classroom to start.
            if (classroomBox.SelectedValue == null || (int)classroomBox.SelectedValue < 0) // -1为占位符，表示没有有效的课堂
            {
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_START_CLASSROOMMISSED, Rain.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            if (titleTextBox.Text.Trim().Length == 0)
            {
                MessageBoxManager.Show(this, Rain.Properties.Resources.String_LESSONCLASSROOM_INFORMATION_START_TITLEMISSED, Rain.Properties.Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                titleTextBox.Focus();
                return;
            }

            // The network check comes last, so input problems are reported first even when
            // offline.
            if (!Globals.ThisAddIn.RainMessager.IsNetworkOK)
            {
                MessageBoxManager.Show(Rain.Properties.Resources.String_SERVER_ERRORMSG_CONNECTFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            // 如果参数无误
            this.StartLesson();
        }

        /// <summary>
        /// 当参数满足条件之后「开始讲课」
        /// </summary>
        private void StartLesson()
        {
            // 保留起来，后面会用到。直接用用户界面上的控件获取值不再可行
            classroomID = (int)classroomBox.SelectedValue;
            // The trimmed title is what gets sent, matching the emptiness check in okBtn_Click.
            lessonTitle = titleTextBox.Text.Trim();
            _activingLesson = null;

            Tips.Text = Rain.Properties.Resources.String_LESSONCLASSROOM_TITLETEXT_STARTLESSON;
            // OK is disabled while the request runs, so a second click cannot start a second
            // lesson; it is re-enabled only on failure.
            okBtn.Enabled = false;

            this._startLessonThread = new System.Threading.Thread(() =>
            {
                var postJSON = new { UserID = Globals.ThisAddIn.ActiveUser.UserID, Auth = Globals.ThisAddIn.ActiveUser.Auth, Version = "1.2", Culture = ResourcesManager.CurrentUsedCultureName, ClassroomID = classroomID, Title = lessonTitle };
                CallRet postRet = null;
                postRet = Utils.PostJSON("/api/new_lesson", postJSON, 100000, 0, 0);

                // Starts as failed and is cleared only when the reply reports OK. A call that
                // fails outright shows no message and just restores the prompt and the OK button.
                bool failed = true;

                if (this.form.CloseRequested)  // 宿主窗体已请求关闭
                    return;

                this.Invoke(new MethodInvoker(() =>
                {
                    if (postRet != null && postRet.OK)
                    {
                        try
                        {
                            NewLessonRet ret = new NewLessonRet();
                            JsonConvert.PopulateObject(postRet.Response, ret);

                            if (ret.OK)
                            {
                                // The lesson is built from the copied fields plus the ID, URL,
                                // invite code and QR text from the reply.
                                this._activingLesson = new RainLesson(lessonTitle, ret.ID, classroomID, ret.URL, ret.InviteCode, ret.QRCodeText);
                                failed = false;
                            }
                            else
                            {
                                MessageBoxManager.Show(this, ret.Msg, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                        }
                        catch
                        {
                            MessageBoxManager.Show(this, Rain.Properties.Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }

                    if (failed)
                    {
                        Tips.Text = Rain.Properties.Resources.String_LESSONCLASSROOM_TITLETEXT_CLASSROOMCHOOSER;
                        okBtn.Enabled = true;
                    }
                    else
                    {
                        // Setting DialogResult closes the modal host, and the caller can then read
                        // ActivingLesson and F5checkBoxChecked.
                        this.form.DialogResult = DialogResult.OK;
                    }

                }));
            });
            this._startLessonThread.Start();
        }

        /// <summary>
        /// 取消按钮回调。如果不取消按钮回调，在它的设计视图中，双击后会自动生成对应的回调函数
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 报告界面中 F5 复选框是否选中
        /// </summary>
        public bool F5checkBoxChecked
        {
            get
            {
                // Read by the host after the dialog closes; the designer checks it by default.
                return this.F5checkBox.Checked;
            }
        }

        /// <summary>
        /// 报告ClassroomList的操作。界面中的「开始讲课」
        /// </summary>
        public RainLesson ActivingLesson
        {
            get
            {
                // Non-null only after StartLesson succeeded.
                return this._activingLesson;
            }
        }
        #endregion

        #region TempFrame 引导的设置

        /// <summary>
        /// 设置外部传入的数据。传入课程时更新课程列表，否则在没有任何课程时关闭宿主窗体
        /// </summary>
        /// <param name="source"></param>
        public void SetDataSource(object source)
        {
            // Called through IDataSource by the host, for example when the add-course page
            // returns. A _Course argument is merged into the list; anything else closes the host
            // with Cancel when no courses are loaded.
            if(source != null && source is _Course)
            {
                SetCourseData(source as _Course);
            }
            else if (myCourse == null || myCourse.Courses == null || myCourse.Courses.Count == 0)
            {
                if (this.form != null)
                    this.form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// 「加课堂界面」中的提交课程告知课程列表。内部函数，非接口
        /// </summary>
        /// <param name="course"> 新课程 </param>
        private void SetCourseData(_Course course)
        {
            // Unbinding first lets the list be reordered without the box reacting to each change.
            courseBox.DataSource = null;

            // Puts the course at index 0. If found later (i = 3), it is removed then inserted at
            // 0; if absent (i = -1), it is inserted at 0; if already first (i = 0), nothing moves.
            // The remove step assumes myCourse is already loaded.
            int i = myCourse.Courses.IndexOf(course);
            if (i > 0)
                myCourse.Courses.Remove(course);

            if (i != 0)
                myCourse.Courses.Insert(0, course);

            courseBox.DataSource = myCourse.Courses;
            courseBox.DisplayMember = "Name";
            courseBox.ValueMember = "ID";
            courseBox.SelectedItem = course;    // 加入课堂，默认选择第一门课程即新添加的课堂

            // OK is enabled here without checking the course's classrooms; binding the list
            // already ran refreshClassroomList, and the assignment here then sets OK to true.
            okBtn.Enabled = true;
            Tips.Text = Rain.Properties.Resources.String_LESSONCLASSROOM_TITLETEXT_CLASSROOMCHOOSER;
        }

        /// <summary>
        /// 教师端「添加课程」按钮点击后的，回调函数
        /// </summary>
        private void AddCourse_Click(object sender, EventArgs e)
        {
            // Both add buttons send NEW_COURSE to the host; what differs is the payload, here the
            // whole course list.
            this.form.ContentAction?.Invoke(ClassroomChooser.NEW_COURSE, myCourse);    // 提交项设置为 myCourse，是为了记录已有课程，确保没有课程重复
        }

        /// <summary>
        /// 教师端「添加课堂」按钮点击后的，回调函数
        /// </summary>
        private void AddClassroom_Click(object sender, EventArgs e)
        {
            // Passes the selected _Course, so the host can add a classroom to an existing course
            // and hand it back through SetDataSource.
            this.form.ContentAction?.Invoke(ClassroomChooser.NEW_COURSE, courseBox.SelectedItem);    // 提交项设置为 当前选中课程，以便在原有课程基础上添加课堂
        }
        #endregion

        #region UI设计界面

        /// <summary>
        /// 绘制课堂列表项目。让课堂列表项目呈现图片logo和自动切换颜色的效果
        /// </summary>
        private void classroomBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Same drawing scheme as courseBox_DrawItem, without logos; the text uses courseBox's
            // font.
            if (e.Index >= 0)
            {
                _Classroom thisClassroom = this.classroomBox.Items[e.Index] as _Classroom;
                if (thisClassroom != null)
                {
                    string name = thisClassroom.Name;
                    e.DrawBackground();
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        e.Graphics.DrawString(name, this.courseBox.Font, new SolidBrush(Color.White), e.Bounds);
                    }
                    else
                    {
                        e.Graphics.DrawString(name, this.courseBox.Font, new SolidBrush(this.classroomBox.ForeColor), e.Bounds);
                    }
                }
            }
        }

        /// <summary>
        /// 设置 课堂列表 下拉框内容大小，以便显示完全 期望使用的函数。在用户切换视图或者学堂数据更新后调用
        /// </summary>
        private void ResetClassroomBoxDropDownWidth()
        {
            try
            {
                if (classroomBox.Items.Count > 0)
                {
                    // The width calculation is left to Utils.ResetComboBoxDropDownWidth; on error
                    // or when empty, the box's own width is used.
                    Utils.ResetComboBoxDropDownWidth(this.classroomBox, this.CreateGraphics());
                }
                else
                {
                    classroomBox.DropDownWidth = classroomBox.Width;
                }
            }
            catch
            {
                classroomBox.DropDownWidth = classroomBox.Width;
            }
        }

        #region 控件样式绘制
        /// <summary>
        /// 控制绘制
        /// </summary>
        private void ClassroomList_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 1-pixel border; Width - 1 and Height - 1 keep the right and bottom edges
            // inside the control, since DrawRectangle covers one pixel past the given size.
            e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 99, 158, 244), 1), 0, 0, this.Width - 1, this.Height - 1);
        }

        /// <summary>
        /// 文字框控制绘制
        /// </summary>
        private void TBBackPanel_Paint(object sender, PaintEventArgs e)
        {
            // Shared by the three back panels, which frame the borderless text box and combo boxes
            // with a grey 1-pixel outline.
            Panel P = sender as Panel;
            Pen p = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 171, 173, 173), 1);
            e.Graphics.DrawRectangle(p, 0, 0, P.Width - 1, P.Height - 1);
        }

        /// <summary>
        /// 设置关闭按钮背景图片
        /// </summary>
        private void cancelBtn_MouseEnter(object sender, EventArgs e)
        {
            // Hover swaps in the highlighted close image; MouseLeave restores the normal one.
            this.cancelBtn.BackgroundImage = Rain.Properties.Resources.close_dialog_hover;
        }

        /// <summary>
        /// 设置关闭按钮背景图片
        /// </summary>
        private void cancelBtn_MouseLeave(object sender, EventArgs e)
        {
            this.cancelBtn.BackgroundImage = Rain.Properties.Resources.close_dialog;
        }

        #region 控件内容拖动实现
        /// <summary>
        /// 鼠标移动处理
        /// </summary>
        private void ControlMouseMove(object sender, MouseEventArgs e)
        {
            // Drag follows the host's protocol: left press calls BeginDrag, move with left held
            // calls MoveWithMouse, and release or any other button press calls EndDrag.
            if (e.Button == MouseButtons.Left)
            {
                this.form.MoveWithMouse();
            }
        }

        /// <summary>
        /// 鼠标释放处理
        /// </summary>
        private void ControlMouseUp(object sender, MouseEventArgs e)
        {
            this.form.EndDrag();
        }

        /// <summary>
        /// 鼠标点下处理
        /// </summary>
        private void ControlMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.form.BeginDrag();
            }
            else
            {
                this.form.EndDrag();
            }
        }
        #endregion
        #endregion

        #region 组件设计器自动生成的函数
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is created only by designer code that needs it, so it may be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Both combo boxes are owner-drawn with fixed item height and
        /// DropDownList style, which is why the DrawItem handlers above do all item rendering and
        /// only bound items can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassroomList));
            this.courseLabel = new System.Windows.Forms.Label();
            this.classroomLabel = new System.Windows.Forms.Label();
            this.courseBox = new System.Windows.Forms.ComboBox();
            this.classroomBox = new System.Windows.Forms.ComboBox();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.Tips = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.titleLabel = new System.Windows.Forms.Label();
            this.titleTextBox = new System.Windows.Forms.TextBox();
            this.OptionPanel = new System.Windows.Forms.Panel();
            this.TitleTBBackPanel = new System.Windows.Forms.Panel();
            this.ClassTBBackPanel = new System.Windows.Forms.Panel();
            this.CourseTBBackPanel = new System.Windows.Forms.Panel();
            this.AddCourseButton = new System.Windows.Forms.Button();
            this.AddClassroomButton = new System.Windows.Forms.Button();
            this.F5checkBox = new System.Windows.Forms.CheckBox();
            this.OptionPanel.SuspendLayout();
            this.TitleTBBackPanel.SuspendLayout();
            this.ClassTBBackPanel.SuspendLayout();
            this.CourseTBBackPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // courseLabel
            // 
            resources.ApplyResources(this.courseLabel, "courseLabel");
            this.courseLabel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.courseLabel.Name = "courseLabel";
            // 
            // classroomLabel
            // 
            resources.ApplyResources(this.classroomLabel, "classroomLabel");
            this.classroomLabel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.classroomLabel.Name = "classroomLabel";
            // 
            // courseBox
            // 
            resources.ApplyResources(this.courseBox, "courseBox");
            this.courseBox.BackColor = System.Drawing.Color.White;
            this.courseBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.courseBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courseBox.FormattingEnabled = true;
            this.courseBox.Name = "courseBox";
            this.courseBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.courseBox_DrawItem);
            this.courseBox.DataSourceChanged += new System.EventHandler(this.courseBox_DataSourceChanged);
            this.courseBox.SelectedValueChanged += new System.EventHandler(this.courseBox_SelectedValueChanged);
            // 
            // classroomBox
            // 
            resources.ApplyResources(this.classroomBox, "classroomBox");
            this.classroomBox.BackColor = System.Drawing.Color.White;
            this.classroomBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.classroomBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.classroomBox.FormattingEnabled = true;
            this.classroomBox.Name = "classroomBox";
            this.classroomBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.classroomBox_DrawItem);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BackgroundImage = global::Rain.Properties.Resources.close_dialog;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.cancelBtn.FlatAppearance.BorderSize = 0;
            this.cancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            this.cancelBtn.MouseEnter += new System.EventHandler(this.cancelBtn_MouseEnter);
            this.cancelBtn.MouseLeave += new System.EventHandler(this.cancelBtn_MouseLeave);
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
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.titleLabel.Name = "titleLabel";
            // 
            // textBox that saves topic name
            // 
            resources.ApplyResources(this.titleTextBox, "titleTextBox");
            this.titleTextBox.BackColor = System.Drawing.Color.White;
            this.titleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.titleTextBox.Name = "titleTextBox";
            // 
            // OptionPanel
            // 
            resources.ApplyResources(this.OptionPanel, "OptionPanel");
            this.OptionPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.OptionPanel.Controls.Add(this.TitleTBBackPanel);
            this.OptionPanel.Controls.Add(this.ClassTBBackPanel);
            this.OptionPanel.Controls.Add(this.CourseTBBackPanel);
            this.OptionPanel.Controls.Add(this.AddCourseButton);
            this.OptionPanel.Controls.Add(this.classroomLabel);
            this.OptionPanel.Controls.Add(this.AddClassroomButton);
            this.OptionPanel.Controls.Add(this.courseLabel);
            this.OptionPanel.Controls.Add(this.F5checkBox);
            this.OptionPanel.Controls.Add(this.okBtn);
            this.OptionPanel.Controls.Add(this.titleLabel);
            this.OptionPanel.Name = "OptionPanel";
            // 
            // TitleTBBackPanel
            // 
            resources.ApplyResources(this.TitleTBBackPanel, "TitleTBBackPanel");
            this.TitleTBBackPanel.BackColor = System.Drawing.Color.White;
            this.TitleTBBackPanel.Controls.Add(this.titleTextBox);
            this.TitleTBBackPanel.Name = "TitleTBBackPanel";
            this.TitleTBBackPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TBBackPanel_Paint);
            // 
            // textbbox that the storage the name of classroom
            // 
            resources.ApplyResources(this.ClassTBBackPanel, "ClassTBBackPanel");
            this.ClassTBBackPanel.BackColor = System.Drawing.Color.White;
            this.ClassTBBackPanel.Controls.Add(this.classroomBox);
            this.ClassTBBackPanel.Name = "ClassTBBackPanel";
            this.ClassTBBackPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TBBackPanel_Paint);
            // 
            // textbox that saving the number of course
            // 
            resources.ApplyResources(this.CourseTBBackPanel, "CourseTBBackPanel");
            this.CourseTBBackPanel.BackColor = System.Drawing.Color.White;
            this.CourseTBBackPanel.Controls.Add(this.courseBox);
            this.CourseTBBackPanel.Name = "CourseTBBackPanel";
            this.CourseTBBackPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TBBackPanel_Paint);
            // 
            // AddCourseButton
            // 
            resources.ApplyResources(this.AddCourseButton, "AddCourseButton");
            this.AddCourseButton.BackgroundImage = global::Rain.Properties.Resources.new_course;
            this.AddCourseButton.FlatAppearance.BorderSize = 0;
            this.AddCourseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.AddCourseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.AddCourseButton.Name = "AddCourseButton";
            this.AddCourseButton.UseVisualStyleBackColor = true;
            this.AddCourseButton.Click += new System.EventHandler(this.AddCourse_Click);
            // 
            // AddClassroomButton
            // 
            resources.ApplyResources(this.AddClassroomButton, "AddClassroomButton");
            this.AddClassroomButton.BackgroundImage = global::Rain.Properties.Resources.new_course;
            this.AddClassroomButton.FlatAppearance.BorderSize = 0;
            this.AddClassroomButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.AddClassroomButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.AddClassroomButton.Name = "AddClassroomButton";
            this.AddClassroomButton.UseVisualStyleBackColor = true;
            this.AddClassroomButton.Click += new System.EventHandler(this.AddClassroom_Click);
            // 
            // F5checkBox
            // 
            resources.ApplyResources(this.F5checkBox, "F5checkBox");
            this.F5checkBox.Checked = true;
            this.F5checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.F5checkBox.ForeColor = System.Drawing.Color.FromArgb(74, 74, 74);
            this.F5checkBox.Name = "F5checkBox";
            this.F5checkBox.UseVisualStyleBackColor = true;
            // 
            //"this" is whole form; therefore, it is contain topic classroom and choosing course
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.Tips);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.OptionPanel);
            this.Name = "ClassroomList";
            this.Load += new System.EventHandler(this.ClassroomList_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ClassroomList_Paint);
            this.OptionPanel.ResumeLayout(false);
            this.OptionPanel.PerformLayout();
            this.TitleTBBackPanel.ResumeLayout(false);
            this.TitleTBBackPanel.PerformLayout();
            this.ClassTBBackPanel.ResumeLayout(false);
            this.CourseTBBackPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
