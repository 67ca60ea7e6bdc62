namespace Rain.Login
{
    partial class WeinxinForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.weixinLogin = new System.Windows.Forms.WebBrowser();
            this.loadingPic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.loadingPic)).BeginInit();
            this.SuspendLayout();
            // 
            // weixinLogin
            // 
            this.weixinLogin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.weixinLogin.IsWebBrowserContextMenuEnabled = false;
            this.weixinLogin.Location = new System.Drawing.Point(0, 0);
            this.weixinLogin.MinimumSize = new System.Drawing.Size(20, 20);
            this.weixinLogin.Name = "weixinLogin";
            this.weixinLogin.ScriptErrorsSuppressed = true;
            this.weixinLogin.ScrollBarsEnabled = false;
            this.weixinLogin.Size = new System.Drawing.Size(424, 521);
            this.weixinLogin.TabIndex = 0;
            this.weixinLogin.Url = new System.Uri("", System.UriKind.Relative);
            this.weixinLogin.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.weixinLogin_DocumentCompleted);
            this.weixinLogin.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.weixinLogin_Navigated);
            // 
            // loadingPic
            // 
            this.loadingPic.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.loadingPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadingPic.ErrorImage = null;
            this.loadingPic.Image = global::Rain.Properties.Resources.loading;
            this.loadingPic.InitialImage = null;
            this.loadingPic.Location = new System.Drawing.Point(0, 0);
            this.loadingPic.Name = "loadingPic";
            this.loadingPic.Size = new System.Drawing.Size(424, 521);
            this.loadingPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.loadingPic.TabIndex = 1;
            this.loadingPic.TabStop = false;
            // 
            // WeinxinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 521);
            this.Controls.Add(this.loadingPic);
            this.Controls.Add(this.weixinLogin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WeinxinForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正在获取登录二维码，请稍候...";
            ((System.ComponentModel.ISupportInitialize)(this.loadingPic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser weixinLogin;
        private System.Windows.Forms.PictureBox loadingPic;
    }
}
