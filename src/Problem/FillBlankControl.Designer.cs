namespace Rain.Problem
{
    partial class FillBlankControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillBlankControl));
            this.TitleLabel = new System.Windows.Forms.Label();
            this.TipLabel = new System.Windows.Forms.Label();
            this.BlanksPanel = new System.Windows.Forms.Panel();
            this.ROrderCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Name = "TitleLabel";
            // 
            // TipLabel
            // 
            resources.ApplyResources(this.TipLabel, "TipLabel");
            this.TipLabel.Name = "TipLabel";
            // 
            // BlanksPanel
            // 
            resources.ApplyResources(this.BlanksPanel, "BlanksPanel");
            this.BlanksPanel.Name = "BlanksPanel";
            // 
            // ROrderCB
            // 
            resources.ApplyResources(this.ROrderCB, "ROrderCB");
            this.ROrderCB.Name = "ROrderCB";
            this.ROrderCB.UseVisualStyleBackColor = true;
            this.ROrderCB.CheckedChanged += new System.EventHandler(this.Order_CheckedChanged);
            // 
            // FillBlankControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ROrderCB);
            this.Controls.Add(this.BlanksPanel);
            this.Controls.Add(this.TipLabel);
            this.Controls.Add(this.TitleLabel);
            this.Name = "FillBlankControl";
            this.Load += new System.EventHandler(this.FillBlankControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
