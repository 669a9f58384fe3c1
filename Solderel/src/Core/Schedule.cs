/*
 * Small date shapes for schedules. DisplayTime keeps its date as text, while the other types hold
 * DateTime values that Json.NET parses from the reply.
 */
using System;

namespace Solderel.Core
{
    public class DisplayTime
    {
        public string date { get; set; }
    }

    public class ScheduleUi
    {
        public DateTime end { get; set; }
        public DateTime start { get; set; }
    }
       

    public class End2
    {
        public DateTime date { get; set; }
    }

    public class Start2
    {
        public DateTime date { get; set; }
    }
    
    /// <summary>
    /// Nests start and end inside objects that each have a date field, unlike the flat pairs in
    /// ScheduleUi and ScheduleUi2.
    /// </summary>
    public class Schedule2
    {
        public End2 end { get; set; }
        public Start2 start { get; set; }
    }

    public class ScheduleUi2
    {
        public DateTime end { get; set; }
        public DateTime start { get; set; }
    }
}
