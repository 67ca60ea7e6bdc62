/*
 * WinForms panel of thanks, with a scrolling area and a centered close button that hides the
 * control. Re-localizing is split across four methods: BeginApplyResources suspends layout and
 * starts picture-box initialization, ApplyResources reloads every control from resources,
 * ResetUIAfterApplyResources rescales the panels, and EndApplyResources resumes what Begin
 * suspended, so Begin and End must be paired. ResetUIAfterApplyResources divides by the height
 * saved in ApplyResources, so it must run after it. Separately, every size change lays the panels
 * out again from fixed pixel margins.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Rain
{
    public partial class SpecialThanksTo : UserControl
    {
        /// <summary>
        /// Control height captured at the end of ApplyResources; it is the denominator of every
        /// scale factor in ResetUIAfterApplyResources and must be nonzero before that method runs.
        /// </summary>
        private int height;
        /// <summary>
        /// Localized BoundsPanel height, ScrollPanel height and close-button top, each scaled later
        /// by the ratio of current to saved control height.
        /// </summary>
        private int b_height;
        private int s_height;
        private int closeTop;

        public SpecialThanksTo()
        {
            InitializeComponent();
        }

        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpecialThanksTo));
            System.Globalization.CultureInfo resourceCulture = ResourcesManager.CurrentResourcesCulture;
            // Applying the "$this" resources can change Visible, so the earlier value is put back
            // and localization neither shows nor hides the control.
            bool visibleTemp = this.Visible;
            resources.ApplyResources(this, "$this", resourceCulture);
            if (this.Visible != visibleTemp)
                this.Visible = visibleTemp;
            resources.ApplyResources(this.BoundsPanel, "BoundsPanel", resourceCulture);
            resources.ApplyResources(this.ScrollPanel, "ScrollPanel", resourceCulture);
            resources.ApplyResources(this.DataPanel, "DataPanel", resourceCulture);
            resources.ApplyResources(this.TitleLabel, "TitleLabel", resourceCulture);
            resources.ApplyResources(this.SeparaterPanel, "SeparaterPanel", resourceCulture);
            resources.ApplyResources(this.ThanksLabel_L2, "ThanksLabel_L2", resourceCulture);
            resources.ApplyResources(this.ThanksLabel_L1, "ThanksLabel_L1", resourceCulture);
            resources.ApplyResources(this.WebSiteLabel, "WebSiteLabel", resourceCulture);
            resources.ApplyResources(this.NameLabel_zgp, "NameLabel_zgp", resourceCulture);
            resources.ApplyResources(this.SchoolLabel_zgp, "SchoolLabel_zgp", resourceCulture);
            resources.ApplyResources(this.pictureBox_zgp, "pictureBox_zgp", resourceCulture);
            resources.ApplyResources(this.NameLabel_myc, "NameLabel_myc", resourceCulture);
            resources.ApplyResources(this.SchoolLabel_myc, "SchoolLabel_myc", resourceCulture);
            resources.ApplyResources(this.pictureBox_myc, "pictureBox_myc", resourceCulture);
            resources.ApplyResources(this.NameLabel_lml, "NameLabel_lml", resourceCulture);
            resources.ApplyResources(this.SchoolLabel_lml, "SchoolLabel_lml", resourceCulture);
            resources.ApplyResources(this.pictureBox_lml, "pictureBox_lml", resourceCulture);
            resources.ApplyResources(this.NameLabel_lz, "NameLabel_lz", resourceCulture);
            resources.ApplyResources(this.SchoolLabel_lz, "SchoolLabel_lz", resourceCulture);
            resources.ApplyResources(this.pictureBox_lz, "pictureBox_lz", resourceCulture);
            resources.ApplyResources(this.NameLabel_yxj, "NameLabel_yxj", resourceCulture);
            resources.ApplyResources(this.SchoolLabel_yxj, "SchoolLabel_yxj", resourceCulture);
            resources.ApplyResources(this.pictureBox_yxj, "pictureBox_yxj", resourceCulture);
            resources.ApplyResources(this.CloseBtn, "CloseBtn", resourceCulture);
            // These sizes are read only after all resources are applied, so they reflect the
            // localized layout.
            this.height = this.Height;
            this.b_height = this.BoundsPanel.Height;
            this.s_height = this.ScrollPanel.Height;
            this.closeTop = this.CloseBtn.Top;
        }

        internal void ResetUIAfterApplyResources()
        {
            // Resizes BoundsPanel so its right margin equals its left one; with Width 400 and Left
            // 7 it becomes 386 wide and ends at 393.
            if (BoundsPanel.Right != this.Width - this.BoundsPanel.Left)
            {
                BoundsPanel.Width = this.Width - this.BoundsPanel.Left * 2;
            }
            // Scales the saved height by current over saved control height using integer division:
            // b_height 300, height 400 and Height 500 give 300 * 500 / 400 = 375.
            int tmp = this.b_height * this.Height / this.height;
            if (this.BoundsPanel.Height != tmp)
            {
                this.BoundsPanel.Height = tmp;
            }
            if (this.ScrollPanel.Width != this.BoundsPanel.Width)
            {
                this.ScrollPanel.Width = this.BoundsPanel.Width;
            }
            tmp = this.s_height * this.Height / this.height;
            if (this.ScrollPanel.Height != tmp)
            {
                this.ScrollPanel.Height = tmp;
            }
            tmp = this.closeTop * this.Height / this.height;
            if (this.CloseBtn.Top != tmp)
            {
                this.CloseBtn.Top = tmp;
            }
            // Centers the close button; when the leftover width is odd, truncation puts the extra
            // pixel on the right.
            tmp = (this.Width - this.CloseBtn.Width) / 2;
            if (this.CloseBtn.Left != tmp)
            {
                this.CloseBtn.Left = tmp;
            }
        }

        internal void EndApplyResources()
        {
            this.BoundsPanel.ResumeLayout(false);
            this.ScrollPanel.ResumeLayout(false);
            this.DataPanel.ResumeLayout(false);
            this.DataPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_zgp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_myc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_lml)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_lz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_yxj)).EndInit();
            this.ResumeLayout(false);
        }

        internal void BeginApplyResources()
        {
            this.BoundsPanel.SuspendLayout();
            this.ScrollPanel.SuspendLayout();
            this.DataPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_zgp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_myc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_lml)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_lz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_yxj)).BeginInit();
            this.SuspendLayout();
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            // Only hides the control, so it can be shown again without rebuilding.
            this.Visible = false;
        }

        private void SpecialThanksTo_SizeChanged(object sender, EventArgs e)
        {
            // A 400 by 300 client area with an 80 by 30 button puts the button at (160, 256),
            // which leaves 14 pixels below it.
            CloseBtn.Location = new Point((this.ClientSize.Width - this.CloseBtn.Width) / 2, this.ClientSize.Height - CloseBtn.Height - 14);
            BoundsPanel.Location = new Point(7, 7);
            // BoundsPanel keeps 7-pixel margins on the sides and top and ends 12 pixels above the
            // button; in the example it is 386 by 237, and ScrollPanel becomes 232 high.
            BoundsPanel.Size = new Size(this.ClientSize.Width - 14, CloseBtn.Top - 19);
            ScrollPanel.Height = BoundsPanel.Height - 5;
        }
    }
}
