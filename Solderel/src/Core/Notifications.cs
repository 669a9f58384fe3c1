/*
 * Version and URL pair that ServiceResources parses for notifications.
 */
namespace Solderel.Core
{
    public class Notifications
    {
        public string version { get; set; }
        public string url { get; set; }
    }
}
