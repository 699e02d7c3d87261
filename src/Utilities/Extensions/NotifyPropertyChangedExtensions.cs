using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;

namespace DeepL.Utilities.Extensions
{
    public static class NotifyPropertyChangedExtensions
    {
        /// <summary>
        /// Fires on each later change of the named property; nothing is pushed on subscribe.
        /// </summary>
        public static IObservable<Unit> ObserveProperty(this INotifyPropertyChanged source, string propertyName)
        {
            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    handler => source.PropertyChanged += handler,
                    handler => source.PropertyChanged -= handler)
                .Where(pattern => pattern.EventArgs.PropertyName == propertyName)
                .Select(_ => Unit.Default);
        }
    }
}
