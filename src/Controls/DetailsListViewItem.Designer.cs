namespace Rain.Controls
{
    partial class DetailsListViewItem
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsListViewItem));
            this.MainPanel = new System.Windows.Forms.Panel();
            this.NamePanel = new System.Windows.Forms.Panel();
            this.NameLabel = new System.Windows.Forms.Label();
            this.IconPanel = new System.Windows.Forms.Panel();
            this.IconPictureBox = new System.Windows.Forms.PictureBox();
            this.DetailsPanel = new System.Windows.Forms.Panel();
            this.MainPanel.SuspendLayout();
            this.NamePanel.SuspendLayout();
            this.IconPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.Controls.Add(this.NamePanel);
            this.MainPanel.Controls.Add(this.IconPanel);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.BackColorChanged += new System.EventHandler(this.MainPanel_BackColorChanged);
            // 
            // NamePanel
            // 
            this.NamePanel.Controls.Add(this.NameLabel);
            resources.ApplyResources(this.NamePanel, "NamePanel");
            this.NamePanel.Name = "NamePanel";
            this.NamePanel.BackColorChanged += new System.EventHandler(this.NamePanel_BackColorChanged);
            this.NamePanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.NamePanel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.NamePanel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.NameLabel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.NameLabel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // IconPanel
            // 
            this.IconPanel.Controls.Add(this.IconPictureBox);
            resources.ApplyResources(this.IconPanel, "IconPanel");
            this.IconPanel.Name = "IconPanel";
            this.IconPanel.BackColorChanged += new System.EventHandler(this.IconPanel_BackColorChanged);
            this.IconPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.IconPanel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.IconPanel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // IconPictureBox
            // 
            resources.ApplyResources(this.IconPictureBox, "IconPictureBox");
            this.IconPictureBox.Name = "IconPictureBox";
            this.IconPictureBox.TabStop = false;
            this.IconPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.IconPictureBox.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.IconPictureBox.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // DetailsPanel
            // 
            resources.ApplyResources(this.DetailsPanel, "DetailsPanel");
            this.DetailsPanel.Name = "DetailsPanel";
            this.DetailsPanel.BackColorChanged += new System.EventHandler(this.DetailsPanel_BackColorChanged);
            this.DetailsPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.DetailsPanel.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.DetailsPanel.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            // 
            // DetailsListViewItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.DetailsPanel);
            this.Controls.Add(this.MainPanel);
            this.Name = "DetailsListViewItem";
            this.Load += new System.EventHandler(this.NamedTreeNode_Load);
            this.BackColorChanged += new System.EventHandler(this.NamedTreeNode_BackColorChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.NamedTreeNode_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NamedTreeNode_MouseClick);
            this.MouseEnter += new System.EventHandler(this.NamedTreeNode_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.NamedTreeNode_MouseLeave);
            this.MainPanel.ResumeLayout(false);
            this.NamePanel.ResumeLayout(false);
            this.NamePanel.PerformLayout();
            this.IconPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.PictureBox IconPictureBox;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Panel IconPanel;
        private System.Windows.Forms.Panel NamePanel;
        private System.Windows.Forms.Panel DetailsPanel;
    }
}
