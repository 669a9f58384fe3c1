namespace Solderel.Android
{
    /// <summary>
    /// The adapter of the common share-with-groups list; ShowAlbumDialog imports its members.
    /// </summary>
    public class CommonShareWithGroupsAdapter
    {
    }
}
