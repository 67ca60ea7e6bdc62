namespace Rain.ProblemImport
{
	partial class ImportResForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportResForm));
			this.ConfirmBtn = new System.Windows.Forms.Button();
			this.SuccessPanel = new System.Windows.Forms.Panel();
			this.TotalCountLabel_Imported = new System.Windows.Forms.Label();
			this.TipLabel_Imported = new System.Windows.Forms.Label();
			this.SucceededLabel = new System.Windows.Forms.Label();
			this.ResPanel = new System.Windows.Forms.Panel();
			this.MsgRTB = new System.Windows.Forms.TextBox();
			this.CompletedLabel = new System.Windows.Forms.Label();
			this.ResTitleLabel = new System.Windows.Forms.Label();
			this.ProgressPanel = new System.Windows.Forms.Panel();
			this.ProgressLabel = new System.Windows.Forms.Label();
			this.ProgressBar = new System.Windows.Forms.ProgressBar();
			this.ProgressInfoLabel = new System.Windows.Forms.Label();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.Progress2Panel = new System.Windows.Forms.Panel();
			this.TitleLabel = new System.Windows.Forms.Label();
			this.CloseBtn = new System.Windows.Forms.Button();
			this.SuccessPanel.SuspendLayout();
			this.ResPanel.SuspendLayout();
			this.ProgressPanel.SuspendLayout();
			this.MainPanel.SuspendLayout();
			this.Progress2Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ConfirmBtn
			// 
			resources.ApplyResources(this.ConfirmBtn, "ConfirmBtn");
			this.ConfirmBtn.BackColor = System.Drawing.Color.FromArgb(98, 157, 244);
			this.ConfirmBtn.FlatAppearance.BorderSize = 0;
			this.ConfirmBtn.ForeColor = System.Drawing.Color.White;
			this.ConfirmBtn.Name = "ConfirmBtn";
			this.ConfirmBtn.UseVisualStyleBackColor = false;
			this.ConfirmBtn.Click += new System.EventHandler(this.Confirm_Click);
			// 
			// SuccessPanel
			// 
			resources.ApplyResources(this.SuccessPanel, "SuccessPanel");
			this.SuccessPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
			this.SuccessPanel.Controls.Add(this.TotalCountLabel_Imported);
			this.SuccessPanel.Controls.Add(this.TipLabel_Imported);
			this.SuccessPanel.Controls.Add(this.SucceededLabel);
			this.SuccessPanel.Name = "SuccessPanel";
			// 
			// TotalCountLabel_Imported
			// 
			resources.ApplyResources(this.TotalCountLabel_Imported, "TotalCountLabel_Imported");
			this.TotalCountLabel_Imported.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.TotalCountLabel_Imported.Name = "TotalCountLabel_Imported";
			// 
			// TipLabel_Imported
			// 
			resources.ApplyResources(this.TipLabel_Imported, "TipLabel_Imported");
			this.TipLabel_Imported.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.TipLabel_Imported.Name = "TipLabel_Imported";
			// 
			// SucceededLabel
			// 
			resources.ApplyResources(this.SucceededLabel, "SucceededLabel");
			this.SucceededLabel.ForeColor = System.Drawing.Color.FromArgb(98, 157, 244);
			this.SucceededLabel.Name = "SucceededLabel";
			// 
			// ResPanel
			// 
			resources.ApplyResources(this.ResPanel, "ResPanel");
			this.ResPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
			this.ResPanel.Controls.Add(this.MsgRTB);
			this.ResPanel.Controls.Add(this.CompletedLabel);
			this.ResPanel.Controls.Add(this.ResTitleLabel);
			this.ResPanel.Name = "ResPanel";
			// 
			// MsgRTB
			// 
			resources.ApplyResources(this.MsgRTB, "MsgRTB");
			this.MsgRTB.BackColor = System.Drawing.Color.White;
			this.MsgRTB.ForeColor = System.Drawing.Color.FromArgb(74, 73, 74);
			this.MsgRTB.Name = "MsgRTB";
			this.MsgRTB.ReadOnly = true;
			// 
			// CompletedLabel
			// 
			resources.ApplyResources(this.CompletedLabel, "CompletedLabel");
			this.CompletedLabel.ForeColor = System.Drawing.Color.FromArgb(74, 74, 74);
			this.CompletedLabel.Name = "CompletedLabel";
			// 
			// ResTitleLabel
			// 
			resources.ApplyResources(this.ResTitleLabel, "ResTitleLabel");
			this.ResTitleLabel.ForeColor = System.Drawing.Color.FromArgb(230, 67, 64);
			this.ResTitleLabel.Name = "ResTitleLabel";
			// 
			// ProgressPanel
			// 
			resources.ApplyResources(this.ProgressPanel, "ProgressPanel");
			this.ProgressPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
			this.ProgressPanel.Controls.Add(this.ProgressLabel);
			this.ProgressPanel.Name = "ProgressPanel";
			// 
			// ProgressLabel
			// 
			resources.ApplyResources(this.ProgressLabel, "ProgressLabel");
			this.ProgressLabel.ForeColor = System.Drawing.Color.FromArgb(98, 157, 244);
			this.ProgressLabel.Name = "ProgressLabel";
			// 
			// ProgressBar
			// 
			resources.ApplyResources(this.ProgressBar, "ProgressBar");
			this.ProgressBar.BackColor = System.Drawing.Color.White;
			this.ProgressBar.ForeColor = System.Drawing.Color.FromArgb(98, 157, 244);
			this.ProgressBar.Name = "ProgressBar";
			this.ProgressBar.Step = 1;
			this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// ProgressInfoLabel
			// 
			resources.ApplyResources(this.ProgressInfoLabel, "ProgressInfoLabel");
			this.ProgressInfoLabel.ForeColor = System.Drawing.Color.FromArgb(74, 73, 74);
			this.ProgressInfoLabel.Name = "ProgressInfoLabel";
			// 
			// MainPanel
			// 
			resources.ApplyResources(this.MainPanel, "MainPanel");
			this.MainPanel.BackColor = System.Drawing.Color.White;
			this.MainPanel.Controls.Add(this.Progress2Panel);
			this.MainPanel.Controls.Add(this.ConfirmBtn);
			this.MainPanel.Controls.Add(this.ProgressPanel);
			this.MainPanel.Controls.Add(this.SuccessPanel);
			this.MainPanel.Controls.Add(this.ResPanel);
			this.MainPanel.Name = "MainPanel";
			// 
			// Progress2Panel
			// 
			resources.ApplyResources(this.Progress2Panel, "Progress2Panel");
			this.Progress2Panel.Controls.Add(this.ProgressBar);
			this.Progress2Panel.Controls.Add(this.ProgressInfoLabel);
			this.Progress2Panel.Name = "Progress2Panel";
			// 
			// TitleLabel
			// 
			resources.ApplyResources(this.TitleLabel, "TitleLabel");
			this.TitleLabel.ForeColor = System.Drawing.Color.FromArgb(74, 74, 74);
			this.TitleLabel.Name = "TitleLabel";
			// 
			// CloseBtn
			// 
			this.CloseBtn.BackgroundImage = Rain.Properties.Resources.blackcross;
			resources.ApplyResources(this.CloseBtn, "CloseBtn");
			this.CloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseBtn.FlatAppearance.BorderSize = 0;
			this.CloseBtn.Name = "CloseBtn";
			this.CloseBtn.UseVisualStyleBackColor = true;
			this.CloseBtn.Click += new System.EventHandler(this.Close_Click);
			// 
			// ImportResForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.TitleLabel);
			this.Controls.Add(this.CloseBtn);
			this.Name = "ImportResForm";
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImportResForm_FormClosed);
			this.Load += new System.EventHandler(this.ImportResForm_Load);
			this.SuccessPanel.ResumeLayout(false);
			this.SuccessPanel.PerformLayout();
			this.ResPanel.ResumeLayout(false);
			this.ResPanel.PerformLayout();
			this.ProgressPanel.ResumeLayout(false);
			this.ProgressPanel.PerformLayout();
			this.MainPanel.ResumeLayout(false);
			this.Progress2Panel.ResumeLayout(false);
			this.Progress2Panel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label ResTitleLabel;
		private System.Windows.Forms.Label CompletedLabel;
		private System.Windows.Forms.TextBox MsgRTB;
		private System.Windows.Forms.Panel ResPanel;
		private System.Windows.Forms.Label SucceededLabel;
		private System.Windows.Forms.Panel SuccessPanel;
		private System.Windows.Forms.Button ConfirmBtn;
		private System.Windows.Forms.Label ProgressInfoLabel;
		private System.Windows.Forms.Label ProgressLabel;
		private System.Windows.Forms.Panel ProgressPanel;
		private System.Windows.Forms.ProgressBar ProgressBar;
		private System.Windows.Forms.Panel MainPanel;
		private System.Windows.Forms.Panel Progress2Panel;
		private System.Windows.Forms.Button CloseBtn;
		private System.Windows.Forms.Label TipLabel_Imported;
		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.Label TotalCountLabel_Imported;
	}
}
