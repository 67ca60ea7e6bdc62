using System.Runtime.InteropServices;
using Rain.Properties;
namespace Rain
{
    partial class RainWebControl
    {
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

        private const int URLMON_OPTION_USERAGENT = 0x10000001;
        private const int URLMON_OPTION_USERAGENT_REFRESH = 0x10000002;

        #region 组件设计器生成的代码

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

        private System.Windows.Forms.ContextMenuStrip cms;
        private System.Windows.Forms.WebBrowser RainBrowser;
        private System.Windows.Forms.Label loadingLabel;
        private System.Windows.Forms.PictureBox loadingPic;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Refresh;

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RainBrowser = new System.Windows.Forms.WebBrowser();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_Refresh = new System.Windows.Forms.ToolStripMenuItem();
            this.loadingLabel = new System.Windows.Forms.Label();
            this.loadingPic = new System.Windows.Forms.PictureBox();
            this.cms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingPic)).BeginInit();
            this.SuspendLayout();
            // 
            // RainBrowser
            // 
            this.RainBrowser.ContextMenuStrip = this.cms;
            this.RainBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RainBrowser.IsWebBrowserContextMenuEnabled = false;
            this.RainBrowser.Location = new System.Drawing.Point(0, 0);
            this.RainBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.RainBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.RainBrowser.Name = "RainBrowser";
            this.RainBrowser.ScriptErrorsSuppressed = true;
            this.RainBrowser.Size = new System.Drawing.Size(360, 700);
            this.RainBrowser.TabIndex = 0;
            this.RainBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.RainBrowser_DocumentCompleted);
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Refresh});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(121, 26);
            // 
            // ToolStripMenuItem_Refresh
            // 
            this.ToolStripMenuItem_Refresh.Name = "ToolStripMenuItem_Refresh";
            this.ToolStripMenuItem_Refresh.Size = new System.Drawing.Size(120, 22);
            this.ToolStripMenuItem_Refresh.Text = "Refresh";
            this.ToolStripMenuItem_Refresh.Click += new System.EventHandler(this.ToolStripMenuItem_Refresh_Click);
            // 
            // loadingLabel
            // 
            this.loadingLabel.AutoSize = true;
            this.loadingLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.loadingLabel.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.loadingLabel.ForeColor = System.Drawing.Color.White;
            this.loadingLabel.Location = new System.Drawing.Point(0, 0);
            this.loadingLabel.Margin = new System.Windows.Forms.Padding(0);
            this.loadingLabel.MinimumSize = new System.Drawing.Size(360, 0);
            this.loadingLabel.Name = "loadingLabel";
            this.loadingLabel.Size = new System.Drawing.Size(360, 20);
            this.loadingLabel.TabIndex = 3;
            this.loadingLabel.Text = "Loading ...";
            this.loadingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.loadingLabel.Visible = false;
            // 
            // loadingPic
            // 
            this.loadingPic.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.loadingPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadingPic.ErrorImage = null;
            this.loadingPic.Image = global::Rain.Properties.Resources.loading;
            this.loadingPic.InitialImage = null;
            this.loadingPic.Location = new System.Drawing.Point(0, 0);
            this.loadingPic.Name = "loadingPic";
            this.loadingPic.Padding = new System.Windows.Forms.Padding(0, 0, 0, 200);
            this.loadingPic.Size = new System.Drawing.Size(360, 700);
            this.loadingPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.loadingPic.TabIndex = 2;
            this.loadingPic.TabStop = false;
            this.loadingPic.SizeChanged += new System.EventHandler(this.loadingPic_SizeChanged);
            // 
            // RainWebControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.loadingLabel);
            this.Controls.Add(this.loadingPic);
            this.Controls.Add(this.RainBrowser);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RainWebControl";
            this.Size = new System.Drawing.Size(360, 700);
            this.cms.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.loadingPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion


        private void Cms_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            RainBrowser.Refresh();
        }
        #endregion
    }
}
