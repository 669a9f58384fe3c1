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
        /// Asks which app version is current and hands the server's answer (curVersion,
        /// promptUpdateToLatest, forceUpdateMinVersion) to AppUpdateVersion.
        /// </summary>
        public async Task GetAppUpdateAsync()
        {
            try
            {
                var response = await GetDataAsync("appversion?platform=android");
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    AppUpdateVersion?.Invoke(response.GetWithDefault(JsonConstant.DATA, _defaultObject).ToString());
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetAppUpdateAsync", ex);
            }
        }

        /// <summary>
        /// Checks a typed code or a scanned QR code with the server; the answer says what the code
        /// is for, or why it was refused. A valid code's class name and roster are kept.
        /// </summary>
        public async Task<JObject> ValidateCodeAsync(string code, string qrcode)
        {
            try
            {
                var body = new JObject { { "code", code ?? string.Empty }, { "qrcode", qrcode ?? string.Empty } };
                var response = await ProcessRequestAsync("v3/code/validate", JsonConstant.APPLICATION_JSON, JsonConstant.POST, body);
                var data = response.GetWithDefault(JsonConstant.DATA, _defaultObject);
                var groupId = data.GetWithDefault("groupId", string.Empty);
                if (response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(groupId))
                {
                    // The student name screen reads the class's name from here, and its roster
                    // from the stored students, which a signed-out phone doesn't hold yet.
                    Solderel.Android.Settings.Instance.StudentGroupName = data.GetWithDefault("groupName", string.Empty);
                    if (Comman.IsLogout())
                    {
                        var students = data.GetWithDefault("studentList", _defaultArray).Select(x => x.ToString().Deserialize<ClassStudent>()).ToList();
                        students.ForEach(x => x.GroupId = groupId);
                        SQLClient.Instance.DeleteClassStudentByGroupId(groupId);
                        SQLClient.Instance.SaveClassStudents(students);
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "ValidateCodeAsync", ex);
            }
            return new JObject();
        }

        /// <summary>
        /// Joins the signed-in user to the group of an access code, with the given children when
        /// a parent joins for them.
        /// </summary>
        public async Task<bool> JoinGroupAndClassByAccessCode(string groupId, List<string> childIds, string role, bool isDemo = false)
        {
            try
            {
                var body = new JObject { { "groupId", groupId } };
                if (childIds != null)
                {
                    body.Add("childIds", new JArray(childIds));
                }
                if (!string.IsNullOrEmpty(role))
                {
                    body.Add("role", role);
                }
                var response = await ProcessRequestAsync("v3/code/join", JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                return response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "JoinGroupAndClassByAccessCode", ex);
            }
            return false;
        }

        /// <summary>
        /// Signs a student in with their class code (or badge QR code) and chosen name; the
        /// session and the student's profile are kept as for any sign-in.
        /// </summary>
        public async Task<bool> GetStudentAuthCodeAsync(JObject auth, bool isDemo = false)
        {
            try
            {
                var response = await ProcessRequestAsync("v3/student/auth", JsonConstant.APPLICATION_JSON, JsonConstant.POST, auth, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    Comman.AuthToken = response.GetWithDefault("authToken", string.Empty);
                    Comman.SetLogout(false);
                    _saveProfile(response.SelectToken("profile"));
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetStudentAuthCodeAsync", ex);
            }
            return false;
        }

        public async Task<List<string>> GetStudentProfile(string studentId, bool isDemo = false)
        {
            return await GetProfile(studentId, isDemo);
        }

        /// <summary>
        /// The avatars a student can pick for a new account.
        /// </summary>
        public async Task<AvatarsData> GetAllAvatarsAsync()
        {
            try
            {
                var response = await GetDataAsync("avatars");
                if (response.HasValues)
                {
                    return response.ToString().Deserialize<AvatarsData>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetAllAvatarsAsync", ex);
            }
            return new AvatarsData();
        }
    }
}
