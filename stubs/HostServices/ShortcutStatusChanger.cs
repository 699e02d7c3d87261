// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System;
using System.Reactive.Subjects;
using DeepL.Models.OptionsHandling;

namespace HostServices
{
    /// <summary>
    /// Whether the standard hotkey is registered.
    /// </summary>
    public sealed class ShortcutStatusChanger : IShortcutStatusChanger
    {
        private readonly Subject<bool> changes = new Subject<bool>();
        private bool isShortcutEnabled = true;

        public bool IsShortcutEnabled
        {
            get => isShortcutEnabled;
            set
            {
                if (isShortcutEnabled != value)
                {
                    isShortcutEnabled = value;
                    changes.OnNext(value);
                }
            }
        }

        public IObservable<bool> Changes => changes;
    }
}
