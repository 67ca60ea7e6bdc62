/*
 * Fills the product and version labels when the dialog is built. The thanks link builds one
 * SpecialThanksTo panel on first use, grows the dialog to that panel's height and lays the panel
 * over the other controls.
 */
using System;
using System.Windows.Forms;
using Rain.Conf;

namespace Rain
{
    /// <summary>
    /// Product name and version; the special thanks list opens over the dialog on request.
    /// </summary>
    public partial class AboutUs : Form
    {
        private SpecialThanksTo _thanks;

        public AboutUs()
        {
            InitializeComponent();
            ProductLabel.Text = Config.PRODUCT_NAME;
            VersionLabel.Text = Utils.FormatVersionString(ThisAddIn.AssemblyInfo.FileVersion);
        }

        private void ThanksLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The panel is built on the first click only; later clicks reuse the same panel and
            // just show it again.
            if (_thanks == null)
            {
                _thanks = new SpecialThanksTo();
                _thanks.BeginApplyResources();
                _thanks.ApplyResources();
                _thanks.EndApplyResources();
                _thanks.ResetUIAfterApplyResources();
                // The client height is set to the panel's height before docking, so Fill keeps
                // that height while the dialog's width stays as it was.
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, _thanks.Height);
                _thanks.Dock = DockStyle.Fill;
                this.Controls.Add(_thanks);
            }
            _thanks.Visible = true;
            _thanks.BringToFront();
        }
    }
}
