namespace Rain.Problem
{
    partial class MultipleChoiceOptions
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleChoiceOptions));
            this.panel_ProblemSettings = new System.Windows.Forms.Panel();
            this.AddRemarkPanel = new System.Windows.Forms.Panel();
            this.RemarkTip_label = new System.Windows.Forms.Label();
            this.Remark_panel = new System.Windows.Forms.Panel();
            this.RemarkTextBox = new System.Windows.Forms.TextBox();
            this.Remark_checkBox = new System.Windows.Forms.CheckBox();
            this.splitContainer_Score = new System.Windows.Forms.SplitContainer();
            this.numericUpDown_Score = new System.Windows.Forms.NumericUpDown();
            this.scoreLabel = new System.Windows.Forms.Label();
            this.numericUpDown_HalfScore = new System.Windows.Forms.NumericUpDown();
            this.label_HalfScore_Unit = new System.Windows.Forms.Label();
            this.label_HalfScore = new System.Windows.Forms.Label();
            this.comboBox_ScoreMode = new System.Windows.Forms.ComboBox();
            this.label_ScoreModeTip = new System.Windows.Forms.Label();
            this.label_ScoreMode = new System.Windows.Forms.Label();
            this.panel_Options = new System.Windows.Forms.Panel();
            this.label_DeleteOpt = new System.Windows.Forms.Label();
            this.groupPanel = new System.Windows.Forms.Panel();
            this.problemLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.panel_ProblemType = new System.Windows.Forms.Panel();
            this.comboBox_SwitchProblemType = new System.Windows.Forms.ComboBox();
            this.label_SwitchProblemType = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panel_ProblemSettings.SuspendLayout();
            this.AddRemarkPanel.SuspendLayout();
            this.Remark_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Score)).BeginInit();
            this.splitContainer_Score.Panel1.SuspendLayout();
            this.splitContainer_Score.Panel2.SuspendLayout();
            this.splitContainer_Score.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Score)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_HalfScore)).BeginInit();
            this.panel_Options.SuspendLayout();
            this.panel_ProblemType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_ProblemSettings
            // 
            this.panel_ProblemSettings.Controls.Add(this.AddRemarkPanel);
            this.panel_ProblemSettings.Controls.Add(this.splitContainer_Score);
            this.panel_ProblemSettings.Controls.Add(this.panel_Options);
            this.panel_ProblemSettings.Controls.Add(this.mainPanel);
            resources.ApplyResources(this.panel_ProblemSettings, "panel_ProblemSettings");
            this.panel_ProblemSettings.Name = "panel_ProblemSettings";
            // 
            // AddRemarkPanel
            // 
            this.AddRemarkPanel.Controls.Add(this.RemarkTip_label);
            this.AddRemarkPanel.Controls.Add(this.Remark_panel);
            this.AddRemarkPanel.Controls.Add(this.Remark_checkBox);
            resources.ApplyResources(this.AddRemarkPanel, "AddRemarkPanel");
            this.AddRemarkPanel.Name = "AddRemarkPanel";
            // 
            // RemarkTip_label
            // 
            resources.ApplyResources(this.RemarkTip_label, "RemarkTip_label");
            this.RemarkTip_label.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.RemarkTip_label.Name = "RemarkTip_label";
            // 
            // Remark_panel
            // 
            resources.ApplyResources(this.Remark_panel, "Remark_panel");
            this.Remark_panel.BackColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.Remark_panel.Controls.Add(this.RemarkTextBox);
            this.Remark_panel.Name = "Remark_panel";
            // 
            // RemarkTextBox
            // 
            resources.ApplyResources(this.RemarkTextBox, "RemarkTextBox");
            this.RemarkTextBox.BackColor = System.Drawing.Color.FromArgb(246, 248, 250);
            this.RemarkTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RemarkTextBox.Name = "RemarkTextBox";
            this.RemarkTextBox.TextChanged += new System.EventHandler(this.RemarkTextChanged);
            this.RemarkTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RemarkTextBox_KeyPress);
            // 
            // Remark_checkBox
            // 
            resources.ApplyResources(this.Remark_checkBox, "Remark_checkBox");
            this.Remark_checkBox.Name = "Remark_checkBox";
            this.Remark_checkBox.UseVisualStyleBackColor = true;
            this.Remark_checkBox.CheckedChanged += new System.EventHandler(this.Remark_CheckedChanged);
            // 
            // splitContainer_Score
            // 
            this.splitContainer_Score.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            resources.ApplyResources(this.splitContainer_Score, "splitContainer_Score");
            this.splitContainer_Score.Name = "splitContainer_Score";
            // 
            // splitContainer_Score.Panel1
            // 
            this.splitContainer_Score.Panel1.Controls.Add(this.numericUpDown_Score);
            this.splitContainer_Score.Panel1.Controls.Add(this.scoreLabel);
            // 
            // splitContainer_Score.Panel2
            // 
            this.splitContainer_Score.Panel2.Controls.Add(this.numericUpDown_HalfScore);
            this.splitContainer_Score.Panel2.Controls.Add(this.label_HalfScore_Unit);
            this.splitContainer_Score.Panel2.Controls.Add(this.label_HalfScore);
            this.splitContainer_Score.Panel2.Controls.Add(this.comboBox_ScoreMode);
            this.splitContainer_Score.Panel2.Controls.Add(this.label_ScoreModeTip);
            this.splitContainer_Score.Panel2.Controls.Add(this.label_ScoreMode);
            // 
            // numericUpDown_Score
            // 
            this.numericUpDown_Score.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDown_Score, "numericUpDown_Score");
            this.numericUpDown_Score.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDown_Score.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDown_Score.Name = "numericUpDown_Score";
            this.numericUpDown_Score.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Score.ValueChanged += new System.EventHandler(this.numericUpDown_Score_ValueChanged);
            // 
            // scoreLabel
            // 
            resources.ApplyResources(this.scoreLabel, "scoreLabel");
            this.scoreLabel.Name = "scoreLabel";
            // 
            // numericUpDown_HalfScore
            // 
            this.numericUpDown_HalfScore.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDown_HalfScore, "numericUpDown_HalfScore");
            this.numericUpDown_HalfScore.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDown_HalfScore.Name = "numericUpDown_HalfScore";
            this.numericUpDown_HalfScore.ValueChanged += new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
            // 
            // label_HalfScore_Unit
            // 
            resources.ApplyResources(this.label_HalfScore_Unit, "label_HalfScore_Unit");
            this.label_HalfScore_Unit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_HalfScore_Unit.Name = "label_HalfScore_Unit";
            // 
            // label_HalfScore
            // 
            resources.ApplyResources(this.label_HalfScore, "label_HalfScore");
            this.label_HalfScore.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_HalfScore.Name = "label_HalfScore";
            // 
            // comboBox_ScoreMode
            // 
            this.comboBox_ScoreMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_ScoreMode, "comboBox_ScoreMode");
            this.comboBox_ScoreMode.FormattingEnabled = true;
            this.comboBox_ScoreMode.Items.AddRange(new object[] {
            resources.GetString("comboBox_ScoreMode.Items"),
            resources.GetString("comboBox_ScoreMode.Items1")});
            this.comboBox_ScoreMode.Name = "comboBox_ScoreMode";
            this.comboBox_ScoreMode.SelectedIndexChanged += new System.EventHandler(this.comboBox_ScoreMode_SelectedIndexChanged);
            // 
            // label_ScoreModeTip
            // 
            resources.ApplyResources(this.label_ScoreModeTip, "label_ScoreModeTip");
            this.label_ScoreModeTip.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.label_ScoreModeTip.Name = "label_ScoreModeTip";
            // 
            // label_ScoreMode
            // 
            resources.ApplyResources(this.label_ScoreMode, "label_ScoreMode");
            this.label_ScoreMode.Name = "label_ScoreMode";
            // 
            // panel_Options
            // 
            this.panel_Options.Controls.Add(this.label_DeleteOpt);
            this.panel_Options.Controls.Add(this.groupPanel);
            this.panel_Options.Controls.Add(this.problemLabel);
            resources.ApplyResources(this.panel_Options, "panel_Options");
            this.panel_Options.Name = "panel_Options";
            // 
            // label_DeleteOpt
            // 
            resources.ApplyResources(this.label_DeleteOpt, "label_DeleteOpt");
            this.label_DeleteOpt.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.label_DeleteOpt.Name = "label_DeleteOpt";
            // 
            // groupPanel
            // 
            resources.ApplyResources(this.groupPanel, "groupPanel");
            this.groupPanel.Name = "groupPanel";
            // 
            // problemLabel
            // 
            resources.ApplyResources(this.problemLabel, "problemLabel");
            this.problemLabel.Name = "problemLabel";
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // panel_ProblemType
            // 
            this.panel_ProblemType.Controls.Add(this.comboBox_SwitchProblemType);
            this.panel_ProblemType.Controls.Add(this.label_SwitchProblemType);
            resources.ApplyResources(this.panel_ProblemType, "panel_ProblemType");
            this.panel_ProblemType.Name = "panel_ProblemType";
            // 
            // comboBox_SwitchProblemType
            // 
            this.comboBox_SwitchProblemType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SwitchProblemType, "comboBox_SwitchProblemType");
            this.comboBox_SwitchProblemType.FormattingEnabled = true;
            this.comboBox_SwitchProblemType.Name = "comboBox_SwitchProblemType";
            this.comboBox_SwitchProblemType.SelectedIndexChanged += new System.EventHandler(this.comboBox_SwitchProblemType_SelectedIndexChanged);
            // 
            // label_SwitchProblemType
            // 
            resources.ApplyResources(this.label_SwitchProblemType, "label_SwitchProblemType");
            this.label_SwitchProblemType.Name = "label_SwitchProblemType";
            // 
            // splitContainer
            // 
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panel_ProblemType);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panel_ProblemSettings);
            this.splitContainer.TabStop = false;
            // 
            // MultipleChoiceOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainer);
            this.Name = "MultipleChoiceOptions";
            this.Load += new System.EventHandler(this.MultipleChoiceOptions_Load);
            this.panel_ProblemSettings.ResumeLayout(false);
            this.AddRemarkPanel.ResumeLayout(false);
            this.AddRemarkPanel.PerformLayout();
            this.Remark_panel.ResumeLayout(false);
            this.Remark_panel.PerformLayout();
            this.splitContainer_Score.Panel1.ResumeLayout(false);
            this.splitContainer_Score.Panel1.PerformLayout();
            this.splitContainer_Score.Panel2.ResumeLayout(false);
            this.splitContainer_Score.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Score)).EndInit();
            this.splitContainer_Score.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Score)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_HalfScore)).EndInit();
            this.panel_Options.ResumeLayout(false);
            this.panel_Options.PerformLayout();
            this.panel_ProblemType.ResumeLayout(false);
            this.panel_ProblemType.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel_ProblemSettings;
        private System.Windows.Forms.NumericUpDown numericUpDown_Score;
        private System.Windows.Forms.Label scoreLabel;
        private System.Windows.Forms.Panel groupPanel;
        private System.Windows.Forms.Label problemLabel;
        private System.Windows.Forms.Panel AddRemarkPanel;
        private System.Windows.Forms.Label RemarkTip_label;
        private System.Windows.Forms.Panel Remark_panel;
        private System.Windows.Forms.CheckBox Remark_checkBox;
        private System.Windows.Forms.TextBox RemarkTextBox;
        private System.Windows.Forms.Label label_DeleteOpt;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel panel_ProblemType;
        private System.Windows.Forms.Label label_SwitchProblemType;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label label_ScoreModeTip;
        private System.Windows.Forms.ComboBox comboBox_ScoreMode;
        private System.Windows.Forms.Label label_ScoreMode;
        private System.Windows.Forms.ComboBox comboBox_SwitchProblemType;
        private System.Windows.Forms.SplitContainer splitContainer_Score;
        private System.Windows.Forms.Label label_HalfScore;
        private System.Windows.Forms.Label label_HalfScore_Unit;
        private System.Windows.Forms.NumericUpDown numericUpDown_HalfScore;
        private System.Windows.Forms.Panel panel_Options;
    }
}
