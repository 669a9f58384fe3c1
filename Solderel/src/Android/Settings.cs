/*
 * Keeps app-wide settings in the Android shared-preferences file named after the package, and
 * exposes each entry as a typed property on a shared instance that is created on first use. Every
 * persisted setter writes one key through a single editor made in the constructor, then calls
 * Apply at once. Apply updates the in-memory values right away and writes to disk in the
 * background. Most getters read straight from the preferences and fall back to an empty string,
 * false or 0. The exceptions are the server addresses, two entries kept as serialized text, a few
 * properties held only in memory, and a switch-profile list cached in a field after it first
 * loads.
 */
using Android.App;
using Android.Content;
using Solderel.Core;
using System;
using System.Collections.Generic;

namespace Solderel.Android
{
    /// <summary>
    /// Code that calls the public constructor directly gets an object backed by the same
    /// preferences file as Instance. That object has its own switch-profile cache and its own
    /// in-memory summary and goal values.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Read side of the store. Each getter asks it directly rather than keeping a copy in this
        /// class, apart from the switch-profile cache.
        /// </summary>
        private ISharedPreferences _sharedPreferences;
        /// <summary>
        /// A single editor is shared by all setters. Each setter puts one key and calls Apply right
        /// away, so no change waits for a later commit.
        /// </summary>
        private ISharedPreferencesEditor _sharedPreferencesEditor;
        /// <summary>
        /// Backing field for Instance. It is null until the first get, or until something assigns
        /// it.
        /// </summary>
        private static Settings _instance;
        /// <summary>
        /// Cache for lstSwitchProfile. It starts empty, and the getter takes an empty list to mean
        /// it has not been loaded yet.
        /// </summary>
        private List<SwitchProfile> _lstSwitchProfile = new List<SwitchProfile>();

        public Settings()
        {
            // The file is named after the package and opened in Private mode, so only this app's
            // user ID can read it. The editor is taken once, here, and reused by every setter
            // below.
            _sharedPreferences = Application.Context.GetSharedPreferences(Application.Context.PackageName, FileCreationMode.Private);
            _sharedPreferencesEditor = _sharedPreferences.Edit();
        }

        /// <summary>
        /// Built on the first get. The setter lets code replace the shared object, or set it to
        /// null. After null, the next get builds a new object, which reloads the switch-profile
        /// list from storage and starts with null summary and goal values.
        /// </summary>
        public static Settings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Settings();
                }

                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// Raw serialized text behind DrawerView, kept under the key DrawerViewString.
        /// </summary>
        public string DrawerViewString
        {
            get { return _sharedPreferences.GetString("DrawerViewString", string.Empty); }
            set
            {
                // A null assignment stores an empty string, so a later read returns the same empty
                // string as a key that was never set.
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("DrawerViewString", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("DrawerViewString", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Read-only. To change it, assign the serialized text to DrawerViewString.
        /// </summary>
        public DrawerView DrawerView
        {
            // Calls Deserialize on whatever DrawerViewString returns, including the empty string
            // when nothing has been saved. Changing the returned object is not written back to
            // storage.
            get { return DrawerViewString.Deserialize<DrawerView>(); }

        }

        /// <summary>
        /// The uiconstants, grouptypes and mediaResources entries are six separate keys, a version
        /// and a URL for each. Each setter applies on its own, so nothing in storage ties a version
        /// to its URL.
        /// </summary>
        public string uiconstantsVersion
        {
            get { return _sharedPreferences.GetString("uiconstantsVersion", string.Empty); }
            set
            {
                // A null version is stored as an empty string, which reads back the same as a
                // missing key.
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("uiconstantsVersion", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("uiconstantsVersion", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key string matches the property name exactly. Renaming either one without the other
        /// leaves the saved value under a key no longer read.
        /// </summary>
        public string uiconstantsURL
        {
            get { return _sharedPreferences.GetString("uiconstantsURL", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("uiconstantsURL", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("uiconstantsURL", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Same pattern as uiconstantsVersion: a string that reads as empty when absent and is
        /// stored as empty when set to null.
        /// </summary>
        public string grouptypesVersion
        {
            get { return _sharedPreferences.GetString("grouptypesVersion", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("grouptypesVersion", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("grouptypesVersion", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The URL for the grouptypes entry is stored apart from its version, under the key
        /// grouptypesURL.
        /// </summary>
        public string grouptypesURL
        {
            get { return _sharedPreferences.GetString("grouptypesURL", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("grouptypesURL", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("grouptypesURL", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The version for mediaResources. A missing or null value reads as an empty string, so
        /// callers cannot tell "never set" from "cleared".
        /// </summary>
        public string mediaResourcesVersion
        {
            get { return _sharedPreferences.GetString("mediaResourcesVersion", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("mediaResourcesVersion", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("mediaResourcesVersion", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The URL paired with mediaResourcesVersion, saved by its own Apply call.
        /// </summary>
        public string mediaResourcesURL
        {
            get { return _sharedPreferences.GetString("mediaResourcesURL", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("mediaResourcesURL", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("mediaResourcesURL", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is SharePhoto, without the Is prefix of the property. A missing key reads as
        /// false.
        /// </summary>
        public bool IsSharePhoto
        {
            get { return _sharedPreferences.GetBoolean("SharePhoto", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("SharePhoto", value);
                _sharedPreferencesEditor.Apply();
            }
        }
        /// <summary>
        /// The key is canAddAlbums, in lower camel case. A flag that was never stored reads as
        /// false.
        /// </summary>
        public bool CanAddAlbums
        {
            get { return _sharedPreferences.GetBoolean("canAddAlbums", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("canAddAlbums", value);
                _sharedPreferencesEditor.Apply();
            }
        }
        /// <summary>
        /// Kept as text, not a number. Null is stored as an empty string, and an empty string is
        /// also what a missing key returns.
        /// </summary>
        public string StudentGroupId
        {
            get { return _sharedPreferences.GetString("studentGroupId", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("studentGroupId", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("studentGroupId", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Group name saved next to StudentGroupId under its own key. Setting one does not update
        /// the other.
        /// </summary>
        public string StudentGroupName
        {
            get { return _sharedPreferences.GetString("studentGroupName", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("studentGroupName", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("studentGroupName", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Many ids are held in one string under mainquickLinkIds. This class does no splitting or
        /// joining; callers read and write the whole text.
        /// </summary>
        public string MainquickLinkIds
        {
            get { return _sharedPreferences.GetString("mainquickLinkIds", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("mainquickLinkIds", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("mainquickLinkIds", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The whole grade list is one string under classGradeList. How it is encoded is left to
        /// callers.
        /// </summary>
        public string ClassGradeList
        {
            get { return _sharedPreferences.GetString("classGradeList", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("classGradeList", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("classGradeList", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Stored under loginEmail. Assigning null clears it to an empty string rather than
        /// removing the key.
        /// </summary>
        public string LoginEmail
        {
            get { return _sharedPreferences.GetString("loginEmail", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("loginEmail", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("loginEmail", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// UI state kept as a single opaque string under attendanceUIState. A missing key reads as
        /// empty.
        /// </summary>
        public string AttendanceUIState
        {
            get { return _sharedPreferences.GetString("attendanceUIState", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("attendanceUIState", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("attendanceUIState", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is the property name as written. Null is stored as an empty string.
        /// </summary>
        public string TYMKLearnMoreUrl
        {
            get { return _sharedPreferences.GetString("TYMKLearnMoreUrl", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("TYMKLearnMoreUrl", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("TYMKLearnMoreUrl", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Title text paired with TYMKLearnMoreUrl. The two are saved by separate Apply calls.
        /// </summary>
        public string TYMKTitle
        {
            get { return _sharedPreferences.GetString("TYMKTitle", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("TYMKTitle", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("TYMKTitle", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        public string ServerURL
        {
            // Falls back to a fixed staging address when the key is absent. It reads as empty only
            // if an empty string was stored on purpose.
            get { return _sharedPreferences.GetString("ServerURL", "https://app-staging.example"); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("ServerURL", value);
                }
                else
                {
                    // Assigning null stores that same staging address rather than an empty string.
                    // So setting null and then reading returns the fallback, not null or empty.
                    _sharedPreferencesEditor.PutString("ServerURL", "https://app-staging.example");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// The key is dbPath. A null assignment stores string.Empty, which reads back as empty.
        /// </summary>
        public string DbPath
        {
            get { return _sharedPreferences.GetString("dbPath", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("dbPath", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("dbPath", string.Empty);
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Phone number kept as text under PrimaryPhone. Null is saved as an empty string.
        /// </summary>
        public string PrimaryPhone
        {
            get { return _sharedPreferences.GetString("PrimaryPhone", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("PrimaryPhone", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("PrimaryPhone", string.Empty);
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Stored under PrimaryEmail, separate from the loginEmail key used by LoginEmail. Writing
        /// one does not change the other.
        /// </summary>
        public string PrimaryEmail
        {
            get { return _sharedPreferences.GetString("PrimaryEmail", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("PrimaryEmail", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("PrimaryEmail", string.Empty);
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// The key is canAddCaption. Absent reads as false.
        /// </summary>
        public bool CanAddCaption
        {
            get { return _sharedPreferences.GetBoolean("canAddCaption", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("canAddCaption", value);
                _sharedPreferencesEditor.Apply();
            }
        }
        /// <summary>
        /// A string under captionUrl. Null becomes string.Empty.
        /// </summary>
        public string CaptionUrl
        {
            get { return _sharedPreferences.GetString("captionUrl", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("captionUrl", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("captionUrl", string.Empty);
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is canViewReports. A device that never stored it reads false.
        /// </summary>
        public bool CanViewReports
        {
            get { return _sharedPreferences.GetBoolean("canViewReports", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("canViewReports", value);
                _sharedPreferencesEditor.Apply();
            }
        }
        /// <summary>
        /// Both branches store the given number, so 0 is written as 0. A missing key also reads as
        /// 0, so a stored zero cannot be told apart from a value never set. Example: assigning 5
        /// and then 0 gives 0 on the next read.
        /// </summary>
        public int ClassCurrentPositiveScore
        {
            get { return _sharedPreferences.GetInt("classCurrentPositiveScore", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classCurrentPositiveScore", value);
                else
                    _sharedPreferencesEditor.PutInt("classCurrentPositiveScore", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// There is no range check. A negative number is stored as given, so assigning -3 reads
        /// back as -3.
        /// </summary>
        public int ClassCurrentNegativeScore
        {
            get { return _sharedPreferences.GetInt("classCurrentNegativeScore", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classCurrentNegativeScore", value);
                else
                    _sharedPreferencesEditor.PutInt("classCurrentNegativeScore", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is classCurrentTotal. The value is stored on its own, not worked out from the
        /// positive and negative scores.
        /// </summary>
        public int ClassCurrentTotal
        {
            get { return _sharedPreferences.GetInt("classCurrentTotal", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classCurrentTotal", value);
                else
                    _sharedPreferencesEditor.PutInt("classCurrentTotal", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is classTotal, saved with its own Apply call, separate from the current totals.
        /// </summary>
        public int ClassTotal
        {
            get { return _sharedPreferences.GetInt("classTotal", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classTotal", value);
                else
                    _sharedPreferencesEditor.PutInt("classTotal", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Read and written on its own under classTotalNegativeScore. Nothing here keeps it
        /// consistent with ClassTotal.
        /// </summary>
        public int ClassTotalNegativeScore
        {
            get { return _sharedPreferences.GetInt("classTotalNegativeScore", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classTotalNegativeScore", value);
                else
                    _sharedPreferencesEditor.PutInt("classTotalNegativeScore", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is classTotalPositiveScore. Absent reads as 0.
        /// </summary>
        public int ClassTotalPositiveScore
        {
            get { return _sharedPreferences.GetInt("classTotalPositiveScore", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classTotalPositiveScore", value);
                else
                    _sharedPreferencesEditor.PutInt("classTotalPositiveScore", 0);

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// A lower-case property name with a key of the same spelling. It is an int stored through
        /// PutInt, like the other scores.
        /// </summary>
        public int classResetPositiveScore
        {
            get { return _sharedPreferences.GetInt("classResetPositiveScore", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classResetPositiveScore", value);
                else
                    _sharedPreferencesEditor.PutInt("classResetPositiveScore", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Stored as given under classResetNegativeScore. Zero and a missing key read the same.
        /// </summary>
        public int classResetNegativeScore
        {
            get { return _sharedPreferences.GetInt("classResetNegativeScore", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classResetNegativeScore", value);
                else
                    _sharedPreferencesEditor.PutInt("classResetNegativeScore", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is classResetTotal. It is set independently of the two reset scores above.
        /// </summary>
        public int classResetTotal
        {
            get { return _sharedPreferences.GetInt("classResetTotal", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("classResetTotal", value);
                else
                    _sharedPreferencesEditor.PutInt("classResetTotal", 0);

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// A 32-bit int as stored by PutInt. Assigning 120 reads back 120, and a missing key reads
        /// 0.
        /// </summary>
        public int pointsBalance
        {
            get { return _sharedPreferences.GetInt("pointsBalance", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("pointsBalance", value);
                else
                    _sharedPreferencesEditor.PutInt("pointsBalance", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is totalCumulativePoints. Nothing here links it to pointsBalance, so each is set
        /// separately.
        /// </summary>
        public int totalCumulativePoints
        {
            get { return _sharedPreferences.GetInt("totalCumulativePoints", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("totalCumulativePoints", value);
                else
                    _sharedPreferencesEditor.PutInt("totalCumulativePoints", 0);

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The three summaries and classGoal are plain auto-properties held only in this object's
        /// memory. They start as null and are not written to preferences, so they are gone when the
        /// process ends or Instance is replaced.
        /// </summary>
        public SummaryForMonth summaryForMonth { get; set; }
        public SummaryForYear summaryForYear { get; set; }
        public SummaryForWeek summaryForWeek { get; set; }

        /// <summary>
        /// Like the summaries, this is in memory only and null until assigned.
        /// </summary>
        public ClassGoal classGoal { get; set; }

        /// <summary>
        /// The key is canShowAdminupsell. Absent reads as false.
        /// </summary>
        public bool CanShowAdminupsell
        {
            get { return _sharedPreferences.GetBoolean("canShowAdminupsell", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("canShowAdminupsell", value);
                _sharedPreferencesEditor.Apply();
            }
        }

        /// <summary>
        /// The key is assignmentEnabled, which differs from the property name. Code that reads this
        /// key directly must use that string.
        /// </summary>
        public bool AllGroupsAssignmentEnabled
        {
            get { return _sharedPreferences.GetBoolean("assignmentEnabled", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("assignmentEnabled", value);
                _sharedPreferencesEditor.Apply();
            }
        }
        /// <summary>
        /// The key is hasArchiveClasses. It defaults to false when missing.
        /// </summary>
        public bool HasArchiveClasses
        {
            get { return _sharedPreferences.GetBoolean("hasArchiveClasses", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("hasArchiveClasses", value);
                _sharedPreferencesEditor.Apply();
            }
        }
        /// <summary>
        /// Kept as a string, not a flag. Null is stored as an empty string.
        /// </summary>
        public string StudentstudentAccess
        {
            get { return _sharedPreferences.GetString("studentstudentAccess", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("studentstudentAccess", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("studentstudentAccess", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// QR code data held as text under StudentQRCode. A missing key gives an empty string.
        /// </summary>
        public string StudentQRCode
        {
            get { return _sharedPreferences.GetString("StudentQRCode", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("StudentQRCode", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("StudentQRCode", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// The key is StudentCode. Null is written as an empty string.
        /// </summary>
        public string StudentCode
        {
            get { return _sharedPreferences.GetString("StudentCode", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("StudentCode", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("StudentCode", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }
        /// <summary>
        /// Despite its name this holds a string, not a bool, so callers compare its text. It reads
        /// as empty when never set.
        /// </summary>
        public string ShowTranslatedText
        {
            get { return _sharedPreferences.GetString("ShowTranslatedText", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("ShowTranslatedText", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("ShowTranslatedText", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        public string GetServerUrl
        {
            // The fallback Comman.GetServerURL is read on each get while the key is missing. Once
            // a value is stored, later changes to Comman's value are no longer seen.
            get { return _sharedPreferences.GetString("GetServerUrl", Comman.GetServerURL); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("GetServerUrl", value);
                }
                else
                {
                    // A null assignment writes Comman's current value into storage, which fixes it
                    // from then on.
                    _sharedPreferencesEditor.PutString("GetServerUrl", Comman.GetServerURL);
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Same scheme as GetServerUrl, but with Comman.GetDemoServerURL as both the fallback when
        /// missing and the value stored for null.
        /// </summary>
        public string GetDemoServerUrl
        {
            get { return _sharedPreferences.GetString("GetDemoServerUrl", Comman.GetDemoServerURL); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("GetDemoServerUrl", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("GetDemoServerUrl", Comman.GetDemoServerURL);
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Token text under FCMToken. A missing or cleared token reads as an empty string.
        /// </summary>
        public string FCMToken
        {
            get {return _sharedPreferences.GetString("FCMToken", string.Empty); }
            set
            {
                
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("FCMToken", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("FCMToken", string.Empty);
                }
                _sharedPreferencesEditor.Apply();

            }
        }


        /// <summary>
        /// The key is DeviceId. Null becomes string.Empty.
        /// </summary>
        public string DeviceId
        {
            get { return _sharedPreferences.GetString("DeviceId", string.Empty); }
            set
            {
               
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("DeviceId", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("DeviceId", string.Empty);
                }
                _sharedPreferencesEditor.Apply();

            }
        }

        /// <summary>
        /// A string under Profile, unrelated to the switch-profile list below.
        /// </summary>
        public string Profile
        {
            get { return _sharedPreferences.GetString("Profile", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("Profile", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("Profile", string.Empty);
                }
                _sharedPreferencesEditor.Apply();

            }
        }

        /// <summary>
        /// The key is MessageInsideBadgeCount. Zero and a missing key both read as 0.
        /// </summary>
        public int MessageInsideBadgeCount
        {
            get { return _sharedPreferences.GetInt("MessageInsideBadgeCount", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("MessageInsideBadgeCount", value);
                else
                    _sharedPreferencesEditor.PutInt("MessageInsideBadgeCount", 0);

                _sharedPreferencesEditor.Apply();
            }
        }

        /// <summary>
        /// A separate counter from MessageInsideBadgeCount, under its own key and saved by its own
        /// Apply.
        /// </summary>
        public int MessageOutSideBadgeCount
        {
            get { return _sharedPreferences.GetInt("MessageOutSideBadgeCount", 0); }
            set
            {
                if (value != 0)
                    _sharedPreferencesEditor.PutInt("MessageOutSideBadgeCount", value);
                else
                    _sharedPreferencesEditor.PutInt("MessageOutSideBadgeCount", 0);

                _sharedPreferencesEditor.Apply();
            }
        }

        public UserSubscription userSubscription
        {
            get
            {
                // Stored as serialized text. An absent or empty entry reads as null rather than as
                // an empty object.
                var data = _sharedPreferences.GetString("userSubscription", string.Empty);
                if (!string.IsNullOrEmpty(data))
                    return data.Deserialize<UserSubscription>();
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("userSubscription", value.Serialize());
                }
                else
                {
                    // Assigning null stores an empty string, which the getter then turns back into
                    // null.
                    _sharedPreferencesEditor.PutString("userSubscription", string.Empty);
                }

                _sharedPreferencesEditor.Apply();
            }
        }

        /// <summary>
        /// The key is canViewPremiumCalendar. Absent reads false.
        /// </summary>
        public bool CanViewPremiumCalendar
        {
            get { return _sharedPreferences.GetBoolean("canViewPremiumCalendar", false); }
            set
            {
                _sharedPreferencesEditor.PutBoolean("canViewPremiumCalendar", value);
                _sharedPreferencesEditor.Apply();
            }
        }

        /// <summary>
        /// URL text under premiumCalendarURL, stored apart from the CanViewPremiumCalendar flag.
        /// </summary>
        public string premiumCalendarURL
        {
            get { return _sharedPreferences.GetString("premiumCalendarURL", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("premiumCalendarURL", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("premiumCalendarURL", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Stored under the key hubSpotURL. Null is written as an empty string.
        /// </summary>
        public string hubSpotURL
        {
            get { return _sharedPreferences.GetString("hubSpotURL", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("hubSpotURL", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("hubSpotURL", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Because this flag is persisted, it keeps its last value across process restarts until it
        /// is set again.
        /// </summary>
        public bool IsFromBackground
        {
            get
            {
                return _sharedPreferences.GetBoolean("IsFromBackground", false);
            }
            set
            {
                _sharedPreferencesEditor.PutBoolean("IsFromBackground", value);
                _sharedPreferencesEditor.Apply();
            }
        }

        /// <summary>
        /// A string rather than a bool, so callers work with its text. Empty when never stored.
        /// </summary>
        public string UserIsPremium
        {
            get { return _sharedPreferences.GetString("UserIsPremium", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("UserIsPremium", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("UserIsPremium", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// Raw text under JStudentdata. This class does not parse it.
        /// </summary>
        public string JStudentdata
        {
            get { return _sharedPreferences.GetString("JStudentdata", string.Empty); }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("JStudentdata", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("JStudentdata", "");
                }

                _sharedPreferencesEditor.Apply();
            }

        }

        /// <summary>
        /// The key is IsMasqueradeUser. It persists like the other flags and reads false when
        /// absent.
        /// </summary>
        public bool IsMasqueradeUser
        {
            get
            {
                return _sharedPreferences.GetBoolean("IsMasqueradeUser", false);
            }
            set
            {
                _sharedPreferencesEditor.PutBoolean("IsMasqueradeUser", value);
                _sharedPreferencesEditor.Apply();
            }
        }

        public List<SwitchProfile> lstSwitchProfile
        {
            get
            {
                // An empty cache counts as not loaded. While the list has no items, each read goes
                // back to storage. Once it holds items, reads return the cached list without
                // checking storage again. The list returned is the cache itself, so callers who
                // change it change the cache, but nothing is saved until the setter runs.
                if (_lstSwitchProfile.Count <= 0)
                {

                    var data = _sharedPreferences.GetString("switchprofile", string.Empty);
                    // A missing or empty key gives a new empty list, so the next read checks
                    // storage again.
                    if (string.IsNullOrEmpty(data))
                    {
                        _lstSwitchProfile = new List<SwitchProfile>();
                    }
                    else
                        _lstSwitchProfile = data.Deserialize<List<SwitchProfile>>();
                    return _lstSwitchProfile;
                }
                else
                    return _lstSwitchProfile;
            }
            set
            {
                if (value != null)
                {
                    // Goes through the getter, which loads any saved list first, then appends
                    // value to it. Assigning a list therefore adds to what is there rather than
                    // replacing it. Example: with two saved profiles, assigning a list of three
                    // leaves five in the cache, and all five are saved.
                    lstSwitchProfile.AddRange(value);
                  
                }
                else
                {
                    // Null empties the cache. The serialized form of that empty list then
                    // overwrites the stored text.
                    _lstSwitchProfile = new List<SwitchProfile>();
                }
                // The whole cached list is serialized on every assignment, not just the new items.
                _sharedPreferencesEditor.PutString("switchprofile", _lstSwitchProfile.Serialize());
                _sharedPreferencesEditor.Apply();
            }
        }
    }
}
