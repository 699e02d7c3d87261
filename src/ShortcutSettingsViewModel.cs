/*
 * Backs the settings for three global shortcuts: the main one (treated as key C in conflict checks
 * when Default, a custom key, or off), the Quicky key and the screen-capture key. Most changes go
 * through AreShortcutsValid, which rejects any state where two active shortcuts share a key. A
 * rejected change is not stored, a conflict flag is raised and notifications are still sent so
 * bound controls re-read the stored values. All state lives in IUserPreferencesHandling and
 * IShortcutStatusChanger. Their change streams are subscribed in the constructor and re-raised as
 * property notifications until Dispose.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using DeepL.Models.OptionsHandling;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Native;
using DeepL.ViewModels.Helper;
using MrMeeseeks.ResXToViewModelGenerator;

namespace DeepL.ViewModels.UserSettings
{
    internal class ShortcutSettingsViewModel : ViewModelBase, IShortcutSettingsViewModel, IDisposable
    {
        private readonly IUserPreferencesHandling userPreferencesHandling;
        private readonly IKeyToTextInCurrentKeyboardLayout keyToTextInCurrentKeyboardLayout;
        private readonly ICurrentTextsViewModel currentTextsViewModel;
        private readonly IShortcutStatusChanger shortcutStatusChanger;
        /// <summary>
        /// Custom key assumed when the preferences hold none, and the value RestoreDefaultShortcut
        /// writes back.
        /// </summary>
        private const Key shortcutDefaultHotkey = Key.Q;
        /// <summary>
        /// Passed to the factory for each of the four conflict flags.
        /// </summary>
        private readonly TimeSpan shortcutConflictToastTimeout = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Collects the constructor's subscriptions so Dispose can release them together.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();
  
        private ShortcutActivationState shownShortcutActivationState;

        /// <summary>
        /// Only ever Default or Custom: the constructor maps Deactivated to Default and the
        /// ShortcutActivationState setter leaves it untouched on Deactivated, so ActivateShownState
        /// can re-enable the last choice.
        /// </summary>
        public ShortcutActivationState ShownShortcutActivationState
        {
            get => shownShortcutActivationState;
            private set => SetAndRaisePropertyChanged(ref shownShortcutActivationState, value);
        }
   
        public ShortcutActivationState ShortcutActivationState
        {
            get
            {
                // Computed on each read. The status changer's enabled flag decides Deactivated
                // first, then the custom-key preference picks Custom over Default.
                return !shortcutStatusChanger.IsShortcutEnabled
                    ? ShortcutActivationState.Deactivated
                    : !userPreferencesHandling.IsCustomShortcutKeyEnabled
                        ? ShortcutActivationState.Default
                        : ShortcutActivationState.Custom;
            }
            // No conflict check here: ActivateDefault and ActivateCustomHotkey validate before
            // assigning, and Deactivate does not validate.
            private set
            {
                switch (value)
                {
                    case ShortcutActivationState.Default:
                        ShownShortcutActivationState = value;
                        userPreferencesHandling.IsCustomShortcutKeyEnabled = false;
                        shortcutStatusChanger.IsShortcutEnabled = true;
                        break;
                    case ShortcutActivationState.Custom:
                        ShownShortcutActivationState = value;
                        userPreferencesHandling.IsCustomShortcutKeyEnabled = true;
                        shortcutStatusChanger.IsShortcutEnabled = true;
                        break;
                    // ShownShortcutActivationState is kept, so the UI still remembers Default or
                    // Custom while the shortcut is off.
                    case ShortcutActivationState.Deactivated:
                        userPreferencesHandling.IsCustomShortcutKeyEnabled = false;
                        shortcutStatusChanger.IsShortcutEnabled = false;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
                RaisePropertyChanged();
            }
        }

        public bool QuickyActivationState
        {
            get => userPreferencesHandling.IsQuickyEnabled;
            set
            {
                // Validates the proposed enabled flag against the current main, Quicky and
                // screen-capture keys before storing it.
                if (AreShortcutsValid(ShortcutActivationState, CustomHotkey,value, QuickyHotkey,ScreenCaptureActivationState,ScreenCaptureHotkey))
                {
                    if (userPreferencesHandling.IsQuickyEnabled != value)
                    {
                        userPreferencesHandling.IsQuickyEnabled = value;
                        RaisePropertyChanged();
                    }
                }
                else
                {
                    // Rejected: notifying anyway makes a bound toggle re-read the unchanged
                    // preference, then the conflict flag is raised.
                    RaisePropertyChanged();
                    QuickyShortcutConflict.Flag = true;
                }
            }
        }

        public Key CustomHotkey
        {
            // Falls back to Q when no custom key is stored.
            get => userPreferencesHandling.CustomShortcutKey ?? shortcutDefaultHotkey;
            private set
            {
                // Keys the converter rejects are dropped without a flag.
                if (HotkeyShortcutConverter.IsValid(value))
                {
                    // Uses the current activation state, so while Default or Deactivated is active
                    // the custom key never counts. For example, with Quicky on F9 and state
                    // Default, F9 is stored here and only ActivateCustomHotkey reports the clash.
                    if (AreShortcutsValid(ShortcutActivationState, value, QuickyActivationState, QuickyHotkey,ScreenCaptureActivationState,ScreenCaptureHotkey))
                    {
                        userPreferencesHandling.CustomShortcutKey = value;
                        RaisePropertyChanged();
                    }
                    else
                    {
                        CustomShortcutConflict.Flag = true;
                    }
                }
                // The texts are refreshed on every path, including rejected ones.
                RaisePropertyChanged(nameof(ShortcutText));
                RaisePropertyChanged(nameof(ShortcutTextInCurrentKeyboardLayoutToolTip));
            }
        }

        public string ShortcutTextInCurrentKeyboardLayoutToolTip => KeyToText(CustomHotkey);

        /// <summary>
        /// Uppercased converter text, or an empty string when the converter returns null.
        /// </summary>
        public string ShortcutText => HotkeyShortcutConverter.Convert(CustomHotkey)?.ToUpper() ?? "";

        /// <summary>
        /// Raised by ActivateDefault on a conflict; not part of IShortcutSettingsViewModel.
        /// </summary>
        public ISelfResettingFlagViewModel StandardShortcutConflict { get; }
        public ISelfResettingFlagViewModel CustomShortcutConflict { get; }
        public ISelfResettingFlagViewModel QuickyShortcutConflict { get; }
        public ISelfResettingFlagViewModel CaptureScreenShortcutConflict { get; }

        public Key QuickyHotkey
        {
            get => userPreferencesHandling.QuickyKey;
            private set
            {
                if (HotkeyShortcutConverter.IsValid(value))
                {
                    // Checked with the current Quicky enabled state: while Quicky is off its key
                    // is left out of the comparison, so a clashing key can still be stored.
                    if (AreShortcutsValid(ShortcutActivationState, CustomHotkey, QuickyActivationState, value,ScreenCaptureActivationState,ScreenCaptureHotkey))
                    {
                        userPreferencesHandling.QuickyKey = value;
                        RaisePropertyChanged();
                    }
                    else
                    {
                        QuickyShortcutConflict.Flag = true;
                    }
                }
                RaisePropertyChanged(nameof(QuickyText));
                RaisePropertyChanged(nameof(QuickyTextInCurrentKeyboardLayoutToolTip));
            }
        }

        public Key ScreenCaptureHotkey
        {
            get => userPreferencesHandling.ScreenCaptureKey;
            private set
            {
                if (HotkeyShortcutConverter.IsValid(value))
                {
                    if (AreShortcutsValid(ShortcutActivationState, CustomHotkey, QuickyActivationState, QuickyHotkey, ScreenCaptureActivationState, value))
                    {
                        // Unlike the other key setters, writing the same value neither stores nor
                        // notifies.
                        if (userPreferencesHandling.ScreenCaptureKey != value)
                        {
                            userPreferencesHandling.ScreenCaptureKey = value;
                            RaisePropertyChanged();
                        }
                    }
                    else
                    {
                        CaptureScreenShortcutConflict.Flag = true;
                    }
                }

                // Screen capture has no keyboard-layout tooltip, so only its text is refreshed.
                RaisePropertyChanged(nameof(ScreenCaptureText));
            }
        }

        public bool ScreenCaptureActivationState
        {
            get => userPreferencesHandling.IsScreenCaptureEnabled;
            set
            {
                // Mirrors QuickyActivationState: validate with the proposed flag, store only on
                // change, otherwise notify so the toggle reverts and raise the conflict flag.
                if (AreShortcutsValid(ShortcutActivationState, CustomHotkey,QuickyActivationState,QuickyHotkey,value,ScreenCaptureHotkey))
                {
                    if (userPreferencesHandling.IsScreenCaptureEnabled != value)
                    {
                        userPreferencesHandling.IsScreenCaptureEnabled = value;
                        RaisePropertyChanged();
                    }
                }
                else
                {
                    RaisePropertyChanged();
                    CaptureScreenShortcutConflict.Flag = true;
                }
            }
        }

        public string QuickyTextInCurrentKeyboardLayoutToolTip => KeyToText(QuickyHotkey);

        public string QuickyText => HotkeyShortcutConverter.Convert(QuickyHotkey)?.ToUpper() ?? "";

        public string ScreenCaptureText => HotkeyShortcutConverter.Convert(ScreenCaptureHotkey)?.ToUpper() ?? "";

        public ICommand RevertShortcutCommand { get; }

        public ICommand RevertQuickyShortcutCommand { get; }

        public ICommand RevertScreenCaptureShortcutCommand { get; }

        public ShortcutSettingsViewModel(
            IUserPreferencesHandling userPreferencesHandling,
            IKeyToTextInCurrentKeyboardLayout keyToTextInCurrentKeyboardLayout,
            Func<TimeSpan,ISelfResettingFlagViewModel> selfResettingFlagViewModelFactory,
            ICurrentTextsViewModel currentTextsViewModel,
            IShortcutStatusChanger shortcutStatusChanger)
        {
            // Each conflict gets its own flag instance, all with the three-second timeout.
            StandardShortcutConflict = selfResettingFlagViewModelFactory(shortcutConflictToastTimeout);
            CustomShortcutConflict = selfResettingFlagViewModelFactory(shortcutConflictToastTimeout);
            QuickyShortcutConflict = selfResettingFlagViewModelFactory(shortcutConflictToastTimeout);
            CaptureScreenShortcutConflict = selfResettingFlagViewModelFactory(shortcutConflictToastTimeout);

            this.userPreferencesHandling = userPreferencesHandling;
            this.keyToTextInCurrentKeyboardLayout = keyToTextInCurrentKeyboardLayout;
            this.currentTextsViewModel = currentTextsViewModel;
            RevertShortcutCommand = new SimpleCommand(RestoreDefaultShortcut);
            RevertQuickyShortcutCommand = new SimpleCommand(RestoreDefaultQuickyShortcut);
            RevertScreenCaptureShortcutCommand = new SimpleCommand(RestoreDefaultScreenCaptureShortcut);
            this.shortcutStatusChanger = shortcutStatusChanger;
            // Changes to the enabled state or the custom key made by either source outside this
            // view model are re-raised. Unlike the two streams below, this one has no initial
            // notification.
            Observable.Merge(shortcutStatusChanger.Changes.Select(_ => Unit.Default), userPreferencesHandling.ObserveCustomShortcutKeyChanges).Subscribe(
                _ =>
                {
                    RaisePropertyChanged(nameof(ShortcutActivationState));
                    RaisePropertyChanged(nameof(CustomHotkey));
                }).DisposeLaterBy(disposables);
            // Prepend runs the handler once immediately at subscription, before any preference
            // change arrives.
            userPreferencesHandling.ObserveQuickyChanges.Prepend(Unit.Default).Subscribe(
                _ =>
                {
                    RaisePropertyChanged(nameof(QuickyActivationState));
                    RaisePropertyChanged(nameof(QuickyHotkey));
                }).DisposeLaterBy(disposables);
            userPreferencesHandling.ObserveScreenCaptureChanges.Prepend(Unit.Default).Subscribe(
                _ =>
                {
                    RaisePropertyChanged(nameof(ScreenCaptureActivationState));
                    RaisePropertyChanged(nameof(ScreenCaptureHotkey));
                }).DisposeLaterBy(disposables);
            // Seeds the shown state from the live one; a deactivated shortcut shows Default.
            ShownShortcutActivationState = ShortcutActivationState != ShortcutActivationState.Deactivated ? ShortcutActivationState : ShortcutActivationState.Default;
            // The tooltip format string comes from CurrentTexts, so a change of texts refreshes
            // both tooltips.
            this.currentTextsViewModel.ObserveProperty(nameof(this.currentTextsViewModel.CurrentTexts)).Subscribe(
                _ =>
            {
                RaisePropertyChanged(nameof(QuickyTextInCurrentKeyboardLayoutToolTip));
                RaisePropertyChanged(nameof(ShortcutTextInCurrentKeyboardLayoutToolTip));
            }).DisposeLaterBy(disposables);
        }

        public void ActivateDefault()
        {
            // Checks the state as it would be with Default active, where the main shortcut counts
            // as C. With Quicky enabled on C this fails.
            if (AreShortcutsValid(ShortcutActivationState.Default, CustomHotkey, QuickyActivationState, QuickyHotkey, ScreenCaptureActivationState, ScreenCaptureHotkey))
            {
                ShortcutActivationState = ShortcutActivationState.Default; 
                return;
            }

            // On failure the notification lets a bound selector return to the live state before
            // StandardShortcutConflict is raised.
            RaisePropertyChanged(nameof(ShortcutActivationState));
            StandardShortcutConflict.Flag = true;
        }

        public void ActivateShownState()
        {
            // The shown state is never Deactivated, so the else branch always means Custom.
            if (ShownShortcutActivationState == ShortcutActivationState.Default)
            {
                ActivateDefault();
            }
            else
            {
                ActivateCustomHotkey();
            }
        }

        public void ActivateCustomHotkey()
        {
            // Same as ActivateDefault, but the main shortcut counts as the custom key, and a
            // failure raises CustomShortcutConflict.
            if (AreShortcutsValid(ShortcutActivationState.Custom, CustomHotkey, QuickyActivationState, QuickyHotkey, ScreenCaptureActivationState, ScreenCaptureHotkey))
            {
                ShortcutActivationState = ShortcutActivationState.Custom;
                return;
            }
            RaisePropertyChanged(nameof(ShortcutActivationState));
            CustomShortcutConflict.Flag = true;
        }

        public void Deactivate()
        {
            // No conflict check: with the main shortcut off, it drops out of the comparison
            // anyway.
            ShortcutActivationState = ShortcutActivationState.Deactivated;
        }

        public void SetCustomHotkey(Key key)
        {
            // The key may be stored while the switch to Custom still fails, leaving the state as
            // it was.
            CustomHotkey = key;
            ActivateCustomHotkey();
        }

        public void SetQuickyHotkey(Key key)
        {
            var oldValue = QuickyHotkey;
            QuickyHotkey = key;
            // Auto-enables Quicky only when the new key was actually stored. Example: Quicky off
            // on F9, main shortcut Default, key C. The setter accepts C because disabled Quicky is
            // ignored. Enabling it then compares C with the main C, so it stays off and
            // QuickyShortcutConflict is raised.
            if (oldValue != QuickyHotkey && QuickyActivationState.Not())
            {
                QuickyActivationState = true;
            }
        }

        public void SetScreenCaptureHotkey(Key key)
        {
            var oldValue = ScreenCaptureHotkey;
            ScreenCaptureHotkey = key;
            // Same flow as SetQuickyHotkey, applied to the screen-capture key.
            if (oldValue != ScreenCaptureHotkey && ScreenCaptureActivationState.Not())
            {
                ScreenCaptureActivationState = true;
            }
        }

        public void RestoreDefaultSettings()
        {
            // Quicky and screen capture are reset to off first, so when those resets succeed their
            // keys no longer take part in the check ActivateDefault runs.
            RestoreDefaultQuickyShortcut();
            RestoreDefaultScreenCaptureShortcut();
            RestoreDefaultShortcut();
        }

        private void RestoreDefaultQuickyShortcut()
        {
            // Resets Quicky to off on F9.
            if (AreShortcutsValid(ShortcutActivationState, CustomHotkey, false, Key.F9, ScreenCaptureActivationState, ScreenCaptureHotkey))
            {
                // Disabling before assigning the key makes the key setter's check ignore Quicky,
                // so F9 cannot clash there.
                QuickyActivationState = false;
                QuickyHotkey = Key.F9;
            }
            else
            {
                QuickyShortcutConflict.Flag = true;
            }
        }

        private void RestoreDefaultScreenCaptureShortcut()
        {
            // Resets screen capture to off on F8, in the same order as the Quicky reset.
            if (AreShortcutsValid(ShortcutActivationState, CustomHotkey, QuickyActivationState, QuickyHotkey, false, Key.F8))
            {
                ScreenCaptureActivationState = false;
                ScreenCaptureHotkey = Key.F8;

            }
            else
            {
                CaptureScreenShortcutConflict.Flag = true;
            }
        }

        private void RestoreDefaultShortcut()
        {
            // ActivateDefault may fail and raise its flag, but the custom key is reset to Q
            // regardless. Once Default is active, the custom key is outside the conflict check.
            ActivateDefault();
            CustomHotkey = shortcutDefaultHotkey;
        }

        public void Dispose()
        {
            disposables.Dispose();
        }

        private string KeyToText(Key key)
        {
            // Inserts the key text into the format string taken from CurrentTexts.
            string LabelIt(string keyText) => 
                string.Format(currentTextsViewModel.CurrentTexts.shortcut_current_keyboard_layout, keyText);
            
            // F1 through F24 are consecutive in the Key enum, so the number is computed: Key.F5 -
            // Key.F1 + 1 = 5, giving "F5".
            if (key >= Key.F1 && key <= Key.F24)
            {
                return LabelIt($"F{key - Key.F1 + 1}");
            }
            
            // Any exception from the mapper, including a null result reaching ToUpper, is
            // swallowed and treated as no mapping.
            try
            {
                var text = keyToTextInCurrentKeyboardLayout.TryToMap(key).ToUpper();
                if (string.IsNullOrWhiteSpace(text).Not())
                {
                    return LabelIt(text);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // Null when no label could be built.
            return null;
        }

        private static bool AreShortcutsValid(
            ShortcutActivationState shortcutActivationState,
            Key customHotkey,
            bool quickyActivationState,
            Key quickyKey,
            bool captureScreenActivationState,
            Key captureScreenKey)
        {
            // Turns each shortcut into the key it would occupy: the main shortcut is C when
            // Default, the custom key when Custom and nothing when Deactivated. Quicky and screen
            // capture count only when enabled.
            var clickyKey = shortcutActivationState switch
            {
                ShortcutActivationState.Default => (Key?)Key.C,
                ShortcutActivationState.Custom => customHotkey,
                _ => null
            };
            var quickiesKey = quickyActivationState ? quickyKey : (Key?)null;
            var captureKey = captureScreenActivationState ? captureScreenKey : (Key?)null;

            // False if any two occupied keys match. The HasValue guards stop two absent shortcuts,
            // whose nulls compare equal, from counting as a clash. Example: state Default, Quicky
            // enabled on C and capture off gives C against C, so the result is false.
            return !(clickyKey.HasValue && Equals(clickyKey, quickiesKey))
                   && !(clickyKey.HasValue && Equals(clickyKey, captureKey))
                   && !(quickiesKey.HasValue && Equals(quickiesKey, captureKey));
        }
    }
}
