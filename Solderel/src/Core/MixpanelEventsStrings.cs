/*
 * Holds analytics event names as string constants, grouped by app flow, plus a property that
 * builds an empty Org.Json JSONObject for event properties. Nothing here sends events: callers
 * pass these values on, so only the string value identifies an event, not the constant name.
 * Because these are const fields, C# copies each value into every caller at compile time, so a
 * changed value takes effect only in code rebuilt against it. Names and values follow no single
 * convention: some values are spaced phrases and others run the words together.
 */
using Org.Json;

namespace Solderel.Core
{
	static public class MixpanelEventsStrings
	{
		/// <summary>
		/// Events are matched by exact string, so case, spacing and spelling in each value all
		/// count, and editing a value makes it a different event name.
		/// </summary>
		public const string APP_LAUNCHED = "App Launched";
		/// <summary>
		/// The three FRE_PHOTO_ values are the outcomes of one upload step: uploaded, failed or
		/// skipped.
		/// </summary>
		public const string FRE_COMPLETED = "FRE Completed";
		public const string FRE_PHOTO_UPLOADED = "FRE profile photo uploaded Successfully";
		public const string FRE_PHOTO_UPLOAD_FAILED = "FRE profile photo upload failed";
		public const string FRE_PHOTO_UPLOAD_SKIPPED = "FRE profile Photo Upload skipped";
		/// <summary>
		/// Each MAINPANEL_*_VIEW value names its panel followed by Home, so the constant suffix
		/// VIEW does not appear in the value.
		/// </summary>
		public const string MAINPANEL_HOME_VIEW = "Posts Home";
		public const string MAINPANEL_CALENDAR_VIEW = "Calendar Home";
		public const string MAINPANEL_CONTACTS_VIEW = "Contacts Home";
		public const string MAINPANEL_MESSAGES_VIEW = "Messages Home";
		public const string MAINPANEL_VOLUNTEER_VIEW = "Volunteer Home";
		public const string MAINPANEL_MEDIAPHOTO_VIEW = "MediaPhoto Home";
		public const string MAINPANEL_MEDIAALBUM_VIEW = "MediaAlbum Home";
		public const string MAINPANEL_MEDIADOCUMENT_VIEW = "MediaDocument Home";
		/// <summary>
		/// NEWCLASS values use three wordings: a 'NewClass:' prefix for image steps, 'ClassCreate'
		/// for the launch, and run-together ClassCreated or ClassCreationFailed for the outcome.
		/// </summary>
		public const string NEWCLASS_COVERPHOTO_UPLOADED = "NewClass: Cover photo uploaded";
		public const string NEWCLASS_CREATED = "ClassCreated";
		public const string NEWCLASS_FAILED = "ClassCreationFailed";

		public const string NEWCLASS_LAUNCHED = "ClassCreate Launched";
		public const string NEWCLASS_MASCOTUPLOADED = "NewClass: Mascot Image uploaded";

		public const string NEWCLASS_PHOTOUPLOADFAILED = "NewClass: Photo upload failed";

		/// <summary>
		/// Sign-in and sign-up values mix run-together and spaced forms, such as SigninFailed
		/// beside Signin Successful, so matching by prefix has to allow for both.
		/// </summary>
		public const string SIGNIN_FAILED = "SigninFailed";
		public const string SIGNIN_SUCCESSFUL = "Signin Successful";
		public const string SIGNUP_STARTED = "SignUpStarted";
		public const string SIGNUP_SUCCESSFUL = "Signup Successful";
		public const string SIGNUP_FAILED = "SignUpFailed";
		public const string SIGNIN_SETTINGSTARTED = "Signin Setting Started";
		public const string SIGNIN_FORGOTPASSWORD_STARTED = "Signin Forgot Password Started";
		public const string SIGNIN_WITHFACEBOOK_STARTED = "Signin With Facebook Started";
		/// <summary>
		/// The SIGNUP_INVITATIONS_INCOMING trio shares one value prefix and differs only in its
		/// last word: Started, Successful or Failed.
		/// </summary>
		public const string SIGNUP_INVITATIONS_INCOMING_STARTED = "SignUp Invitations Incoming Started";
		public const string SIGNUP_INVITATIONS_INCOMING_SUCCESSFUL = "SignUp Invitations Incoming Successful";
		public const string SIGNUP_INVITATIONS_INCOMING_FAILED = "SignUp Invitations Incoming Failed";

		public const string SIGNUP_FINISHED = "Signup Finished";
		/// <summary>
		/// The constant names keep the WELCOMETOBLOOMZ prefix while the values read
		/// WelcomeToSolderel; search by value when matching these to reports.
		/// </summary>
		public const string WELCOMETOBLOOMZ_VISITED = "WelcomeToSolderelVisited";
		/// <summary>
		/// The video values share the prefix WelcomeToSolderelVideo, with no space before Video,
		/// and end in Ended, Failed, Paused or Started.
		/// </summary>
		public const string WELCOMETOBLOOMZ_VIDEOENDED = "WelcomeToSolderelVideo Ended";
		public const string WELCOMETOBLOOMZ_VIDEOFAILED = "WelcomeToSolderelVideo Failed";
		public const string WELCOMETOBLOOMZ_VIDEOPAUSED = "WelcomeToSolderelVideo Paused";
		public const string WELCOMETOBLOOMZ_VIDEOSTARTED = "WelcomeToSolderelVideo Started";
		public const string WELCOMETOBLOOMZ_CREATECLASS_STARTED = "WelcomeToSolderelCreateClass Started";
		public const string STARTUP_SCREEN_LOGIN = "StartupScreen Login Started";
		public const string STARTUP_SCREEN_IAMNEW = "StartupScreen I am New Started";
		public const string GETINVITED_STARTED = "GetInvited Started";
		public const string GETINVITED_FINISHED = "GetInvited Finished";
		public const string GETINVITED_SIGNUPWITH_INVITATION = "GetInvited SignUp With Invitation";
		public const string GETINVITED_SIGNUPCALL = "GetInvited SignUp Call";
		/// <summary>
		/// PERSONAL_INVITE values pair a start and a finish with the Accept and NotNow choices in
		/// between.
		/// </summary>
		public const string PERSONAL_INVITE_STARTED = "PersonalInvite Started";
		public const string PERSONAL_INVITE_ACCEPT = "PersonalInvite Accept";
		public const string PERSONAL_INVITE_NOTNOW = "PersonalInvite NotNow";
		public const string PERSONAL_INVITE_FINISHED = "PersonalInvite Finished";
		/// <summary>
		/// SIGNUP_GROUPINVITATION splits into a NotNow branch and an Accept branch, and each branch
		/// has its own success and failure event.
		/// </summary>
		public const string SIGNUP_GROUPINVITATION_STARTED = "SignupGroupInvitation Started";
		public const string SIGNUP_GROUPINVITATION_NOTNOW = "SignupGroupInvitation NotNow";
		public const string SIGNUP_GROUPINVITATION_NOTNOW_SUCCESSFUL = "Signup roupInvitation NotNow Successful";
		public const string SIGNUP_GROUPINVITATION_NOTNOW_FAILED = "SignupGroupInvitation NotNow Failed";
		public const string SIGNUP_GROUPINVITATION_ACCEPT_STARTED = "SignupGroupInvitation Accept Started";
		public const string SIGNUP_GROUPINVITATION_ACCEPT_SUCCESSFUL = "SignupGroupInvitation Accept Successful";
		public const string SIGNUP_GROUPINVITATION_ACCEPT_FAILED = "SignupGroupInvitation Accept Failed";
		public const string FRE_SUGGESTED_COMMUNITIES_SUCCESSFUL = "FreSuggestedCommunites Successful";
		/// <summary>
		/// These constants use a FREE_ prefix and their values start with FreeFindYourClass, so by
		/// name they do not group with the FRE_ constants.
		/// </summary>
		public const string FREE_FIND_YOURCLASS_STARTED = "FreeFindYourClass Started";
		public const string FREE_FIND_YOURCLASS_FINISHED = "FreeFindYourClass Finished";
		public const string FREE_FIND_YOURCLASS_ADDNEW = "FreeFindYourClass AddNew";
		public const string FREE_FIND_YOURCLASS_VERIFYCOMMINITY_REQUEST = "FreeFindYourClass VerifyCommunityRequest";
		/// <summary>
		/// MYPROFILE and CONGRATULATIONS each have Started, Successfully and Finished values, so
		/// success and finish are recorded as two separate events.
		/// </summary>
		public const string MYPROFILE_STARTED = "MyProfile Started";
		public const string MYPROFILE_SUCCESSFULLY = "MyProfile Successfully";
		public const string MYPROFILE_FINISHED = "MyProfile Finished";
		public const string CONGRATULATIONS_STARTED = "Congratulations Started";
		public const string CONGRATULATIONS_SUCCESSFULLY = "Congratulations Successfully";
		public const string CONGRATULATIONS_FINISHED = "Congratulations Finished";



		//Rating Flow Events
		public const string RATING_DO_NOT_LOVE_APP = "Clicked NotNow LoveSolderelDialog";
		/// <summary>
		/// Each rating value names the button and the dialog: Yes or NotNow on LoveSolderelDialog,
		/// then on NotReallyLoveSolderelDialog or ShareLoveDialog, depending on the first answer.
		/// </summary>
		public const string RATING_LOVE_APP = "Clicked Yes LoveSolderelDialog";
		public const string RATING_DO_NOT_LOVE_FEEDBACK_APP = "Clicked Yes NotReallyLoveSolderelDialog";
		public const string RATING_DO_NOT_LOVE_NO_FEEDBACK_APP = "Clicked NotNow NotReallyLoveSolderelDialog";
		public const string RATING_LOVE_RATE_APP_LATER_APP = "Clicked NotNow ShareLoveDialog";
		public const string RATING_LOVE_RATE_APP_NOW_APP = "Clicked Yes ShareLoveDialog";

		//Invite Flow
		public const string INVITE_OVERVIEW_VIDEO = "Clicked Invite Overview Video";

		//PTC Flow
		public const string PTC_OVERVIEW_VIDEO = "Clicked PTC Overview Video";

		//Support Flow
		public const string SUPPORT_VIEW_SUPPORT_CENTER = "Clicked Support View Support Center";
		/// <summary>
		/// Support values share the 'Clicked Support' prefix, one value per support option.
		/// </summary>
		public const string SUPPORT_GIVE_FEEDBACK = "Clicked Support Give Feedback";
		public const string SUPPORT_LIKEUS_PLAYSTORE = "Clicked Support Like Us Playstore";
		public const string SUPPORT_QUICK_TUTORIALS = "Clicked Support Quick Tutorials";
		public const string SUPPORT_LOGIN = "Clicked Support Login";

		//Messages
		public const string NEW_MESSAGETHREAD_ID = "New MessageThreadId";
		public const string MESSAGES_SEND_CLICK = "Message SendButton Click";

		//Views
		public const string POST_VIEWED_CLICK_MAINFEED = "Clicking on Views in the Main feed Posts";
		/// <summary>
		/// View values are full sentences that name the screen where the tap happened; RENOTIFY
		/// instead names the Re-Notify action on the views listing.
		/// </summary>
		public const string POST_VIEWED_CLICK_POSTDETAILS = "Clicking on Views in the Post Details Screen";
		public const string POST_VIEWED_CLICK_RENOTIFY = "Clicking on Re-Notify in the Views Listing Screen";
		public const string MESSAGE_VIEWED_CLICK_MESSAGE_DETAILS = "Clicking on Views in the Message Details Screen";

		//TYMK
		public const string TYMK_MEMBER_LIST_CLICK = "TYMK Member Listing Clicked";
		/// <summary>
		/// TYMK values mostly end in Clicked; TYMK_MEMBER_LISTING_LAUNCH reads 'Member Listing
		/// Clicked' while TYMK_MEMBER_LIST_CLICK adds the TYMK prefix, so the two differ only by
		/// that word.
		/// </summary>
		public const string TYMK_RECOMMEND_CLICK = "Recommend Clicked";
		public const string TYMK_RECOMMEND_FORSCHOOL_CLICK = "RecommendForSchool Clicked";
		public const string TYMK_MEMBER_LISTING_LAUNCH = "Member Listing Clicked";
		public const string TYMK_INVITE_SELECTED_CLICK = "Tymk Invite Selected Clicked";
		public const string TYMK_CARD_DISMISS = "TYMKCardDismiss Clicked";

		//Download flow
		public const string DOWNLOAD_INFORMATION_START_GET = "Download Information Start Get";
		/// <summary>
		/// START_GET and END_GET bracket fetching download information, and the two credit values
		/// name which credit path a download took.
		/// </summary>
		public const string DOWNLOAD_INFORMATION_END_GET = "Download Information End Get";
		public const string DOWNLOAD_READY = "Download to Ready";
		public const string DOWNLOAD_COMPLETED = "Download Completed";
		public const string DOWNLOAD_FAILED = "Download Failed";
		public const string DOWNLOAD_CONFIRM_CREDITS = "Download by Confirm Credits";
		public const string DOWNLOAD_INSUFFICIENT_CREDITS = "Download by Insufficient Credits";


		//App purchase flow
		public const string APP_PURCHASE_CLICKED = "In-app purchase clicked";

		//handle Push notifications
		public const string DEVICE_UNREGISTERED = "Device Unregistered";
		public const string DEVICETOKEN_REGISTER = "Device Token Register";
		public const string NOTIFICATION_RECEIVED = "ReceivedNotification";


		//Upload flow
		public const string UPLOAD_SUCCEEDED = "UploadSucceeded";
		/// <summary>
		/// These three cover an upload as a whole; the stage constants below split it into queued,
		/// preparation, URL fetch, file upload and commit, each stage with Started, Completed and
		/// Failed.
		/// </summary>
		public const string UPLOAD_FAILED = "UploadFailed";
		public const string UPLOAD_START = "UploadStart";
		public const string UPLOAD_FILE_AND_GET_PHOTOINFO_ASYNC_START = "UploadFileAndGetPhotoInfoAsyncStart";
		public const string UPLOAD_FILE_AND_GET_PHOTOINFO_ASYNC_FAILS = "UploadFileAndGetPhotoInfoAsyncFails";

		public const string OPERATION_QUEUED = "UploadQueued";

		public const string PREPARATION_STARTED = "UploadPreparationStarted";
		public const string PREPARATION_COMPLETED = "UploadPreparationCompleted";
		public const string PREPARATION_FAILED = "UploadPreparationFailed";

		public const string UPLOAD_URLFETCH_STARTED = "UploadUrlFetchStarted";
		public const string UPLOAD_URLFETCH_COMPLETED = "UploadUrlFetchCompleted";
		public const string UPLOAD_URLFETCH_FAILED = "UploadUrlFetchFailed";

		public const string FILE_UPLOAD_STARTED = "FileUploadStarted";
		public const string FILE_UPLOAD_COMPLETED = "FileUploadCompleted";
		public const string FILE_UPLOAD_FAILED = "FileUploadFailed";

		public const string UPLOAD_COMMIT_STARTED = "UploadCommitStarted";
		public const string UPLOAD_COMMIT_COMPLETED = "UploadCommitCompleted";
		public const string UPLOAD_COMMIT_FAILED = "UploadCommitFailed";


		/// <summary>
		/// Has no per-stage counterpart; it names cancelling uploads in bulk.
		/// </summary>
		public const string UPLOAD_CANCELLED_INBULK = "UploadCancelledInBulk";

		//Notification Issue questions
		public const string NOTIFICATION_MESSAGE_RECEIVED = "Notification Message Received";
		/// <summary>
		/// Notification values cover receiving and showing a message, plus a dummy event and a
		/// token refresh event.
		/// </summary>
		public const string NOTIFICATION_MESSAGE_VISIBLE = "Notification Message Visibled";
		public const string NOTIFICATION_DUMMY = "Notification Dummy";
		public const string TOKEN_REFRESH = "Token Refresh";


		/// <summary>
		/// Each read builds a new JSONObject, so callers can add properties to the result without
		/// affecting any other caller's object.
		/// </summary>
		public static JSONObject EmptyMixpanelObject
		{
			get
			{
				return new JSONObject();
			}
		}
	}
}
