/*
 * SQLite row for one calendar day that stores its entry collections as JSON text in strCollection
 * and rebuilds them as objects whenever Collections is read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class CalendarEntryFeedNew
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Day { get; set; }

        public string strCollection { get; set; }

        public string CalendarId { get; set; }

        public bool IsDemo { get; set; }

        public bool IsMySignUp { get; set; }

        /// <summary>
        /// Ignore keeps this list out of the table. Each read parses strCollection anew and sets
        /// every item's Day to this row's Day. It returns null for an empty string, or when parsing
        /// throws, after passing the error to Comman.MintException.
        /// </summary>
        [Ignore]
        public List<CalendarEntryFeedCollection> Collections
        {
            get
            {
                if (!string.IsNullOrEmpty(strCollection))
                {
                    try
                    {
                        var datares = strCollection.Deserialize<List<CalendarEntryFeedCollection>>();
                        datares.ForEach(item => item.Day = Day);
                        return datares;
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException("MySignup", "Collections", ex);
                    }

                }

                return null;
            }
        }
    }
}
