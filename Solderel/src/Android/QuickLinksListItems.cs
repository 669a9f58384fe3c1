namespace Solderel.Android
{
    /// <summary>
    /// A quick link of the main screen; a link of type "ai" opens the AI assistant with its name,
    /// description and image.
    /// </summary>
    public class QuickLinksListItems
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string description { get; set; }
        public string ImgURL { get; set; }
    }
}
