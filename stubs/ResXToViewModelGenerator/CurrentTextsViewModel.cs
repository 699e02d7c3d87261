// Stands in for the code that the MrMeeseeks.ResXToViewModelGenerator source generator writes from
// the Texts resx files; that NuGet package is not served here.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace MrMeeseeks.ResXToViewModelGenerator
{
    /// <summary>
    /// Offers the neutral texts first, then each language file that ships beside src/Texts.resx.
    /// </summary>
    public sealed class CurrentTextsViewModel : ICurrentTextsViewModel
    {
        private TextsOption currentOption;

        public CurrentTextsViewModel()
        {
            AvailableOptions = new[] { CultureInfo.InvariantCulture, CultureInfo.GetCultureInfo("de"), CultureInfo.GetCultureInfo("pt-BR") }
                .Select(cultureInfo => new TextsOption(cultureInfo))
                .ToList();
            currentOption = AvailableOptions[0];
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IReadOnlyList<TextsOption> AvailableOptions { get; }

        public Texts CurrentTexts => currentOption.Texts;

        public TextsOption CurrentOption
        {
            get => currentOption;
            set
            {
                if (currentOption != value)
                {
                    currentOption = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentOption)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentTexts)));
                }
            }
        }
    }
}
