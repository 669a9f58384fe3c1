using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Deletes the signed-in user's account once the password checks out, recording the reason
        /// and comment; Item1 is true on success, else Item2 has the server's message.
        /// </summary>
        public async Task<Tuple<bool, string>> DeleteProfileAsync(string password, string reason, string comment)
        {
            try
            {
                var body = new JObject
                {
                    { "action", "deleteAccount" },
                    { "password", password },
                    { "reason", reason },
                    { "comment", comment ?? string.Empty },
                };
                var response = await ProcessRequestAsync(string.Format("v8/{0}/account", Comman.Profile.ProfileId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    return Tuple.Create(true, string.Empty);
                }
                var message = response.GetWithDefault("error", "message", response.GetWithDefault("message", string.Empty));
                return Tuple.Create(false, message);
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "DeleteProfileAsync", ex);
            }
            return Tuple.Create(false, string.Empty);
        }

        /// <summary>
        /// Loads the AI assistant's suggested prompts into Comman.aiPromptslst; a failed call
        /// leaves the list as it was.
        /// </summary>
        public async Task GetAiPromptsAsync()
        {
            try
            {
                var response = await GetDataAsync("v3/ai/prompts");
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    Comman.aiPromptslst = response.GetWithDefault(JsonConstant.DATA, _defaultArray).ToObject<List<AiPrompt>>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "GetAiPromptsAsync", ex);
            }
        }
    }
}
