/*
 * Sends award, skill, team, attendance, group-setting and time-zone requests to the server API and
 * keeps local state in step with the replies. Most methods build a Newtonsoft JSON body or an
 * endpoint path, send it through ProcessRequestAsync, NewProcessRequestAsync or GetDataAsync, and
 * treat a case-insensitive "success" in the reply's "status" field as success. After success, many
 * methods call back into this client (GetAllClassStudentAsync, GetSkills, GetSchoolStores,
 * SaveAndUpdateGroups) or invoke event delegates such as UpdateAllClassStudent and
 * UpdateAwardData. Award, skill-icon and time-zone lists from the server replace the ones stored
 * through SQLClient. Most failures are caught and logged, so callers get null, false, an empty
 * string or a (false, message) tuple instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Solderel.Android;
using Solderel.Core.Models;
using Android.Graphics.Pdf;
using Android.Locations;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Awards one skill to the given students and teams through a POST to skill/{skillId}. The
        /// optional skills list sends several awards, each with its own note and time. Returns the
        /// whole reply deserialized as a GoalReachedResponse, or null if anything throws.
        /// </summary>
        public async Task<GoalReachedResponse> UpdateSkill(
          string GroupId,
          string skillId,
          List<string> studentIds,
          List<string> teamIds,
          string note = "",
          long awardedTime = 0,
          List<SkillAwards> skills = null,
          bool isDemo = false, string selectedLocation = "")
        {
            try
            {
                var param = new Newtonsoft.Json.Linq.JObject();
                var studIds = new Newtonsoft.Json.Linq.JArray();
                // A null studentIds or teamIds throws inside the try, so the method returns null
                // without sending anything.
                for (var index = 0; index < studentIds.Count; ++index)
                    studIds.Add(studentIds[index]);
                // With a non-empty skills list, each entry carries its own id, note, awardedTime
                // from Android.Util.GetAwardTime and location, and the awardedTime parameter is
                // ignored. For example, two SkillAwards give a "skills" array of two objects, each
                // holding selectedLocation even when it is empty.
                if (skills != null && skills.Count > 0)
                {
                    Newtonsoft.Json.Linq.JArray skillarr = new Newtonsoft.Json.Linq.JArray();
                    for (int i = 0; i < skills.Count; i++)
                    {
                        Newtonsoft.Json.Linq.JObject skillObj = new Newtonsoft.Json.Linq.JObject();
                        skillObj.Add("skillId", skills[i].Id);
                        skillObj.Add("message", skills[i].Notes);
                        skillObj.Add("awardedTime", Android.Util.GetAwardTime(skills[i].Date, skills[i].Time));
                        skillObj.Add("location", selectedLocation);
                        skillarr.Add(skillObj);
                    }
                    param.Add("skills", skillarr);
                }
                else if (awardedTime != 0)
                {
                    // Only reached without a skills list; an awardedTime of 0 means no
                    // "awardedTime" key is sent at all.
                    param.Add("awardedTime", awardedTime);
                }
                // The top-level location is added whether or not a skills list was sent, so with
                // skills the location appears both here and in each skill object.
                if (!string.IsNullOrEmpty(selectedLocation))
                {
                    param.Add("location", selectedLocation);
                }
                param.Add("studentIds", studIds);
                var tIds = new Newtonsoft.Json.Linq.JArray();
                for (var index = 0; index < teamIds.Count; ++index)
                    tIds.Add(teamIds[index]);
                param.Add("teamIds", tIds);
                // An empty or null note leaves the "message" key out of the body.
                if (!string.IsNullOrEmpty(note))
                    param.Add("message", note);

                var responseObj = await ProcessRequestAsync(string.Format("skill/{0}", skillId), "application/json", "POST", param, isDemo);

                // The student reload for GroupId is awaited, so it finishes before the
                // goal-reached result is built and returned.
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                    await APIClient.Instance.GetAllClassStudentAsync(GroupId, isDemo);

                // The reply is deserialized whatever its status, and GoalReachedData fires only
                // when both the result and a subscriber exist.
                var goalReachedResponse = responseObj.ToString().Deserialize<GoalReachedResponse>();
                if (goalReachedResponse != null && GoalReachedData != null)
                    GoalReachedData(goalReachedResponse);
                return goalReachedResponse;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return null;
        }

        /// <summary>
        /// Fetches all awards of one student, optionally filtered to one group, and stores them
        /// through SQLClient. Returns the fetched AwardsData even when its status is not "success",
        /// or null if the request throws.
        /// </summary>
        public async Task<AwardsData> GetStudentAwards(string studentId, string groupId = "", bool isDemo = false)
        {
            try
            {
                // For studentId "s1" and groupId "g1" the endpoint becomes
                // "s1/awards?groupIds=g1"; with no groupId it stays "s1/awards".
                var apiEndPoint = string.Format("{0}/awards", studentId);
                if (!string.IsNullOrEmpty(groupId))
                    apiEndPoint += string.Format("?groupIds={0}", groupId);

                var responseData = await GetDataAsync<AwardsData>(apiEndPoint, new CancellationToken(), isDemo);
                if (responseData != null && responseData.Status == "success")
                    if (responseData.Collection != null && responseData.Collection.AwardsLst != null && responseData.Collection.AwardsLst.Count != 0)
                    {
                        // Stored awards are cleared only when a successful reply brings at least
                        // one award, so an empty or failed reply keeps the old cache.
                        SQLClient.Instance.DeleteAllAwards();
                        // The Select lambdas set fields on the same award objects and return them,
                        // so this tags each award in place before saving.
                        responseData.Collection.AwardsLst = responseData.Collection.AwardsLst.Select(x =>
                        {
                            x.StudentID = studentId;
                            return x;
                        }
                        ).ToList();
                        if (!string.IsNullOrEmpty(groupId))
                            responseData.Collection.AwardsLst = responseData.Collection.AwardsLst.Select(x =>
                            {
                                x.GroupID = groupId;
                                return x;
                            }
                            ).ToList();
                        SQLClient.Instance.SaveAwards(responseData.Collection.AwardsLst);
                    }
                // The caller gets the reply itself and must check Status, since a non-success
                // reply is returned without any change to the store.
                return responseData;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return null;
        }

        /// <summary>
        /// Downloads the skill icon list and replaces the stored icons with it. Being async void,
        /// callers cannot await it or see its failures; every exception is logged inside.
        /// </summary>
        public async void GetSkillIcons(bool isDemo)
        {
            try
            {
                var apiEndPoint = "skillicons";
                var data = await GetDataAsync<SkillIconsData>(apiEndPoint, new CancellationToken(), isDemo);
                // Stored icons are replaced only when a successful reply has a non-empty list;
                // otherwise the existing icons stay.
                if (data != null)
                    if (data.Status == "success")
                        if (data != null && data.SkillIconsLst != null && data.SkillIconsLst.Count != 0)
                        {
                            SQLClient.Instance.DeleteAllSkillIcons();
                            SQLClient.Instance.SaveSkillIcons(data.SkillIconsLst);
                        }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Creates a skill in a group with a POST to {groupId}/skills and action "addSkill".
        /// Returns (true, null) on success, (false, server message) on an "error" status and
        /// (false, "Failed") in every other case.
        /// </summary>
        public async Task<Tuple<bool, string>> AddSkill(string groupId, string categoryId, string img, string imageId, string name, double points, bool isDemo)
        {
            try
            {

                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("categoryId", categoryId);
                param.Add("img", img);
                param.Add("imageId", imageId);
                // Both branches send "points"; a zero is sent as the integer 0 instead of the
                // double value.
                if (points != 0)
                    param.Add("points", points);
                else
                    param.Add("points", 0);
                param.Add("name", name);
                param.Add("action", "addSkill");
                var responseObj = await ProcessRequestAsync(string.Format("{0}/skills", groupId), "application/json", "POST", param, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    // The group's skill list is reloaded and awaited before success is reported,
                    // so callers see the new skill once this returns.
                    await GetSkills(groupId, isDemo);
                    return new Tuple<bool, string>(true, null);
                }
                else if(responseObj.HasValues && responseObj.GetWithDefault("status", string.Empty).Equals("error", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Uses the reply's "errorMessage" when present, "Failed" otherwise.
                    return new Tuple<bool, string>(false, responseObj.GetWithDefault("errorMessage", "Failed"));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return new Tuple<bool, string>(false, "Failed");
        }

        /// <summary>
        /// Updates an existing skill with a PUT to skill/{skillId}, sending the id both in the path
        /// and in the body. Result tuple follows the same pattern as AddSkill, and success reloads
        /// the group's skills before returning.
        /// </summary>
        public async Task<Tuple<bool, string>> EditSkill(string groupId, string skillId, string categoryId, string img, string imageId, string name, double points, bool isDemo)
        {
            try
            {
                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("categoryId", categoryId);
                param.Add("img", img);
                param.Add("id", skillId);
                param.Add("name", name);
                param.Add("points", points);
                // An empty imageId is left out of the body rather than sent as an empty string.
                if (!string.IsNullOrEmpty(imageId))
                    param.Add("imageId", imageId);
                var responseObj = await ProcessRequestAsync(string.Format("skill/{0}", skillId), "application/json", "PUT", param, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    await GetSkills(groupId, isDemo);
                    return new Tuple<bool, string>(true, null);
                }
                else if (responseObj.HasValues && responseObj.GetWithDefault("status", string.Empty).Equals("error", StringComparison.CurrentCultureIgnoreCase))
                {
                    // For an "error" status without "errorMessage", the fallback text is the
                    // permission message below.
                    return new Tuple<bool, string>(false, responseObj.GetWithDefault("errorMessage", "Sorry, you do not have permission to edit or delete this award"));
                }


            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return new Tuple<bool, string>(false, "Failed");
        }
        /// <summary>
        /// Deletes one award from a student through DELETE v2/award/{awardId}/{studentId}. On
        /// success it also removes the award from the local store and then updates the class view.
        /// Returns true only for a "success" status.
        /// </summary>
        public async Task<bool> DeleteStudentAward(string StudentAwardId, string StudentId, string GroupId = "", bool isDemo = false)
        {
            try
            {
                var apiEndPoint = string.Format("v2/award/{0}/{1}", StudentAwardId, StudentId);
                var responseObj = await ProcessRequestAsync(apiEndPoint, "application/json", "DELETE", new Newtonsoft.Json.Linq.JObject(), isDemo);
                if ((responseObj.HasValues && responseObj.GetWithDefault("status", string.Empty).Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    // The local award is removed before the class update, so anything reading the
                    // store afterwards no longer sees it.
                    SQLClient.Instance.DeleteAwardsByID(StudentAwardId);
                    // With a GroupId, GetAllClassStudentAsync is started without await, so true
                    // returns before it finishes; without one, the UpdateAllClassStudent delegate
                    // is invoked if set.
                    if(!string.IsNullOrEmpty(GroupId))
                        GetAllClassStudentAsync(GroupId, isDemo);
                    else if (UpdateAllClassStudent != null)
                        UpdateAllClassStudent();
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
        /// Same request shape as DeleteStudentAward but against award/{id}/{studentId} without the
        /// v2 prefix, and it leaves the local award store unchanged.
        /// </summary>
        public async Task<bool> DeleteStudentFlag(string StudentAwardId, string StudentId, string GroupId = "", bool isDemo = false)
        {
            try
            {
                var apiEndPoint = string.Format("award/{0}/{1}", StudentAwardId, StudentId);
                var responseObj = await ProcessRequestAsync(apiEndPoint, "application/json", "DELETE", new Newtonsoft.Json.Linq.JObject(), isDemo);
                if ((responseObj.HasValues && responseObj.GetWithDefault("status", string.Empty).Equals("success", StringComparison.CurrentCultureIgnoreCase) )) 
                {
                    if(!string.IsNullOrEmpty(GroupId))
                        GetAllClassStudentAsync(GroupId, isDemo);
                    else if (UpdateAllClassStudent != null)
                        UpdateAllClassStudent();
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
        /// Replaces the location list of a group with action "updateLocationInfo". On success the
        /// UpdateLocationDataList delegate runs if set and true is returned.
        /// </summary>
        public async Task<bool> AddEditLocation(string groupId, List<string> lstLocation, bool isDemo = false)
        {
            try
            {
                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("action", "updateLocationInfo");
                param.Add("id", groupId);
                param.Add("type", "comm");
                // The string list is passed to the JArray constructor, so each location becomes
                // one element of the "locations" array.
                param.Add("locations", new Newtonsoft.Json.Linq.JArray(lstLocation));

                // Several methods here post to this same v9/group/{groupId} endpoint and select
                // the operation through the "action" key in the body.
                var responseObj = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", param, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    if (UpdateLocationDataList != null)
                        UpdateLocationDataList();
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
        /// Asks the server to undo the last award in a group. Returns the reply's data.message on
        /// success and string.Empty in every other case, including exceptions.
        /// </summary>
        public async Task<string> UndoAward(string groupId, bool isDemo = false)
        {
            try
            {
                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("action", "undoLastAward");

                var responseObj = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", param, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    // Started without await, so the message returns before the student reload
                    // finishes.
                    GetAllClassStudentAsync(groupId, isDemo);
                    return responseObj.SelectToken("data.message").ToString();
                }
                else if (responseObj.HasValues)
                {
                    // Both branches below return string.Empty, so the "data" value read here does
                    // not change the result.
                    var data = responseObj.GetWithDefault("data", _defaultObject);
                    if (data != null && data.HasValues)
                        return string.Empty;
                    else
                        return string.Empty;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return string.Empty;
        }

        /// <summary>
        /// Deletes a skill, or a school-store item when IsFromSchoolStore is true, then reloads the
        /// matching list before returning (true, null). An "error" status gives the reply's "error"
        /// text; every other outcome gives (false, "Failed").
        /// </summary>
        public async Task<Tuple<bool, string>> DeleteAward(string awardId, string GroupID, bool isDemo, bool IsFromSchoolStore = false)
        {
            try
            {
                var apiEndPoint = string.Format("skill/{0}", awardId);
                // For awardId "k7" the endpoint is "skill/k7", or "schoolstore/k7" from the school
                // store.
                if (IsFromSchoolStore)
                    apiEndPoint = string.Format("schoolstore/{0}", awardId);
                var responseObj = await ProcessRequestAsync(apiEndPoint, "application/json", "DELETE", new Newtonsoft.Json.Linq.JObject(), isDemo);
                if (responseObj.HasValues)
                {
                    if (responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (IsFromSchoolStore)
                            await GetSchoolStores(GroupID, isDemo);
                        else
                            await this.GetSkills(GroupID, isDemo);
                        return new Tuple<bool, string>(true, null);
                    }
                    else if (responseObj.HasValues && responseObj.GetWithDefault("status", string.Empty).Equals("error", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // This method reads the "error" key, unlike AddSkill and EditSkill which
                        // read "errorMessage".
                        return new Tuple<bool, string>(false, responseObj.GetWithDefault("error", "Failed"));
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return new Tuple<bool, string>(false, "Failed");
        }

        /// <summary>
        /// Creates a team with the caller-built body through POST v2/{groupId}/teams. Any non-null
        /// reply with values counts as success; the status field is not checked.
        /// </summary>
        public async Task<bool> AddTeamAsyc(string groupId, Newtonsoft.Json.Linq.JObject body, bool isDemo = false)
        {
            try
            {
                var apiEndPoint = string.Format("v2/{0}/teams", groupId);
                var responseString = await NewProcessRequestAsync(apiEndPoint, "application/json", "POST", body, isDemo);
                if (responseString != null && responseString.HasValues)
                {
                    // The class student reload is started without await, so true returns before it
                    // completes.
                    Instance.GetAllClassStudentAsync(groupId, isDemo);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("AddTeamAsyc : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Updates one team with a PUT of the caller-built body to v2/{groupId}/teams/{teamId};
        /// success rules match AddTeamAsyc.
        /// </summary>
        public async Task<bool> UpdateTeamAsyc(string groupId, string teamId, Newtonsoft.Json.Linq.JObject body, bool isDemo = false)
        {
            try
            {
                var apiEndPoint = string.Format("v2/{0}/teams/{1}", groupId, teamId);
                var responseString = await NewProcessRequestAsync(apiEndPoint, "application/json", "PUT", body, isDemo);
                if (responseString != null && responseString.HasValues)
                {
                    Instance.GetAllClassStudentAsync(groupId, isDemo);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdateTeamAsyc : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Deletes one team through DELETE v2/{groupId}/teams/{teamId} with an empty body; success
        /// rules match AddTeamAsyc.
        /// </summary>
        public async Task<bool> DeleteTeamAsyc(string groupId, string teamId, bool isDemo = false)
        {
            try
            {
                var apiEndPoint = string.Format("v2/{0}/teams/{1}", groupId, teamId);
                var responseString = await NewProcessRequestAsync(apiEndPoint, "application/json", "DELETE", new Newtonsoft.Json.Linq.JObject(), isDemo);
                if (responseString != null && responseString.HasValues)
                {
                    Instance.GetAllClassStudentAsync(groupId, isDemo);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DeleteTeamAsyc : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Posts the caller-built attendance body to v3/{groupId}/attendance; any reply with values
        /// counts as success and starts an unawaited class student reload.
        /// </summary>
        public async Task<bool> StudentAttendanceAsyc(string groupId, Newtonsoft.Json.Linq.JObject body, bool isDemo = false)
        {
            try
            {
                var apiEndPoint = string.Format("v3/{0}/attendance", groupId);
                var responseString = await NewProcessRequestAsync(apiEndPoint, "application/json", "POST", body, isDemo);
                if (responseString != null && responseString.HasValues)
                {
                    Instance.GetAllClassStudentAsync(groupId, isDemo);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("StudentAttendanceAsyc : " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Gets the search support.
        /// </summary>
        /// <returns>The search support.</returns>
        /// <param name="cts">Cts.</param>
        public async Task<List<SearchSupport>> GetSearchSupport(CancellationTokenSource cts, string serchText)
        {
            // Stays null unless a reply parses, so null is what callers get on cancellation, parse
            // failure or any caught error.
            List<SearchSupport> response = null;
            try
            {
                // Uses its own HttpClient against the support search service instead of the shared
                // request helpers, so no isDemo flag or API headers apply here.
                using (var client = new HttpClient())
                {
                    var url = string.Format("https://www.support-site.example/php/searchSupport?term={0}", serchText);
                    // The search text is put into the query unencoded, and the caller's
                    // CancellationTokenSource can cancel the request.
                    var tokenResponse = await client.GetAsync(url, cts.Token);

                    if (tokenResponse != null)
                    {
                        var json = Newtonsoft.Json.Linq.JObject.Parse(await tokenResponse.Content.ReadAsStringAsync());
                        // Only the "result" part of the reply is deserialized into the
                        // SearchSupport list.
                        var resultJson = json.SelectToken("result").ToString();
                        response = resultJson.Deserialize<List<SearchSupport>>();
                        if (response != null)
                            return response;
                    }
                }

            }
            catch (System.Net.WebException ex)
            {

                using (var stream = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                {
                    Console.WriteLine("[WebException] GetSearchSupport");
                }
            }
            catch (TaskCanceledException ex)
            {
                // Cancellation through cts lands here and is logged, and the method returns null.
                Console.WriteLine("[GET Cancelled] GetSearchSupport");
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetSearchSupport");
            }
            return response;
        }

        /// <summary>
        /// Resets behaviour points for the listed students and teams with action
        /// "resetBehaviorPoints". On success it starts an unawaited class student reload and
        /// returns true; a null studentIds or teamIds throws inside the try and returns false.
        /// </summary>
        public async Task<bool> ResetClassStudentPoint(string groupId, List<string> studentIds, List<string> teamIds, bool isDemo = false)
        {
            try
            {
                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("action", "resetBehaviorPoints");
                var studentArray = new Newtonsoft.Json.Linq.JArray();
                for (var index = 0; index < studentIds.Count; ++index)
                    studentArray.Add(studentIds[index]);
                param.Add("studentIds", studentArray);
                var teamArray = new Newtonsoft.Json.Linq.JArray();
                for (var index = 0; index < teamIds.Count; ++index)
                    teamArray.Add(teamIds[index]);
                param.Add("teamIds", teamArray);
                var responseObj = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", param, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    GetAllClassStudentAsync(groupId, isDemo);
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
        /// Fetches one page of a student's awards, optionally limited to a group, a start/end date
        /// pair, and awards after lastAwardId. The first page (no lastAwardId) replaces the stored
        /// awards and raises UpdateAwardData; later pages are appended to the store.
        /// </summary>
        public async Task<AwardsData> GetAward(string studentId, string groupId = "", long StartDate = 0, long EndDate = 0, string lastAwardId = "", bool isdemo = false)
        {
            AwardsData data = null;
            try
            {
                // Later assignments override this one. Example: studentId "s1", groupId "g1", no
                // lastAwardId, dates 100 and 200 give
                // "v1/s1/awards?groupIds=g1&startDate=100&endDate=200"; with groupId empty and
                // lastAwardId "a9" they give
                // "s1/awards?awardId=a9&fromid=a9&startDate=100&endDate=200".
                var apiEndPoint = String.Format("v1/{0}/awards?groupIds={1}", studentId, groupId);
                if (!string.IsNullOrEmpty(lastAwardId))
                    apiEndPoint = string.Format("{0}/awards?awardId={1}&fromid={2}&groupIds={3}", studentId, lastAwardId, lastAwardId, groupId);
                if (string.IsNullOrEmpty(groupId))
                    apiEndPoint = String.Format("{0}/awards", studentId);
                if (string.IsNullOrEmpty(groupId) && !string.IsNullOrEmpty(lastAwardId))
                    apiEndPoint = string.Format("{0}/awards?awardId={1}&fromid={2}", studentId, lastAwardId, lastAwardId);
                // Dates are added only when both are nonzero, joined with "?" or "&" depending on
                // whether the path already has a query.
                if (StartDate != 0 && EndDate != 0)
                {
                    if (!apiEndPoint.Contains("?"))
                        apiEndPoint = string.Format("{0}?startDate={1}&endDate={2}", apiEndPoint, StartDate, EndDate);
                    else
                        apiEndPoint = string.Format("{0}&startDate={1}&endDate={2}", apiEndPoint, StartDate, EndDate);
                }

                data = await this.GetDataAsync<AwardsData>(apiEndPoint, new CancellationToken(), isdemo);
                if (data != null)
                {
                    if (data != null && data.Status == "success")
                    {
                        if (data.Collection != null && data.Collection.AwardsLst != null && data.Collection.AwardsLst.Count != 0)
                        {
                            // Clearing happens only for the first page, so paging with lastAwardId
                            // adds to the awards already stored.
                            if (string.IsNullOrEmpty(lastAwardId))
                                SQLClient.Instance.DeleteAllAwards();
                            data.Collection.AwardsLst = data.Collection.AwardsLst.Select(x =>
                            {
                                x.StudentID = studentId;
                                return x;
                            }
                            ).ToList();
                            if(!string.IsNullOrEmpty(groupId))
                                data.Collection.AwardsLst = data.Collection.AwardsLst.Select(x =>
                                {
                                    x.GroupID = groupId;
                                    return x;
                                }
                                ).ToList();
                            // Awards are tagged with the student and, if given, the group before
                            // saving, so stored rows can be looked up by those ids.
                            SQLClient.Instance.SaveAwards(data.Collection.AwardsLst);
                        }
                        else if (string.IsNullOrEmpty(lastAwardId))
                            SQLClient.Instance.DeleteAllAwards();

                        // Listeners are told only about first-page loads, and they get the data
                        // even when the list is empty.
                        if (this.UpdateAwardData != null && string.IsNullOrEmpty(lastAwardId))
                            this.UpdateAwardData(data);
                    }
                    return data;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetAward");
            }
            return data;
        }

        /// <summary>
        /// Fetches the awards linked to a milestone, with an optional type filter. Returns an empty
        /// list, not null, when the reply has no award list or the request throws.
        /// </summary>
        public async Task<List<Awards>> GetMilestoneAward(string milestonId, string type,bool isdemo=false)
        {
            var response = new List<Awards>();
            try
            {
                var apiEndPoint = String.Format("milestone/{0}", milestonId);
                // A blank or whitespace type is left out, giving "milestone/{id}"; otherwise
                // "milestone/{id}?type={type}".
                if (!string.IsNullOrWhiteSpace(type))
                    apiEndPoint = String.Format("milestone/{0}?type={1}", milestonId, type);
                AwardsData data = await GetDataAsync<AwardsData>(apiEndPoint, new CancellationToken(), isdemo);

                if (data != null && data.Collection!=null && data.Collection.AwardsLst!=null)
                {
                    return data.Collection.AwardsLst;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetSearchSupport");
            }
            return response;
        }

        /// <summary>
        /// Changes the student access code of a group with action "UpdateGroupCode" and role "st".
        /// On success the returned group data is saved through SaveAndUpdateGroups before true is
        /// returned.
        /// </summary>
        public async Task<bool> EnableStudentAccessCode(string groupId, bool isEnable, bool isExtend = false, bool isDemo = false, bool IsReset = false)
        {
            try
            {
                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("action", "UpdateGroupCode");
                // IsReset wins over isExtend and sends no "value". For example isEnable true with
                // isExtend false sends property "enabled" and value true; isExtend true sends
                // property "extend" with the isEnable value.
                if (IsReset)
                    param.Add("property", "reset");
                else if (!isExtend)
                    param.Add("property", "enabled");
                else
                    param.Add("property", "extend");
                param.Add("role", "st");
                if(!IsReset)
                    param.Add("value", isEnable);
                var responseObj = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", param, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    // The group object and its id are read from data.group.data in the reply and
                    // passed on so the stored group matches the server.
                    var groupData = responseObj.SelectToken("data.group.data") as Newtonsoft.Json.Linq.JObject;
                    var responseGroupId = Newtonsoft.Json.Linq.Extensions.Value<string>(responseObj.SelectToken("data.group.data.id"));
                    await this.SaveAndUpdateGroups(groupData, responseGroupId, isDemo, false, false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// Asks the server to resend group invitations to the given member ids with action
        /// "resendInvitation". Returns true only for a "success" status; nothing local is updated.
        /// </summary>
        public async Task<bool> GroupResendInvitationAsync(List<string> memberIds, string groupId, bool isDemo = false)
        {
            try
            {
                var sData = new Newtonsoft.Json.Linq.JObject();
                sData.Add("action", "resendInvitation");

                Newtonsoft.Json.Linq.JArray userIds = new Newtonsoft.Json.Linq.JArray();
                foreach (var userID in memberIds)
                {
                    userIds.Add(userID);
                }

                sData.Add("memberIds", new Newtonsoft.Json.Linq.JArray(userIds));
                var responseObj = await ProcessRequestAsync(string.Format("v9/group/{0}?includeSignatures=false", groupId), "application/json", "POST", sData, isDemo);
                if ((responseObj.HasValues && responseObj.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase)) )
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// Downloads the time zone list and stores it. Returns true when the reply has values, even
        /// though the stored list is rebuilt by InsertGetPreferredTimeZone, which logs its own
        /// failures.
        /// </summary>
        public async Task<bool> GetPreferredTimeZone()
        {
            try
            {
                // This request always passes false for the demo flag.
                Newtonsoft.Json.Linq.JObject data = await GetDataAsync("timezones", false);
                if (data != null && data.HasValues)
                {
                    InsertGetPreferredTimeZone(data);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// Replaces the stored preferred time zones with the entries of the reply's "data" array,
        /// read with _defaultArray as the fallback. Each entry is deserialized into a
        /// PreferredTimezone and saved one at a time.
        /// </summary>
        public void InsertGetPreferredTimeZone(Newtonsoft.Json.Linq.JObject resName)
        {
            try
            {
                Newtonsoft.Json.Linq.JArray data = resName.GetWithDefault("data", _defaultArray);

                // Existing rows are deleted before any new entry is parsed, so a failure partway
                // through leaves only the entries saved before it.
                SQLClient.Instance.DeleteAllPreferredTimezone();
                foreach (var d in data)
                {
                    var item = d.ToString().Deserialize<PreferredTimezone>();
                    SQLClient.Instance.SavePreferredTimeZone(item);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("InsertGetPreferredTimeZone : " + e.Message);
            }
        }

        /// <summary>
        /// Sets the default time zone of a profile through POST {id}/profile with action
        /// "updateTimezoneSettings". On success the in-memory Comman.Profile is updated and saved
        /// locally before true is returned.
        /// </summary>
        public async Task<bool> UpdateTimeZoneJobject(string id, string timeZone)
        {
            try
            {
                var profileObj = new Newtonsoft.Json.Linq.JObject();
                profileObj.Add("defaultTimezone", timeZone);

                var param = new Newtonsoft.Json.Linq.JObject();
                param.Add("action", "updateTimezoneSettings");
                param.Add("timezoneSettings", profileObj);
                // The task is kept in a variable so its Status and Result can be read after the
                // await below.
                var updateProfileTask = ProcessRequestAsync(string.Format("{0}/profile", id), "application/json", "POST", param, false);
                // A failed request makes the await throw before Status is read; only a reply with
                // values and a "success" status reaches the profile update.
                if ((await updateProfileTask).HasValues && updateProfileTask.Status == TaskStatus.RanToCompletion && updateProfileTask.Result.GetWithDefault("status", string.Empty).Equals("success", StringComparison.CurrentCultureIgnoreCase) )
                {
                    // The local profile changes only after the server confirms, so a rejected
                    // request leaves the stored time zone unchanged.
                    Comman.Profile.DefaultTimezone = timeZone;
                    SQLClient.Instance.SaveProfile(Comman.Profile);
                    return true;
                }
                else
                {
                    // The exceptions thrown in this branch are not WebException, so they leave
                    // this method and reach the caller instead of returning false.
                    if (updateProfileTask.Exception != null)
                    {
                        throw updateProfileTask.Exception;
                    }
                    throw new Exception(updateProfileTask.Status.ToString());
                }
            }
            catch (WebException e)
            {
                // Only WebException is caught here, logged under the "UpdateProfileNames" label,
                // and then false is returned.
                Console.WriteLine("UpdateProfileNames : " + e.Message);
            }
            return false;
        }
    }
}
