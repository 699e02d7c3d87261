/*
 * Gives read access to the interface culture currently in use.
 */
using System.Globalization;

namespace DeepL.Utilities.Culture
{
    public interface ICurrentCultureInfo
    {
        CultureInfo CurrentCulture { get; }
    }
}
