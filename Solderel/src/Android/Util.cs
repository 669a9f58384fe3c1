using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// App-wide helpers and flags shared by the screens and the REST client.
    /// </summary>
    public static class Util
    {
        public static bool IsDemo { get; set; }
        public static string RoleStudent = "Student";
        public static global::Android.Content.PM.ShortcutManager shortcutManager;
        public static HelperClasses.MediaPlayerClass PreviousMediaPlayerClass;
        public const string ARG_POSITION = "position";
        public static List<string> DownloadUrlList = new List<string>();
        public static string DownloadFileUrl;
        public static string FileName;
        static string plannedOutage = string.Empty;
        static string outageNotifications = string.Empty;
        static int lastServiceCurVersion;

        public static CalendarEntryFeedCollection calendarEntryFeed;
        public static ActualTask SignupTaskFeed;
        public static string AlertType;
        public static string CurrentGroupId;
        public static Posts CurrentViewingPost;
        public static bool IsDemoQuickTour;
        public static bool isShowRating;
        public static string zwibblerTest;
        public static List<DrawingMedia> zwibblerSnapshots = new List<DrawingMedia>();

        /// <summary>
        /// The recipients picked for the post, album or event being made; the pickers add to it
        /// and the editors read it.
        /// </summary>
        public static List<PostGroupList> _postGroupList = new List<PostGroupList>();

        /// <summary>
        /// The side menu's headers as last built, with whether each was expanded.
        /// </summary>
        public static List<TrayHedeaderItem> _expandCommanlistHeaderItem = new List<TrayHedeaderItem>();

        /// <summary>
        /// The person picked, or found by search, to sign up for a task of the open event.
        /// </summary>
        public static SignupPickerUser SignupPickerUser = new SignupPickerUser();
        public static SignupPickerUser SignupPickerSearchedUser = new SignupPickerUser();

        /// <summary>
        /// The stored announcement that the announcement editor opens.
        /// </summary>
        public static Posts _announcementItem;

        /// <summary>
        /// The display's size in pixels.
        /// </summary>
        public static global::Android.Graphics.Point _screenSize
        {
            get
            {
                var metrics = Application.Context.Resources.DisplayMetrics;
                return new global::Android.Graphics.Point(metrics.WidthPixels, metrics.HeightPixels);
            }
        }

        /// <summary>
        /// The aspect ratio that the crop screen keeps for the picture picked after SetCropImage.
        /// </summary>
        public static int CropAspectX = 1;
        public static int CropAspectY = 1;

        /// <summary>
        /// One more than the highest row type HomeNewAdpter.GetItemViewTypeForAll gives (33).
        /// </summary>
        public const int HomeViewTypeCount = 34;

        /// <summary>
        /// The post types HomeNewAdpter has a row layout for; other types are left out of lists
        /// that it draws.
        /// </summary>
        public static List<string> validPostTypes = new List<string>
        {
            "text", "image", "announcement", "notice", "portfolio", "milestonePost", "groupWelcomePost", "objectMetadataPost", "comment",
            "assignment", "assignmentnotification", "assignmentResponse", "assignmentResponseReject", "assignmentResponseApprove", "assignmentTeacherFeedback",
            "memberVerificationPost", "friendship", "newGroupMemberNotification", "welcomeNewGroupMembers", "calendarentry", "profilePictureUpdatePost",
            "FlagInappropriate", "flagnotification", "friendAggr", "albumNotificationPost", "recommendedUserJoinedPost", "profileupdate",
            "webhookCarousel2", "webhook2", "documentPost", "behaviorSummaryPost",
        };

        static readonly Dictionary<string, string> mimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".png", "image/png" }, { ".gif", "image/gif" }, { ".bmp", "image/bmp" },
            { ".webp", "image/webp" }, { ".heic", "image/heic" }, { ".mp4", "video/mp4" }, { ".3gp", "video/3gpp" }, { ".mov", "video/quicktime" },
            { ".mp3", "audio/mpeg" }, { ".m4a", "audio/mp4" }, { ".aac", "audio/aac" }, { ".wav", "audio/x-wav" }, { ".pdf", "application/pdf" },
            { ".doc", "application/msword" }, { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" }, { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".ppt", "application/vnd.ms-powerpoint" }, { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { ".txt", "text/plain" },
        };

        public enum CountryName
        {
            singapore,
        }

        public enum TabType
        {
            MyLibrary,
        }

        public enum AssignmentTabType
        {
        }

        public enum DashboardType
        {
            Sent,
        }

        public enum CallApiType
        {
            UserSubscription,
        }

        public static void CustomToast(Activity activity, string message)
        {
            Toast.MakeText(activity, message, ToastLength.Long).Show();
        }

        public static void CustomToastShort(Activity activity, string message)
        {
            Toast.MakeText(activity, message, ToastLength.Short).Show();
        }

        /// <summary>
        /// A progress dialog with the message, already showing; the caller dismisses it.
        /// </summary>
        public static ProgressDialog GetProgressDialog(Activity activity, string message)
        {
            var dialog = new ProgressDialog(activity);
            dialog.SetMessage(message);
            dialog.SetCancelable(false);
            dialog.Show();
            return dialog;
        }

        public static void EnterAnim(this Activity activity)
        {
            activity.OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
        }

        public static void ExitAnim(Activity activity)
        {
            activity.OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
        }

        public static void DialogAnim(Activity activity)
        {
            activity.OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_out);
        }

        public static void SetMixpanelPeople(SolderelMixpanel mixpanel)
        {
            if (mixpanel != null && Comman.Profile != null)
            {
                mixpanel.Identify();
            }
        }

        /// <summary>
        /// The version the user chose not to update to; the update prompt skips it.
        /// </summary>
        public static int GetLastServiceCurVersion()
        {
            return lastServiceCurVersion;
        }

        public static void SetLastServiceCurVersion(int version)
        {
            lastServiceCurVersion = version;
        }

        public static void SetbloomzPlannedOutage(string text)
        {
            plannedOutage = text ?? string.Empty;
        }

        public static string GetbloomzPlannedOutage()
        {
            return plannedOutage;
        }

        public static void SetbloomzNotifications(string text)
        {
            outageNotifications = text ?? string.Empty;
        }

        /// <summary>
        /// Shows the outage banner at the top of the screen while an outage text is stored; the
        /// text is the server's outage answer, or its message when that is JSON.
        /// </summary>
        public static void SetOutageToolTip(Activity activity)
        {
            var text = !string.IsNullOrWhiteSpace(plannedOutage) ? plannedOutage : outageNotifications;
            if (string.IsNullOrWhiteSpace(text) || !(activity.FindViewById(global::Android.Resource.Id.Content) is ViewGroup content) || !(content.GetChildAt(0) is ViewGroup screen))
            {
                return;
            }
            try
            {
                text = Newtonsoft.Json.Linq.JObject.Parse(text).GetWithDefault("message", text);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
            }
            var banner = activity.FindViewById<TextView>(Resource.Id.txtOutageToolTip);
            if (banner == null)
            {
                banner = new TextView(activity) { Id = Resource.Id.txtOutageToolTip };
                screen.AddView(banner, 0);
            }
            banner.Text = text;
            banner.Visibility = ViewStates.Visible;
        }

        public static void RemoveOutageToolTip(Activity activity, bool isPlanned)
        {
            if (isPlanned)
            {
                plannedOutage = string.Empty;
            }
            var banner = activity.FindViewById<TextView>(Resource.Id.txtOutageToolTip);
            if (banner != null)
            {
                (banner.Parent as ViewGroup)?.RemoveView(banner);
            }
        }

        /// <summary>
        /// Shows the time zone note while the device's time zone differs from the profile's.
        /// </summary>
        public static void ToggleTimeZoneToolTip(Activity activity)
        {
            var note = activity.FindViewById<TextView>(Resource.Id.txtTimeZoneToolTip);
            if (note == null)
            {
                return;
            }
            var profileZone = Comman.Profile?.DefaultTimezone;
            note.Visibility = !string.IsNullOrEmpty(profileZone) && profileZone != Comman.RenameTimeZone("") ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Ends the session on this device: the tokens and the profile go; clearData empties the
        /// local database, signOutSavedAccount keeps this account among the saved ones without its
        /// session, so the saved accounts show it as signed out.
        /// </summary>
        public static async Task Logout(bool clearData, bool signOutSavedAccount)
        {
            await Task.Run(() =>
            {
                var profileId = Comman.Profile?.ProfileId;
                if (signOutSavedAccount && profileId != null)
                {
                    var saved = Settings.Instance.lstSwitchProfile;
                    saved.FindAll(p => p.ProfileId == profileId).ForEach(p => p.ProfileAuthToken = string.Empty);
                    Settings.Instance.lstSwitchProfile = null;
                    Settings.Instance.lstSwitchProfile = saved;
                }
                Comman.SetLogout(true);
                Comman.AuthToken = string.Empty;
                Comman.DemoAuthToken = string.Empty;
                Settings.Instance.Profile = string.Empty;
                Comman.Profile = null;
                IsDemo = false;
                if (clearData)
                {
                    SQLClient.Instance.DeleteAllData();
                }
            });
        }

        /// <summary>
        /// Removes the folder that photos taken in the app are saved to.
        /// </summary>
        public static void DeleteBloomPhotoDirectory()
        {
            var dir = Application.Context.GetExternalFilesDir(global::Android.OS.Environment.DirectoryPictures);
            if (dir != null && Directory.Exists(dir.AbsolutePath))
            {
                Directory.Delete(dir.AbsolutePath, true);
            }
        }

        public static void UnbindDrawables(View view)
        {
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    UnbindDrawables(group.GetChildAt(i));
                }
            }
        }

        /// <summary>
        /// Saves the photos at the urls into the Downloads folder as fileName, fileName-2, …
        /// </summary>
        public static async void DownloadPhotos(Activity activity, List<string> urls, string fileName)
        {
            try
            {
                for (int i = 0; i < urls.Count; i++)
                {
                    await Download(urls[i], i == 0 ? fileName : Path.GetFileNameWithoutExtension(fileName) + "-" + (i + 1) + Path.GetExtension(fileName));
                }
                CustomToastShort(activity, "Saved to Downloads");
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "DownloadPhotos", ex);
            }
        }

        public static async void DownloadFile(string url, string fileName, Activity activity)
        {
            try
            {
                await Download(url, fileName);
                CustomToastShort(activity, "Saved to Downloads");
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "DownloadFile", ex);
            }
        }

        public static void DownloadFile(global::Android.Net.Uri uri, string fileName, Activity activity)
        {
            DownloadFile(uri?.ToString(), fileName, activity);
        }

        public static async Task DownloadVideoAsync(Activity activity, string fileName)
        {
            try
            {
                await Download(DownloadFileUrl, fileName);
                CustomToastShort(activity, "Saved to Downloads");
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "DownloadVideoAsync", ex);
            }
        }

        static async Task Download(string url, string fileName)
        {
            var dir = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            Directory.CreateDirectory(dir);
            using (var client = new HttpClient())
            {
                File.WriteAllBytes(Path.Combine(dir, fileName), await client.GetByteArrayAsync(url));
            }
        }

        /// <summary>
        /// Opens a student's profile screen (portfolio, awards, …) once the profile is loaded.
        /// </summary>
        public static async Task CallStudentDetailsActivityAsync(Activity activity, string groupId, string studentId, string studentName, bool isDemo, int tabPosition, bool isChild, bool isFromNotification, bool isShowTabs, int unreadCount, int pointBalance, bool isOwnProfile)
        {
            try
            {
                await APIClient.Instance.GetProfile(studentId, isDemo, string.IsNullOrEmpty(groupId) ? null : groupId);
                OpenMemberDetails(activity, studentId, studentName, groupId);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "CallStudentDetailsActivityAsync", ex);
            }
        }

        /// <summary>
        /// Opens another member's details screen once their profile is loaded.
        /// </summary>
        public static async Task CallMemberDetailsAndProfileActivityAsync(Activity activity, string memberId, string memberName)
        {
            try
            {
                await APIClient.Instance.GetProfile(memberId, IsDemo);
                OpenMemberDetails(activity, memberId, memberName, string.Empty);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "CallMemberDetailsAndProfileActivityAsync", ex);
            }
        }

        static void OpenMemberDetails(Activity activity, string memberId, string memberName, string groupId)
        {
            if (!IsActivityNotFinished(activity))
            {
                return;
            }
            var intent = new Intent(activity, typeof(MemberDetailsActivity));
            intent.PutExtra("MemberId", memberId);
            intent.PutExtra("MemberName", memberName);
            intent.PutExtra("GroupId", groupId);
            activity.StartActivity(intent);
        }

        /// <summary>
        /// The device's Android id; the server reads it from the Device-Signature header.
        /// </summary>
        public static string GetDeviceID()
        {
            return global::Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
        }

        /// <summary>
        /// An award's local date and time of day as Unix time in milliseconds.
        /// </summary>
        public static long GetAwardTime(string date, string time)
        {
            var local = DateTime.Parse(date + " " + time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);
            return new DateTimeOffset(local).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// False once the activity is gone or finishing, so late callbacks leave its views alone.
        /// </summary>
        public static bool IsActivityNotFinished(Activity activity)
        {
            return activity != null && !activity.IsFinishing && !activity.IsDestroyed;
        }

        /// <summary>
        /// "1 file", "2 files": the count, then the singular label with an "s" unless the count is 1.
        /// </summary>
        public static string GetCountString(long count, string label)
        {
            return string.Format("{0} {1}{2}", count, label, count == 1 ? string.Empty : "s");
        }

        /// <summary>
        /// "#RGB", "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static bool IsValidHexColor(string color)
        {
            return !string.IsNullOrEmpty(color) && Regex.IsMatch(color, "^#([0-9A-Fa-f]{3}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})$");
        }

        /// <summary>
        /// The colour a side menu row is drawn in: the group's own colour when it is a full hex
        /// colour, else the app colour.
        /// </summary>
        public static string SideMenuColorCode(string color)
        {
            return IsValidHexColor(color) && color.Length > 6 ? color : Comman.DefaultAppColor;
        }

        /// <summary>
        /// A play position as "m:ss", or "h:mm:ss" from an hour on.
        /// </summary>
        public static string MilliSecondsToTimer(long milliseconds)
        {
            var time = TimeSpan.FromMilliseconds(Math.Max(0, milliseconds));
            return time.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds) : string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static double GetUnixtimeStamp(DateTime date)
        {
            return (date.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
        }

        public static string generateID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// How long ago a time was, as a chat shows it: "Just now", "5 min ago", "2 hr ago",
        /// "Yesterday", then the date. isUtc says the time is in UTC rather than local time.
        /// </summary>
        public static string GetRelativeTime(DateTime time, bool isUtc)
        {
            var local = isUtc ? DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime() : time;
            var ago = DateTime.Now - local;
            if (ago.TotalMinutes < 1)
            {
                return "Just now";
            }
            if (ago.TotalHours < 1)
            {
                return string.Format("{0} min ago", (int)ago.TotalMinutes);
            }
            if (local.Date == DateTime.Today)
            {
                return string.Format("{0} hr ago", (int)ago.TotalHours);
            }
            if (local.Date == DateTime.Today.AddDays(-1))
            {
                return "Yesterday";
            }
            return local.ToString("MMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text of a post's HTML as it is shown: line breaks for br, p, div and li, the tags
        /// dropped and the entities decoded.
        /// </summary>
        public static global::Android.Text.ISpanned GetTextFromhtml(string html)
        {
            var text = html ?? string.Empty;
            try
            {
                text = Regex.Replace(text, "<br\\s*/?>|</p>|</div>|</li>", "\n", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, "<[^>]*>", string.Empty);
                text = WebUtility.HtmlDecode(text).Trim('\n');
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "GetTextFromhtml", ex);
            }
            return new global::Android.Text.SpannableString(text);
        }

        /// <summary>
        /// The markup between "&lt;iframe" and "&lt;/iframe&gt;" of the first embedded video, so the
        /// caller can replace the whole iframe; empty when there is none.
        /// </summary>
        public static string GetEmbeddedVideoLink(string html)
        {
            var match = Regex.Match(html ?? string.Empty, "<iframe(.*?)</iframe>", RegexOptions.Singleline);
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        /// <summary>
        /// Only images can be uploaded as a profile photo.
        /// </summary>
        public static bool isValidFileToUpload(string mimeType)
        {
            return !string.IsNullOrEmpty(mimeType) && mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The mime type of a file from its extension; null when the extension is not known.
        /// </summary>
        public static string GetMimeType(Context context, global::Android.Net.Uri uri)
        {
            if (uri == null)
            {
                return null;
            }
            return mimeTypes.TryGetValue(Path.GetExtension(uri.Path ?? string.Empty), out var mimeType) ? mimeType : null;
        }

        /// <summary>
        /// A Uri for a local path, or the parsed address when it already has a scheme.
        /// </summary>
        public static global::Android.Net.Uri GetUri(string path)
        {
            if (!string.IsNullOrEmpty(path) && path.Contains("://"))
            {
                return global::Android.Net.Uri.Parse(path);
            }
            return global::Android.Net.Uri.FromFile(new Java.IO.File(path));
        }

        public static string GetPhoneNumberInDigits(string phoneNumber)
        {
            return new string((phoneNumber ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// A phone number has 7 to 15 digits.
        /// </summary>
        public static bool IsPhoneNumner(string digits)
        {
            return !string.IsNullOrEmpty(digits) && Regex.IsMatch(digits, "^[0-9]{7,15}$");
        }

        /// <summary>
        /// The rating prompt is offered only to a signed-in user of a real (not demo) session whose
        /// profile allows it.
        /// </summary>
        public static bool CanShowRating(bool isDemo)
        {
            return !isDemo && !IsDemo && Comman.Profile != null && Comman.Profile.CanShowRateTheApp;
        }

        /// <summary>
        /// Opens the gallery for one picture (request 1000); the crop screen then keeps aspectX:aspectY.
        /// </summary>
        public static void SetCropImage(Activity activity, int aspectX, int aspectY)
        {
            try
            {
                CropAspectX = aspectX;
                CropAspectY = aspectY;
                var intent = new Intent(Intent.ActionPick);
                intent.SetType("image/*");
                activity.StartActivityForResult(intent, 1000);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetCropImage", ex);
            }
        }

        /// <summary>
        /// The role lists a group offers by kind of post: events for "Calendarentry", messages for
        /// "Message", posts otherwise.
        /// </summary>
        static List<RecipientRole> GroupRecipientRoles(Groups group, string postType)
        {
            if (group == null)
            {
                return new List<RecipientRole>();
            }
            if ("Calendarentry".Equals(postType, StringComparison.OrdinalIgnoreCase))
            {
                return group.eventRecipientRole;
            }
            if ("Message".Equals(postType, StringComparison.OrdinalIgnoreCase))
            {
                return group.messageRecipientRole;
            }
            return group.postRecipientRoles;
        }

        /// <summary>
        /// The roles of the group that a new post of this type goes to: those the group marks as
        /// selected.
        /// </summary>
        public static List<RecipientRole> GetRecipientTypes(Groups group, string postType)
        {
            return GroupRecipientRoles(group, postType).Where(r => r.selected).ToList();
        }

        public static RecipientRole GetParentRecipientType(Groups group, string postType)
        {
            return GroupRecipientRoles(group, postType).FirstOrDefault(r => "Parent".Equals(r.id, StringComparison.OrdinalIgnoreCase)) ?? new RecipientRole { id = "Parent", displayName = "Parents", selected = true };
        }

        public static RecipientRole GetStudentRecipientType(Groups group, string postType)
        {
            return GroupRecipientRoles(group, postType).FirstOrDefault(r => "Student".Equals(r.id, StringComparison.OrdinalIgnoreCase)) ?? new RecipientRole { id = "Student", displayName = "Students", selected = true };
        }

        /// <summary>
        /// Images are not downloaded here: the view shows the placeholder and keeps the URL in its
        /// Tag, where an image loader would pick it up.
        /// </summary>
        public static void SetImageUrl(Context context, string url, int size, int placeholderResId, ImageView imageView)
        {
            try
            {
                if (imageView == null)
                {
                    return;
                }
                imageView.SetImageResource(placeholderResId);
                imageView.Tag = url;
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetImageUrl", ex);
            }
        }

        public static void SetImageUrl(Context context, string url, int size, ImageView imageView)
        {
            try
            {
                if (imageView != null)
                {
                    imageView.Tag = url;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetImageUrl", ex);
            }
        }

        public static void SetRoundImageUrl(Context context, string url, int size, int placeholderResId, ImageView imageView)
        {
            SetImageUrl(context, url, size, placeholderResId, imageView);
        }

        public static void SetRemoteImage(ImageView imageView, string url, int size)
        {
            SetImageUrl(imageView?.Context, url, size, imageView);
        }

        /// <summary>
        /// Shows a drawable of the app in the view; it replaces any image URL the view held.
        /// </summary>
        public static void SetRoundImageResourceDrawable(Context context, int size, int resId, ImageView imageView, bool withBorder = true)
        {
            try
            {
                if (imageView == null)
                {
                    return;
                }
                imageView.SetImageResource(resId);
                imageView.Tag = null;
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetRoundImageResourceDrawable", ex);
            }
        }

        /// <summary>
        /// A member who has not been welcomed yet is highlighted on the new-members card.
        /// </summary>
        public static void SetRecentlyJoinGroupMemberPostBackGroundColor(Context context, View view, PostsRecentlyJoinedGroupMembers member)
        {
            try
            {
                if (view == null || member == null)
                {
                    return;
                }
                view.SetBackgroundColor(context.Resources.GetColor(member.Welcomed ? Resource.Color.recently_joined_member_welcomed_bg : Resource.Color.recently_joined_member_bg));
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetRecentlyJoinGroupMemberPostBackGroundColor", ex);
            }
        }

        /// <summary>
        /// The notice shown in place of an unverified group's content; its llLeaveEvent row starts
        /// hidden and the caller shows it when the user may leave.
        /// </summary>
        public static View UnVerifiedView(Activity activity, Groups group)
        {
            try
            {
                var view = new LinearLayout(activity) { Orientation = Orientation.Vertical };
                view.AddView(new TextView(activity) { Text = activity.Resources.GetString(Resource.String.unverified_group_message) });
                var leave = new LinearLayout(activity) { Id = Resource.Id.llLeaveEvent, Visibility = ViewStates.Gone };
                leave.AddView(new TextView(activity) { Text = string.Format(activity.Resources.GetString(Resource.String.leave_unverified_group), Validations.GetGroupTypeName(group?.Type, group?.subType).ToLower()) });
                view.AddView(leave);
                return view;
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "UnVerifiedView", ex);
            }
            return null;
        }

        /// <summary>
        /// Uploads the file into the album; the new photo's id, or empty when the upload failed.
        /// </summary>
        public static async Task<string> UploadFileAsync(Activity activity, global::Android.Net.Uri uri, string albumId, bool isDemo)
        {
            var photo = await UploadAsync(activity, uri, albumId, isDemo);
            return photo?.Id ?? string.Empty;
        }

        /// <summary>
        /// Uploads the file (a profile photo); its id and URL, or null when the upload failed.
        /// </summary>
        public static Task<UploadedPhotoInfo> UploadFileAndGetPhotoInfoAsync(Activity activity, global::Android.Net.Uri uri)
        {
            return UploadAsync(activity, uri, null, IsDemo);
        }

        static async Task<UploadedPhotoInfo> UploadAsync(Activity activity, global::Android.Net.Uri uri, string albumId, bool isDemo)
        {
            try
            {
                var path = uri?.Path;
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return null;
                }
                using (var stream = File.OpenRead(path))
                {
                    var fileInfo = new UploadFileInfo
                    {
                        AlbumId = albumId,
                        FileName = Path.GetFileName(path),
                        MimeType = GetMimeType(activity, uri) ?? "application/octet-stream",
                        IsDemo = isDemo,
                        FileContent = new StreamContent(stream),
                    };
                    var response = await UploadManager.UploadFileAsyc(fileInfo, activity);
                    if (response != null && "success".Equals(response.Status, StringComparison.OrdinalIgnoreCase))
                    {
                        return response.Data;
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "UploadAsync", ex);
            }
            return null;
        }

        public static int DpToPixels(int dp)
        {
            return (int)Math.Round(dp * Application.Context.Resources.DisplayMetrics.Density);
        }

        public static void SetUnderLineInText(TextView textView, string text)
        {
            try
            {
                var content = new global::Android.Text.SpannableString(text ?? string.Empty);
                content.SetSpan(new global::Android.Text.Style.UnderlineSpan(), 0, content.Length(), global::Android.Text.SpanTypes.ExclusiveExclusive);
                textView.TextFormatted = content;
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetUnderLineInText", ex);
            }
        }

        /// <summary>
        /// Shows the picked recipients (_postGroupList) in container as name chips, in rows (kept
        /// in rows) no wider than layoutWidth; with canRemove a tapped chip drops its recipient.
        /// </summary>
        public static void SetRecipientList(Activity activity, LinearLayout container, LinearLayout[] rows, int layoutWidth, bool canRemove)
        {
            try
            {
                if (container == null)
                {
                    return;
                }
                container.RemoveAllViews();
                int row = -1;
                int rowWidth = 0;
                foreach (var recipient in _postGroupList.ToList())
                {
                    var chip = new TextView(activity) { Text = recipient.name };
                    chip.SetPadding(DpToPixels(8), DpToPixels(4), DpToPixels(8), DpToPixels(4));
                    int chipWidth = (int)chip.Paint.MeasureText(chip.Text) + DpToPixels(20);
                    if (row < 0 || (layoutWidth > 0 && rowWidth > 0 && rowWidth + chipWidth > layoutWidth))
                    {
                        if (row + 1 >= rows.Length)
                        {
                            break;
                        }
                        row++;
                        rows[row] = new LinearLayout(activity) { Orientation = Orientation.Horizontal };
                        container.AddView(rows[row]);
                        rowWidth = 0;
                    }
                    if (canRemove)
                    {
                        chip.Click += (sender, e) =>
                        {
                            _postGroupList.Remove(recipient);
                            SetRecipientList(activity, container, rows, layoutWidth, canRemove);
                        };
                    }
                    rows[row].AddView(chip);
                    rowWidth += chipWidth;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "SetRecipientList", ex);
            }
        }

        /// <summary>
        /// Clears the notification of that kind when its screen is opened.
        /// </summary>
        public static void ClearNotification(NotificationType type, Context context)
        {
            try
            {
                var manager = (NotificationManager)(context ?? Application.Context).GetSystemService(Context.NotificationService);
                manager?.Cancel((int)type);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "ClearNotification", ex);
            }
        }

        /// <summary>
        /// Reloads the signed-in user's contacts of the tab ("showall", …); APIClient's
        /// UpdateContactData tells the pickers.
        /// </summary>
        public static async void GetContacts(Activity activity, string tabType)
        {
            try
            {
                if (Comman.Profile != null && IsActivityNotFinished(activity))
                {
                    await APIClient.Instance.GetContactsAsync(tabType, Comman.Profile.ProfileId, IsDemo, null, false);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "GetContacts", ex);
            }
        }

        /// <summary>
        /// Starts inviting people into the group (InviteGroupActivity) in one of the roles it may
        /// invite; the caller gets Result.Ok (RequestCodes.GroupRole) once the invitations are sent.
        /// </summary>
        public static void InviteGroupRoleTypeActivity(Activity activity, List<GroupInvitableRoles> roles, string groupId, string groupTitle, string groupType, string fromActivity)
        {
            try
            {
                var intent = new Intent(activity, typeof(InviteGroupActivity));
                intent.PutExtra("GroupId", groupId);
                intent.PutExtra("GroupTitle", groupTitle);
                intent.PutExtra("GroupType", groupType);
                intent.PutExtra("GroupInvitableRoles", (roles ?? new List<GroupInvitableRoles>()).Serialize());
                intent.PutExtra("FromActivity", fromActivity);
                activity.StartActivityForResult(intent, (int)Constants.RequestCodes.GroupRole);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "InviteGroupRoleTypeActivity", ex);
            }
        }

        /// <summary>
        /// The files a picker (request 1000) returned, each as a path on the device: a file uri's
        /// own path, a content uri's file copied into the cache folder under its display name.
        /// isVideo, isDocument and isAudio name the kind picked; they only give the extension of
        /// a copy whose content has no name. Of a multiple pick, the result's uri is listed.
        /// </summary>
        public static List<UploadVideoPhotoFile> MakeUploadVideoPhotoFileListDefault(Activity activity, bool isVideo, Intent data, bool isDocument = false, bool isAudio = false, bool isMultiple = false)
        {
            var files = new List<UploadVideoPhotoFile>();
            try
            {
                // A camera capture comes back without data; its photo is where AddPhotoDialog asked
                // the camera to write it.
                var uri = data?.Data ?? AddPhotoDialog.selectedImageUri;
                if (uri == null)
                {
                    return files;
                }
                var path = "content".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase) ? CopyContentToCache(activity, uri, isVideo ? ".mp4" : isAudio ? ".m4a" : isDocument ? string.Empty : ".jpg") : uri.Path;
                if (!string.IsNullOrEmpty(path))
                {
                    files.Add(new UploadVideoPhotoFile { UriPath = path });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "MakeUploadVideoPhotoFileListDefault", ex);
            }
            return files;
        }

        static string CopyContentToCache(Context context, global::Android.Net.Uri uri, string extension)
        {
            string name = null;
            using (var cursor = context.ContentResolver.Query(uri, new[] { "_display_name" }, null, null, null))
            {
                if (cursor != null && cursor.MoveToFirst())
                {
                    name = cursor.GetString(0);
                }
            }
            var target = Path.Combine(context.CacheDir.AbsolutePath, string.IsNullOrEmpty(name) ? generateID() + extension : Path.GetFileName(name));
            using (var input = context.ContentResolver.OpenInputStream(uri))
            using (var output = File.Create(target))
            {
                input.CopyTo(output);
            }
            return target;
        }

        /// <summary>
        /// The picture at uri scaled down to fit maxWidth × maxHeight and saved as a JPEG (at
        /// outputPath, else in the cache folder); uri itself when it fits already or is no picture.
        /// </summary>
        public static global::Android.Net.Uri getResizeImagePath(Context context, global::Android.Net.Uri uri, int maxWidth, int maxHeight, string outputPath)
        {
            try
            {
                var path = uri?.Path;
                var options = new global::Android.Graphics.BitmapFactory.Options { InJustDecodeBounds = true };
                global::Android.Graphics.BitmapFactory.DecodeFile(path, options);
                if (options.OutWidth <= 0 || options.OutHeight <= 0 || (options.OutWidth <= maxWidth && options.OutHeight <= maxHeight))
                {
                    return uri;
                }
                var scale = Math.Min((float)maxWidth / options.OutWidth, (float)maxHeight / options.OutHeight);
                var bitmap = global::Android.Graphics.BitmapFactory.DecodeFile(path);
                var scaled = global::Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, Math.Max(1, (int)(options.OutWidth * scale)), Math.Max(1, (int)(options.OutHeight * scale)), true);
                var target = outputPath ?? Path.Combine(context.CacheDir.AbsolutePath, "resized_" + generateID() + ".jpg");
                using (var stream = File.Create(target))
                {
                    scaled.Compress(global::Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, stream);
                }
                bitmap.Recycle();
                scaled.Recycle();
                return GetUri(target);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "getResizeImagePath", ex);
            }
            return uri;
        }

        /// <summary>
        /// Offers the first product the server lets the user buy (v1/products) through Google
        /// Play; a paid purchase is recorded by InAppPurchase, which closes dialog when one is
        /// given, and the subscription is then reloaded for CallApiType.UserSubscription.
        /// </summary>
        public static async void GetPurchaseProduct(Activity activity, Dialog dialog, CallApiType callApiType)
        {
            try
            {
                var response = await APIClient.Instance.GetProductsDataFromURL(null, IsDemo);
                var product = response?.Data?.Products?.FirstOrDefault(p => p.CanPurchase && !string.IsNullOrEmpty(p.PpId));
                if (product == null)
                {
                    return;
                }
                var purchase = new InAppPurchase(activity, dialog, product.PpId, string.IsNullOrEmpty(product.ProdType) ? global::Android.BillingClient.Api.BillingClient.ProductType.Subs : product.ProdType);
                purchase.ActionConnected += () => LaunchBillingFlow(activity, purchase, product.PpId);
                purchase.ActionDownloaded += async (bought) =>
                {
                    if (callApiType == CallApiType.UserSubscription)
                    {
                        await APIClient.Instance.GetUserSubscriptions();
                    }
                };
                await purchase.StartSetup();
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "GetPurchaseProduct", ex);
            }
        }

        /// <summary>
        /// Opens Google Play's purchase of the product; a subscription is bought with its last
        /// offer's token.
        /// </summary>
        static void LaunchBillingFlow(Activity activity, InAppPurchase purchase, string productId)
        {
            try
            {
                purchase._selectedProduct = purchase._InAppProducts?.FirstOrDefault(p => p.ProductId == productId);
                if (purchase._selectedProduct == null)
                {
                    return;
                }
                var builder = global::Android.BillingClient.Api.BillingFlowParams.ProductDetailsParams.NewBuilder().SetProductDetails(purchase._selectedProduct);
                var offers = purchase._selectedProduct.GetSubscriptionOfferDetails();
                if (offers != null && offers.Count > 0)
                {
                    builder.SetOfferToken(offers[offers.Count - 1].OfferToken);
                }
                var flowParams = global::Android.BillingClient.Api.BillingFlowParams.NewBuilder().SetProductDetailsParamsList(new List<global::Android.BillingClient.Api.BillingFlowParams.ProductDetailsParams> { builder.Build() }).Build();
                purchase._serviceConnection.LaunchBillingFlow(activity, flowParams);
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "LaunchBillingFlow", ex);
            }
        }

        /// <summary>
        /// Download credits were bought: the profile is reloaded for the new balance, which the
        /// user is then shown.
        /// </summary>
        public static async void DownloadReady(Activity activity, global::Android.BillingClient.Api.Purchase purchase)
        {
            try
            {
                await APIClient.Instance.RefreshProfileAsync(IsDemo);
                if (IsActivityNotFinished(activity) && Comman.Profile?.CreditsData != null)
                {
                    activity.RunOnUiThread(() => CustomToastShort(activity, string.Format("{0} Download credits available", Comman.Profile.CreditsData.CreditsBalance)));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("Util", "DownloadReady", ex);
            }
        }
    }
}
