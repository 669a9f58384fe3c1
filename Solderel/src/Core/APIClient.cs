/*
 * Wraps the app's HTTP traffic with its backend behind one shared, lazily built instance. That
 * instance holds one HttpClient with fixed app, device and version headers, plus a large set of
 * events that other code subscribes to. Reads go through the GetDataAsync overloads. They put the
 * live or demo base URL in front of relative paths, use createHttpRequestMessage to attach the
 * auth token, and mostly return an empty object or default value instead of throwing. Writes go
 * through ProcessRequestAsync and ProcessRequestArrAsync, which build HttpWebRequest objects with
 * their own headers and a signed app token. The read paths pick up a renewed token from the
 * x-bz-authToken response header through updateAuthToken, clear the token and raise
 * FailedAuthentication on a 401, and switch ShowOutageToolTip on for a 503 and off otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using Solderel.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Content;
using Android.App;
using Android.Content.PM;
using Solderel.Android;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Volatile so the double-checked lock in Instance never lets another thread read a stale
        /// or half-published reference.
        /// </summary>
        private static volatile APIClient _instance;
        private object _searchSyncLock;

        private HttpClient _client;
        private CancellationTokenSource _searchCancellationToken;
        public event Action<string> CalendarEventCreatedOrUpdated;
        public event Action<CalendarEntryFeedCollection> CalendarEventDetails;
        public event Action<string, string> CalendarEventDeleted;
        public event Action<string, string> CalendarWeekEventDeletedorUpdate;
        /// <summary>
        /// Raised synchronously by handleAuthError right after the live or demo token in Comman has
        /// been cleared, on whatever thread ran the failing GET.
        /// </summary>
        public event Action FailedAuthentication;
        public event Action GroupsUpdated;
        public event Action<string> PendingInvitationsUpdated;
        public event Action EventInvitationUpdated;
        public event Action<string> PendingEventInvitationUpdated;
        public event Action EventEditProfile;
        public event Action EventEditSubGroup;
        public event Action EventUpdateGroupSettingCalendar;
        public event Action GroupCalendarUpdated;
        public event Action ProfileRefreshed;
        public event Action EventUpdateUpcomingEvent;
        public event Action UpdateGroupMemberEvent;
        public event Action<string, string> EventUpdateInvite;
        public event Action EventRefreshMemberDetail;
        public event Action PostScheduledHeaderView;
        public event Action<string> AppUpdateVersion;
        public event Action UpdateMessages;
        public event Action EventUpdateAnnouncemnet;
        public event Action<string, bool> EventUpdateCommentCount;
        public event Action UpdateContactData;
        /// <summary>
        /// The GET paths raise this with (response body, true, false) when the server answers 503,
        /// and with (empty string, false, false) for any other parsed response, so subscribers can
        /// show or hide an outage notice; ProcessRequestAsync also turns it off after a successful
        /// write.
        /// </summary>
        public event Action<string, bool, bool> ShowOutageToolTip;
        public event Action UpdateClassData;
        public event Action UpdatePhoto;
        public event Action UpdateTYMKData;
        public event Action UpdateAlbumData;
        public event Action UpdateAllClassStudent;
        public event Action<bool> UpdatePostData;
        public event Action<string> UpdateClassStudent;
        public event Action UpdateQuickLink;
        public event Action<string> DeletePost;
        public event Action<string> DeleteNotificationPost;
        public event Action DeleteClassStudentAll;
        public event Action UpdateGroupMemberData;
        public event Action UpdateGroupMemberNewData;
        public event Action<JObject> MemberProfileUpdated;
        public event Action UpdateGroupType;
        public event Action<AwardsData> UpdateAwardData;
        public event Action<AwardCategory> UpdateCategoryAwardData;
        public event Action UpdateQuickLinkData;
        public event Action UpdateAnnouncement;
        public event Action SchedulePostEdit;
        public event Action UpdateNotifications;
        public event Action UpdateNotificationsDataList;
        public event Action UpdateSkillDataList;
        public event Action<string, bool> UpdateGrouSettingpMemberData;
        public event Action<string> UpdateLikeAndCommentCaption;
        public event Action<PostUpdatedEventArgs> UpdatePostLikeAndComment;
        public event Action UpdateGroupBehaviorThemes;
        public event Action<string> DeleteNotification;
        public event Action UpdateMainBehaviorFeed;
        public event Action UpdateMainPortfolioFeed;
        public event Action<GoalReachedResponse> GoalReachedData;
        public event Action<List<Reports>> UpdateReports;
        public event Action<List<ClassStudent>, string> UpdateStudent;
        public event Action<PostTranslated, string> UpdateTranslatePost;
        public event Action<string, string> UpdateTranslatePhoto;
        public event Action<PostTranslated, string,string> UpdateCaptionTranslatePost;
        public event Action<PostTranslated, string,string> UpdateCommentTranslatePost;

        public event Action<string,string> UpdateMessageTranslate;

        public event Action UpdateMySignUp;
        public event Action UpdateBanner;
        public event Action UpdateDocumentFolder;
        public event Action<string> UpdateSponsorAds;
        public event Action<RecommendationsGroups> UpdateRecommendationsGroups;
        public event Action UpdateClassGroup;
        public event Action UpdateActivities;
        public event Action UpdateFriends;
        public event Action UpdateUserSubscription;
        public event Action UpdateMessageList;
        public event Action UpdateLoadMoreContactData;
        public event Action<List<MessageThread>> LoadNewMessages;

        public event Action UpdateTemplateData;
        public event Action<bool> UserCanAccessRoboCall;
        public event Action<JObject> UpdateContentTranslate;
        public event Action<List<CalendarEntryFeedNew>,double, double> GetWeekCalendarEventDetails;
        public event Action<List<CalendarEntryFeedNew>,double, double> GetCalendarEventDetails;

        public event Action<List<CollectionArchiveGroup>> UpdateArchivedClassesList;
        public event Action<bool> UpdateGroupCoverPhoto;
        public event Action PendingInvitationUpdate;
        public event Action<List<HouseHold>> UpdateHousehold;
        public event Action UpdateLocationDataList;
        public event Action<StudentHealthData> UpdateStudentHealthData;
        public event Action<List<HealthRecord>> UpdateStudentHealthRecordData;
        public event Action<List<WorkActivity>, Solderel.Android.Util.TabType, bool,bool> UpdateAssignActivities;
        public event Action<List<MyCollection>, Solderel.Android.Util.TabType> UpdateAssignCollection;
        public event Action<WorkActivity> UpdateAssignDetailActivities;
        public event Action UpdateActivitiesAndCollectionAfterDelete;
        public event Action UpdateCollection;
        public event Action UpdateArchived;
        public event Action UpdateHealthreport;
        public event Action<FlagCollection> UpdateStudentFlags;
        public event Action UpdateFolderData;
        public event Action<List<AssignmentsFeeds>,Solderel.Android.Util.AssignmentTabType> UpdateAssignmentData;
        public event Action UpdateHalthQuestion;

        public event Action<FlagsFeed> UpdateFlagsDataList;
        public event Action UpdateFlagData;

        public event Action UpdateAlbumlist;
        public event Action<List<AssignmentsFeeds>> UpdatesudentResponsedata;
        public event Action UpdatePostWhenLanguageChanged;
        public event Action<JObject,bool, Solderel.Android.Util.DashboardType> DashBoardPostData;
        public event Action<JObject, bool, Solderel.Android.Util.DashboardType> DashBoardMessageData;
        public event Action<Deliverability> DeliverabilityReport;
        public event Action<Contactability> ContactabilityReport;
        public event Action<DeliverabilityDetail> DeliverabilityDetailData;
        public event Action RefreshMergeProfileAsync;
        public event Action<List<AutoNotices>> UpdateAutonoticesevent;
        public event Action<List<TemplateInstancesCollection>> UpdateTemplateInstances;

        public event Action<FilterItemData,bool> UpdateRecipientsData;
        public event Action<string,string,bool> UpdateGroupFilters;
        public event Action UpdateMergeGroup;
        public event Action<string> UpdateOtpUserName;
        public event Action UpdateInvitationFlag;
        public event Action<List<EmailStationery>, bool> UpdateEmailStationeryData;
        public event Action UpdateTabBasedOnGroups;
        public event Action<JObject,string> UpdateAiChatData;
        public event Action<List<string>> UpdateMessageSuggestionList;
        public event Action<BehaviourReportStatus> UpdateBehaviourReport;

        #region Events
        /// <summary>
        /// All three start false in the constructor.
        /// </summary>
        private bool GetMorePostsInProgress, GetContactsInProgress, GetCalendarEntriesInProgress;
        #endregion
        /// <summary>
        /// Builds the one HttpClient whose DefaultRequestHeaders ride on every SendAsync from the
        /// GetDataAsync overloads. The write methods do not use it and set their own headers.
        /// Construction reads the package manager through Application.Context, so the Android
        /// application context must already exist when Instance is first read.
        /// </summary>
        public APIClient()
        {
            _searchSyncLock = new object();
            GetMorePostsInProgress = false;
            GetContactsInProgress = false;
            GetCalendarEntriesInProgress = false;
             
            _client = new HttpClient();
            // The Host header is forced to the service domain, so every GET carries it even when
            // the URI names a different host such as the configured ServerURL.
            _client.DefaultRequestHeaders.Host = "solderel.net";
            _client.DefaultRequestHeaders.Add("x-bz-appId", "android");
            // The device ID is read twice, once for the log and once for the header.
            Console.WriteLine("Device-Signature - 0 : {0}", Solderel.Android.Util.GetDeviceID());
            _client.DefaultRequestHeaders.Add("Device-Signature", Solderel.Android.Util.GetDeviceID());
            _client.DefaultRequestHeaders.Accept.ParseAdd("application/json");
            string Appversion = string.Empty;
            // The integer VersionCode is formatted as plain text, so a version code of 42 goes out
            // as the header value "42".
            Appversion = string.Format("{0}", Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionCode);
            _client.DefaultRequestHeaders.Add("x-bz-appVersionCode", Appversion);
        }

        /// <summary>
        /// Uses double-checked locking on SyncObject, so concurrent first readers build only one
        /// client. The setter assigns without the lock; setting null makes the next read build a
        /// fresh client with freshly read headers.
        /// </summary>
        public static APIClient Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new APIClient();
                        }
                    }
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }


        /// <summary>
        /// color must not be null, since Equals is called on it. Only the exact text "#255255255",
        /// compared ignoring case, becomes "#FFFFFF"; every other value, such as "#FF0000", is
        /// returned unchanged.
        /// </summary>
        public static string FixColorFormat(string color)
        {
            if (color.Equals("#255255255", StringComparison.InvariantCultureIgnoreCase))
                return "#FFFFFF";

            return color;
        }

        /// <summary>
        /// Appends the live auth token as an "auth" query parameter, but only for non-demo requests
        /// to a service host; demo requests carry their token in a header instead. The token is not
        /// URL-encoded. new Uri throws UriFormatException for a relative string, and the
        /// GetDataAsync callers catch that and return an empty result.
        /// </summary>
        private static Uri GenerateAuthenticatedUri(string downloadUri,bool isDemo=false)
        {
            var uriBuilder = new UriBuilder(new Uri(downloadUri));
            if (!isDemo && IsServiceHost(uriBuilder.Host))
            {
                Comman.LoginExceptionFile("GetAuthToken=====>");
                // An empty token is only logged here; the request still goes out, carrying an
                // empty auth value.
                if (string.IsNullOrEmpty(Comman.AuthToken))
                {
                    Comman.LoginExceptionFile("AuthTokenNullOrEmpty=====>");
                }
                // The Query getter includes the leading '?', so it is stripped before appending to
                // avoid a doubled '?' when the query is set back. For example, "?page=2" becomes
                // "page=2&auth=TOKEN".
                if (!string.IsNullOrWhiteSpace(uriBuilder.Query))
                {
                    string query = uriBuilder.Query.Remove(0, 1);
                    query = query + "&auth=" + Comman.AuthToken;
                    uriBuilder.Query = query;
                }
                else
                {
                    uriBuilder.Query = "auth=" + Comman.AuthToken;
                }
            }
            return uriBuilder.Uri;
        }

        /// <summary>
        /// A host counts as a service host if it is the service domain itself or one of its
        /// subdomains. The leading dot in the EndsWith test keeps a host that merely ends in the
        /// same letters, without a dot before them, from matching. Otherwise the host is compared
        /// with the hosts of the configured ServerURL and ServerAPIUrl.
        /// </summary>
        private static bool IsServiceHost(string host)
        {
            if (string.IsNullOrEmpty(host))
                return false;
            if (host.Equals("solderel.net", StringComparison.OrdinalIgnoreCase) || host.EndsWith(".solderel.net", StringComparison.OrdinalIgnoreCase))
                return true;
            return HasHost(Comman.ServerURL, host) || HasHost(Comman.ServerAPIUrl, host);
        }

        private static bool HasHost(string baseUrl, string host)
        {
            Uri baseUri;
            return !string.IsNullOrEmpty(baseUrl) && Uri.TryCreate(baseUrl, UriKind.Absolute, out baseUri) && baseUri.Host.Equals(host, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Callers join the result to a relative path by plain string concatenation, so no
        /// separator is inserted between base and path.
        /// </summary>
        public string GetServerApiUrl(bool isDemo=false)
        {
            string serverApiUrl = string.Empty;
            if (isDemo)
            {
                serverApiUrl = Comman.DemoServerAPIUrl;
            }
            else
            {
                serverApiUrl = Comman.ServerAPIUrl;
            }

            return serverApiUrl;

        }
        /// <summary>
        /// Same choice as GetServerApiUrl but between the non-API server addresses; GetDataAsync
        /// uses it only when isServerURL is true.
        /// </summary>
        public string GetServerURL(bool isDemo = false)
        {
            string serverURL = string.Empty;
            if (isDemo)
            {
                serverURL = Comman.DemoServerURL;
            }
            else
            {
                serverURL = Comman.ServerURL;
            }

            return serverURL;

        }
        /// <summary>
        /// Clears only the token for the mode that failed, so a 401 on a demo request leaves the
        /// live session token intact, and the reverse. The event fires only if a handler is
        /// attached.
        /// </summary>
        private void handleAuthError(bool isDemo=false)
        {
            Console.Error.WriteLine("[{0}]Detected UnAuthorized request", Thread.CurrentThread.ManagedThreadId);
            if (isDemo)
            {
                Comman.DemoAuthToken = string.Empty;
            }
            else
            {
                Comman.AuthToken = string.Empty;
            }
            if (FailedAuthentication != null)
                FailedAuthentication();
        }

        /// <summary>
        /// The order of steps matters. The staging host is rewritten first. The demo token is added
        /// as a header. The fixed development base is swapped for Comman.ServerURL before
        /// GenerateAuthenticatedUri runs, so its host check sees the configured server host. Every
        /// message built here is a GET.
        /// </summary>
        private HttpRequestMessage createHttpRequestMessage(string downloadUri,bool isDemo=false)
        {
            // Old profile URLs registered with the staging host are redirected to the app host
            if (downloadUri.Contains("staging.solderel.net")) {
                downloadUri = downloadUri.Replace("staging.solderel.net", "app.solderel.net");
            }
            HttpRequestMessage requestMessage = new HttpRequestMessage();
            if (isDemo)
            {
                // Demo requests authenticate through this header only, since
                // GenerateAuthenticatedUri skips the query token when isDemo is true.
                requestMessage.Headers.Add("x-bz-authToken", Comman.DemoAuthToken);

            }
            downloadUri = downloadUri.Replace("http://dev.solderel.net:8000", Comman.ServerURL);
            requestMessage.RequestUri = GenerateAuthenticatedUri(downloadUri,isDemo);
            requestMessage.Method = HttpMethod.Get;
            return requestMessage;
        }

        /// <summary>
        /// Passes CancellationToken.None, so the cancellation check after the response always
        /// passes and the body is always parsed.
        /// </summary>
        public async Task<JObject> GetDataAsync(string downloadUri,bool isDemo=false, bool isServerURL=false,bool appendServerUrl=false)
        {
            return await GetDataAsync(downloadUri, CancellationToken.None, isDemo,isServerURL, appendServerUrl);
        }
        /// <summary>
        /// Returns a parsed JSON object, or an empty JObject on 401, cancellation, network failure
        /// or a body that is not a JSON object. Callers can tell a 401 apart only through
        /// FailedAuthentication.
        /// </summary>
        public async Task<JObject> GetDataAsync(string downloadUri, CancellationToken cancellationToken,bool isDemo=false,bool isServerURL=false,bool appendServerUrl=false)
        {
            try
            {
                Console.Error.WriteLine("[{0} GET] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
                if ((!downloadUri.Contains("https://") && !downloadUri.Contains("http://")) | appendServerUrl)
                {
                    // isServerURL picks the server base instead of the API base. For example,
                    // "/profile" with isDemo false becomes Comman.ServerURL + "/profile".
                    if (isServerURL)
                    {
                        downloadUri = GetServerURL(isDemo) + downloadUri;
                    }
                    else
                    {
                        downloadUri = GetServerApiUrl(isDemo) + downloadUri;
                    }
                }
                Comman.LoginExceptionFile("GetDataAsync DownloadUri " + downloadUri);
                // A cancelled token, and also an HttpClient timeout, surfaces as
                // TaskCanceledException, which is caught below.
                var response = await _client.SendAsync(createHttpRequestMessage(downloadUri,isDemo),cancellationToken);
                // The body is logged, the token for this mode is cleared and an empty object is
                // returned without reading the auth header.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Comman.LoginExceptionFile("Response " + await response.Content?.ReadAsStringAsync() + " StatusCode " + response.StatusCode.ToString());
                    handleAuthError(isDemo);
                    return new JObject();
                }

                // If cancellation was requested after the response arrived, the body is ignored
                // and the method falls through to the empty object at the end.
                if (cancellationToken == CancellationToken.None || !cancellationToken.IsCancellationRequested)
                {
                    Comman.LoginExceptionFile("GetDataAsync DownloadUri " + downloadUri + " Response " + response.StatusCode.ToString());
                    string responseStr = await response.Content.ReadAsStringAsync();
                    // FirstOrDefault on the header pairs yields a default pair whose Value is null
                    // when the header is absent, hence the null check before Any.
                    var authTokenHeader = response.Headers.FirstOrDefault(h => h.Key.Equals("x-bz-authToken", StringComparison.InvariantCultureIgnoreCase));
                    // The server can renew the session on any GET; the first value of the header
                    // replaces the stored token for this mode.
                    if (authTokenHeader.Value != null && authTokenHeader.Value.Any())
                    {
                        updateAuthToken(authTokenHeader.Value.First(),isDemo);
                    }
                    // Strips a JSONP wrapper, so mycallback({"a":1}); becomes {"a":1}. Every
                    // occurrence of either piece is removed, including any inside the data itself.
                    responseStr = responseStr.Replace("mycallback(", "").Replace(");", "");
                    // Parsing runs on the thread pool, off the calling thread. A body that is a
                    // JSON array or not JSON at all throws here and ends in the general catch,
                    // which returns an empty object.
                    JObject json = await Task.Run(() =>
                    {
                        return JObject.Parse(responseStr);
                    });
                    // The tooltip is decided only after the parse, so it fires only for a 503
                    // whose body parsed as a JSON object; the raw body text is what subscribers
                    // receive.
                    if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        if (ShowOutageToolTip != null)
                            ShowOutageToolTip(responseStr, true, false);
                    }
                    else
                    {
                        if (ShowOutageToolTip != null)
                            ShowOutageToolTip(string.Empty, false, false);
                    }
                    Console.Error.WriteLine("[{0} GET Response Object] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
                    return json;
                }
            }
            catch (TaskCanceledException)
            {
                // Cancellations and timeouts are logged and reported, then turned into an empty
                // object, unlike the generic overload, which rethrows.
                Console.WriteLine("[GET Cancelled] {0}", downloadUri);
                Comman.MintException("APIClient", "TaskCanceledException", new Exception(downloadUri));
                return new JObject();
            }
            catch (Exception ex)
            {
                // Any other failure, such as a bad URI, a network error or invalid JSON, is logged
                // and reported with the URI and then swallowed.
                Console.Error.WriteLine("Failed to download the content form uri: {0}", downloadUri);
                Comman.MintException("APIClient", String.Format("GetDataAsync response - {0}", downloadUri), ex);
                System.Console.Error.WriteLine(ex);
                return new JObject();
            }
            return new JObject();
        }

        /// <summary>
        /// Unlike the JObject overloads, this one has no isServerURL or appendServerUrl choice.
        /// isFromCaption suppresses the API base prefix. The result is built by the string
        /// extension Deserialize&lt;T&gt;. A 401, a serialization error or any other failure
        /// returns default(T), which is null for reference types, while cancellation is rethrown.
        /// </summary>
        public async Task<T> GetDataAsync<T>(string downloadUri, CancellationToken cancellationToken,bool isDemo=false,bool isFromCaption=false)
        {
            try
            {
                Console.Error.WriteLine("[{0} GET] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
                // All three conditions must hold: a relative path with isFromCaption false gets
                // the API base prefix, but with isFromCaption true it is sent as is.
                if (!downloadUri.Contains("https://") && !downloadUri.Contains("http://") && !isFromCaption)
                {
                    downloadUri = GetServerApiUrl(isDemo) + downloadUri;
                }
                Comman.LoginExceptionFile("GetDataAsync DownloadUri " + downloadUri);
                var response = await _client.SendAsync(createHttpRequestMessage(downloadUri,isDemo), cancellationToken);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Comman.LoginExceptionFile("Response " + response.Content.ReadAsStringAsync() + " StatusCode " + response.StatusCode.ToString());
                    handleAuthError(isDemo);
                    return default(T);
                }

                // As in the JObject overload, a cancellation requested after the response skips
                // processing and ends in default(T).
                if (cancellationToken == CancellationToken.None || !cancellationToken.IsCancellationRequested)
                {
                    Comman.LoginExceptionFile("GetDataAsync DownloadUri " + downloadUri + " Response " + response.StatusCode.ToString());
                    var responseStr = await response.Content.ReadAsStringAsync();
                    var authTokenHeader = response.Headers.FirstOrDefault(h => h.Key.Equals("x-bz-authToken", StringComparison.InvariantCultureIgnoreCase));
                    if (authTokenHeader.Value != null && authTokenHeader.Value.Any())
                    {
                        updateAuthToken(authTokenHeader.Value.First(),isDemo);
                    }
                    
                    // Parsing and deserializing run on the thread pool. No JSONP wrapper is
                    // stripped on this path, unlike the JObject overload.
                    var result = await Task.Run(() =>
                    {
                        try
                        {
                            // A parse error here is only reported; deserialization below still
                            // runs on the same text.
                            if (JToken.Parse(responseStr) is JObject)
                            {
                                JObject jsonObject = JObject.Parse(responseStr);
                            }
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException("APIClient", "GetDataAsync<T>", ex);
                        }
                        return responseStr.Deserialize<T>();
                    });
                    // The tooltip is switched after deserialization, so it is reached only when
                    // Deserialize<T> did not throw.
                    if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        if (ShowOutageToolTip != null)
                            ShowOutageToolTip(responseStr, true, false);
                    }
                    else
                    {
                        if (ShowOutageToolTip != null)
                            ShowOutageToolTip(string.Empty, false, false);
                    }
                    Console.Error.WriteLine("[{0} GET Response Object] {1}", Thread.CurrentThread.ManagedThreadId, downloadUri);
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                Console.WriteLine("[GET Cancelled] {0}", downloadUri);
                Comman.MintException("APIClient", "TaskCanceledException", new Exception(downloadUri));
                // Rethrown after logging, so callers of this overload must handle
                // TaskCanceledException themselves.
                throw;

            }
            catch (JsonSerializationException ex)
            {
                // Deserialization failures are logged and reported, and the method returns
                // default(T).
                Console.Error.WriteLine("Failed to parse the content for uri: {0}", downloadUri);
                Comman.MintException("APIClient", "JsonSerializationException", new Exception(downloadUri));
                System.Console.Error.WriteLine(ex);
                
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed to download the content form uri: {0}", downloadUri);
                Comman.MintException("APIClient", String.Format("GetDataAsync catch - {0}", downloadUri), ex);
                System.Console.Error.WriteLine(ex);
            }
            return default(T);
        }

        /// <summary>
        /// Sends uri, always treated as relative to the API base, with the HTTP method named by
        /// type. The method rebuilds the app and device headers itself because HttpWebRequest does
        /// not share the HttpClient defaults, so no Host, Accept or version-code header is sent
        /// here. A WebException that carries a response returns that response's parsed body, such
        /// as the JSON of a 400. A 503 with an outage handler attached shows the tooltip and
        /// returns an empty object. A failure with no response returns a status "failed" object
        /// holding the exception message.
        /// </summary>
        public async Task<JObject> ProcessRequestAsync(string uri, string contentType, string type, JObject body,bool isDemo=false)
        {
            string resp;
            string postUri = string.Empty;
            try
            {
               
                postUri = GetServerApiUrl(isDemo) + uri;
                Console.Error.WriteLine("[{0}] : {1}", type, postUri);
                Comman.LoginExceptionFile("ProcessRequestAsync postUri " + postUri + " Type: " + type);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(postUri);

                request.ContentType = contentType;
                request.Method = type;
                request.Headers.Add("x-bz-appId", "android");
                System.Console.WriteLine("Device-Signature - 2 : {0} URL:- {1}", Solderel.Android.Util.GetDeviceID(), uri);
                request.Headers.Add("Device-Signature", Solderel.Android.Util.GetDeviceID());
                // The app token is computed over the JSON body; for a DELETE without a body it is
                // computed over the relative uri, which is also what gets written as the payload
                // below.
                if (body != null)
                {
                    request.Headers.Add("x-bz-appToken", Comman.GenerateAppToken(body));
                }
                else if (type == "DELETE")
                {
                    request.Headers.Add("x-bz-appToken", Comman.GenerateAppToken(uri));
                }
                // The live or demo choice is passed to addAuthTokenToHeader.
                addAuthTokenToHeader(request,isDemo);

                // A request body is written only when there is a JSON body or the method is
                // DELETE; any other bodyless request sends no content.
                if (body != null || type == "DELETE")
                {
                    string payload = string.Empty;
                    if (body != null)
                    {
                        payload = body.ToString();
                    }
                    else
                    {
                        payload = uri;
                    }

                    // Disposing the writer also closes the request stream, which completes the
                    // body before GetResponseAsync runs.
                    using (Stream stream = await request.GetRequestStreamAsync())
                    {
                        using (var streamWriter = new StreamWriter(stream))
                        {
                            await streamWriter.WriteAsync(payload);
                            await streamWriter.FlushAsync();
                        }
                    }
                }

                // GetResponseAsync throws WebException for error status codes, so this block only
                // sees success responses.
                using (WebResponse response = await request.GetResponseAsync())
                {

                    var httpResponse = (HttpWebResponse)response;
                    if (httpResponse != null)
                    {
                        Comman.LoginExceptionFile("ProcessRequestAsync postUri " + postUri + "Response " + httpResponse.StatusCode.ToString());
                    }
                    else
                    {
                        Comman.LoginExceptionFile("ProcessRequestAsync postUri: " + postUri + "payload: " + body?.ToString());
                    }

                    // A successful write switches any outage tooltip off.
                    if (ShowOutageToolTip != null)
                        ShowOutageToolTip(string.Empty, false, false);
                    using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        Console.WriteLine("[{0}] Finished : {1}", type, uri);
                        resp = await reader.ReadToEndAsync();
                        // Parsing runs on the thread pool. A body whose "status" field, read with
                        // "success" as the default, is anything other than "success" (ignoring
                        // case) is reported unless Comman.IsDebug is set, but it is still
                        // returned. For example, {"status":"failed"} comes back to the caller
                        // unchanged.
                        return await Task.Run(() =>
                        {
                            var json = JObject.Parse(resp);
                            if (json != null && json.HasValues && !json.GetWithDefault<string>("status", "success").Equals("success", StringComparison.InvariantCultureIgnoreCase) && !Comman.IsDebug)
                            {
                                Comman.MintException("APIClient", String.Format("ProcessRequestAsync - {0}", uri), new Exception(json.ToString()));
                            }
                            return json;
                        });
                    }
                }
            }
            catch (WebException webEx)
            {
                Comman.MintException("APIClient", String.Format("ProcessRequestAsync catch - {0}", uri), webEx);

                // Response is null for failures that never reached the server, such as DNS or
                // connection errors, which take the else branch.
                var response = (HttpWebResponse)webEx.Response;
                try
                {
                    if (response != null)
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            Console.WriteLine("[{0}] Finished : {1}", type, uri);
                            resp = reader.ReadToEnd();
                            // A 503 is only shown as a tooltip when a handler exists, and then the
                            // method ends with an empty object. Without a handler, or for any
                            // other status, the error body is parsed and returned.
                            if (ShowOutageToolTip != null && response.StatusCode == HttpStatusCode.ServiceUnavailable)
                                ShowOutageToolTip(resp, true, false);
                            else
                                return JObject.Parse(resp);
                        }
                    }
                    else
                    {
                        return new JObject { { "status", "failed" }, { "error", webEx.Message } };

                    }
                }
                catch (Exception ex)
                {
                    // An unparseable error body or a failed stream read is reported and rethrown
                    // to the caller.
                    Comman.MintException("APIClient", String.Format("ProcessRequestAsync catch - {0}", uri), new Exception(response.ToString()));
                    throw ex;
                }

            }
            return new JObject();
        }
        /// <summary>
        /// Posts a JSON array to the API base plus uri. Unlike ProcessRequestAsync, it sets
        /// ContentLength explicitly, always writes a body and does not switch the tooltip off on
        /// success. On a WebException it handles only 503, by showing the tooltip and returning an
        /// empty object; every other WebException, including 4xx responses, is rethrown.
        /// </summary>
        public async Task<JObject> ProcessRequestArrAsync(string uri, string contentType, string type, JArray body, bool isDemo=false)
        {
            string postUri = string.Empty;
            try
            {
                postUri = GetServerApiUrl(isDemo) + uri;
                Console.Error.WriteLine("[{0}] : {1}", type, postUri);
                Comman.LoginExceptionFile("ProcessRequestArrAsyncpostUri" + postUri + "Type:" + type);
                
                var request = (HttpWebRequest)WebRequest.Create(postUri);

                request.ContentType = contentType;
                request.Method = type;

                // The app token header is added only for a non-null body, but the body is
                // serialized unconditionally below, so body must not be null.
                if (body != null)
                {
                    request.Headers.Add("x-bz-appToken", Comman.GenerateAppToken(body));
                }

                // Unlike ProcessRequestAsync, the auth header is added before the app ID and
                // device headers; the headers sent are the same either way.
                addAuthTokenToHeader(request,isDemo);
                
                request.Headers.Add("x-bz-appId", "android");
                System.Console.WriteLine("Device-Signature - 3 : {0} URL:- {1}", Solderel.Android.Util.GetDeviceID(), uri);

                request.Headers.Add("Device-Signature", Solderel.Android.Util.GetDeviceID());

                // UTF-8 bytes are counted, not characters, so ContentLength is correct for
                // non-ASCII text: "é" is one character but two bytes.
                var byteArray = await Task.Run(() =>
                {
                    return Encoding.UTF8.GetBytes(body.ToString());
                });

                // Set the ContentLength property of the WebRequest.
                request.ContentLength = byteArray.Length;

                // Get the request stream.
                var dataStream = await request.GetRequestStreamAsync();

                // Write the data to the request stream.
                await dataStream.WriteAsync(byteArray, 0, byteArray.Length);

                // Close the Stream object.
                dataStream.Close();


                using (WebResponse response = await request.GetResponseAsync())
                {
                    // Status codes below the error range reach here; error codes go to the
                    // WebException handler.
                    var httpResponse = (HttpWebResponse)response;
                    if (httpResponse != null)
                    {
                        Comman.LoginExceptionFile("ProcessRequestArrAsyncResponse" + httpResponse.StatusCode.ToString());
                    }
                    using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        Console.WriteLine("[{0}] Finished : {1}", type, uri);
                        var resp = await reader.ReadToEndAsync();
                        // Uses the same status check as ProcessRequestAsync: a non-"success"
                        // status is reported outside debug builds but still returned.
                        return await Task.Run(() =>
                        {
                            var json = JObject.Parse(resp);
                            if (json != null && json.HasValues && !json.GetWithDefault<string>("status", "success").Equals("success", StringComparison.InvariantCultureIgnoreCase) && !Comman.IsDebug)
                            {
                                Comman.MintException("APIClient", String.Format("ProcessRequestArrAsync failed - {0}", uri), new Exception(json.ToString()));
                            }
                            return json;
                        });
                    }
                }


            }
            catch (WebException webEx)
            {
                Comman.MintException("APIClient", String.Format("ProcessRequestArrAsync catch - {0}", uri), webEx);

                var response = (HttpWebResponse)webEx.Response;
                // Only a 503 that carries a response is absorbed; its body goes to the tooltip if
                // a handler is attached, and the method returns an empty object.
                if (response != null && response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        Console.WriteLine("[{0}] Finished : {1}", type, uri);
                        var resp = reader.ReadToEnd();
                        if (ShowOutageToolTip != null)
                            ShowOutageToolTip(resp, true, false);
                    }
                }
                else
                {
                    throw webEx;
                }

            }
            return new JObject();
        }
        
        /// <summary>
        /// Both GET overloads call this with the first x-bz-authToken header value. While
        /// Comman.IsLogout() is true nothing is stored, so a token arriving after logout cannot
        /// restore a session. Otherwise the value replaces the demo or live token according to
        /// isDemo, even when it is empty.
        /// </summary>
        private void updateAuthToken(string token,bool isDemo=false)
        {

            // To make sure that the token is not the logged out User's one
            if (!string.IsNullOrEmpty(token))
            {
                Comman.LoginExceptionFile("UpdatedAuthToken=====> AuthToken received");
            }
            else
            {
                Comman.LoginExceptionFile("UpdatedAuthToken=====> AuthToken is null");
            }
            if (!Comman.IsLogout()&&isDemo)
            {
                Comman.DemoAuthToken = token;
                return;
            }
            if (!Comman.IsLogout())
                Comman.AuthToken = token;
        }


        public bool EventUpdatePostData = false, IsGroupAutoRefreshed = false;
    }
}
