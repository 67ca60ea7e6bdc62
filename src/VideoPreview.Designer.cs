namespace Rain
{
    partial class VideoPreview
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
            this.BackLinkLabel = new System.Windows.Forms.LinkLabel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.Player = new System.Windows.Forms.WebBrowser();
            this.ActionBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BackLinkLabel
            // 
            this.BackLinkLabel.Location = new System.Drawing.Point(10, 10);
            this.BackLinkLabel.Name = "BackLinkLabel";
            this.BackLinkLabel.Size = new System.Drawing.Size(280, 20);
            this.BackLinkLabel.TabIndex = 0;
            this.BackLinkLabel.TabStop = true;
            this.BackLinkLabel.Text = "< Back to the video list";
            this.BackLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.BackLinkLabel_LinkClicked);
            // 
            // TitleLabel
            // 
            this.TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Bold);
            this.TitleLabel.Location = new System.Drawing.Point(10, 35);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(280, 40);
            this.TitleLabel.TabIndex = 1;
            // 
            // Player
            // 
            this.Player.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Player.Location = new System.Drawing.Point(10, 80);
            this.Player.MinimumSize = new System.Drawing.Size(20, 20);
            this.Player.Name = "Player";
            this.Player.ScriptErrorsSuppressed = true;
            this.Player.Size = new System.Drawing.Size(280, 200);
            this.Player.TabIndex = 2;
            this.Player.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.Player_DocumentCompleted);
            // 
            // ActionBtn
            // 
            this.ActionBtn.Location = new System.Drawing.Point(10, 290);
            this.ActionBtn.Name = "ActionBtn";
            this.ActionBtn.Size = new System.Drawing.Size(100, 30);
            this.ActionBtn.TabIndex = 3;
            this.ActionBtn.Click += new System.EventHandler(this.ActionBtn_Click);
            // 
            // VideoPreview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ActionBtn);
            this.Controls.Add(this.Player);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.BackLinkLabel);
            this.Name = "VideoPreview";
            this.Size = new System.Drawing.Size(300, 700);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.LinkLabel BackLinkLabel;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.WebBrowser Player;
        private System.Windows.Forms.Button ActionBtn;
    }
}
