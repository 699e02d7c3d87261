/*
 * Holds the German and English cultures as read-only instances fetched once through
 * GetCultureInfo.
 */
using System.Globalization;

namespace DeepL.Models.Localization
{
    public static class CultureInfos
    {
        public static CultureInfo German { get; } = CultureInfo.GetCultureInfo("de");
        public static CultureInfo English { get; } = CultureInfo.GetCultureInfo("en");
    }
}
