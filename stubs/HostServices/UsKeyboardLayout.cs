// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using DeepL.Utilities.Native;
using DeepL.ViewModels.UserSettings;

namespace HostServices
{
    /// <summary>
    /// The character that a letter or digit key gives on a US layout; blank for other keys.
    /// </summary>
    public sealed class UsKeyboardLayout : IKeyToTextInCurrentKeyboardLayout
    {
        public string TryToMap(Key key)
        {
            if (key >= Key.A && key <= Key.Z)
            {
                return ((char)('a' + (key - Key.A))).ToString();
            }

            return key >= Key.D0 && key <= Key.D9 ? ((char)('0' + (key - Key.D0))).ToString() : string.Empty;
        }
    }
}
