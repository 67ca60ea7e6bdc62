/*
 * A panel whose button asks the owning ClassroomChooser to start a new course, and which also acts
 * as a drag handle for that chooser. The constructor stores the chooser and wires the mouse
 * events. Load applies the localized resources and subscribes to the static
 * ResourcesManager.CultureChanged event. When the chooser form closes, the control unsubscribes
 * again, so the static event no longer holds a reference to it. A left-button press, move and
 * release call BeginDrag, MoveWithMouse and EndDrag on the chooser.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Rain.Lesson
{
    public partial class NullCourseTip : UserControl
    {

        /// <summary>
        /// cc must not be null: Load subscribes to its FormClosed event, and every mouse handler
        /// and the button call into it.
        /// </summary>
        public NullCourseTip(ClassroomChooser cc)
        {
            InitializeComponent();
            this.form = cc;
            this.MouseDown += ControlMouseDown;
            this.MouseUp += ControlMouseUp;
            this.MouseMove += ControlMouseMove;
        }

        private void NullCourseTip_Load(object sender, EventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
            this.form.FormClosed += Form_FormClosed;
        }

        void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        void ResourcesManager_CultureChanged(object sender, System.EventArgs e)
        {
            ApplyResources();
        }

        internal void ApplyResources()
        {
            // Reapplies the resource values to each child and to the control itself for
            // ResourcesManager's current culture; suspending layout applies all the changes in one
            // layout pass.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NullCourseTip));
            System.Globalization.CultureInfo resourceCulture = ResourcesManager.CurrentResourcesCulture;
            this.SuspendLayout();
            resources.ApplyResources(this.PicPanel, "PicPanel", resourceCulture);
            resources.ApplyResources(this.TitleLabel, "TitleLabel", resourceCulture);
            resources.ApplyResources(this.TipLabel, "TipLabel", resourceCulture);
            resources.ApplyResources(this.NewBtn, "NewBtn", resourceCulture);
            resources.ApplyResources(this, "$this", resourceCulture);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        void NewBtn_Click(object sender, System.EventArgs e)
        {
            // ContentAction is a delegate on the chooser; if nothing is assigned to it, the click
            // does nothing.
            if (form.ContentAction != null)
            {
                form.ContentAction(ClassroomChooser.NEW_COURSE, null);
            }
        }


        private ClassroomChooser form;

        private void ControlMouseMove(object sender, MouseEventArgs e)
        {
            // The chooser moves only while the left button is held, so moving with no button
            // pressed is ignored.
            if (e.Button == MouseButtons.Left)
            {
                this.form.MoveWithMouse();
            }
        }

        private void ControlMouseUp(object sender, MouseEventArgs e)
        {
            this.form.EndDrag();
        }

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
    }
}
