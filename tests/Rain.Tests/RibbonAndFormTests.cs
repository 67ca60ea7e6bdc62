/*
 * Checks the ribbon built through Globals, its disabled state, the settings and help forms, and
 * the install-path lookup from the registry. RibbonFactory installs the factory and takes the
 * first failing load of ThisAddIn before a ribbon is made. The settings test changes the resource
 * culture, the current culture, a user setting and Settings.Default, and puts all of them back in
 * finally. The registry test writes the add-in's key under the current user and deletes it
 * afterwards.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Win32;
using Rain.Problem;
using Rain.Properties;
using Xunit;

namespace Rain.Tests
{
    public class RibbonAndFormTests
    {
        static RibbonAndFormTests()
        {
            MonoLoad.Prime();
        }

        /// <summary>
        /// The ribbon's constructor reads Config.PRODUCT_NAME, which names ThisAddIn.AppVersion:
        /// Mono fails the first load of ThisAddIn (its WPF-typed fields) and passes the later ones.
        /// </summary>
        private static void RibbonFactory()
        {
            // The factory is shared through Globals, so it is set only once across tests.
            if (Globals.Factory == null)
                Globals.Factory = new FactoryImpl();
            try { Assert.NotNull(Conf.Config.PRODUCT_NAME); }
            catch (System.TypeLoadException) { }
        }

        private static string Label(RibbonControl control)
        {
            // Labels are read from RibbonControlImpl and trimmed of trailing spaces before
            // comparison.
            return ((RibbonControlImpl)control).Label.TrimEnd();
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void RibbonComesFromGlobalsWithItsResourceLabels()
        {
            RibbonFactory();
            // Reading the property twice must return the same ribbon instance.
            RainRibbon ribbon = Globals.Ribbons.RainRibbon;

            Assert.Same(ribbon, Globals.Ribbons.RainRibbon);
            Assert.Equal(Conf.Config.PRODUCT_NAME, ribbon.blTab.Label);
            Assert.Equal(new[] { "loginLabel", "lessonGroup", "problemGroup", "resourcesGroup", "versionGroup", "debugGroup" }, ribbon.blTab.Groups.Select(g => g.Name));
            Assert.False(ribbon.debugGroup.Visible);
            // Group 4 is versionGroup, labelled More; its Notice item starts hidden.
            RibbonGroup more = ribbon.blTab.Groups[4];
            Assert.Equal("More", more.Label);
            Assert.Equal(new[] { "Settings", "Features", "Help", "Notice", "About" }, more.Items.Select(Label));
            Assert.Equal(new[] { true, true, true, false, true }, more.Items.Select(c => c.Visible));
        }

        [Fact]
        public void NoticeButtonShowsOnlyWhenTheRibbonIsDisabled()
        {
            RibbonFactory();
            // A new ribbon keeps Disable off the shared instance that Globals returns.
            var ribbon = new RainRibbon();
            RibbonGroup more = ribbon.blTab.Groups[4];

            ribbon.Disable();

            // Disable hides every group but the fifth, relabels it with the system-prompt text and
            // leaves only Notice and About showing.
            Assert.Equal(new[] { false, false, false, false, true, false }, ribbon.blTab.Groups.Select(g => g.Visible));
            Assert.Equal(Resources.String_RIBBON_GROUP_SYSTEMPROMPT, more.Label);
            Assert.Equal(new[] { "Notice", "About" }, more.Items.Where(c => c.Visible).Select(Label));
        }

        [Fact]
        public void SettingsFormSavesWhatTheProblemsAndTheImportRead()
        {
            // The culture, score mode and improvement-plan values are kept so finally can restore
            // them after the form saves.
            CultureInfo culture = Resources.Culture, current = CultureInfo.CurrentCulture;
            string scoreMode = Utils.GetUserSettingsValue(MultipleChoiceMA.SCOREMODE_KEY);
            bool plan = Settings.Default.IMPROVEMENTPLAN;
            try
            {
                // A culture with no resources of its own is shown in English, and offered so.
                Resources.Culture = null;
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("fr-FR");
                using (var form = new SettingForm())
                    Assert.Equal(1, Find<ComboBox>(form, "LanguageComboBox").SelectedIndex);
                // With the English culture set, the language box must show index 1 on every open.
                Resources.Culture = CultureInfo.GetCultureInfo(ResourcesManager.LANGUAGE_CONFIGVALUE_EN_US);
                // Running index 1 then 0 shows both values saved and read back; the last run
                // leaves ALLANSWERREQUIRED saved until finally.
                foreach (int index in new[] { 1, 0 })
                {
                    using (var form = new SettingForm())
                    {
                        form.Show();
                        Assert.Equal(1, Find<ComboBox>(form, "LanguageComboBox").SelectedIndex);
                        Find<ComboBox>(form, "ScoreModeComboBox").SelectedIndex = index;
                        Find<CheckBox>(form, "ImprovementPlanCheckBox").Checked = index == 1;
                        // Clicking OK is what saves; the form then reports DialogResult.OK.
                        Find<Button>(form, "OKBtn").PerformClick();
                        Assert.Equal(DialogResult.OK, form.DialogResult);
                    }
                    // Index 1 maps to SCOREMODE_HALFALLOWED and 0 to SCOREMODE_ALLANSWERREQUIRED,
                    // and the checkbox follows the same index.
                    Assert.Equal(index == 1 ? MultipleChoiceMA.SCOREMODE_HALFALLOWED : MultipleChoiceMA.SCOREMODE_ALLANSWERREQUIRED, Utils.GetUserSettingsValue(MultipleChoiceMA.SCOREMODE_KEY));
                    Assert.Equal(index == 1, Settings.Default.IMPROVEMENTPLAN);
                    // A new form must read the saved score mode back into the box.
                    using (var form = new SettingForm())
                        Assert.Equal(index, Find<ComboBox>(form, "ScoreModeComboBox").SelectedIndex);
                }
                Assert.Equal("en-US", ResourcesManager.CurrentUsedCultureName);
            }
            finally
            {
                Utils.UpdateUserSettings(MultipleChoiceMA.SCOREMODE_KEY, scoreMode);
                CultureInfo.CurrentCulture = current;
                Settings.Default.IMPROVEMENTPLAN = plan;
                // Save persists the restored flag so the stored settings end as they began.
                Settings.Default.Save();
                Resources.Culture = culture;
            }
        }

        [Fact]
        public void HelpFormShowsTheBundledPhoneAndHelpCenterWithoutServerValues()
        {
            using (var form = new HelpForm())
            {
                form.Show();
                // The phone label must show the resource text and the help-center label the fixed
                // text below, with no server data involved.
                Assert.Equal(Resources.String_HELPTEL, Find<Label>(form, "Label2_2").Text);
                Assert.Equal("http://helpcenter.example/help", Find<Label>(form, "Label3_1").Text);
            }
        }

        [Fact]
        public void FeatureTourDeckIsLookedUpBesideTheInstalledManifest()
        {
            const string key = "Software\\Microsoft\\Office\\PowerPoint\\Addins\\rain_classroom";
            // The directory name holds a space, which the returned path must keep.
            string dir = Path.Combine(Path.GetTempPath(), "rain install");
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                k.SetValue("Manifest", "file:///" + Path.Combine(dir, "Rain.vsto") + "|vstolocal");
            try
            {
                Assert.Equal(dir, RegistryHelpers.GetInstallPath());
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                    k.SetValue("Manifest", "|vstolocal");
                Assert.Null(RegistryHelpers.GetInstallPath());
            }
            finally
            {
                // Passing false stops DeleteSubKeyTree from throwing if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
