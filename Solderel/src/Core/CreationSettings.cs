/*
 * Holds creation and behavior settings. CreationSettings is an SQLite row keyed by an
 * auto-numbered Id, while the other classes are plain objects. IdClassCreationSettings groups
 * lists of Role, Option and WhenToNotify entries with its labels, and IdBehaviorSettings is a set
 * of flags. IdQuickLinkSettings normalizes a color as it is assigned.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class CreationSettings
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string strUIConstant { get; set; }
    }
    public class Role
    {
        public string labelName { get; set; }

        public string role { get; set; }
    }
    
    public class IdClassCreationSettings
    {
        public string commSearchOption { get; set; }

        public string explain { get; set; }

        public string nameLabel { get; set; }

        public string nameWatermark { get; set; }

        public string optionsHeaderLabel { get; set; }

        public List<Role> roles { get; set; }

        public string title { get; set; }
        public List<Option> options { get; set; }

        public List<WhenToNotify> whenToNotify { get; set; }
    }

    public class IdBehaviorSettings
    {
        public string behaviorTabName { get; set; }

        public bool showDisplayPointsOnGrid { get; set; }

        public bool showPointsToGetAFlower { get; set; }

        public bool showSortOrder { get; set; }

        public bool showPositiveSound { get; set; }

        public bool showZeroPointSound { get; set; }
    }

    public class Option
    {
        public string optionType { get; set; }

        public string labelName { get; set; }

        public string img { get; set; }

        public bool enabled { get; set; }

        /// <summary>
        /// The @ prefix lets the C# keyword serve as a property name; the name seen by reflection
        /// and serializers is plain default.
        /// </summary>
        public bool @default { get; set; }
    }

    public class WhenToNotify
    {
        public string value { get; set; }

        public string toolTip { get; set; }

        public bool enabled { get; set; }

        public bool @default { get; set; }

        public string name { get; set; }
    }

    public class IdQuickLinkSettings
    {
        public string displayName { get; set; }

        public string styleClass { get; set; }

        public string description { get; set; }

        /// <summary>
        /// The setter normalizes the value into textColor. Null or empty becomes #666666, a value
        /// with no # gets one prefixed (ff0000 becomes #ff0000), and a value containing # anywhere
        /// is kept as given. The getter returns null until a value is assigned.
        /// </summary>
        public string fontColor
        {
            get
            {
                return textColor;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    if (!value.Contains("#"))
                        this.textColor = "#" + value;
                    else
                        this.textColor = value;
                }
                else
                    this.textColor = "#666666";
            }
        }
        /// <summary>
        /// This is the private backing value for fontColor. Because it is private, Newtonsoft's
        /// default serialization skips it, so only fontColor appears in JSON.
        /// </summary>
        private string textColor {get;set;}

        public string imgId { get; set; }

        public string imgUrl { get; set; }

        public string type { get; set; }

        public string externalUrl { get; set; }

        public List<string> targetCollectionTypes { get; set; }
    }
}
