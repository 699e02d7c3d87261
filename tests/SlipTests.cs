/*
 * Checks two call orders: following the operating system after a language was applied, and showing
 * the screen again after an unsaved proxy scheme change.
 */
using System.Globalization;
using DeepL.Models.OptionsHandling;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two slips mended in the first commit's code.
    /// </summary>
    public class SlipTests
    {
        [Fact]
        public void OperatingSystemCultureStaysAfterALanguageWasApplied()
        {
            using var host = new Host();

            host.Language.UserSelectedCultureInfo = CultureInfo.GetCultureInfo("de");
            host.Language.SelectOperatingSystemCultureInfo();

            // Expects the neutral texts, not the German applied just before.
            Assert.Equal(CultureInfo.InvariantCulture, host.Language.ResultingCultureInfo);
        }

        [Fact]
        public void StoredProxyPortStaysWhenTheScreenIsShownAgain()
        {
            using var host = new Host();
            host.Store.ProtocolScheme = ProxyProtocolScheme.Https;
            host.Store.Port = 8443;
            host.Proxy.ProxyProtocolSchemeIndex = (int)ProxyProtocolScheme.Http;

            // Showing the screen again drops the unsaved Http switch and reads back the stored
            // 8443.
            host.Settings.OnIsVisibleChanged.Execute(true);

            Assert.Equal(8443, host.Proxy.Port);
        }
    }
}
