namespace Solderel.Android
{
    /// <summary>
    /// A section header of the side menu (Library, a collection, Timelines, Archived); its rows
    /// are kept beside it, keyed by this header.
    /// </summary>
    public class TrayHedeaderItem
    {
        public string Title { get; set; }
        public bool IsHeaderExpand { get; set; }
    }
}
