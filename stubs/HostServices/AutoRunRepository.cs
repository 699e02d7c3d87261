// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System;
using System.Reactive.Subjects;
using DeepL.ViewModels.Installer;

namespace HostServices
{
    /// <summary>
    /// Start at login, busy while a change is written.
    /// </summary>
    public sealed class AutoRunRepository : IAutoRunRepository
    {
        private readonly Subject<bool> enabledChanges = new Subject<bool>();
        private readonly Subject<bool> busyChanges = new Subject<bool>();
        private bool isAutorunEnabled = true;

        public bool IsAutorunEnabled
        {
            get => isAutorunEnabled;
            set
            {
                IsAutorunEnabledBusy = true;
                busyChanges.OnNext(true);
                isAutorunEnabled = value;
                enabledChanges.OnNext(value);
                IsAutorunEnabledBusy = false;
                busyChanges.OnNext(false);
            }
        }

        public bool IsAutorunEnabledBusy { get; private set; }
        public IObservable<bool> ObserveIsAutorunEnabled => enabledChanges;
        public IObservable<bool> ObserveIsAutorunEnabledBusy => busyChanges;
    }
}
