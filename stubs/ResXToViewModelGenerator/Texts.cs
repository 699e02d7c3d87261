// Stands in for the code that the MrMeeseeks.ResXToViewModelGenerator source generator writes from
// the Texts resx files; that NuGet package is not served here.
using System.Globalization;
using System.Resources;

namespace MrMeeseeks.ResXToViewModelGenerator
{
    /// <summary>
    /// The texts of src/Texts.resx and its language files, read for one culture.
    /// </summary>
    public sealed class Texts
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager(typeof(Texts).Assembly.GetName().Name + ".Texts", typeof(Texts).Assembly);

        private readonly CultureInfo cultureInfo;

        public Texts(CultureInfo cultureInfo)
        {
            this.cultureInfo = cultureInfo;
        }

        public string shortcut_current_keyboard_layout => resourceManager.GetString(nameof(shortcut_current_keyboard_layout), cultureInfo);
        public string settings_revert_to_default => resourceManager.GetString(nameof(settings_revert_to_default), cultureInfo);
        public string settings_revert_to_default_question => resourceManager.GetString(nameof(settings_revert_to_default_question), cultureInfo);
    }
}
