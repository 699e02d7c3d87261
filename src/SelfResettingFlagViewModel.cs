/*
 * Holds a flag that turns itself off again once timeoutSpan has passed since it was last set to
 * true.
 */
using DeepL.ViewModels.Helper;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace DeepL.ViewModels.UserSettings
{
    internal class SelfResettingFlagViewModel : ViewModelBase, ISelfResettingFlagViewModel
    {
        private readonly TimeSpan timeoutSpan;
        private readonly SerialDisposable serialDisposable = new SerialDisposable();
        private bool flag;

        public bool Flag
        {
            get => flag;
            set
            {
                flag = value;
                RaisePropertyChanged(nameof(Flag));
                if (flag)
                {
                    // Assigning a new timer to the SerialDisposable disposes the previous one.
                    // Setting true again therefore restarts the countdown. Setting false does not
                    // cancel a pending timer.
                    serialDisposable.Disposable = Observable.Timer(timeoutSpan).Subscribe(_ =>
                    {
                        // The finished timer is released before the reset. The reset runs on the
                        // timer's scheduler thread, so the resulting change notification is raised
                        // from there.
                        serialDisposable.Disposable = Disposable.Empty;
                        Flag = false;
                    });
                 }
            }
        }

        public SelfResettingFlagViewModel(TimeSpan timeoutSpan)
        {
            this.timeoutSpan = timeoutSpan;
        }
    }
}
