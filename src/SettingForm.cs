/*
 * The constructor copies the stored preferences into the controls, and the OK handler writes back
 * only those that differ. Two combo boxes map by index: 0 and 1 for the score mode, and LANGUAGES
 * for the language.
 */
using System;
using System.Windows.Forms;
using Rain.Problem;
using Rain.Properties;

namespace Rain
{
    /// <summary>
    /// Preferences the code reads back: the improvement plan, the default score mode of
    /// multiple-answer problems and the display language. Each is written only when changed.
    /// </summary>
    public partial class SettingForm : Form
    {
        private const int SCOREMODEINDEX_STRICT = 0;
        private const int SCOREMODEINDEX_HALFALLOWED = 1;
        /// <summary>
        /// The order must match the items of LanguageComboBox: index 0 is the Chinese entry and
        /// index 1 is English, since both the constructor and OKBtn_Click move between the two by
        /// index.
        /// </summary>
        private static readonly string[] LANGUAGES = { ResourcesManager.LANGUAGE_CONFIGVALUE_ZH_CN, ResourcesManager.LANGUAGE_CONFIGVALUE_EN_US };

        public SettingForm()
        {
            InitializeComponent();
            ImprovementPlanCheckBox.Checked = Settings.Default.IMPROVEMENTPLAN;
            // Any stored value other than the half-allowed mode, including a missing one, shows
            // the strict entry.
            ScoreModeComboBox.SelectedIndex = Utils.GetUserSettingsValue(MultipleChoiceMA.SCOREMODE_KEY) == MultipleChoiceMA.SCOREMODE_HALFALLOWED ? SCOREMODEINDEX_HALFALLOWED : SCOREMODEINDEX_STRICT;
            // If the adjusted culture is not in LANGUAGES, IndexOf returns -1 and the box shows no
            // selection.
            LanguageComboBox.SelectedIndex = Array.IndexOf(LANGUAGES, ResourcesManager.AdjustCultureName(ResourcesManager.CurrentUsedCultureName));
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            // A failure while saving the improvement plan or the score mode is swallowed, so the
            // language step and closing the dialog still run.
            try
            {
                if (Settings.Default.IMPROVEMENTPLAN != ImprovementPlanCheckBox.Checked)
                {
                    Settings.Default.IMPROVEMENTPLAN = ImprovementPlanCheckBox.Checked;
                    Settings.Default.Save();
                }
                string scoreMode = ScoreModeComboBox.SelectedIndex == SCOREMODEINDEX_HALFALLOWED ? MultipleChoiceMA.SCOREMODE_HALFALLOWED : MultipleChoiceMA.SCOREMODE_ALLANSWERREQUIRED;
                if (Utils.GetUserSettingsValue(MultipleChoiceMA.SCOREMODE_KEY) != scoreMode)
                {
                    Utils.UpdateUserSettings(MultipleChoiceMA.SCOREMODE_KEY, scoreMode);
                }
            }
            catch { }
            if (LANGUAGES[LanguageComboBox.SelectedIndex] != ResourcesManager.CurrentUsedCultureName)
            {
                ResourcesManager.ChangeCulture(LANGUAGES[LanguageComboBox.SelectedIndex]);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
