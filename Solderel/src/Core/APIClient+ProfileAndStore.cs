/*
 * Sends the app's server calls for profile editing, photo removal, downloads, purchases,
 * notification settings, reports and cached configuration resources. Most methods build a JObject
 * body or a relative path and pass it to ProcessRequestAsync or GetDataAsync. A reply counts as
 * successful only when its "status" field reads "success"; failures are logged to the console and
 * returned as false, null or an empty object rather than thrown. Successful replies update shared
 * state: the saved profile, local tables through SQLClient.Instance, values in Settings.Instance,
 * and events such as EventEditProfile, UpdateGroupType and UpdateReports for listeners.
 * GetServiceResources compares versions and decides whether GetGroupType and GetUIConstant fetch
 * group types and UI constants again.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Newtonsoft.Json;
using System.Net;
using Solderel.Android;
using System.Threading.Tasks;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Removes the profile picture at "{id}/profile". The delete flag only picks the HTTP verb,
        /// DELETE when true and POST otherwise; both send the same {"action":"delete"} body.
        /// Returns true only for a non-empty reply whose status is "success" in any letter case.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RemoveProfilePic(string id, bool delete, bool isDemo = false)
        {
            try
            {
                var data = new JObject();
                data.Add("action", "delete");

                string url = string.Format("{0}/profile", id);
                var jObj = await this.ProcessRequestAsync(url, "application/json", delete ? "DELETE" : "POST", data, isDemo);

                // If the reply has values but no "status" key, Value<string> gives null and Equals
                // throws. That lands in the catch, so the method still returns false.
                if (jObj.HasValues && jObj.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("RemovePic : " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Same flow as RemoveProfilePic, but on the "child/{id}/profile" path, so it acts on a
        /// child's picture.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RemoveChildPic(string id, bool delete, bool isDemo = false)
        {
            try
            {
                var data = new JObject();
                data.Add("action", "delete");

                string url = string.Format("child/{0}/profile", id);
                var jObj = await this.ProcessRequestAsync(url, "application/json", delete ? "DELETE" : "POST", data, isDemo);

                if (jObj.HasValues && jObj.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("RemoveChildPic : " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Posts name and password changes to "v8/{id}/profile" and then updates whatever local
        /// state matches the edited user. Blank or null arguments are left out of the payload. For
        /// example, fName "Ann", lName "" and password null send
        /// {"action":"updateProfile","text":{"firstName":"Ann"}}.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateProfileNames(string id, string fName, string lName, string password, string groupID = "")
        {
            try
            {
                JObject payloadText = new JObject();
                if (!string.IsNullOrWhiteSpace(fName))
                {
                    payloadText.Add("firstName", fName);
                }

                if (!string.IsNullOrWhiteSpace(lName))
                {
                    payloadText.Add("lastName", lName);
                }

                if (!string.IsNullOrWhiteSpace(password))
                {
                    payloadText.Add("password", password);
                }

                JObject data = new JObject();
                data.Add("action", "updateProfile");
                data.Add("text", payloadText);

                // The task is kept in a variable as well as awaited so its Status and Result can
                // be read in the success check below.
                var updateProfileTask = this.ProcessRequestAsync(string.Format("v8/{0}/profile", id), "application/json", "POST", data, false);
                JObject jsonObject = await updateProfileTask;

                // A reply that is empty or not "success" falls through to the throws below. The
                // catch logs them, so the caller just sees false.
                if (jsonObject.HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault<string>("status", string.Empty).
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    // The current user's own profile takes this branch. Any other id is treated as
                    // a group member, which changes which cache and which event is updated.
                    if (string.Equals(Comman.Profile.ProfileId, id))
                    {

                        // The "profile" object from the reply is saved first. Comman.Profile is
                        // then cleared, so later reads of it do not return the profile from before
                        // the edit.
                        this._saveProfile(jsonObject.SelectToken("profile"));

                        Comman.Profile = null;

                        if (EventEditProfile != null)
                        {
                            EventEditProfile();
                        }
                    }
                    else
                    {
                        // A member's stored display name changes only when a groupID is given and
                        // that member row exists locally; otherwise only the event below fires.
                        if (!string.IsNullOrEmpty(groupID))
                        {
                            GroupMembers member = SQLClient.Instance.GetGroupMembersById(id, groupID);
                            if (member != null)
                            {
                                Profile profile = jsonObject.SelectToken("profile").ToString().Deserialize<Profile>();
                                // The stored name joins first and last name with one space. For
                                // example, "Ann" and "Lee" become "Ann Lee".
                                member.Name = string.Format("{0} {1}", profile.FirstName, profile.LastName);
                                SQLClient.Instance.UpdateGroupMembers(member);
                            }
                        }
                        if (MemberProfileUpdated != null)
                        {
                            // Listeners get the whole reply, not just the "profile" part.
                            MemberProfileUpdated(updateProfileTask.Result);
                        }
                    }

                    return true;
                }
                else if (updateProfileTask.Exception != null)
                    throw updateProfileTask.Exception;
                else
                    throw new System.Exception(updateProfileTask.Status.ToString());

            }
            catch (Exception ex)
            {
                System.Console.WriteLine("UpdateProfileNames : " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends a payload the caller has already built as the "text" of an updateProfile action.
        /// Unlike UpdateProfileNames, any success is treated as the current user's profile: it
        /// saves the returned "profile", clears Comman.Profile and raises EventEditProfile. Errors
        /// are logged under the UpdateProfileNames label.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateProfileJobject(string id, JObject payloadText)
        {
            try
            {
                JObject data = new JObject();
                data.Add("action", "updateProfile");
                data.Add("text", payloadText);

                var updateProfileTask = this.ProcessRequestAsync(string.Format("v8/{0}/profile", id), "application/json", "POST", data, false);
                JObject jsonObject = await updateProfileTask;

                if (jsonObject.HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault<string>("status", string.Empty)
                    .Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    this._saveProfile(jsonObject.SelectToken("profile"));

                    Comman.Profile = null;
                    if (EventEditProfile != null)
                    {
                        EventEditProfile();
                    }

                    return true;
                }
                else if (updateProfileTask.Exception != null)
                    throw updateProfileTask.Exception;
                else
                    throw new System.Exception(updateProfileTask.Status.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("UpdateProfileNames : " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Asks the "v2/download" endpoint for a zip of the given files and folders. It returns the
        /// parsed reply on success, a response holding only Status and Error on a non-success
        /// reply, and null on an empty reply or an exception.
        /// </summary>
        public async System.Threading.Tasks.Task<DownloadPhotoResponse> DownloadInformation(List<string> listFiles, List<string> listFolders)
        {
            try
            {
                JObject data = new JObject();
                // A null list is sent as an empty array, so the body always contains both "files"
                // and "folders" keys.
                if (listFiles != null)
                {
                    JArray jsonArrayStock = new JArray(listFiles);
                    data.Add("files", jsonArrayStock);
                }
                else
                {
                    data.Add("files", new JArray());
                }

                if (listFolders != null)
                {
                    JArray jsonArrayStock = new JArray(listFolders);
                    data.Add("folders", jsonArrayStock);
                }
                else
                {
                    data.Add("folders", new JArray());
                }

                // Every request from this method asks for a zip download.
                data.Add("downloadzip", true);

                var downloadTask = this.ProcessRequestAsync("v2/download", "application/json", "POST", data, false);
                JObject jsonObject = await downloadTask;

                if (jsonObject.HasValues && downloadTask.Status == TaskStatus.RanToCompletion)
                {
                    if (downloadTask.Result.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        return jsonObject.ToString().Deserialize<DownloadPhotoResponse>();
                    }
                    else
                    {
                        DownloadPhotoResponse downloadPhotoResponse = new DownloadPhotoResponse();
                        downloadPhotoResponse.Status = downloadTask.Result.GetWithDefault<string>("status", string.Empty);
                        // The "error" value is read as a string and parsed as an Error object. If
                        // that gives null, the fallback below puts the reply's "data" string in
                        // Error.Message, so callers still get a message.
                        downloadPhotoResponse.Error = downloadTask.Result.GetWithDefault<string>("error", string.Empty).Deserialize<Error>();
                        if (downloadPhotoResponse.Error == null)
                        {
                            Error fallbackError = new Error();
                            fallbackError.Message = downloadTask.Result.GetWithDefault<string>("data", string.Empty);
                            downloadPhotoResponse.Error = fallbackError;
                        }
                        return downloadPhotoResponse;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("DownloadInformation : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Fetches an absolute URL on the shared _client, with the request built by
        /// createHttpRequestMessage. It returns the parsed JSON body, or an empty JObject on 401,
        /// cancellation or any error. isServerURL is not read in this method.
        /// </summary>
        public async Task<JObject> GetDataAsyncFixUrl(string downloadUri, CancellationToken cancellationToken, bool isDemo = false, bool isServerURL = false)
        {
            System.Console.Error.WriteLine("[{0} GET] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
            try
            {
                var response = await _client.SendAsync(createHttpRequestMessage(downloadUri, isDemo), cancellationToken);

                // On 401 the auth handler runs and the body is not read; the method ends with an
                // empty JObject.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    handleAuthError(isDemo);
                }
                else
                {
                    // A cancellation that arrives after the response but before the body is read
                    // also skips parsing and ends with an empty JObject.
                    if (cancellationToken == CancellationToken.None || !cancellationToken.IsCancellationRequested)
                    {
                        var responseStr = await response.Content.ReadAsStringAsync();
                        // FirstOrDefault gives a default pair with a null Value when the header is
                        // missing, which is why Value is null-checked before the token is
                        // refreshed.
                        var headersList = response.Headers.Where(x => x.Key.Equals("x-bz-authToken", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                        if (headersList.Value != null && headersList.Value.Any())
                        {
                            updateAuthToken(headersList.Value.First(), isDemo);
                        }
                        // Strips a "mycallback(...);" wrapper so the rest parses as plain JSON.
                        // Replace removes both strings wherever they appear in the body, not only
                        // at its ends.
                        responseStr = responseStr.Replace("mycallback(", "").Replace(");", "");
                        // JObject.Parse runs on the thread pool. A body that is not JSON throws
                        // here and is caught below, so the outage tooltip is not changed.
                        var json = await Task.Run(() => JObject.Parse(responseStr));
                        // A 503 shows the outage tooltip with the body text. Any other status
                        // hides it with an empty string, so one good reply clears an earlier
                        // outage notice.
                        if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            if (ShowOutageToolTip != null)
                                ShowOutageToolTip(responseStr, true, false);
                        }
                        else
                        {
                            if (ShowOutageToolTip != null)
                                ShowOutageToolTip(string.Empty, false, false);
                        }
                        System.Console.Error.WriteLine("[{0} GET Response Object] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
                        return json;
                    }
                }
                return new JObject();
            }
            catch (TaskCanceledException)
            {
                System.Console.WriteLine("[GET Cancelled] {0}", downloadUri);
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine("Failed to download the content form uri: {0}", downloadUri);
                System.Console.Error.WriteLine(ex);
            }
            return new JObject();
        }

        /// <summary>
        /// Fetches an absolute URL through GetDataAsyncFixUrl and parses the reply as a
        /// DownloadPhotoResponse. An empty URL, a non-success reply or an exception all give null.
        /// </summary>
        public async System.Threading.Tasks.Task<DownloadPhotoResponse> DownloadAction(string url)
        {
            try
            {
                if (!string.IsNullOrEmpty(url))
                {
                    var jObj = await this.GetDataAsyncFixUrl(url, CancellationToken.None, false, false);

                    if (jObj.HasValues && jObj.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        return jObj.ToString().Deserialize<DownloadPhotoResponse>();
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("DownloadInformation : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Posts the caller's payload unchanged to "v1/products/orders". It returns true only for a
        /// non-empty "success" reply; every other outcome is logged and gives false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> InAppPurchaseOrder(JObject payload)
        {
            try
            {
                var orderTask = this.ProcessRequestAsync("v1/products/orders", "application/json", "POST", payload, false);
                JObject jsonObject = await orderTask;

                if (jsonObject.HasValues && orderTask.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && orderTask.Result.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else if (orderTask.Exception != null)
                    throw orderTask.Exception;
                else
                    throw new System.Exception(orderTask.Status.ToString());
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Orders : " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Saves one of three kinds of settings on "v8/{id}/profile"; the flags pick the action.
        /// Group settings win over notification settings, which win over mail settings, so passing
        /// both IsFromGroupSetting and IsfromNotificationSetting sends the group action.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateEmailSettings(string id, JObject emailSettingpayload, bool IsfromNotificationSetting = false, bool isDemo = false, bool IsFromGroupSetting = false, string GroupId = null, bool GroupDisableAll = false)
        {
            try
            {
                JObject data = new JObject();
                if (IsFromGroupSetting)
                {
                    data.Add("action", "groupNotificationSetting");
                    // With a GroupId the payload is nested under that id together with the disable
                    // flag. For example, GroupId "g1" gives
                    // {"groupNotificationSetting":{"g1":{"disableAll":false,"groupNotificationSetting":{...}}}}.
                    // Without it the settings object is sent directly.
                    if (!string.IsNullOrEmpty(GroupId))
                    {
                        var groupSettingObject = new JObject();
                        var GroupIdObject = new JObject();
                        GroupIdObject.Add("disableAll", GroupDisableAll);
                        GroupIdObject.Add("groupNotificationSetting", emailSettingpayload);
                        groupSettingObject.Add(GroupId, GroupIdObject);
                        data.Add("groupNotificationSetting", groupSettingObject);

                    }
                    else
                    {
                        data.Add("groupNotificationSetting", emailSettingpayload);
                    }
                }
                else if (IsfromNotificationSetting)
                {
                    data.Add("action", "notificationSetting");
                    data.Add("notificationSettings", emailSettingpayload);
                }
                else
                {
                    data.Add("action", "updateEmailSettings");
                    data.Add("mailSettings", emailSettingpayload);
                }

                JObject jsonObject = await this.ProcessRequestAsync(string.Format("v8/{0}/profile", id), "application/json", "POST", data, isDemo);

                if (jsonObject.HasValues && jsonObject.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    // The profile is refreshed before true is returned. If the refresh throws, the
                    // catch returns false even though the server accepted the change.
                    await RefreshProfileAsync(isDemo);
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }

            return false;
        }

        /// <summary>
        /// Loads another user's profile from "{id}/profile" and parses the whole reply as a
        /// Profile, not a "profile" field inside it. An exception gives null.
        /// </summary>
        public async System.Threading.Tasks.Task<Profile> GetOtherUserProfile(string id, bool isDemo = false)
        {
            try
            {
                var jObj = await this.GetDataAsync(string.Format("{0}/profile", id), isDemo, false, false);
                return jObj.ToString().Deserialize<Profile>();
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }

            return null;

        }

        /// <summary>
        /// Posts a purchase payload to "v1/purchase" and reports each outcome through
        /// Comman.MintException. The success report carries the reply text inside an Exception
        /// object. On failure the branch reports once and the catch reports again, before false is
        /// returned.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> InAppPurchase(JObject payload)
        {
            try
            {
                var purchaseTask = this.ProcessRequestAsync("v1/purchase", "application/json", "POST", payload, false);
                JObject jsonObject = await purchaseTask;
                if (jsonObject.HasValues && purchaseTask.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && purchaseTask.Result.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    Comman.MintException("APIClient", "InAppPurchase success - ", new System.Exception(jsonObject.ToString()));
                    return true;
                }
                else if (purchaseTask.Exception != null)
                {
                    Comman.MintException("APIClient", "else failed purchaseTask - ", purchaseTask.Exception);
                    throw purchaseTask.Exception;
                }
                else
                {
                    Comman.MintException("APIClient", "else failed purchaseTask - ", new System.Exception(purchaseTask.Status.ToString()));
                    throw new System.Exception(purchaseTask.Status.ToString());
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("InAppPurchase : " + ex.Message);
                Comman.MintException("APIClient", "Catch Exception - ", new System.Exception(ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Fetches an absolute URL and parses its "data" field as an ActionType. A non-success
        /// reply or an exception gives a new, empty ActionType instead of null.
        /// </summary>
        public async System.Threading.Tasks.Task<ActionType> GetActionType(string url, bool isDemo)
        {
            try
            {
                JObject jObj = await GetDataAsyncFixUrl(url, CancellationToken.None, isDemo, false);
                if (jObj.HasValues && jObj.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return jObj.SelectToken("data").ToString().Deserialize<ActionType>();
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("*************************** 111111");
                System.Console.Error.WriteLine(ex);
            }
            return new ActionType();

        }


        /// <summary>
        /// Works like GetDataAsyncFixUrl, but uses a new HttpClient and a plain GetAsync for each
        /// call. It does not use createHttpRequestMessage and does not read the x-bz-authToken
        /// header, so the stored token is never updated from this path. 401, cancellation and
        /// errors all give an empty JObject.
        /// </summary>
        public async Task<JObject> GetDataAsyncHeader(string downloadUri, CancellationToken cancellationToken, bool isDemo = false, bool isServerURL = false)
        {
            System.Console.Error.WriteLine("[{0} GET] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
            try
            {
                var httpClient = new HttpClient();
                var response = await httpClient.GetAsync(downloadUri, cancellationToken);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    handleAuthError(isDemo);
                }
                else
                {
                    if (cancellationToken == CancellationToken.None || !cancellationToken.IsCancellationRequested)
                    {
                        string responseStr = await response.Content.ReadAsStringAsync();
                        // The same "mycallback(" and ");" strings are removed anywhere in the body
                        // before parsing.
                        responseStr = responseStr.Replace("mycallback(", "").Replace(");", "");
                        var json = await Task.Run(() => JObject.Parse(responseStr));
                        if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            if (ShowOutageToolTip != null)
                                ShowOutageToolTip(responseStr, true, false);
                        }
                        else
                        {
                            if (ShowOutageToolTip != null)
                                ShowOutageToolTip(string.Empty, false, false);
                        }
                        System.Console.Error.WriteLine("[{0} GET Response Object] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
                        return json;
                    }
                }
                return new JObject();
            }
            catch (TaskCanceledException)
            {
                System.Console.WriteLine("[GET Cancelled] {0}", downloadUri);
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine("Failed to download the content form uri: {0}", downloadUri);
                System.Console.Error.WriteLine(ex);
            }
            return new JObject();
        }

        /// <summary>
        /// Downloads the header theme JSON from a fixed address and stores its text in
        /// Settings.Instance.DrawerViewString. It then raises UpdateBanner so the drawer can
        /// redraw. It returns false when the reply is empty.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetNavigationHeader()
        {
            try
            {
                var jsonObject = await GetDataAsyncHeader("https://www.schoolapp.example/images/app/headertheme.json", CancellationToken.None, false, false);
                if (jsonObject != null && jsonObject.HasValues)
                {
                    string strHeaderTheme = jsonObject.ToString();
                    Solderel.Android.Settings.Instance.DrawerViewString = strHeaderTheme;
                    if (UpdateBanner != null)
                    {
                        UpdateBanner();
                    }

                    return true;
                }

            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }

            return false;
        }
        /// <summary>
        /// Fetches the version list from "v2/serviceresources" and, on a background task, refetches
        /// group types or UI constants whose server version is newer than the stored one.
        /// </summary>
        public async System.Threading.Tasks.Task GetServiceResources()
        {
            try
            {
                ServiceResources serviceResources = await this.GetDataAsync<ServiceResources>("v2/serviceresources", CancellationToken.None);
                    
                // The background task is not awaited, so this method returns before the checks
                // finish, and exceptions thrown inside the task do not reach this catch.
                Task.Run(async () =>
                {
                    if (serviceResources != null)
                    {
                        //grouptypes
                        if (string.IsNullOrWhiteSpace(Solderel.Android.Settings.Instance.grouptypesVersion) || Convert.ToInt32(Solderel.Android.Settings.Instance.grouptypesVersion.Replace("v", "")) < Convert.ToInt32(serviceResources.Grouptypes.version.Replace("v", "")))
                        {
                            // The URL and version are stored before GetGroupType runs.
                            // GetGroupType is async void and is not awaited, so the new version is
                            // recorded even if that download later fails.
                            Solderel.Android.Settings.Instance.grouptypesURL = serviceResources.Grouptypes.url;
                            Solderel.Android.Settings.Instance.grouptypesVersion = serviceResources.Grouptypes.version;
                            Core.APIClient.Instance.GetGroupType(serviceResources.Grouptypes.url);
                        }

                        //uiconstants
                        if (string.IsNullOrWhiteSpace(Solderel.Android.Settings.Instance.uiconstantsVersion) || Convert.ToInt32(Solderel.Android.Settings.Instance.uiconstantsVersion.Replace("v", "")) < Convert.ToInt32(serviceResources.Uiconstants.version.Replace("v", "")) || SQLClient.Instance.GetCreationSettings() == null)
                        {
                            // Only the URL is stored here. GetUIConstant records the version, and
                            // only when its download returns content. Because of the third
                            // condition, the fetch also runs whenever no CreationSettings row is
                            // stored locally.
                            Solderel.Android.Settings.Instance.uiconstantsURL = serviceResources.Uiconstants.url;
                            await Core.APIClient.Instance.GetUIConstant(serviceResources.Uiconstants.url, serviceResources.Uiconstants.version);
                        }
                    }
                });
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("GetServiceResources : " + ex.Message);
            }
        }

        /// <summary>
        /// Downloads the group type catalogue from an absolute URL and replaces the locally stored
        /// creatable groups with it. As async void it cannot be awaited, and errors are only
        /// logged.
        /// </summary>
        public async void GetGroupType(string url)
        {
            try
            {
                JObject jObj = await GetDataAsyncFixUrl(url, CancellationToken.None);
                if (jObj.HasValues)
                {
                    GroupTypeResponse response = jObj.ToString().Deserialize<GroupTypeResponse>();
                    // The status check here is case-sensitive, unlike most methods in this class.
                    // A reply with no categories leaves the stored groups untouched.
                    if (response != null && response.status.Equals("success") && response.data != null && response.data.categories.Count > 0)
                    {
                        List<CreatableGroup> groups = new List<CreatableGroup>();
                        foreach (var item in response.data.categories)
                        {
                            // Categories are flattened into one list, each item tagged with its
                            // category's name. For example, a "Sports" category with two items
                            // adds two groups whose categoryName is "Sports".
                            item.items = item.items.Select(x =>
                            {
                                x.categoryName = item.name;
                                return x;
                            }).ToList();
                            groups.AddRange(item.items);
                        }
                        // The old rows are deleted only after the new list is built, so a parsing
                        // failure above keeps the previous groups.
                        SQLClient.Instance.DeteleCreateableGroups();
                        SQLClient.Instance.SaveCreateableGroups(groups);

                        if (UpdateGroupType != null)
                        {
                            UpdateGroupType();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("GetGroupType : " + ex.Message);
            }
        }
        /// <summary>
        /// Same replacement as GetGroupType, but the catalogue comes from the group-specific
        /// "v4/{GroupId}/grouptypes" path through GetDataAsync.
        /// </summary>
        public async void GetGroupTypeByGroupId(string GroupId, bool isDemo)
        {
            try
            {
                string url = string.Format("v4/{0}/grouptypes", GroupId);
                JObject jObj = await GetDataAsync(url, CancellationToken.None, isDemo);
                if (jObj.HasValues)
                {
                    GroupTypeResponse response = jObj.ToString().Deserialize<GroupTypeResponse>();
                    if (response != null && response.status.Equals("success") && response.data != null && response.data.categories.Count > 0)
                    {
                        // Here the old rows are deleted before the list is built, so an exception
                        // in the loop below leaves the table empty.
                        SQLClient.Instance.DeteleCreateableGroups();
                        List<CreatableGroup> groups = new List<CreatableGroup>();
                        foreach (var item in response.data.categories)
                        {
                            item.items = item.items.Select(x =>
                            {
                                x.categoryName = item.name;
                                return x;
                            }).ToList();
                            groups.AddRange(item.items);
                        }
                        SQLClient.Instance.SaveCreateableGroups(groups);
                        if (UpdateGroupType != null)
                        {
                            UpdateGroupType();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("GetGroupType : " + ex.Message);
            }
        }


        /// <summary>
        /// Downloads the UI constants JSON and stores its full text as the only CreationSettings
        /// row. The version passed in is recorded only when the reply has values, so an empty reply
        /// leaves GetServiceResources to try again next time.
        /// </summary>
        public async System.Threading.Tasks.Task GetUIConstant(string url, string version)
        {
            try
            {
                JObject response = await GetDataAsyncFixUrl(url, CancellationToken.None);
                if (response.HasValues)
                {
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        Solderel.Android.Settings.Instance.uiconstantsVersion = version;
                        SQLClient.Instance.DeleteCreationSettings();
                        CreationSettings settings = new CreationSettings();
                        settings.strUIConstant = response.ToString();
                        SQLClient.Instance.SaveCreationSettings(settings);
                    });
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("GetUIConstant : " + ex.Message);
            }
        }
        /// <summary>
        /// Loads award categories from the given URL and raises UpdateCategoryAwardData with the
        /// category before returning its award list. Any missing part of the reply, or an
        /// exception, gives an empty list rather than null.
        /// </summary>
        public async Task<List<Awards>> GetAwardDataFromURL(string url)
        {
            try
            {
                var res = await this.GetDataAsync<AwardCategoryData>(url, CancellationToken.None, false, true);
                if (res != null && res.data != null && res.data.category != null)
                {
                    if (UpdateCategoryAwardData != null)
                    {
                        UpdateCategoryAwardData(res.data.category);
                    }
                    return res.data.category.award;
                }
            }
            catch (Exception)
            {
                System.Console.WriteLine("[GET exception] GetAward");
            }
            return new List<Awards>();
        }
        /// <summary>
        /// Builds a report query for a group and returns its collection, tagged with the group id.
        /// An empty list is returned on a non-success reply or an exception.
        /// </summary>
        public async Task<List<Reports>> GetReports(string groupId, string selectedSkillId, string sortBy, long StartDate = 0, long EndDate = 0, bool isdemo = false)
        {
            try
            {
                // The URL is built in steps, and later steps replace earlier ones. For example,
                // groupId "g1", skill "s2", sortBy "name" and dates 100 and 200 give
                // "g1/report?id=s2&sortBy=name&startDate=100&endDate=200". An empty sortBy with a
                // skill id still sends "sortBy=" with no value.
                string url = string.Format("{0}/report?sortBy={1}", groupId, sortBy);
                if (string.IsNullOrEmpty(sortBy))
                {
                    url = string.Format("{0}/report", groupId);
                }
                if (!string.IsNullOrEmpty(selectedSkillId))
                {
                    url = string.Format("{0}/report?id={1}&sortBy={2}", groupId, selectedSkillId, sortBy);
                }
                // Dates are added only when both are non-zero. The '?' check decides whether they
                // start the query or extend it.
                if (StartDate != 0 && EndDate != 0)
                {
                    if (!url.Contains("?"))
                    {
                        url = string.Format("{0}?startDate={1}&endDate={2}", url, StartDate, EndDate);
                    }
                    else
                    {
                        url = string.Format("{0}&startDate={1}&endDate={2}", url, StartDate, EndDate);
                    }
                }
                var res = await this.GetDataAsync<RootObjectReport>(url, CancellationToken.None, isdemo);
                if (res != null && res != null && res.status == "success" && res.data != null && res.data.collection != null)
                {
                    if (!string.IsNullOrEmpty(groupId) && res.data.collection.Count > 0)
                    {
                        // Each report is stamped with the requesting groupId, because listeners of
                        // UpdateReports may receive collections from more than one group.
                        res.data.collection = res.data.collection.Select(x =>
                        {
                            x.GroupID = groupId;
                            return x;
                        }).ToList();
                    }
                    if (UpdateReports != null)
                    {
                        UpdateReports(res.data.collection);
                    }
                    return res.data.collection;
                }
            }
            catch (Exception)
            {
                System.Console.WriteLine("[GET exception] GetReports");
            }
            return new List<Reports>();
        }
        /// <summary>
        /// Loads product data from "v1/products", optionally filtered by contextType; the value is
        /// inserted into the query without escaping. It returns the response only when its Status
        /// is "success" in any case; otherwise it returns null, including when the parsed reply
        /// itself is null.
        /// </summary>
        public async System.Threading.Tasks.Task<DownloadPhotoResponse> GetProductsDataFromURL(string ContextType = null, bool isDemo = false)
        {
            try
            {
                string url = "v1/products";
                if (!string.IsNullOrEmpty(ContextType))
                {
                    url = string.Format("{0}?contextType={1}", url, ContextType);
                }
                var res = await this.GetDataAsync<DownloadPhotoResponse>(url, CancellationToken.None, isDemo);
                if (res.Status.Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return res;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("[GET exception] GetProductsDataFromURL", ex.Message);
            }
            return null;
        }       
    }
}
