namespace Solderel.Android
{
    /// <summary>
    /// The adapter of a group's album list; PostAddToAlbumAdapter imports its members.
    /// </summary>
    public class GroupAlbumListAdapter
    {
    }
}
