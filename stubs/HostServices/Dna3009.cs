// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using DeepL.ViewModels.Experiments;

namespace HostServices
{
    /// <summary>
    /// The experiment's switch, set by the host.
    /// </summary>
    public sealed class Dna3009 : IDna3009
    {
        public bool ShowPdfTranslationOptions { get; set; }
    }
}
