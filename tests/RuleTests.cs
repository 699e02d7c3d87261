/*
 * Checks the edge rules behind the job tests, each on a fresh Host: hotkey clashes and resets, the
 * self-clearing conflict flag, tooltips from a blank or throwing layout, language matching, the
 * OCR selection limit, proxy ports and host cleanup, folder cancel, and a revert left without a
 * Yes answer.
 */
using System;
using System.Globalization;
using System.Linq;
using DeepL.Models.OptionsHandling;
using DeepL.Utilities;
using DeepL.Utilities.Native;
using DeepL.ViewModels.UserSettings;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A layout whose mapping is a delegate, so a test can make it return blank text or throw.
        /// </summary>
        private sealed class KeyboardLayout : IKeyToTextInCurrentKeyboardLayout
        {
            private readonly Func<Key, string> map;

            public KeyboardLayout(Func<Key, string> map) => this.map = map;

            public string TryToMap(Key key) => map(key);
        }

        [Fact]
        public void HotkeyClashRule()
        {
            using var host = new Host();
            var shortcuts = host.Shortcuts;

            // A switched-off hotkey never clashes, so the key is taken; Default counts as C, so
            // switching it on is refused.
            shortcuts.SetQuickyHotkey(Key.C);
            Assert.Equal((Key.C, false), (host.Store.QuickyKey, host.Store.IsQuickyEnabled));
            Assert.True(shortcuts.QuickyShortcutConflict.Flag);
            // A key that the converter rejects is ignored with no flag.
            shortcuts.SetScreenCaptureHotkey(Key.F11);
            Assert.Equal((Key.F8, false), (host.Store.ScreenCaptureKey, shortcuts.CaptureScreenShortcutConflict.Flag));

            // Quicky on C while Custom: the reset must turn it off before it goes back to Default.
            shortcuts.SetCustomHotkey(Key.F9);
            shortcuts.QuickyActivationState = true;
            shortcuts.SetScreenCaptureHotkey(Key.F7);
            shortcuts.RestoreDefaultSettings();

            Assert.Equal((Key.F9, false, Key.F8, false), (host.Store.QuickyKey, host.Store.IsQuickyEnabled, host.Store.ScreenCaptureKey, host.Store.IsScreenCaptureEnabled));
            Assert.Equal((ShortcutActivationState.Default, Key.Q), (shortcuts.ShortcutActivationState, host.Store.CustomShortcutKey));
        }

        [Fact]
        public void ConflictFlagClearsItselfAfterItsTimeout()
        {
            // Raised at construction with a 50 millisecond timeout, well inside WaitFor's five
            // seconds.
            var flag = new SelfResettingFlagViewModel(TimeSpan.FromMilliseconds(50)) { Flag = true };

            Assert.True(flag.Flag);
            Assert.True(Host.WaitFor(() => !flag.Flag));
        }

        [Fact]
        public void KeyboardLayoutTooltipNamesFunctionKeysAndGivesNoneWithoutAMapping()
        {
            // Each layout is set in the initializer, before the composition is built: one maps
            // every key to a blank, one throws for every key.
            using var blank = new Host { KeyboardLayout = new KeyboardLayout(_ => " ") };
            using var throwing = new Host { KeyboardLayout = new KeyboardLayout(_ => throw new InvalidOperationException()) };
            var blankShortcuts = (ShortcutSettingsViewModel)blank.Shortcuts;
            var throwingShortcuts = (ShortcutSettingsViewModel)throwing.Shortcuts;

            // A blank or failing mapping gives no tooltip at all, not an empty one.
            Assert.Null(blankShortcuts.ShortcutTextInCurrentKeyboardLayoutToolTip);
            Assert.Null(throwingShortcuts.ShortcutTextInCurrentKeyboardLayoutToolTip);
            // The F9 text cannot come from this layout, which throws for every key, so function
            // keys are named without it.
            Assert.Equal("In your current keyboard layout: F9", throwingShortcuts.QuickyTextInCurrentKeyboardLayoutToolTip);
        }

        [Fact]
        public void LanguageMatchOrder()
        {
            using var host = new Host();
            var language = host.Language;

            // The shipped options are the neutral texts, de and pt-BR: de-AT falls back to its
            // parent de, pt-PT to the other Portuguese option, and ja, with no match, to the
            // neutral texts.
            language.UserSelectedCultureInfo = CultureInfo.GetCultureInfo("de-AT");
            Assert.Equal("de", language.ResultingCultureInfo.Name);
            language.UserSelectedCultureInfo = CultureInfo.GetCultureInfo("pt-PT");
            Assert.Equal("pt-BR", language.ResultingCultureInfo.Name);
            language.UserSelectedCultureInfo = CultureInfo.GetCultureInfo("ja");
            Assert.Equal(CultureInfo.InvariantCulture, language.ResultingCultureInfo);
        }

        [Fact]
        public void OcrAvailabilityAtOneTwoAndThreeSelectedAndStoredSelectionsBeyondThree()
        {
            using var host = new Host();
            host.Store.ScreenCaptureLanguages = new[] { "es", "fr", "de", "en" }.Select(CultureInfo.GetCultureInfo).ToArray();
            var rows = host.Composition.OcrSettingsViewModel.OcrLanguages;
            // Each row prints as language:SelectedAvailable, 1 for true, in display-name order en
            // fr de es.
            string Rows() => string.Join(" ", rows.Select(row => $"{row.OcrLanguage}:{(row.IsSelected ? 1 : 0)}{(row.IsAvailable ? 1 : 0)}"));

            // Of the four stored, fr, de and es are selected and en, last in the stored list, is
            // not; with three selected, en cannot be picked.
            Assert.Equal("en:00 fr:11 de:11 es:11", Rows());
            rows[1].IsSelected = false;
            Assert.Equal("en:01 fr:01 de:11 es:11", Rows());
            rows[2].IsSelected = false;
            // One left: es is still selected but cannot be cleared, while the rest can be picked.
            Assert.Equal("en:01 fr:01 de:01 es:10", Rows());
        }

        [Fact]
        public void ProxyDefaultPortsHostCleanupAndNoResetWhileOff()
        {
            using var host = new Host();
            host.Store.Host = "kept";
            var proxy = host.Proxy;

            // With the proxy off, restoring defaults leaves the host as it is and marks nothing
            // changed.
            proxy.RestoreDefaultSettings();
            Assert.Equal(("kept", false), (proxy.Host, proxy.HasChanged));

            proxy.ProxyProtocolSchemeIndex = (int)ProxyProtocolScheme.Https;
            // Going from Https back to Http gives 80, the HTTP default, in place of 443.
            proxy.ProxyProtocolSchemeIndex = (int)ProxyProtocolScheme.Http;
            Assert.Equal(80, proxy.Port);
            proxy.Host = "  http://proxy.test ";
            host.Settings.SaveSettings();
            Assert.Equal("proxy.test", host.Store.Host);
        }

        [Fact]
        public void DocumentFolderKeptOnCancelAndMyDocumentsWhenNoneIsStored()
        {
            using var host = new Host();
            var docTrans = host.Composition.DocTransSettingsViewModel;
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), docTrans.SelectedFolder);

            host.FolderDialog.FolderToPick = "/tmp/picked";
            docTrans.SelectFolderCommand.Execute(null);
            // A null pick stands for a cancelled dialog, and the stored folder stays /tmp/picked.
            host.FolderDialog.FolderToPick = null;
            docTrans.SelectFolderCommand.Execute(null);

            Assert.Equal("/tmp/picked", host.Store.DocTransSaveFolder);
        }

        [Fact]
        public void SettingsScreenRevertAnsweredNoAddingTwiceAndHiding()
        {
            using var host = new Host();
            var settings = host.Settings;
            var application = new ProcessInfo(Environment.ProcessId);
            host.AutoRun.IsAutorunEnabled = false;
            host.Store.AddProcessToBlacklist(application);

            // ButtonToPress is left unset here, and the revert changes neither autorun nor the
            // exclusion list.
            settings.RevertSettingsCommand.Execute(null);
            Assert.False(host.AutoRun.IsAutorunEnabled);
            Assert.Single(host.Store.ProcessBlacklist);

            // Adding a process already excluded keeps a single entry and publishes no statistic.
            settings.AddSelectedProcessToBlacklist.Execute(application);
            Assert.Single(settings.Blacklist);
            Assert.Empty(host.Events.Published);

            host.Store.Port = 3128;
            // Hiding the screen does not re-read the store, so the port stays 0 instead of 3128.
            settings.OnIsVisibleChanged.Execute(false);
            Assert.Equal(0, host.Proxy.Port);
        }
    }
}
