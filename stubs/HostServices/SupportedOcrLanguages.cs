// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DeepL.ViewModels.Ocr;

namespace HostServices
{
    /// <summary>
    /// The languages installed for the OCR engine.
    /// </summary>
    public sealed class SupportedOcrLanguages : ISupportedOcrLanguages
    {
        public IEnumerable<CultureInfo> SupportedLanguages { get; } = new[] { "en", "de", "fr", "es" }.Select(CultureInfo.GetCultureInfo).ToList();
    }
}
