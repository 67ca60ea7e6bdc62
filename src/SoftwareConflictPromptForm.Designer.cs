namespace Rain
{
    partial class SoftwareConflictPromptForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftwareConflictPromptForm));
            this.lblPrompt = new System.Windows.Forms.Label();
            this.lblDes = new System.Windows.Forms.Label();
            this.panelInner = new System.Windows.Forms.Panel();
            this.lblItems = new System.Windows.Forms.Label();
            this.panelOuter = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.panelInner.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
            this.lblPrompt.BackColor = System.Drawing.Color.White;
            this.lblPrompt.ForeColor = System.Drawing.Color.FromArgb(74, 74, 74);
            this.lblPrompt.Name = "lblPrompt";
            // 
            // lblDes
            // 
            resources.ApplyResources(this.lblDes, "lblDes");
            this.lblDes.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblDes.Name = "lblDes";
            // 
            // panelInner
            // 
            resources.ApplyResources(this.panelInner, "panelInner");
            this.panelInner.BackColor = System.Drawing.Color.White;
            this.panelInner.Controls.Add(this.lblItems);
            this.panelInner.Name = "panelInner";
            this.panelInner.Paint += new System.Windows.Forms.PaintEventHandler(this.panelInner_Paint);
            // 
            // lblItems
            // 
            resources.ApplyResources(this.lblItems, "lblItems");
            this.lblItems.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblItems.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.lblItems.Name = "lblItems";
            // 
            // panelOuter
            // 
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.BackColor = System.Drawing.Color.FromArgb(246, 247, 248);
            this.panelOuter.Controls.Add(this.btnOK);
            this.panelOuter.Controls.Add(this.linkLabel);
            this.panelOuter.Controls.Add(this.panelInner);
            this.panelOuter.Name = "panelOuter";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // linkLabel
            // 
            resources.ApplyResources(this.linkLabel, "linkLabel");
            this.linkLabel.ForeColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabStop = true;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // SoftwareConflictPromptForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelOuter);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.lblPrompt);
            this.Name = "SoftwareConflictPromptForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SoftwareConflictPromptForm_Load);
            this.panelInner.ResumeLayout(false);
            this.panelInner.PerformLayout();
            this.panelOuter.ResumeLayout(false);
            this.panelOuter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.Label lblDes;
        private System.Windows.Forms.Panel panelInner;
        private System.Windows.Forms.Panel panelOuter;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblItems;
    }
}
