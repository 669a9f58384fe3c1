/*
 * Report JSON shapes: a status and a data wrapper holding a collection of per-person point
 * reports, each with totals, a percentage and a category breakdown.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class RootObjectReport
    {
        public RootObjectReport() { }
        public string status { get; set; }
        public DataReport data { get; set; }
    }

    public class DataReport
    {
        public DataReport() { }
        public List<Reports> collection { get; set; }
    }

    public class Reports
    {
        /// <summary>
        /// The points, goals and percentage fields are floats, so fractional values in the JSON
        /// keep their fraction.
        /// </summary>
        public float totalPoint { get; set; }
        public float goals { get; set; }
        public string name { get; set; }
        public List<Category> categories { get; set; }
        public float totalNegative { get; set; }
        public float totalPositive { get; set; }
        public string lastName { get; set; }
        public string firstName { get; set; }
        public string id { get; set; }
        public float percentage { get; set; }
        /// <summary>
        /// Json.NET skips GroupID, so it is only ever set in code and never comes from the reply.
        /// </summary>
        [JsonIgnore]
        public string GroupID { get; set; }
    }
}
