namespace DeepL.ViewModels.Experiments
{
    /// <summary>
    /// The experiment that decides whether the PDF options are shown.
    /// </summary>
    public interface IDna3009
    {
        bool ShowPdfTranslationOptions { get; }
    }
}
