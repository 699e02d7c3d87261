// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System.Collections.Generic;
using DeepL.Utilities.Events;

namespace HostServices
{
    /// <summary>
    /// Keeps the published statistics in order.
    /// </summary>
    public sealed class EventPublisher : IEventPublisher
    {
        public List<object> Published { get; } = new List<object>();

        public void Publish<TEvent>(TEvent statistic) => Published.Add(statistic);
    }
}
