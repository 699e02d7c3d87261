using System;

namespace DeepL.ViewModels.Installer
{
    /// <summary>
    /// Start at login. Busy while a change is being written; both observables fire on each change.
    /// </summary>
    public interface IAutoRunRepository
    {
        bool IsAutorunEnabled { get; set; }
        bool IsAutorunEnabledBusy { get; }
        IObservable<bool> ObserveIsAutorunEnabled { get; }
        IObservable<bool> ObserveIsAutorunEnabledBusy { get; }
    }
}
