/*
 * Wraps a single settable SelectedMedia value in a class with no other members.
 */
namespace Solderel.Android
{
    public class MediaType
    {
        public SelectedMedia mediaSelected { get; set; }
    }
}
