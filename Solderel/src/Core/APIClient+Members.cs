/*
 * Wraps app features in server calls and stores the results locally: read receipts, albums, group
 * verification, TYMK lists, document folders, photo and message deletion, sign-in notices and
 * class students. Most calls go through GetDataAsync or ProcessRequestAsync and check that the
 * reply's "status" is "success". Only then do they write to SQLClient.Instance and raise the
 * matching update event so the screens reload. The sign-in notice comes from the admin endpoint
 * first, and only falls back to a downloaded text file when that reply is not a success. Failures
 * are logged and end in an empty string, false, or no change rather than an exception, though some
 * methods catch only WebException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Solderel.Android;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Deeplink verify.
        /// </summary>
        /// <returns>appstoreURL</returns>
        /// <param name="url">Deep link url.</param>
        public async Task<string> DeepLinkVerify(string url)
        {
            try
            {
                // A new HttpClient follows redirects by default, so the request URI read back
                // below is the final address after any redirects, not the deep link passed in.
                var client = new HttpClient();
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                var appstoreUri = response.RequestMessage.RequestUri.ToString();
                Console.WriteLine(appstoreUri);
                return appstoreUri;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            // Reached only after an exception, so callers get an empty string, never null, when
            // the link cannot be resolved.
            return string.Empty;
        }

        /// <summary>
        /// Remove dublicate mail from unsync messages
        /// </summary>
        /// <param name="messageLst">Message list.</param>
        /// <param name="MessageThreadId">Message thread id.</param>
        public void RemoveDuplicateMsg(List<Messages> messageLst, string MessageThreadId)
        {
            // The unsent list is read once before the loop and is not reloaded after each delete.
            List<Messages> unSendMsgLst = SQLClient.Instance.GetAllUnsendMessageByMessageThreadId(MessageThreadId);
             
            foreach(Messages msg in messageLst)
            {
                // A local unsent message counts as a duplicate when both its text and its author
                // match a message from the server.
                List<Messages> duplicateMsg = unSendMsgLst.Where(x => x.MessageText == msg.MessageText && x.PostedBy == msg.PostedBy).ToList();
                if(duplicateMsg != null && duplicateMsg.Count != 0 )
                {
                    // Only the first match is deleted for each incoming message, so two identical
                    // unsent copies need two matching server messages to both be removed.
                    SQLClient.Instance.DeleteMessage(duplicateMsg[0].SyncMessageId);
                }
            }
        }

        /// <summary>
        /// Get Solderel Notifications on load SignIn.Screen
        /// </summary>
        public async Task GetSolderelNotifications()
        {
            try
            {
                JObject response = await GetDataAsync("admin/signinnotification");
                // Any reply that is not a success, including null or empty, sends control to the
                // text-file fallback below instead.
                if (response != null && response.HasValues && response.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    string data = response.GetWithDefault<JObject>("data", APIClient._defaultObject).GetWithDefault<string>("signinNotificationMobile", string.Empty);
                    JObject notificationMsg = null;
                    if (!string.IsNullOrWhiteSpace(data))
                    {
                        notificationMsg = new JObject();
                        // The tooltip receives a JSON string shaped like {"msg": "..."}, or an
                        // empty string when the server notice is blank.
                        notificationMsg.Add("msg", data);
                    }
                    if (ShowOutageToolTip != null)
                    {
                        if (notificationMsg == null)
                            ShowOutageToolTip(string.Empty, true, true);
                        else
                            ShowOutageToolTip(notificationMsg.ToString(), true, true);
                    }
                }
                else
                {
                    // GetDataStringFromFile is async void and is not awaited, so this method can
                    // finish before the fallback shows anything, and the catch below does not see
                    // errors raised after its first await.
                    GetDataStringFromFile();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
        public async void GetDataStringFromFile()
        {
            string downloadUri = "https://app.example/notifications/notifications.txt";
            string result = await GetDataStringAsync(downloadUri);
            JObject notificationMsg = null;
            // When the download comes back empty, ShowOutageToolTip is not called at all, unlike
            // the server path, which always calls it with at least an empty string.
            if (result != null && !string.IsNullOrWhiteSpace (result))
            {
                string phraseKeyWord = string.Empty;
                // The file is read as ';'-separated statements, and the one that mentions
                // signinNotificationMobile and has an '=' is taken as the notice.
                string[] words = result.Split(';');

                foreach (string phrase in words)
                {
                    // Each matching phrase overwrites phraseKeyWord, so if several statements
                    // match, the last one wins.
                    if (phrase.Contains("signinNotificationMobile") && phrase.Contains("="))
                    {
                        // Skips two characters past the last '=': the '=' itself and the character
                        // after it, usually the opening quote. For
                        // signinNotificationMobile="Hello", this gives Hello".
                        string NotificationPhrase = phrase.Substring(phrase.LastIndexOf('=') + 2);
                        // The length passed to Substring is the closing quote's index within
                        // NotificationPhrase, and both strings start at the same offset. For
                        // Hello" the index is 5, so the result is Hello. With no quote, the whole
                        // remainder is kept.
                        phraseKeyWord = NotificationPhrase.LastIndexOf('"') >= 0 ? phrase.Substring(phrase.LastIndexOf('=') + 2, NotificationPhrase.LastIndexOf('"')) : NotificationPhrase;
                    }
                }
                if (!string.IsNullOrWhiteSpace(phraseKeyWord))
                {
                    notificationMsg = new JObject();
                    notificationMsg.Add("msg", phraseKeyWord);
                }
                if (ShowOutageToolTip != null)
                {
                    if (notificationMsg == null)
                        ShowOutageToolTip(string.Empty, true, true);
                    else
                        ShowOutageToolTip(notificationMsg.ToString(), true, true);
                }
            }
        }

        public async Task<String> GetDataStringAsync(string downloadUri)
        {
            // Logs the managed thread id with the URI so overlapping downloads can be told apart
            // in the output.
            Console.Error.WriteLine("[{0} GET] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);

            try
            {
                var cancellationToken = CancellationToken.None;
                // Uses the shared _client, not a new one. ConfigureAwait(false) means the rest of
                // this method may run off the calling context.
                var response = await _client.GetAsync(downloadUri, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                if (cancellationToken != CancellationToken.None && cancellationToken.IsCancellationRequested)
                {
                    return string.Empty;
                }
                var bodyText = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);

                KeyValuePair<string, IEnumerable<string>> item =
                   response.Headers.FirstOrDefault(x => x.Key.Equals("x-bz-authToken", StringComparison.InvariantCultureIgnoreCase));

                if (!string.IsNullOrWhiteSpace(bodyText))
                {
                    // Replace removes every occurrence of the callback prefix and of ");". A body
                    // wrapped as mycallback(...); is left as its inner text.
                    bodyText = bodyText.Replace("mycallback(", "").Replace(");", "");
                    return bodyText;
                }

                // Every path returns a string: the unwrapped body, or an empty string for an empty
                // body, a cancelled request or any other failure.
                return string.Empty;
            }
            catch (TaskCanceledException)
            {
                Console.WriteLine("[GET Cancelled] {0}", downloadUri);
                return string.Empty;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed to download the content form uri: {0}", downloadUri);
                Console.Error.WriteLine(ex);
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the members that viewed the post.
        /// </summary>
        /// <returns>Response json</returns>
        public async Task<string> GetViewedMemberAsync(string PostId, string Type, bool isDemo, bool IsCallRecieved = false, bool IsFromHousehold = false, string GroupId = null)
        {
            try
            {
                string APIUrl = string.Empty;
                // IsCallRecieved is checked first, so it wins when both flags are true. GroupId is
                // only used for household posts.
                if (IsCallRecieved)
                    APIUrl = string.Format("readreceipt/{0}?receiptType=call&type={1}", PostId, Type);
                else if (IsFromHousehold)
                    APIUrl = string.Format("v1/{0}/{1}/{2}", GroupId, Type, PostId);

                else
                    APIUrl = string.Format("readreceipt/{0}?type={1}", PostId, Type);

                // Any non-empty reply must contain "status". If it is missing, Value returns null,
                // the Equals call throws, and the catch turns that into an empty result.
                JObject response = await GetDataAsync(APIUrl, isDemo);
                if (response.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    // On success the caller receives the whole reply, serialized back to a JSON
                    // string for its own parsing.
                    return response.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a message ready for the user in every case, rather than a flag. Only
        /// WebException is caught here, so other exceptions reach the caller.
        /// </summary>
        public async Task<string> ReNotifyForViewAsync(string PostId, string Type, bool isDemo)
        {
            try
            {
                JObject payload = new JObject();
                payload.Add("action", "resend");
                JObject response = await ProcessRequestAsync(string.Format("readreceipt/{0}?type={1}", PostId, Type), "application/json", "POST", payload, isDemo);
                if (response.HasValues && response.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    return "Successfully notified everyone who haven't viewed the post yet";
                }
            }
            catch (WebException ex)
            {
                // A connection failure is matched by text in the exception message and gets the
                // "try again" wording. Other web errors fall through to the generic failure text.
                if (ex.Message.Contains("ConnectFailure"))
                    return "Failed to send notifications. Please try again after sometime.";

                Console.WriteLine("ReNotifyForViewAsync : " + ex.Message);
            }
            return "Failed to resend notification";
        }

        /// <summary>
        /// Gets the main albums list.single main albums item
        /// </summary>
        public async Task GetMainAlbumsAsync(string AlbumId, bool isDemo = false)
        {
            try
            {
                string API_URL = "album/" + AlbumId;
                JObject response = await GetDataAsync(API_URL, isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Every stored album is deleted before the new data is saved, so the local
                    // table ends up holding only what this reply contains.
                    SQLClient.Instance.DeleteAllAlbum();
                    JObject mainAlbumsData = response.GetWithDefault<JObject>("data", APIClient._defaultObject);
                    SaveAndUpdateAlbums(mainAlbumsData, string.Empty);
                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("GetAlbumsAsync : " + ex.Message);
            }
        }

        /// <summary>
        /// Verify member request
        /// </summary>
        /// <returns>bool result</returns>
        /// <param name="groupId">Group Id.</param>
        /// <param name="payload">Payload.</param>

        public async Task<bool> VerifyRequestMemberAsync(string groupId, JObject payload, bool isDemo = false, JArray subgroups = null)
        {
            try
            {
                // Adds to the caller's own payload object. JObject.Add throws if "subgroups" is
                // already present, so the same payload cannot be reused with subgroups twice.
                if (subgroups != null && subgroups.Count > 0)
                    payload.Add("subgroups", subgroups);

                JObject response = await ProcessRequestAsync(string.Format("v9/group/{0}", groupId), "application/json", "POST", payload, isDemo);

                if (response.HasValues && response.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    JObject result = response.GetWithDefault<JObject>("data", APIClient._defaultObject);
                    // The returned group data is saved and awaited before UpdateGroupMemberEvent
                    // fires, so listeners read the updated rows.
                    await SaveAndUpdateGroups(result, groupId, isDemo);

                    /*Invoke EventHanler UpdateGroupMemberEvent*/
                    if (UpdateGroupMemberEvent != null)
                        UpdateGroupMemberEvent();
                    return true;
                }

            }
            catch (WebException ex)
            {
                Console.WriteLine("VerifyRequestMemberAsync : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// async void: callers cannot await it or see its errors, and the catch below is the only
        /// handler. The status check here is case-sensitive, unlike the other methods.
        /// </summary>
        public async void GetTYMKAsync()
        {
            try
            {
                TYMKResponse response = await GetDataAsync<TYMKResponse>("tymk", CancellationToken.None);
                if (response != null && response.Status == "success")
                {
                    InsertTYMK(response);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetTYMKAsync : " + ex.Message);
            }
        }

        public async Task<bool> InviteTYMKAsync(JObject payload)
        {
            try
            {
                JObject response = await ProcessRequestAsync("tymk", "application/json", "POST", payload);

                if (response.HasValues && response.GetWithDefault<string>("status", string.Empty).Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The whole success reply is re-read as a TYMKResponse so it can be stored by
                    // the same routine as GetTYMKAsync.
                    TYMKResponse value = response.ToString().Deserialize<TYMKResponse>();

                    InsertTYMK(value);

                    return true;
                }

            }
            catch (WebException ex)
            {
                Console.WriteLine("VerifyRequestMemberAsync : " + ex.Message);
            }
            return false;
        }

        private void InsertTYMK(TYMKResponse data)
        {
            try
            {
                // All stored TYMK rows are removed first, so the table reflects only the latest
                // response. An empty collection leaves it empty.
                SQLClient.Instance.DeleteAllTYMK();

                for (int i = 0; i < data.Data.collection.Count; i++)
                {
                    // Title and learn-more URL come from the top level of the response, so each
                    // pass writes the same values. They are left unchanged when the collection is
                    // empty.
                    Solderel.Android.Settings.Instance.TYMKTitle = data.Data.title;
                    Solderel.Android.Settings.Instance.TYMKLearnMoreUrl = data.Data.learnMoreUrl;
                    foreach (TYMKDataInstance item in data.Data.collection[i].teachers)
                    {
                        TYMK tymk = new TYMK();
                        tymk.teachersId = item.id;
                        tymk.teachersName = item.name;
                        // Each teacher becomes its own row tagged with its collection's name, so a
                        // teacher in two collections is stored twice.
                        tymk.TYMKName = data.Data.collection[i].name;

                        SQLClient.Instance.SaveTYMK(tymk);
                    }
                }

                /*Invoke EventHanler UpdateTYMKData*/
                if (UpdateTYMKData != null)
                    UpdateTYMKData();

            }
            catch (Exception ex)
            {
                Console.WriteLine("InsertTYMK : " + ex.Message);
            }
        }

        public async Task DismissTYMKCard()
        {
            try
            {
                // Without a network connection, the dismissal is dropped silently and is not
                // queued.
                if (!Comman.IsNetworkAvailable)
                    return;
                var payload = new JObject();
                payload.Add("action", "dismissTymkCard");
                JObject Response = await ProcessRequestAsync(string.Format("v8/{0}/profile", Comman.Profile.ProfileId), "application/json", "POST", payload);

                if (Response != null && Response.HasValues && Response.GetWithDefault<string>("status", "failed").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The "profile" token from the reply is saved first, and then Comman.Profile
                    // is set to null.
                    _saveProfile(Response.SelectToken("profile"));
                    Comman.Profile = null;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
        public async Task<bool> SendReferralCardInvitationAsync(string buidId, bool isDemo)
        {
            try
            {
                var payload = new JObject();
                JObject body = new JObject();

                payload.Add("type", "friend");
                payload.Add("source", "solderel");
                payload.Add("buid", buidId);
                payload.Add("context", "referralCard");

                body.Add("action", "invite");
                body.Add("invite", payload);
                // Sends a body shaped like
                // {"action":"invite","invite":{"type":"friend","source":"solderel","buid":...,"context":"referralCard"}},
                // and the result comes from CallInvitationsOutgoing.
                return await CallInvitationsOutgoing(body, isDemo);
            }
            catch (Exception ex)
            {
                Console.WriteLine("SendInvitationAsync : " + ex.Message);
            }
            return false;
        }

        public async Task GetDocumentAsync(string resourceId, bool isDemo = false)
        {
            try
            {
                var APIUrl = string.Format("{0}/folders", resourceId);
                JObject document = await GetDataAsync(APIUrl, isDemo);
                // A success with an empty "data" array writes nothing, so the folders already
                // stored are kept.
                if (document.HasValues && document.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase) && (document.GetWithDefault<JArray>("data", APIClient._defaultArray).Count > 0))
                {
                    InsertDocument(document, resourceId);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        public void InsertDocument(JObject resName, string resourceId)
        {
            try
            {
                // All stored folders are deleted before the loop. Each entry is still looked up by
                // id and resourceId to decide between saving and updating.
                SQLClient.Instance.DeleteAllDocumentsFolders();
                foreach (JToken document in resName.GetWithDefault<JArray>("data", APIClient._defaultArray))
                {
                    DocumentsFolders folder = SQLClient.Instance.GetDocumentsFoldersById(document.GetWithDefault("id", string.Empty), resourceId);
                    if (folder == null)
                    {
                        folder = new DocumentsFolders();
                    }
                    // Missing fields default to 0 or an empty string, so a partial entry still
                    // produces a row.
                    folder.count = document.GetWithDefault("count", 0);
                    folder.Name = document.GetWithDefault("name", string.Empty);
                    folder.DocumentsFoldersId = document.GetWithDefault("id", string.Empty);
                    folder.Type = document.GetWithDefault("type", string.Empty);
                    // A folder with no GroupId gets the resource id and is inserted. One that
                    // already has a GroupId is updated in place.
                    if (string.IsNullOrWhiteSpace(folder.GroupId))
                    {
                        folder.GroupId = resourceId;
                        SQLClient.Instance.SaveDocumentsFolders(folder);
                    }
                    else
                        SQLClient.Instance.UpdateDocumentsFolders(folder);
                }

                // Raised once, after every folder has been written. Only WebException is caught,
                // so other errors skip this event and reach the caller.
                if (UpdateDocumentFolder != null)
                    UpdateDocumentFolder();
            }
            catch (WebException ex)
            {
                Console.WriteLine("DocumentsFoldersLst : " + ex.Message);
            }
        }

        /// <summary>
        /// Remove photo from main feed event.
        /// </summary>
        /// <param name="PhotoId">PhotoId.</param>
        public async Task<bool> RemovePhotoFromMainFeed(string PhotoId)
        {
            try
            {
                // Sends DELETE with an empty JSON body. The local album entry is removed only
                // after the server confirms.
                JObject response = await ProcessRequestAsync("photo/" + PhotoId, "application/json", "DELETE", new JObject());
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The current profile's id is used to find the photo in the local album store.
                    SQLClient.Instance.RemovePhotoFromAlbum(Comman.Profile.ProfileId, PhotoId);
                    if (UpdatePhoto != null)
                        UpdatePhoto();
                    return true;
                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("RemovePhotoFromMainFeed : " + ex.Message);

            }
            return false;
        }

        /// <summary>
        /// Delete Entire thread.
        /// </summary>
        /// <param name="MessageThreadId">Message thread id.</param>
        public async Task<bool> DeleteMessageThread(string MessageThreadId, bool isDemo = false)
        {
            try
            {
                JObject response = await ProcessRequestAsync("v2/message/" + MessageThreadId, "application/json", "DELETE", new JObject(), isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    // After the delete succeeds, the whole messages feed is fetched again rather
                    // than removing the thread locally, and true is returned only after that
                    // refresh finishes.
                    await GetMessagesFeedAsync(isDemo);
                    return true;
                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("DeleteMessageThread : " + ex.Message);

            }
            return false;
        }

        public async Task DeleteMessage(string MessageId, string MessageThreadId, bool isDemo = false)
        {
            try
            {
                JObject mObj = new JObject();
                mObj.Add("action", "delete");
                // A delete is sent as a POST with action "delete". The reply's "messageEntry"
                // holds the entry's new state.
                JObject response = await ProcessRequestAsync("v3/messageentry/" + MessageId, "application/json", "POST", mObj, isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    Messages msg = response.GetWithDefault<JObject>("messageEntry", APIClient._defaultObject).ToString().Deserialize<Messages>();

                    if (msg != null)
                    {
                        // The thread id comes from the caller and is assigned before
                        // UpdateMessage, so the updated row stays linked to its thread.
                        msg.MessageThreadId = MessageThreadId;
                        SQLClient.Instance.UpdateMessage(msg);
                        if (UpdateMessageList != null)
                            UpdateMessageList();
                    }

                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("DeleteMessage : " + ex.Message);

            }
        }

        public async Task<bool> AskParentToAddChildAsync(bool isDemo = false)
        {
            try
            {
                JObject mObj = new JObject();
                mObj.Add("completed", true);
                // Marks the add-students step as completed for the current profile. The profile is
                // then reloaded and awaited, so callers see the new state once true is returned.
                JObject response = await ProcessRequestAsync(string.Format("v2/{0}/wtc/addStudents", Comman.Profile.ProfileId), "application/json", "POST", mObj, isDemo);
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {

                    await RefreshProfileAsync(isDemo);
                    return true;
                }

            }
            catch (WebException ex)
            {
                Console.WriteLine("DeleteMessageThread : " + ex.Message);

            }
            return false;
        }

        public async Task GetAllClassStudentAsync(string ClassId, bool isDemo = false)
        {
            try
            {
                Groups grp = SQLClient.Instance.GetGroupById(ClassId);
                // Community groups are not fetched from the server. Their members are sorted from
                // local data instead, using Util.IsDemo rather than the isDemo argument.
                if (grp != null && Validations.GroupIsCommunity(grp.Type)){
                    await Instance.SortMemberStudentData(ClassId, "fName", Util.IsDemo, Validations.GroupIsCommunity(grp.Type));
                    return;
                }
                var url = string.Format("v9/{0}/students", ClassId);
                JObject response = await GetDataAsync(url, isDemo);
                // The reply is passed on without a status check, so InsertClassStudent receives it
                // whatever the server returned.
                InsertClassStudent(response, ClassId);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
    }
}
