/*
 * Defines data shapes for class goals, health-check questions and weekly, monthly and yearly point
 * summaries, plus the category entries those summaries list. Each summary class stores its
 * categories in two ways: as a JSON string in categoriesstr and as a plain list in categories. A
 * third, computed Categories property rebuilds a list from the string on every read. That computed
 * property is excluded from both SQLite mapping and JSON, so only the string, the plain list and
 * the numeric fields are stored or serialized.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Solderel.Core
{
    public class ClassGoal
    {
        public string groupId { get; set; }
        public string classGoalTitle { get; set; }
        public string ClassGoalId { get; set; }
        public int classGoalPoints { get; set; }
        public int classGoalTargetPoints { get; set; }
        public double classGoalReachedPoints { get; set; }
        public string classGoalReachedImageUrl { get; set; }
    }

    public class HealthCheckQuestion
    {

        [JsonPropertyAttribute("id")]
        public string QuestionID { get; set; }
        [JsonPropertyAttribute("imageId")]
        public string HealthIconID { get; set; }
        [JsonPropertyAttribute("img")]
        public string HealthIcon { get; set; }
        [JsonPropertyAttribute("question")]
        public string FullQuestion { get; set; }
        [JsonPropertyAttribute("label")]
        public string QuestionsShortCode { get; set; }
        [JsonPropertyAttribute("category")]
        public string Category { get; set; }
        [JsonPropertyAttribute("categoryLabel")]
        public string CategoryLabel { get; set; }
        /// <summary>
        /// Excluded from JSON, so it stays null after deserialization until code sets it; the
        /// nullable type lets it tell "not chosen yet" apart from false.
        /// </summary>
        [JsonIgnoreAttribute]
        public bool? isSelected { get; set; }

    }

    public class SummaryForMonth
    {
        public int totalNegative { get; set;}
        public long positivePercentage  { get; set;}
        public int totalNetPoints { get; set;}
        public int totalPositive { get; set;}
        public string categoriesstr { get; set;}
        /// <summary>
        /// This lowercase list is a different member from Categories below, because C# names are
        /// case-sensitive; the Categories getter never reads it.
        /// </summary>
        public List<Categories> categories { get; set;}

        /// <summary>
        /// Deserializes categoriesstr anew on each access, so two reads give two separate lists and
        /// edits to a returned list are lost; a null or empty string gives null, not an empty list.
        /// </summary>
        [SQLite.Ignore]
        [JsonIgnoreAttribute]
        public List<Solderel.Core.Categories> Categories
        {
            get
            {
                if (!string.IsNullOrEmpty(categoriesstr))
                {
                    return SerializationExtension.Deserialize<List<Solderel.Core.Categories>>(categoriesstr);
                }
                else
                    return null;
            }
        }
    }

    public class SummaryForYear
    {
        public int totalNegative { get; set;}
        public long positivePercentage  { get; set;}
        public int totalNetPoints { get; set;}
        public int totalPositive { get; set;}
        public string categoriesstr { get; set;}
        public List<Categories> categories { get; set;}

        /// <summary>
        /// Same rule as the monthly summary: rebuilt from categoriesstr on each read, null when the
        /// string is null or empty, and neither stored in SQLite nor serialized.
        /// </summary>
        [SQLite.Ignore]
        [JsonIgnoreAttribute]
        public List<Solderel.Core.Categories> Categories
        {
            get
            {
                if (!string.IsNullOrEmpty(categoriesstr))
                {
                    return SerializationExtension.Deserialize<List<Solderel.Core.Categories>>(categoriesstr);
                }
                else
                    return null;
            }
        }
    }
     public class SummaryForWeek
    {
        public int totalNegative { get; set;}
        public long positivePercentage  { get; set;}
        public int totalNetPoints { get; set;}
        public int totalPositive { get; set;}
        public string categoriesstr { get; set;}
        public List<Categories> categories { get; set;}

        /// <summary>
        /// Same rule again for the weekly summary; only categoriesstr and the plain fields reach
        /// SQLite or JSON.
        /// </summary>
        [SQLite.Ignore]
        [JsonIgnoreAttribute]
        public List<Solderel.Core.Categories> Categories
        {
            get
            {
                if (!string.IsNullOrEmpty(categoriesstr))
                {
                    return SerializationExtension.Deserialize<List<Solderel.Core.Categories>>(categoriesstr);
                }
                else
                    return null;
            }
        }
    }
    public class Categories
    {
        public string color { get; set; }
        public string detailsUrl { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Points here are a float, while the summary totals above are ints, so category values can
        /// hold fractions that the totals cannot.
        /// </summary>
        public float points { get; set; }
    }
}
