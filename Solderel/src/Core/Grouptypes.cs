/*
 * Version and URL pair that ServiceResources parses for group types.
 */
namespace Solderel.Core
{
    public class Grouptypes
    {
        public string version { get; set; }
        public string url { get; set; }
    }
}
