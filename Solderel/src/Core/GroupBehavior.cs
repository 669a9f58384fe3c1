/*
 * Models for behavior-tracking JSON: theme picker entries, a behavior feed, and the nested child,
 * class, award, milestone and summary records it contains. BehaviorFeed keeps its data payload as
 * raw text and turns it into children and classes only when Data is read, using the Deserialize
 * extension. Several feed item types derive from Java.Lang.Object, so they can be handed to
 * Android APIs that expect Java objects. JsonProperty attributes bind each property to its JSON
 * key, which lets C# names differ from the keys the server sends.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Java.Lang;
using Newtonsoft.Json;
using Org.Json;
using SQLite;


namespace Solderel.Core
{
    public class GroupBehaviorThemesData
    {
        public string status { get; set; }
        public List<GroupBehaviorThemes> data { get; set; }
    }

    public class GroupBehaviorThemes
    {
        public string Name { get; set; }
        public string ThemePickerImageUrl { get; set; }
        public string ThemeFolder { get; set; }
    }

    public class BehaviorFeed
    {
        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }
        /// <summary>
        /// StringConverter holds the data payload as a string instead of mapping it to objects, and
        /// it is only parsed when Data is read.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        [JsonConverter(typeof(StringConverter))]
        public string DataStr { get; set; }
        /// <summary>
        /// Ignore and JsonIgnore keep this value out of both the table and JSON. Each read parses
        /// DataStr again and returns a new object. A null, empty or whitespace-only string gives an
        /// empty BehaviorFeedData whose two lists are null, not null itself.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public BehaviorFeedData Data
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(DataStr))
                {
                    return DataStr.Deserialize<BehaviorFeedData>();
                }

                return new BehaviorFeedData();
            }
        }
    }

    public class BehaviorFeedData
    {
        /// <summary>
        /// myChildren and myClasses in the JSON fill these two lists. Either list stays null when
        /// its key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "myChildren")]
        public List<BehaviorFeedChildren> Children { get; set; }
        [JsonProperty(PropertyName = "myClasses")]
        public List<BehaviorFeedClasses> Classes { get; set; }
    }

    public class BehaviorFeedClasses : Java.Lang.Object
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        /// <summary>
        /// The attribute text must match the server key exactly for binding to work. The nullable
        /// int stays null when the key is absent or its value is null.
        /// </summary>
        [JsonProperty(PropertyName = "postivePercentage")]
        public int? PostivePercentage { get; set; }
        [JsonProperty(PropertyName = "averageMilestones")]
        public double AverageMilestones { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// Mascot has no JsonProperty, so it binds to a key named mascot; Json.NET matches names
        /// without regard to case.
        /// </summary>
        public string Mascot { get; set; }

    }

    public class BehaviorFeedChildren : Java.Lang.Object
    {

        [JsonProperty(PropertyName = "pointsText")]
        public string PointsText { get; set; }
        [JsonProperty(PropertyName = "mileStones")]
        public int MileStones { get; set; }
        [JsonProperty(PropertyName = "awardsInfo")]
        public AwardsInfo AwardsInfo { get; set; }
        [JsonProperty(PropertyName = "childInfo")]
        public BehaviorChildInfo ChildInfo { get; set; }
        [JsonProperty(PropertyName = "awards")]
        public List<Award> Awards { get; set; }
        [JsonProperty(PropertyName = "child")]
        public Child Child { get; set; }
        /// <summary>
        /// The JSON key group maps to ChildClass, which holds only a class name and a class id.
        /// </summary>
        [JsonProperty(PropertyName = "group")]
        public BehaviorFeedClass ChildClass { get; set; }
        [JsonProperty(PropertyName = "activityPoints")]
        public int activityPoints { get; set; }
    }



    public class BehaviorFeedClass
    {
        [JsonProperty(PropertyName = "className")]
        public string ClassName { get; set; }
        [JsonProperty(PropertyName = "classId")]
        public string ClassId { get; set; }
    }

    /// <summary>
    /// Holds a header text and a time-range text, and derives from Java.Lang.Object like the feed
    /// items.
    /// </summary>
    public class MainFeedHeader : Java.Lang.Object
    {
        public string Header { get; set; }
        public string strTimeRange { get; set; }
    }


    public class BehaviorChildInfo
    {
        public string PhotoUrl { get; set; }
        public string Id { get; set; }
        public string PhotoId { get; set; }
        public string Atd { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// fName and lName in the JSON fill FirstName and LastName.
        /// </summary>
        [JsonProperty(PropertyName = "fName")]
        public string FirstName { get; set; }
        [JsonProperty(PropertyName = "lName")]
        public string LastName { get; set; }

        /// <summary>
        /// The parents key fills this list, and each entry carries a photo URL, a display name and
        /// an id.
        /// </summary>
        [JsonProperty(PropertyName = "parents")]
        public List<Parent> ListParents { get; set; }

        [JsonProperty(PropertyName = "behavior")]
        public Behavior Behavior { get; set; }
    }

    public class Parent
    {
        public string PhotoUrl { get; set; }
        public string DisplayName { get; set; }
        public string Id { get; set; }
    }

    public class Behavior
    {
        public string DisplayImage { get; set; }
        public int FinishedGoalCount { get; set; }
        public double DisplayGoalPoints { get; set; }
        /// <summary>
        /// The JSON key onAchievedGoalStage fills this flag; it stays false when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "onAchievedGoalStage")]
        public bool OnAchievedGoalStage { get; set; }
    }

    public class AwardsInfo
    {
        public bool ShowAll { get; set; }
        public string NextUrl { get; set; }
        public string TabDisplayTitle { get; set; }
        /// <summary>
        /// The collection key fills AwardCollection. milestoneInfo uses the MilestoneInfo type, not
        /// BehaviorMilestoneInfo.
        /// </summary>
        [JsonProperty(PropertyName = "collection")]
        public List<Awards> AwardCollection { get; set; }
        [JsonProperty(PropertyName = "summary")]
        public BehaviorSummary Summary { get; set; }
        [JsonProperty(PropertyName = "milestoneInfo")]
        public MilestoneInfo MilestoneInfo { get; set; }
    }

    /// <summary>
    /// Pairs the milestones list, bound to ListMilestone, with totalMileStones, which binds by its
    /// own name.
    /// </summary>
    public class BehaviorMilestoneInfo
    {
        [JsonProperty(PropertyName = "milestones")]
        public List<Milestone> ListMilestone { get; set; }
        public int totalMileStones { get; set; }

    }

    public class BehaviorSummary
    {
        public int totalNetPoints { get; set; }
        public int goals { get; set; }
        public int totalNegative { get; set; }
        public int totalPositive { get; set; }
        /// <summary>
        /// The JSON categories list lands in a property named ListMilestone, and its items are
        /// Category objects.
        /// </summary>
        [JsonProperty(PropertyName = "categories")]
        public List<Category> ListMilestone { get; set; }
    }
}
