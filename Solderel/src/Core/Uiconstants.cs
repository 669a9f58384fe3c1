/*
 * Version and URL pair that ServiceResources parses for UI constants.
 */
namespace Solderel.Core
{
    public class Uiconstants
    {
        public string version { get; set; }
        public string url { get; set; }
    }
}
