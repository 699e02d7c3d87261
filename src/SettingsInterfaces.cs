/*
 * Declares the contracts of the user-settings view models for document translation output folders,
 * global shortcuts, PDF handling, OCR languages and saving. It also declares two helpers and, in a
 * second namespace, a setter for the current culture. ShortcutSettingsViewModel implements the
 * shortcut contract and uses ISelfResettingFlagViewModel and IKeyToTextInCurrentKeyboardLayout.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Statistics.Domain;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Native;
using DeepL.ViewModels.Helper;
using MrMeeseeks.ResXToViewModelGenerator;

namespace DeepL.ViewModels.UserSettings
{
    public interface IDocTransSettingsViewModel
    {
        bool IsSameAsSourceFolder { get; set; }

        bool IsSelectedFolder { get; set; }

        bool IsAlwaysAskFolder { get; set; }

        string SelectedFolder { get; }

        ICommand SelectFolderCommand { get; }

        void Refresh();
        void RestoreDefaultSettings();
    }
    
    /// <summary>
    /// State of the main shortcut. ShortcutSettingsViewModel derives it from two external flags:
    /// first whether the shortcut is enabled at all, then whether a custom key is used.
    /// </summary>
    public enum ShortcutActivationState
    {
        Default,
        Custom,
        Deactivated,
    }
    
    /// <summary>
    /// ShortcutActivationState is the live state. ShownShortcutActivationState is the remembered
    /// Default or Custom choice, which ShortcutSettingsViewModel never sets to Deactivated.
    /// </summary>
    public interface IShortcutSettingsViewModel : INotifyPropertyChanged
    {
        ShortcutActivationState ShortcutActivationState { get; }
        ShortcutActivationState ShownShortcutActivationState { get; }
        string ShortcutText { get; }
        ISelfResettingFlagViewModel CustomShortcutConflict { get; }
        bool QuickyActivationState { get; set; }
        string QuickyText { get; }
        ISelfResettingFlagViewModel QuickyShortcutConflict { get; }
        bool ScreenCaptureActivationState { get; }
        string ScreenCaptureText { get; }
        ISelfResettingFlagViewModel CaptureScreenShortcutConflict { get; }
        ICommand RevertShortcutCommand { get; }
        ICommand RevertQuickyShortcutCommand { get; }
        ICommand RevertScreenCaptureShortcutCommand { get; }
        void RestoreDefaultSettings();

        void ActivateDefault();
        void ActivateCustomHotkey();
        void ActivateShownState();
        void SetCustomHotkey(Key key);
        void SetQuickyHotkey(Key key);
        void SetScreenCaptureHotkey(Key key);
        void Deactivate();
    }
    
    public interface IPdfSettingsViewModel
    {
        bool IsAlwaysAskUser { get; set; }

        bool IsOcr { get; set; }

        bool IsDocumentTranslate { get; set; }
        bool IsAvailable { get; }
        
        void Refresh();
        void RestoreDefaultSettings();
    }

    public interface ISaveSettings
    {
        void SaveSettings();
    }

    public interface IOcrSettingsViewModel
    {
        System.Collections.ObjectModel.ReadOnlyObservableCollection<OcrLanguageSettingViewModel> OcrLanguages { get; }

        void RestoreDefaultSettings();
    }

    /// <summary>
    /// ShortcutSettingsViewModel sets Flag to true on a shortcut conflict and creates each instance
    /// from a factory given a three-second timeout.
    /// </summary>
    public interface ISelfResettingFlagViewModel
    {
        bool Flag { get; set; }
    }

    public interface IKeyToTextInCurrentKeyboardLayout
    {
        /// <summary>
        /// ShortcutSettingsViewModel uppercases the result, catches any exception and ignores null
        /// or whitespace text, so an implementation may return either.
        /// </summary>
        string TryToMap(Key key);
    }
}

namespace DeepL.ViewModels.Display
{
    public interface ISetCurrentCultureInfo
    {
        void SetCurrentCulture(CultureInfo culture);
    }
}
