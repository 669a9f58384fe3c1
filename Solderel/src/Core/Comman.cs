using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Newtonsoft.Json.Linq;
using Solderel.Android;

namespace Solderel.Core
{
    /// <summary>
    /// Shared state and helpers: the server addresses (from Settings), the signed-in session
    /// (tokens in the preference file, the profile as JSON in Settings.Profile), crash and log
    /// reporting, and date formatting.
    /// </summary>
    public static class Comman
    {
        static Profile _profile;

        public static bool IsDebug = false;
        public static string DefaultAppColor = "#2A9FD8";
        public static string DefaultAppFontColor = "#FFFFFF";
        public static Dictionary<MixpanelEvents, MixpanelEventLog> DicMixPanelEvents = new Dictionary<MixpanelEvents, MixpanelEventLog>();

        public static int ExpireAnnouncementCount;
        public static bool canAddPhotos;
        public static bool GroupCanAddPhotos;
        public static List<AiMessageSuggestionsData> aiMessageSuggestionsData = new List<AiMessageSuggestionsData>();
        public static List<AiPrompt> aiPromptslst = new List<AiPrompt>();
        public static int draftCountGroup;
        public static int templateCountGroup;
        public static int scheduledPostsCountGroup;
        public static int reviewablePostsCountGroup;
        static int draftCount, templateCount, scheduledPostsCount, reviewablePostsCount, discardedPostsCount;
        public static bool CanUndoAward;
        public static bool IsNotLoadAllTab;
        public static bool IsComeFromDeepLink;
        public static bool AppInBackground;
        public static Activity BgActivity;
        public static string InvitationCode;
        public static JObject InvitationCodeValidRes;
        public static List<SwitchProfile> lstSwitchProfile = new List<SwitchProfile>();
        public static List<Posts> HomeUpdates = new List<Posts>();

        static ISharedPreferences Preferences
        {
            get { return Application.Context.GetSharedPreferences(Application.Context.PackageName, FileCreationMode.Private); }
        }

        public static string ServerURL
        {
            get { return Settings.Instance.ServerURL; }
        }

        public static string ServerAPIUrl
        {
            get { return ServerURL + "/api/"; }
        }

        public static string GetServerURL
        {
            get { return ServerURL; }
        }

        /// <summary>
        /// The demo server defaults to the configured server until a demo address is saved.
        /// </summary>
        public static string GetDemoServerURL
        {
            get { return ServerURL; }
        }

        public static string DemoServerURL
        {
            get { return Settings.Instance.GetDemoServerUrl; }
        }

        public static string DemoServerAPIUrl
        {
            get { return DemoServerURL + "/api/"; }
        }

        public static string AuthToken
        {
            get { return Preferences.GetString("AuthToken", string.Empty); }
            set { Preferences.Edit().PutString("AuthToken", value ?? string.Empty).Apply(); }
        }

        public static string DemoAuthToken
        {
            get { return Preferences.GetString("DemoAuthToken", string.Empty); }
            set { Preferences.Edit().PutString("DemoAuthToken", value ?? string.Empty).Apply(); }
        }

        /// <summary>
        /// Set once the user has picked a regional server, so the country prompt is not shown again.
        /// </summary>
        public static bool IsSetSingaporeURL
        {
            get { return Preferences.GetBoolean("IsSetSingaporeURL", false); }
            set { Preferences.Edit().PutBoolean("IsSetSingaporeURL", value).Apply(); }
        }

        /// <summary>
        /// The "islogout" flag of the default preferences: true until a sign-in clears it and again
        /// once Util.Logout runs, so a failed request that has already dropped the token does not
        /// count as a sign-out.
        /// </summary>
        public static bool IsLogout()
        {
            return global::Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetBoolean("islogout", true);
        }

        public static void SetLogout(bool isLogout)
        {
            global::Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().PutBoolean("islogout", isLogout).Commit();
        }

        /// <summary>
        /// The signed-in profile, read from Settings.Profile on first use. Setting null drops the
        /// cached copy so the next read takes the stored one; any other value is stored too.
        /// </summary>
        public static Profile Profile
        {
            get
            {
                if (_profile == null && !string.IsNullOrEmpty(Settings.Instance.Profile))
                {
                    _profile = Settings.Instance.Profile.Deserialize<Profile>();
                }
                return _profile;
            }
            set
            {
                _profile = value;
                if (value != null)
                {
                    Settings.Instance.Profile = value.Serialize();
                }
            }
        }

        public static bool IsNetworkAvailable
        {
            get
            {
                var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
                var networkInfo = connectivityManager?.ActiveNetworkInfo;
                return networkInfo != null && networkInfo.IsConnected;
            }
        }

        /// <summary>
        /// The x-bz-appToken header: a SHA-256 digest of the text that is sent as the body.
        /// </summary>
        public static string GenerateAppToken(JToken body)
        {
            return GenerateAppToken(body.ToString());
        }

        public static string GenerateAppToken(string payload)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(payload ?? string.Empty))).ToLowerInvariant();
            }
        }

        public static void MintException(string className, string clsMethod, Exception ex)
        {
            Console.Error.WriteLine("[{0}.{1}] {2}", className, clsMethod, ex);
        }

        public static void LogInsightException(Exception ex)
        {
            Console.Error.WriteLine("[Insight] {0}", ex);
        }

        public static void LoginExceptionFile(string message)
        {
            Console.Error.WriteLine("[Login] {0}", message);
        }

        /// <summary>
        /// Logs the message with the current time of day, to time the steps of a screen.
        /// </summary>
        public static void GetCurrentTimeStamp(string message)
        {
            Console.WriteLine("[{0:HH:mm:ss.fff}] {1}", DateTime.Now, message);
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Console.Error.WriteLine("[Assert] {0}", message);
            }
        }

        /// <summary>
        /// Parses a server date string; values without a zone are read as UTC.
        /// </summary>
        public static DateTime GetDateFromString(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        /// <summary>
        /// A server time as the UTC instant, for matching against other UTC times.
        /// </summary>
        public static DateTime DateConverter(string value)
        {
            return GetDateFromString(value);
        }

        public static string GetStringFromDate(DateTime date)
        {
            return date.ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The device's time zone id, or the given name when it is not empty.
        /// </summary>
        public static string RenameTimeZone(string timeZone)
        {
            return string.IsNullOrEmpty(timeZone) ? TimeZoneInfo.Local.Id : timeZone;
        }

        /// <summary>
        /// 1 → "1st", 2 → "2nd", 3 → "3rd", 11 to 13 → "th".
        /// </summary>
        public static string AddOrdinal(int num)
        {
            if (num <= 0)
            {
                return num.ToString();
            }
            switch (num % 100)
            {
                case 11:
                case 12:
                case 13:
                    return num + "th";
            }
            switch (num % 10)
            {
                case 1:
                    return num + "st";
                case 2:
                    return num + "nd";
                case 3:
                    return num + "rd";
                default:
                    return num + "th";
            }
        }

        /// <summary>
        /// Day numbers (0 = Sunday) as short names: [1, 3] → "Mon, Wed".
        /// </summary>
        public static string GetDayName(List<int> days)
        {
            if (days == null)
            {
                return string.Empty;
            }
            return string.Join(", ", days.Where(d => d >= 0 && d <= 6).Select(d => ((DayOfWeek)d).ToString().Substring(0, 3)));
        }

        /// <summary>
        /// The server's numeric message type as the app's type name.
        /// </summary>
        public static string GetMessageType(int messageType)
        {
            switch (messageType)
            {
                case 1:
                    return "image";
                case 2:
                    return "file";
                default:
                    return "text";
            }
        }

        /// <summary>
        /// A message's time as shown in a thread: the time of day for today, else the date.
        /// </summary>
        public static string lastMessageTime(DateTime localTime)
        {
            return localTime.Date == DateTime.Now.Date ? localTime.ToString("h:mm tt", CultureInfo.InvariantCulture) : localTime.ToString("MMM d", CultureInfo.InvariantCulture);
        }

        public static void SetdraftCount(int count)
        {
            draftCount = count;
        }

        public static void SettemplateCount(int count)
        {
            templateCount = count;
        }

        public static void SetScheduledPostsCount(int count)
        {
            scheduledPostsCount = count;
        }

        public static void SetReviewablePostsCount(int count)
        {
            reviewablePostsCount = count;
        }

        public static void SetDiscardedPostsCount(int count)
        {
            discardedPostsCount = count;
        }

        public static int GetDiscardedPostsCount()
        {
            return discardedPostsCount;
        }

        /// <summary>
        /// The stored group the screen shows: the activity's "GroupId" extra, else the group that
        /// the group screen last opened (Util.CurrentGroupId). Null when it is not stored.
        /// </summary>
        public static Groups SetGroupData(Context context)
        {
            try
            {
                var groupId = (context as Activity)?.Intent?.GetStringExtra("GroupId");
                if (string.IsNullOrEmpty(groupId))
                {
                    groupId = Solderel.Android.Util.CurrentGroupId;
                }
                if (!string.IsNullOrEmpty(groupId))
                {
                    return SQLClient.Instance.GetGroupById(groupId);
                }
            }
            catch (Exception ex)
            {
                MintException("Comman", "SetGroupData", ex);
            }
            return null;
        }
    }
}
