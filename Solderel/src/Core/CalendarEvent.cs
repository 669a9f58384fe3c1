/*
 * Plain JSON shapes for calendar events: recipients built on VolunteerUsersBase, response lists
 * split into accept, tentative and decline, and theme colors with a cover and a mascot.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class CalendarEntryFeedRecipients : VolunteerUsersBase
    {
        public string Type { get; set; }
        /// <summary>
        /// Each new recipient starts with RSVPtype set to VolunteerRSVPType.Recipient.
        /// </summary>
        public CalendarEntryFeedRecipients()
        {
            this.RSVPtype = VolunteerRSVPType.Recipient;
        }
    }

    public class Responses
    {
        public List<Accept> accept { get; set; }
        public List<Tentative> tentative { get; set; }
        public List<Decline> decline { get; set; }
    }

    public class Theme
    {
        public string secondaryBgColor { get; set; }
        public bool canRemoveMascot { get; set; }
        public string primaryBgColor { get; set; }
        public string secondaryFontColor { get; set; }
        public bool useSecondaryColor { get; set; }
        public string primaryFontColor { get; set; }
        /// <summary>
        /// coverUrl is typed object, so Json.NET keeps whatever JSON value arrives, such as a
        /// string or null.
        /// </summary>
        public object coverUrl { get; set; }
        public string mascot { get; set; }
    }
}
