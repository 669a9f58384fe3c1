/*
 * Holds drawer styling strings: two background values and one color.
 */
namespace Solderel.Core
{
    public class DrawerView
    {
        public string background { get; set; }
        public string background_v02 { get; set; }
        public string color { get; set; }
    }
}
