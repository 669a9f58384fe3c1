/*
 * Plain data holder for a search result's id, title and message.
 */
namespace Solderel.Android
{
    public class PostSearchContentModel
    {
        public string Message { get; set; }
        public string Title { get; set; }
        public string Id { get; set; }
    }
}
