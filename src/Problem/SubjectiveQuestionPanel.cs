/*
 * A WinForms settings panel for a subjective question with a single option: a checkbox bound to
 * the question's VoiceAllowed. Assigning Problem stores the question and syncs the checkbox.
 * Toggling the checkbox writes the new value back, and if that write throws, the checkbox is reset
 * from the question. The other controls are fixed explanatory labels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Rain.Problem
{
    public class SubjectiveQuestionPanel : UserControl
    {
        private SubjectiveQuestion _problem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_ProblemSettingsTip;
        private System.Windows.Forms.CheckBox checkBox_VoiceAllowed;
        private System.Windows.Forms.Label label_TipTitle;
        private System.Windows.Forms.Label label_Tips;
        private System.Windows.Forms.Label label_VoiceSettingTip;

        public SubjectiveQuestionPanel()
        {
            this.InitializeComponent();
        }

        public SubjectiveQuestionPanel(SubjectiveQuestion problem)
            :this()
        {
            this.Problem = problem;
        }

        /// <summary>
        /// The setter refreshes the checkbox at once, so it must not be given null.
        /// </summary>
        public SubjectiveQuestion Problem
        {
            get
            {
                return this._problem;
            }
            set
            {
                this._problem = value;
                this.UpdateUI();
            }
        }

        private void UpdateUI()
        {
            // The handler is detached during the programmatic change so that syncing does not
            // write the value back into the question; nothing happens when the values already
            // match.
            if (this._problem.VoiceAllowed != this.checkBox_VoiceAllowed.Checked)
            {
                this.checkBox_VoiceAllowed.CheckedChanged -= new EventHandler(checkBox_VoiceAllowed_CheckedChanged);
                this.checkBox_VoiceAllowed.Checked = this._problem.VoiceAllowed;
                this.checkBox_VoiceAllowed.CheckedChanged += new EventHandler(checkBox_VoiceAllowed_CheckedChanged);
            }
        }

        private void checkBox_VoiceAllowed_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // If the question rejects the value by throwing, UpdateUI restores the checkbox to
                // the value the question still holds.
                this._problem.VoiceAllowed = this.checkBox_VoiceAllowed.Checked;
            }
            catch
            {
                this.UpdateUI();
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the fixed layout. The constructors run this before Problem is assigned, so the
        /// checkbox starts unticked until UpdateUI runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_ProblemSettingsTip = new System.Windows.Forms.Label();
            this.checkBox_VoiceAllowed = new System.Windows.Forms.CheckBox();
            this.label_TipTitle = new System.Windows.Forms.Label();
            this.label_Tips = new System.Windows.Forms.Label();
            this.label_VoiceSettingTip = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_ProblemSettingsTip
            // 
            this.label_ProblemSettingsTip.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ProblemSettingsTip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.label_ProblemSettingsTip.Location = new System.Drawing.Point(17, 96);
            this.label_ProblemSettingsTip.Name = "label_ProblemSettingsTip";
            this.label_ProblemSettingsTip.Size = new System.Drawing.Size(192, 51);
            this.label_ProblemSettingsTip.TabIndex = 0;
            this.label_ProblemSettingsTip.Text = "主观题默认学生可以用文字和图片作答，若您需要学生上传音频，请勾选下方选项。";
            // 
            // checkBox_VoiceAllowed
            // 
            this.checkBox_VoiceAllowed.AutoSize = true;
            this.checkBox_VoiceAllowed.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_VoiceAllowed.Location = new System.Drawing.Point(20, 160);
            this.checkBox_VoiceAllowed.Name = "checkBox_VoiceAllowed";
            this.checkBox_VoiceAllowed.Size = new System.Drawing.Size(123, 21);
            this.checkBox_VoiceAllowed.TabIndex = 1;
            this.checkBox_VoiceAllowed.Text = "允许学生上传音频";
            this.checkBox_VoiceAllowed.UseVisualStyleBackColor = true;
            this.checkBox_VoiceAllowed.CheckedChanged += new System.EventHandler(this.checkBox_VoiceAllowed_CheckedChanged);
            // 
            // label_TipTitle
            // 
            this.label_TipTitle.AutoSize = true;
            this.label_TipTitle.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_TipTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.label_TipTitle.Location = new System.Drawing.Point(17, 328);
            this.label_TipTitle.Name = "label_TipTitle";
            this.label_TipTitle.Size = new System.Drawing.Size(68, 17);
            this.label_TipTitle.TabIndex = 3;
            this.label_TipTitle.Text = "温馨提示：";
            // 
            // label_Tips
            // 
            this.label_Tips.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_Tips.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.label_Tips.Location = new System.Drawing.Point(17, 345);
            this.label_Tips.Name = "label_Tips";
            this.label_Tips.Size = new System.Drawing.Size(205, 34);
            this.label_Tips.TabIndex = 4;
            this.label_Tips.Text = "课堂发送主观题需授课电脑为2.0以上\r版本雨课堂";
            // 
            // label_VoiceSettingTip
            // 
            this.label_VoiceSettingTip.AutoSize = true;
            this.label_VoiceSettingTip.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_VoiceSettingTip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.label_VoiceSettingTip.Location = new System.Drawing.Point(17, 184);
            this.label_VoiceSettingTip.Name = "label_VoiceSettingTip";
            this.label_VoiceSettingTip.Size = new System.Drawing.Size(164, 17);
            this.label_VoiceSettingTip.TabIndex = 2;
            this.label_VoiceSettingTip.Text = "课堂环节不支持上传音频功能";
            // 
            // SubjectiveQuestionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label_VoiceSettingTip);
            this.Controls.Add(this.label_Tips);
            this.Controls.Add(this.label_TipTitle);
            this.Controls.Add(this.checkBox_VoiceAllowed);
            this.Controls.Add(this.label_ProblemSettingsTip);
            this.Name = "SubjectiveQuestionPanel";
            this.Size = new System.Drawing.Size(256, 512);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
