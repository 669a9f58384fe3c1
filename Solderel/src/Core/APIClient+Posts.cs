/*
 * Edits posts and announcements on the v4 post endpoint and mirrors the returned post into the
 * local store. UpdatePostsAsync and UpdateAnnouncementAsync both pass the returned post object to
 * InsertNewPostsData on a worker thread. Announcements that are not scheduled also go through
 * InsertAnnouncementObject, which creates or updates the announcement feed row and, for edits,
 * rewrites every stored copy through UpdateAllAnnouncement. The UpdatePostData, UpdateAnnouncement
 * and UpdateTemplateData callbacks are invoked along these paths.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// There is no try block, so request and storage exceptions reach the caller. On success it
        /// sets Instance.EventUpdatePostData, stores the post on a worker thread and returns the
        /// post id that InsertNewPostsData gives back. UpdatePostData(false) runs on that same
        /// worker thread, and any other response returns an empty string.
        /// </summary>
        public async Task<string> UpdatePostsAsync(string Id, JObject body, bool IsScheduled, bool isDemo = false, bool isReview = false, bool isDiscardedPosts = false)
        {
            var response = await NewProcessRequestAsync("v4/post/" + Id, JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
            if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
            {
                Instance.EventUpdatePostData = true;
                var postData = response.GetWithDefault("post", _defaultObject);
                return await Task.Factory.StartNew(() =>
                {
                    var newPostId = InsertNewPostsData(postData, Id, isChange: true, IsScheduled: IsScheduled, isDemo: isDemo, isReview: isReview, isDiscardedPosts: isDiscardedPosts);
                    if (UpdatePostData != null)
                    {
                        UpdatePostData(false);
                    }
                    return newPostId;
                });
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the server reports success, and only then is the local store
        /// updated.
        /// </summary>
        public async Task<bool> UpdateAnnouncementAsync(string Id, JObject body, bool Schedule = false, bool isDemo = false)
        {
            try
            {
                var response = await NewProcessRequestAsync("v4/post/" + Id, JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // Scheduled edits only set EventUpdatePostData and store the post as
                    // scheduled; they skip the UpdateAnnouncement callback and the announcement
                    // feed row.
                    if (Schedule)
                    {
                        Instance.EventUpdatePostData = true;
                        var postData = response.GetWithDefault("post", _defaultObject);
                        await Task.Factory.StartNew(() =>
                        {
                            InsertNewPostsData(postData, Id, isChange: true, IsScheduled: true);
                        });
                    }
                    else
                    {
                        var postData = response.GetWithDefault("post", _defaultObject);
                        await Task.Factory.StartNew(() =>
                        {
                            InsertNewPostsData(postData, Id, isChange: true);
                        });
                        // UpdateAnnouncement is raised after the post is stored but before the
                        // announcement feed row below is written.
                        if (UpdateAnnouncement != null)
                            UpdateAnnouncement();
                        await Task.Factory.StartNew(() =>
                        {
                            InsertAnnouncementObject(postData, string.Empty, Id, isDemo: isDemo, isEdit: true);
                        });
                    }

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
        /// Loads the feed row by Id and GroupId. For an existing row (non-empty AnnouncementId),
        /// isEdit makes every stored row for Id take the new JSON; otherwise only this row is
        /// updated, IsDemo included. A new row takes GroupId, falling back to
        /// Comman.Profile.ProfileId when empty, plus the server id. Returns the id from response,
        /// or an empty string after a logged exception.
        /// </summary>
        private string InsertAnnouncementObject(JObject response, string GroupId, string Id, bool isDemo = false, bool isEdit = true)
        {
            try
            {
                var db = SQLClient.Instance;
                var data = db.GetAnnouncementFeedsById(Id, GroupId);
                if (data == null)
                    data = new AnnouncementFeeds();

                data.AnnouncementData = response.ToString();
                data.IsDemo = isDemo;
                if (!string.IsNullOrEmpty(data.AnnouncementId))
                {
                    if (isEdit)
                        UpdateAllAnnouncement(Id, response.ToString());
                    else
                        db.UpdateAnnouncement(data);
                }
                else
                {
                    if (string.IsNullOrEmpty(GroupId))
                        GroupId = Comman.Profile.ProfileId;
                    data.GroupId = GroupId;
                    data.AnnouncementId = response.GetWithDefault<string>(JsonConstant.ID);
                    db.SaveAnnouncement(data);
                }
                if (UpdateTemplateData != null)
                    UpdateTemplateData();
                return response.GetWithDefault<string>(JsonConstant.ID);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the same JSON into each stored announcement row with this id; an exception stops
        /// the loop, leaving earlier rows updated and later ones unchanged.
        /// </summary>
        void UpdateAllAnnouncement(string Id, string response)
        {
            try
            {
                var db = SQLClient.Instance;
                var data = db.GetAllAnnouncementFeedsById(Id);
                foreach (var item in data)
                {
                    item.AnnouncementData = response;
                    db.UpdateAnnouncement(item);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
    }
}
