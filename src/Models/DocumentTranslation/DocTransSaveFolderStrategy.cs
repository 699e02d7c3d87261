namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Where a translated document is saved.
    /// </summary>
    public enum DocTransSaveFolderStrategy
    {
        SameAsSource,
        Selected,
        Ask,
    }
}
