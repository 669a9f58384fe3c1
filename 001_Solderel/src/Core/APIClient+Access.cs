using System;
using System.Collections.Generic;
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
        /// is for, or why it was refused.
        /// </summary>
        public async Task<JObject> ValidateCodeAsync(string code, string qrcode)
        {
            try
            {
                var body = new JObject { { "code", code ?? string.Empty }, { "qrcode", qrcode ?? string.Empty } };
                return await ProcessRequestAsync("v3/code/validate", JsonConstant.APPLICATION_JSON, JsonConstant.POST, body);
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
                var body = new JObject { { JsonConstant.ACTION, "joinByAccessCode" } };
                if (childIds != null)
                {
                    body.Add("childIds", new JArray(childIds));
                }
                if (!string.IsNullOrEmpty(role))
                {
                    body.Add("role", role);
                }
                var response = await ProcessRequestAsync(string.Format("v9/group/{0}", groupId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                return response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "JoinGroupAndClassByAccessCode", ex);
            }
            return false;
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
