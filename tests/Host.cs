/*
 * Wires one set of in-memory host services, held in public fields, into a UserSettingsComposition
 * that is built on the first read of Composition or of any property below it. Tests arrange state
 * through the fields, act on the view models those properties return, then assert on the fields
 * again. Everything assigned before that first read, even a replaced KeyboardLayout, is what the
 * composition is built with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using DeepL.ViewModels.UserSettings;
using HostServices;

namespace Tests
{
    /// <summary>
    /// Joins the stand-ins of stubs/ and the composition the way the host does. The composition is
    /// created on first use, so a test can store what the client had stored before.
    /// </summary>
    internal sealed class Host : IDisposable
    {
        /// <summary>
        /// The one store object fills five constructor parameters, so every stored value checked by
        /// the tests lives here.
        /// </summary>
        public readonly PreferencesStore Store = new PreferencesStore();
        public readonly ShortcutStatusChanger ShortcutStatus = new ShortcutStatusChanger();
        public readonly AutoRunRepository AutoRun = new AutoRunRepository();
        public readonly MainThread MainThread = new MainThread();
        public readonly MessageBox MessageBox = new MessageBox();
        public readonly FolderDialog FolderDialog = new FolderDialog();
        public readonly EventPublisher Events = new EventPublisher();
        public readonly CurrentCultureHolder CurrentCulture = new CurrentCultureHolder();
        public readonly Dna3009 Dna3009 = new Dna3009();
        /// <summary>
        /// Left writable so an object initializer can swap the layout before the composition
        /// exists.
        /// </summary>
        public IKeyToTextInCurrentKeyboardLayout KeyboardLayout = new UsKeyboardLayout();
        private UserSettingsComposition composition;

        public Host()
        {
            // The operating system's culture that every test starts from.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        }

        public UserSettingsComposition Composition => composition ??= new UserSettingsComposition(
            Store, Store, Store, Store, Store, ShortcutStatus, AutoRun, MainThread, MessageBox, MessageBox, FolderDialog, Events,
            new Cultures(), new SupportedOcrLanguages(), CurrentCulture, CurrentCulture, Dna3009, KeyboardLayout);

        public SettingsViewModel Settings => Composition.SettingsViewModel;
        public IShortcutSettingsViewModel Shortcuts => Composition.ShortcutSettingsViewModel;
        public ICultureInfoSettingsViewModel Language => Settings.CultureInfoSettingsViewModel;
        public ProxySettingsViewModel Proxy => Settings.ProxySettingsViewModel;

        public void Dispose() => composition?.Dispose();

        /// <summary>
        /// The handler is never detached, so the list keeps collecting until the view model is
        /// gone.
        /// </summary>
        public static List<string> Raised(object viewModel)
        {
            var raised = new List<string>();
            ((INotifyPropertyChanged)viewModel).PropertyChanged += (_, e) => raised.Add(e.PropertyName);
            return raised;
        }

        /// <summary>
        /// Gives false rather than throwing after five seconds; tests wrap it in Assert.True.
        /// </summary>
        public static bool WaitFor(Func<bool> condition) => SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(5));
    }
}
