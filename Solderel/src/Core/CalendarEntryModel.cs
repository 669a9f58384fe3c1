/*
 * Groups recurring event instances under a day string; each instance is a list of ActualTask
 * objects, and the day can also be read as a parsed DateTime.
 */
using System;
using System.Collections.Generic;
using Solderel.Core;
using SQLite;

namespace Solderel.Core
{
	public class RecurrentEventsForDay
	{
        private DateTime? _dayAsDateTime;

        public string Day
        {
            get;
            set;
        }

        public List<RecurrentEventInstance> Collection
        {
            get;
            set;
        }

        /// <summary>
        /// Parsed from Day on first read and cached, so later changes to Day are ignored. If
        /// DateTime.Parse throws, nothing is cached and the next read tries again.
        /// </summary>
        [Ignore]
        public DateTime DayAsDateTime
        {
            get
            {
                if (_dayAsDateTime == null)
                {
                    _dayAsDateTime = DateTime.Parse(Day);
                }
                return _dayAsDateTime.Value;
            }
        }
    }

    public class RecurrentEventInstance
	{
        public List<ActualTask> Tasks
        {
            get;
            set;
        }
    }
}
