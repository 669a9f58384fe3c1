/*
 * Describes a preferred timezone row and time periods, keeping list values as serialized strings
 * so SQLite stores plain text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;


namespace Solderel.Core
{
   public class Period
   {
      public string start { get; set; }
      public string end { get; set; }

      /// <summary>
      /// Each get deserializes days into a new list, which is empty when days is null or empty.
      /// Edits to the returned list are lost unless it is assigned back, which reserializes it.
      /// </summary>
      [Ignore]
      [JsonIgnore]
      public List<string> Days
      {
         get
         {
            if (string.IsNullOrEmpty(days))
               return new List<string>();
            return SerializationExtension.Deserialize<List<string>>(days);
         }
         set
         {
            days = SerializationExtension.Serialize<List<string>>(value);
         }
      }

      [JsonConverter(typeof(StringConverter))]
      public string days { get; set; }
   }

   public class PreferredTimezone	
	{
      [PrimaryKey]
      [AutoIncrement]
      public int Id { get; set; }
		public string Code { get; set; }

		[JsonProperty(PropertyName = "tz")]
      [JsonConverter(typeof(StringConverter))]
      public string TzStr { get; set; }

      /// <summary>
      /// Read-only view of TzStr, parsed again on every get; _tz only keeps the latest result.
      /// </summary>
      [Ignore]
      [JsonIgnore]
      public List<string> Tz 
      {
	      get
	      {
		      if (string.IsNullOrEmpty(TzStr))
		      {
			      _tz = new List<string>();
		      }
		      else
		      {
			      _tz = SerializationExtension.Deserialize<List<string>>(TzStr);
		      }
		      return _tz;
	      }
      }
      private List<string> _tz;

      public string Name { get; set; }
   }
}
