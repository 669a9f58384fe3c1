namespace Solderel.Android
{
    /// <summary>
    /// A post list that other screens keep up to date: reload it, take a post out of it, show a
    /// post's translation.
    /// </summary>
    public interface IUpdateAdapter<T>
    {
        void UpdateData();
        void RemoveItem(T t);
        void Instance_UpdateTranslatePost(Solderel.Core.PostTranslated postTanslate, string ID);
    }
}
