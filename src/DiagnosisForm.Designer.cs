namespace Rain
{
    partial class DiagnosisForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosisForm));
            this.CancelBtn = new System.Windows.Forms.Button();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.LogFolderBtn = new System.Windows.Forms.Button();
            this.ResultPanel = new System.Windows.Forms.Panel();
            this.ResultListView = new Rain.Controls.DetailsListView();
            this.MainPanel.SuspendLayout();
            this.ResultPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = false;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            this.CancelBtn.MouseEnter += new System.EventHandler(this.CancelBtn_MouseEnter);
            this.CancelBtn.MouseLeave += new System.EventHandler(this.CancelBtn_MouseLeave);
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.TitleLabel.Name = "TitleLabel";
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.MainPanel.Controls.Add(this.LogFolderBtn);
            this.MainPanel.Controls.Add(this.ResultPanel);
            this.MainPanel.Name = "MainPanel";
            // 
            // LogFolderBtn
            // 
            resources.ApplyResources(this.LogFolderBtn, "LogFolderBtn");
            this.LogFolderBtn.BackColor = System.Drawing.Color.White;
            this.LogFolderBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(150)))), ((int)(((byte)(245)))));
            this.LogFolderBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(150)))), ((int)(((byte)(245)))));
            this.LogFolderBtn.Name = "LogFolderBtn";
            this.LogFolderBtn.UseVisualStyleBackColor = false;
            this.LogFolderBtn.Click += new System.EventHandler(this.LogFolderBtn_Click);
            this.LogFolderBtn.MouseEnter += new System.EventHandler(this.Btn_MouseEnter);
            this.LogFolderBtn.MouseLeave += new System.EventHandler(this.Btn_MouseLeave);
            // 
            // ResultPanel
            // 
            resources.ApplyResources(this.ResultPanel, "ResultPanel");
            this.ResultPanel.BackColor = System.Drawing.Color.White;
            this.ResultPanel.Controls.Add(this.ResultListView);
            this.ResultPanel.Name = "ResultPanel";
            this.ResultPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.ResultPanel_Paint);
            // 
            // ResultListView
            // 
            resources.ApplyResources(this.ResultListView, "ResultListView");
            this.ResultListView.BackColor = System.Drawing.Color.White;
            this.ResultListView.Name = "ResultListView";
            // 
            // DiagnosisForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.TitleLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosisForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DiagnosisForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DiagnosisForm_FormClosed);
            this.Load += new System.EventHandler(this.DiagnosisForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiagnosisForm_Paint);
            this.MainPanel.ResumeLayout(false);
            this.ResultPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CancelBtn;
        private Rain.Controls.DetailsListView ResultListView;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Button LogFolderBtn;
        private System.Windows.Forms.Panel ResultPanel;


    }
}
