/*
 * Runs a chat screen where the user either taps a suggested prompt or types a message, and each
 * one goes to the server through the shared APIClient. Server replies come back through its
 * UpdateAiChatData event rather than as return values. Every row lives in one list of AiChatItem:
 * the header, the prompt suggestions, the user's messages, the assistant replies and the
 * completion cards. That list is handed to the adapter again after each change, and the view then
 * scrolls to the end. A reply marked as conversation-complete becomes a completion card, and
 * tapping the card opens a post, event or PTC screen filled from the parsed JSON. Click handlers
 * live from OnResume to OnPause, while the API subscription lives from OnCreate to OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Solderel.Android
{
    [Activity(Label = "Ai Assistance Activity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/ThemeAppCompatCustomToolbar")]
    public class AiAssistanceActivity : BaseSolderelActivity
    {
        /// <summary>
        /// Single backing list for every row, in display order; items are only ever appended, so a
        /// clicked position maps to the order in which rows were added.
        /// </summary>
        List<AiChatItem> lstchatItems;
        private ListView AiChatListview;
        private View footerLoading;
        private AiAssistanceAdapter assistanceAdapter;
        /// <summary>
        /// Header title comes from the "title" intent extra, while the header description comes
        /// from a string resource.
        /// </summary>
        private string strqlTitle;
        private string strqlDescription;
        private string strqlImgUrl;
        private ImageView sendbtn;
        private EditText txtEnterMsg;
        /// <summary>
        /// Context string from the most recent server reply; it stays null until the first reply
        /// and is sent back with every AiChatAsync call so the server can continue the same
        /// conversation.
        /// </summary>
        private string strContext = null;
        /// <summary>
        /// Taken from the "GroupId" intent extra and may be null; when it is non-empty it goes with
        /// each API call and is forwarded to whichever screen opens next.
        /// </summary>
        public string GroupId;
        private LinearLayout llback;

        /// <summary>
        /// Each setup step sits inside the try, so an exception is handed to Comman.MintException
        /// instead of crashing the activity, and any later steps are skipped.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Android requires window features to be requested before SetContentView adds the
                // content.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.AiAssistanceLayout);
                lstchatItems = new List<AiChatItem>();
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                AiChatListview = FindViewById<ListView>(Resource.Id.AiChatListview);
                footerLoading = FindViewById<View>(Resource.Id.footer_loading);
                sendbtn = FindViewById<ImageView>(Resource.Id.sendbtn);
                txtEnterMsg = FindViewById<EditText>(Resource.Id.txtEnterMsg);

                strqlTitle = Intent.GetStringExtra("title");
                GroupId = Intent.GetStringExtra("GroupId");
                strqlDescription = this.Resources.GetString(Resource.String.StrAssistanceText);
                strqlImgUrl = Intent.GetStringExtra("ImgURL");

                // The adapter receives the same list instance that later UpdateData calls pass
                // back to it.
                assistanceAdapter = new AiAssistanceAdapter(this, lstchatItems);
                AiChatListview.Adapter = assistanceAdapter;
                // The handler is removed and then added, so it is never attached twice to the
                // shared APIClient instance. It is removed again when the activity is destroyed.
                APIClient.Instance.UpdateAiChatData -= Instance_UpdateAiChatData;
                APIClient.Instance.UpdateAiChatData += Instance_UpdateAiChatData;

                // Runs only after the adapter and the API event are both wired, so the initial
                // rows appear before any reply can arrive.
                Setdata();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "OnCreate", ex);
            }
        }
        /// <summary>
        /// From API response addes  to data to List.
        /// </summary>
        /// <param name="jobject">Jobject.</param>
        /// <param name="PromptMessage">Prompt message.</param>
        private void Instance_UpdateAiChatData(JObject jobject, string PromptMessage)
        {
            // Every reply overwrites strContext, even with an empty string when the "context" key
            // is missing. The PromptMessage comparison is case-insensitive through ToUpper, so
            // "Conversation Complete" becomes "CONVERSATION COMPLETE" and routes to ProcessDFJSON.
            // A null PromptMessage throws here and is logged.
            try
            {
                //1. gather the data & ContentType
                var json = jobject.GetWithDefault("json", new JObject());
                strContext = jobject.GetWithDefault("context", string.Empty);
                // The content type is read from the nested "json" object, not from the top-level
                // reply.
                var contentType = json.GetWithDefault("contentType", string.Empty);

                //2. decoide whether to call process for completion or add aichat.
                if (PromptMessage.ToUpper().Equals("CONVERSATION COMPLETE") || PromptMessage.ToUpper().Equals("$CONVERSATION_COMPLETE$"))
                {
                    // Conversation complete
                    ProcessDFJSON(contentType, json);
                }
                else
                {
                    //AddAIChat
                    lstchatItems.Add(new AiChatItem { IsAiChat = true, prompMessage = PromptMessage });
                    // Any reply that is not a completion is shown as a plain assistant text row.
                    assistanceAdapter.UpdateData(lstchatItems);
                    ScrollToBottom();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "Instance_UpdateAiChatData", ex);
            }
        }

        /// <summary>
        /// The header row always comes first, followed by one suggestion row for each entry in
        /// Comman.aiPromptslst; a null or empty prompt list leaves only the header.
        /// </summary>
        private void Setdata()
        {
            try
            {
                //1. Add header into chatitems list
                lstchatItems.Add(new AiChatItem { Isheader = true, headertitle = strqlTitle, headerdescription = strqlDescription });

                //2. Add AiPrompt into chatitems list
                if (Comman.aiPromptslst != null && Comman.aiPromptslst.Count > 0)
                {
                    foreach (var aiPrompt in Comman.aiPromptslst)
                    {
                        // The suggestion's prompt text is what gets sent later when the row is
                        // tapped; title and description are only displayed.
                        lstchatItems.Add(new AiChatItem { IsPromptItem = true, prompt = aiPrompt.prompt, prompttitle = aiPrompt.title, promptdescription = aiPrompt.description });
                    }
                }

                //3. Set the item into list.
                assistanceAdapter.UpdateData(lstchatItems);
                ScrollToBottom();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "Setdata", ex);
            }
        }

        private void ScrollToBottom()
        {
            // These guards skip scrolling when the views or the adapter were never assigned, for
            // example after OnCreate failed early.
            if (AiChatListview != null && assistanceAdapter != null)
            {
                // Post defers the scroll until the list view has handled the pending layout from
                // UpdateData, so the new rows exist when the selection moves.
                AiChatListview.Post(() =>
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            // Selecting at the adapter's Count targets the position just past the
                            // last row, which brings the newest row into view.
                            AiChatListview.SetSelection(assistanceAdapter.Count);
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.Name, "ScrollToBottom -> RunOnUiThread", ex);
                        }
                    });
                });
            }
        }

        public void ProcessDFJSON(string contentType, JObject jobject)
        {
            try
            {
                // The whole json object is turned back into text and read into JsonData, so the
                // completion card keeps every field that GoToNextScreen may later need.
                var userinput = jobject.ToString().Deserialize<JsonData>();
                string prompt = "";
                // The time label is computed once, when the card is created, and does not update
                // afterwards.
                string time = Util.GetRelativeTime(DateTime.Now, false);
                string prompttitle = "";
                string promptdescription = "";
                // An unrecognised contentType leaves prompt, title and description empty, but the
                // card is still added. GoToNextScreen then reaches its default branch and opens
                // PostTypeSelectActivity without a PostType.
                switch (contentType)
                {
                    case "post":
                        prompt = "post";
                        prompttitle = userinput.PostTitle;
                        promptdescription = userinput.PostDescription;
                        break;
                    case "alert":
                        prompt = "alert";
                        prompttitle = userinput.AlertTitle;
                        promptdescription = userinput.AlertDescription;
                        break;
                    case "event":
                        // Stored as "Event" with a capital E; GoToNextScreen lowercases it, so it
                        // still matches the "event" case there.
                        prompt = "Event";
                        // The event title is read straight from the raw JSON key "eventTitle"
                        // rather than from JsonData, and events get no description.
                        prompttitle = jobject.GetWithDefault("eventTitle", string.Empty);
                        break;
                    case "announcement":
                        prompt = "announcement";
                        prompttitle = userinput.AnnouncementTitle;
                        promptdescription = userinput.AnnouncementDescription;
                        break;
                    case "cfo":
                        prompt = "cfo";
                        prompttitle = userinput.CfoTitle;
                        break;
                }

                // The parsed JsonData rides on the card so the next screen can be prefilled when
                // the card is tapped.
                lstchatItems.Add(new AiChatItem { IsCompletion = true, prompttitle = prompttitle, promptdescription = promptdescription, prompt = prompt, time = time, CompletedJsonData = userinput });
                
                assistanceAdapter.UpdateData(lstchatItems);
                ScrollToBottom();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "ProcessDFJSON", ex);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Handlers are added on every resume and removed in OnPause, so each one is attached
            // once while the screen is visible and taps cannot fire twice.
            llback.Click += Llback_Click;
            sendbtn.Click += Sendbtn_Click;
            AiChatListview.ItemClick += AiChatListview_ItemClick;
        }

        /// <summary>
        /// On item click from   event send to  server. 
        /// based on server response we are going to open next screen.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">ItemClickEventArgs</param>
        private async void AiChatListview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Header rows, user rows and assistant reply rows fall through both branches and
                // do nothing when tapped.
                var aichatitem = assistanceAdapter[e.Position];
                if (aichatitem.IsCompletion)
                {
                    GoToNextScreen(aichatitem);
                }
                else if (aichatitem.IsPromptItem)
                {
                    // The user's row shows the prompt text, not its title. The API call that
                    // follows passes IsresetContextFlag true, whereas typed messages pass false.
                    // Its reply arrives later through Instance_UpdateAiChatData.
                    lstchatItems.Add(new AiChatItem { prompMessage = aichatitem.prompt });
                    assistanceAdapter.UpdateData(lstchatItems);
                    ScrollToBottom();
                    // Call API for Post and Alerts news post appearance
                    await APIClient.Instance.AiChatAsync(aichatitem.prompt, IsresetContextFlag: true, context: strContext, GroupId: GroupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "AiChatListview_ItemClick", ex);
            }
        }

        /// <summary>
        /// PostTypeSelectActivity is the default target; only the event and cfo branches replace
        /// the intent with a different activity. A null prompt makes ToLower throw, and the
        /// exception is logged.
        /// </summary>
        public void GoToNextScreen(AiChatItem aiChatItem)
        {
            try
            {
                Intent intent = new Intent(this, typeof(PostTypeSelectActivity));
                switch (aiChatItem.prompt.ToLower())
                {
                    case "post":
                        intent.PutExtra("PostType", "General Update");
                        break;
                    case "alert":
                        intent.PutExtra("PostType", "Alerts");
                        break;
                    case "announcement":
                        intent.PutExtra("PostType", "Announcement");

                        // Announcement dates and times are forwarded only when the card carries
                        // parsed JSON.
                        if (aiChatItem.CompletedJsonData != null)
                        {
                            intent.PutExtra("AnnouncementStartDate", aiChatItem.CompletedJsonData.AnnouncementStartDate);
                            intent.PutExtra("AnnouncementStartTime", aiChatItem.CompletedJsonData.AnnouncementStartTime);
                            intent.PutExtra("AnnouncementEndDate", aiChatItem.CompletedJsonData.AnnouncementEndDate);
                            intent.PutExtra("AnnouncementEndTime", aiChatItem.CompletedJsonData.AnnouncementEndTime);
                        }
                        break;
                    case "event":
                        // Adding Individual Event
                        intent = new Intent(this, typeof(EventTypeSelectActivity));
                        intent.PutExtra("AddNew", "AddNewCalenderEvent");

                        // Group extras are set only when this screen was opened for a group.
                        if (!string.IsNullOrEmpty(GroupId))
                        {
                            intent.PutExtra("GroupActivity", "GroupActivity");
                            intent.PutExtra("GroupId", GroupId);
                            // A group that is missing from local storage leaves "From" unset.
                            var group = SQLClient.Instance.GetGroupById(GroupId);
                            if (group != null)
                            {
                                intent.PutExtra("From", group.Type);
                            }
                        }

                        intent.PutExtra("EventType", "GeneralEvent");
                        if (aiChatItem.CompletedJsonData != null)
                        {
                            intent.PutExtra("EventStartDate", aiChatItem.CompletedJsonData.EventStartDate);
                            intent.PutExtra("EventEndDate", aiChatItem.CompletedJsonData.EventEndDate);
                            intent.PutExtra("EventStartTime", aiChatItem.CompletedJsonData.EventStartTime);
                            intent.PutExtra("EventEndTime", aiChatItem.CompletedJsonData.EventEndTime);
                        }
                        break;
                    case "cfo":
                        // Adding PTC Event
                        intent = new Intent(this, typeof(CalendarPTCActivity));

                        // The list of groups allowed to create PT events is read even when a
                        // GroupId is already known.
                        var ptcSQGroups = SQLClient.Instance.GetAllGroups(false).Where(x => x.CanCreatePTEvents).ToList();
                        if (!string.IsNullOrEmpty(GroupId))
                        {
                            intent.PutExtra("GroupId", GroupId);
                        }
                        else if (ptcSQGroups.Count != 0)
                        {
                            // Without a GroupId, the first group that can create PT events is
                            // used, and "From" is passed as a boolean here, whereas the event
                            // branch passes the group type string.
                            intent.PutExtra("GroupId", ptcSQGroups[0].GroupId);
                            intent.PutExtra("From", true);
                        }
                        else
                        {
                            // With no suitable group, an empty GroupId is still put so the extra
                            // is always present.
                            intent.PutExtra("GroupId", string.Empty);
                        }

                        if (aiChatItem.CompletedJsonData != null)
                        {
                            intent.PutExtra("Day", aiChatItem.CompletedJsonData.CfoDate);
                            intent.PutExtra("CfoStartTime", aiChatItem.CompletedJsonData.CfoStartTime);
                            intent.PutExtra("CfoEndTime", aiChatItem.CompletedJsonData.CfoEndTime);
                            // The duration amount is converted to a string before being put.
                            intent.PutExtra("CfoDurationAmount", aiChatItem.CompletedJsonData.CfoDurationAmount.ToString());
                            intent.PutExtra("CfoDurationUnit", aiChatItem.CompletedJsonData.CfoDurationUnit);
                        }
                        break;
                    default:
                        break;
                }
                // For event and cfo this repeats the GroupId put earlier; in the cfo fallback case
                // GroupId is empty, so the value chosen above is kept.
                if (!string.IsNullOrEmpty(GroupId))
                {
                    intent.PutExtra("GroupId", GroupId);
                }
                intent.PutExtra("IsFromAIAssistance", true);
                intent.PutExtra("prompttitle", aiChatItem.prompttitle);
                // The description extra is added only when it is non-empty; event and cfo cards
                // never have one.
                if (!string.IsNullOrEmpty(aiChatItem.promptdescription))
                {
                    intent.PutExtra("promptdescription", aiChatItem.promptdescription);
                }
                if ((aiChatItem.CompletedJsonData != null) && (aiChatItem.CompletedJsonData.SolderelRecipients != null) && (aiChatItem.CompletedJsonData.SolderelRecipients.Count > 0))
                {
                    // Recipients are serialized to a string before being placed on the intent.
                    var solderelRecipients = aiChatItem.CompletedJsonData.SolderelRecipients.Serialize();
                    intent.PutExtra("SolderelRecipients", solderelRecipients);
                }

                intent.PutExtra("IssOpenRecipient", true);
                this.StartActivity(intent);
                Util.EnterAnim(this);
                // Finishing right after StartActivity means Back does not return to the chat, and
                // OnDestroy then clears the history and context.
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "GoToNextScreen", ex);
            }
        }

        private async void Sendbtn_Click(object sender, EventArgs e)
        {
            try
            {
                //1. gather the message input  from chat.
                var message = txtEnterMsg.Text.Trim();

                if (!string.IsNullOrEmpty(message))
                {
                    //2. Add message to List to show on Chat Screen.
                    lstchatItems.Add(new AiChatItem { prompMessage = message });
                    assistanceAdapter.UpdateData(lstchatItems);
                    ScrollToBottom();

                    //3. Clear user input filed.
                    txtEnterMsg.Text = string.Empty;

                    // Call for API for getting the response from server.
                    await APIClient.Instance.AiChatAsync(strmsg: message, IsresetContextFlag: false, context: strContext, GroupId: GroupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.Name, "Sendbtn_Click", ex);
            }
        }

        /// <summary>
        /// On pause the activity on multiple call back will be triggred. So unregistered them  to avoid double entry from server.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // These mirror the subscriptions in OnResume, so pausing and resuming does not stack
            // duplicate handlers.
            llback.Click -= Llback_Click;
            sendbtn.Click -= Sendbtn_Click;
            AiChatListview.ItemClick -= AiChatListview_ItemClick;
        }

        protected override void OnDestroy()
        {
            // Unsubscribing stops the shared APIClient instance from calling into, and holding on
            // to, this destroyed activity.
            APIClient.Instance.UpdateAiChatData -= Instance_UpdateAiChatData;
            // Destroying drops the whole chat history and the server context.
            lstchatItems = new List<AiChatItem>();
            strContext = null;
            base.OnDestroy();
        }

        private void Llback_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
    }

    /// <summary>
    /// Ai Chat model for showing ai chat response and  ai Prompt. 
    /// </summary>
    public class AiChatItem
    {
        /// <summary>
        /// The row kind is taken from whichever flag is set. A user's own message row sets none of
        /// these flags.
        /// </summary>
        public bool Isheader { get; set; } // Title and text
        public string headertitle { get; set; } // Title and text
        public string headerdescription { get; set; } // Title and text

        public bool IsPromptItem { get; set; } // Image and Text
        public string prompttitle { get; set; }
        public string promptdescription { get; set; }
        /// <summary>
        /// Holds the text to send for suggestion rows, and the content-type word such as "post" or
        /// "Event" for completion cards.
        /// </summary>
        public string prompt { get; set; }

        public bool IsAiChat { get; set; } //Ai Chat
        /// <summary>
        /// Message text for both user rows and assistant replies; IsAiChat tells the two apart.
        /// </summary>
        public string prompMessage { get; set; }

        public bool IsCompletion { get; set; } //Card view hold Image text time, and other data.
        public string time { get; set; }

        /// <summary>
        /// Set only on completion cards and read by GoToNextScreen to prefill the next screen; null
        /// on every other row.
        /// </summary>
        public JsonData CompletedJsonData { get; set; }//Json data model
    }
}
