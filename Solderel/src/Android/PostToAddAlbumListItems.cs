/*
 * One list entry, either an album or, when _album is null, header text.
 */
namespace Solderel.Android
{
    public class PostToAddAlbumListItems
    {
        public Solderel.Core.Album _album { get; set; }
        public string _headerString { get; set; }
    }
}
