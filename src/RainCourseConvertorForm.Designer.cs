namespace Rain
{
    partial class RainCourseConvertorForm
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
            this.CoursewareIDLabel = new System.Windows.Forms.Label();
            this.CoursewareIDTextBox = new System.Windows.Forms.TextBox();
            this.ResultLabel = new System.Windows.Forms.Label();
            this.ConvertBtn = new System.Windows.Forms.Button();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CoursewareIDLabel
            // 
            this.CoursewareIDLabel.Location = new System.Drawing.Point(20, 23);
            this.CoursewareIDLabel.Name = "CoursewareIDLabel";
            this.CoursewareIDLabel.Size = new System.Drawing.Size(110, 24);
            this.CoursewareIDLabel.TabIndex = 0;
            this.CoursewareIDLabel.Text = "Courseware ID";
            // 
            // CoursewareIDTextBox
            // 
            this.CoursewareIDTextBox.Location = new System.Drawing.Point(140, 20);
            this.CoursewareIDTextBox.Name = "CoursewareIDTextBox";
            this.CoursewareIDTextBox.Size = new System.Drawing.Size(240, 24);
            this.CoursewareIDTextBox.TabIndex = 1;
            // 
            // ResultLabel
            // 
            this.ResultLabel.Location = new System.Drawing.Point(20, 60);
            this.ResultLabel.Name = "ResultLabel";
            this.ResultLabel.Size = new System.Drawing.Size(360, 24);
            this.ResultLabel.TabIndex = 2;
            // 
            // ConvertBtn
            // 
            this.ConvertBtn.Location = new System.Drawing.Point(210, 95);
            this.ConvertBtn.Name = "ConvertBtn";
            this.ConvertBtn.Size = new System.Drawing.Size(80, 28);
            this.ConvertBtn.TabIndex = 3;
            this.ConvertBtn.Text = "Convert";
            this.ConvertBtn.Click += new System.EventHandler(this.ConvertBtn_Click);
            // 
            // CloseBtn
            // 
            this.CloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseBtn.Location = new System.Drawing.Point(300, 95);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(80, 28);
            this.CloseBtn.TabIndex = 4;
            this.CloseBtn.Text = "Close";
            // 
            // RainCourseConvertorForm
            // 
            this.AcceptButton = this.ConvertBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseBtn;
            this.ClientSize = new System.Drawing.Size(400, 140);
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.ConvertBtn);
            this.Controls.Add(this.ResultLabel);
            this.Controls.Add(this.CoursewareIDTextBox);
            this.Controls.Add(this.CoursewareIDLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RainCourseConvertorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Convert to Rain courseware";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label CoursewareIDLabel;
        private System.Windows.Forms.TextBox CoursewareIDTextBox;
        private System.Windows.Forms.Label ResultLabel;
        private System.Windows.Forms.Button ConvertBtn;
        private System.Windows.Forms.Button CloseBtn;
    }
}
