// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System.Globalization;
using DeepL.Models.Localization;

namespace HostServices
{
    public sealed class Cultures : ICultures
    {
        public string GetLocalizedLanguageName(CultureInfo cultureInfo) => cultureInfo.DisplayName;
    }
}
