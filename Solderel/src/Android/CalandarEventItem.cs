/*
 * One calendar list row: date text, its entry collection, and header and footer flags.
 */
namespace Solderel.Android
{
    public class CalandarEventItem
    {
        public bool header { get; set; }

        public string EventDate { get; set; }

        public Solderel.Core.CalendarEntryFeedCollection CollectionItem { get; set; }

        public bool footer { get; set; }
    }
}
