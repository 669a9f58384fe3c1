using System;
using System.Collections.Generic;
using SQLite;
using Solderel.Core.ColorPicker;

using Newtonsoft.Json;



namespace Solderel.Core
{
    /// <summary>
    /// Class student.
    /// </summary>
	public class ClassStudent
	{  
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey,AutoIncrement]
		public int Id{ get; set; }
        /// <summary>
        /// Gets or sets the class student identifier.
        /// </summary>
        /// <value>The class student identifier.</value>
        [JsonProperty(PropertyName="id")]
		public string ClassStudentId{get;set;}
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [JsonProperty(PropertyName="displayName")]
		public string DisplayName{get;set;}
        /// <summary>
        /// Gets or sets the fname.
        /// </summary>
        /// <value>The fname.</value>
        [JsonProperty(PropertyName="fName")]
		public string Fname{get;set;}
        /// <summary>
        /// Gets or sets the l name.
        /// </summary>
        /// <value>The l name.</value>
        [JsonProperty(PropertyName="lName")]
		public string LName{get;set;}
        /// <summary>
        /// Gets or sets the student attendance.
        /// </summary>
        /// <value>The student attendance.</value>
        [JsonProperty(PropertyName="atd")]
		public string StudentAttendance{get;set;}
        /// <summary>
        /// Gets or sets the student access code.
        /// </summary>
        /// <value>The student access code.</value>
        [JsonProperty(PropertyName="accessCode")]
		public string StudentAccessCode{get;set;}
        /// <summary>
        /// Gets or sets the photo identifier.
        /// </summary>
        /// <value>The photo identifier.</value>
        [JsonProperty(PropertyName="photoId")]
		public string PhotoId{get;set;}
        /// <summary>
        /// Gets or sets the health status image URL.
        /// </summary>
        /// <value>The health status image URL.</value>
        [JsonProperty(PropertyName="healthStatusImgUrl")]
        public string HealthStatusImgUrl { get; set; }
        /// <summary>
        /// Gets or sets the photo URL.
        /// </summary>
        /// <value>The photo URL.</value>
        [JsonProperty(PropertyName="photoUrl")]
		public string PhotoUrl{get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="isNew")]
		public bool IsNew{get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Solderel.Core.ClassStudent"/> joined.
        /// </summary>
        /// <value><c>true</c> if joined; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="joined")]
		public bool Joined{get;set;}
        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        [JsonProperty(PropertyName="username")]
		public string Username{get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether this instance is suspended.
        /// </summary>
        /// <value><c>true</c> if this instance is suspended; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="isSuspended")]
		public bool IsSuspended{get;set;}

        /// <summary>
        /// Gets or sets the suspension status.
        /// </summary>
        /// <value>The suspension status.</value>
        [JsonProperty(PropertyName="suspensionStatus")]
		public string SuspensionStatus{get;set;}
        /// <summary>
        /// Gets or sets the sis identifier.
        /// </summary>
        /// <value>The sis identifier.</value>
        [JsonProperty(PropertyName="sisId")]
		public string SisId{get;set;}
        /// <summary>
        /// Gets or sets the email verification status.
        /// </summary>
        /// <value>The email verification status.</value>
        [JsonProperty(PropertyName="emailVerificationStatus")]
		public string EmailVerificationStatus{get;set;}
        /// <summary>
        /// Gets or sets the total point balance.
        /// </summary>
        /// <value>The total point balance.</value>
        [JsonProperty(PropertyName="totalPointBalance")]
		public Double TotalPointBalance{get;set;}
        /// <summary>
        /// Gets or sets the registration status.
        /// </summary>
        /// <value>The registration status.</value>
        [JsonProperty(PropertyName="registrationStatus")]
        public string RegistrationStatus{get;set;}

        /// <summary>
        /// Gets or sets a value indicating whether this instance is header.
        /// </summary>
        /// <value><c>true</c> if this instance is header; otherwise, <c>false</c>.</value>
        public bool isheader{ get; set; }
        /// <summary>
        /// Gets or sets the heading.
        /// </summary>
        /// <value>The heading.</value>
        public string Heading{ get; set; }
        /// <summary>
        /// Gets or sets the class student parents string.
        /// </summary>
        /// <value>The class student parents string.</value>
		[JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName="parents")]
		public  string ClassStudentParentsStr{ get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance pending merge.
        /// </summary>
        /// <value><c>true</c> if this instance pending merge; otherwise, <c>false</c>.</value>
        public bool pendingMerge{ get; set; }
        /// <summary>
        /// Gets or sets the group identifier.
        /// </summary>
        /// <value>The group identifier.</value>
		[JsonIgnore]
		public string GroupId{ get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        [Ignore]
		public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the lngheader.
        /// </summary>
        /// <value>The lngheader.</value>
        [Ignore]
        public long lngheader { get; set; }

        /// <summary>
        /// Gets the class student parents.
        /// </summary>
        /// <value>The class student parents.</value>
        [JsonIgnore]
        [Ignore]
		public List<ClassStudentParents> classStudentParents{ 
			// Parses the stored parents text on every read and gives back a new list each time.
			// Adding to or removing from the returned list never changes ClassStudentParentsStr.
			// To change the parents, reassign the string.
			get{ 
                // A null, empty or whitespace-only string counts as "no parents" rather than a
                // parse error, so callers get an empty list.
                if (!string.IsNullOrWhiteSpace(ClassStudentParentsStr))
                {
					return ClassStudentParentsStr.Deserialize<List<ClassStudentParents>>();

				} else {
					return new List<ClassStudentParents> ();
				}
			} 
		}

        /// <summary>
        /// Gets or sets the flags string.
        /// </summary>
        /// <value>The flags string.</value>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName = "flags")]
        public string FlagsStr { get; set; }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>The flags.</value>
        [Ignore]
        [JsonIgnore]
        public List<StudentFlagAwards> flags
        {
            // Parsed again from FlagsStr on each access. Edits to the returned list are not
            // stored, and repeated reads inside a loop repeat the parse.
            get
            {
                // Null, empty or whitespace-only FlagsStr gives an empty list instead of an
                // attempt to parse.
                if (!string.IsNullOrWhiteSpace(FlagsStr))
                {
                    return FlagsStr.Deserialize<List<StudentFlagAwards>>();
                }
                else
                {
                    return new List<StudentFlagAwards>();
                }
            }
        }

        /// <summary>
        /// Gets or sets the class student behavior string.
        /// </summary>
        /// <value>The class student behavior string.</value>
		[JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName="behavior")]
		public string classStudentBehaviorStr{ get; set; }

        /// <summary>
        /// Gets the class student behavior.
        /// </summary>
        /// <value>The class student behavior.</value>
        [Ignore]
        [JsonIgnore]
		public ClassStudentBehavior classStudentBehavior{ 
			// Parsed from classStudentBehaviorStr on every read. Setting a property on the
			// returned object does not write back to the string or to the database row.
			get{
                // With no stored behaviour text, a new ClassStudentBehavior is returned, so all
                // scores read as 0 and IsAchievedGoalStage reads as false.
                if (!string.IsNullOrWhiteSpace(classStudentBehaviorStr)) {
					return classStudentBehaviorStr.Deserialize<ClassStudentBehavior>();
				} else {
					return new ClassStudentBehavior ();
				}
			}
		}

        /// <summary>
        /// Gets or sets the team signature.
        /// </summary>
        /// <value>The team signature.</value>
        [Ignore]
        [JsonIgnore]
        public String TeamSignature { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Solderel.Core.ClassStudent"/> can remove logo.
        /// </summary>
        /// <value><c>true</c> if can remove logo; otherwise, <c>false</c>.</value>
        public bool CanRemoveLogo { get; set; }

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <value>The signature.</value>
        [Ignore]
        [JsonIgnore]
		public string StudentSignature{
			// Builds text of the form "Child of " plus each parent's display name, joined by " and
			// ". With parents "A" and "B" the result is "Child of A  and B", with two spaces,
			// because the first part ends in a space. With one parent it is "Child of A " with a
			// trailing space. With no parents, or an empty parents string, it returns an empty
			// string.
			get{ 
                // Every use of classStudentParents parses ClassStudentParentsStr again. Here the
                // count check, the loop bound and each indexer call all parse it, so a student
                // with n parents costs about 2n+2 parses per read.
                if (classStudentParents.Count > 0)
                {
					string strSignature = string.Empty;
					// The loop follows the order of the stored JSON array, so the first parent in
					// the array is the one named after "Child of".
					for(int xCount=0; xCount < classStudentParents.Count; xCount++ ) {
						if (xCount == 0) {
                            strSignature = "Child of " + classStudentParents[xCount].DisplayName + " ";
						} else {
							strSignature = strSignature + " and " + classStudentParents[xCount].DisplayName;
						}
					}
					return strSignature;
				} else {
					return string.Empty;
				}
			}
		}

	}

    /// <summary>
    /// Student flag awards.
    /// </summary>
    public class StudentFlagAwards
    {
        /// <summary>
        /// Gets or sets the ats.
        /// </summary>
        /// <value>The ats.</value>
        [JsonProperty(PropertyName = "ats")]
        public Int64 ATS { get; set; }

        /// <summary>
        /// Gets or sets the name of the award.
        /// </summary>
        /// <value>The name of the award.</value>
        [JsonProperty(PropertyName = "awardName")]
        public string AwardName { get; set; }

        /// <summary>
        /// Gets or sets the by.
        /// </summary>
        /// <value>The by.</value>
        [JsonProperty(PropertyName = "by")]
        public string By { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the CTS.
        /// </summary>
        /// <value>The CTS.</value>
        [JsonProperty(PropertyName = "cts")]
        public Int64 CTS { get; set; }

        /// <summary>
        /// Gets or sets the name of the goal character.
        /// </summary>
        /// <value>The name of the goal character.</value>
        [JsonProperty(PropertyName = "goalCharacterName")]
        public string GoalCharacterName { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
        [JsonProperty(PropertyName = "points")]
        public int Points { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the group ID.
        /// </summary>
        /// <value>The group ID.</value>
        [JsonIgnore]
        public string GroupID { get; set; }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        [Ignore]
        [JsonIgnore]
        public AwardCommands Commands
        {
            // Parsed from CommandsStr on every read. Setting CommandCanRetract on the result does
            // not change CommandsStr.
            get
            {
                // With no commands text, a default AwardCommands is returned, so CommandCanRetract
                // reads as false.
                if (!string.IsNullOrWhiteSpace(CommandsStr))
                {
                    return CommandsStr.Deserialize<AwardCommands>();
                }
                else
                {
                    return new AwardCommands();
                }
            }
        }

        /// <summary>
        /// Gets or sets the commands string.
        /// </summary>
        /// <value>The commands string.</value>
        [JsonProperty(PropertyName = "commands")]
        [JsonConverter(typeof(StringConverter))]
        public string CommandsStr { get; set;}
    }

    /// <summary>
    /// Class student parents.
    /// </summary>
	public class ClassStudentParents
	{
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [JsonProperty(PropertyName="displayName")]
		public string DisplayName{ get; set; }
        /// <summary>
        /// Gets or sets the class student parents identifier.
        /// </summary>
        /// <value>The class student parents identifier.</value>
		[JsonProperty(PropertyName="id")]
		public string ClassStudentParentsId{ get; set; }
        /// <summary>
        /// Gets or sets the photo URL.
        /// </summary>
        /// <value>The photo URL.</value>
        [JsonProperty(PropertyName="photoUrl")]
		public string PhotoUrl{ get; set; }
        /// <summary>
        /// Gets or sets the relation.
        /// </summary>
        /// <value>The relation.</value>
        [JsonProperty(PropertyName="relation")]
		public string Relation{ get; set; }
        /// <summary>
        /// Gets or sets the added on.
        /// </summary>
        /// <value>The added on.</value>
        [JsonProperty(PropertyName="addedOn")]
		public string AddedOn{ get; set; }
        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        /// <value>The phone.</value>
        [JsonProperty(PropertyName="phone")]
		public string Phone{ get; set; }
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        [JsonProperty(PropertyName="email")]
		public string Email{ get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is room parent.
        /// </summary>
        /// <value><c>true</c> if this instance is room parent; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="isRoomParent")]
		public bool IsRoomParent{get;set;}
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [JsonProperty(PropertyName="status")]
		public string Status{get;set;}

        /// <summary>
        /// Gets or sets the signature.
        /// </summary>
        /// <value>The signature.</value>
        [Ignore]
        [JsonIgnore]
		public string Signature{get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether this instance is suspended.
        /// </summary>
        /// <value><c>true</c> if this instance is suspended; otherwise, <c>false</c>.</value>
        [Ignore]
        [JsonIgnore]
		public bool isSuspended{get;set;}
        /// <summary>
        /// Gets or sets the suspension status.
        /// </summary>
        /// <value>The suspension status.</value>
        [Ignore]
        [JsonIgnore]
		public string suspensionStatus{get;set;}
        /// <summary>
        /// Gets or sets the display roles.
        /// </summary>
        /// <value>The display roles.</value>
        [Ignore]
        [JsonIgnore]
		public List<string> displayRoles{get;set;}
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
        [Ignore]
        [JsonIgnore]
		public List<Children> children{get;set;}
	}

    /// <summary>
    /// Class student behavior.
    /// </summary>
	public class ClassStudentBehavior{

        /// <summary>
        /// Gets or sets the display goal points.
        /// </summary>
        /// <value>The display goal points.</value>
		[JsonProperty(PropertyName="displayGoalPoints")]
		public Double DisplayGoalPoints{get;set;}
        /// <summary>
        /// Gets or sets the finished goal count.
        /// </summary>
        /// <value>The finished goal count.</value>
        [JsonProperty(PropertyName="finishedGoalCount")]
		public int FinishedGoalCount{get;set;}
        /// <summary>
        /// Gets or sets the display image.
        /// </summary>
        /// <value>The display image.</value>
        [JsonProperty(PropertyName="displayImage")]
		public string DisplayImage{get;set;}
        /// <summary>
        /// Gets or sets the current total score.
        /// </summary>
        /// <value>The current total score.</value>
        [JsonProperty(PropertyName="currentTotalScore")]
		public double CurrentTotalScore{get;set;}
		/// <summary>
		/// Gets or sets the current negative score.
		/// </summary>
		/// <value>The current negative score.</value>
        [JsonProperty(PropertyName="currentNegativeScore")]
		public double CurrentNegativeScore{get;set;}
		/// <summary>
		/// Gets or sets the total negative score.
		/// </summary>
		/// <value>The total negative score.</value>
        [JsonProperty(PropertyName="totalNegativeScore")]
		public double TotalNegativeScore {get;set;}
		/// <summary>
		/// Gets or sets the current positive score.
		/// </summary>
		/// <value>The current positive score.</value>
        [JsonProperty(PropertyName="currentPositiveScore")]
		public double CurrentPositiveScore{get;set;}
		/// <summary>
		/// Gets or sets the total positive score.
		/// </summary>
		/// <value>The total positive score.</value>
        [JsonProperty(PropertyName="totalPositiveScore")]
		public double TotalPositiveScore{get;set;}
		/// <summary>
		/// Gets or sets the total score.
		/// </summary>
		/// <value>The total score.</value>
        [JsonProperty(PropertyName="totalScore")]
		public double TotalScore{get;set;}
		/// <summary>
		/// Gets or sets the reset positive score.
		/// </summary>
		/// <value>The reset positive score.</value>
        [JsonProperty(PropertyName="resetPositiveScore")]
		public double ResetPositiveScore{get;set;}
		/// <summary>
		/// Gets or sets the reset negative score.
		/// </summary>
		/// <value>The reset negative score.</value>
        [JsonProperty(PropertyName="resetNegativeScore")]
		public double ResetNegativeScore{get;set;}
		/// <summary>
		/// Gets or sets the reset total score.
		/// </summary>
		/// <value>The reset total score.</value>
        [JsonProperty(PropertyName="resetTotalScore")]
		public double ResetTotalScore{get;set;}
		/// <summary>
		/// Gets or sets the points balance.
		/// </summary>
		/// <value>The points balance.</value>
        [JsonProperty(PropertyName="pointsBalance")]
        public double PointsBalance { get;set;}
		/// <summary>
		/// Gets or sets the total cumulative points.
		/// </summary>
		/// <value>The total cumulative points.</value>
        [JsonProperty(PropertyName="totalCumulativePoints")]
        public double TotalCumulativePoints { get;set;}

        /// <summary>
        /// Gets or sets a value indicating whether this instance is achieved goal stage.
        /// </summary>
        /// <value><c>true</c> if this instance is achieved goal stage; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="onAchievedGoalStage")]
        public bool IsAchievedGoalStage { get; set; }
	}

    /// <summary>
    /// Add new class student.
    /// </summary>
	public class AddNewClassStudent{
        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string firstName{ get; set; }
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
		public string lastName{ get; set; }
        /// <summary>
        /// Gets or sets the photo identifier.
        /// </summary>
        /// <value>The photo identifier.</value>
		public string photoId{ get; set; }
        /// <summary>
        /// Gets or sets the studentid.
        /// </summary>
        /// <value>The studentid.</value>
        public string studentid{get;set;}
        /// <summary>
        /// Gets or sets the class student parents.
        /// </summary>
        /// <value>The class student parents.</value>
		public List<ClassStudentParents> classStudentParents{ get; set; }
	}

    /// <summary>
    /// Pick matching student.
    /// </summary>
	public class PickMatchingStudent{
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string displayName{get;set;}
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string email{get;set;}
        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string firstName{get;set;}
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string lastName{get;set;}
        /// <summary>
        /// Gets or sets the photo URL.
        /// </summary>
        /// <value>The photo URL.</value>
        public string photoUrl{get;set;}
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string id{get;set;}
        /// <summary>
        /// Gets or sets the parent details.
        /// </summary>
        /// <value>The parent details.</value>
        public string parentDetails{get;set;}
	}

    /// <summary>
    /// Student search item.
    /// </summary>
    public class StudentSearchItem : SearchItem
    {
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public Object email
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string firstName
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string lastName
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the photo URL.
        /// </summary>
        /// <value>The photo URL.</value>
        public string photoUrl
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the user registration status.
        /// </summary>
        /// <value>The user registration status.</value>
        public Object userRegistrationStatus
        {
            get; set;
        }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string type
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the email or phone.
        /// </summary>
        /// <value>The email or phone.</value>
        public Object emailOrPhone
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is connected.
        /// </summary>
        /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
        public bool isConnected
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the primary role.
        /// </summary>
        /// <value>The primary role.</value>
        public string primaryRole
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the roles.
        /// </summary>
        /// <value>The roles.</value>
        public List<string> roles
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the gender.
        /// </summary>
        /// <value>The gender.</value>
        public Object gender
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string id
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        /// <value>The phone.</value>
        public Object phone
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the photo.
        /// </summary>
        /// <value>The photo.</value>
        public string photo
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the search student behavior string.
        /// </summary>
        /// <value>The search student behavior string.</value>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName = "behavior")]
        public string searchStudentBehaviorStr { get; set; }

        /// <summary>
        /// Gets the search student behavior.
        /// </summary>
        /// <value>The search student behavior.</value>
        [Ignore]
        [JsonIgnore]
        public SearchStudentBehavior searchStudentBehavior
        {
            // Parsed from the stored behavior text on every read. The returned object is not
            // linked back to searchStudentBehaviorStr.
            get
            {
                // Without behaviour text, a new SearchStudentBehavior is returned, whose two point
                // counts read as 0.
                if (!string.IsNullOrWhiteSpace(searchStudentBehaviorStr))
                {
                    return searchStudentBehaviorStr.Deserialize<SearchStudentBehavior>();
                }
                else
                {
                    return new SearchStudentBehavior();
                }
            }
        }

        /// <summary>
        /// Holds only the two point totals read from a search result's behavior text. They are ints
        /// here, while ClassStudentBehavior keeps the same kind of figures as doubles.
        /// </summary>
        public class SearchStudentBehavior {
            /// <summary>
            /// Gets or sets the total cumulative points.
            /// </summary>
            /// <value>The total cumulative points.</value>
            public int totalCumulativePoints { get; set; }

            /// <summary>
            /// Gets or sets the points balance.
            /// </summary>
            /// <value>The points balance.</value>
            public int pointsBalance { get; set; }
        }
    }

    /// <summary>
    /// Avatars data.
    /// </summary>
    public class AvatarsData
    {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the avatars lst.
        /// </summary>
        /// <value>The avatars lst.</value>
        [JsonProperty(PropertyName = "data")]
        public List<Avatars> AvatarsLst { get; set; }

    }

    /// <summary>
    /// Avatars.
    /// </summary>
    public class Avatars
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail URL.
        /// </summary>
        /// <value>The thumbnail URL.</value>
        [JsonProperty(PropertyName = "thumbnailUrl")]
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// Gets or sets the avatar identifier.
        /// </summary>
        /// <value>The avatar identifier.</value>
        [JsonProperty(PropertyName = "id")]
        public string AvatarId { get; set; }
    }

    /// <summary>
    /// Awards data.
    /// </summary>
	public class AwardsData {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [JsonProperty(PropertyName="status")]
		public string Status{ get; set; }
        /// <summary>
        /// Gets or sets the collection.
        /// </summary>
        /// <value>The collection.</value>
        [JsonProperty(PropertyName="data")]
		public AwardsCollection Collection{ get; set; }
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [JsonProperty(PropertyName="error")]
		public string ErrorMessage{ get; set; }
	}

    /// <summary>
    /// Awards collection.
    /// </summary>
	public class AwardsCollection{
        /// <summary>
        /// Gets or sets the summary.
        /// </summary>
        /// <value>The summary.</value>
		public Summary summary { get; set;}
        /// <summary>
        /// Gets or sets the total summary.
        /// </summary>
        /// <value>The total summary.</value>
		public Summary totalSummary { get; set;}

        /// <summary>
        /// Gets or sets a value indicating whether this instance is interaction tab visible.
        /// </summary>
        /// <value><c>true</c> if this instance is interaction tab visible; otherwise, <c>false</c>.</value>
		public bool isInteractionTabVisible { get; set;}

        /// <summary>
        /// Gets or sets the awards lst.
        /// </summary>
        /// <value>The awards lst.</value>
        [JsonProperty(PropertyName="collection")]
		public List<Awards> AwardsLst{get;set;}

        /// <summary>
        /// Gets or sets the milestone info.
        /// </summary>
        /// <value>The milestone info.</value>
        public MilestoneInfo milestoneInfo { get; set; }

        /// <summary>
        /// Gets or sets the tab display title.
        /// </summary>
        /// <value>The tab display title.</value>
        public string tabDisplayTitle { get; set; }

        /// <summary>
        /// Gets or sets the summary for month.
        /// </summary>
        /// <value>The summary for month.</value>
        public SummaryForMonth summaryForMonth { get; set; }

        /// <summary>
        /// Gets or sets the summary for year.
        /// </summary>
        /// <value>The summary for year.</value>
        public SummaryForYear summaryForYear { get; set; }

        /// <summary>
        /// Gets or sets the summary for week.
        /// </summary>
        /// <value>The summary for week.</value>
        public SummaryForWeek summaryForWeek { get; set; }
    }

    /// <summary>
    /// Awards.
    /// </summary>
	public class Awards:Java.Lang.Object
    {
        /// <summary>
        /// Gets or sets the ats.
        /// </summary>
        /// <value>The ats.</value>
        [JsonProperty(PropertyName="ats")]
		public long Ats{ get; set; }
        /// <summary>
        /// Gets or sets the cts.
        /// </summary>
        /// <value>The cts.</value>
        [JsonProperty(PropertyName="cts")]
		public long Cts{ get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty(PropertyName="type")]
		public string Type{ get; set; }
        /// <summary>
        /// Gets or sets the by.
        /// </summary>
        /// <value>The by.</value>
        [JsonProperty(PropertyName="by")]
		public string By{ get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName="message")]
		public string Message{ get; set; }
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty(PropertyName="id")]
		public string Id{ get; set; }
        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
		[JsonProperty(PropertyName="imgUrl")]
		public string ImgUrl{ get; set; }
        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
		[JsonProperty(PropertyName="points")]
		public double Points{ get; set; }
        /// <summary>
        /// Gets or sets the name of the award.
        /// </summary>
        /// <value>The name of the award.</value>
		[JsonProperty(PropertyName="awardName")]
		public string AwardName{ get; set; }
        /// <summary>
        /// Gets or sets the name of the goal character.
        /// </summary>
        /// <value>The name of the goal character.</value>
		[JsonProperty(PropertyName="goalCharacterName")]
        public string GoalCharacterName { get; set; }
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [JsonProperty(PropertyName="location")]
		public string Location{ get; set; }
        /// <summary>
        /// Gets or sets the context teams.
        /// </summary>
        /// <value>The context teams.</value>
        [Ignore]
		public List<string> contextTeams { get; set; }
        /// <summary>
        /// Gets or sets the group identifier.
        /// </summary>
        /// <value>The group identifier.</value>
        [JsonIgnore]
		public string GroupID{get;set;}
        /// <summary>
        /// Gets or sets the student identifier.
        /// </summary>
        /// <value>The student identifier.</value>
        [JsonIgnore]
		public string StudentID{get;set;}

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        [Ignore]
        [JsonIgnore]
        public AwardCommands Commands
        {
            // Parsed from CommandsStr on every read. Edits to the returned object are not written
            // back.
            get
            {
                // Blank commands text gives a default AwardCommands, whose CommandCanRetract is
                // false.
                if (!string.IsNullOrWhiteSpace(CommandsStr))
                {
                    return CommandsStr.Deserialize<AwardCommands>();
                }
                else
                {
                    return new AwardCommands();
                }
            }
        }

        /// <summary>
        /// Gets or sets the commands string.
        /// </summary>
        /// <value>The commands string.</value>
        [JsonProperty(PropertyName = "commands")]
        [JsonConverter(typeof(StringConverter))]
        public string CommandsStr { get; set; }
    }

    /// <summary>
    /// Award commands.
    /// </summary>
    public class AwardCommands
    {
        /// <summary>
        /// Gets or sets the command can retract.
        /// </summary>
        /// <value>The command can retract.</value>
        [JsonProperty(PropertyName = "canRetract")]
        public bool CommandCanRetract { get; set; }
    }

    /// <summary>
    /// Summary.
    /// </summary>
    public class Summary{
        /// <summary>
        /// Gets or sets the total net points.
        /// </summary>
        /// <value>The total net points.</value>
        public int totalNetPoints{ get; set; }
        /// <summary>
        /// Gets or sets the goals.
        /// </summary>
        /// <value>The goals.</value>
        public int goals{ get; set; }
        /// <summary>
        /// Gets or sets the total negative.
        /// </summary>
        /// <value>The total negative.</value>
        public int totalNegative{ get; set; }
        /// <summary>
        /// Gets or sets the total positive.
        /// </summary>
        /// <value>The total positive.</value>
        public int totalPositive{ get; set; }
        /// <summary>
        /// Gets or sets the points balance.
        /// </summary>
        /// <value>The points balance.</value>
        public int pointsBalance{ get; set; }
        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public List<Category> categories{ get; set; }
    }

    /// <summary>
    /// Milestone info.
    /// </summary>
    public class MilestoneInfo{
        /// <summary>
        /// Gets or sets the milestones.
        /// </summary>
        /// <value>The milestones.</value>
        public List<Milestone> milestones { get; set; }

        /// <summary>
        /// Gets or sets the total milestones.
        /// </summary>
        /// <value>The total milestones.</value>
        public int totalMileStones { get; set; }
    }

    /// <summary>
    /// Milestone.
    /// </summary>
    public class Milestone{
        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        public string groupName { get; set; }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
        public string imgUrl { get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string type { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string id { get; set; }

        /// <summary>
        /// Gets or sets the details URL.
        /// </summary>
        /// <value>The details URL.</value>
        public string detailsUrl { get; set; }
        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        /// <value>The score.</value>
        public Double score { get; set; }
        /// <summary>
        /// Gets or sets the cts.
        /// </summary>
        /// <value>The cts.</value>
        public Int64 cts { get; set; }
        /// <summary>
        /// Gets or sets the name of the goal character.
        /// </summary>
        /// <value>The name of the goal character.</value>
        public string goalCharacterName { get; set; }
        /// <summary>
        /// Gets or sets the by.
        /// </summary>
        /// <value>The by.</value>
        public string by { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string message { get; set; }
    }

    /// <summary>
    /// Category.
    /// </summary>
	public class Category{
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name{ get; set; }
        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
        public float points{ get; set; }
        /// <summary>
        /// Gets or sets the category count.
        /// </summary>
        /// <value>The category count.</value>
		public float categoryCount{ get; set; }
        /// <summary>
        /// Gets or sets the details URL.
        /// </summary>
        /// <value>The details URL.</value>
		public string detailsUrl { get; set; }
        /// <summary>
        /// Gets or sets the color of the category.
        /// </summary>
        /// <value>The color of the category.</value>
        [JsonProperty(PropertyName="color")]
        public string CategoryColor{ get; set; }
	}

    /// <summary>
    /// Skill icons data.
    /// </summary>
    public class SkillIconsData
    {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the skill icons lst.
        /// </summary>
        /// <value>The skill icons lst.</value>
        [JsonProperty(PropertyName = "data")]
        public List<SkillIcons> SkillIconsLst { get; set; }
    }

    /// <summary>
    /// Skill icons.
    /// </summary>
    public class SkillIcons
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail URL.
        /// </summary>
        /// <value>The thumbnail URL.</value>
        [JsonProperty(PropertyName = "thumbnailUrl")]
        public string ThumbnailUrl { get; set; }

    }

    /// <summary>
    /// Skills data.
    /// </summary>
	public class SkillsData{
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
		[JsonProperty(PropertyName="status")]
		public string Status { get; set; }
        /// <summary>
        /// Gets or sets the skills collection.
        /// </summary>
        /// <value>The skills collection.</value>
		[JsonProperty(PropertyName="data")]
		public SkillsCollection SkillsCollection { get; set; }
	}

    /// <summary>
    /// Skills collection.
    /// </summary>
	public class SkillsCollection{
        /// <summary>
        /// Gets or sets the skills lst.
        /// </summary>
        /// <value>The skills lst.</value>
        [JsonProperty(PropertyName="collection")]
		public List<Skills> SkillsLst { get; set; }

        /// <summary>
        /// Gets or sets the location lst.
        /// </summary>
        /// <value>The location lst.</value>
        [JsonProperty(PropertyName="locations")]
        public List<string> LocationLst { get; set; }
	}

    /// <summary>
    /// Skills.
    /// </summary>
	public class Skills{
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey, JsonProperty(PropertyName="id")]
		public string Id { get; set; }
        /// <summary>
        /// Gets or sets the sort position.
        /// </summary>
        /// <value>The sort position.</value>
        [JsonProperty(PropertyName="sortPosition")]
		public double SortPosition { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Solderel.Core.Skills"/> can create new in category.
        /// </summary>
        /// <value><c>true</c> if can create new in category; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="canCreateNewInCategory")]
		public bool CanCreateNewInCategory{ get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reminder category.
        /// </summary>
        /// <value><c>true</c> if this instance is reminder category; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="isReminderCategory")]
		public bool IsReminderCategory{ get; set; }
        /// <summary>
        /// Gets or sets the type of the sub.
        /// </summary>
        /// <value>The type of the sub.</value>
        [JsonProperty(PropertyName="subType")]
		public string SubType{ get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty(PropertyName="name")]
		public string Name { get; set; }
        /// <summary>
        /// Gets or sets the group ID.
        /// </summary>
        /// <value>The group ID.</value>
        [JsonIgnore]
		public string GroupID { get; set; }

        /// <summary>
        /// Gets or sets the custom awards string.
        /// </summary>
        /// <value>The custom awards string.</value>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName="customAwards")]
        public string CustomAwardsStr { get; set;}

        /// <summary>
        /// Gets the custom skill awards lst.
        /// </summary>
        /// <value>The custom skill awards lst.</value>
        [Ignore]
        [JsonIgnore]
        public List<SkillAwards> CustomSkillAwardsLst
        {
            // Parsed from CustomAwardsStr on every read. Changes to the returned list are not
            // kept.
            get
            {
                // Blank custom-award text means no custom awards, not a parse error.
                if (!string.IsNullOrWhiteSpace(CustomAwardsStr))
                {
                    return CustomAwardsStr.Deserialize<List<SkillAwards>>();
                }
                else
                {
                    return new List<SkillAwards>();
                }
            }
        }

        /// <summary>
        /// Gets or sets the inherited awards string.
        /// </summary>
        /// <value>The inherited awards string.</value>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName = "inheritedAwards")]
        public string inheritedAwardsStr { get; set; }

        /// <summary>
        /// Gets the inherited skill awards lst.
        /// </summary>
        /// <value>The inherited skill awards lst.</value>
        [Ignore]
        [JsonIgnore]
        public List<SkillAwards> InheritedSkillAwardsLst
        {
            // Parsed from inheritedAwardsStr on every read. Changes to the returned list are not
            // kept.
            get
            {
                // Blank inherited-award text yields an empty list, which
                // DefaultOrInheritedSkillAwardsLst may then return.
                if (!string.IsNullOrWhiteSpace(inheritedAwardsStr))
                {
                    return inheritedAwardsStr.Deserialize<List<SkillAwards>>();
                }
                else
                {
                    return new List<SkillAwards>();
                }
            }
        }

        /// <summary>
        /// Gets or sets the awards string.
        /// </summary>
        /// <value>The awards string.</value>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName="awards")]
		public string AwardsStr { get; set; }

        /// <summary>
        /// Gets the skill awards lst.
        /// </summary>
        /// <value>The skill awards lst.</value>
        [Ignore]
        [JsonIgnore]
		public List<SkillAwards> SkillAwardsLst
		{
            // Parsed from AwardsStr on every read and used by DefaultOrInheritedSkillAwardsLst to
            // pick between own and inherited awards.
            get
            {
                // Blank text means no own awards, which sends DefaultOrInheritedSkillAwardsLst to
                // the inherited list.
                if (!string.IsNullOrWhiteSpace(AwardsStr))
                {
                    return AwardsStr.Deserialize<List<SkillAwards>>();
				}
				else{
					return new List<SkillAwards>();
				}
			}
		}

        /// <summary>
        /// Gets the default or inherited skill awards lst.
        /// </summary>
        /// <value>The default or inherited skill awards lst.</value>
        [Ignore]
        [JsonIgnore]
        public List<SkillAwards> DefaultOrInheritedSkillAwardsLst
		{
			// The student's own awards win whenever there is at least one. The inherited list is
			// used only when AwardsStr yields none. Custom awards are never part of this result.
			get
			{
				// Each mention of SkillAwardsLst parses AwardsStr again, so a non-empty result is
				// parsed three times per read: two for the check and one for the return.
				if(SkillAwardsLst != null && SkillAwardsLst.Count > 0)
				{
					return SkillAwardsLst;
				}
				else {
					// When AwardsStr is blank this falls through to the inherited list, which may
					// itself be empty if inheritedAwardsStr is blank too.
					return InheritedSkillAwardsLst;
				}
			}
		}
	}

    /// <summary>
    /// Skill awards.
    /// </summary>
    public class SkillAwards : ListItem
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail URL.
        /// </summary>
        /// <value>The thumbnail URL.</value>
        [JsonProperty(PropertyName = "img")]
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty(PropertyName="name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
        [JsonProperty(PropertyName="points")]
        public double Points { get; set; }

        /// <summary>
        /// Gets or sets the sound.
        /// </summary>
        /// <value>The sound.</value>
        [JsonProperty(PropertyName="sound")]
        public int Sound { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Solderel.Core.SkillAwards"/> display points.
        /// </summary>
        /// <value><c>true</c> if display points; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="displayPoints")]
        public bool DisplayPoints { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Solderel.Core.SkillAwards"/> multipleimage.
        /// </summary>
        /// <value><c>true</c> if multipleimage; otherwise, <c>false</c>.</value>
        public bool multipleimage
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the multiplepoints.
        /// </summary>
        /// <value>The multiplepoints.</value>
        public int multiplepoints
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        public string Notes
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the awarded date time.
        /// </summary>
        /// <value>The awarded date time.</value>
        public DateTime awardedDateTime
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public string Date
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        public string Time
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [Ignore]
        [JsonIgnore]
        public string Type
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>The sequence.</value>
        public int Sequence
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        [JsonProperty(PropertyName="color")]
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the reset.
        /// </summary>
        /// <value>The reset.</value>
        [JsonProperty(PropertyName="reset")]
        public string Reset { get; set; }

        /// <summary>
        /// Gets or sets the assign.
        /// </summary>
        /// <value>The assign.</value>
        [JsonProperty(PropertyName="assign")]
        public string Assign { get; set; }

        /// <summary>
        /// Gets or sets the whom to notify when flag is triggered.
        /// </summary>
        /// <value>The whom to notify when flag is triggered.</value>
        [JsonProperty(PropertyName="whomToNotifyWhenFlagIsTriggered")]
        public WhomToNotifyWhenFlagIsTriggered WhomToNotify { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom award.
        /// </summary>
        /// <value><c>true</c> if this instance is custom award; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName="isCustomAward")]
        public bool IsCustomAward { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is header.
        /// </summary>
        /// <value><c>true</c> if this instance is header; otherwise, <c>false</c>.</value>
        public bool IsHeader { get; set; }

        /// <summary>
        /// Gets or sets the header title.
        /// </summary>
        /// <value>The header title.</value>
        public string HeaderTitle { get; set; }
    }

    /// <summary>
    /// Whom to notify when flag is triggered.
    /// </summary>
    public class WhomToNotifyWhenFlagIsTriggered
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Solderel.Core.WhomToNotifyWhenFlagIsTriggered"/> teachers of group.
        /// </summary>
        /// <value><c>true</c> if teachers of group; otherwise, <c>false</c>.</value>
        public bool teachersOfGroup { get; set; }

        /// <summary>
        /// Gets or sets the school admins.
        /// </summary>
        /// <value>The school admins.</value>
        public List<string> schoolAdmins { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance parents.
        /// </summary>
        /// <value><c>true</c> if parents; otherwise, <c>false</c>.</value>
        public bool parents { get; set; }
    }


    /// <summary>
    /// Class teams.
    /// </summary>
    public class ClassTeams
    {
        /// <summary>
        /// Gets or sets the class teams identifier.
        /// </summary>
        /// <value>The class teams identifier.</value>
        [PrimaryKey, JsonProperty(PropertyName="id")]
        public string ClassTeamsId { get; set; }
        /// <summary>
        /// Gets or sets the name of the class teams.
        /// </summary>
        /// <value>The name of the class teams.</value>
		[JsonProperty(PropertyName="name")]
		public string ClassTeamsName { get; set; }
        /// <summary>
        /// Gets or sets the class teamsscore negative.
        /// </summary>
        /// <value>The class teamsscore negative.</value>
		[JsonProperty(PropertyName="negative")]
		public Double ClassTeamsscoreNegative { get; set; }
        /// <summary>
        /// Gets or sets the class teamsscore positive.
        /// </summary>
        /// <value>The class teamsscore positive.</value>
		[JsonProperty(PropertyName="positive")]
		public Double ClassTeamsscorePositive { get; set; }
        /// <summary>
        /// Gets or sets the class teamsscore.
        /// </summary>
        /// <value>The class teamsscore.</value>
		[JsonProperty(PropertyName="score")]
		public Double ClassTeamsscore { get; set; }

        /// <summary>
        /// Gets or sets the class teams student identifiers string.
        /// </summary>
        /// <value>The class teams student identifiers string.</value>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty(PropertyName="studentIds")]
        public string ClassTeamsStudentIdsStr { get; set; }

        /// <summary>
        /// Gets the class student student.
        /// </summary>
        /// <value>The class student student.</value>
        [JsonIgnore]
        [Ignore]
        public List<string> classStudentStudent
		{
			// Turns the stored studentIds JSON text back into a list of IDs on each read. Edits to
			// the list are not stored in ClassTeamsStudentIdsStr.
			get{
                // A team with no stored IDs (blank text) reads as an empty list rather than
                // failing to parse.
                if (!string.IsNullOrWhiteSpace(ClassTeamsStudentIdsStr))
                {
                    return ClassTeamsStudentIdsStr.Deserialize<List<string>>();
				}
				else
				{
					return new List<string>();
				}
			}
		}

    }

    /// <summary>
    /// Search support.
    /// </summary>
    public class SearchSupport
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id{ get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string label{ get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string value{ get; set; }
    }
}
