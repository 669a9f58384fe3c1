namespace Solderel.Android
{
    /// <summary>
    /// A post's like state after a like or unlike; Position is the post's index in the feed.
    /// </summary>
    public class PostUpdatedEventArgs
    {
        public int Position { get; set; }
        public string PostId { get; set; }
        public bool IsLike { get; set; }
        public int Count { get; set; }
    }
}
