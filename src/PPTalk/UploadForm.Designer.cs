namespace Rain.PPTalk
{
    partial class UploadForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadForm));
            this.cardsWorker = new System.ComponentModel.BackgroundWorker();
            this.logoPic = new System.Windows.Forms.PictureBox();
            this.uploadWorker = new System.ComponentModel.BackgroundWorker();
            this.exportWorker = new System.ComponentModel.BackgroundWorker();
            this.uploadMessage = new System.Windows.Forms.Label();
            this.detailsMessage = new System.Windows.Forms.Label();
            this.closeBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.RerunBtn = new System.Windows.Forms.Button();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.MessagePanel = new System.Windows.Forms.Panel();
            this.closeBtn2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).BeginInit();
            this.MainPanel.SuspendLayout();
            this.MessagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cardsWorker
            // 
            this.cardsWorker.WorkerReportsProgress = true;
            this.cardsWorker.WorkerSupportsCancellation = true;
            this.cardsWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.cardsWorker_DoWork);
            this.cardsWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.cardsWorker_ProgressChanged);
            this.cardsWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.cardsWorker_RunWorkerCompleted);
            // 
            // logoPic
            // 
            resources.ApplyResources(this.logoPic, "logoPic");
            this.logoPic.BackColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.logoPic.Image = Rain.Properties.Resources.RainClassroom;
            this.logoPic.Name = "logoPic";
            this.logoPic.TabStop = false;
            // 
            // uploadWorker
            // 
            this.uploadWorker.WorkerReportsProgress = true;
            this.uploadWorker.WorkerSupportsCancellation = true;
            this.uploadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.uploadWorker_DoWork);
            this.uploadWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.uploadWorker_ProgressChanged);
            this.uploadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.uploadWorker_RunWorkerCompleted);
            // 
            // exportWorker
            // 
            this.exportWorker.WorkerReportsProgress = true;
            this.exportWorker.WorkerSupportsCancellation = true;
            this.exportWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.exportWorker_DoWork);
            this.exportWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.exportWorker_ProgressChanged);
            this.exportWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.exportWorker_RunWorkerCompleted);
            // 
            // uploadMessage
            // 
            resources.ApplyResources(this.uploadMessage, "uploadMessage");
            this.uploadMessage.BackColor = System.Drawing.Color.Transparent;
            this.uploadMessage.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.uploadMessage.Name = "uploadMessage";
            // 
            // detailsMessage
            // 
            resources.ApplyResources(this.detailsMessage, "detailsMessage");
            this.detailsMessage.BackColor = System.Drawing.Color.Transparent;
            this.detailsMessage.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.detailsMessage.Name = "detailsMessage";
            // 
            // closeBtn
            // 
            resources.ApplyResources(this.closeBtn, "closeBtn");
            this.closeBtn.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.closeBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.closeBtn.ForeColor = System.Drawing.Color.White;
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.UseVisualStyleBackColor = false;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.BackColor = System.Drawing.Color.White;
            this.cancelBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.cancelBtn.ForeColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // RerunBtn
            // 
            resources.ApplyResources(this.RerunBtn, "RerunBtn");
            this.RerunBtn.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.RerunBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.RerunBtn.ForeColor = System.Drawing.Color.White;
            this.RerunBtn.Name = "RerunBtn";
            this.RerunBtn.UseVisualStyleBackColor = false;
            this.RerunBtn.Click += new System.EventHandler(this.RerunBtn_Click);
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.BackColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.MainPanel.Controls.Add(this.MessagePanel);
            this.MainPanel.Controls.Add(this.logoPic);
            this.MainPanel.Name = "MainPanel";
            // 
            // MessagePanel
            // 
            resources.ApplyResources(this.MessagePanel, "MessagePanel");
            this.MessagePanel.Controls.Add(this.detailsMessage);
            this.MessagePanel.Controls.Add(this.uploadMessage);
            this.MessagePanel.Name = "MessagePanel";
            // 
            // closeBtn2
            // 
            resources.ApplyResources(this.closeBtn2, "closeBtn2");
            this.closeBtn2.BackColor = System.Drawing.Color.White;
            this.closeBtn2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.closeBtn2.ForeColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.closeBtn2.Name = "closeBtn2";
            this.closeBtn2.UseVisualStyleBackColor = false;
            this.closeBtn2.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // UploadForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.closeBtn2);
            this.Controls.Add(this.RerunBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.MainPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UploadForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UploadForm_FormClosed);
            this.Load += new System.EventHandler(this.UploadForm_Load);
            this.Shown += new System.EventHandler(this.UploadForm_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UploadForm_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).EndInit();
            this.MainPanel.ResumeLayout(false);
            this.MessagePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.BackgroundWorker cardsWorker;
        private System.Windows.Forms.PictureBox logoPic;
        private System.ComponentModel.BackgroundWorker uploadWorker;
        private System.ComponentModel.BackgroundWorker exportWorker;
        private System.Windows.Forms.Label uploadMessage;
        private System.Windows.Forms.Label detailsMessage;
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button RerunBtn;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Panel MessagePanel;
        private System.Windows.Forms.Button closeBtn2;
    }
}
