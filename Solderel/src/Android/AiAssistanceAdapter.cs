/*
 * Shows a chat as one list in which every position inflates the same row layout with five sections
 * and shows only the one chosen by the item's flags. The screen hands items in through the
 * constructor or UpdateData, each taking a copy, and GetView reads that copy by position. Header,
 * prompt and completion rows fill their own title fields; plain messages go to the user or the
 * assistant bubble depending on IsAiChat.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The AI assistant's chat: the header, the suggested prompt cards, the user's and the
    /// assistant's bubbles and the completion card, each AiChatItem in the part of the row its
    /// kind names.
    /// </summary>
    public class AiAssistanceAdapter : BaseAdapter<AiChatItem>
    {
        Activity _activity;
        List<AiChatItem> lstChatItems;

        public AiAssistanceAdapter(Activity activity, List<AiChatItem> items)
        {
            _activity = activity;
            // Copied so the screen can change its own list without changing what Count reports
            // between redraws.
            lstChatItems = new List<AiChatItem>(items);
        }

        /// <summary>
        /// A copy is kept, so items the screen adds later show only after the next UpdateData.
        /// </summary>
        public void UpdateData(List<AiChatItem> items)
        {
            lstChatItems = new List<AiChatItem>(items);
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return lstChatItems.Count; }
        }

        public override AiChatItem this[int position]
        {
            get { return lstChatItems[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            try
            {
                // Read before inflation; a bad position is logged by the catch and the incoming
                // convertView is returned unchanged.
                var item = lstChatItems[position];
                if (view == null)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.ai_assistance_row, parent, false);
                }
                var llHeader = view.FindViewById<LinearLayout>(Resource.Id.llAiHeader);
                var llPrompt = view.FindViewById<LinearLayout>(Resource.Id.llAiPrompt);
                var txtUserChat = view.FindViewById<TextView>(Resource.Id.txtUserChat);
                var txtAiChat = view.FindViewById<TextView>(Resource.Id.txtAiChat);
                var llCompletion = view.FindViewById<LinearLayout>(Resource.Id.llAiCompletion);
                // Every section is set Visible or Gone on each bind, because a recycled row may
                // still show the section of the item it held before.
                llHeader.Visibility = item.Isheader ? ViewStates.Visible : ViewStates.Gone;
                llPrompt.Visibility = item.IsPromptItem ? ViewStates.Visible : ViewStates.Gone;
                llCompletion.Visibility = item.IsCompletion ? ViewStates.Visible : ViewStates.Gone;
                // A bubble is any item with none of the three card flags; IsAiChat then picks
                // which side it shows on.
                bool isBubble = !item.Isheader && !item.IsPromptItem && !item.IsCompletion;
                txtUserChat.Visibility = isBubble && !item.IsAiChat ? ViewStates.Visible : ViewStates.Gone;
                txtAiChat.Visibility = isBubble && item.IsAiChat ? ViewStates.Visible : ViewStates.Gone;

                // Texts follow the order header, prompt, completion, assistant, user. An item with
                // two card flags shows both sections, but only the first one gets its text.
                if (item.Isheader)
                {
                    view.FindViewById<TextView>(Resource.Id.txtAiHeaderTitle).Text = item.headertitle ?? string.Empty;
                    view.FindViewById<TextView>(Resource.Id.txtAiHeaderDescription).Text = item.headerdescription ?? string.Empty;
                }
                else if (item.IsPromptItem)
                {
                    view.FindViewById<TextView>(Resource.Id.txtAiPromptTitle).Text = item.prompttitle ?? string.Empty;
                    view.FindViewById<TextView>(Resource.Id.txtAiPromptDescription).Text = item.promptdescription ?? string.Empty;
                }
                else if (item.IsCompletion)
                {
                    // The completion card reuses the prompt title and description and adds the
                    // time.
                    view.FindViewById<TextView>(Resource.Id.txtAiCompletionTitle).Text = item.prompttitle ?? string.Empty;
                    view.FindViewById<TextView>(Resource.Id.txtAiCompletionDescription).Text = item.promptdescription ?? string.Empty;
                    view.FindViewById<TextView>(Resource.Id.txtAiCompletionTime).Text = item.time ?? string.Empty;
                }
                else if (item.IsAiChat)
                {
                    // Null becomes empty text, so a recycled bubble never keeps the previous
                    // message.
                    txtAiChat.Text = item.prompMessage ?? string.Empty;
                }
                else
                {
                    txtUserChat.Text = item.prompMessage ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "GetView", ex);
            }
            return view;
        }
    }
}
