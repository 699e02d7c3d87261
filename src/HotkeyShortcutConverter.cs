/*
 * Maps the keys allowed in a hotkey shortcut, namely digits 0–9, letters A–Z and F1 to F10, to
 * their display text. Any key outside that table is invalid and converts to null.
 */
using System.Collections.Generic;
using DeepL.Utilities.Native;

namespace DeepL.ViewModels.UserSettings
{
    internal sealed class HotkeyShortcutConverter
    {
        /// <summary>
        /// This table is both the display text and the whitelist, so Convert returns text exactly
        /// for the keys that IsValid accepts.
        /// </summary>
        private static readonly Dictionary<Key, string> keys = new Dictionary<Key, string>
        {
            { Key.D0, "0" }, { Key.D1, "1" }, { Key.D2, "2" }, { Key.D3, "3" }, { Key.D4, "4" }, { Key.D5, "5" }, { Key.D6, "6" }, { Key.D7, "7" }, { Key.D8, "8" }, { Key.D9, "9" },
            { Key.A, "A" }, { Key.B, "B" }, { Key.C, "C" }, { Key.D, "D" }, { Key.E, "E" }, { Key.F, "F" }, { Key.G, "G" }, { Key.H, "H" }, { Key.I, "I" }, { Key.J, "J" }, { Key.K, "K" }, { Key.L, "L" }, { Key.M, "M" }, { Key.N, "N" }, { Key.O, "O" }, { Key.P, "P" }, { Key.Q, "Q" }, { Key.R, "R" }, { Key.S, "S" }, { Key.T, "T" }, { Key.U, "U" }, { Key.V, "V" }, { Key.W, "W" }, { Key.X, "X" }, { Key.Y, "Y" }, { Key.Z, "Z" },
            { Key.F1, "F1" }, { Key.F2, "F2" }, { Key.F3, "F3" }, { Key.F4, "F4" }, { Key.F5, "F5" }, { Key.F6, "F6" }, { Key.F7, "F7" }, { Key.F8, "F8" }, { Key.F9, "F9" }, { Key.F10, "F10" }
        };

        public static string? Convert(Key key)
        {
            // A key outside the table, such as F11, yields null rather than throwing.
            if (!keys.TryGetValue(key, out var text))
            {
                return null;
            }

            return text;
        }

        public static bool IsValid(Key key)
        {
            return keys.ContainsKey(key);
        }
    }
}
