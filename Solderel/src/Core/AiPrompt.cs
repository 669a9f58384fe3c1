namespace Solderel.Core
{
    /// <summary>
    /// A suggested prompt of the AI assistant: the text sent when it is tapped, and the title and
    /// description its card shows.
    /// </summary>
    public class AiPrompt
    {
        public string prompt { get; set; }
        public string title { get; set; }
        public string description { get; set; }
    }
}
