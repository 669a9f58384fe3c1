/*
 * Plain pair of an event text and its integer priority.
 */
namespace Solderel.Core
{
    public class MixpanelEventLog
    {
        public MixpanelEventLog()
        {
			
        }
		public string text { get; set; }
		public int priority { get; set; }
    }


}
