/*
 * Sends AI chat messages, fetches AI message suggestions, and reads and saves behaviour reports
 * for a student in a group; the rest of the file is small data classes for members, invitations
 * and children. Each call builds a "v3/ai/..." path and sends it through the shared request
 * helpers. It then treats the call as successful only when a status string equals "success",
 * ignoring case. Parsed results go out through events such as UpdateAiChatData and
 * UpdateBehaviourReport, and some are also kept on Comman. Caught failures are logged through
 * Comman.MintException instead of being rethrown, and methods with a result hand back a default
 * value. Saving a report starts a fresh fetch so listeners receive the updated report.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Android.Net;
using Android.Net;

namespace Solderel.Core
{
    public partial class APIClient
    {
        #region Public Enums
        /// <summary>
        /// Each member has an explicit number, so reordering the members keeps Accept, Decline and
        /// Tentative at 0, 1 and 2.
        /// </summary>
        public enum EventStatus
        {
            Accept = 0,
            Decline = 1,
            Tentative = 2,
        }

        private enum UpdateFriendRelationAction
        {
            Mute,
            UnFriend,
            UnMute
        }

        public enum InvitationType { friend, group, spouse, verification };

        #endregion

        #region Private Fields

        private static object SyncObject = new object();

        private static JObject _defaultObject = new JObject();
        private static JArray _defaultArray = new JArray();

        #endregion

        #region Public Methods

        /// <summary>
        /// The JSON body always carries context, even when it is null, but groupId is added only
        /// for a non-empty value. On a "success" status the "data" object and its "message" text go
        /// to UpdateAiChatData when someone has subscribed. Only WebException is caught and logged;
        /// any other exception reaches the caller.
        /// </summary>
        public async Task AiChatAsync(string strmsg,bool IsresetContextFlag = false,string context= null,string GroupId = null) 
        {
            try
            {
                var requestParams = new JObject();
                
                requestParams.Add("context", context);
                if (!string.IsNullOrEmpty(GroupId))
                {
                    requestParams.Add("groupId", GroupId);
                }
                requestParams.Add("message", strmsg);
                requestParams.Add("resetContextFlag", IsresetContextFlag);
                var data = await NewProcessRequestAsync("v3/ai/chat", "application/json", "POST", requestParams, false);
                if (data.HasValues && data.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    var result = data.GetWithDefault("data", new JObject());
                    var messageToAppend = result.SelectToken("message").ToString();
                    UpdateAiChatData?.Invoke(result, messageToAppend);
                }
            }
            catch (WebException ex)
            {
                Comman.MintException("APIClient", "AiChatAsync", new Exception(ex.Message));
            }
        }

        /// <summary>
        /// With no messageId it asks for suggestions for the current profile; with one, it asks for
        /// suggestions tied to that message. The two cases hand their results out in different
        /// ways.
        /// </summary>
        public async Task<List<AiMessageSuggestionsData>> GetAiMessageSuggetionsListAsync(string messageId = null)
        {
             List<AiMessageSuggestionsData> lstaiMessageSuggestionsData = new List<AiMessageSuggestionsData>(); 

            try
            {
                // The profile id comes from Comman.Profile, so a loaded profile is needed;
                // otherwise the failure is caught and logged below.
                string request = String.Format("v3/ai/suggestions?userId={0}", Comman.Profile.ProfileId);
                if (!string.IsNullOrEmpty(messageId))
                {
                    request = String.Format("v3/ai/messageSuggestions?messageId={0}", messageId);
                }

                var data = await GetDataAsync(request, false, false, false);
                if (data.HasValues && data.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {

                    // With a messageId, the "messageList" strings go only to
                    // UpdateMessageSuggestionList, and the returned list stays empty.
                    if (!string.IsNullOrEmpty(messageId))
                    {
                        var dataMessageSuggestionsstr = data.GetWithDefault("messageList", new JArray());
                        UpdateMessageSuggestionList.Invoke(dataMessageSuggestionsstr.ToString().Deserialize<List<string>>());
                    }
                    else
                    {
                        // Without a messageId, the "data" array becomes the return value and is
                        // also cached on Comman.aiMessageSuggestionsData, replacing the earlier
                        // cached list.
                        var dataMessageSuggestionsstr = data.GetWithDefault("data", new JArray());
                        lstaiMessageSuggestionsData = dataMessageSuggestionsstr.ToString().Deserialize<List<AiMessageSuggestionsData>>();
                        Comman.aiMessageSuggestionsData = lstaiMessageSuggestionsData;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and the method still returns normally, handing back an
                // empty list unless parsing had already finished.
                Comman.MintException("APIClient", "GetAiMessageSuggetionsListAsync", new Exception(ex.Message));
            }
            return lstaiMessageSuggestionsData;
        }
        public async Task<BehaviourReportStatus> GetbehaviourReportAsync(string studentId, string groupId)
        {
            // The method starts from an empty report so callers get an object back when the
            // request fails or the response has no values.
            var behaviourReportData = new BehaviourReportStatus(); 
            try
            {
                var _url = string.Format("v3/ai/behaviourReport?studentId={0}&groupId={1}", studentId, groupId);
                var Response = await GetDataAsync(_url,false,false,false);
                if (Response.HasValues)
                {
                    // The report body is read from the response's "status" field, not from a
                    // "data" field.
                    var reportJson = Response.GetWithDefault("status", new JObject());

                    behaviourReportData = reportJson.ToString().Deserialize<BehaviourReportStatus>();
                    // If deserialization yields null, no event fires and null is returned.
                    if (behaviourReportData != null)
                    {
                        UpdateBehaviourReport?.Invoke(behaviourReportData);
                    }
                  
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetbehaviourReportAsync", new Exception(ex.Message));
            }
            return behaviourReportData;
        }

        /// <summary>
        /// The report text is the only body field, and ReportId travels in the query string.
        /// studentId and GroupId are used only for the refresh after a successful save.
        /// </summary>
        public async Task<bool> SetBehaviourReportAsync(string report,string ReportId = null,string GroupId = null,string studentId = null) 
        {
            try
            {
                var requestParams = new JObject();
                requestParams.Add("report", report);
                string request = String.Format("v3/ai/behaviourReport?reportId={0}", ReportId);



                var Response = await NewProcessRequestAsync(request, "application/json", "POST", requestParams, false);
                if (Response.HasValues)
                {
                    var statusObj = Response.GetWithDefault("status", new JObject());
                    // Success is read from a nested status: the response's "status" object must
                    // itself hold a "status" of "success".
                    var status = statusObj.GetWithDefault("status", string.Empty);
                    if (status.Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        // The refresh is started without being awaited, so true is returned before
                        // the new report reaches UpdateBehaviourReport.
                        GetbehaviourReportAsync(studentId, GroupId).ConfigureAwait(false);
                        return true;
                    }
                    
                }

              
                // False is returned when the server status is not "success".
                return false;
            }
            catch ( WebException ex)
            {
                // Only WebException is caught here; it is logged, and the method then returns
                // false.
                Comman.MintException("APIClient", "SetBehaviourReportAsync", new Exception(ex.Message));
            }
            return false;
        }
        #endregion

        #region Public Classes

        public class ExtendedMemberInfo
        {
            #region Public Fields

            public bool IsBoardMember;

            public bool IsPtaMember;

            public bool Muted;

            public string Role;

            /// <summary>
            /// Title is kept as a raw JSON array rather than as typed strings, so readers must pick
            /// the values out themselves.
            /// </summary>
            public JArray Title;

            #endregion
        }

        public class InvitationChildInfo
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Id { get; set; }
            public bool Selected { get; set; }
            public string Grade { get; set; }
            /// <summary>
            /// Class is a list, so a child can carry more than one class entry.
            /// </summary>
            public List<string> Class { get; set; }
            public bool IsNotSelectable { get; set; }
            public string googlePlaceDetail { get; set; }
        }

        public class InviteToGroup
        {
            #region Public Properties

            public string MemberId { get; set; }
            public string MemberEmailId { get; set; }
            public string Role { get; set; }
            public string UpdateType { get; set; }
            public string Message { get; set; }

            #endregion
        }

        public class JoinGroupChildInfo
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Grade { get; set; }
        }

        #endregion
    }
}
