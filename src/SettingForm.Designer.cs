namespace Rain
{
    partial class SettingForm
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
            this.ImprovementPlanCheckBox = new System.Windows.Forms.CheckBox();
            this.ScoreModeLabel = new System.Windows.Forms.Label();
            this.ScoreModeComboBox = new System.Windows.Forms.ComboBox();
            this.LanguageLabel = new System.Windows.Forms.Label();
            this.LanguageComboBox = new System.Windows.Forms.ComboBox();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ImprovementPlanCheckBox
            // 
            this.ImprovementPlanCheckBox.Location = new System.Drawing.Point(20, 20);
            this.ImprovementPlanCheckBox.Name = "ImprovementPlanCheckBox";
            this.ImprovementPlanCheckBox.Size = new System.Drawing.Size(360, 24);
            this.ImprovementPlanCheckBox.TabIndex = 0;
            this.ImprovementPlanCheckBox.Text = "Join the user experience improvement plan";
            // 
            // ScoreModeLabel
            // 
            this.ScoreModeLabel.Location = new System.Drawing.Point(20, 60);
            this.ScoreModeLabel.Name = "ScoreModeLabel";
            this.ScoreModeLabel.Size = new System.Drawing.Size(150, 24);
            this.ScoreModeLabel.TabIndex = 1;
            this.ScoreModeLabel.Text = "Multiple answers scoring";
            // 
            // ScoreModeComboBox
            // 
            this.ScoreModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ScoreModeComboBox.Items.AddRange(new object[] {
            "All answers required",
            "Half score for partly right"});
            this.ScoreModeComboBox.Location = new System.Drawing.Point(180, 57);
            this.ScoreModeComboBox.Name = "ScoreModeComboBox";
            this.ScoreModeComboBox.Size = new System.Drawing.Size(200, 24);
            this.ScoreModeComboBox.TabIndex = 2;
            // 
            // LanguageLabel
            // 
            this.LanguageLabel.Location = new System.Drawing.Point(20, 100);
            this.LanguageLabel.Name = "LanguageLabel";
            this.LanguageLabel.Size = new System.Drawing.Size(150, 24);
            this.LanguageLabel.TabIndex = 3;
            this.LanguageLabel.Text = "Language";
            // 
            // LanguageComboBox
            // 
            this.LanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LanguageComboBox.Items.AddRange(new object[] {
            "简体中文",
            "English"});
            this.LanguageComboBox.Location = new System.Drawing.Point(180, 97);
            this.LanguageComboBox.Name = "LanguageComboBox";
            this.LanguageComboBox.Size = new System.Drawing.Size(200, 24);
            this.LanguageComboBox.TabIndex = 4;
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(210, 145);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(80, 28);
            this.OKBtn.TabIndex = 5;
            this.OKBtn.Text = "OK";
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(300, 145);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 28);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = "Cancel";
            // 
            // SettingForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(400, 190);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.LanguageComboBox);
            this.Controls.Add(this.LanguageLabel);
            this.Controls.Add(this.ScoreModeComboBox);
            this.Controls.Add(this.ScoreModeLabel);
            this.Controls.Add(this.ImprovementPlanCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox ImprovementPlanCheckBox;
        private System.Windows.Forms.Label ScoreModeLabel;
        private System.Windows.Forms.ComboBox ScoreModeComboBox;
        private System.Windows.Forms.Label LanguageLabel;
        private System.Windows.Forms.ComboBox LanguageComboBox;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
