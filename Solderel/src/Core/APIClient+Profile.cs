/*
 * Profile, tooltip, contact-detail, friend, children, announcement and calendar calls for the API
 * client, all built on one shared request path. NewProcessRequestImplAsync builds an
 * HttpWebRequest against GetServerApiUrl, adds the app-token, auth-token, app-id and
 * device-signature headers, writes the JSON body and returns the raw reply text. The two
 * NewProcessRequestAsync overloads parse that text and report non-success statuses. The public
 * methods build a JSON body, usually with an "action" field, and send it through this path or
 * through ProcessRequestAsync/GetDataAsync. On success they save profile data, refresh the
 * profile, write rows through SQLClient.Instance or raise the client's events, and many of them
 * read Comman.Profile.ProfileId, so a profile must already be loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.IO;
#pragma warning disable 4014
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json.Linq;
using Plugin.CurrentActivity;
using Solderel.Android;
using Solderel.Core.Poco;
using Android.Util;
using Javax.Crypto.Spec;
using Javax.Crypto;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Chooses which session token to send. The demo token is sent only when isDemo is set and
        /// that token is not blank; otherwise the regular token is sent if it is not blank. When
        /// both are blank no x-bz-authToken header is added at all.
        /// </summary>
        void addAuthTokenToHeader(HttpWebRequest request, bool isDemo = false)
        {
            Comman.LoginExceptionFile("GetAuthToken=====>");
            // The blank regular token is logged even when the demo token is the one that will be
            // used.
            if (String.IsNullOrEmpty(Comman.AuthToken))
            {
                Comman.LoginExceptionFile("AuthTokenNullOrEmpty=====>");
            }

            if (isDemo && !String.IsNullOrWhiteSpace(Comman.DemoAuthToken))
            {
                request.Headers.Add("x-bz-authToken", Comman.DemoAuthToken);
            }
            else if (!String.IsNullOrWhiteSpace(Comman.AuthToken))
            {
                request.Headers.Add("x-bz-authToken", Comman.AuthToken);
            }
        }

        /// <summary>
        /// Returns the parsed reply, or an empty JObject when the raw text is blank. Transport and
        /// parse errors are logged and rethrown to the caller; the one exception is a 503 reply,
        /// which the Impl method turns into empty text.
        /// </summary>
        public async Task<JObject> NewProcessRequestAsync(string uri, string contentType, string type, JObject body, bool isDemo = false)
        {
            try
            {
                string data = await NewProcessRequestImplAsync(uri, contentType, type, body,isDemo);

                if (!String.IsNullOrWhiteSpace(data))
                {
                    // Parsing runs on the thread pool through Task.Run.
                    return await Task.Run(() =>
                    {
                        JObject replyObj = JObject.Parse(data);

                        // A reply with no "status" field counts as success. Any other status
                        // value, compared case-insensitively, is reported through MintException
                        // unless Comman.IsDebug is set. The reply is returned either way, so
                        // callers must check its status themselves.
                        if (replyObj != null && replyObj.HasValues && !replyObj.GetWithDefault("status", "success").Equals("success", StringComparison.OrdinalIgnoreCase) && !Comman.IsDebug)
                        {
                            Comman.MintException("APIClient", string.Format("NewProcessRequestAsync failed - {0}", uri), new Exception(replyObj.ToString()));
                        }

                        return replyObj;
                    });
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Task<JObject> NewProcessRequestAsync : " + e.Message);
                throw e;
            }
            // Reached for a blank body, including the 503 outage path; callers then see HasValues
            // as false.
            return new JObject();
        }

        /// <summary>
        /// Uses the same request path but deserializes the raw text into T. A blank reply yields
        /// default(T), which is null for reference types.
        /// </summary>
        public async Task<T> NewProcessRequestAsync<T>(string uri, string contentType, string type, JObject body, bool isDemo = false)
        {

            try
            {
                string data = await NewProcessRequestImplAsync(uri, contentType, type, body,isDemo);
                if (!String.IsNullOrWhiteSpace(data))
                {
                    try
                    {
                        // JToken.Parse also accepts arrays and scalars, and only an object is
                        // checked for a status field. For a top-level array the check is skipped
                        // and deserialization goes ahead.
                        if (JToken.Parse(data) is JObject)
                        {
                            JObject jObj = JObject.Parse(data);

                            if (jObj != null && jObj.HasValues && !jObj.GetWithDefault("status", "success").Equals("success", StringComparison.OrdinalIgnoreCase) && !Comman.IsDebug)
                            {
                                Comman.MintException("APIClient", string.Format("NewProcessRequestAsync failed - {0}", uri), new Exception(jObj.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the status check are reported and swallowed so that
                        // deserialization still runs.
                        Comman.MintException("APIClient", "NewProcessRequestAsync<T>", ex);
                    }

                    // This call sits outside the inner try, so anything it throws reaches the
                    // outer catch and is rethrown.
                    return data.Deserialize<T>();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("NewProcessRequestAsync<T> : " + e.Message);
                throw e;
            }
            return default(T);
        }

        /// <summary>
        /// Sends one HTTP request and returns the response body as text. uri is appended directly
        /// to GetServerApiUrl(isDemo), so it must be a relative path. string.Empty is returned
        /// after a 503 Service Unavailable reply; every other WebException is reported and
        /// rethrown.
        /// </summary>
        public async Task<string> NewProcessRequestImplAsync(string uri, string contentType, string type, JObject body, bool isDemo = false)
        {
            try
            {
                Console.Error.WriteLine("[{0}] : {1}", type, GetServerApiUrl(isDemo) + uri);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GetServerApiUrl(isDemo) + uri);
               
                request.ContentType = contentType;
                request.Method = type;
                // The app token is computed from the body by Comman.GenerateAppToken, so it can
                // only be added when a body exists.
                if (body != null)
                    request.Headers.Add("x-bz-appToken", Comman.GenerateAppToken(body));
                addAuthTokenToHeader(request, isDemo);
                // Every request identifies itself as the android app and carries the device id as
                // Device-Signature.
                request.Headers.Add("x-bz-appId", "android");
                
                System.Console.WriteLine("Device-Signature - 1 : {0} URL:- {1}",Solderel.Android.Util.GetDeviceID(), uri);
                request.Headers.Add("Device-Signature",Solderel.Android.Util.GetDeviceID());

                // The body is serialized here without a null check, so callers must pass a
                // non-null body.
                byte[] byteArray = await Task.Run(() =>
                {
                    return Encoding.UTF8.GetBytes(body.ToString());
                });
                
                // ContentLength must be the UTF-8 byte count, not the character count; "é", for
                // example, is one character but two bytes.
                request.ContentLength = byteArray.Length;
                Stream dataStream = await request.GetRequestStreamAsync();
                await dataStream.WriteAsync(byteArray, 0, byteArray.Length);
                // The request stream is closed before the response is awaited, which completes the
                // upload first.
                dataStream.Close();
                
                
                HttpWebResponse resp = (HttpWebResponse)await request.GetResponseAsync();


                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    System.Console.WriteLine("[{0}] Finished : {1}", type, uri);
                    return await reader.ReadToEndAsync();
                }
            }
            catch (WebException e)
            {
                // e.Response is null when there was no HTTP reply at all, for example a connection
                // failure. The report then falls back to the exception message.
                var response = (HttpWebResponse)e.Response;

                Comman.MintException("APIClient", string.Format("NewProcessRequestImplAsync catch response - {0}", uri), new Exception(response != null ? response.ToString() : e.Message));


                // Only 503 is treated as an outage. Its body text is handed to ShowOutageToolTip
                // when a handler is attached, and the method falls through to return an empty
                // string instead of throwing.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        System.Console.WriteLine("[{0}] Finished : {1}", type, uri);
                        string responseString = reader.ReadToEnd();
                        if (ShowOutageToolTip != null)
                        {
                            ShowOutageToolTip(responseString, true, false);
                        }
                    }
                }
                else
                {
                    throw e;
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// Fetches the profile JSON and returns it as a one-element list holding the JSON text. The
        /// text is stored through _saveProfile only when fromChangePrfile is set. Any failure is
        /// logged and returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public async Task<List<string>> GetProfile(string id, bool isDemo = false, string GroupId = null, bool fromChangePrfile = false)
        {
            try
            {
                string url = string.Format("v8/{0}/profile", id);
                if (!string.IsNullOrEmpty(GroupId))
                {
                    // For example, id "42" with GroupId "g1" gives "v8/42/profile?groupId=g1".
                    url = string.Format("{0}?groupId={1}", url, GroupId);
                }
                JObject jObject = await GetDataAsync(url, isDemo);
                List<string> jObjects = new List<string>();
                jObjects.Add(jObject.ToString());


                if (fromChangePrfile)
                {
                    _saveProfile(jObjects[0]);
                }
                return jObjects;
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Asks the server to reset the new-user status, sending the renamed time zone, and then
        /// reloads the translated strings. It returns at once when no network is available. Errors
        /// are logged and not thrown.
        /// </summary>
        public async Task FreCompleteAsync()
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                    return;

                JObject req = new JObject();
                req.Add("action", "resetNewUserStatus");
                req.Add("timezone", Comman.RenameTimeZone(""));



                JObject response = await ProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", req);

                if (response != null && response.HasValues)
                {
                    // Here a missing status defaults to "failed", so only an explicit success
                    // saves the returned profile.
                    var tokenStatus = response.GetWithDefault("status", "failed");

                    if (tokenStatus.Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        _saveProfile(response.SelectToken("profile"));
                        // The cached profile is cleared right after the new profile is saved, the
                        // same order UpdateProfileAsync uses.
                        Comman.Profile = null;

                    }
                }


                // Runs whenever no exception occurred, even if the reset reply was empty or
                // unsuccessful.
                await GetTranslateStrings();
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Posts the flag that dismisses the recommend tooltip to the profile-id/profile path, with
        /// no version prefix. Returns true only for an explicit success status; a missing status
        /// defaults to failure, and any exception returns false.
        /// </summary>
        public async Task<bool> UpdateRecommendTooltip()
        {
            try
            {
                JObject req = new JObject();


                req.Add("action", "updateRecommendTooltipDismissedFlag");

                JObject response = await ProcessRequestAsync(string.Format("{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", req);

                if (response.HasValues)
                {
                    var tokenStatus = response.GetWithDefault("status", "failure");

                    return tokenStatus.Equals("success", StringComparison.OrdinalIgnoreCase);

                }
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Posts dismissTooltip to v1/tooltip and returns true only for an explicit success status;
        /// exceptions return false.
        /// </summary>
        public async Task<bool> DismisMainTooltip()
        {
            try
            {
                JObject req = new JObject();
                req.Add("action", "dismissTooltip");

                JObject response = await ProcessRequestAsync("v1/tooltip", "application/json", "POST", req);
                if (response.HasValues)
                {
                    var status = response.GetWithDefault("status", "failure");
                    return status.Equals("success", StringComparison.OrdinalIgnoreCase);

                }
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Sends the current primary email, the new email and the password. The server reply is
        /// returned even when it reports failure, so the caller reads its status. Any exception,
        /// including a non-503 HTTP error rethrown by NewProcessRequestAsync, returns null.
        /// </summary>
        public async Task<JObject> ChangeEmailAddressAsync(string newEmail, string password)
        {
            try
            {
                JObject body = new JObject();
                body.Add("action", "updateEmail");
                body.Add("existingEmail", Comman.Profile.PrimaryEmail);
                body.Add("newEmail", newEmail);
                body.Add("password", password);

                return await NewProcessRequestAsync(string.Format("{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", body);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                return null;
            }

        }

        /// <summary>
        /// Updates the primary or the secondary phone number. For the user's own profile, the
        /// existing numbers come from Comman.Profile and the password is sent. When IsFromCommunity
        /// is set, the target is MemberId, the existing numbers come from the arguments, groupId is
        /// added and the password is not sent.
        /// </summary>
        public async Task<JObject> ChangePhoneNuberAsync(string newPhone, string password, bool isPrimary = false, string primaryPhone = null, string secondaryPhone = null , string MemberId = null, string GroupId = null, bool IsFromCommunity = false)
        {
            try
            {
                JObject body = new JObject();
                body.Add("action", "updatePhone");

                string existingPhone = null;
                string existingSecondaryPhone = null;
                string ProfileId = null;

                if (IsFromCommunity)
                {
                    ProfileId = MemberId;
                    body.Add("groupId", GroupId);
                    existingPhone = primaryPhone;
                    existingSecondaryPhone = secondaryPhone;
                }
                else
                {
                    ProfileId = Comman.Profile.ProfileId;
                    existingPhone = Comman.Profile.PrimaryPhone;
                    existingSecondaryPhone = Comman.Profile.SecondaryPhone;
                    body.Add("password", password);

                }

                // isPrimary picks both the existing number and the type. For example, false sends
                // the secondary number as existingPhone with type "secondary".
                if (isPrimary)
                {
                    body.Add("existingPhone", existingPhone);
                    body.Add("type", "primary");
                }
                else
                {
                    body.Add("existingPhone", existingSecondaryPhone);
                    body.Add("type", "secondary");
                }
                body.Add("newPhone", newPhone);


                JObject response = await NewProcessRequestAsync(string.Format("{0}/profile", ProfileId), "application/json", "POST", body);


                // The profile is refreshed only for the user's own profile. The refresh is not
                // awaited, so the reply is returned before the refresh finishes.
                if (response.HasValues && response.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase) && !IsFromCommunity)
                {

                    RefreshProfileAsync(false);
                }
                return response;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                return null;
            }

        }

        /// <summary>
        /// Deletes the given secondary number. Returns true only for an explicit success status,
        /// and then starts a profile refresh without waiting for it. Exceptions return false.
        /// </summary>
        public async Task<bool> RemoveSecondaryPhoneNuberAsync(string SecondaryPhone = null)
        {
            try
            {
                JObject body = new JObject();
                body.Add("action", "deletePhone");
                body.Add("type", "secondary");
                body.Add("phone", SecondaryPhone);

                JObject response = await NewProcessRequestAsync(string.Format("{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", body);


                if (response.HasValues && response.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {

                    RefreshProfileAsync(false);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                return false;
            }

        }

        /// <summary>
        /// Sends the new password, and the old one only when it is not blank. For a non-empty reply
        /// the profile refresh is awaited before the status text is returned; an empty reply or any
        /// exception gives string.Empty.
        /// </summary>
        public async Task<string> ChangePasswordAsync(string oldPassword, string newPassword)
        {
            try
            {
                JObject body = new JObject();
                body.Add("newPassword", newPassword);
                if (!string.IsNullOrWhiteSpace(oldPassword))
                    body.Add("oldPassword", oldPassword);

                var response = await NewProcessRequestAsync("user/changePassword", "application/json", "POST", body);

                if (response.HasValues)
                {
                    await RefreshProfileAsync(false);

                    // When the reply has no status field, Value returns null and the ToString call
                    // throws; the catch turns that into string.Empty.
                    return response.Value<string>("status").ToString();
                }

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the first and last name, plus the optional gender and photo id, nested under
        /// "text" with action updateProfile. On an explicit success status the returned profile is
        /// saved, the cached profile is cleared, EventEditProfile is raised and true is returned.
        /// Every other outcome ends in false.
        /// </summary>
        public async Task<bool> UpdateProfileAsync(string firstName, string lastName, string gender, string zipcode, string photoId, bool isDemo = false, bool isPicRemoved = false)
        {
            try
            {
                JObject text = new JObject();
                text.Add("firstName", firstName);
                text.Add("lastName", lastName);

                if (!String.IsNullOrEmpty(gender))
                    text.Add("gender", gender);

                // When isPicRemoved is set, the photoid key is sent even if photoId is null or
                // blank.
                if (isPicRemoved || !string.IsNullOrWhiteSpace(photoId))
                    text.Add("photoid", photoId);

                JObject body = new JObject();
                body.Add("action", "updateProfile");
                body.Add("text", text);

                var updateProfileTask = NewProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", body, isDemo);
                JObject response = await updateProfileTask;

                // Success needs a non-empty reply whose status equals success; a missing status
                // counts as failure.
                if (response != null && response.HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    _saveProfile(response.SelectToken("profile"));
                    Comman.Profile = null;

                    if (EventEditProfile != null)
                    {
                        EventEditProfile();
                    }

                    return true;
                }

                // These throws only send a non-success reply into the catch below, which logs it
                // before the method returns false.
                if (updateProfileTask.Exception != null)
                {
                    throw updateProfileTask.Exception;
                }

                throw new Exception(updateProfileTask.Status.ToString());

            }
            catch (Exception e)
            {
                System.Console.WriteLine("UpdateProfileAsync : " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Maps the relationship action to a request action and a muted context type, then posts
        /// them to the user's profile endpoint. Mute uses context type "post"; unfriend and unmute
        /// use "profile". On an explicit success status EventRefreshMemberDetail is raised and true
        /// is returned; any other enum value fails the assert and returns false.
        /// </summary>
        async Task<bool> HandleFriendRelationshipAsync(string targetUserId, UpdateFriendRelationAction relationship, bool isDemo = false, string MutedId = null)
        {
            try
            {
                string requestAction = string.Empty;
                string mutedContextType = string.Empty;

                switch (relationship)
                {
                    case UpdateFriendRelationAction.Mute:
                        requestAction = "mute";
                        mutedContextType = "post";
                        break;
                    case UpdateFriendRelationAction.UnFriend:
                        requestAction = "unfriend";
                        mutedContextType = "profile";
                        break;
                    case UpdateFriendRelationAction.UnMute:
                        requestAction = "unmute";
                        mutedContextType = "profile";
                        break;
                    default:
                        Comman.Assert(false, string.Format("Invalid relationship action {0}", relationship.ToString()));
                        return false;
                }

                JObject body = new JObject();
                body.Add("action", requestAction);

                // The muted context id is MutedId when given, otherwise the user's own profile id.
                if (!string.IsNullOrWhiteSpace(MutedId))
                {
                    body.Add("mutedContextId", MutedId);
                }
                else
                {
                    body.Add("mutedContextId", Comman.Profile.ProfileId);
                }

                body.Add("mutedContextType", mutedContextType);
                body.Add("targetUserId", targetUserId);

                JObject response = await ProcessRequestAsync(string.Format("{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", body, isDemo);
                if (response.HasValues && response.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    if (EventRefreshMemberDetail != null)
                        EventRefreshMemberDetail();
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("HandleFriendRelationshipAsync : " + e.Message);
            }
            return false;
        }

        public async Task<bool> UnMuteFriendAsync(string targetUserId, bool isDemo = false)
        {
            return await HandleFriendRelationshipAsync(targetUserId, UpdateFriendRelationAction.UnMute, isDemo);

        }

        /// <summary>
        /// Only this wrapper passes a MutedId; the unmute and unfriend wrappers always use the
        /// user's own profile id as the context.
        /// </summary>
        public async Task<bool> MuteFriendAsync(string targetUserId, bool isDemo = false, string MutedId = null)
        {
            return await HandleFriendRelationshipAsync(targetUserId, UpdateFriendRelationAction.Mute, isDemo , MutedId);
        }

        public async Task<bool> UnFriendAsync(string targetUserId, bool isDemo = false)
        {
            return await HandleFriendRelationshipAsync(targetUserId, UpdateFriendRelationAction.UnFriend, isDemo);
        }

        /// <summary>
        /// Posts the caller-built body to the Id/children path. Any non-empty reply counts as
        /// success without a status check and triggers an awaited profile refresh. That refresh
        /// passes false whatever isDemo is.
        /// </summary>
        public async Task<bool> AddChildrenAsync(string Id, JObject body,bool isDemo = false)
        {
            try
            {
                var feedback = await NewProcessRequestAsync(Id + "/children", "application/json", "POST", body ,isDemo);
                if (feedback != null && feedback.HasValues)
                {
                    await RefreshProfileAsync(false);
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("AddChildrenAsync : " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Posts the body to child/Id/profile and returns true whenever no exception occurs, even
        /// when the reply status is "failed". Exceptions return false.
        /// </summary>
        public async Task<bool> UpdateChildrenAsync(string Id, JObject body , bool isDemo = false)
        {
            try
            {
                var feedback = await NewProcessRequestAsync("child/" + Id + "/profile", "application/json", "POST", body, isDemo);

                // The profile is refreshed unless the status is exactly "failed". A non-empty
                // reply with no status field throws at ToString and ends in false.
                if (feedback.HasValues && (feedback["status"]).ToString() != "failed")
                {
                    await RefreshProfileAsync(isDemo);
                }

                return true;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("AddChildrenAsync : " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds the announcements URL and stores the returned collection locally through
        /// ParseAnnouncements. Without groupIds, the profile id is the path segment and the feeds
        /// are stored under the profile id. With groupIds in elementaryMode, groupIds itself is the
        /// path segment and a studentAccessMode parameter is added; otherwise the profile id is the
        /// path segment and groupIds becomes a parameter.
        /// </summary>
        public async Task GetAnnouncementsAsync(bool showDismissed, string groupIds, bool isdemo = false , string ClassAccessMode = "" , bool showExpired = false)
        {
            string url = string.Empty;
            if (string.IsNullOrWhiteSpace(groupIds))
            {
                // showDismissed is a bool, so string.Format writes "True" or "False" into the
                // query.
                url = string.Format("v3/{0}/announcements?ignoreNotificationCenterPosts=true&showDismissed={1}&showExpiredCount=true", Comman.Profile.ProfileId, showDismissed);
            }
            else
            {
                if (!string.IsNullOrEmpty(ClassAccessMode) && ClassAccessMode.Equals("elementaryMode"))
                {
                    url = string.Format("v3/{0}/announcements?studentAccessMode={1}&groupIds={2}&ignoreNotificationCenterPosts=true&showDismissed={3}&showExpiredCount=true",groupIds, ClassAccessMode, groupIds , showDismissed);
                }
                else
                {
                    url = string.Format("v3/{0}/announcements?groupIds={1}&ignoreNotificationCenterPosts=true&showDismissed={2}&showExpiredCount=true", Comman.Profile.ProfileId, groupIds, showDismissed);
                }
            }

            if(showExpired)
            {
                // Appended after any of the three URL forms, so it is always the last parameter.
                url += "&showExpiredOnly=true";
            }

            try
            {
                JObject response = await GetDataAsync(url, isdemo);
                // Parsing, and the cache clearing inside it, is skipped unless the reply has
                // values and passes the collection check.
                if (response.HasValues && !response.IsNullOrEmpty("collection"))
                {
                    if (string.IsNullOrEmpty(groupIds))
                    {
                        groupIds = Comman.Profile.ProfileId;
                    }
                    await ParseAnnouncements(response, groupIds, isdemo , showExpired);
                }
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Sends "unhide" when IsHidden is set and "delete" otherwise, along with the announcement
        /// id. The delete flag picks both the endpoint and the verb: DELETE on announcement/id, or
        /// POST to the user's v3 announcements list. On success EventUpdateAnnouncemnet is raised
        /// and true is returned.
        /// </summary>
        public async Task<bool> HideAnnouncementAsync(string announcementId, bool isDemo = false, bool delete = false , bool IsHidden = false)
        {
            try
            {
                JObject body = new JObject();
                if (IsHidden)
                {
                    body.Add("action", "unhide");
                }
                else
                    body.Add("action", "delete");

                body.Add("id", announcementId);

                string url = string.Empty;

                if (delete)
                {
                    url = string.Format("announcement/{0}", announcementId);
                }
                else
                {
                    url = string.Format("v3/{0}/announcements", Comman.Profile.ProfileId);
                }

                JObject response = await ProcessRequestAsync(url, "application/json", delete ? "DELETE" : "POST", body, isDemo);
                // A reply without a status makes Equals run on null and throw; the catch turns
                // that into false.
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    if (EventUpdateAnnouncemnet != null)
                    {
                        EventUpdateAnnouncemnet();

                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("HideAnnouncementAsync : " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Runs on the thread pool and syncs the fetched collection into the local announcements
        /// table for GroupId. A normal fetch first deletes that group's stored feeds, while an
        /// expired-only fetch keeps them and only adds or updates rows.
        /// </summary>
        private async Task ParseAnnouncements(JObject response, string GroupId, bool isDemo, bool showExpired)
        {
            try
            {
                await Task.Run(() =>
                {
                    if (!showExpired)
                    {
                        SQLClient.Instance.DeleteAnnouncementFeeds(GroupId);
                    }

                    if(response["expiredCount"] != null)
                    {
                        // int.Parse throws on a non-integer value. The catch below then logs it,
                        // and none of the feeds are stored, although the group's feeds were
                        // already deleted for a normal fetch.
                        Comman.ExpireAnnouncementCount =  int.Parse(response["expiredCount"].ToString());
                    }

                    foreach (var feed in response.GetWithDefault<JArray>("collection", new JArray()))
                    {
                        // Each feed is looked up by its id and group, and its JSON text and demo
                        // flag are then overwritten.
                        AnnouncementFeeds announcementsFeeds = SQLClient.Instance.GetAnnouncementFeedsById(feed.GetWithDefault("id", string.Empty), GroupId);

                        if (announcementsFeeds == null)
                        {
                            announcementsFeeds = new AnnouncementFeeds();
                        }

                        announcementsFeeds.AnnouncementData = feed.ToString();
                        announcementsFeeds.IsDemo = isDemo;

                        // An existing row is recognised by having an AnnouncementId. A newly
                        // created object has none, so it is given the group and the id and then
                        // inserted.
                        if (!string.IsNullOrEmpty(announcementsFeeds.AnnouncementId))
                        {
                            SQLClient.Instance.UpdateAnnouncement(announcementsFeeds);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(GroupId))
                            {
                                GroupId = Comman.Profile.ProfileId;
                            }
                            announcementsFeeds.GroupId = GroupId;
                            announcementsFeeds.AnnouncementId = feed.GetWithDefault("id", string.Empty);
                            SQLClient.Instance.SaveAnnouncement(announcementsFeeds);
                        }

                    }
                });
            }
            catch (Exception e)
            {
                System.Console.WriteLine("ParseAnnouncements : " + e.Message);
            }
        }

        /// <summary>
        /// Sends an accept, decline or tentative RSVP for a calendar entry. setText is the key
        /// later passed to EventUpdateInvite. An unknown status returns null; any failure,
        /// including a reply without an id, returns an empty collection.
        /// </summary>
        public async Task<CalendarEntryFeedCollection> SetEventStatusAsync(string calendarEntryFeedid, EventStatus status, bool fromCalendarEvent = false , bool isDemo = false)
        {
            string setText = string.Empty;

            JObject body = new JObject();
            body.Add("action", "updateRSVP");

            switch (status)
            {
                case EventStatus.Accept:
                    setText = "eventAccepted";
                    body.Add("responseType", "accept");
                    break;
                case EventStatus.Decline:
                    setText = "eventDeclined";
                    body.Add("responseType", "decline");
                    break;
                case EventStatus.Tentative:
                    setText = "eventTentative";
                    body.Add("responseType", "tentative");
                    break;
                default:
                    Console.Error.WriteLine("Inalid stauts code: {0}", status);
                    return null;
            }


            try
            {
                JObject response = await ProcessRequestAsync("v2/calendarentry/" + calendarEntryFeedid, "application/json", "POST", body, isDemo);
                // Success here is judged by the reply carrying an id, not by a status field.
                if (response.HasValues && response.SelectToken("id") != null)
                {
                    // From the calendar screen, the method only raises EventUpdateInvite and
                    // returns an empty collection, without refetching the entry.
                    if(fromCalendarEvent)
                    {
                        if(EventUpdateInvite != null)
                        {
                            EventUpdateInvite(calendarEntryFeedid, setText);
                        }
                        return new CalendarEntryFeedCollection();
                    }

                    var calendarEntryFeedCollection = await GetCalendarEntryAsync(calendarEntryFeedid, string.Empty, true, isDemo);

                    if (EventInvitationUpdated != null)
                    {
                        EventInvitationUpdated();
                    }

                    if (PendingEventInvitationUpdated != null)
                    {
                        PendingEventInvitationUpdated(calendarEntryFeedid);
                    }

                    // The notification reload is started but not awaited, so the refetched entry
                    // is returned at once.
                    GetNotifications(false);
                    return calendarEntryFeedCollection;
                }
                else
                    throw new Exception(response.ToString());
            }
            catch (Exception e)
            {
                return new CalendarEntryFeedCollection();
            }


        }

        /// <summary>
        /// Always declines the invite, sending a null showAs and the caller's message. Failures,
        /// including a reply without an id, return an empty collection.
        /// </summary>
        public async Task<CalendarEntryFeedCollection> SetPTEventStatusAsync(string calendarEntryFeedid, string message, bool isDemo = false, string postId = null)
        {
            JObject body = new JObject();
            body.Add("responseType", "decline");
            body.Add("showAs", null);
            body.Add("message", message);


            try
            {
                JObject response = await ProcessRequestAsync("calendarinvite/" + calendarEntryFeedid, "application/json", "POST", body, isDemo);
                if (response.HasValues && response.SelectToken("id") != null)
                {
                    var calendarEntryFeedCollection = await GetCalendarEntryAsync(calendarEntryFeedid, string.Empty, false, isDemo);
                    // After the refetch, DeletePost receives postId when one is given and a
                    // handler exists. Otherwise, meaning an empty postId or no handler,
                    // EventInvitationUpdated is raised instead.
                    if (!string.IsNullOrEmpty(postId) && DeletePost != null)
                    {
                        DeletePost(postId);
                    }
                    else if (EventInvitationUpdated != null)
                    {
                        EventInvitationUpdated();
                    }

                    return calendarEntryFeedCollection;
                }
                else
                    throw new Exception(response.ToString());
            }
            catch (Exception e)
            {
                return new CalendarEntryFeedCollection();
            }


        }

        /// <summary>
        /// Fetches the user's calendars, passes them to InsertCalendars, then upserts each item of
        /// the collection as a CalendarEntry row. Errors are logged and not thrown.
        /// </summary>
        public async Task GetCalendarsAsync(bool isDemo = false)
        {
            try
            {
                var requestString = string.Format("{0}/calendars", Comman.Profile.ProfileId);
                var data = await GetDataAsync(requestString, isDemo);
                if (data.HasValues)
                {
                    await InsertCalendars(data, isDemo);
                    // All upserts run inside one RunInTransaction call, so the writes of one fetch
                    // are grouped.
                    SQLClient.Instance.RunInTransaction(() =>
                    {
                        foreach (var token in data.GetWithDefault<JArray>("collection", new JArray()))
                        {
                            var entry = SQLClient.Instance.GetOrCreatePost(new CalendarEntry(), token.GetWithDefault("id", string.Empty));
                            entry.Data = token.ToString();
                            entry.IsDemo = isDemo;
                            // The IsExist flag of the returned entry chooses between update and
                            // insert. Existing rows only get new data and a new demo flag.
                            if (entry.IsExist)
                            {
                                SQLClient.Instance.UpdateCalendarFeed(entry);
                            }
                            else
                            {
                                // New rows also get the profile id as their group and the item id
                                // as EventId, plus the topic id as PushId when a topic is present.
                                entry.GroupId = Comman.Profile.ProfileId;
                                entry.EventId = token.GetWithDefault("id", string.Empty);

                                var topic = token.SelectToken("topic");
                                if (topic != null)
                                    entry.PushId = topic.Value<string>("id");

                                SQLClient.Instance.SaveCalendarFeed(entry);
                            }
                        }

                    });
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("GetCalendarsAsync : " + e.Message);
            }

        }

    }
}
