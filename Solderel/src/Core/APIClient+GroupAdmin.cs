/*
 * Group and class administration: editing group info and documents, changing the cover photo or
 * mascot, deleting and archiving groups, classes and subgroups, and creating classes and groups.
 * Each public method builds a JSON body and posts it. On a success status it brings the local
 * store back in line, either by saving the group object the server returned through
 * SaveAndUpdateGroups or by deleting local rows and reloading the group list or profile. Listeners
 * hear of the change through UpdateGroupMemberEvent, UpdateGroupCoverPhoto or UpdateArchived.
 * Failures are written to the console and reported as false, null or a failed tuple.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Html = System.Text.RegularExpressions.Regex;
using System.Net.Http.Formatting;
using System.Linq;
using Solderel.Utils;


namespace Solderel.Core
{
    public partial class APIClient
    {
        #region PUBLIC_METHOD

        #region Update document info || Create document info

        /// <summary>
        /// Saves group info or a document and reports (ok, message). For example, groupId "g1" with
        /// groupInfoId "d7" posts to "v2/g1/info/d7" when isEdit is set and to "g1/documents/d7"
        /// when it is not; a blank groupInfoId drops the last segment.
        /// </summary>
        public async Task<Tuple<bool, string>> PostGroupsInfoAsync(string groupId, string groupInfoId, JObject body, bool isDemo = false, bool isInfo = false, bool isEdit = false)
        {
            try
            {
                string url = string.Empty;
                if (isEdit)
                {
                    var uploadUrl = "v2/" + groupId + "/" + "info";
                    if (!string.IsNullOrWhiteSpace(groupInfoId))
                        uploadUrl = string.Format("{0}/{1}", uploadUrl, groupInfoId);
                    url = uploadUrl;
                }
                else
                {
                    var uploadUrl = groupId + "/" + "documents";
                    if (!string.IsNullOrWhiteSpace(groupInfoId))
                        uploadUrl = string.Format("{0}/{1}", uploadUrl, groupInfoId);
                    url = uploadUrl;
                }

                var received = await NewProcessRequestAsync(url, "application/json", "POST", body, isDemo);
                if (received.HasValues && received.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    // On success the group is reloaded with isUpdate true, which makes
                    // SaveAndUpdateGroups raise GroupsUpdated. The document list call is made
                    // without await.
                    await UpdateGroupDetailsAsync(groupId, isDemo, isInfo, true);
                    Instance.GetDocumentAsync(Comman.Profile.ProfileId, isDemo);
                    return new Tuple<bool, string>(true, string.Empty);
                }
                // A failed reply returns the server's error.message when an error object is
                // present, and the fixed text "Failed to create" otherwise; an exception returns
                // an empty message.
                return new Tuple<bool, string>(false,
                    received.SelectToken("error") != null
                    ? received.SelectToken("error.message").ToString()
                    : "Failed to create");
            }
            catch (Exception e)
            {
                Console.WriteLine("PostGroupsInfoAsync : " + e.Message);
            }
            return new Tuple<bool, string>(false, string.Empty);
        }

        #endregion

        /// <summary>
        /// Sets either the cover photo or, with isMasCode, the mascot: photoId goes to coverPhotoId
        /// or to theme.mascotId.
        /// </summary>
        public async Task<bool> UpdateGroupCoverPhotosAsync(string photoId, string groupId, string type,
       bool isDemo = false, bool isMasCode = false)
        {
            try
            {
                var body = new JObject();
                if (isMasCode)
                {
                    var theme = new JObject();
                    theme.Add("mascotId", photoId);
                    body.Add("theme", theme);
                }
                else
                {
                    body.Add("coverPhotoId", photoId);
                }
                body.Add("action", "updateGroupInfo");
                body.Add("id", groupId);
                body.Add("type", type);

                var received = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", body, isDemo);
                if (received.HasValues)
                {
                    if (received.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        // The reply carries the updated group under data.group.data, so it is
                        // saved directly instead of being fetched again. isUpdate true makes
                        // SaveAndUpdateGroups raise GroupsUpdated.
                        var data = received.SelectToken("data.group.data") as JObject;
                        await SaveAndUpdateGroups(data, groupId, isDemo, false, true);
                        // The calendar call is made without await. UpdateGroupCoverPhoto then
                        // tells listeners whether the mascot or the cover changed.
                        GetCalendarsAsync(isDemo);

                        UpdateGroupCoverPhoto?.Invoke(isMasCode);

                        return true;
                    }
                }



            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes a top-level group. It sends the same deleteGroup request as DeleteClassAsync;
        /// the two differ only in which local rows are removed and what is reloaded afterwards.
        /// </summary>
        public async Task<bool> DeleteGroupAsync(string groupId, bool isDemo = false)
        {
            try
            {
                var body = new JObject();
                body.Add("action", "deleteGroup");

                var received = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", body, isDemo);
                if (received.HasValues)
                {
                    if (received.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        // The local row goes first, then the profile reload is awaited, so
                        // listeners of UpdateGroupMemberEvent see the profile without the group.
                        SQLClient.Instance.DeleteGroupById(groupId);
                        await RefreshProfileAsync();
                        UpdateGroupMemberEvent?.Invoke();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes a class: its subgroup row is removed locally, and the group list reload is
        /// started without await before UpdateGroupMemberEvent fires.
        /// </summary>
        public async Task<bool> DeleteClassAsync(string groupId, bool isDemo = false)
        {
            try
            {
                var body = new JObject();
                body.Add("action", "deleteGroup");

                var received = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", body, isDemo);
                if (received.HasValues)
                {
                    if (received.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        SQLClient.Instance.DeleteSubGroupById(groupId);
                        GetGroupsAsync(Comman.Profile.ProfileId, isDemo);
                        UpdateGroupMemberEvent?.Invoke();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Archives or unarchives one group or, when lstGroupsId is given, several groups under
        /// groupId. isArchive true selects the unarchive actions. The single and bulk action names
        /// are spelled differently ("unArchiveGroup" against "unarchiveGroups").
        /// </summary>
        public async Task<bool> ArchiveClassGroup(string groupId, bool isArchive = false, bool isDemo = false, string ComunityId = null, bool isFromArchivedClass = false, List<string> lstGroupsId = null)
        {
            try
            {
                var uploadUrl = string.Format("v9/group/{0}?includeSignatures=false", groupId);
                var body = new JObject();


                if (lstGroupsId != null)
                {
                    // The bulk form posts to "{groupId}/archiveGroups", for example
                    // "g1/archiveGroups", with the ids sent in groupIds.
                    uploadUrl = string.Format("{0}/archiveGroups", groupId);
                    body.Add("groupIds", new JArray(lstGroupsId.ToArray()));
                    if (isArchive)
                    {
                        body.Add("action", "unarchiveGroups");

                    }
                    else
                    {
                        body.Add("action", "archiveGroups");
                    }

                }
                else
                {
                    if (isArchive)
                    {
                        body.Add("action", "unArchiveGroup");

                    }
                    else
                    {
                        body.Add("action", "archiveGroup");

                    }
                }


                var received = await ProcessRequestAsync(uploadUrl, "application/json", "POST", body, isDemo);
                if (received.HasValues)
                {
                    if (received.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        // When a community id is given, its subgroups are reloaded and awaited
                        // first; the full group list reload after it is not awaited.
                        if (!string.IsNullOrEmpty(ComunityId))
                        {
                            await GetSubGroupsAync(ComunityId, isDemo: isDemo);
                        }
                        GetGroupsAsync(Comman.Profile.ProfileId, isDemo).ConfigureAwait(false);
                        // UpdateArchived is raised only for the bulk form; a single archive relies
                        // on the group list reload.
                        if (lstGroupsId != null)
                        {
                            UpdateArchived?.Invoke();
                        }

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes the subgroups whose ids are in MemberIdList from the group groupId. A null list
        /// throws at ToArray, and the catch turns that into false.
        /// </summary>
        public async Task<bool> DeleteSubGroupAsync(string groupId, List<string> MemberIdList = null, bool isDemo = false)
        {
            try
            {
                var body = new JObject();
                body.Add("action", "deleteSubGroups");
                body.Add("groupIds", new JArray(MemberIdList.ToArray()));

                var received = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", body, isDemo);
                if (received != null && received.HasValues)
                {
                    if (received.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        // Each deleted id's local row is removed one at a time, before the group
                        // list reload and UpdateGroupMemberEvent.
                        for (int i = 0; i < MemberIdList.Count; i++)
                        {
                            SQLClient.Instance.DeleteSubGroupById(MemberIdList[i]);
                        }
                        GetGroupsAsync(Comman.Profile.ProfileId, isDemo);
                        UpdateGroupMemberEvent?.Invoke();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }

        #region Common

        /// <summary>
        /// Fetches the group fresh and saves its "data" object; isInfo and isUpdate are passed
        /// through and decide whether GroupsUpdated is raised. Failures are only logged, so callers
        /// cannot tell whether the refresh happened.
        /// </summary>
        public async Task UpdateGroupDetailsAsync(string groupId, bool isDemo = false, bool isInfo = false, bool isUpdate = false)
        {
            try
            {
                var json = await GetDataAsync(String.Format("v9/group/{0}", groupId), isDemo, false, false);
                if (json.HasValues)
                {
                    if (json.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        var group = json.SelectToken("data") as JObject;
                        await SaveAndUpdateGroups(group, groupId, isDemo, isInfo, isUpdate);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Creates a group from one body and returns its stored row. Creation is confirmed by the
        /// status "created", not "success". The object under group.data is saved, then the first
        /// stored row for its id is returned.
        /// </summary>
        private async Task<Groups> ProcessGroupCreateAsync(JObject payload, bool isDemo = false)
        {
            try
            {
                var response = await ProcessRequestAsync(String.Format("v9/{0}/groups", Comman.Profile.ProfileId), "application/json", "POST", payload, isDemo);
                if (response.HasValues && response.GetWithDefault("status", string.Empty).Equals("created", StringComparison.OrdinalIgnoreCase))
                {
                    var data = response.SelectToken("group.data") as JObject;
                    var groupId = response.SelectToken("group.data.id").Value<string>();
                    await SaveAndUpdateGroups(data, groupId, isDemo);
                    return SQLClient.Instance.GetAllGroupsById(groupId)[0];
                }
                else
                {
                    Console.WriteLine("ProcessGroupCreateAsync : ");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ProcessGroupCreateAsync : " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Array form of the create call, with no catch of its own. On "created" it awaits a full
        /// group reload, saves the new group and returns its row. Otherwise it returns the reply's
        /// error text, or an empty string, so the caller gets either a Groups or a string.
        /// </summary>
        private async Task<object> ProcessGroupCreateAsync(JArray payload, bool isDemo = false)
        {

            var response = await ProcessRequestArrAsync(String.Format("v9/{0}/groups", Comman.Profile.ProfileId), "application/json", "POST", payload, isDemo);
            if (response.GetWithDefault("status", string.Empty).Equals("created", StringComparison.OrdinalIgnoreCase))
            {
                await GetGroupsAsync(Comman.Profile.ProfileId, isDemo);
                var data = response.SelectToken("group.data") as JObject;
                var groupId = response.SelectToken("group.data.id").Value<string>();
                await SaveAndUpdateGroups(data, groupId, isDemo);
                return SQLClient.Instance.GetAllGroupsById(groupId)[0];
            }
            else
            {
                return response.GetWithDefault("error", string.Empty);
            }
        }

        /// <summary>
        /// Posts an activitycenter-type group request for the given activity center with addUser
        /// false, and returns the stored group or null on failure.
        /// </summary>
        public async Task<Groups> GetCommunityInformationAsync(string activityCenterId, bool isDemo = false)
        {
            try
            {
                var body = new JObject();
                body.Add("activitycenterid", activityCenterId);
                body.Add("type", "activitycenter");
                body.Add("addUser", false);
                return await ProcessGroupCreateAsync(body, isDemo);
            }
            catch (Exception e)
            {
                Console.WriteLine("DeleteChildAsync : " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Creates a class under a parent group or, when there is none, under an activity center.
        /// With neither, the ArgumentException is caught below and null is returned.
        /// </summary>
        public async Task<Groups> CreateClassAsync(string name, string description, string groupId, string activityCenterId = null, string coverId = null, string mascot = null, string color = null, string fontColor = null, string childFirstName = null, string childLastName = null, string PTPCommunication = null, bool isDemo = false)
        {
            try
            {
                var body = new JObject();
                body.Add("description", string.IsNullOrWhiteSpace(description) ? string.Empty : description);
                body.Add("name", string.IsNullOrWhiteSpace(name) ? string.Empty : name);
                body.Add("privacy", "Closed");
                body.Add("type", "class");
                if (!string.IsNullOrWhiteSpace(groupId))
                    body.Add("parentGroupId", groupId);
                else if (!string.IsNullOrWhiteSpace(activityCenterId))
                    body.Add("activitycenterid", activityCenterId);
                else
                    throw new ArgumentException("One of groupId or activityCenterId should be set");

                // A child is sent only when both first and last name are non-blank. The child
                // carries groupId when one is given.
                if (!string.IsNullOrWhiteSpace(childFirstName)
                    && !string.IsNullOrWhiteSpace(childLastName))
                {
                    TranslateInvitationChildrenInfo(
                        new List<InvitationChildInfo>
                        { new InvitationChildInfo
                              {
                                   FirstName = childFirstName,
                                    LastName = childLastName
                              }
                                   },
                        body, groupId);
                }

                // One colour and one font colour fill both the primary and the secondary slots;
                // mascot defaults to empty text.
                var theme = new JObject();
                theme.Add("mascot", mascot ?? string.Empty);
                theme.Add("primaryBgColor", color);
                theme.Add("primaryFontColor", fontColor);
                theme.Add("secondaryBgColor", color);
                theme.Add("secondaryFontColor", fontColor);
                theme.Add("coverPhoto", coverId);
                body.Add("theme", theme);

                // parentToParentCommunication is added only when it is non-empty.
                if (!string.IsNullOrEmpty(PTPCommunication))
                {
                    body.Add("parentToParentCommunication", PTPCommunication);
                }

                var groupTask = ProcessGroupCreateAsync(body, isDemo);
                var group = await groupTask;

                // After a normal await the task has completed, so the group list is reloaded and
                // awaited before the new group is returned.
                if (groupTask.Status == TaskStatus.RanToCompletion)
                {
                    await GetGroupsAsync(Comman.Profile.ProfileId, isDemo);
                    return group;
                }
                else if (groupTask.Exception != null)
                    throw groupTask.Exception;
                else
                    throw new Exception(groupTask.Status.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("CreateClassAsync : " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Creates groups from an array payload. The result is whatever ProcessGroupCreateAsync
        /// returns: a Groups on success, or the server's error text.
        /// </summary>
        public async Task<object> CreateGroupAsync(JArray payload, bool isDemo = false, string GroupId = null)
        {
            try
            {
                var groupTask = ProcessGroupCreateAsync(payload, isDemo);
                var group = await groupTask;

                if (groupTask.Status == TaskStatus.RanToCompletion)
                {
                    // With GroupId set, the parent's subgroups are reloaded and awaited. The
                    // profile reload, and GetTYMKAsync when the profile's CanShowTymk is set, are
                    // called without await.
                    if (!string.IsNullOrEmpty(GroupId))
                    {
                        await Instance.GetSubGroupsAync(GroupId, true, isDemo);
                    }
                    RefreshProfileAsync(isDemo);
                    if (Comman.Profile != null && Comman.Profile.CanShowTymk)
                    {
                        Instance.GetTYMKAsync();
                    }

                    return group;
                }
                else if (groupTask.Exception != null)
                    throw groupTask.Exception;
                else
                    throw new Exception(groupTask.Status.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("CreateGroupAsync : " + e.Message);
            }
            return null;
        }
        #endregion

        #endregion
    }
}
