namespace Solderel.Android
{
    /// <summary>
    /// A screen whose lists can be reordered by dragging their rows.
    /// </summary>
    public interface IOnStartDragListener
    {
    }
}
