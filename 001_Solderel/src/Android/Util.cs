using System;
using Android.App;

namespace Solderel.Android
{
    /// <summary>
    /// App-wide helpers and flags shared by the screens and the REST client.
    /// </summary>
    public static class Util
    {
        public static bool IsDemo { get; set; }
        public static string RoleStudent = "Student";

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
    }
}
