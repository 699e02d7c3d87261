namespace DeepL.Models.DocumentTranslation.Pdf
{
    /// <summary>
    /// How a PDF is translated. Default is the same value as AlwaysAsk.
    /// </summary>
    public enum PdfTranslateStrategy
    {
        AlwaysAsk,
        Ocr,
        DocumentTranslate,
        Default = AlwaysAsk,
    }
}
