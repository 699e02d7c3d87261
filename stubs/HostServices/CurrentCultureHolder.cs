// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System.Globalization;
using DeepL.Utilities.Culture;
using DeepL.ViewModels.Display;

namespace HostServices
{
    /// <summary>
    /// Holds the interface culture that the settings last applied.
    /// </summary>
    public sealed class CurrentCultureHolder : ICurrentCultureInfo, ISetCurrentCultureInfo
    {
        public CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentCulture;

        public void SetCurrentCulture(CultureInfo culture) => CurrentCulture = culture;
    }
}
