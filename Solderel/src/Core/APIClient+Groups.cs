using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        #region Groups

        /// <summary>
        /// Takes a member out of a group: the signed-in user leaving it, or an admin removing
        /// someone. Returns an empty string on success, otherwise the server's message.
        /// </summary>
        public async Task<string> RemoveMemberFromGroupAsync(string groupId, string memberId, bool isDemo = false)
        {
            try
            {
                var body = new JObject { { JsonConstant.ACTION, "removeMember" }, { "memberId", memberId } };
                var response = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    if (memberId == Comman.Profile.ProfileId)
                    {
                        SQLClient.Instance.DeleteGroupById(groupId);
                    }
                    await GetGroupsAsync(Comman.Profile.ProfileId, isDemo);
                    UpdateGroupMemberEvent?.Invoke();
                    return string.Empty;
                }
                var message = response.SelectToken("error.message")?.ToString();
                return string.IsNullOrWhiteSpace(message) ? "Failed to leave the group" : message;
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "RemoveMemberFromGroupAsync", ex);
            }
            return "Failed to leave the group";
        }

        /// <summary>
        /// Invites people into a group by e-mail, in one of the roles the group may invite.
        /// </summary>
        public async Task<bool> InviteMembersToGroupAsync(string groupId, string role, List<string> emails, bool isDemo = false)
        {
            try
            {
                var body = new JObject { { JsonConstant.ACTION, "inviteMembers" }, { "role", role }, { "emails", new JArray(emails.ToArray()) } };
                var response = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                return response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "InviteMembersToGroupAsync", ex);
            }
            return false;
        }

        #endregion

        #region Profile

        /// <summary>
        /// Removes a child from the signed-in parent's profile; the profile is reloaded on success.
        /// </summary>
        public async Task<bool> DeleteChildAsync(string childId, bool isDemo = false)
        {
            try
            {
                var body = new JObject { { JsonConstant.ACTION, "deleteChild" } };
                var response = await ProcessRequestAsync("child/" + childId, JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    await RefreshProfileAsync(isDemo);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "DeleteChildAsync", ex);
            }
            return false;
        }

        /// <summary>
        /// Invites the signed-in user's spouse by e-mail; the profile, which holds the pending
        /// invitation, is reloaded on success.
        /// </summary>
        public async Task<bool> InviteSpouseAsync(string email, bool isDemo = false)
        {
            var payload = new JObject
            {
                { JsonConstant.ACTION, "invite" },
                { "invite", new JObject { { "type", "spouse" }, { "email", email } } }
            };
            return await CallInvitationsOutgoing(payload, isDemo);
        }

        #endregion

        #region Demo

        /// <summary>
        /// Opens a demo session for the signed-in user, keeps its token as the demo token, and sets
        /// up the demo class. Returns the demo class id, or an empty string when it can't be set
        /// up. isQuickTour marks a set-up started from the quick tour.
        /// </summary>
        public async Task<string> GetDemoProfileAsync(bool isQuickTour)
        {
            try
            {
                var response = await GetDataAsync(string.Format("demo/profile?userId={0}&quickTour={1}", Comman.Profile.ProfileId, isQuickTour ? "true" : "false"), false);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    Comman.DemoAuthToken = response.GetWithDefault(JsonConstant.DATA, _defaultObject).GetWithDefault("authToken", string.Empty);
                    return await GetClassIdForDemoClassAsync();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetDemoProfileAsync", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Marks one of the quick tours ("demo", "post", "ptc", "vr") as done and stores the
        /// profile the server returns.
        /// </summary>
        public async Task<bool> QuickTourPTCComplete(string tourType)
        {
            try
            {
                var body = new JObject { { JsonConstant.ACTION, "complete" }, { "type", tourType } };
                var response = await ProcessRequestAsync(string.Format("{0}/quickTour", Comman.Profile.ProfileId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, false);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    _saveProfile(response.SelectToken("profile"));
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "QuickTourPTCComplete", ex);
            }
            return false;
        }

        #endregion
    }
}
