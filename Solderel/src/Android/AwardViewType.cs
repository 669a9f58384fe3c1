namespace Solderel.Android
{
    /// <summary>
    /// How a StudentAward row is drawn; no list draws StudentAward rows yet, so it names no kind.
    /// </summary>
    public enum AwardViewType
    {
    }
}
