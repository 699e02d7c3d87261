/*
 * Drives each settings job end to end through a fresh Host per test: arrange the in-memory
 * services, act on a view model, then check both the view model and what reached the store,
 * autorun service, message box or event publisher. Values stored before the first Composition read
 * are what the view models start from. Each test builds its own Host, and the Host constructor
 * puts the thread's culture back to en-US.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Statistics.Domain;
using DeepL.Utilities;
using DeepL.Utilities.Native;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.UserSettings;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test for each job of shared/JOBS.md, as the settings window uses it.
    /// </summary>
    public class JobTests
    {
        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de");

        [Fact]
        public void InterfaceLanguageAppliesThePickedTextsAndFollowsTheOperatingSystemAgain()
        {
            using var host = new Host();

            // No culture is assigned first, so the test expects the user-selected culture that the
            // composition starts with to be German.
            host.Language.SelectUserSelectedCultureInfo();

            // The applied choice must reach four places: the view model, the thread's UI culture,
            // the host's culture holder and the store.
            Assert.Equal(German, host.Language.ResultingCultureInfo);
            Assert.Equal(German, CultureInfo.CurrentUICulture);
            Assert.Equal(German, host.CurrentCulture.CurrentCulture);
            Assert.Equal(German, host.Store.Culture);
            host.Language.SelectOperatingSystemCultureInfo();
            Assert.True(host.Language.IsOperatingSystemCultureInfoChosen);
            // Following the operating system again clears the stored culture to null rather than
            // storing en-US.
            Assert.Null(host.Store.Culture);
        }

        [Fact]
        public void StandardHotkeySwitchesBetweenDefaultCustomAndOff()
        {
            using var host = new Host();
            var shortcuts = host.Shortcuts;

            shortcuts.SetCustomHotkey(Key.K);
            Assert.Equal((ShortcutActivationState.Custom, "K"), (shortcuts.ShortcutActivationState, shortcuts.ShortcutText));
            Assert.True(host.Store.IsCustomShortcutKeyEnabled);
            // Deactivate switches the hotkey off in the host service, and ActivateShownState then
            // brings back Custom, not Default, so the Custom choice survives being switched off.
            shortcuts.Deactivate();
            Assert.False(host.ShortcutStatus.IsShortcutEnabled);
            shortcuts.ActivateShownState();
            Assert.Equal(ShortcutActivationState.Custom, shortcuts.ShortcutActivationState);
            // J is given to Quicky first, so the custom J clashes: the store keeps K and the
            // conflict flag is raised.
            shortcuts.SetQuickyHotkey(Key.J);
            shortcuts.SetCustomHotkey(Key.J);
            Assert.Equal(Key.K, host.Store.CustomShortcutKey);
            Assert.True(shortcuts.CustomShortcutConflict.Flag);
            shortcuts.RevertShortcutCommand.Execute(null);
            // Reverting goes back to Default and resets the stored custom key to Q.
            Assert.Equal((ShortcutActivationState.Default, Key.Q), (shortcuts.ShortcutActivationState, host.Store.CustomShortcutKey));
        }

        [Fact]
        public void QuickyAndCaptureHotkeysTakeKeysAndRefuseAClash()
        {
            using var host = new Host();
            var shortcuts = host.Shortcuts;

            shortcuts.SetQuickyHotkey(Key.F5);
            Assert.Equal((Key.F5, true), (host.Store.QuickyKey, host.Store.IsQuickyEnabled));
            shortcuts.SetScreenCaptureHotkey(Key.F6);
            Assert.Equal((Key.F6, true), (host.Store.ScreenCaptureKey, host.Store.IsScreenCaptureEnabled));
            // F5 already belongs to Quicky, so the capture key stays F6 and its conflict flag is
            // raised.
            shortcuts.SetScreenCaptureHotkey(Key.F5);
            Assert.Equal(Key.F6, host.Store.ScreenCaptureKey);
            Assert.True(shortcuts.CaptureScreenShortcutConflict.Flag);
            // Quicky is switched off before the reverts, and both reverts leave their hotkey off:
            // capture back to F8, Quicky back to F9.
            shortcuts.QuickyActivationState = false;
            shortcuts.RevertScreenCaptureShortcutCommand.Execute(null);
            Assert.Equal((Key.F8, false), (host.Store.ScreenCaptureKey, host.Store.IsScreenCaptureEnabled));
            shortcuts.RevertQuickyShortcutCommand.Execute(null);
            Assert.Equal((Key.F9, false), (host.Store.QuickyKey, host.Store.IsQuickyEnabled));
        }

        [Fact]
        public void HotkeyTextsFollowTheKeyboardLayoutAndTheInterfaceLanguage()
        {
            using var host = new Host();
            var shortcuts = (ShortcutSettingsViewModel)host.Shortcuts;
            shortcuts.SetCustomHotkey(Key.K);
            Assert.Equal("In your current keyboard layout: K", shortcuts.ShortcutTextInCurrentKeyboardLayoutToolTip);
            // Taken after the custom key is set, so only notifications caused by the language
            // change are collected.
            var raised = Host.Raised(shortcuts);

            // Only the user-selected culture is assigned, without SelectUserSelectedCultureInfo,
            // and the tooltip texts still switch to German.
            host.Language.UserSelectedCultureInfo = German;

            Assert.Contains(nameof(shortcuts.ShortcutTextInCurrentKeyboardLayoutToolTip), raised);
            Assert.Contains(nameof(shortcuts.QuickyTextInCurrentKeyboardLayoutToolTip), raised);
            Assert.Equal("In Ihrem aktuellen Tastaturlayout: K", shortcuts.ShortcutTextInCurrentKeyboardLayoutToolTip);
        }

        [Fact]
        public void DocumentFolderStrategyAndPickedFolderAreStored()
        {
            using var host = new Host();
            var docTrans = host.Composition.DocTransSettingsViewModel;

            // Choosing the Selected strategy before picking, then asking always, checks that the
            // three strategy flags exclude one another.
            docTrans.IsSelectedFolder = true;
            host.FolderDialog.FolderToPick = "/tmp/translations";
            docTrans.SelectFolderCommand.Execute(null);

            Assert.Equal(DocTransSaveFolderStrategy.Selected, host.Store.DocTransSaveFolderStrategy);
            Assert.Equal("/tmp/translations", host.Store.DocTransSaveFolder);
            docTrans.IsAlwaysAskFolder = true;
            Assert.Equal((false, false, true), (docTrans.IsSameAsSourceFolder, docTrans.IsSelectedFolder, docTrans.IsAlwaysAskFolder));
        }

        [Fact]
        public void PdfStrategyIsStoredAndShownWhereTheExperimentAllowsIt()
        {
            using var host = new Host();
            var pdf = host.Composition.PdfSettingsViewModel;
            // IsAvailable starts false and follows the Dna3009 switch without the screen being
            // shown again.
            Assert.False(pdf.IsAvailable);
            host.Dna3009.ShowPdfTranslationOptions = true;

            pdf.IsDocumentTranslate = true;

            Assert.True(pdf.IsAvailable);
            Assert.Equal(PdfTranslateStrategy.DocumentTranslate, host.Store.PdfTranslateStrategy);
            Assert.Equal((false, false, true), (pdf.IsAlwaysAskUser, pdf.IsOcr, pdf.IsDocumentTranslate));
        }

        [Fact]
        public void OcrLanguagesAreSortedByNameAndSavedOnEveryToggle()
        {
            using var host = new Host();
            // Stored before the first Composition read, so the OCR view model starts with English
            // selected.
            host.Store.ScreenCaptureLanguages = new[] { CultureInfo.GetCultureInfo("en") };
            var rows = host.Composition.OcrSettingsViewModel.OcrLanguages;
            // Rows are ordered by display name, not by the en, de, fr, es order of the supported
            // list, so rows[1] is French.
            Assert.Equal(new[] { "English", "French", "German", "Spanish" }, rows.Select(row => row.DisplayName));

            rows[1].IsSelected = true;

            // The store gets the selected rows in row order right after the toggle, with no save
            // step.
            Assert.Equal(new[] { "en", "fr" }, host.Store.ScreenCaptureLanguages.Select(culture => culture.Name));

            using var noneStored = new Host();
            // With nothing stored, every row reports IsAvailable.
            Assert.All(noneStored.Composition.OcrSettingsViewModel.OcrLanguages, row => Assert.True(row.IsAvailable));
        }

        [Fact]
        public void ProxyIsEditedSavedAndReadBackWhenShown()
        {
            using var host = new Host();
            var proxy = host.Proxy;

            proxy.UseProxy = true;
            proxy.ProxyProtocolSchemeIndex = (int)ProxyProtocolScheme.Https;
            // The host is typed with its scheme prefix; choosing Https gives port 443 and marks
            // the proxy as changed.
            proxy.Host = "https://proxy.test";
            Assert.Equal(443, proxy.Port);
            Assert.True(proxy.HasChanged);
            host.Settings.SaveSettings();

            Assert.Equal((true, "proxy.test", 443, ProxyProtocolScheme.Https), (host.Store.UseProxy, host.Store.Host, host.Store.Port, host.Store.ProtocolScheme));
            host.Store.Host = "other.test";
            // Showing the screen again reads the store back into the proxy view model, replacing
            // the saved edit.
            host.Settings.OnIsVisibleChanged.Execute(true);
            Assert.Equal("other.test", proxy.Host);
        }

        [Fact]
        public void ExcludedApplicationIsAddedAndRemovedWithOneStatisticEach()
        {
            using var host = new Host();
            var settings = host.Settings;
            // The running test process is used so that it also appears among CurrentProcesses.
            var application = new ProcessInfo(Environment.ProcessId);
            settings.OpenBlacklistPopupCommand.Execute(null);
            Assert.True(settings.IsBlacklistPopupOpen);

            settings.AddSelectedProcessToBlacklist.Execute(application);
            Assert.Equal(new[] { application }, settings.Blacklist);
            Assert.True(host.Store.IsProcessBlacklisted(application));
            settings.RemoveProcessFromBlacklist.Execute(application);

            Assert.Empty(settings.Blacklist);
            Assert.Empty(host.Store.ProcessBlacklist);
            // After removal the process is among the current processes.
            Assert.Contains(application, settings.CurrentProcesses);
            // Exactly one statistic per change, in order, each compared by Equals and carrying the
            // process's DisplayName.
            Assert.Equal(new object[]
            {
                new ExcludedApplicationStatistic(application.DisplayName, ExcludedApplicationStatisticKind.Added),
                new ExcludedApplicationStatistic(application.DisplayName, ExcludedApplicationStatisticKind.Removed),
            }, host.Events.Published);
        }

        [Fact]
        public void StartAtLoginIsStoredAndItsChangesAreRaisedOnTheMainScheduler()
        {
            using var host = new Host();
            var mainThreadId = 0;
            // Records the thread that the main scheduler runs work on, to compare with the
            // notification threads.
            host.MainThread.MainScheduler.Schedule(() => mainThreadId = Environment.CurrentManagedThreadId);
            var raised = new ConcurrentQueue<(string Name, int ThreadId)>();
            host.Settings.PropertyChanged += (_, e) => raised.Enqueue((e.PropertyName, Environment.CurrentManagedThreadId));

            // The autorun service is written at once, while the notifications arrive later on the
            // main scheduler and need WaitFor.
            host.Settings.IsAutorunEnabled = false;

            Assert.False(host.AutoRun.IsAutorunEnabled);
            // Three notifications but only two names, so one of them is raised more than once.
            Assert.True(Host.WaitFor(() => raised.Count == 3 && mainThreadId != 0));
            // Order sorts the names, putting the shorter IsAutorunEnabled first.
            Assert.Equal(new[] { nameof(SettingsViewModel.IsAutorunEnabled), nameof(SettingsViewModel.IsAutorunEnabledBusy) }, raised.Select(entry => entry.Name).Distinct().Order());
            Assert.All(raised, entry => Assert.Equal(mainThreadId, entry.ThreadId));
        }

        [Fact]
        public void ShownScreenReReadsItsSettingsAndReportsTheView()
        {
            using var host = new Host();
            // Collectors are attached before the screen is shown, so the refresh notifications
            // from showing it are caught.
            var docTransRaised = Host.Raised(host.Composition.DocTransSettingsViewModel);
            var pdfRaised = Host.Raised(host.Composition.PdfSettingsViewModel);
            // Changed behind the view model's back to show that showing the screen re-reads the
            // store.
            host.Store.Port = 3128;

            host.Settings.OnIsVisibleChanged.Execute(true);
            host.Settings.SendViewOpenedStatistic();

            Assert.Contains(nameof(IDocTransSettingsViewModel.IsSelectedFolder), docTransRaised);
            Assert.Contains(nameof(IPdfSettingsViewModel.IsOcr), pdfRaised);
            Assert.Equal(3128, host.Proxy.Port);
            // Only the view-opened statistic is published; showing the screen itself publishes
            // nothing.
            Assert.Equal(new ViewOpenedStatistic(ViewOpenedKind.Settings), Assert.Single(host.Events.Published));
        }

        [Fact]
        public void RevertAnsweredYesRestoresEverySetting()
        {
            using var host = new Host();
            host.Store.ScreenCaptureLanguages = new[] { CultureInfo.GetCultureInfo("fr") };
            host.Store.AddProcessToBlacklist(new ProcessInfo(Environment.ProcessId));
            host.AutoRun.IsAutorunEnabled = false;
            host.Shortcuts.SetCustomHotkey(Key.K);
            host.Composition.DocTransSettingsViewModel.IsAlwaysAskFolder = true;
            host.Composition.PdfSettingsViewModel.IsOcr = true;
            host.Proxy.UseProxy = true;
            // With Yes pressed the revert proceeds; RuleTests leaves the answer unset and expects
            // nothing reverted.
            host.MessageBox.ButtonToPress = MessageBoxAnswer.Yes;

            host.Settings.RevertSettingsCommand.Execute(null);

            // Expects one prompt carrying the neutral-language texts.
            Assert.Equal(("Revert to default", "Revert every setting to its default?"), Assert.Single(host.MessageBox.Shown));
            Assert.True(host.AutoRun.IsAutorunEnabled);
            Assert.Empty(host.Settings.Blacklist);
            Assert.Empty(host.Store.ProcessBlacklist);
            Assert.Equal((ShortcutActivationState.Default, Key.Q), (host.Shortcuts.ShortcutActivationState, host.Store.CustomShortcutKey));
            Assert.Equal(DocTransSaveFolderStrategy.SameAsSource, host.Store.DocTransSaveFolderStrategy);
            Assert.False(host.Proxy.UseProxy);
            // The default OCR selection is en and de, not the stored fr.
            Assert.Equal(new[] { "en", "de" }, host.Store.ScreenCaptureLanguages.Select(culture => culture.Name));
            Assert.Equal(PdfTranslateStrategy.AlwaysAsk, host.Store.PdfTranslateStrategy);
        }
    }
}
