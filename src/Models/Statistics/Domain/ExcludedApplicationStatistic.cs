namespace DeepL.Models.Statistics.Domain
{
    /// <summary>
    /// Published when an application is added to or removed from the exclusions.
    /// </summary>
    public sealed record ExcludedApplicationStatistic(string ApplicationName, ExcludedApplicationStatisticKind Kind);

    public enum ExcludedApplicationStatisticKind
    {
        Added,
        Removed,
    }
}
