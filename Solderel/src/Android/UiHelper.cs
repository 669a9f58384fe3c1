namespace Solderel.Android.Helpers
{
    /// <summary>
    /// UI helpers imported with using static; the feed adapters that import it call none yet.
    /// </summary>
    public static class UiHelper
    {
    }
}
