namespace DeepL.Models.Statistics.Domain
{
    /// <summary>
    /// Published when a view is opened.
    /// </summary>
    public sealed record ViewOpenedStatistic(ViewOpenedKind View);

    public enum ViewOpenedKind
    {
        Settings,
    }
}
