/*
 * Joins subgroups as admin, and fetches and caches the subgroups of a group, over the server API.
 * A join that the server reports as successful reloads groups, profile and calendars. A subgroup
 * fetch hands the response to InsertSubGroupsAsync, then fetches and stores signatures for any
 * cached group that has none, and finally raises the UpdateClassData and UpdateInvitationFlag
 * callbacks. Both public methods return true as soon as the server reports success, even if the
 * follow-up work then fails, and return false otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Request to join subgroups as admin
        /// </summary>
        public async Task<bool> RequestTojoinSubGroupsasAdminAync(string Id, List<string> groupsIds, bool isDemo = false)
        {
            try
            {
                string url = $"v9/{Id}/subgroups?splitInvitedMembers=false";
                JObject jObj = new JObject();
                jObj.Add("action", "joinSubGroups");
                // The ids go into a JSON array, so an empty list sends an empty array rather than
                // omitting the key.
                jObj.Add("groupIds", new JArray(groupsIds));
                
                JObject result = await ProcessRequestAsync(url, "application/json", "POST", jObj, isDemo);
                
                // A missing "status" makes Value return null, and Equals then throws; the outer
                // catch turns that into a false result.
                if (result.HasValues && result.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // The refresh runs in a background task and its failures are only logged,
                        // so a successful join still returns true.
                        await Task.Run(async () =>
                        {
                            // Groups are reloaded for the current profile, not for Id.
                            await GetGroupsAsync(Comman.Profile.ProfileId, false);
                            await RefreshProfileAsync(isDemo);
                            GetCalendarsAsync(isDemo);
                        });
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine($"Failed to join as admin: {Id}");
                        Console.Error.WriteLine(ex);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                // Only the message is passed on here; the full exception with its stack trace goes
                // to the error stream above.
                Comman.MintException("APIClient", "RequestTojoinSubGroupsasAdminAync", new Exception(ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Get subgroups for a group
        /// </summary>
        public async Task<bool> GetSubGroupsAync(string Id, bool splitInvitedMembers = false, bool isDemo = false, bool invitableGroupsOnly = false, bool isDeleteallSubGroup = false)
        {
            try
            {
                string url;
                if (invitableGroupsOnly)
                {
                    // The bool is lowercased for the query string; for example, Id "abc" with
                    // splitInvitedMembers true gives
                    // "v9/abc/subgroups?invitableGroupsOnly=true&splitInvitedMembers=true".
                    url = $"v9/{Id}/subgroups?invitableGroupsOnly=true&splitInvitedMembers={splitInvitedMembers.ToString().ToLower()}";
                }
                else
                {
                    url = $"v9/{Id}/subgroups?splitInvitedMembers={splitInvitedMembers.ToString().ToLower()}";
                }

                JObject resName = await GetDataAsync(url, isDemo);

                if (resName.HasValues && resName.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        await Task.Run(async () =>
                        {
                            if (isDeleteallSubGroup)
                            {
                                // With isDeleteallSubGroup set, the cached subgroups of Id are
                                // cleared first, so the cache ends up holding only what this
                                // response contains.
                                SQLClient.Instance.DeleteAllSubGroupById(Id);
                            }
                            
                            await InsertSubGroupsAsync(resName, Id);

                            List<Groups> groupLst = SQLClient.Instance.GetAllGroups();
                            for (int i = 0; i < groupLst.Count; i++)
                            {
                                // Signatures are fetched only for groups with none cached, so each
                                // such group costs one extra request per call.
                                if (SQLClient.Instance.GetAllGroupsSignatureByType(groupLst[i].GroupId).Count == 0)
                                {
                                    JObject signaturesReply = await GetDataAsync($"v2/signatures?groupIds={groupLst[i].GroupId}", isDemo);
                                    if (signaturesReply.HasValues && signaturesReply.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Existing rows are removed before the new ones are saved,
                                        // so a repeated save doesn't pile up duplicates.
                                        SQLClient.Instance.DeleteAllGroupSignaturesById(groupLst[i].GroupId);
                                        JArray arrayGroupSignature = signaturesReply.GetWithDefault<JArray>("data", _defaultArray);
                                        if (arrayGroupSignature.Count != 0)
                                        {
                                            // Only the first data entry is read, because the
                                            // request asks for one group id.
                                            JArray resGSignature = arrayGroupSignature[0].GetWithDefault<JArray>("signatures", _defaultArray);
                                            foreach (var itemR in resGSignature)
                                            {
                                                GroupSignatures groupSignatures = new GroupSignatures();
                                                groupSignatures.IsDemo = isDemo;
                                                groupSignatures.GroupId = groupLst[i].GroupId;
                                                groupSignatures.Photo = itemR.GetUriWithDefault("photo");
                                                groupSignatures.Type = itemR.GetWithDefault<String>("type", String.Empty);
                                                groupSignatures.Title = itemR.GetWithDefault<String>("title", String.Empty);
                                                SQLClient.Instance.SaveGroupSignatures(groupSignatures);
                                            }
                                        }
                                    }
                                }
                            }
                        });

                        // These callbacks run after the background work completes; the
                        // null-conditional calls skip them when nothing is subscribed. An
                        // exception thrown by a handler is logged below and the method still
                        // returns true.
                        UpdateClassData?.Invoke();
                        UpdateInvitationFlag?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine($"Failed to obtain the members of the sub-group: {Id}");
                        Console.Error.WriteLine(ex);
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }

            return false;
        }

        /// <summary>
        /// Insert subgroups from server response
        /// </summary>
        public async Task InsertSubGroupsAsync(JObject resName, string GroupId)
        {
            try
            {
                // A missing "data" or "collection" falls back to _defaultObject and _defaultArray
                // rather than throwing.
                JArray array = resName.GetWithDefault<JObject>("data", _defaultObject).GetWithDefault<JArray>("collection", _defaultArray);
                foreach (var itemMain in array)
                {
                    JArray subGroups = new JArray();
                    JToken workLst = itemMain.SelectToken("collection");
                    // The inner "collection" may be an array or a single object. A single object
                    // is wrapped into a one-item array so both shapes feed the same loop, and any
                    // other shape leaves the list empty.
                    if (workLst is JArray)
                    {
                        subGroups = itemMain.GetWithDefault<JArray>("collection", _defaultArray);
                    }
                    else if (workLst is JObject)
                    {
                        subGroups.Add((JObject)workLst);
                    }
                    foreach (var item in subGroups)
                    {
                        // Entries with no values are skipped.
                        if (item.HasValues)
                        {
                            // The parent entry is passed along with each subgroup.
                            await InsertSubGroup(GroupId, itemMain, item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // One try wraps the whole loop, so the first failure stops all remaining inserts.
                // The failure is only logged, so callers still see the task complete normally.
                Console.WriteLine("InsertSubGroupsAsync : " + e.Message);
            }
        }
    }
}
