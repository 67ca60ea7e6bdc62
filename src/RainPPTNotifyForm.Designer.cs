namespace Rain
{
    partial class RainPPTNotifyForm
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
            this.MessageLabel = new System.Windows.Forms.Label();
            this.CoursewareListBox = new System.Windows.Forms.ListBox();
            this.BuyBtn = new System.Windows.Forms.Button();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(20, 15);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(360, 40);
            this.MessageLabel.TabIndex = 0;
            this.MessageLabel.Text = "This presentation holds Rain coursewares you have not bought. Buy them to use them in your lessons.";
            // 
            // CoursewareListBox
            // 
            this.CoursewareListBox.Location = new System.Drawing.Point(20, 60);
            this.CoursewareListBox.Name = "CoursewareListBox";
            this.CoursewareListBox.DisplayMember = "ID";
            this.CoursewareListBox.Size = new System.Drawing.Size(360, 100);
            this.CoursewareListBox.TabIndex = 1;
            // 
            // BuyBtn
            // 
            this.BuyBtn.Location = new System.Drawing.Point(210, 172);
            this.BuyBtn.Name = "BuyBtn";
            this.BuyBtn.Size = new System.Drawing.Size(80, 28);
            this.BuyBtn.TabIndex = 2;
            this.BuyBtn.Text = "Buy";
            this.BuyBtn.Click += new System.EventHandler(this.BuyBtn_Click);
            // 
            // CloseBtn
            // 
            this.CloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseBtn.Location = new System.Drawing.Point(300, 172);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(80, 28);
            this.CloseBtn.TabIndex = 3;
            this.CloseBtn.Text = "Close";
            // 
            // RainPPTNotifyForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseBtn;
            this.ClientSize = new System.Drawing.Size(400, 215);
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.BuyBtn);
            this.Controls.Add(this.CoursewareListBox);
            this.Controls.Add(this.MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RainPPTNotifyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = global::Rain.Properties.Resources.String_MESSAGEBOX_TITLE_PRODUCTNAME;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label MessageLabel;
        private System.Windows.Forms.ListBox CoursewareListBox;
        private System.Windows.Forms.Button BuyBtn;
        private System.Windows.Forms.Button CloseBtn;
    }
}
