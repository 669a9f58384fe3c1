using System.Collections.Generic;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The draft the AI assistant hands back when a conversation is complete (the "json" object of
    /// its answer); each content type fills its own fields, which the create screens are given.
    /// </summary>
    public class JsonData
    {
        public string PostTitle { get; set; }
        public string PostDescription { get; set; }
        public string AlertTitle { get; set; }
        public string AlertDescription { get; set; }
        public string AnnouncementTitle { get; set; }
        public string AnnouncementDescription { get; set; }
        public string AnnouncementStartDate { get; set; }
        public string AnnouncementStartTime { get; set; }
        public string AnnouncementEndDate { get; set; }
        public string AnnouncementEndTime { get; set; }
        public string EventStartDate { get; set; }
        public string EventStartTime { get; set; }
        public string EventEndDate { get; set; }
        public string EventEndTime { get; set; }
        public string CfoTitle { get; set; }
        public string CfoDate { get; set; }
        public string CfoStartTime { get; set; }
        public string CfoEndTime { get; set; }
        public int CfoDurationAmount { get; set; }
        public string CfoDurationUnit { get; set; }
        public List<RecipientRole> SolderelRecipients { get; set; }
    }
}
