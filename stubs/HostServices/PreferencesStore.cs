// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive;
using System.Reactive.Subjects;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.OptionsHandling;
using DeepL.Utilities;
using DeepL.Utilities.Native;

namespace HostServices
{
    /// <summary>
    /// The stored preferences, proxy, exclusions and developer options, held in memory.
    /// </summary>
    public sealed class PreferencesStore : IUserPreferencesHandling, IUserProxyHandling, IProcessBlacklistHandling, IReadDeveloperOptions, ISetDeveloperOptions
    {
        private readonly Subject<Unit> customShortcutKeyChanges = new Subject<Unit>();
        private readonly Subject<Unit> quickyChanges = new Subject<Unit>();
        private readonly Subject<Unit> screenCaptureChanges = new Subject<Unit>();
        private readonly List<ProcessInfo> processBlacklist = new List<ProcessInfo>();
        private Key? customShortcutKey;
        private Key quickyKey = Key.F9;
        private bool isQuickyEnabled;
        private Key screenCaptureKey = Key.F8;
        private bool isScreenCaptureEnabled;

        public DocTransSaveFolderStrategy DocTransSaveFolderStrategy { get; set; }
        public string DocTransSaveFolder { get; set; }
        public string DocTransLastSelectedFolder => DocTransSaveFolder;
        public PdfTranslateStrategy PdfTranslateStrategy { get; set; }
        public IEnumerable<CultureInfo> ScreenCaptureLanguages { get; set; } = Array.Empty<CultureInfo>();
        public bool IsCustomShortcutKeyEnabled { get; set; }

        public Key? CustomShortcutKey
        {
            get => customShortcutKey;
            set { customShortcutKey = value; customShortcutKeyChanges.OnNext(Unit.Default); }
        }

        public Key QuickyKey
        {
            get => quickyKey;
            set { quickyKey = value; quickyChanges.OnNext(Unit.Default); }
        }

        public bool IsQuickyEnabled
        {
            get => isQuickyEnabled;
            set { isQuickyEnabled = value; quickyChanges.OnNext(Unit.Default); }
        }

        public Key ScreenCaptureKey
        {
            get => screenCaptureKey;
            set { screenCaptureKey = value; screenCaptureChanges.OnNext(Unit.Default); }
        }

        public bool IsScreenCaptureEnabled
        {
            get => isScreenCaptureEnabled;
            set { isScreenCaptureEnabled = value; screenCaptureChanges.OnNext(Unit.Default); }
        }

        public IObservable<Unit> ObserveCustomShortcutKeyChanges => customShortcutKeyChanges;
        public IObservable<Unit> ObserveQuickyChanges => quickyChanges;
        public IObservable<Unit> ObserveScreenCaptureChanges => screenCaptureChanges;

        public bool UseProxy { get; set; }
        public string Host { get; set; } = string.Empty;
        public int Port { get; set; }
        public ProxyProtocolScheme ProtocolScheme { get; set; }

        public CultureInfo Culture { get; set; }

        public IEnumerable<ProcessInfo> ProcessBlacklist => processBlacklist;

        public void ClearBlacklist() => processBlacklist.Clear();

        public bool IsProcessBlacklisted(ProcessInfo processInfo) => processBlacklist.Contains(processInfo);

        public bool AddProcessToBlacklist(ProcessInfo processInfo)
        {
            if (processBlacklist.Contains(processInfo))
            {
                return false;
            }

            processBlacklist.Add(processInfo);
            return true;
        }

        public bool RemoveProcessToBlacklist(ProcessInfo processInfo) => processBlacklist.Remove(processInfo);
    }
}
