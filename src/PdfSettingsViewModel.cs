/*
 * Presents the stored PDF translation strategy as three mutually exclusive flags that read and
 * write the user preferences directly. Setting a flag to true stores its strategy and raises all
 * three flags. A false assignment is ignored. Refresh raises the flags again when the strategy was
 * changed elsewhere.
 */
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.Experiments;
using DeepL.ViewModels.Helper;
using DeepL.Utilities.Extensions;


namespace DeepL.ViewModels.UserSettings
{
    internal class PdfSettingsViewModel : ViewModelBase, IPdfSettingsViewModel
    {
        private readonly IUserPreferencesHandling userPreferencesHandling;
        private readonly IDna3009 dna3009;

        public bool IsAlwaysAskUser
        {
            get => userPreferencesHandling.PdfTranslateStrategy == PdfTranslateStrategy.AlwaysAsk;

            set
            {
                if (value)
                {
                    userPreferencesHandling.PdfTranslateStrategy = PdfTranslateStrategy.AlwaysAsk;
                    RaisePropertyChanges();
                }
            }
        }

        public bool IsOcr
        {
            get => userPreferencesHandling.PdfTranslateStrategy == PdfTranslateStrategy.Ocr;

            set
            {
                if (value)
                {
                    userPreferencesHandling.PdfTranslateStrategy = PdfTranslateStrategy.Ocr;
                    RaisePropertyChanges();
                }
            }
        }

        public bool IsDocumentTranslate
        {
            get => userPreferencesHandling.PdfTranslateStrategy == PdfTranslateStrategy.DocumentTranslate;

            set
            {
                if (value)
                {
                    userPreferencesHandling.PdfTranslateStrategy = PdfTranslateStrategy.DocumentTranslate;
                    RaisePropertyChanges();
                }
            }
        }

        /// <summary>
        /// Read straight from dna3009 each time. This class never raises a change for it.
        /// </summary>
        public bool IsAvailable => dna3009.ShowPdfTranslationOptions;

        public PdfSettingsViewModel(IUserPreferencesHandling userPreferencesHandling, IDna3009 dna3009)
        {
            this.userPreferencesHandling = userPreferencesHandling;
            this.dna3009 = dna3009;
        }

        public void Refresh() => RaisePropertyChanges();

        private void RaisePropertyChanges()
        {
            RaisePropertyChanged(nameof(IsAlwaysAskUser));
            RaisePropertyChanged(nameof(IsOcr));
            RaisePropertyChanged(nameof(IsDocumentTranslate));
        }
        
        public void RestoreDefaultSettings()
        {
            // If Default is none of AlwaysAsk, Ocr or DocumentTranslate, all three flags read
            // false after this.
            userPreferencesHandling.PdfTranslateStrategy = PdfTranslateStrategy.Default;
            RaisePropertyChanges();
        }



    }
}
