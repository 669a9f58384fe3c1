/*
 * Holds one page's image and video strings from snapshot JSON.
 */
namespace Solderel.Android
{
    public class ZwibblerPageOutput
    {
        public string image { get; set; }
        public string video { get; set; }
    }
}
