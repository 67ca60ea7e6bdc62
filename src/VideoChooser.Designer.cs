namespace Rain
{
    partial class VideoChooser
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.webControl = new Rain.RainWebControl();
            this.SuspendLayout();
            // 
            // webControl
            // 
            this.webControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webControl.Name = "webControl";
            this.webControl.TabIndex = 0;
            // 
            // VideoChooser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.webControl);
            this.Name = "VideoChooser";
            this.Size = new System.Drawing.Size(360, 700);
            this.ResumeLayout(false);

        }

        #endregion

        private Rain.RainWebControl webControl;
    }
}
