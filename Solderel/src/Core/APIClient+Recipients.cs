using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Sends a group's recipient filter criteria ({filters:[…]}, empty to ask for the
        /// properties only) and returns the properties a filter row can use with the number of
        /// recipients the criteria match. With isAddFilter the answer also goes to
        /// UpdateRecipientsData, which builds the filter rows. Null when the server refuses.
        /// </summary>
        public async Task<FilterItemData> RecipientsFilterAsync(string groupId, JObject payload, bool isDemo, bool isAddFilter)
        {
            try
            {
                var response = await ProcessRequestAsync(string.Format("v3/{0}/recipientsFilter", groupId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload ?? new JObject(), isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var itemData = response.GetWithDefault(JsonConstant.DATA, _defaultObject).ToString().Deserialize<FilterItemData>();
                    if (itemData.filters == null)
                    {
                        itemData.filters = new List<FilterProperty>();
                    }
                    if (isAddFilter && UpdateRecipientsData != null)
                    {
                        UpdateRecipientsData(itemData, true);
                    }
                    return itemData;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "RecipientsFilterAsync", ex);
            }
            return null;
        }

        /// <summary>
        /// Saves the group's whole list of named filters ({filters:[{name, criteria}]}). The stored
        /// group takes the list the server keeps, and UpdateGroupFilters tells the pickers which
        /// filter was saved or deleted.
        /// </summary>
        public async Task<bool> CreateFilterDataAsync(string groupId, JObject payload, bool isDemo, bool isDelete, string filterName, bool isSubGroup)
        {
            try
            {
                payload["isSubGroup"] = isSubGroup;
                var response = await ProcessRequestAsync(string.Format("v3/{0}/dynamicFilters", groupId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var dynamicFilters = response.GetWithDefault("dynamicFilters", _defaultArray).ToString();
                    var groups = SQLClient.Instance.GetAllGroupsById(groupId);
                    foreach (var group in groups)
                    {
                        group.DynamicFilters = dynamicFilters;
                    }
                    SQLClient.Instance.SaveGroups(groups);
                    if (UpdateGroupFilters != null)
                    {
                        UpdateGroupFilters(groupId, filterName, isDelete);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "CreateFilterDataAsync", ex);
            }
            return false;
        }

        /// <summary>
        /// Loads a page of the group's dashboard messages of one kind (sent, …), narrowed by the
        /// search text and the filter criteria ({filters:[…]}); the page goes to
        /// DashBoardMessageData.
        /// </summary>
        public async Task GetDashboardMessageAsync(string groupId, int offset, int nextPage, bool isLoadMore, Solderel.Android.Util.DashboardType dashboardType, string searchText, JObject filters)
        {
            try
            {
                var body = filters ?? new JObject();
                body["offset"] = offset;
                body["nextPage"] = nextPage;
                body["type"] = dashboardType.ToString().ToLower();
                body["search"] = searchText ?? string.Empty;
                var response = await ProcessRequestAsync(string.Format("v3/{0}/dashboard/messages", groupId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    if (DashBoardMessageData != null)
                    {
                        DashBoardMessageData(response.GetWithDefault(JsonConstant.DATA, _defaultObject), isLoadMore, dashboardType);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetDashboardMessageAsync", ex);
            }
        }

        /// <summary>
        /// Loads the profile's contacts of one tab ("showall", "suggest", …) and keeps them for
        /// the pickers. With isLoadMore the page after lastContactId is added to the kept
        /// contacts and UpdateLoadMoreContactData is raised; otherwise the kept contacts are
        /// replaced and UpdateContactData is raised. One load runs at a time.
        /// </summary>
        public async Task GetContactsAsync(string tabType, string profileId, bool isDemo, string lastContactId, bool isLoadMore)
        {
            if (GetContactsInProgress)
            {
                return;
            }
            try
            {
                GetContactsInProgress = true;
                var url = string.Format("v3/{0}/contacts?tabType={1}", profileId, Uri.EscapeDataString(tabType ?? string.Empty));
                if (isLoadMore && !string.IsNullOrEmpty(lastContactId))
                {
                    url = string.Format("{0}&lastContactId={1}", url, Uri.EscapeDataString(lastContactId));
                }
                var response = await GetDataAsync(url, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var page = response.ToString().Deserialize<ContactsNewData>();
                    var stored = SQLClient.Instance.GetContactsNewData(tabType, isDemo) ?? new ContactsNewData { tabType = tabType, IsDemo = isDemo };
                    if (isLoadMore && stored.all != null)
                    {
                        var all = stored.all;
                        all.AddRange((page.all ?? new List<AllContacts>()).Where(x => !all.Any(y => y.id == x.id)));
                        stored.strContactsData = all.Serialize();
                    }
                    else
                    {
                        stored.strContactsData = page.strContactsData;
                        stored.strContactsDataGrouped = page.strContactsDataGrouped;
                    }
                    SQLClient.Instance.SaveContactsNewData(stored);
                    if (isLoadMore)
                    {
                        if (UpdateLoadMoreContactData != null)
                            UpdateLoadMoreContactData();
                    }
                    else if (UpdateContactData != null)
                    {
                        UpdateContactData();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetContactsAsync", ex);
            }
            finally
            {
                GetContactsInProgress = false;
            }
        }

        /// <summary>
        /// The saved templates and drafts of a group, or of the profile when ownerId is the
        /// profile's id: (templates, drafts). Empty lists when the server refuses.
        /// </summary>
        public async Task<Tuple<List<Posts>, List<Posts>>> GetTemplatesAndDraftsAsync(string ownerId, bool isDemo = false)
        {
            var templates = new List<Posts>();
            var drafts = new List<Posts>();
            try
            {
                var response = await GetDataAsync(string.Format("v4/{0}/templates", ownerId), isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    templates = response.GetWithDefault("templates", _defaultArray).Select(x => x.ToString().Deserialize<Posts>()).ToList();
                    drafts = response.GetWithDefault("drafts", _defaultArray).Select(x => x.ToString().Deserialize<Posts>()).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetTemplatesAndDraftsAsync", ex);
            }
            return Tuple.Create(templates, drafts);
        }
    }
}
