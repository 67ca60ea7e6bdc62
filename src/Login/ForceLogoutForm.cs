/*
 * Shows a small warning dialog with an icon and a text whose texts follow the culture chosen by
 * ResourcesManager rather than the thread culture. On Load it applies the resources for the
 * current culture, then subscribes to the static CultureChanged event, so a later language switch
 * reapplies them while the dialog is open. FormClosed removes that subscription, so the static
 * event no longer holds the closed form.
 */
using System;
using System.Windows.Forms;

namespace Rain.Login
{
    public partial class ForceLogoutForm : Form
    {
        public ForceLogoutForm()
        {
            InitializeComponent();
        }

        #region Form event handlers
        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        /// <summary>
        /// Re-reads the designer resources for ResourcesManager's culture inside BeginInit and
        /// SuspendLayout, so the picture box and layout settle once. The title is set after the
        /// "$this" resources are applied, so it always comes from Properties.Resources.
        /// </summary>
        private void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForceLogoutForm));
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;

            // Controls
            // Suspend
            ((System.ComponentModel.ISupportInitialize)this.WarningPicBox).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.WarningPicBox, "WarningPicBox", culture);
            resources.ApplyResources(this.WarningTextLabel, "WarningTextLabel", culture);
            resources.ApplyResources(this, "$this", culture);
            // Settings
            this.Text = Properties.Resources.String_GENERAL_WARNING;
            // Resume
            ((System.ComponentModel.ISupportInitialize)this.WarningPicBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ForceLogoutForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        private void ForceLogoutForm_Load(object sender, EventArgs e)
        {
            ApplyResources();
            // The handler is added only after the first ApplyResources, so a culture change can
            // only reach a form whose resources are already applied.
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }
        #endregion
    }
}
