namespace Rain.Login
{
    partial class UserInfoForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserInfoForm));
            this.MainPanel = new System.Windows.Forms.Panel();
            this.SchoolShowLabel = new System.Windows.Forms.Label();
            this.NicknameShowLabel = new System.Windows.Forms.Label();
            this.JoinTimeLabel = new System.Windows.Forms.Label();
            this.NicknameTagLabel = new System.Windows.Forms.Label();
            this.NameShowLabel = new System.Windows.Forms.Label();
            this.SchoolTagLabel = new System.Windows.Forms.Label();
            this.NameTagLabel = new System.Windows.Forms.Label();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.OKBtn = new System.Windows.Forms.Button();
            this.AvatarPicBox = new System.Windows.Forms.PictureBox();
            this.MainPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AvatarPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.BackColor = System.Drawing.Color.White;
            this.MainPanel.Controls.Add(this.SchoolShowLabel);
            this.MainPanel.Controls.Add(this.NicknameShowLabel);
            this.MainPanel.Controls.Add(this.JoinTimeLabel);
            this.MainPanel.Controls.Add(this.NicknameTagLabel);
            this.MainPanel.Controls.Add(this.NameShowLabel);
            this.MainPanel.Controls.Add(this.SchoolTagLabel);
            this.MainPanel.Controls.Add(this.NameTagLabel);
            this.MainPanel.Controls.Add(this.BottomPanel);
            this.MainPanel.Controls.Add(this.AvatarPicBox);
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.Name = "MainPanel";
            // 
            // SchoolShowLabel
            // 
            resources.ApplyResources(this.SchoolShowLabel, "SchoolShowLabel");
            this.SchoolShowLabel.Name = "SchoolShowLabel";
            // 
            // NicknameShowLabel
            // 
            resources.ApplyResources(this.NicknameShowLabel, "NicknameShowLabel");
            this.NicknameShowLabel.Name = "NicknameShowLabel";
            // 
            // JoinTimeLabel
            // 
            resources.ApplyResources(this.JoinTimeLabel, "JoinTimeLabel");
            this.JoinTimeLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.JoinTimeLabel.Name = "JoinTimeLabel";
            // 
            // NicknameTagLabel
            // 
            resources.ApplyResources(this.NicknameTagLabel, "NicknameTagLabel");
            this.NicknameTagLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.NicknameTagLabel.Name = "NicknameTagLabel";
            // 
            // NameShowLabel
            // 
            resources.ApplyResources(this.NameShowLabel, "NameShowLabel");
            this.NameShowLabel.Name = "NameShowLabel";
            // 
            // SchoolTagLabel
            // 
            resources.ApplyResources(this.SchoolTagLabel, "SchoolTagLabel");
            this.SchoolTagLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.SchoolTagLabel.Name = "SchoolTagLabel";
            // 
            // NameTagLabel
            // 
            resources.ApplyResources(this.NameTagLabel, "NameTagLabel");
            this.NameTagLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.NameTagLabel.Name = "NameTagLabel";
            // 
            // BottomPanel
            // 
            this.BottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.BottomPanel.Controls.Add(this.OKBtn);
            resources.ApplyResources(this.BottomPanel, "BottomPanel");
            this.BottomPanel.Name = "BottomPanel";
            // 
            // OKBtn
            // 
            resources.ApplyResources(this.OKBtn, "OKBtn");
            this.OKBtn.BackColor = System.Drawing.Color.White;
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.FlatAppearance.BorderColor = System.Drawing.Color.SkyBlue;
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.UseVisualStyleBackColor = false;
            this.OKBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // AvatarPicBox
            // 
            resources.ApplyResources(this.AvatarPicBox, "AvatarPicBox");
            this.AvatarPicBox.Name = "AvatarPicBox";
            this.AvatarPicBox.TabStop = false;
            // 
            // UserInfoForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.CancelButton = this.OKBtn;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.MainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserInfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_UserInfo_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_UserInfo_FormClosed);
            this.Load += new System.EventHandler(this.UserInfoForm_Load);
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AvatarPicBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Panel BottomPanel;
        private System.Windows.Forms.PictureBox AvatarPicBox;
        private System.Windows.Forms.Label SchoolShowLabel;
        private System.Windows.Forms.Label NicknameShowLabel;
        private System.Windows.Forms.Label JoinTimeLabel;
        private System.Windows.Forms.Label NicknameTagLabel;
        private System.Windows.Forms.Label NameShowLabel;
        private System.Windows.Forms.Label SchoolTagLabel;
        private System.Windows.Forms.Label NameTagLabel;
        private System.Windows.Forms.Button OKBtn;
    }
}
