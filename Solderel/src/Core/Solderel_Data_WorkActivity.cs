/*
 * Models for work activities and their collections. ActivitiesResponse and
 * WorkActivityCollectionResponse wrap lists of WorkActivity and MyCollection, and GradeData lists
 * ActivityGrade items with Subject entries. Inside WorkActivity, MyCollection and ActivityGrade,
 * each nested value enters through a string property read with StringConverter. A matching
 * property marked [Ignore] and [JsonIgnore] turns that text into objects through Deserialize on
 * each read. Only the string forms go to SQLite or back out to JSON. Null or empty text yields
 * null, not an empty object or list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class ActivitiesResponse
	{
		[JsonProperty(PropertyName = "status")]
		public string status { get; set; }

		[JsonProperty(PropertyName = "data")]
		public List<WorkActivity> data { get; set; }
	}

	public class WorkActivity
	{
        [JsonProperty(PropertyName = "by")]
        [JsonConverter(typeof(StringConverter))]
        public string bysStr { get; set; }

        [Ignore]
        [JsonIgnore]
        public ByProfile by { 
            get
            {
                return string.IsNullOrEmpty(bysStr) ? null : bysStr.Deserialize<ByProfile>();
            }
        }

        [JsonProperty(PropertyName = "teacherNotes")]
        [JsonConverter(typeof(StringConverter))]
        public string teacherNotesStr { get; set; }

        [Ignore]
        [JsonIgnore]
        public TeacherNotes teacherNotes { 
            get
            {
                return string.IsNullOrEmpty(teacherNotesStr) ? null : teacherNotesStr.Deserialize<TeacherNotes>();
            }
        }

        [JsonProperty(PropertyName = "grade")]
        public string grade { get; set; }

        [JsonProperty(PropertyName = "likeCount")]
        public int likeCount { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "studentTemplate")]
        [JsonConverter(typeof(StringConverter))]
        public string studentTemplatesStr { get; set; }

        /// <summary>
        /// Null, not an empty list, when studentTemplatesStr is null or empty, so check before
        /// calling Count or iterating.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<string> studentTemplate { 
            get
            {
                return string.IsNullOrEmpty(studentTemplatesStr) ? null : studentTemplatesStr.Deserialize<List<string>>();
            }
        }

        [JsonProperty(PropertyName = "collectionIds")]
        [JsonConverter(typeof(StringConverter))]
        public string collectionIdsStr { get; set; }

        /// <summary>
        /// Changes made to the returned list never reach collectionIdsStr, because strings are
        /// immutable and nothing writes back. To change the ids, assign new text to
        /// collectionIdsStr.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<string> collectionIds { 
            get
            {
                return string.IsNullOrEmpty(collectionIdsStr) ? null : collectionIdsStr.Deserialize<List<string>>();
            }
        }

        [JsonProperty(PropertyName = "subject")]
        public string subject { get; set; }

        /// <summary>
        /// studentInstructions and parentInstructions keep separate raw strings and typed views,
        /// even though their types have identical keys.
        /// </summary>
        [JsonProperty(PropertyName = "studentInstructions")]
        [JsonConverter(typeof(StringConverter))]
        public string studentInstructionsStr { get; set; }
        [Ignore]
        [JsonIgnore]
        public StudentInstructions studentInstructions 
        {
            get
            {
                return string.IsNullOrEmpty(studentInstructionsStr) ? null : studentInstructionsStr.Deserialize<StudentInstructions>();
            }
        }

        [JsonProperty(PropertyName = "liked")]
        public bool liked { get; set; }

        [JsonProperty(PropertyName = "coverImage")]
        public string coverImage { get; set; }

        [JsonProperty(PropertyName = "parentInstructions")]
        [JsonConverter(typeof(StringConverter))]
        public string parentInstructionsStr { get; set; }
        [Ignore]
        [JsonIgnore]
        public ParentInstructions parentInstructions
        {
            get
            {
                return string.IsNullOrEmpty(parentInstructionsStr) ? null : parentInstructionsStr.Deserialize<ParentInstructions>();
            }
        }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
        
        /// <summary>
        /// Raw text for the zwibblerData view declared at the end of this class; the properties in
        /// between are plain values.
        /// </summary>
        [JsonProperty(PropertyName = "zwibblerData")]
        [JsonConverter(typeof(StringConverter))]
        public string zwibblerDataStr { get; set; }

        [JsonProperty(PropertyName = "isCommunityActivity")]
        public bool isCommunityActivity { get; set; }

        [JsonProperty(PropertyName = "isMyLibraryActivity")]
        public bool isMyLibraryActivity { get; set; }

        [JsonProperty(PropertyName = "isStudentTemplate")]
        public bool isStudentTemplate { get; set; }

        [JsonProperty(PropertyName = "deepLink")]
        public string deepLink { get; set; }
        /// <summary>
        /// Returns null for empty text; otherwise the drawing string and the drawingMedia list come
        /// from Deserialize.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public ZwibblerData zwibblerData
        {
            get
            {
                return string.IsNullOrEmpty(zwibblerDataStr) ? null : zwibblerDataStr.Deserialize<ZwibblerData>();
            }
        }
	}

	public class ByProfile
	{
        [JsonProperty(PropertyName = "gender")]
        public string gender { get; set; }

        [JsonProperty(PropertyName = "photo")]
        public string photo { get; set; }

        [JsonProperty(PropertyName = "primaryRole")]
        public string primaryRole { get; set; }

        [JsonProperty(PropertyName = "userRegistrationStatus")]
        public string userRegistrationStatus { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
	}

	/// <summary>
	/// TeacherNotes, StudentInstructions and ParentInstructions share the same six keys: a message
	/// with its sourceLang and translations, plus image, video and audio lists. They are separate
	/// types, so one cannot be assigned to a property typed as another.
	/// </summary>
	public class TeacherNotes
	{
        [JsonProperty(PropertyName = "imageId")]
        public List<PostMainImages> imageId { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        [JsonProperty(PropertyName = "videoId")]
        public List<PostVideo> videoId { get; set; }

        [JsonProperty(PropertyName = "sourceLang")]
        public string sourceLang { get; set; }

        [JsonProperty(PropertyName = "translations")]
        public List<PostTranslation> translations { get; set; }

        [JsonProperty(PropertyName = "audioId")]
        public List<PostAudio> audioId { get; set; }
	}

	public class StudentInstructions
	{
        [JsonProperty(PropertyName = "imageId")]
        public List<PostMainImages> imageId { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        [JsonProperty(PropertyName = "videoId")]
        public List<PostVideo> videoId { get; set; }

        [JsonProperty(PropertyName = "sourceLang")]
        public string sourceLang { get; set; }

        [JsonProperty(PropertyName = "translations")]
        public List<PostTranslation> translations { get; set; }

        [JsonProperty(PropertyName = "audioId")]
        public List<PostAudio> audioId { get; set; }
	}

	public class ParentInstructions
	{
        [JsonProperty(PropertyName = "imageId")]
        public List<PostMainImages> imageId { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        [JsonProperty(PropertyName = "videoId")]
        public List<PostVideo> videoId { get; set; }

        [JsonProperty(PropertyName = "sourceLang")]
        public string sourceLang { get; set; }

        [JsonProperty(PropertyName = "translations")]
        public List<PostTranslation> translations { get; set; }

        [JsonProperty(PropertyName = "audioId")]
        public List<PostAudio> audioId { get; set; }
	}
    
    /// <summary>
    /// drawing is kept as a single string, while each drawingMedia entry carries its own url,
    /// thumbnail, videoUrl and caption.
    /// </summary>
    public class ZwibblerData
    {
        [JsonProperty(PropertyName = "drawing")]
        public string drawing { get; set; }

        [JsonProperty(PropertyName = "drawingMedia")]
        public List<DrawingMedia> drawingMedia { get; set; }
    }

    /// <summary>
    /// All six fields are strings; no url or mediaType is parsed or checked here.
    /// </summary>
    public class DrawingMedia
    {
        [JsonProperty(PropertyName = "mediaType")]
        public string mediaType { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string url { get; set; }

        [JsonProperty(PropertyName = "caption")]
        public string caption { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "thumbnail")]
        public string thumbnail { get; set; }

        [JsonProperty(PropertyName = "videoUrl")]
        public string videoUrl { get; set; }
    }

    /// <summary>
    /// A user collection of activities holding both activityIds and a full activityCollection of
    /// WorkActivity. Each is deserialized separately from its own text, so the two can differ and
    /// neither updates the other.
    /// </summary>
    public class MyCollection
	{
        [JsonProperty(PropertyName = "color")]
        public string color { get; set; }

        [JsonProperty(PropertyName = "coverImage")]
        public string coverImage { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "canDelete")]
        public bool canDelete { get; set; }

        [JsonProperty(PropertyName = "canEdit")]
        public bool canEdit { get; set; }

        [JsonProperty(PropertyName = "activityIds")]
        [JsonConverter(typeof(StringConverter))]
        public string activityIdssStr { get; set; }

        [Ignore]
        [JsonIgnore]
        public List<string> activityIds 
        {
            get
            {
                return string.IsNullOrEmpty(activityIdssStr) ? null : activityIdssStr.Deserialize<List<string>>();
            }
        }

        [JsonProperty(PropertyName = "activityCollection")]
        [JsonConverter(typeof(StringConverter))]
        public string activityCollectionStr { get; set; }
        [Ignore]
        [JsonIgnore]
        public List<WorkActivity> activityCollection 
        {
            // Each returned WorkActivity exposes its nested values through the same getters, so
            // reading them runs Deserialize again for every item.
            get
            {
                return string.IsNullOrEmpty(activityCollectionStr) ? null : activityCollectionStr.Deserialize<List<WorkActivity>>();
            }

        }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
	}

	/// <summary>
	/// A status plus data, the list of MyCollection entries.
	/// </summary>
	public class WorkActivityCollectionResponse
	{
        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }
        
        [JsonProperty(PropertyName = "data")]
        public List<MyCollection> data { get; set; }
	}

	/// <summary>
	/// Unlike the other responses in this file, grades come under activityGrades, not data.
	/// </summary>
	public class GradeData
	{
        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }

        [JsonProperty(PropertyName = "activityGrades")]
        public List<ActivityGrade> activityGrades { get; set; }
	}

	public class ActivityGrade
	{
        /// <summary>
        /// The key has a leading underscore, _id, and the attribute must keep it.
        /// </summary>
        [JsonProperty(PropertyName = "_id")]
        public string _id { get; set; }

        [JsonProperty(PropertyName = "subject")]
        [JsonConverter(typeof(StringConverter))]
        public string strSubject { get; set; }

        [Ignore]
        [JsonIgnore]
        public List<Subject> Subject 
        { 
            get
            {
                // Null when strSubject is null or empty. Otherwise one Subject per entry, each
                // with its own _id, grade and name.
                return string.IsNullOrEmpty(strSubject) ? null : strSubject.Deserialize<List<Subject>>();
            }
        }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
	}

	public class Subject
	{
        [JsonProperty(PropertyName = "_id")]
        public string _id { get; set; }

        /// <summary>
        /// grade is a string, so the value is kept exactly as sent, whatever its form.
        /// </summary>
        [JsonProperty(PropertyName = "grade")]
        public string grade { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
	}
}
