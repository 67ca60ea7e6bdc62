namespace Rain
{
    partial class ProductUpdateForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductUpdateForm));
            this.TitleLabel = new System.Windows.Forms.Label();
            this.NewVersionLabel_Title = new System.Windows.Forms.Label();
            this.UpdatedAtLabel = new System.Windows.Forms.Label();
            this.WhatsNewRTB = new System.Windows.Forms.RichTextBox();
            this.IgnoreButton = new System.Windows.Forms.Button();
            this.NewVersionDateLabel = new System.Windows.Forms.Label();
            this.WhatsNewLabel = new System.Windows.Forms.Label();
            this.CurrentVersionLabel_Front = new System.Windows.Forms.Label();
            this.CurrentVersionLabel_End = new System.Windows.Forms.Label();
            this.curVersionLabel = new System.Windows.Forms.Label();
            this.GetNewVersionButton = new System.Windows.Forms.Button();
            this.ForgetItCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Name = "TitleLabel";
            // 
            // NewVersionLabel_Title
            // 
            resources.ApplyResources(this.NewVersionLabel_Title, "NewVersionLabel_Title");
            this.NewVersionLabel_Title.Name = "NewVersionLabel_Title";
            // 
            // UpdatedAtLabel
            // 
            resources.ApplyResources(this.UpdatedAtLabel, "UpdatedAtLabel");
            this.UpdatedAtLabel.Name = "UpdatedAtLabel";
            // 
            // WhatsNewRTB
            // 
            resources.ApplyResources(this.WhatsNewRTB, "WhatsNewRTB");
            this.WhatsNewRTB.BackColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.WhatsNewRTB.Name = "WhatsNewRTB";
            // 
            // IgnoreButton
            // 
            resources.ApplyResources(this.IgnoreButton, "IgnoreButton");
            this.IgnoreButton.BackColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.IgnoreButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.IgnoreButton.FlatAppearance.BorderSize = 0;
            this.IgnoreButton.ForeColor = System.Drawing.Color.White;
            this.IgnoreButton.Name = "IgnoreButton";
            this.IgnoreButton.UseVisualStyleBackColor = false;
            this.IgnoreButton.Click += new System.EventHandler(this.IgnoreButton_Click);
            // 
            // NewVersionDateLabel
            // 
            resources.ApplyResources(this.NewVersionDateLabel, "NewVersionDateLabel");
            this.NewVersionDateLabel.Name = "NewVersionDateLabel";
            // 
            // WhatsNewLabel
            // 
            resources.ApplyResources(this.WhatsNewLabel, "WhatsNewLabel");
            this.WhatsNewLabel.Name = "WhatsNewLabel";
            // 
            // CurrentVersionLabel_Front
            // 
            resources.ApplyResources(this.CurrentVersionLabel_Front, "CurrentVersionLabel_Front");
            this.CurrentVersionLabel_Front.Name = "CurrentVersionLabel_Front";
            // 
            // CurrentVersionLabel_End
            // 
            resources.ApplyResources(this.CurrentVersionLabel_End, "CurrentVersionLabel_End");
            this.CurrentVersionLabel_End.Name = "CurrentVersionLabel_End";
            // 
            // curVersionLabel
            // 
            resources.ApplyResources(this.curVersionLabel, "curVersionLabel");
            this.curVersionLabel.Name = "curVersionLabel";
            // 
            // GetNewVersionButton
            // 
            resources.ApplyResources(this.GetNewVersionButton, "GetNewVersionButton");
            this.GetNewVersionButton.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.GetNewVersionButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.GetNewVersionButton.FlatAppearance.BorderSize = 0;
            this.GetNewVersionButton.ForeColor = System.Drawing.Color.White;
            this.GetNewVersionButton.Name = "GetNewVersionButton";
            this.GetNewVersionButton.UseVisualStyleBackColor = false;
            this.GetNewVersionButton.Click += new System.EventHandler(this.GetNewVersionButton_Click);
            // 
            // ForgetItCheckBox
            // 
            resources.ApplyResources(this.ForgetItCheckBox, "ForgetItCheckBox");
            this.ForgetItCheckBox.Name = "ForgetItCheckBox";
            this.ForgetItCheckBox.UseVisualStyleBackColor = true;
            this.ForgetItCheckBox.CheckedChanged += new System.EventHandler(this.Ignore_CheckChanged);
            // 
            // ProductUpdateForm
            // 
            this.AcceptButton = this.GetNewVersionButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ForgetItCheckBox);
            this.Controls.Add(this.GetNewVersionButton);
            this.Controls.Add(this.curVersionLabel);
            this.Controls.Add(this.CurrentVersionLabel_End);
            this.Controls.Add(this.CurrentVersionLabel_Front);
            this.Controls.Add(this.WhatsNewLabel);
            this.Controls.Add(this.NewVersionDateLabel);
            this.Controls.Add(this.IgnoreButton);
            this.Controls.Add(this.WhatsNewRTB);
            this.Controls.Add(this.UpdatedAtLabel);
            this.Controls.Add(this.NewVersionLabel_Title);
            this.Controls.Add(this.TitleLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProductUpdateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductUpdateForm_FormClosed);
            this.Load += new System.EventHandler(this.ProductUpdateForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Label NewVersionLabel_Title;
        private System.Windows.Forms.Label UpdatedAtLabel;
        private System.Windows.Forms.RichTextBox WhatsNewRTB;
        private System.Windows.Forms.Button IgnoreButton;
        private System.Windows.Forms.Label NewVersionDateLabel;
        private System.Windows.Forms.Label WhatsNewLabel;
        private System.Windows.Forms.Label CurrentVersionLabel_Front;
        private System.Windows.Forms.Label CurrentVersionLabel_End;
        private System.Windows.Forms.Label curVersionLabel;
        private System.Windows.Forms.Button GetNewVersionButton;
        private System.Windows.Forms.CheckBox ForgetItCheckBox;
    }
}
