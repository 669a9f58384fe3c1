/*
 * Profile and group updates are posted as action payloads, alongside invitation cancelling and
 * demo-class setup. Each profile update posts to the v8 profile endpoint of
 * Comman.Profile.ProfileId. On success it stores the returned profile through _saveProfile, clears
 * Comman.Profile and raises EventEditProfile. Group contact info goes through the v9 group
 * endpoint and SaveAndUpdateGroups, and cancelling an invite deletes the local outgoing invitation
 * and refreshes the profile. Demo setup registers the user, reloads the demo profile and then the
 * demo groups. Most methods catch only WebException, so other failures reach the caller.
 */
using System;

using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        public delegate void UpdateProfileAvatar();
        /// <summary>
        /// Sends address, city, post code and phone in one updateContactInfo action with
        /// includeSignatures=false in the query. On success the returned group object is saved
        /// locally via SaveAndUpdateGroups before true is returned; any other status yields false.
        /// </summary>
        public async Task<bool> UpdateContactInfoForGroup(string groupId, string address1, string city, string postCode, string phone, bool isDemo = false)
        {
            try
            {
                var data = new JObject
                {
                    {JsonConstant.ACTION, "updateContactInfo"},
                    {"address1", address1},
                    {"city", city},
                    { "postCode", postCode},
                    {"phone", phone}
                };// v9 New API
                var response = await ProcessRequestAsync($"v9/group/{groupId}?includeSignatures=false", JsonConstant.APPLICATION_JSON, "POST", data, false);
                if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var groupData = response.GetWithDefault(JsonConstant.DATA, _defaultObject);
                    await SaveAndUpdateGroups(groupData, groupId, isDemo, false);
                    return true;
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("UpdateContactInfoForGroup : " + e.Message);
            }
            return false;
        }
        public async Task<bool> UpdateProfileGenderAsync(string gender, string photoId)
        {
            try
            {
                var text = new JObject();
                // Only non-blank values are sent, so a blank gender or photo id leaves that field
                // out of the update; if both are blank the text object is sent empty.
                if (!string.IsNullOrWhiteSpace(photoId)) text.Add("photoid", photoId);
                if (!string.IsNullOrWhiteSpace(gender)) text.Add("gender", gender);
                JObject updateInfo = new JObject { { JsonConstant.ACTION, "updateProfile" }, { "text", text } };
                var updateProfileTask = ProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, updateInfo, false);
                var taskResult = await updateProfileTask;
                // Once the await has returned, the task has completed without fault, so the test
                // reduces to the response having values and a success status.
                if (taskResult.HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    _saveProfile(taskResult.SelectToken("profile"));
                    Comman.Profile = null;
                    if (EventEditProfile != null)
                        EventEditProfile();
                    return true;
                }
                else if (updateProfileTask.Exception != null)
                    throw updateProfileTask.Exception;
                else
                    throw new Exception(updateProfileTask.Status.ToString());

            }
            catch (WebException e)
            {
                Console.WriteLine("UpdateProfileGenderAsync : " + e.Message);
            }
            return false;
        }
        /// <summary>
        /// Sends the whole list of community ids as a JSON array, and an empty list sends an empty
        /// array. After the profile is stored and EventEditProfile is raised, groups are reloaded
        /// with GetGroupsAsync before true is returned.
        /// </summary>
        public async Task<bool> UpdateProfileCommunityInfoAsync(System.Collections.Generic.List<string> CommunityId)
        {
            try
            {
                var array = new JArray();
                foreach (var id in CommunityId)
                    array.Add(id);
                JObject updateInfo = new JObject { { JsonConstant.ACTION, "updateCommunityInfo" }, { "communityIds", array } };
                var updateProfileTask = ProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, updateInfo, false);
                var taskResult = await updateProfileTask;
                if (taskResult.HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    _saveProfile(taskResult.SelectToken("profile"));
                    Comman.Profile = null;
                    if (EventEditProfile != null)
                        EventEditProfile();
                    await GetGroupsAsync(Comman.Profile.ProfileId, false);
                    return true;
                }
                else if (updateProfileTask.Exception != null)
                    throw updateProfileTask.Exception;
                else
                    throw new Exception(updateProfileTask.Status.ToString());
            }
            catch (WebException e)
            {
                Console.WriteLine("UpdateProfileCommunityInfoAsync : " + e.Message);
            }
            return false;
        }
        /// <summary>
        /// Posts a resetShowCoachMarks action for the fre.createProfile mark with hideCoachMarks
        /// false, and on success stores the returned profile like the other profile updates. The
        /// method returns nothing, so callers learn of failure only through the exceptions it does
        /// not catch.
        /// </summary>
        public async Task GetFreeProfileAsync()
        {
            try
            {
                JObject updateInfo = new JObject {
                    { JsonConstant.ACTION, "resetShowCoachMarks" },
                    {"coachMarkId","fre.createProfile"},
                    {"hideCoachMarks",false}
                };
                var updateProfileTask = ProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, updateInfo, false);
                var taskResult = await updateProfileTask;
                if (taskResult.HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    _saveProfile(taskResult.SelectToken("profile"));
                    Comman.Profile = null;
                    if (EventEditProfile != null)
                        EventEditProfile();
                }
                else if (updateProfileTask.Exception != null)
                    throw updateProfileTask.Exception;
                else
                    throw new Exception(updateProfileTask.Status.ToString());

            }
            catch (WebException e)
            {
                Console.WriteLine("GetFreeProfileAsync : " + e.Message);
            }
        }

        /// <summary>
        /// Cancels on the server first; only on success is the local outgoing invitation removed
        /// and the profile refreshed. A non-success status or a WebException yields false.
        /// </summary>
        public async Task<bool> CancelInvite(string InviteId, bool isDemo = false)
        {
            try
            {
                var payload = new JObject { { JsonConstant.ACTION, "CancelInvite" } };
                var response = await ProcessRequestAsync("invitation/" + InviteId, JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    SQLClient.Instance.DeleteOutgoingInvitationsbyID(InviteId);
                    await RefreshProfileAsync(isDemo);
                    return true;
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("CancelInvite : " + e.Message);
            }
            return false;
        }
        public async Task<string> GetClassIdForDemoClassAsync()
        {
            try
            {
                // The response status decides success; a missing status makes Equals throw, which
                // the catch turns into an empty string.
                var data = await GetDataAsync($"demo/user/register?userId={Comman.Profile.ProfileId}&callback=mycallback", false, false);
                if (data.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var resData = data.GetWithDefault(JsonConstant.DATA, _defaultObject);
                    var classId = resData.GetWithDefault<string>("classId");
                    // DemoClassProfileAsync logs its own fetch and save errors, so classId is
                    // still returned when that reload fails. Without an auth token it throws, and
                    // the catch here returns an empty string.
                    await DemoClassProfileAsync();
                    await GetGroupsAsync(Comman.Profile.ProfileId, true);
                    return classId;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return string.Empty;
            }
            return string.Empty;
        }
        /// <summary>
        /// Requires a non-blank Comman.AuthToken; without one it throws before any request, outside
        /// its own try, so the caller sees the exception. With a token it fetches the typed profile
        /// and stores it with the second _saveProfile argument set to true, logging and swallowing
        /// fetch or save failures.
        /// </summary>
        public async Task DemoClassProfileAsync()
        {
            if (!string.IsNullOrWhiteSpace(Comman.AuthToken))
            {
                try
                {
                    var result = await GetDataAsync<Profile>(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), System.Threading.CancellationToken.None, true);
                    // Saving the profile and clearing Comman.Profile happen together on one worker
                    // task, and the method waits for both before returning.
                    await System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        _saveProfile(result, true);
                        Comman.Profile = null;
                    });
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
            else
                throw new Exception("Cannot refresh the profile with out profile id and auth token");
        }
    }
}
