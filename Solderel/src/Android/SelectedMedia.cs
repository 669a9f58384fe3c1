namespace Solderel.Android
{
    /// <summary>
    /// Whether a gallery entry was picked as a photo or as a video.
    /// </summary>
    public enum SelectedMedia
    {
        Image,
        Video
    }
}
