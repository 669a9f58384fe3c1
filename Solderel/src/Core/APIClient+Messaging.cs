/*
 * Sends chat messages, posts and announcements to the server, fetches post details and post pages,
 * and writes the replies into the local store through SQLClient. Each network method builds a
 * JObject body or a URL, awaits NewProcessRequestAsync, ProcessRequestAsync or GetDataAsync, and
 * then parses or saves the reply, often on a background task. Handlers such as
 * ApiDataSyncComplete, UpdatePostData and PostScheduledHeaderView are raised after saves so
 * listeners can refresh. GetMorePostsAsync shares the GetMorePostsInProgress flag with other
 * callers to refuse overlapping downloads. Most methods catch errors, log them, and return an
 * empty string, an empty list or a failure marker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.Graphics;
using Java.Interop;
using Newtonsoft.Json.Linq;
using Plugin.CurrentActivity;
using UniversalImageLoader.Core;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Posts one chat message or attachment to a thread, then saves the server's echo of it
        /// locally. SyncMessageId is the client-side key: it goes in the body, and it is the key
        /// used to mark the message NotSent if the reply is empty or anything throws. The method
        /// completes without returning a value in every case.
        /// </summary>
        public async Task PostMessageAsync(string messageThreadId, string message, string postId,string SyncMessageId, bool isDemo = false, UploadedPhotoInfo UploadInfo = null)
        {
            try
            {
                // SyncMessageId is always in the body, so the reply can be matched back to the row
                // the client created before sending.
                var bodyJson = new JObject
                    {
                        { "SyncMessageId", SyncMessageId },
                    };

                // A message tied to a post carries a snippet object of type "post" with that
                // post's id. Otherwise the body instead carries the current user's profile id
                // under "id".
                if (!string.IsNullOrWhiteSpace(postId))
                {
                    var snipBody = new JObject() { { "type", "post" }, { "id", postId } };
                    bodyJson.Add("snippet", snipBody);
                }
                else
                {
                    bodyJson.Add("id", Comman.Profile.ProfileId);
                }

                // With an upload, the message text is replaced by a fixed label. The attachment is
                // always described as finished: succeeded is true and totalPercentage is 100.
                if (UploadInfo != null)
                {
                    var attachmentJson = new JObject()
                    {
                        { "id",UploadInfo.Id },
                        { "url",UploadInfo.Url },
                        { "name",UploadInfo.Name },
                        { "fileType", UploadInfo.MimeType },
                        { "type", UploadInfo.type },
                        { "succeeded", true },
                        { "fileInfo", new JObject() { { "totalPercentage", 100} } },

                    };

                    // Only the exact type "file" goes under fileInfo. Any other type value,
                    // including null, is sent as an image under imageInfo.
                    if (UploadInfo.type == "file")
                    {
                        bodyJson.Add("fileInfo", attachmentJson);
                        bodyJson.Add("messageData", "File");
                        bodyJson.Add("messageType", "file");
                    }
                    else
                    {
                        bodyJson.Add("imageInfo", attachmentJson);
                        bodyJson.Add("messageData", "Photo");
                        bodyJson.Add("messageType", "image");
                    }

                }
                else
                {
                    // Only a message with no attachment sends the caller's text as messageData.
                    bodyJson.Add("messageData", message);
                }
                var lastMessageId = string.Empty;
                // The newest locally stored message id for the thread is passed as entryId, so the
                // request names the last entry the client already has.
                lastMessageId = SQLClient.Instance.GetLatestMessageId(messageThreadId);
                var url = "v3/message/" + messageThreadId + "/thread";
                if (!string.IsNullOrWhiteSpace(lastMessageId))
                {
                    // Example: thread "t1" with latest stored id "m9" gives
                    // "v3/message/t1/thread?&entryId=m9". With no stored id the URL stays
                    // "v3/message/t1/thread".
                    url = string.Format("{0}?&entryId={1}", url, lastMessageId);
                }

                // A null reply or one with no properties is treated as a failed send, and the else
                // branch marks the message NotSent.
                var reply = await NewProcessRequestAsync(url, "application/json", "POST", bodyJson, isDemo);
                if (reply != null && reply.HasValues)
                {

                    // Parses the reply into a MessagesResponse off the calling thread. Most fields
                    // are read from the nested "message" object, and missing values fall back to
                    // empty strings or false through GetWithDefault.
                    var responseObj = await Task.Run(() =>
                    {
                        var response = new MessagesResponse();
                        var Id = string.Empty;
                        var replySyncMessageId = string.Empty;
                        var messageType = string.Empty;
                        if (!reply.IsNullOrEmpty("message"))
                        {
                            Id = reply.GetWithDefault("message", "id", string.Empty);
                            replySyncMessageId = reply.GetWithDefault("message", "SyncMessageId", string.Empty);

                            // The numeric messageType is read from the top level of the reply, not
                            // from "message". Comman.GetMessageType maps it to the string stored
                            // in message_type.
                            int msgType = reply["messageType"].ToObject<int>();
                            messageType = Comman.GetMessageType(msgType);
                        }

                        // "message" is the preferred text. "messageText" is used only when that is
                        // blank and messageText is not.
                        var text = reply.GetWithDefault("message", "message", string.Empty);
                        var textOrDescription = reply.GetWithDefault("message", "messageText", string.Empty);
                        var datetime = reply.GetWithDefault<string>("message", "timestamp", null);
                        // The timestamp defaults to the current UTC time. It stays that way when
                        // the reply has no timestamp, and it is reset to it when parsing fails,
                        // because TryParse overwrites its out value.
                        DateTime tempTime = DateTime.UtcNow;
                        if (datetime != null)
                        {
                            if (DateTime.TryParse(datetime, out tempTime))
                            {

                            }
                            else
                            {
                                tempTime = DateTime.UtcNow;
                            }
                        }

                        var postedBy = reply.GetWithDefault("message", "postedBy", string.Empty);
                        if (string.IsNullOrWhiteSpace(text) && !string.IsNullOrWhiteSpace(textOrDescription))
                        {
                            text = textOrDescription;
                        }

                        var blocked = reply.GetWithDefault<bool>("message", "blocked", false);
                        JObject resourceUri = null, pic = null;

                        if (!reply.IsNullOrEmpty("message"))
                        {
                            resourceUri = reply.GetWithDefault(
                                            "message",
                                            "resourceUri",
                                            resourceUri);
                            pic = reply.GetWithDefault<JObject>(
                                            "message",
                                            "pic",
                                            null);
                        }

                        response = new MessagesResponse()
                        {
                            MessageText = text,
                            PostedBy = postedBy,
                            Blocked = blocked,
                            Id = Id,
                            SyncMessageId = replySyncMessageId,
                            message_type = messageType
                        };

                        // CreatedTimestamp and the display Timestamp are set only when the
                        // top-level reply has a "timestamp" key, even though the value itself
                        // comes from message.timestamp.
                        if (reply.ContainsKey("timestamp"))
                        {
                            response.CreatedTimestamp = tempTime;

                            // ConvertTimeFromUtc rejects a value whose Kind is Local, so a parsed
                            // local time is kept as is. Any other Kind is treated as UTC and
                            // converted to the device's zone before Comman.lastMessageTime formats
                            // it.
                            var localTime = tempTime.Kind == DateTimeKind.Local ? tempTime : TimeZoneInfo.ConvertTimeFromUtc(tempTime, TimeZoneInfo.Local);
                            response.Timestamp = Comman.lastMessageTime(localTime);
                        }

                        if (!reply.IsNullOrEmpty("message"))
                        {

                            resourceUri = reply.GetWithDefault(
                                            "message",
                                            "resourceUri",
                                            resourceUri);
                            pic = reply.GetWithDefault<JObject>(
                                            "message",
                                            "pic",
                                            null);
                        }

                        // A server resourceUri becomes the message image. The "large" size is
                        // always requested, and the token is appended only when it is non-empty
                        // and not the literal text "null".
                        if (resourceUri != null)
                        {

                            var photo = string.Format("{0}?type={1}", resourceUri["url"], "large");
                            if (!string.IsNullOrEmpty(resourceUri["token"].ToString()) && resourceUri["token"].ToString() != "null")
                            {
                                // Example: url "u" and token "k" give "u?type=large&token=k".
                                // Without a usable token the result is "u?type=large".
                                photo = string.Format("{0}?type={1}&token={2}", resourceUri["url"], "large", resourceUri["token"]);
                            }
                            response.MessagesImageStr = new MessageImage()
                            {
                                path = resourceUri["url"],
                                type = "image",
                                url = photo

                            };
                            // MessageImageList is built from MessagesImageStr.ToList() with the
                            // same image then added to that list.
                            var imageList = response.MessagesImageStr.ToList();
                            imageList.Add(response.MessagesImageStr);
                            response.MessageImageList = imageList;
                        }
                        else
                        {
                            response.MessagesImageStr = null;
                            response.MessageImageList = null;
                        }
                        // A "pic" object is handled the same way and runs after resourceUri, so
                        // when both are present pic decides the stored image and list.
                        if (pic != null)
                        {
                            var photo = string.Format("{0}?type={1}", pic["url"], "large");
                            if (!string.IsNullOrEmpty(pic["token"].ToString()) && pic["token"].ToString() != "null")
                            {
                                photo = string.Format("{0}?type={1}&token={2}", pic["url"], "large", pic["token"]);
                            }
                            response.MessagesImageStr = new MessageImage()
                            {
                                path = pic["url"],
                                type = "image",
                                url = photo
                            };
                            var imageList = response.MessagesImageStr.ToList();
                            imageList.Add(response.MessagesImageStr);
                            response.MessageImageList = imageList;
                        }
                        else if (resourceUri == null)
                        {
                            response.MessagesImageStr = null;
                        }

                        // File details are copied only when the reply's message carries a fileInfo
                        // object, and MessagesFileStr is otherwise left as the MessagesResponse
                        // default.
                        var fileInfo = reply.GetWithDefault<JObject>("message", "fileInfo", null);
                        if (fileInfo != null)
                        {
                            var FileDetails = new MessageFileDetails();
                            FileDetails.SourceUrl = fileInfo["url"];
                            FileDetails.FileName = fileInfo["name"];
                            FileDetails.fileType = fileInfo["fileType"];
                            response.MessagesFileStr = FileDetails;
                        }
                        return response;
                    });
                    // The local row is updated by the server id and message_id on a background
                    // task. ApiDataSyncComplete fires only after that update, so listeners read
                    // the saved state. An exception here reaches the outer catch and marks the
                    // message NotSent.
                    await Task.Factory.StartNew(() =>
                    {
                        new SQLClient().UpdateMessagesObject(responseObj, responseObj.Id, responseObj.message_id);
                        if (ApiDataSyncComplete != null)
                        {
                            ApiDataSyncComplete();
                        }
                    });

                }
                else
                {
                    UpdatefailedStatusUpdate(SyncMessageId, message, messageThreadId);
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from building the body, the request, parsing or the save,
                // ends in the same NotSent handling, and only the message text is logged.
                UpdatefailedStatusUpdate(SyncMessageId, message, messageThreadId);
                Console.WriteLine("PostMessageAsync : " + e.Message);
            }
        }

        /// <summary>
        /// Marks a send as failed in three steps: the stored message becomes NotSent, a failure
        /// notification is raised, and a MessageFailedDialog is shown on the current activity. The
        /// status update runs first, so the row is marked even if the notification or dialog
        /// throws. Any exception is passed to Comman.MintException and not rethrown.
        /// </summary>
        private void UpdatefailedStatusUpdate(string SyncMessageId, string strmessage, string messageThreadId)
        {
            try
            {
                SQLClient.Instance.UpdateMessageStatus(SyncMessageId, MessagesSendingStatus.NotSent);
                var activity = CrossCurrentActivity.Current.Activity;
                Solderel.Android.MyGcmListenerService.MessagesendFailedNotification(activity, strmessage, messageThreadId);
                new Solderel.Android.MessageFailedDialog(activity, strmessage, messageThreadId).Show();
            }
            catch (Exception e)
            {
                Comman.MintException("APIClient", "UpdatefailedStatusUpdate", e);
            }
        }

        /// <summary>
        /// Tells the server that all messages were viewed by posting the "viewAllMessages" action.
        /// Errors are written to standard error and not rethrown, so callers cannot tell whether
        /// the reset reached the server.
        /// </summary>
        public async Task ResetUnreadMessageCountAsync()
        {
            JObject body = new JObject();
            body.Add("action", "viewAllMessages");
            try
            {
                await ProcessRequestAsync("user/messages", "application/json", "POST", body, false);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Stores a downloaded list of message threads and their participants. Optionally it first
        /// deletes the stored threads of the matching kind. isDemo, othersThreads and
        /// studentThreads are stamped on each thread and each participant so the delete methods can
        /// target those sets later.
        /// </summary>
        public void InsertMessageThread(List<MessageThread> messagesCollection, bool isDemo, bool IsDelete, bool othersThreads = false, bool CanPostToThread = true, bool studentThreads = false)
        {
            try
            {
                // Stored threads are read before any delete so each thread's
                // LastThreadViewTimestamp and UserViewDetails can be carried into the fresh copy
                // saved below.
                var DBMessageThreads = SQLClient.Instance.GetAllMessageThread(isDemo);
                if (IsDelete)
                {
                    // studentThreads selects which delete runs: the student-thread delete ignores
                    // othersThreads, and the general delete receives it.
                    if (studentThreads)
                    {
                        SQLClient.Instance.DeleteStudentMessageThread(isDemo);
                    }
                    else
                    {
                        SQLClient.Instance.DeleteMessageThread(isDemo, othersThreads);
                    }
                }
                foreach (var messageThread in messagesCollection)
                {
                    var storedThreads = DBMessageThreads.Where(x => x.MessageThreadId == messageThread.MessageThreadId).ToList();
                    string GroupLets = string.Empty;
                    // Joins the thread's group ids with commas. Example: ids "a", "b", "c" give
                    // "a,b,c". A blank leading id is dropped, because the next id then starts the
                    // string.
                    for (int i = 0; i < messageThread.grps.Count; i++)
                    {
                        if (string.IsNullOrWhiteSpace(GroupLets))
                            GroupLets = messageThread.grps[i].MessageGroupId;
                        else
                            GroupLets = GroupLets + "," + messageThread.grps[i].MessageGroupId;
                    }

                    messageThread.isDemo = isDemo;
                    messageThread.GroupLst = GroupLets;
                    messageThread.LastMsg = messageThread.LastMessage.MessageText;
                    messageThread.MessagesImageStr = messageThread.LastMessage.MessagesImageStr;
                    messageThread.MessagesFileStr = messageThread.LastMessage.MessagesFileStr;
                    // In a two-member thread LastMsgBy holds the other participant's id, not the
                    // last poster's. In larger threads it is the id of whoever posted the last
                    // message.
                    messageThread.LastMsgBy = messageThread.AllUsers.Count == 2 ?
                       messageThread.AllUsers.Find((x => x.MessageParticipatantId != Comman.Profile.ProfileId)).MessageParticipatantId : messageThread.LastMessage.PostedBy;
                    messageThread.LastMsgById = messageThread.LastMessage.PostedBy;
                    messageThread.LastMsgLapsedTime = messageThread.LastMessage.laspedTime;
                    messageThread.LastMsgId = messageThread.LastMessage.MessageId;
                    messageThread.LastMsgTimestamp = messageThread.LastMessage.timestamp;
                    messageThread.OthersThreads = othersThreads;
                    messageThread.CanViewStudentsThreads = studentThreads;
                    messageThread.CanPostToThread = CanPostToThread;
                    messageThread.isMuted = messageThread.isMuted;
                    messageThread.isFlagged = messageThread.isFlagged;
                    // Only the first stored match is used. A thread seen for the first time gets
                    // -1 as its last view timestamp.
                    if (storedThreads != null && storedThreads.Count != 0)
                    {
                        messageThread.LastThreadViewTimestamp = storedThreads[0].LastThreadViewTimestamp;
                        messageThread.UserViewDetails = storedThreads[0].UserViewDetails;
                    }
                    else
                    {
                        messageThread.LastThreadViewTimestamp = -1;
                    }
                    messageThread.MembersCnt = messageThread.AllUsers.Count;
                    // Permission flags are copied from cmds only when it is present. Otherwise the
                    // thread keeps whatever values it already had.
                    if (messageThread.cmds != null)
                    {
                        messageThread.SendMsg = messageThread.cmds.SendMsg;
                        messageThread.CanDelete = messageThread.cmds.CanDelete;
                        messageThread.ViewMembers = messageThread.cmds.ViewMembers;
                        messageThread.ViewReadReceipts = messageThread.cmds.ViewReadReceipts;
                    }
                    // The thread is saved before its participants, and each participant is given
                    // the thread id and the same demo, others and student flags before its own
                    // save.
                    SQLClient.Instance.SaveMessageThread(messageThread);
                    messageThread.AllUsers.ForEach((MessageParticipatants x) =>
                    {
                        x.MessageThreadId = messageThread.MessageThreadId;
                        x.isDemo = isDemo;
                        x.OthersThreads = othersThreads;
                        x.StudentThreads = studentThreads;
                        SQLClient.Instance.SaveMessageParticipatants(x);
                    });

                }
            }
            catch (WebException e)
            {
                Console.WriteLine("InsertMessageThread : " + e.Message);
            }
        }

        /// <summary>
        /// Requests a password reset for the given username and returns "TimeElapsed", the server's
        /// status text, or an empty string. The status is returned as the server sent it, only when
        /// it equals "success" or "failure" ignoring case. Any other status, or a reply without
        /// status, falls through to the empty string.
        /// </summary>
        public async Task<string> ForgotPasswordAsync(string emailAddress)
        {
            try
            {
                JObject body = new JObject();
                body.Add("username", emailAddress);
                JObject loginResponse = await ProcessRequestAsync("user/forgotPassword", "application/json", "POST", body, false);
                // An ErrorCode of exactly "TimeElapsed" is checked first and takes priority over
                // any status in the same reply.
                if (loginResponse.HasValues && !loginResponse.IsNullOrEmpty("ErrorCode") && loginResponse.GetWithDefault<string>("ErrorCode", string.Empty).Equals("TimeElapsed"))
                {
                    return "TimeElapsed";
                }
                if (loginResponse.HasValues && !loginResponse.IsNullOrEmpty("status"))
                {
                    if (loginResponse.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase) || loginResponse.GetWithDefault<string>("status", string.Empty).Equals("Failure", StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine("ForgotPasswordAsync : ");
                        return loginResponse.GetWithDefault<string>("status", string.Empty);
                    }
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("ForgotPasswordAsync : " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Registers the caller through RegisterInterestedUser with the role fixed to "ptaleader".
        /// It returns that call's result, or an empty string if it throws.
        /// </summary>
        public async Task<string> RegisterPTALeaderAsync(string firstName, string lastName, string email, string activityCenterId, string title)
        {
            try
            {
                return await RegisterInterestedUser(firstName, lastName, email, "ptaleader", activityCenterId, title);
            }
            catch (Exception e)
            {
                Console.WriteLine("RegisterInterestedUser : " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Posts the user's details to "user/getInvited" with an empty photo field. It returns the
        /// server status when it is "success" (ignoring case), the server's "error" text otherwise,
        /// and an empty string on any exception.
        /// </summary>
        private async Task<string> RegisterInterestedUser(string firstName, string lastName, string email, string role, string activityCenterId, string title)
        {
            try
            {
                JObject body = new JObject();
                body.Add("firstName", firstName);
                body.Add("lastName", lastName);
                body.Add("role", role);
                body.Add("email", email);
                body.Add("photo", "");
                body.Add("acid", activityCenterId);
                body.Add("ptaTitle", title);

                JObject loginResponse = await NewProcessRequestAsync("user/getInvited", "application/json", "POST", body, false);

                if (loginResponse.HasValues && loginResponse.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    return loginResponse.GetWithDefault<string>("status", string.Empty);
                }
                // When the reply has no "error" key, the indexer yields null, so ToString throws,
                // the catch below runs, and the method returns an empty string.
                return loginResponse["error"].ToString();
            }
            catch (Exception e)
            {
                Console.WriteLine("RegisterInterestedUser : " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Downloads one post by id from "v4/post/{id}" and stores it through InsertNewPostsData on
        /// a background task, returning that method's result. An empty reply or a WebException
        /// gives an empty string.
        /// </summary>
        public async Task<string> PostDetailsAsync(string Id)
        {
            try
            {
                JObject postData = await GetDataAsync(string.Format("v4/post/{0}", Id), false);

                if (postData.HasValues)
                {
                    return await Task.Factory.StartNew(() =>
                    {
                        return InsertNewPostsData(postData, Id);
                    });
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("PostDetailsAsync : " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates a post under the profile or group Id and saves the created post locally. It
        /// returns the store result on success, the server's error text when status is "failed",
        /// and a fixed privilege message for any other reply.
        /// </summary>
        public async Task<string> SendPostsAsync(string Id, JObject body, bool isDemo = false, bool isGroup = false, bool IsFromStudentNameActivity = false)
        {
            try
            {
                JObject postData = new JObject();

                string URL = string.Empty;
                // Posts started from StudentNameActivity go through the same endpoint but add
                // elementary student access mode and skip notification center posts.
                if (IsFromStudentNameActivity)
                {
                    URL = string.Format("v4/{0}/posts?ignoreNotificationCenterPosts=true&studentAccessMode=elementaryMode", Id);
                }
                else
                {
                    URL = string.Format("v4/{0}/posts", Id); ;
                }
                postData = await NewProcessRequestAsync(URL, "application/json", "POST", body, isDemo);
                // A post counts as created only when the reply has a non-blank "id". A reply with
                // values but no id falls to the status checks below.
                if (postData.HasValues && !string.IsNullOrWhiteSpace(postData.GetWithDefault("id", string.Empty)))
                {
                    return await Task.Factory.StartNew(() =>
                    {
                        // The post is stored before UpdatePostData fires, so listeners that reload
                        // from the store see it. isGroup is forwarded so the listener can tell
                        // group feeds from profile feeds.
                        var storeResult = InsertNewPostsData(postData, Id);
                        if (UpdatePostData != null)
                        {
                            UpdatePostData(isGroup);
                        }
                        return storeResult;
                    });
                }
                else if (postData.HasValues && postData.GetWithDefault("status", string.Empty).Equals("failed", StringComparison.OrdinalIgnoreCase))
                {
                    return postData.GetWithDefault("error", string.Empty);
                }
                else
                {
                    // Any reply that has neither a new id nor a "failed" status, including an
                    // empty one, is reported as a missing posting privilege.
                    return "Failed to post: You do not have the privilege to post to this group/community";
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("SendPostsAsync : " + e.Message);
                Comman.MintException("APIClient", "SendPostsAsync", e);
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates an announcement under the group or profile Id using the v3 posts endpoint. A
        /// reply with values is stored through InsertAnnouncementObject with an empty third
        /// argument and the last flag set to true, and that call's result is returned. An empty
        /// reply or a WebException gives an empty string.
        /// </summary>
        public async Task<string> SendAnnouncementAsync(string Id, JObject body, bool isDemo = false)
        {
            try
            {
                var postData = await NewProcessRequestAsync("v3/" + Id + "/posts", "application/json", "POST", body, isDemo);
                if (postData.HasValues)
                {
                    return await Task.Factory.StartNew(() =>
                    {
                        return InsertAnnouncementObject(postData, Id, string.Empty, isDemo, true);
                    });
                }
            }
            catch (WebException e)
            {
                Console.WriteLine("SendPostsAsync : " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Fetches a post, or media details when IsPhotoDetails is set, caches the raw reply when
        /// isUpdateData is true, and returns its parts as an untyped list. Callers must read the
        /// entries by position. The list is empty when the reply is empty or anything throws.
        /// </summary>
        public async Task<List<object>> GetPostDetailsAsync(string postId, bool isDemo = false, bool IsPhotoDetails = false, bool isAnnouncements = false, bool isUpdateData = true, string GroupId = null)
        {
            try
            {
                string URL = string.Format("v4/post/{0}", postId);
                if (IsPhotoDetails)
                {
                    URL = string.Format("v3/media/{0}/details", postId);
                }
                var responseObject = await GetDataAsync(URL, isDemo);
                if (responseObject.HasValues)
                {
                    return await Task.Factory.StartNew(() =>
                    {
                        string postTags = responseObject.GetWithDefault<string>("postTag", string.Empty);
                        // A post is cached in the announcement table when the caller says it is
                        // one or the server tags it "tagAnnouncements". Otherwise it goes to the
                        // posts table keyed by postId. When isUpdateData is false, nothing is
                        // written.
                        if ((isAnnouncements || postTags == "tagAnnouncements") && isUpdateData)
                        {
                            UpdateAnnouncementImageData(responseObject, GroupId, postId, isDemo);
                        }
                        else if (isUpdateData)
                        {
                            UpdatePostsImageData(responseObject, postId, true);
                        }


                        var postComment = ParsePostComments(responseObject);
                        var details = new List<object>();
                        // Order of entries: canBeFlagged, comments, post types, likes, an optional
                        // announcement recipient list, post recipients, viewedCount, the pair
                        // [viewedCount, callReceivedCount], calendarEntryId, type, and a one-item
                        // list holding deepLink. The list has 10 entries, or 11 when the optional
                        // item is added, and in that case every later index shifts by one.
                        var commands = responseObject.GetWithDefault("commands", _defaultObject);
                        details.Add(commands.GetWithDefault("canBeFlagged", false));

                        details.Add(postComment);
                        var PostType = ParsePostType(responseObject);
                        details.Add(PostType);

                        var PostLikesComments = ParsePostLikes(responseObject);
                        details.Add(PostLikesComments);
                        // The announcement recipient list is added only for announcements with a
                        // non-empty "recipients" token. If deserialization fails, the error is
                        // logged and the entry is left out instead of failing the whole call.
                        if (!responseObject.IsNullOrEmpty("recipients"))
                        {
                            if (isAnnouncements || postTags == "tagAnnouncements")
                            {
                                try
                                {
                                    details.Add(responseObject.SelectToken("recipients").ToString().Deserialize<List<AnnouncementRecipients>>());
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }
                            }
                        }
                        var PostRecipientLst = ParsePostRecipients(responseObject);
                        details.Add(PostRecipientLst);
                        details.Add(responseObject.GetWithDefault<int>("viewedCount", 0));
                        var ViewListOfCallingLst = new List<int>();
                        ViewListOfCallingLst.Add(responseObject.GetWithDefault<int>("viewedCount", 0));
                        ViewListOfCallingLst.Add(responseObject.GetWithDefault<int>("callReceivedCount", 0));
                        details.Add(ViewListOfCallingLst);

                        details.Add(responseObject.GetWithDefault("calendarEntryId", string.Empty));

                        details.Add(responseObject.GetWithDefault("type", string.Empty));
                        var ShareUrlLst = new List<string>();
                        ShareUrlLst.Add(responseObject.GetWithDefault("deepLink", string.Empty));
                        details.Add(ShareUrlLst);
                        return details;
                    });
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return new List<object>();
        }
        /// <summary>
        /// Returns a list holding one PostType with the post's postTag, or an empty list when the
        /// tag is absent or empty.
        /// </summary>
        private List<PostType> ParsePostType(JObject postData)
        {
            var tempPosts = new List<PostType>();
            try
            {
                string postTagValue = postData.GetWithDefault<string>("postTag", string.Empty);
                if (!postData.IsNullOrEmpty("postTag"))
                {
                    tempPosts.Add(new PostType { postType = postTagValue });

                }

                return tempPosts;
            }
            catch (WebException e)
            {
                Console.WriteLine("ParsePostType : " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Downloads a page of posts for a profile or group and stores it through InsertPosts. It
        /// also updates the scheduled, discarded, review, draft and template counters found in the
        /// reply. The URL depends on the access mode and on which list flags are set.
        /// </summary>
        public async Task GetMorePostsAsync(string profileId, string lastId, bool isDemo = false, bool _isPull = false, bool fromScheduled = false, bool fromReview = false, bool fromDeleteReview = false, bool portfolioPosts = false, string GroupId = null, string ClassAccessMode = null)
        {

            // The check and set of GetMorePostsInProgress happen under one lock so two callers
            // cannot both start. The exception is thrown before the try block, so a second caller
            // receives it instead of a silent return.
            lock (this)
            {
                if (GetMorePostsInProgress)
                {
                    throw new Exception("Download already in progress");
                }
                GetMorePostsInProgress = true;
            }

            try
            {
                string appendedUrl = string.Empty;
                // Only the exact value "elementaryMode" selects the student access variants; every
                // other mode uses the plain URLs below.
                if (!string.IsNullOrEmpty(ClassAccessMode) && ClassAccessMode.Equals("elementaryMode"))
                {
                    // Later assignments override earlier ones. Precedence from lowest to highest
                    // is: first page or postid page, pull to refresh, scheduled, review,
                    // discarded, portfolio, then portfolio for a specific GroupId.
                    if (string.IsNullOrWhiteSpace(lastId))
                    {
                        appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode);
                    }
                    else
                    {
                        appendedUrl = string.Format("v4/{0}/posts?postid={1}&studentAccessMode={2}&ignoreNotificationCenterPosts=true", profileId, lastId, ClassAccessMode);
                    }

                    if (_isPull)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode);
                    }
                    //since were using the same service for scheduled post we added this if condition
                    if (fromScheduled)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&scheduledPosts=true&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode);
                    }
                    if (fromReview)
                    {
                        // Reviewing the user's own profile requests reviewPosts on the user's
                        // path. For another profile in this mode, that id is used both as the path
                        // and as groupIds.
                        if (profileId == Comman.Profile.ProfileId)
                        {
                            appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&reviewPosts=true&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode);
                        }
                        else
                        {
                            appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&groupIds={2}&reviewPosts=true&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode, profileId);
                        }
                    }
                    if (fromDeleteReview)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&discardedPosts=true&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode);
                    }

                    if (portfolioPosts)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&portfolioPosts=true&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode);
                    }

                    if (portfolioPosts && !string.IsNullOrEmpty(GroupId))
                    {
                        appendedUrl = string.Format("v4/{0}/posts?studentAccessMode={1}&groupIds={2}&ignoreMemberVerificationPost=true&portfolioPosts=true&ignoreNotificationCenterPosts=true", profileId, ClassAccessMode, GroupId);
                    }
                }
                else
                {
                    // Example: profile "p1" with lastId "x9" gives
                    // "v4/p1/posts?postid=x9&ignoreNotificationCenterPosts=true". A blank lastId
                    // drops the postid parameter and requests the first page.
                    if (string.IsNullOrWhiteSpace(lastId))
                    {
                        appendedUrl = string.Format("v4/{0}/posts?ignoreNotificationCenterPosts=true", profileId);
                    }
                    else
                    {
                        appendedUrl = string.Format("v4/{0}/posts?postid={1}&ignoreNotificationCenterPosts=true", profileId, lastId);
                    }

                    if (_isPull)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?ignoreNotificationCenterPosts=true", profileId);
                    }
                    //since were using the same service for scheduled post we added this if condition
                    if (fromScheduled)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?scheduledPosts=true&ignoreNotificationCenterPosts=true", profileId);
                    }
                    if (fromReview)
                    {
                        if (profileId == Comman.Profile.ProfileId)
                        {
                            appendedUrl = string.Format("v4/{0}/posts?reviewPosts=true&ignoreNotificationCenterPosts=true", profileId);
                        }
                        else
                        {
                            appendedUrl = string.Format("v4/{0}/posts?groupIds={1}&reviewPosts=true&ignoreNotificationCenterPosts=true", Comman.Profile.ProfileId, profileId);
                        }
                    }
                    if (fromDeleteReview)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?discardedPosts=true&ignoreNotificationCenterPosts=true", profileId);
                    }

                    if (portfolioPosts)
                    {
                        appendedUrl = string.Format("v4/{0}/posts?portfolioPosts=true&ignoreNotificationCenterPosts=true", profileId);
                    }

                    if (portfolioPosts && !string.IsNullOrEmpty(GroupId))
                    {
                        appendedUrl = string.Format("v4/{0}/posts?groupIds={1}&ignoreMemberVerificationPost=true&portfolioPosts=true&ignoreNotificationCenterPosts=true", profileId, GroupId);
                    }
                }
                // Portfolio URLs do not carry postid, so it is appended here for paging unless the
                // URL already contains lastId. Example:
                // "v4/p1/posts?portfolioPosts=true&ignoreNotificationCenterPosts=true" with lastId
                // "x9" gets "&postid=x9".
                if (portfolioPosts && !string.IsNullOrEmpty(lastId) && !string.IsNullOrEmpty(appendedUrl) && !appendedUrl.Contains(lastId))
                {
                    appendedUrl = string.Format("{0}&postid={1}", appendedUrl, lastId);
                }
                // The in-progress flag is cleared before the request is awaited, so the lock above
                // only guards the URL-building phase.
                GetMorePostsInProgress = false;
                JObject jsonResponseObject = await GetDataAsync(appendedUrl, isDemo);
                if (jsonResponseObject.HasValues)
                {
                    if (jsonResponseObject != null)
                    {
                        // Each counter is applied only when present and non-empty. For the user's
                        // own profile it goes through Comman's setters, otherwise into the
                        // matching group field. PostScheduledHeaderView is raised once per counter
                        // found, so it can fire up to five times for one reply.
                        if (!jsonResponseObject.IsNullOrEmpty("scheduledPostsCount"))
                        {
                            if (profileId == Comman.Profile.ProfileId)
                            {
                                Comman.SetScheduledPostsCount(jsonResponseObject.GetWithDefault<int>("scheduledPostsCount", 0));
                            }
                            else
                            {
                                Comman.scheduledPostsCountGroup = jsonResponseObject.GetWithDefault<int>("scheduledPostsCount", 0);
                            }

                            if (PostScheduledHeaderView != null)
                            {
                                PostScheduledHeaderView();
                            }
                        }

                        // The discarded count is always stored through the global setter,
                        // whichever profile was requested.
                        if (!jsonResponseObject.IsNullOrEmpty("discardedPostsCount"))
                        {
                            Comman.SetDiscardedPostsCount(jsonResponseObject.GetWithDefault<int>("discardedPostsCount", 0));

                            if (PostScheduledHeaderView != null)
                            {
                                PostScheduledHeaderView();
                            }
                        }

                        if (!jsonResponseObject.IsNullOrEmpty("reviewablePostsCount"))
                        {
                            if (profileId == Comman.Profile.ProfileId)
                            {
                                Comman.SetReviewablePostsCount(jsonResponseObject.GetWithDefault<int>("reviewablePostsCount", 0));
                            }
                            else
                            {
                                Comman.reviewablePostsCountGroup = jsonResponseObject.GetWithDefault<int>("reviewablePostsCount", 0);
                            }

                            if (PostScheduledHeaderView != null)
                            {
                                PostScheduledHeaderView();
                            }
                        }

                        if (!jsonResponseObject.IsNullOrEmpty("draftCount"))
                        {
                            if (profileId == Comman.Profile.ProfileId)
                            {
                                Comman.SetdraftCount(jsonResponseObject.GetWithDefault<int>("draftCount", 0));
                            }
                            else
                            {
                                Comman.draftCountGroup = jsonResponseObject.GetWithDefault<int>("draftCount", 0);
                            }


                            if (PostScheduledHeaderView != null)
                            {
                                PostScheduledHeaderView();
                            }
                        }

                        if (!jsonResponseObject.IsNullOrEmpty("templateCount"))
                        {
                            if (profileId == Comman.Profile.ProfileId)
                            {
                                Comman.SettemplateCount(jsonResponseObject.GetWithDefault<int>("templateCount", 0));
                            }
                            else
                            {
                                Comman.templateCountGroup = jsonResponseObject.GetWithDefault<int>("templateCount", 0);
                            }

                            if (PostScheduledHeaderView != null)
                            {
                                PostScheduledHeaderView();
                            }
                        }
                    }

                    // A reply with counters but no "collection" ends here after the counters have
                    // been applied, with nothing passed to InsertPosts.
                    if (jsonResponseObject == null || jsonResponseObject.IsNullOrEmpty("collection"))
                    {
                        GetMorePostsInProgress = false;
                        return;
                    }
                    // A blank lastId tells InsertPosts this is the first page. The scheduled,
                    // review and discarded flags are passed so stored posts are marked for the
                    // list they came from.
                    await InsertPosts(jsonResponseObject, string.IsNullOrWhiteSpace(lastId), profileId, fromScheduled, isDemo, fromReview, fromDeleteReview);

                    GetMorePostsInProgress = false;
                }
            }
            catch (Exception e)
            {
                // Errors are written to standard error, not rethrown, and the flag is cleared so a
                // later call can run.
                GetMorePostsInProgress = false;
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Caches an announcement's raw JSON and deep link in the local store, updating the row
        /// found by Id and GroupId or inserting a new one. It returns the reply's id, or an empty
        /// string if anything throws.
        /// </summary>
        private string UpdateAnnouncementImageData(JObject response, string GroupId, string Id, bool isDemo = false)
        {
            try
            {
                var announcement = SQLClient.Instance.GetAnnouncementFeedsById(Id, GroupId);
                if (announcement == null)
                {
                    announcement = new AnnouncementFeeds();
                }
                //Added for Announcements
                announcement.AnnouncementData = response.ToString();
                announcement.IsDemo = isDemo;
                announcement.ShareableDeepLink = response.GetWithDefault("deepLink", string.Empty);
                // A row that already has an AnnouncementId is updated in place and keeps its
                // GroupId. Only a new row gets its group and id assigned here.
                if (!string.IsNullOrEmpty(announcement.AnnouncementId))
                {
                    SQLClient.Instance.UpdateAnnouncement(announcement);
                }
                else
                {
                    // A missing GroupId falls back to the current user's profile id, so the new
                    // row is filed under the user's own feed.
                    if (string.IsNullOrEmpty(GroupId))
                    {
                        GroupId = Comman.Profile.ProfileId;
                    }
                    announcement.GroupId = GroupId;
                    announcement.AnnouncementId = response.GetWithDefault("id", string.Empty);
                    SQLClient.Instance.SaveAnnouncement(announcement);
                }
                return response.GetWithDefault("id", string.Empty);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return string.Empty;
        }
        /// <summary>
        /// Caches a post's raw JSON, deep link, type and list flags. It returns the stored post id,
        /// or "DBFails" if anything throws.
        /// </summary>
        private string UpdatePostsImageData(JToken postObj, string profileId, bool isEdit = false, bool fromScheduled = false, bool isdemo = false, bool fromReview = false, bool fromDeleteReview = false)
        {
            try
            {
                PostFeeds existingPost;
                // When isEdit is true, the profileId argument is used alone as the lookup key.
                // GetPostDetailsAsync passes the post id in that position. Otherwise the lookup
                // uses the reply's id together with profileId.
                if (isEdit)
                {
                    existingPost = SQLClient.Instance.GetNewPostsById(profileId);
                }
                else
                {
                    existingPost = SQLClient.Instance.GetNewPostsById(postObj.GetWithDefault("id", string.Empty), profileId);
                }


                if (existingPost == null)
                {
                    existingPost = new PostFeeds();
                }
                existingPost.PostData = postObj.ToString();
                //Added for New Post Format
                existingPost.ShareableDeepLink = postObj.GetWithDefault("deepLink", string.Empty);
                existingPost.Type = postObj.GetWithDefault("type", string.Empty);
                // The list flags and the demo flag are overwritten on every save, so a post
                // fetched again through a different list takes that list's flags.
                existingPost.IsScheduled = fromScheduled;
                existingPost.IsReview = fromReview;
                existingPost.IsDiscardedPosts = fromDeleteReview;
                existingPost.IsDemo = isdemo;
                // An existing row is updated and keeps its GroupId and PostsId. A new row takes
                // profileId as its group and the reply's id as PostsId before it is saved.
                if (!string.IsNullOrEmpty(existingPost.PostsId))
                {
                    SQLClient.Instance.UpdateNewPosts(existingPost);
                }
                else
                {
                    existingPost.GroupId = profileId;
                    existingPost.PostsId = postObj.GetWithDefault("id", string.Empty);
                    SQLClient.Instance.SaveNewPosts(existingPost);
                }
                return existingPost.PostsId;
            }
            catch (Exception e)
            {
                Console.WriteLine("InsertNewPostsData : " + e.Message);
            }
            return "DBFails";
        }
    }
}
