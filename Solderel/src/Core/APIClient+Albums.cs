/*
 * A partial APIClient that sends requests for link snippets, collaborator search, post and message
 * search, calendar sign-up and removal, volunteer entries, albums, photos and recommend links.
 * Each method builds a relative URL, and some build a JObject body, then sends it through
 * APIClient.Instance with GetDataAsync, ProcessRequestAsync or NewProcessRequestAsync and checks
 * the response's "status" field against "success". Search and lookup results go back to the caller
 * as JSON or models. Album and photo results are written into SQLClient.Instance and followed by
 * change events: GetAlbumsAsync clears the stored albums and then runs InsertAlbums, which runs
 * SaveAndUpdateAlbums once per album, while GetPhotosAsync passes each page to InsertPhotos.
 * Failures become null, empty or false, but several methods catch only WebException, so other
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Solderel.Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
namespace Solderel.Core
{
    public partial class APIClient
    {
        #region REQUEST BUILDER API METHODS

        /// <summary>
        /// Returns the server's JSON for a link preview, or null when anything along the way
        /// throws, so callers must handle null rather than an exception.
        /// </summary>
        public async Task<JObject> GetSnippetAsync(string url, bool isDemo = false)
        {
            try
            {
                // The link is escaped as one query value, so its case and its own query reach
                // the server unchanged.
                url = Uri.EscapeDataString(url);
                return await APIClient.Instance.GetDataAsync("snippet?url=" + url, isDemo, false, true);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return null;
            }
        }
        #endregion
        #region Collaborators

        /// <summary>
        /// Finds members of GroupId whose full name contains SearchText, asking for one page of up
        /// to 500 from offset 0. It returns the deserialized data.collection list, and an empty
        /// list when the response has no values, the status is not success, or anything throws. The
        /// demo flag comes from Util.IsDemo, not from a parameter.
        /// </summary>
        public async Task<List<CollaboratorsCollection>> SearchMainCollaboratorsAsync(string SearchText, string GroupId, string tabType = null)
        {
            try
            {
                // The body sent is {"filters":[{"label":"Full
                // Name","selectedFilter":"Contains","type":"text","value":SearchText}]}, with
                // exactly one filter.
                JObject body = new JObject();
                JObject filter = new JObject();
                JArray filters = new JArray();

                filter.Add("label", "Full Name");
                filter.Add("selectedFilter", "Contains");
                filter.Add("type", "text");
                filter.Add("value", SearchText);
                filters.Add(filter);

                body.Add("filters", filters);
                // A null tabType adds nothing after "tab=", because C# string concatenation treats
                // null as an empty string.
                var url = "v4/" + GroupId + "/manageMembers?importedMembersOnly=false&interestedMembersOnly=false&invitedMembersOnly=false&limit=500&offset=0&page=1&role=all&tab=" + tabType;
                var response = await APIClient.Instance.ProcessRequestAsync(url, "application/json", "POST", body, Util.IsDemo);
                // A response without a "status" field yields null here, so Equals throws; the
                // catch below then turns that into the empty list.
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    // An empty object and an empty array are passed as the fallbacks for data and
                    // collection before the JSON text is deserialized into the list.
                    return response.GetWithDefault("data", new JObject()).GetWithDefault("collection", new JArray()).ToString().Deserialize<List<CollaboratorsCollection>>();
                }
            }
            catch (Exception e)
            {
                // Only the message is wrapped in a new Exception, so the logged exception carries
                // no stack trace from the original failure.
                Comman.MintException("APIClient", "SearchMainCollaboratorsAsync - ", new Exception(e.Message));
            }
            return new List<CollaboratorsCollection>();
        }
        #endregion
        #region Search Feed

        /// <summary>
        /// Searches posts by text, scoped to GroupID when it is given and otherwise to the
        /// signed-in profile's id. It returns the raw response, or null on any exception.
        /// </summary>
        public async Task<JObject> SearchMainPostFeedContent(string searchText, string GroupID = null, bool isDemo = false)
        {
            try
            {
                string url = string.Empty;
                // With GroupID "g1" and searchText "cat", the URL is
                // v1/g1/posts/search?ignoreNotificationCenterPosts=true&searchString=cat.
                // searchText is placed into the query as given, with no escaping.
                if (!string.IsNullOrEmpty(GroupID))
                    url = string.Format("v1/{0}/posts/search?ignoreNotificationCenterPosts=true&searchString={1}", GroupID, searchText);
                else
                    url = string.Format("v1/{0}/posts/search?ignoreNotificationCenterPosts=true&searchString={1}", Comman.Profile.ProfileId, searchText);
                return await APIClient.Instance.GetDataAsync(url, isDemo, false, true);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Searches the user's messages, adding a contextId filter only when GroupID is non-empty.
        /// It returns the raw response, or null after logging the exception both to the console and
        /// through MintException.
        /// </summary>
        public async Task<JObject> SearchMessageAsync(string searchText, string GroupID = null, bool isDemo = false)
        {
            try
            {
                string url = "v3/user/messages";
                // With GroupID "g1" and searchText "hi", the URL is
                // v3/user/messages?contextId=g1&searchMessages=true&searchString=hi. Without a
                // GroupID it is v3/user/messages?searchMessages=true&searchString=hi.
                if (!string.IsNullOrEmpty(GroupID))
                    url = url + "?contextId=" + GroupID + "&searchMessages=true&searchString=" + searchText;
                else
                    url = url + "?searchMessages=true&searchString=" + searchText;

                return await APIClient.Instance.GetDataAsync(url, isDemo, false, false);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                Comman.MintException("APIClient", "SearchMessageAsync - Catch Exception - ", new Exception(e.Message));
                return null;
            }
        }

        /// <summary>
        /// Posts a sign-up payload to one calendar entry and reports the outcome as a string, where
        /// empty means no error was found. The string is an error message, a failure entry, or an
        /// exception's message. Any response with values raises CalendarEventCreatedOrUpdated
        /// before that response is inspected, so listeners are notified even when an error message
        /// is returned.
        /// </summary>
        public async Task<string> SignUpTask(string calendarEntryFeedid, JObject payload, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.NewProcessRequestAsync("v2/calendarentry/" + calendarEntryFeedid, "application/json", "POST", payload, isDemo);

                if (response.HasValues)
                {
                    if (CalendarEventCreatedOrUpdated != null)
                        CalendarEventCreatedOrUpdated.Invoke(string.Empty);
                    // A response without an id returns the server's error message, empty when it
                    // has none, and failures are only inspected when an id is present; only the
                    // first failure is returned to the caller.
                    if (response.SelectToken("id") == null)
                    {
                        return response.GetWithDefault("error.message", string.Empty);
                    }
                    else if (response.SelectToken("failures") != null)
                    {
                        // An empty "failures" array makes the index throw; the catch below then
                        // returns that exception's message instead.
                        return response.SelectToken("failures")[0].ToString();
                    }
                    else
                        return string.Empty;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("SignUpTask : " + e.Message);
                // The exception message is returned, not rethrown, so callers see a failure only
                // as a non-empty string.
                return e.Message;
            }
            // This is reached when the response has no values, and it gives the same empty result
            // as success.
            return string.Empty;
        }

        /// <summary>
        /// Asks the server to remove the user from a calendar entry by posting
        /// {"action":"deleteEvent"}. EventInvitationUpdated is raised as soon as the request
        /// returns, whatever the status. A non-success status is thrown with the response JSON,
        /// caught just below and written to the console, so the caller never sees it.
        /// </summary>
        public async Task RemoveAttendee(string calendarEntryFeedid, bool isDemo = false)
        {
            try
            {
                JObject payload = new JObject();
                payload.Add("action", "deleteEvent");
               
                var response = await APIClient.Instance.ProcessRequestAsync("v2/calendarentry/" + calendarEntryFeedid, "application/json", "POST", payload, isDemo);
                if (EventInvitationUpdated != null)
                    EventInvitationUpdated.Invoke();
                if (response.HasValues && !response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new Exception(response.ToString());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("RemoveAttendee : " + e.Message);
            }
        }
        #endregion
        #region Volunteer

        /// <summary>
        /// Posts a volunteer calendar entry body for the signed-in profile, sending the start
        /// timestamp and the timezone in the query. The demo flag is fixed to false.
        /// </summary>
        public async Task AddVolunteerFeedAsync(double Timestamp, string timezone, JObject body)
        {
            Console.WriteLine("BODY : ", body);
            try
            {
                // The continuation runs after the request task finishes; a faulted request
                // rethrows its own exception from inside it, and only a WebException is caught
                // here, so other failures reach the caller.
                await APIClient.Instance.ProcessRequestAsync(Comman.Profile.ProfileId + "/calendarEntryFeed?startDate=" + Timestamp + "&tz=" + timezone, "application/json", "POST", body, false)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            Console.WriteLine("Success");
                        }
                        else
                        {
                            if (t.Exception != null)
                                throw t.Exception.InnerException;
                            // A canceled request has no Exception, so it reaches this line and is
                            // reported as an exception whose message is "Canceled".
                            throw new Exception(t.Status.ToString());
                        }
                    });
            }
            catch (WebException we)
            {
                Console.WriteLine("AddVolunteerFeedAsync : " + we.Message);
            }
        }

        #endregion
        #region Album Feed

        /// <summary>
        /// Reloads the albums of GroupId into the local store. Only a success response calls
        /// DeleteAllAlbum, which takes no group argument, and then InsertAlbums. Any other response
        /// leaves the stored albums untouched. Exceptions other than WebException reach the caller.
        /// </summary>
        public async Task GetAlbumsAsync(string GroupId, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.GetDataAsync(GroupId + "/albums", isDemo, false, false);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    SQLClient.Instance.DeleteAllAlbum();
                    InsertAlbums(response, GroupId);
                }
            }
            catch (WebException we)
            {
                Console.WriteLine("GetAlbumsAsync : " + we.Message);
            }
        }

        /// <summary>
        /// Creates an album in GroupId. On success it awaits a full album reload, raises
        /// UpdateAlbumData and returns the new id from data.id. A "failed" status returns the
        /// server's "error" value. Any other status, or a WebException, returns an empty string.
        /// </summary>
        public async Task<string> CreateAnAlbum(JObject payload, string GroupId, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.NewProcessRequestAsync(GroupId + "/albums", "application/json", "POST", payload, isDemo);

                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    await GetAlbumsAsync(GroupId, isDemo);
                    if (UpdateAlbumData != null)
                        UpdateAlbumData.Invoke();
                    return response.GetWithDefault("data", _defaultObject).GetWithDefault("id", string.Empty);
                }
                else if (response.HasValues && response.Value<string>("status").Equals("failed", StringComparison.CurrentCultureIgnoreCase))
                {
                    return response.Value<string>("error");
                  
                }
                
            }
            catch (WebException we)
            {
                Console.WriteLine("CreateAnAlbum : " + we.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Updates one album by id; GroupId is not part of the URL and serves only to reload that
        /// group's albums afterwards. The method returns true only for a success status, and only
        /// after that reload has finished.
        /// </summary>
        public async Task<bool> UpdateAnAlbum(JObject payload, string GroupId, string AlbumId, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.NewProcessRequestAsync("album/" + AlbumId, "application/json", "POST", payload, isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    await GetAlbumsAsync(GroupId, isDemo);
                    if (UpdateAlbumData != null)
                        UpdateAlbumData.Invoke();
                    return true;
                }
            }
            catch (WebException we)
            {
                Console.WriteLine("UpdateAnAlbum : " + we.Message);
            }
            return false;
        }

        /// <summary>
        /// Deletes an album with an empty JSON body and, on success, reloads GroupId's albums. It
        /// raises no album event itself, but the reload runs InsertAlbums, which raises
        /// UpdateAlbumlist and UpdateQuickLink.
        /// </summary>
        public async Task<bool> DeleteAnAlbum(string AlbumId, string GroupId, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.ProcessRequestAsync("album/" + AlbumId, "application/json", "DELETE", new JObject(), isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    await GetAlbumsAsync(GroupId, isDemo);
                    return true;
                }
            }
            catch (WebException we)
            {
                Console.WriteLine("DeleteAnAlbum : " + we.Message);
            }
            return false;
        }

        /// <summary>
        /// Removes one photo from an album on the server. On success it also removes the photo from
        /// the stored album and raises UpdatePhoto.
        /// </summary>
        public async Task<bool> RemovePhotoAnAlbum(string AlbumId, string PhotoId, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.ProcessRequestAsync("album/" + AlbumId + "/photo/" + PhotoId, "application/json", "DELETE", new JObject(), isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    SQLClient.Instance.RemovePhotoFromAlbum(AlbumId, PhotoId);
                    if (UpdatePhoto != null)
                        UpdatePhoto.Invoke();
                    return true;
                }
            }
            catch (WebException we)
            {
                Console.WriteLine("RemovePhotoAnAlbum : " + we.Message);
            }
            return false;
        }


        /// <summary>
        /// Works like RemovePhotoAnAlbum but uses the group's photo URL. The GroupId is passed to
        /// RemovePhotoFromAlbum in the same position where that method passes an album id.
        /// </summary>
        public async Task<bool> RemovePhotoAnGroup(string GroupId, string PhotoId, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.ProcessRequestAsync("group/" + GroupId + "/photo/" + PhotoId, "application/json", "DELETE", new JObject(), isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    SQLClient.Instance.RemovePhotoFromAlbum(GroupId, PhotoId);
                    if (UpdatePhoto != null)
                        UpdatePhoto.Invoke();
                    return true;
                }
            }
            catch (WebException we)
            {
                Console.WriteLine("RemovePhotoAnGroup : " + we.Message);
            }
            return false;
        }

        /// <summary>
        /// Writes a successful albums response into the store without any network call.
        /// canAddPhotos goes to Comman.canAddPhotos when GroupId is the signed-in profile's id, and
        /// to Comman.GroupCanAddPhotos otherwise. Each collection entry is saved through
        /// SaveAndUpdateAlbums. UpdateAlbumlist and UpdateQuickLink are raised even when the
        /// collection is empty.
        /// </summary>
        public void InsertAlbums(JObject resName, string GroupId)
        {
            try
            {
                var data = resName.GetWithDefault("data", _defaultObject);
                if (GroupId == Comman.Profile.ProfileId)
                    Comman.canAddPhotos = data.GetWithDefault("canAddPhotos", false);
                else
                    Comman.GroupCanAddPhotos = data.GetWithDefault("canAddPhotos", false);
                var albums = data.GetWithDefault("collection", _defaultArray);

                // Every entry is cast to JObject, so a collection entry that is not an object
                // throws InvalidCastException, which the WebException handler does not catch.
                foreach (JObject item in albums)
                {
                    SaveAndUpdateAlbums(item, GroupId);

                }
                if (UpdateAlbumlist != null)
                    UpdateAlbumlist.Invoke();

                if (UpdateQuickLink != null)
                    UpdateQuickLink.Invoke();
            }
            catch (WebException we)
            {
                Console.WriteLine("InsertAlbums : " + we.Message);
            }
        }

        /// <summary>
        /// Maps one album's JSON, including its permission flags from "commands", into an Album and
        /// stores it with SaveAlbum. Absent fields fall back to false, empty strings or 0.
        /// </summary>
        public void SaveAndUpdateAlbums(JObject item, string GroupId)
        {
            try
            {
                Album album_info = new Album();

                JObject commandlist = item.GetWithDefault("commands", _defaultObject);
                if (commandlist != null)
                {
                    album_info.CanUploadToAlbum = commandlist.GetWithDefault("canUploadToAlbum", false);
                    album_info.CanDeleteAlbum = commandlist.GetWithDefault("canDeleteAlbum", false);
                    album_info.CanEditAlbum = commandlist.GetWithDefault("canEditAlbum", false);
                    album_info.CanRemoveAlbumFromGroup = commandlist.GetWithDefault("canRemoveAlbumFromGroup", false);
                }
                album_info.ContributeAllowed = item.GetWithDefault("contributeAllowed", false);
                album_info.Title = item.GetWithDefault("title", string.Empty);
                album_info.CoverUrl = item.GetUriWithDefault("coverUrl");
                album_info.contextGroupId = item.GetWithDefault("contextGroupId", string.Empty);
                album_info.AlbumGroupCategory = item.GetWithDefault("albumGroupCategory", string.Empty);
                album_info.NumPictures = item.GetWithDefault("numPictures", 0);
                album_info.AlbumId = item.GetWithDefault("id", string.Empty);
                JArray SharedWithGroupsList = item.GetWithDefault("sharedWithGroupsList", _defaultArray);
                // Each token is joined with its ToString, so ["g1","g2"] is stored as "g1,g2" and
                // an empty array as "".
                album_info.SharedWithGroupsList = string.Join(",", SharedWithGroupsList);
                // The stored GroupId is the group that was requested, which can differ from the
                // item's own contextGroupId; both are kept.
                album_info.GroupId = GroupId;
                SQLClient.Instance.SaveAlbum(album_info);
            }
            catch (WebException we)
            {
                Console.WriteLine("SaveAndUpdateAlbums : " + we.Message);
            }
        }

        /// <summary>
        /// Loads one page of photos for resourceId. Without lastId it requests the first page, and
        /// InsertPhotos then clears that resource's stored photos. With lastId "p9" and resourceId
        /// "r1" it requests v3/r1/photos?id=p9. It returns true only when the page held at least
        /// one photo, so callers can keep paging until it returns false. Any exception returns
        /// false.
        /// </summary>
        public async Task<bool> GetPhotosAsync(string resourceId, string lastId = null, bool isDemo = false)
        {
            try
            {
                string url = string.Empty;
                if (string.IsNullOrWhiteSpace(lastId))
                    url = string.Format("v3/{0}/photos", resourceId);
                else
                    url = string.Format("v3/{0}/photos?id={1}", resourceId, lastId);
                var responseTask = await APIClient.Instance.GetDataAsync(url, isDemo, false, false);
                if (responseTask.HasValues && responseTask.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    JArray photos = responseTask.GetWithDefault("data", _defaultObject).GetWithDefault("collection", _defaultArray);
                    InsertPhotos(responseTask, resourceId, string.IsNullOrWhiteSpace(lastId));
                    if (photos.Count > 0)
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes a photo on the server and then from the store by id. There is no try/catch, so
        /// request exceptions reach the caller. UpdatePhoto is raised only when IsFromSlideshow is
        /// true and a handler is attached.
        /// </summary>
        public async Task<bool> DeleteAnPhoto(string PhotoId, bool isDemo = false, bool IsFromSlideshow = false)
        {
            var response = await APIClient.Instance.ProcessRequestAsync("photo/" + PhotoId, "application/json", "DELETE", new JObject(), isDemo);
            if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
            {
                SQLClient.Instance.DeletePhotosById(PhotoId);
                if (UpdatePhoto != null & IsFromSlideshow)
                    UpdatePhoto.Invoke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges one photos page into the store for resourceId, clearing that resource's photos
        /// first when isFirstPage is true. Each item is looked up by its id and resourceId. A
        /// stored row is overwritten field by field and updated, while an unknown one is created,
        /// tagged with resourceId and saved. UpdateAlbumData is raised once, after the whole page.
        /// </summary>
        public void InsertPhotos(JObject resName, string resourceId, bool isFirstPage)
        {
            try
            {
                if (isFirstPage) SQLClient.Instance.DeletePhotosByResourceId(resourceId); //Clear if its first page

                var photos = resName.GetWithDefault("data", _defaultObject).GetWithDefault("collection", _defaultArray);

                foreach (JToken item in photos)
                {
                    var existing = SQLClient.Instance.GetPhotosById(item.GetWithDefault("id", string.Empty), resourceId);
                    if (existing == null) existing = new Model.Photos();
                    existing.Caption = item.GetWithDefault("caption", string.Empty);
                    existing.Like = item.GetWithDefault("like", false);
                    existing.Likecount = item.GetWithDefault("likecount", 0);
                    existing.Commentcount = item.GetWithDefault("commentcount", 0);
                    existing.ShowTranslateLink = item.GetWithDefault("showTranslateLink", false);
                    // The nested "translated" object and, further down, the "urls" array are kept
                    // as serialized strings in TranslatedStr and ImageUrlStr rather than as
                    // separate fields.
                    existing.TranslatedStr = item.GetWithDefault("translated", _defaultObject).Serialize();
                    existing.MediaType = item.GetWithDefault("mediaType", string.Empty);
                    existing.VideoUrl = item.GetWithDefault("videoUrl", string.Empty);
                    existing.Language = item.GetWithDefault("language", string.Empty);

                    JObject commandlist = item.GetWithDefault("commands", _defaultObject);
                    if (commandlist != null)
                    {
                        existing.CanSetAsProfilePic = commandlist.GetWithDefault("canSetAsProfilePic", false);
                        existing.CanDownload = commandlist.GetWithDefault("canDownload", false);
                        existing.CanDelete = commandlist.GetWithDefault("canDelete", false);
                    }
                    JObject by = item.GetWithDefault("by", _defaultObject);
                    if (commandlist != null)
                    {
                        existing.ById = by.GetWithDefault("id", string.Empty);
                        existing.ByName = by.GetWithDefault("name", string.Empty);
                    }
                    existing.ImageUrlStr = item.GetWithDefault("urls", _defaultArray).Serialize();
                    existing.PhotosId = item.GetWithDefault("id", string.Empty);
                    // A row loaded from the store already carries the ResourceId it was saved
                    // with, so a non-empty value is what selects an update over an insert.
                    if (!string.IsNullOrWhiteSpace(existing.ResourceId))
                    {
                        SQLClient.Instance.UpdatePhotos(existing);
                    }
                    else
                    {
                        existing.ResourceId = resourceId;
                        SQLClient.Instance.SavePhotos(existing);
                    }

                }
                if (UpdateAlbumData != null)
                    UpdateAlbumData.Invoke();
            }
            catch (WebException we)
            {
                Console.WriteLine("InsertPhotos : " + we.Message);
            }
        }
        #endregion

        #region Recommand

        /// <summary>
        /// Fetches the recommend text for RecommendType, never in demo mode. It maps data.body,
        /// link, subject and bcc into a RecommendLink, with bcc going to BccEmail. It returns null
        /// when the status is not success or a WebException occurs.
        /// </summary>
        public async Task<Model.RecommendLink> GetRecommendAsync(string RecommendType)
        {
            try
            {
                var response = await APIClient.Instance.GetDataAsync($"recommendlink?type={RecommendType}", false, false, false);

                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    var data = response.GetWithDefault("data", _defaultObject);
                    return new Model.RecommendLink()
                    {
                        Body=data.GetWithDefault("body", string.Empty),
                        Link = data.GetWithDefault("link", string.Empty),
                        Subject = data.GetWithDefault("subject", string.Empty),
                        BccEmail = data.GetWithDefault("bcc", string.Empty)
                    };

                }
            }
            catch (WebException we)
            {
                Console.WriteLine("GetRecommendAsync : " + we.Message);
            }
            return null;
        }
     
        #endregion
        #region Volunteer

        /// <summary>
        /// Replaces the stored volunteer entries of one calendar with the server's current list for
        /// the signed-in profile, starting at StartDate. No status is checked: any response with
        /// values triggers the replacement. The delete and the inserts run together in Task.Run, so
        /// the caller's thread does not do the store work.
        /// </summary>
        public async Task GetVolunteerAsync(string CalendarId, double StartDate, bool isDemo = false)
        {
            try
            {
                var response = await APIClient.Instance.GetDataAsync($"{Comman.Profile.ProfileId}/volunteerEntryFeed?calendarIds={CalendarId}&startDate={StartDate}", isDemo, false, false);
                if(response.HasValues)
                    await Task.Run(() =>
                     {
                         // Entries are read from a top-level "collection", not from
                         // data.collection as in the album and photo methods. With the empty-array
                         // fallback, a response that lacks it deletes the calendar's entries and
                         // adds none back.
                         var entries = response.GetWithDefault("collection", _defaultArray);

                         // Delete Prev Events because Server can modify the entry
                         SQLClient.Instance.DeleteVolunteerEntryFeedByCalendarId(CalendarId, isDemo);

                         foreach (JObject item in entries)
                         {
                             InsertVolunteerEntryFeed(item, CalendarId, isDemo);
                         }
                     });
             }
            catch (WebException we)
            {
                Console.WriteLine("GetVolunteerAsync : " + we.Message);
            }
        }
        #endregion
    }
}
