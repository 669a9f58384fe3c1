/*
 * Holds a room name and a detail string as two settable properties.
 */
namespace Solderel.Android
{
    public class DayCareRoom
    {
        public string RoomName { get; set; }
        public string Detail { get; set; }
    }
}
