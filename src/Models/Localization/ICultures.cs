using System.Globalization;

namespace DeepL.Models.Localization
{
    public interface ICultures
    {
        /// <summary>
        /// The language's name as the current interface language writes it.
        /// </summary>
        string GetLocalizedLanguageName(CultureInfo cultureInfo);
    }
}
