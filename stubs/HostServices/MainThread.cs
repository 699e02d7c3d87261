// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System.Reactive.Concurrency;
using DeepL.Utilities.Scheduling;

namespace HostServices
{
    /// <summary>
    /// One dedicated thread stands for the UI thread.
    /// </summary>
    public sealed class MainThread : IHaveMainScheduler
    {
        public IScheduler MainScheduler { get; } = new EventLoopScheduler();
    }
}
