using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Sends one of the simple post commands (like, unlike, delete, …) for a post. A deleted
        /// post leaves the local feeds and DeletePost tells the screens that show it.
        /// </summary>
        public async Task<bool> UpdatePostAsync(string postId, SimplePostCommand action, bool isDemo = false)
        {
            try
            {
                var body = new JObject { { JsonConstant.ACTION, action.ToString() } };
                var response = await NewProcessRequestAsync(string.Format("v4/post/{0}", postId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    if (action == SimplePostCommand.delete)
                    {
                        SQLClient.Instance.DeleteNewPostsByPost(new Posts { PostsId = postId });
                        DeletePost?.Invoke(postId);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "UpdatePostAsync", ex);
            }
            return false;
        }

        /// <summary>
        /// Tells the server the signed-in user doesn't want to be asked for a profile picture.
        /// </summary>
        public async Task<bool> ProfilePictureUpdatePostSkip(bool isDemo = false)
        {
            var body = new JObject
            {
                { JsonConstant.ACTION, "updateProfile" },
                { "text", new JObject { { "skipProfilePicturePost", true } } }
            };
            var response = await NewProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
            return response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A moderator's answer to a flagged post: remove the post, or ignore the flag (and block
        /// the post's author with ignoreAndBlock).
        /// </summary>
        public async Task<bool> UpdateFlag(string postId, bool remove, bool ignoreAndBlock, bool isDemo = false)
        {
            var body = new JObject
            {
                { JsonConstant.ACTION, remove ? "remove" : "ignore" },
                { "block", ignoreAndBlock }
            };
            var response = await NewProcessRequestAsync(string.Format("v4/post/{0}/flag", postId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
            return response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase);
        }
    }
}
