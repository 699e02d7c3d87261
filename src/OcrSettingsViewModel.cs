/*
 * Builds the list of OCR languages the user can pick for screen capture, marks those stored in the
 * preferences as selected and caps the selection at three. Every change to a row's IsSelected
 * first recomputes which rows may be toggled, then writes the selected languages back to the
 * preferences. The preferences thus track the list. The subscriptions are added to the injected
 * CompositeDisposable, which owns them.
 */
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Ocr;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using DeepL.Utilities.Culture;
using DeepL.Utilities.Extensions;

namespace DeepL.ViewModels.UserSettings
{
    internal class OcrSettingsViewModel : ViewModelBase, IOcrSettingsViewModel
    {
        private readonly static int maxSelectedOcrLanguages = 3;

        public ReadOnlyObservableCollection<OcrLanguageSettingViewModel> OcrLanguages { get; }

        private readonly ObservableCollection<OcrLanguageSettingViewModel> ocrLanguageViewModels = new ObservableCollection<OcrLanguageSettingViewModel>();
        private readonly ISupportedOcrLanguages supportedOcrLanguages;
        private readonly IUserPreferencesHandling userPreferencesHandling;
        private readonly Func<CultureInfo, OcrLanguageSettingViewModel> ocrLanguageSettingViewModelFactory;
        private readonly CompositeDisposable compositeDisposable;
        private readonly ICurrentCultureInfo currentCultureInfo;

        public OcrSettingsViewModel(ISupportedOcrLanguages supportedOcrLanguages, IUserPreferencesHandling userPreferencesHandling, 
            Func<CultureInfo, OcrLanguageSettingViewModel> ocrLanguageSettingViewModelFactory, CompositeDisposable compositeDisposable,
            ICurrentCultureInfo currentCultureInfo)
        {
            OcrLanguages = new ReadOnlyObservableCollection<OcrLanguageSettingViewModel>(ocrLanguageViewModels);
            this.userPreferencesHandling = userPreferencesHandling;
            this.supportedOcrLanguages = supportedOcrLanguages;
            this.ocrLanguageSettingViewModelFactory = ocrLanguageSettingViewModelFactory;
            this.compositeDisposable = compositeDisposable;
            this.currentCultureInfo = currentCultureInfo;
            LoadOcrLanguageSettings();
        }

        private void LoadOcrLanguageSettings()
        {
            // Stored languages after the third are dropped. Stored languages that are not in
            // SupportedLanguages are also lost, because selection is applied only per supported
            // language.
            var selectedOcrLanguages = userPreferencesHandling.ScreenCaptureLanguages.Take(maxSelectedOcrLanguages).ToList();
            var ocrLanguageSettingViewModels = new System.Collections.Generic.List<OcrLanguageSettingViewModel>();
            foreach (var ocrLanguage in supportedOcrLanguages.SupportedLanguages)
            {
                var ocrLanguageSettingViewModel = ocrLanguageSettingViewModelFactory(ocrLanguage);
                ocrLanguageSettingViewModel.IsSelected = selectedOcrLanguages.Contains(ocrLanguage);
                ocrLanguageSettingViewModel.ObserveProperty(nameof(OcrLanguageSettingViewModel.IsSelected)).Subscribe(_ =>
                {
                    UpdateOcrLanguageAvailability();
                    SaveOcrLanguageSettings();
                }).DisposeLaterBy(compositeDisposable);
                ocrLanguageSettingViewModels.Add(ocrLanguageSettingViewModel);
            }


            // Because of CompareOptions.Ordinal, names are compared by character code. An accented
            // initial such as "É" therefore sorts after "Z", and lower case sorts after upper
            // case.
            ocrLanguageSettingViewModels.Sort((x, y) => string.Compare(x.DisplayName, y.DisplayName, currentCultureInfo.CurrentCulture, CompareOptions.Ordinal));
            // Rows are added to the bound collection only after sorting, so it receives them in
            // their final order.
            foreach (var ocrLanguageSettingViewModel in ocrLanguageSettingViewModels)
            {
                ocrLanguageViewModels.Add(ocrLanguageSettingViewModel);
            }

            // Sets the starting availability. Until now only IsSelected had been set on the rows.
            UpdateOcrLanguageAvailability();
        }

        private void UpdateOcrLanguageAvailability()
        {
            // The count is taken afresh on every change. For example, after a third language is
            // picked the count is 3, so only the three selected rows stay available.
            var numberSelectedOcrLanguages = ocrLanguageViewModels.Count(viewModel => viewModel.IsSelected);
            foreach (var viewModel in ocrLanguageViewModels)
            {
                // With one selected, only the unselected rows can be toggled, so the last
                // selection cannot be cleared. With two, every row can be toggled. At three or
                // more, only the selected rows can be toggled, so the user can deselect but not
                // add. With none selected, every row can be toggled.
                viewModel.IsAvailable = numberSelectedOcrLanguages switch
                {
                    0 => true,
                    1 when !viewModel.IsSelected => true,
                    > 1 when numberSelectedOcrLanguages < maxSelectedOcrLanguages => true,
                    _ when numberSelectedOcrLanguages >= maxSelectedOcrLanguages => viewModel.IsSelected,
                    _ => false
                };
            }
        }

        private void SaveOcrLanguageSettings()
        {
            // The saved order follows the display-name sort, not the order in which the user
            // picked the languages.
            userPreferencesHandling.ScreenCaptureLanguages = ocrLanguageViewModels.Where(ocrLanguageViewModel => ocrLanguageViewModel.IsSelected).Select(ocrLanguageViewModel => ocrLanguageViewModel.OcrLanguage).ToArray();
        }

        public void RestoreDefaultSettings()
        {
            // Each row that really changes fires its own subscription, so availability and the
            // preferences are rewritten once per changed row. The list ends with only German and
            // English selected, if they are supported.
            foreach (var ocrLanguageSettingViewModel in ocrLanguageViewModels)
            {
                ocrLanguageSettingViewModel.Reset();
            }
        }
    }
}
