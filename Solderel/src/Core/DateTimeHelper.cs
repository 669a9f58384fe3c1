namespace Solderel.Core.Helpers
{
    /// <summary>
    /// Date and time helpers imported with using static; the feed adapters that import it call
    /// none yet.
    /// </summary>
    public static class DateTimeHelper
    {
    }
}
