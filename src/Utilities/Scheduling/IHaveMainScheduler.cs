using System.Reactive.Concurrency;

namespace DeepL.Utilities.Scheduling
{
    public interface IHaveMainScheduler
    {
        /// <summary>
        /// The scheduler of the UI thread, where bound properties and collections may change.
        /// </summary>
        IScheduler MainScheduler { get; }
    }
}
