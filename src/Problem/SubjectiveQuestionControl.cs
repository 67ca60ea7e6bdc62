/*
 * WinForms panel that edits a SubjectiveQuestion's voice-allowed setting through a checkbox and
 * shows localized tips. The Problem setter pushes the model value into the checkbox, and the
 * checkbox handler pushes user changes back; UpdateUI detaches that handler while it sets the
 * checkbox, so the two directions do not feed each other. ApplyResources re-localizes every
 * control for the current culture without losing the checkbox state. ResizeChildren stacks the tip
 * labels and sizes the panel for a display scale.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using Rain.Problem;
using Rain.PaperGenerateTool;

namespace Rain.Problem
{   
    public class SubjectiveQuestionControl : System.Windows.Forms.UserControl
    {
        SubjectiveQuestion _problem;
        /// <summary>
        /// Set once the Load handler has applied resources for the current culture.
        /// </summary>
        internal bool Loaded = false;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_ProblemSettingsTip;
        private System.Windows.Forms.CheckBox checkBox_VoiceAllowed;
        private System.Windows.Forms.Label label_Tips;
        private System.Windows.Forms.Label label_VoiceSettingTip;
        private System.Windows.Forms.Label label_TipTitle;
        private System.Windows.Forms.Label problemLabel;

        public SubjectiveQuestionControl()
        {
            InitializeComponent();
        }

        private void SubjectiveQuestionControl_Load(object sender, EventArgs e)
        {
            ApplyResources();
            Loaded = true;
        }

        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SubjectiveQuestionControl));
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;

            this.SuspendLayout();
            resources.ApplyResources(this.label_ProblemSettingsTip, "label_ProblemSettingsTip", culture);
            // Reapplying resources can also reset the checkbox state, so the current state is
            // saved and restored to keep the user's choice.
            bool checkStatus = this.checkBox_VoiceAllowed.Checked;
            resources.ApplyResources(this.checkBox_VoiceAllowed, "checkBox_VoiceAllowed", culture);
            if (this.checkBox_VoiceAllowed.Checked != checkStatus)
                checkBox_VoiceAllowed.Checked = checkStatus;
            resources.ApplyResources(this.label_Tips, "label_Tips", culture);
            resources.ApplyResources(this.label_VoiceSettingTip, "label_VoiceSettingTip", culture);
            resources.ApplyResources(this.label_TipTitle, "label_TipTitle", culture);
            resources.ApplyResources(this.problemLabel, "problemLabel", culture);
            resources.ApplyResources(this, "$this", culture);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public SubjectiveQuestionControl(SubjectiveQuestion problem)
            : this()
        {
            this.Problem = problem;
        }

        public SubjectiveQuestion Problem
        {
            get { return _problem; }
            set
            {
                _problem = value;
                UpdateUI();
            }
        }



        /// <summary>
        /// Design-time positions and sizes at scale 1; ResizeChildren multiplies them by the scale
        /// and then enforces minimum gaps from the content above.
        /// </summary>
        const int LABELTIPTITLE_TOP = 419;

        

        const int LABELTIPS_TOP = 436;

        const int HEIGHT = 500;
        const int WIDTH = 230;

        /// <summary>
        /// Places the tip title below the voice tip, the tips below the title, then sizes the
        /// panel, raising each scaled target when content above would overlap. Example: scale 1.5
        /// with label_VoiceSettingTip.Bottom at 300 gives tipTop 628, but the minimum 300+384=684
        /// wins, so insertTop is 300 and insertHeight 384.
        /// </summary>
        internal void ResizeChildren(double scale, out int insertTop,out int insertHeight)
        {
            // right tracks the largest right edge among the children so the width can leave a
            // margin past it.
            int right = problemLabel.Right;
            if (right < this.label_ProblemSettingsTip.Right)
                right = this.label_ProblemSettingsTip.Right;
            if (right < this.checkBox_VoiceAllowed.Right)
                right = this.checkBox_VoiceAllowed.Right;
            if (right < this.label_VoiceSettingTip.Right)
                right = this.label_VoiceSettingTip.Right;
            insertTop = this.label_VoiceSettingTip.Bottom;
            int tipTop = (int)(LABELTIPTITLE_TOP * scale);
            int minTop = insertTop + (int)(256 * scale);
            if (tipTop < minTop)
                tipTop = minTop;
            if (this.label_TipTitle.Top != tipTop)
                this.label_TipTitle.Top = tipTop;
            insertHeight = this.label_TipTitle.Top - insertTop;
            if (right < this.label_TipTitle.Right)
                right = this.label_TipTitle.Right;
            int tipsTop = (int)(LABELTIPS_TOP * scale);
            int minTips = this.label_TipTitle.Bottom + (int)Math.Ceiling(4 * scale);
            if (tipsTop < minTips)
                tipsTop = minTips;
            if (this.label_Tips.Top != tipsTop)
                this.label_Tips.Top = tipsTop;
            if (right < this.label_Tips.Right)
                right = this.label_Tips.Right;
            var height = (int)(HEIGHT * scale);
            var minHeight = this.label_Tips.Bottom + (int)Math.Ceiling(40 * scale);
            if (height < minHeight)
                height = minHeight;
            if (this.Height != height)
                this.Height = height;
            // Width is at least right plus a scaled 40-pixel margin.
            var width = (int)(WIDTH * scale);
            var minWidth = right + (int)Math.Ceiling(40 * scale);
            if (width <= minWidth)
                width = minWidth;
            if (this.Width != width)
                this.Width = width;
        }

        private void UpdateUI()
        {
            // Detaching the handler before setting Checked stops the assignment from writing the
            // same value back to the problem.
            if (_problem.VoiceAllowed != this.checkBox_VoiceAllowed.Checked)
            {
                checkBox_VoiceAllowed.CheckedChanged -= new EventHandler(this.checkBox_VoiceAllowed_CheckedChanged);
                checkBox_VoiceAllowed.Checked= _problem.VoiceAllowed;
                checkBox_VoiceAllowed.CheckedChanged += new EventHandler(this.checkBox_VoiceAllowed_CheckedChanged);
            }
        }

        private void checkBox_VoiceAllowed_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // If the setter throws, UpdateUI realigns the checkbox with whatever VoiceAllowed
                // now holds.
                _problem.VoiceAllowed = checkBox_VoiceAllowed.Checked;
            }
            catch
            {
                UpdateUI();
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
        /// Applies resources with the default culture; the Load handler later reapplies them with
        /// the culture from ResourcesManager.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubjectiveQuestionControl));
            this.label_ProblemSettingsTip = new System.Windows.Forms.Label();
            this.checkBox_VoiceAllowed = new System.Windows.Forms.CheckBox();
            this.label_Tips = new System.Windows.Forms.Label();
            this.label_VoiceSettingTip = new System.Windows.Forms.Label();
            this.label_TipTitle = new System.Windows.Forms.Label();
            this.problemLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_ProblemSettingsTip
            // 
            resources.ApplyResources(this.label_ProblemSettingsTip, "label_ProblemSettingsTip");
            this.label_ProblemSettingsTip.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.label_ProblemSettingsTip.Name = "label_ProblemSettingsTip";
            // 
            // checkBox_VoiceAllowed
            // 
            resources.ApplyResources(this.checkBox_VoiceAllowed, "checkBox_VoiceAllowed");
            this.checkBox_VoiceAllowed.Name = "checkBox_VoiceAllowed";
            this.checkBox_VoiceAllowed.UseVisualStyleBackColor = true;
            this.checkBox_VoiceAllowed.CheckedChanged += new EventHandler(this.checkBox_VoiceAllowed_CheckedChanged);
            // 
            // label_Tips
            // 
            resources.ApplyResources(this.label_Tips, "label_Tips");
            this.label_Tips.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.label_Tips.Name = "label_Tips";
            // 
            // label_VoiceSettingTip
            // 
            resources.ApplyResources(this.label_VoiceSettingTip, "label_VoiceSettingTip");
            this.label_VoiceSettingTip.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.label_VoiceSettingTip.Name = "label_VoiceSettingTip";
            // 
            // label_TipTitle
            // 
            resources.ApplyResources(this.label_TipTitle, "label_TipTitle");
            this.label_TipTitle.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.label_TipTitle.Name = "label_TipTitle";
            // 
            // problemLabel
            // 
            resources.ApplyResources(this.problemLabel, "problemLabel");
            this.problemLabel.Name = "problemLabel";
            // 
            // SubjectiveQuestionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.problemLabel);
            this.Controls.Add(this.label_VoiceSettingTip);
            this.Controls.Add(this.label_Tips);
            this.Controls.Add(this.label_TipTitle);
            this.Controls.Add(this.checkBox_VoiceAllowed);
            this.Controls.Add(this.label_ProblemSettingsTip);
            this.Name = "SubjectiveQuestionControl";
            this.Load += new EventHandler(this.SubjectiveQuestionControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
