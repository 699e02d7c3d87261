/*
 * Builds the settings screen's view models once, from the host services passed in, and tears them
 * down on Dispose. A single CurrentTextsViewModel is shared by the culture, shortcut and settings
 * view models. The OCR and settings view models receive the shared CompositeDisposable, while the
 * shortcut view model is disposed on its own. The settings view model is built last because it
 * takes the other sections, and it alone holds the proxy and culture view models.
 */
using System;
using System.Reactive.Disposables;
using DeepL.Models.Localization;
using DeepL.Models.OptionsHandling;
using DeepL.Utilities.Culture;
using DeepL.Utilities.Events;
using DeepL.Utilities.Scheduling;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.Display;
using DeepL.ViewModels.Experiments;
using DeepL.ViewModels.Installer;
using DeepL.ViewModels.Ocr;
using MrMeeseeks.ResXToViewModelGenerator;

namespace DeepL.ViewModels.UserSettings
{
    /// <summary>
    /// Creates the settings screen's view models from the services the host hands in, and
    /// disposes them when it is disposed.
    /// </summary>
    public sealed class UserSettingsComposition : IDisposable
    {
        /// <summary>
        /// Filled by the OCR and settings view models, which receive it, and emptied and disposed
        /// in Dispose.
        /// </summary>
        private readonly CompositeDisposable compositeDisposable = new CompositeDisposable();
        /// <summary>
        /// Kept under its concrete type so that Dispose can call its Dispose; the public property
        /// hands it out as the interface.
        /// </summary>
        private readonly ShortcutSettingsViewModel shortcutSettingsViewModel;

        public SettingsViewModel SettingsViewModel { get; }
        public IShortcutSettingsViewModel ShortcutSettingsViewModel => shortcutSettingsViewModel;
        public IDocTransSettingsViewModel DocTransSettingsViewModel { get; }
        public IPdfSettingsViewModel PdfSettingsViewModel { get; }
        public IOcrSettingsViewModel OcrSettingsViewModel { get; }

        /// <summary>
        /// A host may pass one object for several of these parameters, as a store or a message box
        /// implementing more than one interface.
        /// </summary>
        public UserSettingsComposition(
            IUserPreferencesHandling userPreferencesHandling,
            IUserProxyHandling userProxyHandling,
            IReadDeveloperOptions readDeveloperOptions,
            ISetDeveloperOptions setDeveloperOptions,
            IProcessBlacklistHandling processBlacklistHandling,
            IShortcutStatusChanger shortcutStatusChanger,
            IAutoRunRepository autoRunRepository,
            IHaveMainScheduler mainScheduler,
            IDisplayMessageBox displayMessageBox,
            IMessageBoxButtonInfoFactory messageBoxButtonInfoFactory,
            IDisplayWritableFolderDialog displayWritableFolderDialog,
            IEventPublisher events,
            ICultures cultures,
            ISupportedOcrLanguages supportedOcrLanguages,
            ICurrentCultureInfo currentCultureInfo,
            ISetCurrentCultureInfo setCurrentCultureInfo,
            IDna3009 dna3009,
            IKeyToTextInCurrentKeyboardLayout keyToTextInCurrentKeyboardLayout)
        {
            // One instance for all sections, so that every view model given it reads the same
            // texts.
            var currentTextsViewModel = new CurrentTextsViewModel();
            var cultureInfoSettingsViewModel = new CultureInfoSettingsViewModel(currentTextsViewModel, setCurrentCultureInfo, readDeveloperOptions, setDeveloperOptions);
            // The lambda builds a fresh SelfResettingFlagViewModel for each timeout span the
            // shortcut view model asks for.
            shortcutSettingsViewModel = new ShortcutSettingsViewModel(
                userPreferencesHandling,
                keyToTextInCurrentKeyboardLayout,
                timeoutSpan => new SelfResettingFlagViewModel(timeoutSpan),
                currentTextsViewModel,
                shortcutStatusChanger);
            DocTransSettingsViewModel = new DocTransSettingsViewModel(userPreferencesHandling, displayWritableFolderDialog);
            PdfSettingsViewModel = new PdfSettingsViewModel(userPreferencesHandling, dna3009);
            // The factory builds one row per culture and gives each row the cultures service.
            OcrSettingsViewModel = new OcrSettingsViewModel(
                supportedOcrLanguages,
                userPreferencesHandling,
                culture => new OcrLanguageSettingViewModel(culture, cultures),
                compositeDisposable,
                currentCultureInfo);
            // Constructed last, since it takes the sections built above; the proxy view model is
            // created inline and is reachable only through it.
            SettingsViewModel = new SettingsViewModel(
                shortcutSettingsViewModel,
                DocTransSettingsViewModel,
                new ProxySettingsViewModel(userProxyHandling),
                OcrSettingsViewModel,
                PdfSettingsViewModel,
                cultureInfoSettingsViewModel,
                processBlacklistHandling,
                mainScheduler,
                currentTextsViewModel,
                messageBoxButtonInfoFactory,
                autoRunRepository,
                displayMessageBox,
                events,
                compositeDisposable);
        }

        public void Dispose()
        {
            // The shortcut view model is disposed first, then everything held in the composite.
            shortcutSettingsViewModel.Dispose();
            compositeDisposable.Dispose();
        }
    }
}
