namespace Rain.Login
{
    partial class ForceLogoutForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForceLogoutForm));
            this.WarningPicBox = new System.Windows.Forms.PictureBox();
            this.WarningTextLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.WarningPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // WarningPicBox
            // 
            resources.ApplyResources(this.WarningPicBox, "WarningPicBox");
            this.WarningPicBox.Image = global::Rain.Properties.Resources.warning;
            this.WarningPicBox.Name = "WarningPicBox";
            this.WarningPicBox.TabStop = false;
            // 
            // WarningTextLabel
            // 
            resources.ApplyResources(this.WarningTextLabel, "WarningTextLabel");
            this.WarningTextLabel.Name = "WarningTextLabel";
            // 
            // ForceLogoutForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.WarningTextLabel);
            this.Controls.Add(this.WarningPicBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ForceLogoutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ForceLogoutForm_FormClosed);
            this.Load += new System.EventHandler(this.ForceLogoutForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.WarningPicBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox WarningPicBox;
        private System.Windows.Forms.Label WarningTextLabel;
    }
}
