/*
 * Backs a settings screen that holds the list of excluded applications, the autorun switch and
 * several child settings view models, and routes the view's commands to them. The blacklist is
 * copied from the blacklist handler once at construction; after that, each add or remove command
 * updates the local collections and the handler, and publishes a statistic event only when the
 * handler's call returns true. Autorun state lives in the repository, and subscriptions to its
 * change streams raise property notifications on the main scheduler. Open windows are listed on a
 * background task and handed to the main scheduler through a subject. Reverting asks for
 * confirmation before resetting anything, and saving writes only the proxy settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.Helper;
using DeepL.Models.Localization;
using DeepL.ViewModels.Installer;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Scheduling;
using MrMeeseeks.ResXToViewModelGenerator;
using static DeepL.Models.Statistics.Domain.ExcludedApplicationStatisticKind;
using DeepL.Models.Statistics.Domain;
using static DeepL.Models.Statistics.Domain.ViewOpenedKind;
using DeepL.Utilities;
using DeepL.Utilities.Events;

namespace DeepL.ViewModels.UserSettings
{ 
    public class SettingsViewModel : ViewModelBase, ISaveSettings
    {
        /// <summary>
        /// Id of this application's own process, read once in the constructor so that
        /// EvaluateCurrentProcesses leaves it out of the candidates.
        /// </summary>
        private readonly int currentProcessId;

        private readonly IProcessBlacklistHandling processBlacklistHandling;
        private readonly IHaveMainScheduler mainScheduler;
        private readonly ICurrentTextsViewModel currentTextsViewModel;
        private readonly IMessageBoxButtonInfoFactory messageBoxButtonInfoFactory;
        private readonly IAutoRunRepository autoRunRepository;
        private readonly IEventPublisher events;
        private readonly IDisplayMessageBox displayMessageBox;
        private readonly IShortcutSettingsViewModel shortcutSettingsViewModel;
        private readonly IDocTransSettingsViewModel docTransSettingsViewModel;
        private readonly IPdfSettingsViewModel pdfSettingsViewModel;
        private readonly IOcrSettingsViewModel ocrSettingsViewModel;

        public ProxySettingsViewModel ProxySettingsViewModel { get; }
        public ICultureInfoSettingsViewModel CultureInfoSettingsViewModel { get; }
        /// <summary>
        /// Mutable backing list; the view only sees it through the read-only Blacklist wrapper, so
        /// changes come from this class's commands and revert.
        /// </summary>
        private readonly ObservableCollection<ProcessInfo> blacklist = new ObservableCollection<ProcessInfo>();
        public ReadOnlyObservableCollection<ProcessInfo> Blacklist { get; }

        /// <summary>
        /// Candidates shown in the popup, cleared and refilled by RefreshCurrentProcesses and also
        /// changed by the add and remove commands.
        /// </summary>
        public ObservableCollection<ProcessInfo> CurrentProcesses { get; } = new ObservableCollection<ProcessInfo>();

        private bool isBlacklistPopupOpen;
        public bool IsBlacklistPopupOpen
        {
            get => isBlacklistPopupOpen;
            set => SetAndRaisePropertyChanged(ref isBlacklistPopupOpen, value);
        }

        /// <summary>
        /// Has no backing field: reads and writes go straight to the repository, and the view
        /// learns of changes through the ObserveIsAutorunEnabled subscription in the constructor,
        /// not from this setter.
        /// </summary>
        public bool IsAutorunEnabled
        {
            get => autoRunRepository.IsAutorunEnabled;
            set => autoRunRepository.IsAutorunEnabled = value;
        }
        public bool IsAutorunEnabledBusy => autoRunRepository.IsAutorunEnabledBusy;
        
        public SimpleCommand OpenBlacklistPopupCommand { get; }
        public SimpleCommand<ProcessInfo> AddSelectedProcessToBlacklist { get; }
        public SimpleCommand<bool> OnIsVisibleChanged { get; }
        public SimpleCommand<ProcessInfo> RemoveProcessFromBlacklist { get; }
        public ICommand RevertSettingsCommand { get; }

        public SettingsViewModel(
            IShortcutSettingsViewModel shortcutSettingsViewModel,
            IDocTransSettingsViewModel docTransSettingsViewModel,
            ProxySettingsViewModel proxySettingsViewModel,
            IOcrSettingsViewModel ocrSettingsViewModel,
            IPdfSettingsViewModel pdfSettingsViewModel,
            ICultureInfoSettingsViewModel cultureInfoSettingsViewModel,
            IProcessBlacklistHandling processBlacklistHandling,
            IHaveMainScheduler mainScheduler,
            ICurrentTextsViewModel currentTextsViewModel,
            IMessageBoxButtonInfoFactory messageBoxButtonInfoFactory,
            IAutoRunRepository autoRunRepository,
            IDisplayMessageBox displayMessageBox,
            IEventPublisher events,

            CompositeDisposable compositeDisposable)
		{
			// The wrapper is a live view over blacklist, so later changes to blacklist show
			// through Blacklist.
			Blacklist = new ReadOnlyObservableCollection<ProcessInfo>(blacklist);

            this.processBlacklistHandling = processBlacklistHandling;
            this.mainScheduler = mainScheduler;
            this.currentTextsViewModel = currentTextsViewModel;
            this.messageBoxButtonInfoFactory = messageBoxButtonInfoFactory;
            this.autoRunRepository = autoRunRepository;
            this.events = events;
            this.displayMessageBox = displayMessageBox;
            this.shortcutSettingsViewModel = shortcutSettingsViewModel;
            this.docTransSettingsViewModel = docTransSettingsViewModel;
            this.pdfSettingsViewModel = pdfSettingsViewModel;
            this.ocrSettingsViewModel = ocrSettingsViewModel;
             
            ProxySettingsViewModel = proxySettingsViewModel;
            CultureInfoSettingsViewModel = cultureInfoSettingsViewModel;

			OpenBlacklistPopupCommand = new SimpleCommand(OpenBlacklistPopup);
            AddSelectedProcessToBlacklist = new SimpleCommand<ProcessInfo>(AddSelectedProcessToBlacklistExecute);
            RemoveProcessFromBlacklist = new SimpleCommand<ProcessInfo>(RemoveProcessFromBlacklistExecute);
            OnIsVisibleChanged = new SimpleCommand<bool>(OnIsVisibleChangedExecute);

            RevertSettingsCommand = new SimpleCommand(RestoreDefaultSettings);

            // Only the Id is kept; the Process object is disposed when the constructor ends.
            using var process = Process.GetCurrentProcess();
            this.currentProcessId = process.Id; 

            // Seeds the local list from the handler's stored blacklist; later it stays in step
            // only through the commands and revert in this class.
            foreach (var processInfo in processBlacklistHandling.ProcessBlacklist)
            {
                blacklist.Add(processInfo);
            }

            // ObserveOn makes PropertyChanged fire on the main scheduler whatever thread the
            // stream emits on; both subscriptions are disposed together with compositeDisposable.
            autoRunRepository.ObserveIsAutorunEnabled
                .ObserveOn(mainScheduler.MainScheduler)
                .Subscribe(_ => RaisePropertyChanged(nameof(IsAutorunEnabled)))
                .DisposeLaterBy(compositeDisposable);

            autoRunRepository.ObserveIsAutorunEnabledBusy
                .ObserveOn(mainScheduler.MainScheduler)
                .Subscribe(_ => RaisePropertyChanged(nameof(IsAutorunEnabledBusy)))
				.DisposeLaterBy(compositeDisposable);
		}

        private void OpenBlacklistPopup()
        {
            IsBlacklistPopupOpen = true;

            RefreshCurrentProcesses();
        }

        private void RestoreDefaultSettings()
        {
            // Any answer other than MessageBoxAnswer.Yes returns early and leaves every setting
            // untouched.
            if (displayMessageBox.ShowDialog(
                    currentTextsViewModel.CurrentTexts.settings_revert_to_default,
                    currentTextsViewModel.CurrentTexts.settings_revert_to_default_question,
                    new[] { messageBoxButtonInfoFactory.CreateNo(), messageBoxButtonInfoFactory.CreateYes() }) !=
                MessageBoxAnswer.Yes)
            {
                return;
            }
             
            IsAutorunEnabled = true;

            // Both the local list and the handler are cleared so the view and the stored blacklist
            // agree; no ExcludedApplicationStatistic events are published for these removals.
            blacklist.Clear();
            processBlacklistHandling.ClearBlacklist();

            shortcutSettingsViewModel.RestoreDefaultSettings();
            docTransSettingsViewModel.RestoreDefaultSettings();
            ProxySettingsViewModel.RestoreDefaultSettings();
            ocrSettingsViewModel.RestoreDefaultSettings();
            pdfSettingsViewModel.RestoreDefaultSettings();
        }

        private IEnumerable<ProcessInfo> EvaluateCurrentProcesses()
        {
            // Keeps processes that respond, have a non-default main window handle and are not this
            // process, wraps each by Id, and drops wrappers that fail IsCurrentProcess or are
            // already blacklisted. Distinct collapses entries that ProcessInfo treats as equal.
            // The query is lazy and only runs when the background task enumerates it.
            return Process.GetProcesses()
                .Where(proc => proc.Responding && proc.MainWindowHandle != default && proc.Id != currentProcessId)
                .Select(proc => new ProcessInfo(proc.Id))
                .Where(procInfo => procInfo.IsCurrentProcess && !processBlacklistHandling.IsProcessBlacklisted(procInfo))
                .Distinct();
        }

        private void OnIsVisibleChangedExecute(bool visible)
        {
            // Hiding does nothing; only becoming visible reloads the child view models from their
            // current state.
            if (!visible) { return; }

            docTransSettingsViewModel.Refresh();
            pdfSettingsViewModel.Refresh();
            ProxySettingsViewModel.ReadFromUserPreferences();
        }

        private void RefreshCurrentProcesses()
        {
            // Runs on the calling thread before the background scan starts, so old entries
            // disappear at once and new ones arrive one by one.
            CurrentProcesses.Clear();

            // Each refresh creates its own subject and subscription, and both feed the shared
            // CurrentProcesses collection.
            var subject = new System.Reactive.Subjects.Subject<ProcessInfo>();
            subject
                .ObserveOn(mainScheduler.MainScheduler)
                .Subscribe(CurrentProcesses.Add);

            // Enumerating all processes runs off the calling thread; each result is pushed through
            // the subject and added to CurrentProcesses on the main scheduler.
            Task.Run(() =>
            {
                // The subject is disposed once every process has been pushed and the sequence
                // completed. The subscription ends by itself when that completion reaches the main
                // scheduler, after the queued entries, so each refresh leaves no subscription behind.
                using (subject)
                {
                    foreach (var processInfo in EvaluateCurrentProcesses())
                    {
                        subject.OnNext(processInfo);
                    }
                    subject.OnCompleted();
                }
            });
        }

        private void AddSelectedProcessToBlacklistExecute(ProcessInfo processInfo)
        {
            // A null selection is ignored here, while the remove command has no such check.
            if (processInfo is null) return;

            // The local lists change before the handler is called, whatever the handler returns;
            // the statistic is only published when AddProcessToBlacklist returns true, and a
            // missing DisplayName is sent as an empty string.
            blacklist.AddDistinct(processInfo);
            CurrentProcesses.Remove(processInfo);

            if (processBlacklistHandling.AddProcessToBlacklist(processInfo))
            {
                events.Publish(
                    new ExcludedApplicationStatistic(
                        processInfo.DisplayName ?? "",
                        ExcludedApplicationStatisticKind.Added));
            }
        }

        private void RemoveProcessFromBlacklistExecute(ProcessInfo processInfo)
        {
            // Mirrors the add command: the entry goes back into CurrentProcesses so it can be
            // picked again, and the Removed statistic depends on the handler returning true.
            blacklist.Remove(processInfo);
            CurrentProcesses.AddDistinct(processInfo);

            if (processBlacklistHandling.RemoveProcessToBlacklist(processInfo))
            {
                events.Publish(
                    new ExcludedApplicationStatistic(
                        processInfo.DisplayName ?? "",
                        ExcludedApplicationStatisticKind.Removed));
            }
        }

        public void SendViewOpenedStatistic()
        {
            // Settings here is ViewOpenedKind.Settings, brought in by the using static directive.
            events.Publish(new ViewOpenedStatistic(Settings));
        }

        public void SaveSettings()
        {
            // Of the child view models, only the proxy settings are written here.
            ProxySettingsViewModel.WriteIntoUserPreferences();
        }
    }
}
