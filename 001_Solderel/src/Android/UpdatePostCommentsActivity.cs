namespace Solderel.Android
{
    /// <summary>
    /// A post with its comments. The album picker it opens reports back through the statics:
    /// _fromPostAddToAlbum while the picker is open, FromWhichAlbum the album that took the photos.
    /// </summary>
    public class UpdatePostCommentsActivity : BaseSolderelActivity
    {
        public static bool _fromPostAddToAlbum;
        public static string FromWhichAlbum;
    }
}
