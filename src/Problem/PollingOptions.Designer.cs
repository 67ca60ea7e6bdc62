namespace Rain.Problem
{
    partial class PollingOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PollingOptions));
            this.opNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.maxForeLabel = new System.Windows.Forms.Label();
            this.PollingSettingsPanel = new System.Windows.Forms.Panel();
            this.SPanel = new System.Windows.Forms.Panel();
            this.radioButtonS = new System.Windows.Forms.RadioButton();
            this.MPanel = new System.Windows.Forms.Panel();
            this.MOptionPanel = new System.Windows.Forms.Panel();
            this.maxRearLabel = new System.Windows.Forms.Label();
            this.radioButtonM = new System.Windows.Forms.RadioButton();
            this.TipLabel_DeleteBullet = new System.Windows.Forms.Label();
            this.AddOptionBtn = new System.Windows.Forms.Button();
            this.checkBox_Anonymous = new System.Windows.Forms.CheckBox();
            this.TipLabel_Anonymous = new System.Windows.Forms.Label();
            this.problemLabel = new System.Windows.Forms.Label();
            this.label_PollingMode = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.opNumericUpDown)).BeginInit();
            this.PollingSettingsPanel.SuspendLayout();
            this.SPanel.SuspendLayout();
            this.MPanel.SuspendLayout();
            this.MOptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // opNumericUpDown
            // 
            resources.ApplyResources(this.opNumericUpDown, "opNumericUpDown");
            this.opNumericUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.opNumericUpDown.Name = "opNumericUpDown";
            this.opNumericUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.opNumericUpDown.ValueChanged += new System.EventHandler(this.OptionNumValueChanged);
            // 
            // maxForeLabel
            // 
            resources.ApplyResources(this.maxForeLabel, "maxForeLabel");
            this.maxForeLabel.Name = "maxForeLabel";
            // 
            // PollingSettingsPanel
            // 
            this.PollingSettingsPanel.Controls.Add(this.SPanel);
            this.PollingSettingsPanel.Controls.Add(this.MPanel);
            this.PollingSettingsPanel.Controls.Add(this.TipLabel_DeleteBullet);
            this.PollingSettingsPanel.Controls.Add(this.AddOptionBtn);
            this.PollingSettingsPanel.Controls.Add(this.checkBox_Anonymous);
            this.PollingSettingsPanel.Controls.Add(this.TipLabel_Anonymous);
            resources.ApplyResources(this.PollingSettingsPanel, "PollingSettingsPanel");
            this.PollingSettingsPanel.Name = "PollingSettingsPanel";
            // 
            // SPanel
            // 
            this.SPanel.Controls.Add(this.radioButtonS);
            resources.ApplyResources(this.SPanel, "SPanel");
            this.SPanel.Name = "SPanel";
            // 
            // radioButtonS
            // 
            resources.ApplyResources(this.radioButtonS, "radioButtonS");
            this.radioButtonS.Checked = true;
            this.radioButtonS.Name = "radioButtonS";
            this.radioButtonS.TabStop = true;
            this.radioButtonS.UseVisualStyleBackColor = true;
            this.radioButtonS.CheckedChanged += new System.EventHandler(this.SingleCheckedChanged);
            // 
            // MPanel
            // 
            this.MPanel.Controls.Add(this.MOptionPanel);
            this.MPanel.Controls.Add(this.radioButtonM);
            resources.ApplyResources(this.MPanel, "MPanel");
            this.MPanel.Name = "MPanel";
            // 
            // MOptionPanel
            // 
            this.MOptionPanel.Controls.Add(this.opNumericUpDown);
            this.MOptionPanel.Controls.Add(this.maxForeLabel);
            this.MOptionPanel.Controls.Add(this.maxRearLabel);
            resources.ApplyResources(this.MOptionPanel, "MOptionPanel");
            this.MOptionPanel.Name = "MOptionPanel";
            // 
            // maxRearLabel
            // 
            resources.ApplyResources(this.maxRearLabel, "maxRearLabel");
            this.maxRearLabel.Name = "maxRearLabel";
            // 
            // radioButtonM
            // 
            resources.ApplyResources(this.radioButtonM, "radioButtonM");
            this.radioButtonM.Name = "radioButtonM";
            this.radioButtonM.TabStop = true;
            this.radioButtonM.UseVisualStyleBackColor = true;
            this.radioButtonM.CheckedChanged += new System.EventHandler(this.MultiCheckedChanged);
            // 
            // TipLabel_DeleteBullet
            // 
            resources.ApplyResources(this.TipLabel_DeleteBullet, "TipLabel_DeleteBullet");
            this.TipLabel_DeleteBullet.Name = "TipLabel_DeleteBullet";
            // 
            // AddOptionBtn
            // 
            resources.ApplyResources(this.AddOptionBtn, "AddOptionBtn");
            this.AddOptionBtn.Name = "AddOptionBtn";
            this.AddOptionBtn.UseVisualStyleBackColor = true;
            this.AddOptionBtn.Click += new System.EventHandler(this.AddOptionBtn_Click);
            // 
            // checkBox_Anonymous
            // 
            resources.ApplyResources(this.checkBox_Anonymous, "checkBox_Anonymous");
            this.checkBox_Anonymous.Name = "checkBox_Anonymous";
            this.checkBox_Anonymous.UseVisualStyleBackColor = true;
            this.checkBox_Anonymous.CheckedChanged += new System.EventHandler(this.checkBox_Anonymous_CheckedChanged);
            // 
            // TipLabel_Anonymous
            // 
            resources.ApplyResources(this.TipLabel_Anonymous, "TipLabel_Anonymous");
            this.TipLabel_Anonymous.ForeColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.TipLabel_Anonymous.Name = "TipLabel_Anonymous";
            // 
            // problemLabel
            // 
            resources.ApplyResources(this.problemLabel, "problemLabel");
            this.problemLabel.Name = "problemLabel";
            // 
            // label_PollingMode
            // 
            resources.ApplyResources(this.label_PollingMode, "label_PollingMode");
            this.label_PollingMode.Name = "label_PollingMode";
            // 
            // PollingOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.PollingSettingsPanel);
            this.Controls.Add(this.label_PollingMode);
            this.Controls.Add(this.problemLabel);
            this.Name = "PollingOptions";
            this.Load += new System.EventHandler(this.PollingOptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.opNumericUpDown)).EndInit();
            this.PollingSettingsPanel.ResumeLayout(false);
            this.PollingSettingsPanel.PerformLayout();
            this.SPanel.ResumeLayout(false);
            this.SPanel.PerformLayout();
            this.MPanel.ResumeLayout(false);
            this.MPanel.PerformLayout();
            this.MOptionPanel.ResumeLayout(false);
            this.MOptionPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown opNumericUpDown;
        private System.Windows.Forms.Label maxForeLabel;
        private System.Windows.Forms.Panel PollingSettingsPanel;
        private System.Windows.Forms.Label maxRearLabel;
        private System.Windows.Forms.RadioButton radioButtonM;
        private System.Windows.Forms.RadioButton radioButtonS;
        private System.Windows.Forms.Label problemLabel;
        private System.Windows.Forms.Label label_PollingMode;
        private System.Windows.Forms.Label TipLabel_DeleteBullet;
        private System.Windows.Forms.Button AddOptionBtn;
        private System.Windows.Forms.Panel MPanel;
        private System.Windows.Forms.Panel MOptionPanel;
        private System.Windows.Forms.Panel SPanel;
        private System.Windows.Forms.Label TipLabel_Anonymous;
        private System.Windows.Forms.CheckBox checkBox_Anonymous;
    }
}
