/*
 * Partial APIClient methods that call server endpoints for notifications, activity feeds, media
 * details, translation, group membership and subscriptions. Most of them follow one path: build a
 * relative path (or a full URL), send it through GetDataAsync, ProcessRequestAsync or
 * NewProcessRequestAsync, and check a "status" field against "success" without regard to case. The
 * result is then returned as JSON text, written through SQLClient.Instance, or announced through
 * an event such as UpdateNotifications so listeners can reload. Comman.Profile supplies the
 * profile id for many paths, and Settings.Instance receives the subscription data. Caught
 * exceptions are logged, and the caller gets null, an empty string, false or no result instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Solderel.Android;
using System.Threading.Tasks;
using System.Threading;
using Android.Util;
using Android.Graphics;
using System.Collections.Concurrent;
using static Android.Content.ClipData;
using Android.Media;
using Android.InputMethodServices;
using Newtonsoft.Json.Bson;
using Log = Android.Util.Log;
using Solderel.Core;
using Solderel.Core.Model;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Sends the caller's complete URL and returns the whole response as JSON text, but only
        /// when its status matches "success"; an empty body, any other status or a caught exception
        /// all give null.
        /// </summary>
        public async Task<string> GetProductsFromFullURL(string url)
        {
            try
            {
                var jObject = await GetDataAsyncFixUrl(url);
                // The status comparison ignores case, so "Success" or "SUCCESS" also passes.
                if (jObject.HasValues && jObject.GetWithDefault("status", string.Empty).
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return jObject.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetProductsFromFullURL", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Builds an absolute URL from Comman.ServerURL and returns only the response's "status"
        /// value, not its body. For example, profile "p1", start 100, end 200 and group "g" give
        /// "/api/p1/eventHistory?startDate=100&amp;endDate=200&amp;groupId=g" after the server URL.
        /// The result is null when there is no profile, the body is empty, or an exception is
        /// caught.
        /// </summary>
        public async Task<string> GetPrintHistory(string groupid,long startdate,long endDate)
        {
            try
            {
                
                    // Without a profile id no request is sent and the method returns null.
                    if (Comman.Profile != null && !string.IsNullOrEmpty(Comman.Profile.ProfileId))
                {
                    var url = Comman.ServerURL + string.Format("/api/{0}/eventHistory?startDate={1}&endDate={2}&groupId={3}", Comman.Profile.ProfileId,startdate,endDate,groupid);
                    var jObject = await GetDataAsyncFixUrl(url);

                    if (jObject.HasValues)
                    {
                        return jObject.GetWithDefault("status", string.Empty);
                    }
                }

               
                
               
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetProductsFromFullURL", ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Same success check as GetProductsFromFullURL, but with a relative path, the default
        /// cancellation token and the demo flag. A failure here returns string.Empty rather than
        /// null.
        /// </summary>
        public async Task<string> GetStudentgroups(string studentId, bool isDemo)
        {
            try
            {
                var jObject = await GetDataAsync(string.Format("v2/{0}/studentgroups", studentId), default(CancellationToken), isDemo);
                if (jObject.HasValues && jObject.GetWithDefault("status", string.Empty).
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return jObject.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetProductsDataFromURL", ex.Message);
            }
            return string.Empty;
        }
        /// <summary>
        /// Downloads the notification center for the current profile and upserts one stored row for
        /// the center itself and one for each tab in TabList. It returns true only when the
        /// response carries a non-empty Name. Comman.Profile is read without a null check here, so
        /// a missing profile ends in the catch and returns false.
        /// </summary>
        public async Task<bool> GetNotifications(bool isLoadAll = false)
        {
            try
            {
                var response = await GetDataAsync<NotificationsCenter>(string.Format("v2/{0}/notifications", Comman.Profile.ProfileId));

                // A response without a Name is treated as unusable: nothing is stored and no event
                // is raised.
                if (response != null && !string.IsNullOrEmpty(response.Name))
                {
                    // The main row is looked up and, when new, stored under response.Type, so Type
                    // acts as that row's key.
                    NotificationsCenterTab tab = SQLClient.Instance.GetNotificationCenterById(response.Type);

                    if (tab == null)
                    {
                        tab = new NotificationsCenterTab();
                    }
                    tab.NextUrl = response.nextUrl;
                    tab.Count = response.Count;
                    tab.Name = response.Name;
                    tab.Type = response.Type;
                    tab.CollectionStr = response.CollectionStr;
                    // A row read back from storage already has an Id and is updated. A freshly
                    // created row has none, so it gets its key here and is inserted.
                    if (string.IsNullOrWhiteSpace(tab.Id))
                    {
                        tab.Id = response.Type;
                        SQLClient.Instance.SaveNotificationCenter(tab);
                    }
                    else
                    {
                        SQLClient.Instance.UpdateNotificationCenter(tab);
                    }
                    // Tab rows only receive Count, Name and Url here. Their NextUrl and
                    // notification list are filled by GetNotificationsFromUrl.
                    for (int i = 0; i < response.TabList.Count; i++)
                    {
                        NotificationsCenterTab data = SQLClient.Instance.GetNotificationCenterById(response.TabList[i].Id);
                        if (data == null)
                        {
                            data = new NotificationsCenterTab();
                        }
                        data.Count = response.TabList[i].Count;
                        data.Name = response.TabList[i].Name;
                        data.Url = response.TabList[i].Url;
                        if (string.IsNullOrWhiteSpace(data.Id))
                        {
                            data.Id = response.TabList[i].Id;
                            SQLClient.Instance.SaveNotificationCenter(data);
                        }
                        else
                        {
                            SQLClient.Instance.UpdateNotificationCenter(data);
                        }
                        // With isLoadAll, each tab's URL is fetched and stored before the next tab
                        // is processed, so the total time grows with the number of tabs. Each of
                        // those calls also raises UpdateNotificationsDataList.
                        if (isLoadAll)
                        {
                           await GetNotificationsFromUrl(data.Url, data.Id);
                        }

                    }
                    // Raised once, after every tab and any loaded lists have been stored.
                    UpdateNotifications?.Invoke();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetNotifications", ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Fetches one page of notifications and writes it into the stored row for typeId. With
        /// isLoadMore the page is appended to the stored list; otherwise it replaces the list. The
        /// storage work and the UpdateNotificationsDataList event both run inside Task.Run, so
        /// listeners are called on a thread-pool thread.
        /// </summary>
        public async Task GetNotificationsFromUrl(string Url , string typeId, bool isLoadMore = false)
        {
            try
            {
               var response = await GetDataAsync<NotificationsCenter>(Url);
                if (response != null)
                {
                    await Task.Run(() =>
                    {
                        NotificationsCenterTab tab = SQLClient.Instance.GetNotificationCenterById(typeId);
                        if (tab == null)
                        {
                            tab = new NotificationsCenterTab();
                        }
                        // The cursor is replaced on every page, so the next load-more call follows
                        // the server's latest nextUrl.
                        tab.NextUrl = response.nextUrl;
                        // Appending needs all three conditions: a stored list that parses to a
                        // non-empty JSON array, and isLoadMore set. For example, stored [a,b] with
                        // a new page [c] becomes [a,b,c] under isLoadMore and [c] without it. A
                        // stored empty array is replaced outright.
                        if (!string.IsNullOrEmpty(tab.CollectionStr) && JArray.Parse(tab.CollectionStr).Count > 0 && isLoadMore)
                        {
                            try
                            {
                                var dataArray = JArray.Parse(tab.CollectionStr);
                                
                                if (!string.IsNullOrEmpty(response.CollectionStr))
                                {
                                    foreach (var item in JArray.Parse(response.CollectionStr))
                                    {
                                        dataArray.Add(item);
                                    }
                                }
                                tab.CollectionStr = dataArray.Serialize();
                            }
                            catch(Exception ex)
                            {
                                Console.WriteLine("[GET exception] GetNotificationsFromUrl Add", ex.Message);
                            }
                        }
                        else
                        {
                            tab.CollectionStr = response.CollectionStr;
                        }
                       
                        tab.Name = response.Name;
                        tab.Type = response.Type;
                        tab.DiscardedPostsCount = response.discardedPostsCount;
                        
                        // A row not found under typeId is inserted with the key response.Type, not
                        // typeId.
                        if (string.IsNullOrWhiteSpace(tab.Id))
                        {
                            tab.Id = response.Type;
                            SQLClient.Instance.SaveNotificationCenter(tab);
                        }
                        else
                        {
                            SQLClient.Instance.UpdateNotificationCenter(tab);
                        }
                        UpdateNotificationsDataList?.Invoke();
                    });
                    
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetNotificationsFromUrl", ex.Message);
            }
           
        }
        /// <summary>
        /// POSTs an empty JSON object to mark the profile's notifications as read. The response is
        /// not inspected, and no local row or event is changed.
        /// </summary>
        public async Task MarkNotificationAsRead(bool isDemo)
        {
            try
            {
                
                var jObject = await NewProcessRequestAsync(string.Format("v1/{0}/marknotificationasread", Comman.Profile.ProfileId), "application/json",
                    "POST", new JObject(), isDemo);
               
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetProductsDataFromURL", ex.Message);
            }
        }

        /// <summary>
        /// Asks the server to dismiss one notification. Only on a "success" status does it raise
        /// DeleteNotification with the same id and return true. A missing status makes Equals run
        /// on null, which lands in the catch and returns false.
        /// </summary>
        public async Task<bool> DismissNotificationAsync(string NotificationId, bool isDemo)
        {
            try
            {
                var parameters = new JObject();

                parameters.Add("action", "dismiss");

                var json = await ProcessRequestAsync(
                String.Format("v1/notifications/{0}", NotificationId),
                "application/json",
                "POST",
                parameters, isDemo);

                if (json.HasValues && json.Value<String>("status").Equals("success",
                            StringComparison.OrdinalIgnoreCase))
                {
                    DeleteNotification?.Invoke(NotificationId);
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
        /// Posts the new caption with action "update" to the media details endpoint. The result is
        /// not checked, and nothing local is updated.
        /// </summary>
        public async Task UpdateCaptionDetail(string imageId, string caption, bool isDemo)
        {
            try
            {
                var parameters = new JObject();

                parameters.Add("action", "update");
                parameters.Add("caption", caption);

                await ProcessRequestAsync(
                    String.Format("v3/media/{0}/details", imageId),
                    "application/json",
                    "POST", parameters, isDemo);
                
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetCaptionDetail", ex.Message);
            }
        }

        /// <summary>
        /// Posts the payload built by the caller to the media details endpoint and then, unless
        /// IsUpdate is set, flips the like state of the matching local photo rows. The local flip
        /// depends only on the request not throwing, not on the response contents. It also runs
        /// only when UpdateLikeAndCommentCaption has a listener; with no listener, the stored rows
        /// stay unchanged.
        /// </summary>
        public async Task LikeAndCommentCaptionDetail(string imageId,JObject payload, bool isDemo, bool IsUpdate = false)
        {
            
            try
            {
                await ProcessRequestAsync(
                    String.Format("v3/media/{0}/details", imageId),
                    "application/json",
                    "POST", payload , isDemo);
                
                // The same photo id can match several stored rows, and each one is toggled and
                // saved. For example, Like=true with Likecount=5 becomes Like=false with
                // Likecount=4.
                if (UpdateLikeAndCommentCaption != null && !IsUpdate)
                {
                    var lstPhotos = SQLClient.Instance.GetPhotosByPhotoId(imageId);
                    if (lstPhotos != null && lstPhotos.Count > 0)
                    {
                        foreach (Photos p in lstPhotos)
                        {
                           
                            if (p.Like)
                            {
                                p.Likecount = p.Likecount - 1;

                            }
                            else
                            {
                                p.Likecount = p.Likecount + 1;
                            }
                            p.Like = !p.Like;

                            SQLClient.Instance.UpdatePhotos(p);
                        }
                    }
                    // Raised even when no local rows matched.
                    UpdateLikeAndCommentCaption(imageId);
                }
                
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetCaptionDetail", ex.Message);
            }
        }

        /// <summary>
        /// Returns the media details body as JSON text whenever it has any values, with no status
        /// check. An empty body or a caught exception returns string.Empty.
        /// </summary>
        public async Task<string> GetMediaDetailsAsync(string mediaId, bool isDemo = false)
        {
            try
            {
                var jObject = await GetDataAsync(string.Format("v3/media/{0}/details", mediaId), isDemo);

                if (jObject.HasValues)
                {
                    return jObject.ToString();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Tells the server to hide the calendar tooltip for the current profile, then saves the
        /// profile object from the reply. It does nothing while Comman.IsNetworkAvailable is false,
        /// and it does not pass a demo flag.
        /// </summary>
        public async Task HideCalendarTooltipAsync()
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {

                    return;
                }
                var payload = new JObject();
                payload.Add("action", "hideCalendarTooltip");
                var jObject = await ProcessRequestAsync(
                            string.Format("v8/{0}/profile", Comman.Profile.ProfileId),
                            "application/json",
                            "POST", payload);
                // "failed" is used as the fallback value, so a reply without a status is not
                // treated as success.
                if (jObject != null && jObject.HasValues && jObject.GetWithDefault("status", "failed").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    // Only the "profile" sub-token is handed to _saveProfile, not the whole reply.
                    _saveProfile(jObject.SelectToken("profile"));
                }
            }
            catch(Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Sends the target group ids as a JSON array and returns the server's data.message text on
        /// success. In Json.NET, SelectToken gives null for a missing path, so a success reply
        /// without data.message throws in ToString, lands in the catch and returns string.Empty.
        /// </summary>
        public async Task<string> CopySkillsToOtherGroupsAsync(string groupId, List<string> targetGroupIds, bool isDemo = false)
        {
            try
            {
                var payload = new JObject();
                payload.Add("action", "copySkillsToOtherGroups");
                payload.Add("targetGroupIds", new JArray(targetGroupIds.ToArray()));

                var jObject = await ProcessRequestAsync(
                            string.Format("v9/group/{0}?includeSignatures=false", groupId),
                            "application/json",
                            "POST", payload, isDemo);

                if (jObject.HasValues && jObject.Value<String>("status").
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return jObject.SelectToken("data.message").ToString();
                }
            }
            catch(Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// The URL is built before the try block. The bool is lower-cased because bool.ToString
        /// gives "True"/"False"; verifiedMembersOnly is fixed at false. On success the member JSON
        /// and the fromManageStaff flag go to UpdateGrouSettingpMemberData, and then
        /// UpdateInvitationFlag is raised.
        /// </summary>
        public async Task GetGroupSettingMemberAsync(string Id,bool isDemo = false,bool invitedMembersOnly = false,bool fromManageStaff = false)
        {

            string Url = String.Format("v3/{0}/members?invitedMembersOnly={1}&verifiedMembersOnly=false", Id, invitedMembersOnly.ToString().ToLower());
          
            try
            {
                var jObject = await GetDataAsync(Url, isDemo);

                if (jObject.HasValues && jObject.Value<String>("status").
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    UpdateGrouSettingpMemberData?.Invoke(jObject.ToString(), fromManageStaff);
                    UpdateInvitationFlag?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetGroupSettingMemberAsync " + ex.Message);
            }
        }
        /// <summary>
        /// Replaces every stored behavior theme, but only when the reply succeeds and contains at
        /// least one theme. A successful reply with an empty list leaves the old themes in place.
        /// </summary>
        public async Task GetGroupBehaviorThemes()
        {
            try
            {
                var response = await GetDataAsync<GroupBehaviorThemesData>("behaviorthemes");

                if (response.status.Equals("success", StringComparison.OrdinalIgnoreCase) 
                    && response.data != null && response.data.Count > 0)
                {
                    SQLClient.Instance.DeleteGroupBehaviorThemes();
                    SQLClient.Instance.SaveGroupBehaviorThemes(response.data);
                    UpdateGroupBehaviorThemes?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetGroupBehaviorThemes", ex.Message);
            }
        }

        /// <summary>
        /// Stores the whole subscription in Settings.Instance, copies accountLevel into
        /// UserIsPremium, raises UpdateUserSubscription and returns the subscription. There is no
        /// status check: any non-null response is accepted, and null comes back only for a null
        /// response or a caught exception.
        /// </summary>
        public async Task<UserSubscription> GetUserSubscriptions()
        {
            try
            {
                var response = await GetDataAsync<UserSubscription>("v2/usersubscriptions");

                if (response != null)
                {
                    Settings.Instance.userSubscription = response;
                    Settings.Instance.UserIsPremium = response.accountLevel;

                    UpdateUserSubscription?.Invoke();
                    return response;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetUserSubscriptions", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Date filters are added only when both dates are non-zero. For example, user "u" with
        /// start 10 and end 20 gives "u/behaviorfeedlist?endDate=20&amp;startDate=10", while a zero
        /// in either date requests the unfiltered list.
        /// </summary>
        public async Task GetMainBehaviorFeed(string UserId, long StartDate = 0 , long EndDate = 0)
        {

            try
            {
                
                string Url = UserId + "/behaviorfeedlist";

                if(StartDate != 0 && EndDate!= 0)
                {
                    Url = UserId + "/behaviorfeedlist?endDate=" + EndDate.ToString() +"&startDate="+ StartDate.ToString() ;
                }

                var response = await GetDataAsync<BehaviorFeed>(Url);

                if (response.status.Equals("success", StringComparison.OrdinalIgnoreCase) && response.Data != null)
                {
  
                    // The whole stored behavior feed is deleted, not just this user's entries,
                    // before the new response is saved.
                    SQLClient.Instance.DeleteAllBehaviorFeed();
                    
                    SQLClient.Instance.SaveBehaviorFeed(response);

                    UpdateMainBehaviorFeed?.Invoke();
                    
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetMainBehaviorFeed", ex.Message);
            }
           
        }

        /// <summary>
        /// Builds the timeline URL and replaces the stored timeline for one key. That key is
        /// ClassId, or the current profile id when no ClassId is given.
        /// </summary>
        public async Task GetTimeLineFeed(string UserId , string ClassId = null , bool isDemo = false , string studentaccessmode = null )
        {

            try
            {

                string Url = String.Format("v5/{0}/timelinefeedlist", UserId);

                if (!string.IsNullOrEmpty(ClassId))
                {

                    Url = String.Format("v5/{0}/timelinefeedlist?contextId={1}", UserId, ClassId);
                }

                // A studentaccessmode rebuilds the URL from scratch, so any contextId set just
                // above is dropped from the request when both are given.
                if (!string.IsNullOrEmpty(studentaccessmode))
                {
                    Url = String.Format("v5/{0}/timelinefeedlist?studentAccessMode={1}", UserId,studentaccessmode);
                }

                var response = await GetDataAsync<PortfolioTimeLineFeed>(Url);

                if (response.status.Equals("success", StringComparison.OrdinalIgnoreCase) && response.Data != null)
                {
                    if (string.IsNullOrEmpty(ClassId))
                    {
                        ClassId = Comman.Profile.ProfileId;
                    }
                    response.GroupId = ClassId;
                    
                    // Rows for the key are deleted first so the saved response replaces them
                    // rather than being added to them.
                    SQLClient.Instance.DeletePortfolioTimelineById(ClassId);

                    SQLClient.Instance.SavePortfolioTimeLineFeed(response);

                    UpdateMainPortfolioFeed?.Invoke();

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[GET exception] GetMainBehaviorFeed", ex.Message);
            }

        }

        /// <summary>
        /// Sends the purge request with the group id and the student ids. A null id list is sent as
        /// an empty array. On success it awaits a report refresh for the group and then calls
        /// GetAllClassStudentAsync without awaiting it, so true can be returned before the student
        /// refresh completes.
        /// </summary>
        public async Task<bool> PurgeAllPoints(string groupId, List<string> studentIds, bool isDemo = false)
        {
            try
            {
                var payload = new JObject();
                payload.Add("action", "purgePoints");
                payload.Add("groupId", groupId);
                
                var jStudentIds = new JArray();
                if (studentIds != null)
                {
                    for (int i = 0; i < studentIds.Count; i++)
                    {
                        jStudentIds.Add(studentIds[i]);
                    }
                }
                payload.Add("studentIds", jStudentIds);

                var jObject = await ProcessRequestAsync(
                            string.Format("purge/{0}", groupId),
                            "application/json",
                            "POST", payload, isDemo);

                if (jObject.HasValues && jObject.Value<String>("status").
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                   await GetReports(groupId, string.Empty, string.Empty ,0,0,isDemo);
                    GetAllClassStudentAsync(groupId, isDemo);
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
        /// The return value carries three outcomes in one string: the serialized "data" object on
        /// success, the server's error.message (or "failed" when that is empty) on any other
        /// status, and string.Empty only when an exception is caught.
        /// </summary>
        public async Task<string> AddStudentsAndParents(string groupId, JObject payload, bool isDemo = false)
        {
            try
            {
                var jObject = await ProcessRequestAsync(
                            string.Format("v9/group/{0}?includeSignatures=false", groupId),
                            "application/json",
                            "POST", payload, isDemo);
                if (jObject.HasValues && jObject.Value<String>("status").
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine("success");
                    return jObject.GetWithDefault("data", _defaultObject).Serialize();
                }
                else
                {
                    string error = string.Empty;
                    Console.WriteLine("failed");

                    var errorData = jObject.GetWithDefault("error", new JObject());
                    if (string.IsNullOrEmpty(errorData.Value<string>("message")))
                    {
                        error = "failed";
                    }
                    else
                    {
                        error = errorData.Value<string>("message");
                    }
                    return error;
                }

            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return string.Empty;
        }
        /// <summary>
        /// Requests a translation of one item and routes the "translated" object to the listener
        /// for its type. "media" goes to UpdateCaptionTranslatePost when postId is set and to
        /// UpdateTranslatePhoto otherwise. "post", "comment" and "message" each have their own
        /// event. Type names are matched exactly, including case. On success the returned pair is
        /// (empty, empty). Only WebException is caught here, so other exceptions reach the caller.
        /// </summary>
        public async Task<Tuple<string, string>> GetTanslateAsync(string Id, string type, bool isDemo = false, string postId = null)
        {
            try
            {
                
                    var parameters = new JObject();

                    parameters.Add("id", Id);
                    parameters.Add("type", type);

                    var url = "v1/translate";
               
                    var jObject = await NewProcessRequestAsync(
                    url,
                    "application/json",
                    "POST", parameters, isDemo);
                    if (jObject.HasValues && jObject.GetWithDefault("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        var translateJobject = jObject.GetWithDefault("translated", _defaultObject);
                        var translatePost = SerializationExtension.Deserialize<PostTranslated>(translateJobject.ToString());

                        if (type == "media")
                        {
                            if (string.IsNullOrEmpty(postId) == false)
                            {
                                if (UpdateCaptionTranslatePost != null)
                                    UpdateCaptionTranslatePost.Invoke(translatePost, Id, postId);
                            }
                            else
                            {
                                if (UpdateTranslatePhoto != null)
                                    UpdateTranslatePhoto.Invoke(translateJobject.ToString(), Id);
                            }
                        }
                        else if (type.Equals("post"))
                        {
                            if (UpdateTranslatePost != null)
                                UpdateTranslatePost.Invoke(translatePost, Id);
                        }
                        else if (type.Equals("comment"))
                        {
                            if (UpdateCommentTranslatePost != null)
                                UpdateCommentTranslatePost.Invoke(translatePost, Id, postId);
                        }
                        else if (type.Equals("message"))
                        {
                            var translateMessage = SerializationExtension.Deserialize<MessageTranslated>(translateJobject.ToString());
                           
                            if (UpdateMessageTranslate != null)
                                UpdateMessageTranslate.Invoke(translateJobject.ToString(), Id);
                        }
                    }
                    else if (jObject.HasValues && jObject.GetWithDefault("status", string.Empty).Equals("failed", StringComparison.OrdinalIgnoreCase))
                    {
                        // A "failed" status carrying a purchase URL returns that URL tagged
                        // "productpurchase". Otherwise a hubSpotUrl is returned tagged
                        // "schedulecall". When neither is present, the method falls through to the
                        // empty pair.
                        if (!string.IsNullOrEmpty(jObject.GetWithDefault("url", string.Empty)))
                        {
                            return new Tuple<string, string>(jObject.GetWithDefault("url", string.Empty), "productpurchase");
                        }
                        else if (!string.IsNullOrEmpty(jObject.GetWithDefault("hubSpotUrl", string.Empty)))
                        {
                            return new Tuple<string, string>(jObject.GetWithDefault("hubSpotUrl", string.Empty), "schedulecall");
                        }
                        
                    }
                    else if (jObject.HasValues && jObject.GetWithDefault("status", string.Empty).Equals("noTranslationNeeded", StringComparison.OrdinalIgnoreCase))
                    {
                        // For "noTranslationNeeded", the status string itself is passed where
                        // translated JSON would normally go, so the message listener must
                        // recognise that value.
                        if (UpdateMessageTranslate != null)
                            UpdateMessageTranslate.Invoke(jObject.GetWithDefault("status", string.Empty), Id);
                    }
                
            }
            catch (WebException ex)
            {
                Console.WriteLine("GetCommentTanslateAsync : " + ex.Message);
            }
            
            return new Tuple<string, string>(string.Empty, string.Empty);
        }

        /// <summary>
        /// Loads the current user's sign-up tasks for one calendar from a start date and replaces
        /// the stored sign-ups for that calendar and demo flag. Only WebException is caught, so
        /// other failures, including those inside the awaited Task.Run, propagate to the caller.
        /// </summary>
        public async Task GetMySignUpAsynk(string CalendarId, DateTime StartDate, bool isDemo = false)
        {
            try
            {
                // Milliseconds since the Unix epoch, computed from the UTC time as a double. For
                // example, 1970-01-01 00:00:10 UTC gives 10 seconds, which becomes 10000.
                var startMillis = (StartDate.ToUniversalTime().Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
                startMillis = startMillis * 1000;
                var timeZone = Comman.RenameTimeZone("");
                // EscapeDataString percent-encodes characters such as "/" or "+" in the time zone
                // name so it survives as a single query value.
                var Url = String.Format("{0}/myTaskFeed?calendarIds={1}&startDate={2}&tz={3}", Comman.Profile.ProfileId, CalendarId, startMillis, System.Uri.EscapeDataString(timeZone));
                var response = await GetDataAsync(Url, isDemo);
                if (response.HasValues)
                {
                    await Task.Run(() => 
                    {
                        var myCollection = response.GetWithDefault("myCollection", _defaultArray);
                        var lstMySignUp = new List<CalendarEntryFeedNew>();
                        if (myCollection.Count > 0)
                        {
                            // Each item becomes one entry marked IsMySignUp, tagged with the
                            // calendar id and demo flag, and holding that day's "collection" array
                            // as JSON text.
                            foreach (JObject item in myCollection.ToList())
                            {
                                var calendarEntryFeed = new CalendarEntryFeedNew();
                                calendarEntryFeed.IsDemo = isDemo;
                                calendarEntryFeed.CalendarId = CalendarId;
                                calendarEntryFeed.IsMySignUp = true;
                                calendarEntryFeed.strCollection = item.GetWithDefault("collection", _defaultArray).ToString();
                                calendarEntryFeed.Day = item.GetWithDefault("day", string.Empty);
                                lstMySignUp.Add(calendarEntryFeed);
                            }
                        }
                        // Deletion and saving run even when the list is empty, so an empty
                        // myCollection clears the stored sign-ups for the calendar.
                        SQLClient.Instance.DeleteMySignUpByCalendarId(CalendarId, true, isDemo);
                        SQLClient.Instance.SaveMySignUp(lstMySignUp);
                        UpdateMySignUp?.Invoke();


                    });

                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("GetMySignUpAsynk : " + ex.Message);
            }
        }

       

        /// <summary>
        /// Changes the group's student access type. On success it awaits SaveAndUpdateGroups with
        /// the returned "data" object (or _defaultObject when absent), so local groups are
        /// refreshed before true is returned.
        /// </summary>
        public async Task<bool> UpdateGroupStudentAccessTypeAsync(string groupId,string StudentAccess, bool isDemo = false)
        {
            try
            {
                var payload = new JObject();
                payload.Add("action", "updateGroupStudentAccessType");
                payload.Add("studentAccess", StudentAccess);

                var jObject = await ProcessRequestAsync(
                            string.Format("v9/group/{0}?includeSignatures=false", groupId),
                            "application/json",
                            "POST", payload, isDemo);

                if (jObject.HasValues && jObject.Value<String>("status").
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    var data = jObject.GetWithDefault("data", _defaultObject);
                    await SaveAndUpdateGroups(data, groupId, isDemo);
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
        /// Adds the given students to the given groups. It returns "success", the server's error
        /// message, "failed" when that message is empty, or string.Empty when an exception is
        /// caught; JArray.FromObject throws for a null list, which ends in that catch.
        /// </summary>
        public async Task<string> AddStudentToGroupsAsync(string groupId, List<string> groupIds,List<string> StudentIds, bool isDemo = false)
        {
            try
            {
                var payload = new JObject();
                payload.Add("action", "addStudentToGroups");
                payload.Add("groupIds", JArray.FromObject(groupIds));
                payload.Add("studentIds", JArray.FromObject(StudentIds));
                var jObject = await ProcessRequestAsync(
                            string.Format("v3/{0}/managestudents", groupId),
                            "application/json",
                            "POST", payload, isDemo);
                if (jObject.HasValues && jObject.Value<String>("status").
                    Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return "success";
                }
                else
                {
                    string error = string.Empty;
                    Console.WriteLine("failed");

                    var errorData = jObject.GetWithDefault("error", new JObject());
                    if (string.IsNullOrEmpty(errorData.Value<string>("message")))
                    {
                        error = "failed";
                    }
                    else
                    {
                        error = errorData.Value<string>("message");
                    }
                    return error;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return string.Empty;
        }
    }
}
