/*
 * Turns server replies into rows of the local database through SQLClient.Instance and tells the UI
 * through events once each store is done. Profiles, translation languages, groups and subgroups,
 * class students, skills and store items, posts and message threads each have a reader. Each
 * reader fetches or receives JSON, maps it, replaces or updates the matching rows, then raises its
 * event, such as ProfileRefreshed, GroupsUpdated, UpdateAllClassStudent, UpdateSkillDataList or
 * UpdateMessages. Larger writes run inside Task.Run, and events are raised after that work is
 * awaited. SetGroupFields is the one mapping from group JSON to a Groups row, shared by the group
 * list, single-group updates and subgroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        public event Action ApiDataSyncComplete;

        /// <summary>
        /// Convenience overload with no cancellation.
        /// </summary>
        public async Task<T> GetDataAsync<T>(string downloadUri, bool isDemo = false, bool isFromCaption = false)
        {
            return await GetDataAsync<T>(downloadUri, CancellationToken.None, isDemo, isFromCaption);
        }

        /// <summary>
        /// Convenience overload with no cancellation.
        /// </summary>
        public async Task<JObject> GetDataAsyncFixUrl(string downloadUri, bool isDemo = false, bool isServerURL = false)
        {
            return await GetDataAsyncFixUrl(downloadUri, CancellationToken.None, isDemo, isServerURL);
        }

        #region Profile

        /// <summary>
        /// Reloads the signed-in user's profile (optionally as seen from one group) and stores it,
        /// then raises ProfileRefreshed. A reply without a profile id leaves the stored profile as it
        /// was.
        /// </summary>
        public async Task RefreshProfileAsync(bool isDemo = false, string groupId = null)
        {
            try
            {
                // Needs Comman.Profile to be set, because its id names the profile; for example,
                // "p1" with groupId "g2" gives "v8/p1/profile?groupId=g2".
                string url = string.Format("v8/{0}/profile", Comman.Profile.ProfileId);
                if (!string.IsNullOrEmpty(groupId))
                {
                    url = string.Format("{0}?groupId={1}", url, groupId);
                }
                JObject response = await GetDataAsync(url, isDemo);
                // A reply without an id is ignored, so an error reply never overwrites the stored
                // profile.
                if (response.HasValues && !response.IsNullOrEmpty(JsonConstant.ID))
                {
                    // isDemo is passed through, so a demo reload is stored but does not become
                    // Comman.Profile; ProfileRefreshed is raised in both cases.
                    _saveProfile(response.ToString().Deserialize<Profile>(), isDemo);
                    if (ProfileRefreshed != null)
                        ProfileRefreshed();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "RefreshProfileAsync", ex);
            }
        }

        /// <summary>
        /// Stores a profile given as JSON text, always as the live (non-demo) profile.
        /// </summary>
        void _saveProfile(string profileJson)
        {
            try
            {
                _saveProfile(profileJson.Deserialize<Profile>(), false);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "_saveProfile", ex);
            }
        }

        /// <summary>
        /// Stores a profile given as a JSON token by going through its text; the chain ends at the
        /// Profile overload with isDemo false.
        /// </summary>
        void _saveProfile(JToken profile)
        {
            try
            {
                _saveProfile(profile.ToString());
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "_saveProfile", ex);
            }
        }

        /// <summary>
        /// Stores the profile in the database. The live profile also becomes Comman.Profile, so
        /// callers that clear Comman.Profile afterwards read this copy back; a demo profile never
        /// replaces the signed-in one.
        /// </summary>
        void _saveProfile(Profile profile, bool isDemo)
        {
            try
            {
                // A profile without an id is dropped silently, which also keeps a failed
                // deserialization from replacing Comman.Profile.
                if (profile == null || string.IsNullOrEmpty(profile.ProfileId))
                    return;
                // The demo flag is set on the object before saving, so the stored row records
                // which copy it is.
                profile.isDemo = isDemo;
                SQLClient.Instance.SaveProfile(profile);
                if (!isDemo)
                {
                    Comman.Profile = profile;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "_saveProfile", ex);
            }
        }

        /// <summary>
        /// Fetches the languages that posts, comments and messages can be translated into and
        /// replaces the stored list.
        /// </summary>
        public async Task GetTranslateStrings()
        {
            try
            {
                // Always asks for the live list (isDemo false), whatever mode the app is in.
                JObject response = await GetDataAsync("v1/translate", false);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // The old list is cleared only after a success reply, so a failed request
                    // keeps the stored languages. Deleting and saving run on a worker thread.
                    await Task.Run(() =>
                    {
                        SQLClient.Instance.DeleteAllPreferredLanguage();
                        // A reply without data clears the list and stores nothing.
                        foreach (var item in response.GetWithDefault(JsonConstant.DATA, _defaultArray))
                        {
                            SQLClient.Instance.SavePreferredLanguage(item.ToString().Deserialize<PreferredLanguage>());
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetTranslateStrings", ex);
            }
        }

        #endregion

        #region Invitations

        /// <summary>
        /// Sends an invitation from the signed-in user. On success the profile, which carries the
        /// user's invitations, is reloaded before true is returned.
        /// </summary>
        private async Task<bool> CallInvitationsOutgoing(JObject payload, bool isDemo)
        {
            try
            {
                // The path has no version prefix and is built from the signed-in profile id, for
                // example "p1/invitations/outgoing".
                var response = await ProcessRequestAsync($"{Comman.Profile.ProfileId}/invitations/outgoing", JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // The refresh is awaited, so a caller that gets true already sees the updated
                    // profile.
                    await RefreshProfileAsync(isDemo);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "CallInvitationsOutgoing", ex);
            }
            return false;
        }

        /// <summary>
        /// Adds the children to the request body as a "children" array. Existing children keep
        /// their id; the group id, when given, tells the server which group each child joins.
        /// </summary>
        private void TranslateInvitationChildrenInfo(List<InvitationChildInfo> children, JObject body, string groupId)
        {
            try
            {
                // Example: a child with FirstName "A", LastName "B" and Grade "3", with groupId
                // "g1", becomes {"firstName":"A","lastName":"B","grade":"3","groupId":"g1"}. The
                // id and classIds appear only when present.
                var childrenArray = new JArray();
                foreach (var child in children)
                {
                    var childObj = new JObject
                    {
                        { "firstName", child.FirstName },
                        { "lastName", child.LastName }
                    };
                    if (!string.IsNullOrWhiteSpace(child.Id))
                        childObj.Add(JsonConstant.ID, child.Id);
                    if (!string.IsNullOrWhiteSpace(child.Grade))
                        childObj.Add("grade", child.Grade);
                    if (child.Class != null && child.Class.Count > 0)
                        childObj.Add("classIds", new JArray(child.Class));
                    if (!string.IsNullOrWhiteSpace(groupId))
                        childObj.Add("groupId", groupId);
                    childrenArray.Add(childObj);
                }
                // JObject.Add throws when "children" is already present, so a second call on the
                // same body is caught and logged and the first array stays.
                body.Add("children", childrenArray);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "TranslateInvitationChildrenInfo", ex);
            }
        }

        #endregion

        #region Groups

        /// <summary>
        /// Stores the group list of GetGroupsAsync. Each collection is stored as a header row with
        /// no GroupId, followed by its groups, which carry the collection's name and type.
        /// </summary>
        public async Task InsertGroups(JObject data, bool isDemo = false)
        {
            try
            {
                // Mapping and the single SaveGroups call run on a worker thread; GroupsUpdated is
                // raised only after they finish.
                await Task.Run(() =>
                {
                    var groups = new List<Groups>();
                    foreach (var collection in data.GetWithDefault(JsonConstant.COLLECTION, _defaultArray))
                    {
                        // The header row stands for the collection itself. Example: two
                        // collections holding 3 and 0 groups give 5 rows: a header, its 3 groups,
                        // then the second header.
                        var header = new Groups
                        {
                            isDemo = isDemo,
                            CollectionName = collection.GetWithDefault(JsonConstant.NAME, string.Empty),
                            Collectiontype = collection.GetWithDefault("collectiontype", string.Empty),
                            showDemo = collection.GetWithDefault("showDemo", false),
                            demoSettingsId = collection.GetWithDefault("demoSettingsId", string.Empty)
                        };
                        groups.Add(header);
                        foreach (var item in collection.GetWithDefault(JsonConstant.COLLECTION, _defaultArray))
                        {
                            // The collection fields are set before SetGroupFields, which never
                            // touches them, so they survive the mapping.
                            var group = new Groups
                            {
                                CollectionName = header.CollectionName,
                                Collectiontype = header.Collectiontype,
                                showDemo = header.showDemo,
                                demoSettingsId = header.demoSettingsId
                            };
                            SetGroupFields(group, item, isDemo);
                            groups.Add(group);
                        }
                    }
                    // All rows are saved in one call after the loop, so an exception while mapping
                    // stores none of the list.
                    SQLClient.Instance.SaveGroups(groups);
                });
                if (GroupsUpdated != null)
                    GroupsUpdated();
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "InsertGroups", ex);
            }
        }

        /// <summary>
        /// Writes one group's data over every stored row of that group, or stores a new row under
        /// the given collection when the group is not stored yet. isInfo and isUpdate mark an edit
        /// of a group the user is looking at, so GroupsUpdated is raised for those; creations and
        /// joins are followed by a full reload and stay quiet.
        /// </summary>
        public async Task SaveAndUpdateGroups(JObject data, string groupId, bool isDemo, bool isInfo = false, bool isUpdate = false, string collectionName = null, string collectionType = null)
        {
            try
            {
                if (data == null || !data.HasValues || string.IsNullOrEmpty(groupId))
                    return;
                await Task.Run(() =>
                {
                    // Only rows with the same demo flag are touched, which keeps the demo and live
                    // copies of a group apart. A group listed under several collections has
                    // several rows, and all of them are updated.
                    var rows = SQLClient.Instance.GetAllGroupsById(groupId).Where(x => x.isDemo == isDemo).ToList();
                    if (rows.Count == 0)
                    {
                        // A new row takes its collection from the parameters, which stay null
                        // unless a caller passes them.
                        rows.Add(new Groups { CollectionName = collectionName, Collectiontype = collectionType });
                    }
                    foreach (var row in rows)
                    {
                        SetGroupFields(row, data, isDemo);
                        // GroupId is set after the mapping, so the row keeps the requested id even
                        // when data has no "id".
                        row.GroupId = groupId;
                    }
                    SQLClient.Instance.SaveGroups(rows);
                });
                // Raised after the save is awaited, so listeners read the new values.
                if ((isInfo || isUpdate) && GroupsUpdated != null)
                    GroupsUpdated();
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "SaveAndUpdateGroups", ex);
            }
        }

        /// <summary>
        /// Stores one subgroup of GroupId; itemMain is the collection the subgroup is listed under.
        /// </summary>
        private async Task InsertSubGroup(string GroupId, JToken itemMain, JToken item)
        {
            try
            {
                await Task.Run(() =>
                {
                    // Subgroups go through the same mapping as groups, always as live (non-demo)
                    // rows.
                    var subGroup = new SubGroups();
                    SetGroupFields(subGroup, item, false);
                    subGroup.MainGroupId = GroupId;
                    // SubGroupId copies the id that SetGroupFields read from item; MainGroupId
                    // ties the subgroup to its parent.
                    subGroup.SubGroupId = subGroup.GroupId;
                    // The title falls back to the display name when the item has none.
                    subGroup.Title = item.GetWithDefault("title", subGroup.DisplayName);
                    subGroup.CollectionName = itemMain.GetWithDefault(JsonConstant.NAME, string.Empty);
                    subGroup.Collectiontype = itemMain.GetWithDefault("collectiontype", string.Empty);
                    subGroup.IsAllMembers = item.GetWithDefault("isAllMembers", false);
                    subGroup.IsInvitedMemberGroup = item.GetWithDefault("isInvitedMemberGroup", false);
                    subGroup.ownerId = item.GetWithDefault("ownerId", string.Empty);
                    subGroup.isSection = item.GetWithDefault("isSection", false);
                    SQLClient.Instance.SaveSubGroup(subGroup);
                });
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "InsterSubGroup", ex);
            }
        }

        /// <summary>
        /// Copies a group's JSON into the row. List-valued parts are kept as JSON text for the
        /// parsing getters of Groups; parentIds is joined with commas, so a single parent reads
        /// back as its id. Missing colours fall back to the app colours.
        /// </summary>
        private static void SetGroupFields(Groups group, JToken item, bool isDemo)
        {
            // Missing nested objects read as the shared empty object, so the lookups below fall
            // back to their defaults instead of failing.
            var theme = item.GetWithDefault(JsonConstant.THEME, _defaultObject);
            var policies = item.GetWithDefault("groupPolicies", _defaultObject);
            var behavior = item.GetWithDefault("behaviorSettings", _defaultObject);
            var behaviorTheme = behavior.GetWithDefault("behaviorTheme", _defaultObject);
            var contactInfo = item.GetWithDefault("contactInfo", _defaultObject);

            group.isDemo = isDemo;
            group.GroupId = item.GetWithDefault(JsonConstant.ID, string.Empty);
            group.Type = item.GetWithDefault("type", string.Empty);
            group.subType = item.GetWithDefault("subType", string.Empty);
            group.DisplayName = item.GetWithDefault("displayName", string.Empty);
            group.Description = item.GetWithDefault("description", string.Empty);
            group.CalendarId = item.GetWithDefault("calendarId", string.Empty);
            group.SisId = item.GetWithDefault("sisId", string.Empty);
            group.DefaultAlbumId = item.GetWithDefault("defaultAlbumId", string.Empty);
            group.PrintEventHistoryUrl = item.GetWithDefault("printEventHistoryUrl", string.Empty);
            group.behaviorPath = item.GetWithDefault("behaviorPath", string.Empty);
            group.hubSpotUrl = item.GetWithDefault("hubSpotUrl", string.Empty);
            // Example: parentIds ["a","b"] becomes "a,b"; a missing array gives an empty string.
            group.ParentIds = string.Join(",", item.GetWithDefault("parentIds", _defaultArray));
            // These lists are kept as raw JSON text, which is "[]" when the key is absent.
            group.GroupChildIdsStr = item.GetWithDefault("childIds", _defaultArray).ToString();
            group.SubGroupIdsStr = item.GetWithDefault("subGroupIds", _defaultArray).ToString();
            group.GroupGradesStr = item.GetWithDefault("grades", _defaultArray).ToString();
            group.GroupRoleStr = item.GetWithDefault("roles", _defaultArray).ToString();
            group.GroupInviteCodesStr = item.GetWithDefault("inviteCodes", _defaultArray).ToString();
            group.DynamicFilters = item.GetWithDefault("dynamicFilters", _defaultArray).ToString();
            group.EventRecipientRoles = item.GetWithDefault("eventRecipientRoles", _defaultArray).ToString();
            group.MessageRecipientRoles = item.GetWithDefault("messageRecipientRoles", _defaultArray).ToString();
            group.PostRecipientRoles = item.GetWithDefault("postRecipientRoles", _defaultArray).ToString();
            // ServiceResourceIds falls back to an empty object, not an empty array.
            group.ServiceResourceIds = item.GetWithDefault("serviceResourceIds", _defaultObject).ToString();

            // Only the roles the user may invite are kept, with the descriptions from allRoles.
            var invitableRoles = item.GetWithDefault("invitableRoles", _defaultArray).Select(x => x.ToString()).ToList();
            // Example: invitableRoles ["parent"], with allRoles entries for "parent" and
            // "teacher", keeps only the "parent" entry. A role in invitableRoles that allRoles
            // lacks is left out.
            group.GroupInvitableRolesStr = new JArray(item.GetWithDefault("allRoles", _defaultArray).Where(x => invitableRoles.Contains(x.GetWithDefault("role", string.Empty)))).ToString();

            // Flags default to false and counts to 0 when the server leaves them out.
            group.IsAdmin = item.GetWithDefault("isAdmin", false);
            group.IsTeacher = item.GetWithDefault("isTeacher", false);
            group.IsMember = item.GetWithDefault("isMember", false);
            group.IsBoardMember = item.GetWithDefault("isBoardMember", false);
            group.IsPTAAdmin = item.GetWithDefault("isPTAAdmin", false);
            group.IsPTAMember = item.GetWithDefault("isPTAMember", false);
            group.IsRoomParent = item.GetWithDefault("isRoomParent", false);
            group.IsOfficial = item.GetWithDefault("isOfficial", false);
            group.IsInterestGroup = item.GetWithDefault("isInterestGroup", false);
            group.IsArchived = item.GetWithDefault("isArchived", false);
            group.IsPremium = item.GetWithDefault("isPremium", false);
            group.IsMemberPartOfGroup = item.GetWithDefault("isMemberPartOfGroup", false);
            group.Verified = item.GetWithDefault("verified", false);
            group.Muted = item.GetWithDefault("muted", false);
            group.HasPta = item.GetWithDefault("hasPta", false);
            group.HasDerivedAccess = item.GetWithDefault("hasDerivedAccess", false);
            group.HasInvitableSubgroups = item.GetWithDefault("hasInvitableSubgroups", false);
            group.CheckReviewablePosts = item.GetWithDefault("checkReviewablePosts", false);
            group.CanViewOthersThreads = item.GetWithDefault("canViewOthersThreads", false);

            group.CanInvite = item.GetWithDefault("canInvite", false);
            group.CanCreatePTEvents = item.GetWithDefault("canCreatePTEvents", false);
            group.CanCreateClass = item.GetWithDefault("canCreateClass", false);
            group.CanCreateSubgroups = item.GetWithDefault("canCreateSubgroups", false);
            group.CanDeleteGroup = item.GetWithDefault("canDeleteGroup", false);
            group.CanEditSettings = item.GetWithDefault("canEditSettings", false);
            group.CanEditUserProfiles = item.GetWithDefault("canEditUserProfiles", false);
            group.CanEditInfoSection = item.GetWithDefault("canEditInfoSection", false);
            group.CanPrintEventHistory = item.GetWithDefault("canPrintEventHistory", false);
            group.CanPostAnnouncements = item.GetWithDefault("canPostAnnouncements", false);
            group.CanPostToClass = item.GetWithDefault("canPostToClass", false);
            group.CanCreatePhotoAlbums = item.GetWithDefault("canCreatePhotoAlbums", false);
            group.CanEditAlbums = item.GetWithDefault("canEditAlbums", false);
            group.CanAddAlbums = item.GetWithDefault("canAddAlbums", false);
            group.CanViewPremiumCalendar = item.GetWithDefault("canViewPremiumCalendar", false);

            group.MemberCount = item.GetWithDefault("memberCount", 0);
            group.AdminCount = item.GetWithDefault("adminCount", 0);
            group.TeacherCount = item.GetWithDefault("teacherCount", 0);
            group.StudentCount = item.GetWithDefault("studentCount", 0);
            group.ParentCount = item.GetWithDefault("parentCount", 0);
            group.RoomParentCount = item.GetWithDefault("roomParentCount", 0);
            group.TotalMemberCount = item.GetWithDefault("totalMemberCount", 0);
            group.TotalAdminCount = item.GetWithDefault("totalAdminCount", 0);
            group.TotalTeacherCount = item.GetWithDefault("totalTeacherCount", 0);
            group.TotalParentCount = item.GetWithDefault("totalParentCount", 0);
            group.TotalRoomParentCount = item.GetWithDefault("totalRoomParentCount", 0);

            group.BehaviorEnabled = item.GetWithDefault("behaviorEnabled", false);
            group.PortfolioEnabled = item.GetWithDefault("portfolioEnabled", false);
            group.ParentBehaviorEnabled = item.GetWithDefault("parentBehaviorEnabled", false);
            group.ParentPortfolioEnabled = item.GetWithDefault("parentPortfolioEnabled", false);
            group.HealthCheckEnabled = item.GetWithDefault("healthCheckEnabled", false);
            group.DisplayStudentAllOverBehaviorPointsEnabled = item.GetWithDefault("displayStudentAllOverBehaviorPointsEnabled", false);

            group.Mascot = theme.GetUriWithDefault(JsonConstant.MASCOT);
            group.CoverUrl = theme.GetUriWithDefault("coverUrl");
            // Background colours keep the value read. Font colours also pass through
            // FixColorFormat, which is applied to the default as well when the key is missing.
            group.PrimaryBgColor = theme.GetWithDefault(JsonConstant.PRIMARY_BG_COLOR, Comman.DefaultAppColor);
            group.PrimaryFontColor = FixColorFormat(theme.GetWithDefault(JsonConstant.PRIMARY_FONT_COLOR, Comman.DefaultAppFontColor));
            group.SecondaryBgColor = theme.GetWithDefault(JsonConstant.SECONDARY_BG_COLOR, Comman.DefaultAppColor);
            group.SecondaryFontColor = FixColorFormat(theme.GetWithDefault(JsonConstant.SECONDARY_FONT_COLOR, Comman.DefaultAppFontColor));

            group.GroupPoliciesApproval = policies.GetWithDefault("approval", string.Empty);
            group.GroupPoliciesClassAccess = policies.GetWithDefault("classAccess", string.Empty);
            group.GroupPoliciesStudentAccess = policies.GetWithDefault("studentAccess", string.Empty);
            group.GroupPoliciesAdminBcc = policies.GetWithDefault("adminBcc", false);
            group.GroupPoliciesPTPCommunication = policies.GetWithDefault("parentToParentCommunication", string.Empty);
            group.GroupPoliciesPostCreation = policies.GetWithDefault("postCreation", string.Empty);
            group.GroupPoliciesCommentCreation = policies.GetWithDefault("commentCreation", string.Empty);
            group.GroupPoliciesallowedToSubmitWork = policies.GetWithDefault("allowedToSubmitWork", string.Empty);
            group.GroupPoliciesAlbumCreation = policies.GetWithDefault("albumCreation", false);
            group.GroupPoliciesAllowedToComment = policies.GetWithDefault("allowedToComment", string.Empty);
            group.GroupPoliciesAllowedToViewOtherStudentWork = policies.GetWithDefault("allowedToViewOtherStudentWork", false);
            group.GroupPoliciesteacherCanCreateClass = policies.GetWithDefault("teacherCanCreateClass", false);
            group.GroupPoliciesTeachersCanPostToCommunity = policies.GetWithDefault("teachersCanPostToCommunity", string.Empty);

            group.BehavPropCanDisplayPoints = behavior.GetWithDefault("canDisplayPoints", false);
            group.BehavPropDisplayCombinedTotal = behavior.GetWithDefault("displayCombinedTotal", false);
            group.BehavPropDisplaySeperateTotal = behavior.GetWithDefault("displaySeperateTotal", false);
            group.BehavPropCanPlayPositive = behavior.GetWithDefault("canPlayPositive", false);
            group.BehavPropCanPlayNegative = behavior.GetWithDefault("canPlayNegative", false);
            group.BehavPropCanPlayZero = behavior.GetWithDefault("canPlayZero", false);
            // targetGoalPoints is read as a number defaulting to 0, while resetGoalPoints is kept
            // as text.
            group.BehavPropTargetGoalPoints = behavior.GetWithDefault("targetGoalPoints", 0);
            group.BehavPropSortOrder = behavior.GetWithDefault("sortOrder", string.Empty);
            group.whenToNotify = behavior.GetWithDefault("whenToNotify", string.Empty);
            group.ResetGoalPoints = behavior.GetWithDefault("resetGoalPoints", string.Empty);
            group.behaviorThemeName = behaviorTheme.GetWithDefault(JsonConstant.NAME, string.Empty);
            group.behaviorThemeFolder = behaviorTheme.GetWithDefault("themeFolder", string.Empty);
            // The two view-permission objects are stored as JSON text.
            group.ParentCanViews = behavior.GetWithDefault("whatParentsCanView", _defaultObject).ToString();
            group.whoCanViews = behavior.GetWithDefault("whoCanView", _defaultObject).ToString();

            group.ContactInfoAddress1 = contactInfo.GetWithDefault("address1", string.Empty);
            group.ContactInfoAddress2 = contactInfo.GetWithDefault("address2", string.Empty);
            group.ContactInfoCity = contactInfo.GetWithDefault("city", string.Empty);
            group.ContactInfoState = contactInfo.GetWithDefault("state", string.Empty);
            group.ContactInfoPostCode = contactInfo.GetWithDefault("postCode", string.Empty);
            group.ContactInfoCountry = contactInfo.GetWithDefault("country", string.Empty);
            group.ContactInfoPhone = contactInfo.GetWithDefault("phone", string.Empty);
        }

        #endregion

        #region Students, skills and school stores

        /// <summary>
        /// Replaces the stored students of the group with the reply's "data.collection" and raises
        /// UpdateAllClassStudent. A reply without a success status changes nothing.
        /// </summary>
        public void InsertClassStudent(JObject response, string groupId)
        {
            try
            {
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var students = new List<ClassStudent>();
                    // Students are read from data.collection; a missing data or collection gives
                    // an empty list, which still clears the group's roster below.
                    foreach (var item in response.GetWithDefault(JsonConstant.DATA, _defaultObject).GetWithDefault(JsonConstant.COLLECTION, _defaultArray))
                    {
                        var student = item.ToString().Deserialize<ClassStudent>();
                        // Each student is stamped with the group, so the delete below finds them
                        // on the next reload.
                        student.GroupId = groupId;
                        students.Add(student);
                    }
                    // The delete happens only after every student has been read, so a failure
                    // while reading leaves the old roster in place.
                    SQLClient.Instance.DeleteClassStudentByGroupId(groupId);
                    SQLClient.Instance.SaveClassStudents(students);
                    if (UpdateAllClassStudent != null)
                        UpdateAllClassStudent();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "InsertClassStudent", ex);
            }
        }

        /// <summary>
        /// Loads the group's students sorted by sortBy (a student field such as "fName") and stores
        /// them as InsertClassStudent does. A community has no class roster, so its students come
        /// from its member list.
        /// </summary>
        public async Task SortMemberStudentData(string groupId, string sortBy, bool isDemo, bool isCommunity)
        {
            try
            {
                // Example: groupId "g1" and sortBy "fName" give "v9/g1/students?sortBy=fName", or
                // for a community "v3/g1/members?studentsOnly=true&sortBy=fName".
                string url = string.Format("v9/{0}/students?sortBy={1}", groupId, sortBy);
                if (isCommunity)
                {
                    url = string.Format("v3/{0}/members?studentsOnly=true&sortBy={1}", groupId, sortBy);
                }
                JObject response = await GetDataAsync(url, isDemo);
                // The reply is passed on unchecked; InsertClassStudent ignores anything without a
                // success status.
                InsertClassStudent(response, groupId);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "SortMemberStudentData", ex);
            }
        }

        /// <summary>
        /// Loads the group's skill categories and stores them over the rows with the same id, so
        /// an added, edited or deleted skill shows in its category. Raises UpdateSkillDataList.
        /// </summary>
        public async Task GetSkills(string groupId, bool isDemo = false)
        {
            try
            {
                var data = await GetDataAsync<SkillsData>(string.Format("{0}/skills", groupId), CancellationToken.None, isDemo);
                // Status must equal SUCCESS exactly, case included, unlike the case-insensitive
                // checks elsewhere. A missing level leaves the store unchanged and the event
                // unraised.
                if (data != null && data.Status == JsonConstant.SUCCESS && data.SkillsCollection != null && data.SkillsCollection.SkillsLst != null)
                {
                    var skills = data.SkillsCollection.SkillsLst;
                    // Each category is stamped with the group before saving, so it is stored under
                    // that group.
                    skills.ForEach(x => x.GroupID = groupId);
                    SQLClient.Instance.SaveSkills(skills);
                    if (UpdateSkillDataList != null)
                        UpdateSkillDataList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetSkills", ex);
            }
        }

        /// <summary>
        /// School store items come in the shape of skill categories (items with their points) and
        /// are stored and announced the same way as GetSkills.
        /// </summary>
        public async Task GetSchoolStores(string groupId, bool isDemo = false)
        {
            try
            {
                var data = await GetDataAsync<SkillsData>(string.Format("{0}/schoolstores", groupId), CancellationToken.None, isDemo);
                // Same checks as GetSkills. The store items go into the same skills store, so
                // listeners of UpdateSkillDataList hear of both kinds of change.
                if (data != null && data.Status == JsonConstant.SUCCESS && data.SkillsCollection != null && data.SkillsCollection.SkillsLst != null)
                {
                    var storeItems = data.SkillsCollection.SkillsLst;
                    storeItems.ForEach(x => x.GroupID = groupId);
                    SQLClient.Instance.SaveSkills(storeItems);
                    if (UpdateSkillDataList != null)
                        UpdateSkillDataList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetSchoolStores", ex);
            }
        }

        #endregion

        #region Posts

        /// <summary>
        /// Stores one post. Id is the feed (group or profile) the post belongs to; with isChange it
        /// is the post's own id, which finds the stored row being edited. Returns the stored post id,
        /// or "DBFails".
        /// </summary>
        private string InsertNewPostsData(JObject postData, string Id, bool isChange = false, bool IsScheduled = false, bool isDemo = false, bool isReview = false, bool isDiscardedPosts = false)
        {
            // All the work is done by UpdatePostsImageData, with the same arguments in the same
            // order.
            return UpdatePostsImageData(postData, Id, isChange, IsScheduled, isDemo, isReview, isDiscardedPosts);
        }

        /// <summary>
        /// Stores a page of the feed. The first page first removes the stored posts of the same feed
        /// (profile or group, kind and demo flag), so posts the server no longer returns drop out;
        /// later pages add to it.
        /// </summary>
        public async Task InsertPosts(JObject response, bool isFirstPage, string profileId, bool fromScheduled = false, bool isDemo = false, bool fromReview = false, bool fromDeleteReview = false)
        {
            try
            {
                await Task.Run(() =>
                {
                    // The delete and the inserts run in one worker task, so the page is cleared
                    // before any of its posts are written.
                    if (isFirstPage)
                    {
                        // A feed is named by the profile or group id together with the scheduled,
                        // review, discarded-review and demo flags, so clearing one list leaves the
                        // others alone.
                        SQLClient.Instance.DeleteNewPostsByGroupId(profileId, fromScheduled, fromReview, fromDeleteReview, isDemo);
                    }
                    foreach (var post in response.GetWithDefault(JsonConstant.COLLECTION, _defaultArray))
                    {
                        // Each post is stored as new (isChange false) under the feed id. An empty
                        // or missing collection stores nothing, but the first page is still
                        // cleared.
                        UpdatePostsImageData(post, profileId, false, fromScheduled, isDemo, fromReview, fromDeleteReview);
                    }
                });
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "InsertPosts", ex);
            }
        }

        /// <summary>
        /// Comments of a post in the order sent. Each comment's author is read from its "by" object.
        /// </summary>
        private List<PostComment> ParsePostComments(JObject postData)
        {
            // The list is created outside the try, so a failure part way through returns the
            // comments read so far.
            var comments = new List<PostComment>();
            try
            {
                foreach (var item in postData.GetWithDefault("comments", _defaultArray))
                {
                    var by = item.GetWithDefault("by", _defaultObject);
                    var comment = new PostComment
                    {
                        CommentId = item.GetWithDefault(JsonConstant.ID, string.Empty),
                        Message = item.GetWithDefault(JsonConstant.MESSAGE, string.Empty),
                        ById = by.GetWithDefault(JsonConstant.ID, string.Empty),
                        ByDisplayTitle1 = by.GetWithDefault(JsonConstant.NAME, string.Empty),
                        ByDisplayTitle2 = by.GetWithDefault("displayTitle2", string.Empty),
                        ByPhoto = by.GetUriWithDefault("photo"),
                        Role = by.GetWithDefault("type", string.Empty),
                        ShowTranslateLink = item.GetWithDefault("showTranslateLink", false),
                        showPendingApprovalMessage = item.GetWithDefault("showPendingApprovalMessage", false),
                        canDelete = item.GetWithDefault("canDelete", false),
                        Flagged = item.GetWithDefault("flagged", false)
                    };
                    // The creation time is kept as the raw value of its JSON token; a missing key
                    // gives null.
                    comment.tempCreateddatetime = item.GetWithDefault<JValue>("createddatetime", null)?.Value;
                    comments.Add(comment);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "ParsePostComments", ex);
            }
            return comments;
        }

        private List<PostLike> ParsePostLikes(JObject postData)
        {
            try
            {
                // A missing likes key is read as an empty array and gives an empty list; a parse
                // failure also gives an empty list.
                return postData.GetWithDefault("likes", _defaultArray).ToString().Deserialize<List<PostLike>>();
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "ParsePostLikes", ex);
            }
            return new List<PostLike>();
        }

        private List<PostRecipients> ParsePostRecipients(JObject postData)
        {
            try
            {
                // As with likes, a missing key or a parse failure gives an empty list.
                return postData.GetWithDefault("recipients", _defaultArray).ToString().Deserialize<List<PostRecipients>>();
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "ParsePostRecipients", ex);
            }
            return new List<PostRecipients>();
        }

        #endregion

        #region Messages

        /// <summary>
        /// Reloads the message threads and replaces the stored ones. Threads the user can see but
        /// takes no part in (outsideCollection) are stored as others' threads. The two badge counts
        /// are kept in Settings, then UpdateMessages is raised.
        /// </summary>
        public async Task GetMessagesFeedAsync(bool isDemo = false)
        {
            try
            {
                // Needs a success status (case ignored) and a data part; otherwise nothing is
                // stored and UpdateMessages is not raised.
                var response = await GetDataAsync<MessagesThreadResponse>("v3/user/messages", CancellationToken.None, isDemo);
                if (response != null && response.Data != null && JsonConstant.SUCCESS.Equals(response.Status, StringComparison.OrdinalIgnoreCase))
                {
                    var data = response.Data;
                    await Task.Run(() =>
                    {
                        // Both lists are written in one worker task: the user's own threads first,
                        // then the outside ones with the fourth argument true. A missing list is
                        // passed as empty.
                        InsertMessageThread(data.Collection ?? new List<MessageThread>(), isDemo, true, false, data.CanPostToThread);
                        InsertMessageThread(data.OutsideCollection ?? new List<MessageThread>(), isDemo, true, true, data.CanPostToThread);
                    });
                    // Badge counts are stored after the threads and before UpdateMessages, so
                    // listeners read the new counts.
                    Solderel.Android.Settings.Instance.MessageInsideBadgeCount = data.BadgeCount;
                    Solderel.Android.Settings.Instance.MessageOutSideBadgeCount = data.OutsideBadgeCount;
                    if (UpdateMessages != null)
                        UpdateMessages();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetMessagesFeedAsync", ex);
            }
        }

        #endregion

        #region Calendar

        /// <summary>
        /// Reads the parent-teacher conference entry from the reply and marks it as one, for the
        /// given day. The entry id falls back to calendarEntryId. Null when the reply does not
        /// parse, so callers can report the failure.
        /// </summary>
        public async Task<CalendarEntryFeedCollection> UpdatePTCCalendarEntryFeed(JObject calendarJsonObject, string calendarEntryId, string day)
        {
            try
            {
                // Deserialization runs on a worker thread and nothing is written to the database;
                // the caller gets the object, or null when it does not parse.
                return await Task.Run(() =>
                {
                    var entry = calendarJsonObject.ToString().Deserialize<CalendarEntryFeedCollection>();
                    if (entry != null)
                    {
                        entry.IsParentTeacherConf = true;
                        entry.Day = day;
                        // Example: an entry whose JSON has no id, read with calendarEntryId "c5",
                        // gets the id "c5".
                        if (string.IsNullOrEmpty(entry.id))
                            entry.id = calendarEntryId;
                    }
                    return entry;
                });
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "UpdatePTCCalendarEntryFeed", ex);
            }
            return null;
        }

        #endregion
    }
}
