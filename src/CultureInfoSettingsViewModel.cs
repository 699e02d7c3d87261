/*
 * Chooses the culture the application runs under: either the operating system's culture or one the
 * user picked from the text options. It then applies that culture to the current thread, the texts
 * view model and the culture setter. The user's choice comes from the developer options at
 * construction and is written back to them whenever it changes. A null choice means "follow the
 * operating system". Every change goes through UpdateResultingCultureInfo, which matches the
 * starting culture against the available options by ever looser rules and then publishes the
 * match.
 */
using JetBrains.Annotations;
using MrMeeseeks.ResXToViewModelGenerator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.Display;
using DeepL.ViewModels.Helper;
using DeepL.Utilities.Extensions;

namespace DeepL.ViewModels.UserSettings
{
    internal class CultureInfoSettingsViewModel : ViewModelBase, ICultureInfoSettingsViewModel
    {
        private readonly ICurrentTextsViewModel currentTextsViewModel;
        private readonly ISetCurrentCultureInfo setCurrentCultureInfo;
        private readonly IReadDeveloperOptions readDeveloperOptions;
        private readonly ISetDeveloperOptions setDeveloperOptions;
        private CultureInfo userSelectedCultureInfo;
        private CultureInfo resultingCultureInfo;

        // Taken once, before the constructor applies a culture to the thread, so that later choices
        // do not change what counts as the operating system's culture.
        public CultureInfo OperatingSystemCultureInfo { get; } = CultureInfo.CurrentCulture;

        public CultureInfo UserSelectedCultureInfo
        {
            get => userSelectedCultureInfo;
            set
            {
                // The block runs only when the stored value actually changes. Picking the same
                // culture again therefore neither saves it again nor re-applies it.
                if (SetAndRaisePropertyChanged(ref userSelectedCultureInfo, value))
                {
                    // The choice is saved before it is applied. A null is saved as null, which the
                    // constructor later reads back as "use the operating system's culture".
                    setDeveloperOptions.Culture = userSelectedCultureInfo;
                    UpdateResultingCultureInfo();
                    RaisePropertyChanged(nameof(IsOperatingSystemCultureInfoChosen));
                    RaisePropertyChanged(nameof(IsUserSelectedCultureInfoChosen));
                }
            }
        }

        public IReadOnlyList<CultureInfo> AvailableCultureInfosForUserSelection { get; }
        
        public CultureInfo ResultingCultureInfo
        {
            get => resultingCultureInfo;
            private set => SetAndRaisePropertyChanged(ref resultingCultureInfo, value);
        }

        public bool IsOperatingSystemCultureInfoChosen => UserSelectedCultureInfo is null;
        public bool IsUserSelectedCultureInfoChosen => !IsOperatingSystemCultureInfoChosen;

        public void SelectOperatingSystemCultureInfo() => UserSelectedCultureInfo = null;
        /// <summary>
        /// Restores the last saved culture, falling back to the first user-selectable option, which
        /// is the second entry of AvailableOptions. This needs AvailableOptions to hold at least
        /// two entries, or the index into the empty list throws.
        /// </summary>
        public void SelectUserSelectedCultureInfo() => UserSelectedCultureInfo = readDeveloperOptions.Culture ?? AvailableCultureInfosForUserSelection[0];

        public CultureInfoSettingsViewModel(ICurrentTextsViewModel currentTextsViewModel, ISetCurrentCultureInfo setCurrentCultureInfo, IReadDeveloperOptions readDeveloperOptions, ISetDeveloperOptions setDeveloperOptions)
        {
            this.currentTextsViewModel = currentTextsViewModel;
            this.setCurrentCultureInfo = setCurrentCultureInfo;
            this.readDeveloperOptions = readDeveloperOptions;
            this.setDeveloperOptions = setDeveloperOptions;
            resultingCultureInfo = CultureInfo.InvariantCulture;
            // The first option is left out of the user's list. It is still reachable as the last
            // fallback of UpdateResultingCultureInfo.
            AvailableCultureInfosForUserSelection = new ReadOnlyCollection<CultureInfo>(this.currentTextsViewModel.AvailableOptions.Skip(1).Select(o => o.CultureInfo).ToList());
            // The backing field is assigned directly so the setter's side effects do not run here.
            // The culture is then applied once by the call below.
            userSelectedCultureInfo = this.readDeveloperOptions.Culture;
            UpdateResultingCultureInfo();
        }
        
        private void UpdateResultingCultureInfo()
        {
            var startingCultureInfo = UserSelectedCultureInfo ?? OperatingSystemCultureInfo;
            // Tries, in order: same culture, same name, name equal to the two-letter language,
            // then the same three tests against each option's parent, and finally the first
            // option. For example, with only a "de-DE" option and starting culture "de-AT", the
            // first five tests fail. The sixth succeeds because the parent name "de" equals the
            // two-letter name "de", so "de-DE" is chosen.
            var cultureInfoToSet = currentTextsViewModel.AvailableOptions.FirstOrDefault(o => Equals(o.CultureInfo, startingCultureInfo))
                                   ?? currentTextsViewModel.AvailableOptions.FirstOrDefault(o => Equals(o.CultureInfo.Name, startingCultureInfo.Name))
                                   ?? currentTextsViewModel.AvailableOptions.FirstOrDefault(o => Equals(o.CultureInfo.Name, startingCultureInfo.TwoLetterISOLanguageName))
                                   ?? currentTextsViewModel.AvailableOptions.FirstOrDefault(o => Equals(o.CultureInfo.Parent, startingCultureInfo))
                                   ?? currentTextsViewModel.AvailableOptions.FirstOrDefault(o => Equals(o.CultureInfo.Parent.Name, startingCultureInfo.Name))
                                   ?? currentTextsViewModel.AvailableOptions.FirstOrDefault(o => Equals(o.CultureInfo.Parent.Name, startingCultureInfo.TwoLetterISOLanguageName))
                                   ?? currentTextsViewModel.AvailableOptions[0];
            Thread.CurrentThread.CurrentCulture = cultureInfoToSet.CultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfoToSet.CultureInfo;
            CultureInfo.CurrentUICulture = cultureInfoToSet.CultureInfo;
            // The texts view model and the culture setter are updated before ResultingCultureInfo
            // raises its change. Observers of that property therefore see a culture that is
            // already in effect.
            currentTextsViewModel.CurrentOption = cultureInfoToSet;
            setCurrentCultureInfo.SetCurrentCulture(cultureInfoToSet.CultureInfo);
            ResultingCultureInfo = cultureInfoToSet.CultureInfo;
        }
    }
}
