using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Utilities;
using DeepL.Utilities.Native;

namespace DeepL.Models.OptionsHandling
{
    /// <summary>
    /// The user's stored preferences. Each Observe…Changes fires when a value it names is written.
    /// </summary>
    public interface IUserPreferencesHandling
    {
        DocTransSaveFolderStrategy DocTransSaveFolderStrategy { get; set; }
        string DocTransSaveFolder { get; set; }
        string DocTransLastSelectedFolder { get; }
        PdfTranslateStrategy PdfTranslateStrategy { get; set; }
        IEnumerable<CultureInfo> ScreenCaptureLanguages { get; set; }
        Key? CustomShortcutKey { get; set; }
        bool IsCustomShortcutKeyEnabled { get; set; }
        Key QuickyKey { get; set; }
        bool IsQuickyEnabled { get; set; }
        Key ScreenCaptureKey { get; set; }
        bool IsScreenCaptureEnabled { get; set; }
        IObservable<Unit> ObserveCustomShortcutKeyChanges { get; }
        IObservable<Unit> ObserveQuickyChanges { get; }
        IObservable<Unit> ObserveScreenCaptureChanges { get; }
    }

    public interface IUserProxyHandling
    {
        bool UseProxy { get; set; }
        string Host { get; set; }
        int Port { get; set; }
        ProxyProtocolScheme ProtocolScheme { get; set; }
    }

    public enum ProxyProtocolScheme
    {
        Http = 0,
        Https,
    }

    public interface IReadDeveloperOptions
    {
        /// <summary>
        /// The interface culture the user chose; null means "follow the operating system".
        /// </summary>
        CultureInfo Culture { get; }
    }

    public interface ISetDeveloperOptions
    {
        CultureInfo Culture { set; }
    }

    /// <summary>
    /// The applications excluded by the user. Adding and removing tell whether the stored list
    /// changed.
    /// </summary>
    public interface IProcessBlacklistHandling
    {
        IEnumerable<ProcessInfo> ProcessBlacklist { get; }
        void ClearBlacklist();
        bool IsProcessBlacklisted(ProcessInfo processInfo);
        bool AddProcessToBlacklist(ProcessInfo processInfo);
        bool RemoveProcessToBlacklist(ProcessInfo processInfo);
    }

    /// <summary>
    /// Whether the standard hotkey is registered; Changes fires with each new state.
    /// </summary>
    public interface IShortcutStatusChanger
    {
        bool IsShortcutEnabled { get; set; }
        IObservable<bool> Changes { get; }
    }
}
