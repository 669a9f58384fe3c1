namespace Solderel.Android
{
    /// <summary>
    /// A list's row taps handed back to the screen that owns the list: the row's position, the
    /// position inside it, and whether the tap was on the row itself.
    /// </summary>
    public interface IGetItemClickInterface
    {
        void onItemClick(int itemPostion, int InnerPosition, bool isViewItemClick);
    }
}
