/*
 * Switches the language to zh-CN and expects a string and a 32-pixel-wide bitmap still to resolve
 * from the neutral resources.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace Rain.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void LanguageSwitchStillFindsTextAndImageInNeutralResources()
        {
            // Both thread cultures are saved and put back in finally, so the language switch
            // cannot leak into later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                var helper = new LanguageHelper();
                helper.SetLanguage("zh-CN");

                Assert.Equal("zh-CN", LanguageHelper.CurrentLanguage);
                Assert.Equal("Error", helper.GetMsgLableValue("String_GENERAL_ERROR"));
                Assert.Equal(32, helper.GetMsgLableBitmap("about").Width);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
