/*
 * One row of the OCR language list. It holds a culture, its localized name fetched once at
 * construction, and two bindable flags: whether the user picked it and whether it can currently be
 * toggled. The owning settings view model sets both flags.
 */
using DeepL.Models.Localization;
using DeepL.ViewModels.Helper;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace DeepL.ViewModels.UserSettings
{
    public sealed class OcrLanguageSettingViewModel : ViewModelBase
    {
        private bool isSelected;
        private bool isAvailable;

        public CultureInfo OcrLanguage { get; }

        public string DisplayName { get; }

        public bool IsSelected
        {
            get => isSelected;
            set => SetAndRaisePropertyChanged(ref isSelected, value);
        }

        public bool IsAvailable
        {
            get => isAvailable;
            set => SetAndRaisePropertyChanged(ref isAvailable, value);
        }

        public OcrLanguageSettingViewModel(CultureInfo ocrLanguage, ICultures cultures)
        {
            OcrLanguage = ocrLanguage;
            DisplayName = cultures.GetLocalizedLanguageName(ocrLanguage);
        }

        /// <summary>
        /// Selects the row only if it is German or English and clears it for every other language.
        /// </summary>
        public void Reset() => IsSelected = Equals(OcrLanguage, CultureInfos.German) || Equals(OcrLanguage, CultureInfos.English);
    }
}
