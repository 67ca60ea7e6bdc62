namespace Rain.Video
{
    partial class WebVideoForm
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
            this.AddressTextBox = new System.Windows.Forms.TextBox();
            this.TipsLabel = new System.Windows.Forms.Label();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.InsertBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // AddressTextBox
            // 
            this.AddressTextBox.Location = new System.Drawing.Point(20, 20);
            this.AddressTextBox.Name = "AddressTextBox";
            this.AddressTextBox.Size = new System.Drawing.Size(420, 24);
            this.AddressTextBox.TabIndex = 0;
            this.AddressTextBox.TextChanged += new System.EventHandler(this.AddressTextBox_TextChanged);
            // 
            // TipsLabel
            // 
            this.TipsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.TipsLabel.Location = new System.Drawing.Point(20, 52);
            this.TipsLabel.Name = "TipsLabel";
            this.TipsLabel.Size = new System.Drawing.Size(420, 40);
            this.TipsLabel.TabIndex = 1;
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ErrorLabel.Location = new System.Drawing.Point(20, 95);
            this.ErrorLabel.Name = "ErrorLabel";
            this.ErrorLabel.Size = new System.Drawing.Size(420, 24);
            this.ErrorLabel.TabIndex = 2;
            this.ErrorLabel.Text = "No video of a supported site was found at this address.";
            this.ErrorLabel.Visible = false;
            // 
            // InsertBtn
            // 
            this.InsertBtn.Location = new System.Drawing.Point(270, 125);
            this.InsertBtn.Name = "InsertBtn";
            this.InsertBtn.Size = new System.Drawing.Size(80, 28);
            this.InsertBtn.TabIndex = 3;
            this.InsertBtn.Text = "Insert";
            this.InsertBtn.Click += new System.EventHandler(this.InsertBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(360, 125);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 28);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Cancel";
            // 
            // WebVideoForm
            // 
            this.AcceptButton = this.InsertBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(460, 170);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.InsertBtn);
            this.Controls.Add(this.ErrorLabel);
            this.Controls.Add(this.TipsLabel);
            this.Controls.Add(this.AddressTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebVideoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Web video";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox AddressTextBox;
        private System.Windows.Forms.Label TipsLabel;
        private System.Windows.Forms.Label ErrorLabel;
        private System.Windows.Forms.Button InsertBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
