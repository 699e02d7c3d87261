namespace DeepL.Utilities.Native
{
    /// <summary>
    /// The keys a hotkey can use. Digits, letters and function keys each form one unbroken run,
    /// so F1 + n is the function key n + 1.
    /// </summary>
    public enum Key
    {
        D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24
    }
}
