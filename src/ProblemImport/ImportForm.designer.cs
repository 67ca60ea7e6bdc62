namespace Rain.ProblemImport {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Rain;

    partial class ImportForm {
        private IContainer components;

        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Panel BottomPanel;
        private System.Windows.Forms.Button CloseBtn;
        private System.Windows.Forms.PictureBox TextPic;
        private System.Windows.Forms.PictureBox DocPic;
        private System.Windows.Forms.Label ImprovementPlanDetailsLabel;
        private System.Windows.Forms.Label ImprovementPlanShowDetailsLabel;
        private System.Windows.Forms.CheckBox ImprovementPlanCheckBox;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportForm));
            this.MainPanel = new System.Windows.Forms.Panel();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.ImprovementPlanDetailsLabel = new System.Windows.Forms.Label();
            this.ImprovementPlanCheckBox = new System.Windows.Forms.CheckBox();
            this.ImprovementPlanShowDetailsLabel = new System.Windows.Forms.Label();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.TextPic = new System.Windows.Forms.PictureBox();
            this.DocPic = new System.Windows.Forms.PictureBox();

            this.MainPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TextPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocPic)).BeginInit();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.BackColor = System.Drawing.Color.White;
            this.MainPanel.Controls.Add(this.BottomPanel);
            this.MainPanel.Controls.Add(this.CloseBtn);
            this.MainPanel.Controls.Add(this.TextPic);
            this.MainPanel.Controls.Add(this.DocPic);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainPanel_MouseDown);
            this.MainPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainPanel_MouseMove);
            this.MainPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainPanel_MouseUp);
            // 
            // BottomPanel
            // 
            resources.ApplyResources(this.BottomPanel, "BottomPanel");
            this.BottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(247)))), ((int)(((byte)(248)))));
            this.BottomPanel.Controls.Add(this.ImprovementPlanDetailsLabel);
            this.BottomPanel.Controls.Add(this.ImprovementPlanCheckBox);
            this.BottomPanel.Controls.Add(this.ImprovementPlanShowDetailsLabel);
            this.BottomPanel.Name = "BottomPanel";
            // 
            // ImprovementPlanDetailsLabel
            // 
            resources.ApplyResources(this.ImprovementPlanDetailsLabel, "ImprovementPlanDetailsLabel");
            this.ImprovementPlanDetailsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.ImprovementPlanDetailsLabel.Name = "ImprovementPlanDetailsLabel";
            // 
            // ImprovementPlanCheckBox
            // 
            resources.ApplyResources(this.ImprovementPlanCheckBox, "ImprovementPlanCheckBox");
            this.ImprovementPlanCheckBox.Checked = true;
            this.ImprovementPlanCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ImprovementPlanCheckBox.Name = "ImprovementPlanCheckBox";
            this.ImprovementPlanCheckBox.UseVisualStyleBackColor = true;
            this.ImprovementPlanCheckBox.CheckedChanged += new System.EventHandler(this.ImprovementPlanCheckBox_CheckedChanged);
            // 
            // ImprovementPlanShowDetailsLabel
            // 
            resources.ApplyResources(this.ImprovementPlanShowDetailsLabel, "ImprovementPlanShowDetailsLabel");
            this.ImprovementPlanShowDetailsLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ImprovementPlanShowDetailsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(158)))), ((int)(((byte)(244)))));
            this.ImprovementPlanShowDetailsLabel.Name = "ImprovementPlanShowDetailsLabel";
            this.ImprovementPlanShowDetailsLabel.Click += new System.EventHandler(this.ImprovementPlanShowDetailsLabel_Click);
            // 
            // CloseBtn
            // 
            resources.ApplyResources(this.CloseBtn, "CloseBtn");
            this.CloseBtn.BackgroundImage = global::Rain.Properties.Resources.close_dialog;
            this.CloseBtn.FlatAppearance.BorderSize = 0;
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.UseVisualStyleBackColor = true;
            this.CloseBtn.Click += new System.EventHandler(this.Close_Click);
            this.CloseBtn.MouseEnter += new System.EventHandler(this.CloseBtn_MouseEnter);
            this.CloseBtn.MouseLeave += new System.EventHandler(this.CloseBtn_MouseLeave);
            // 
            // TextPic
            // 
            this.TextPic.Image = global::Rain.Properties.Resources.text_input;
            resources.ApplyResources(this.TextPic, "TextPic");
            this.TextPic.Name = "TextPic";
            this.TextPic.TabStop = false;
            this.TextPic.Click += new System.EventHandler(this.TextInput_Click);
            this.TextPic.MouseEnter += new System.EventHandler(this.TextInput_MouseEnter);
            this.TextPic.MouseLeave += new System.EventHandler(this.TextInput_MouseLeave);
            // 
            // DocPic
            // 
            this.DocPic.Image = global::Rain.Properties.Resources.doc_input;
            resources.ApplyResources(this.DocPic, "DocPic");
            this.DocPic.Name = "DocPic";
            this.DocPic.TabStop = false;
            this.DocPic.Click += new System.EventHandler(this.Import_Click);
            this.DocPic.MouseEnter += new System.EventHandler(this.DocInput_MouseEnter);
            this.DocPic.MouseLeave += new System.EventHandler(this.DocInput_MouseLeave);
            // 
            // ImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.MainPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImportForm_FormClosed);
            this.Load += new System.EventHandler(this.ImportForm_Load);
            this.MainPanel.ResumeLayout(false);
            this.BottomPanel.ResumeLayout(false);
            this.BottomPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TextPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocPic)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
