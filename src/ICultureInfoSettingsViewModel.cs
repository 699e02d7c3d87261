/*
 * Declares the contract for choosing the application's culture. Callers can pick either the
 * operating system culture or a culture chosen from a list, and read which of the two is chosen
 * and the culture that results.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Linq;
using DeepL.Models.Localization;
using DeepL.ViewModels.Display;
using DeepL.ViewModels.Helper;
using MrMeeseeks.ResXToViewModelGenerator;

namespace DeepL.ViewModels.UserSettings
{
    public interface ICultureInfoSettingsViewModel
    {
        CultureInfo OperatingSystemCultureInfo { get; }
        CultureInfo UserSelectedCultureInfo { get; set; }
        IReadOnlyList<CultureInfo> AvailableCultureInfosForUserSelection { get; }
        CultureInfo ResultingCultureInfo { get; }
        bool IsOperatingSystemCultureInfoChosen { get; }
        bool IsUserSelectedCultureInfoChosen { get; }

        void SelectOperatingSystemCultureInfo();
        void SelectUserSelectedCultureInfo();
    }
}
