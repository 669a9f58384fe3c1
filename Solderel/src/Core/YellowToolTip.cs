/*
 * Text, colors, page title, type and learn-more link for a tooltip, all kept as plain strings.
 */
namespace Solderel.Core
{
    public class YellowToolTip
    {
        public string type { get; set; }
        public string pageTitle { get; set; }
        public string tooltipBgColor { get; set; }
        public string tooltip { get; set; }
        public string tooltipFontColor { get; set; }
        public string learnMoreLink { get; set; }
    }
}
