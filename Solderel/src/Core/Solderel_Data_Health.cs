/*
 * Models for health check data. HealthReport is a plain selectable option. ClassHealthResonse
 * wraps StudentHealthData, whose filled and notFilled parts each list ClassStudent entries.
 * HealthRecordResponse returns HealthRecord items by month; each expands into MonthlyRecord dates
 * and DailyRecord entries with symptom categories. Several nested values are read through
 * StringConverter into string properties. They become objects only when the matching typed
 * property is read, through the Deserialize extension, and nothing is cached, so every read
 * deserializes again.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class HealthReport
	{
        /// <summary>
        /// HealthIcon, HealthSumptoms and optionType have no attribute, so Newtonsoft binds them by
        /// property name.
        /// </summary>
        public string HealthIcon { get; set; }

        public string HealthSumptoms { get; set; }

        [JsonProperty(PropertyName = "isSelected")]
        public bool isSelected { get; set; }

        public string optionType { get; set; }

        /// <summary>
        /// Never read from or written to JSON, so the code that builds these reports must set it
        /// itself.
        /// </summary>
        [JsonIgnore]
        public string GroupID { get; set; }
	}

	public class ClassHealthResonse
	{
        [JsonProperty(PropertyName = "data")]
        public StudentHealthData data { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }
	}

	public class StudentHealthData
	{
        /// <summary>
        /// The notFilled JSON value is kept here as text. Because notFilled below carries [Ignore]
        /// and [JsonIgnore], only this string is stored by SQLite or written back out.
        /// </summary>
        [JsonProperty(PropertyName = "notFilled")]
        [JsonConverter(typeof(StringConverter))]
        public string notFilledStr {get;set;}
        [Ignore]
        [JsonIgnore]
        public NotFilled notFilled 
        { 
            get
            { 
                // Null or empty text gives null rather than an empty object, so callers must check
                // the result before reading its collection.
                return string.IsNullOrEmpty(notFilledStr) ? null : notFilledStr.Deserialize<NotFilled>();
            } 
        }

        [JsonProperty(PropertyName = "filled")]
        [JsonConverter(typeof(StringConverter))]
        public string FilledStr {get;set;}
        [Ignore]
        [JsonIgnore]
        public Filled filled 
        {
            get
            {
                return string.IsNullOrEmpty(FilledStr) ? null : FilledStr.Deserialize<Filled>();
            }
        }
        
        /// <summary>
        /// NotFilled and Filled have the same keys but are separate nested types, so their
        /// collections cannot be swapped without copying.
        /// </summary>
        public class NotFilled
        {
            [JsonProperty(PropertyName = "displayName")]
            public string displayName { get; set; }

            [JsonProperty(PropertyName = "collection")]
            public List<ClassStudent> collection { get; set; }
        }

        public class Filled
        {
            [JsonProperty(PropertyName = "displayName")]
            public string displayName { get; set; }

            [JsonProperty(PropertyName = "collection")]
            public List<ClassStudent> collection { get; set; }
        }
    }

	public class HealthRecordResponse
	{
		[JsonProperty(PropertyName = "data")]
		public List<HealthRecord> data { get; set; }

		[JsonProperty(PropertyName = "status")]
		public string status { get; set; }
	}

	public class HealthRecord
	{
        [JsonProperty(PropertyName = "monthlyRecords")]
        [JsonConverter(typeof(StringConverter))]
        public string strMonthlyRecords { get; set; }
        /// <summary>
        /// Unlike most typed views in this file, a null or empty string yields an empty list, so
        /// callers can iterate without a null check. The list is rebuilt on every read.
        /// </summary>
        public List<MonthlyRecord> MonthlyRecords
        {
            get
            {
                return string.IsNullOrEmpty(strMonthlyRecords) ? new List<MonthlyRecord>() : strMonthlyRecords.Deserialize<List<MonthlyRecord>>();
            }
        }
        
        [JsonProperty(PropertyName = "month")]
        public string month { get; set; }
	}

	public class MonthlyRecord
	{
        [JsonProperty(PropertyName = "date")]
        public string date { get; set; }

        [JsonProperty(PropertyName = "dailyRecords")]
        public List<DailyRecord> dailyRecords { get; set; }
	}

	public class DailyRecord
	{
        [JsonProperty(PropertyName = "userId")]
        public string userId { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public string groupId { get; set; }

        [JsonProperty(PropertyName = "time")]
        public string time { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "createdBy")]
        public CreatedBy createdBy { get; set; }

        [JsonProperty(PropertyName = "commands")]
        public Commands commands { get; set; }

        [JsonProperty(PropertyName = "symptoms")]
        [JsonConverter(typeof(StringConverter))]
        public string symptomsCategoryStr {get;set;}
        [Ignore]
        [JsonIgnore]
        public List<SymptomsCategory> symptomsCategory 
        { 
            get 
            {
                // This check uses IsNullOrWhiteSpace, so text made only of spaces also gives an
                // empty list instead of reaching Deserialize.
                return string.IsNullOrWhiteSpace(symptomsCategoryStr) ? new List<SymptomsCategory>() : symptomsCategoryStr.Deserialize<List<SymptomsCategory>>();
            }
        }    
	}

	public class SymptomsCategory
	{
        [JsonProperty(PropertyName = "category")]
        public string category { get; set; }

        [JsonProperty(PropertyName = "symptoms")]
        public List<Symptom> symptoms { get; set; }
	}

	public class Commands
	{
        [JsonProperty(PropertyName = "canDelete")]
        public bool canDelete { get; set; }
	}

	public class CreatedBy
	{
        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }
	}

	public class Symptom
	{
        [JsonProperty(PropertyName = "category")]
        public string category { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string title { get; set; }

        [JsonProperty(PropertyName = "isPresent")]
        public bool isPresent { get; set; }
	}
}
