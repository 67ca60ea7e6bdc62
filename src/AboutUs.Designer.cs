namespace Rain
{
    partial class AboutUs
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
            this.LogoPicBox = new System.Windows.Forms.PictureBox();
            this.ProductLabel = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.ThanksLinkLabel = new System.Windows.Forms.LinkLabel();
            this.OKBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // LogoPicBox
            // 
            this.LogoPicBox.Image = global::Rain.Properties.Resources.about;
            this.LogoPicBox.Location = new System.Drawing.Point(20, 20);
            this.LogoPicBox.Name = "LogoPicBox";
            this.LogoPicBox.Size = new System.Drawing.Size(64, 64);
            this.LogoPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.LogoPicBox.TabIndex = 0;
            this.LogoPicBox.TabStop = false;
            // 
            // ProductLabel
            // 
            this.ProductLabel.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold);
            this.ProductLabel.Location = new System.Drawing.Point(100, 25);
            this.ProductLabel.Name = "ProductLabel";
            this.ProductLabel.Size = new System.Drawing.Size(280, 28);
            this.ProductLabel.TabIndex = 1;
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(100, 58);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(280, 24);
            this.VersionLabel.TabIndex = 2;
            // 
            // ThanksLinkLabel
            // 
            this.ThanksLinkLabel.Location = new System.Drawing.Point(20, 110);
            this.ThanksLinkLabel.Name = "ThanksLinkLabel";
            this.ThanksLinkLabel.Size = new System.Drawing.Size(200, 24);
            this.ThanksLinkLabel.TabIndex = 3;
            this.ThanksLinkLabel.TabStop = true;
            this.ThanksLinkLabel.Text = "Special thanks";
            this.ThanksLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ThanksLinkLabel_LinkClicked);
            // 
            // OKBtn
            // 
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Location = new System.Drawing.Point(300, 106);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(80, 28);
            this.OKBtn.TabIndex = 4;
            this.OKBtn.Text = "OK";
            // 
            // AboutUs
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(400, 150);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.ThanksLinkLabel);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.ProductLabel);
            this.Controls.Add(this.LogoPicBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutUs";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            ((System.ComponentModel.ISupportInitialize)(this.LogoPicBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox LogoPicBox;
        private System.Windows.Forms.Label ProductLabel;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.LinkLabel ThanksLinkLabel;
        private System.Windows.Forms.Button OKBtn;
    }
}
