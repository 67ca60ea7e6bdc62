namespace Rain.Lesson
{
    partial class NullCourseTip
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NullCourseTip));
            this.PicPanel = new System.Windows.Forms.Panel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.TipLabel = new System.Windows.Forms.Label();
            this.NewBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // PicPanel
            // 
            this.PicPanel.BackgroundImage = global::Rain.Properties.Resources.welcome_image;
            resources.ApplyResources(this.PicPanel, "PicPanel");
            this.PicPanel.Name = "PicPanel";
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.ForeColor = System.Drawing.Color.White;
            this.TitleLabel.Name = "TitleLabel";
            // 
            // TipLabel
            // 
            resources.ApplyResources(this.TipLabel, "TipLabel");
            this.TipLabel.ForeColor = System.Drawing.Color.White;
            this.TipLabel.Name = "TipLabel";
            // 
            // NewBtn
            // 
            this.NewBtn.BackColor = System.Drawing.Color.White;
            this.NewBtn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.NewBtn.FlatAppearance.BorderSize = 0;
            this.NewBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.NewBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.NewBtn, "NewBtn");
            this.NewBtn.ForeColor = System.Drawing.SystemColors.Highlight;
            this.NewBtn.Name = "NewBtn";
            this.NewBtn.UseVisualStyleBackColor = false;
            this.NewBtn.Click += new System.EventHandler(this.NewBtn_Click);
            // 
            // NullCourseTip
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(154)))), ((int)(((byte)(244)))));
            this.Controls.Add(this.NewBtn);
            this.Controls.Add(this.TipLabel);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.PicPanel);
            this.Name = "NullCourseTip";
            this.Load += new System.EventHandler(this.NullCourseTip_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel PicPanel;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Label TipLabel;
        private System.Windows.Forms.Button NewBtn;
    }
}
