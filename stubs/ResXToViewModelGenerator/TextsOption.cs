// Stands in for the code that the MrMeeseeks.ResXToViewModelGenerator source generator writes from
// the Texts resx files; that NuGet package is not served here.
using System.Globalization;

namespace MrMeeseeks.ResXToViewModelGenerator
{
    /// <summary>
    /// One language that the texts ship in.
    /// </summary>
    public sealed class TextsOption
    {
        public TextsOption(CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
            Texts = new Texts(cultureInfo);
        }

        public CultureInfo CultureInfo { get; }

        public Texts Texts { get; }
    }
}
