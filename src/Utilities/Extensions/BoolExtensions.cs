/*
 * Negates a bool, written as an extension method call.
 */
namespace DeepL.Utilities.Extensions
{
    public static class BoolExtensions
    {
        public static bool Not(this bool value) => !value;
    }
}
