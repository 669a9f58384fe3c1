/*
 * Shows templates and drafts as a searchable Android list with two kinds of row: header rows that
 * show a display name, and data rows that summarise one template or draft. UpdateData replaces
 * both arrays on the UI thread. AllItems is the full set, and MatchItems is what the list shows.
 * Count, GetItemViewType, GetView and every tap handler index MatchItems, so a search only has to
 * swap that array. The nested SuggestionsFilter narrows AllItems by template title, and
 * ResetSearch restores the full set. Row controls open an edit, delete or share menu, and a check
 * icon toggles selection. Exceptions are caught locally and reported through Comman.MintException
 * instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using Solderel.Core;
using Com.Nostra13.Universalimageloader.Core.Listener;
using HtmlAgilityPack;
using static Android.Views.View;
using Object = Java.Lang.Object;

namespace Solderel.Android
{
    /// <summary>
    /// Implements IFilterable so a search box can ask for Filter. Count and the view methods are
    /// overridden to read MatchItems, so row content comes from this class's own arrays.
    /// </summary>
    public class TemplateFragmentAdapter : ArrayAdapter, global::Android.Widget.IFilterable
    {

        /// <summary>
        /// Holds the row last built by GetView or GenerateDataItemView. Both methods write it and
        /// return it.
        /// </summary>
        View view;
        /// <summary>
        /// Used to inflate layouts, read string resources, post work to the UI thread and start
        /// activities.
        /// </summary>
        Activity _activity;
        /// <summary>
        /// Created once in the constructor and handed out by the Filter property, so every search
        /// goes through the same instance.
        /// </summary>
        Filter filter;

        /// <summary>
        /// Complete data set as last passed to UpdateData. Searches always start from this array,
        /// never from MatchItems.
        /// </summary>
        public CreateFromItems[] AllItems;
        /// <summary>
        /// The rows currently displayed. Positions stored in view Tags are indexes into this array,
        /// so it must match what the list last drew.
        /// </summary>
        public CreateFromItems[] MatchItems;

        /// <summary>
        /// The filter reads this to toggle the empty-state text, but only when the fragment is a
        /// TemplateListFragment.
        /// </summary>
        public AndroidX.Fragment.App.Fragment _fragment;

        public TemplateFragmentAdapter(Activity context, AndroidX.Fragment.App.Fragment fragment, int txtViewResourceId) : base(context, txtViewResourceId)
        {
            _activity = context;
            _fragment = fragment;
            // The filter gets this adapter so it can read AllItems and assign MatchItems.
            filter = new SuggestionsFilter((this), _activity);
            try
            {
                // Empty arrays let Count return 0 before any data arrives.
                AllItems = new List<CreateFromItems>().ToArray();
                MatchItems = new List<CreateFromItems>().ToArray();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "StudentFragmentAdapater()", ex);
            }
        }
        /// <summary>
        /// Replaces the data with separate copies for AllItems and MatchItems, so a later filter
        /// assignment to MatchItems leaves AllItems alone. Any active search result is discarded
        /// until the filter runs again. The swap and NotifyDataSetChanged run together on the UI
        /// thread, where the list reads the adapter.
        /// </summary>
        public void UpdateData(List<CreateFromItems> createFromItems)
        {
            try
            {
                // Without an activity there is no UI thread to post to, and the update is dropped.
                if (_activity != null)
                {
                    _activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            AllItems = createFromItems.ToArray();
                            MatchItems = createFromItems.ToArray();
                            NotifyDataSetChanged();
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "UpdateData: RunOnUi thread", ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "UpdateData", ex);
            }
        }
        /// <summary>
        /// Reflects only the filtered rows, headers included.
        /// </summary>
        public override int Count
        {
            get { return MatchItems.Length; }
        }

        /// <summary>
        /// The ID is just the position, so it does not follow an item when filtering changes the
        /// order.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Type 0 is a data row and type 1 is a header. The list only passes a recycled view of the
        /// same type back in as convertView.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return 2; }
        }

        public override int GetItemViewType(int position)
        {
            try
            {
                var currentListData = MatchItems[position];
                // A header needs both the flag and a non-empty DisplayName. A header item with an
                // empty name falls to type 0 and is bound as a data row.
                if (currentListData.isHeader && !String.IsNullOrEmpty(currentListData.DisplayName))
                    return 1;
                else
                    return 0;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "GetItemViewType", ex);
            }

            // Reached only after an exception, for example a position past the end of MatchItems,
            // and treats the row as data.
            return 0;
        }

        /// <summary>
        /// Dispatches on the view type, so header items never reach the data-row binder.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            view = convertView;
            try
            {
                if (GetItemViewType(position) == 1)
                    view = GetHeaderView(position, convertView, parent);
                else
                    view = GenerateDataItemView(position, convertView, parent);

                return view;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "GetView", ex);
            }
            // After an exception this returns whatever view was last assigned, which may be the
            // unbound convertView.
            return view;
        }

        /// <summary>
        /// Binds a data row from one item's template, or its draft if no template is set. Both
        /// expose Title, Message, media counts, creator and creation time. It fills the title, a
        /// text-only preview of the message, a media summary and a "created by" line.
        /// </summary>
        View GenerateDataItemView(int position, View convertView, ViewGroup parent)
        {
            view = convertView;
            try
            {

                // When both are set, templates wins.
                var currentListData = MatchItems[position].drafts;
                if (MatchItems[position].templates != null)
                {
                    currentListData = MatchItems[position].templates;
                }

                CreateFromItemsViewHolder holder = null;

                // A recycled row carries its holder in Tag. A view without one gets a freshly
                // inflated layout.
                if (view != null)
                    holder = view.Tag as CreateFromItemsViewHolder;

                // One-time setup for a new row: look up the controls, set fixed layout and
                // visibility, and decide whether the options icon shows. This block decides the
                // icon's visibility and click wiring only when the holder is created.
                if (holder == null)
                {
                    holder = new CreateFromItemsViewHolder();
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.templates_list_item_layout, parent, false);


                    holder.imgIcon = view.FindViewById<ImageView>(Resource.Id.home_teacher_item_photo);
                    holder.imgoption = view.FindViewById<ImageView>(Resource.Id.imgdeleteclass);
                    holder.txtDisplayName = view.FindViewById<TextView>(Resource.Id.home_teacher_item_name);
                    holder.txtDesc = view.FindViewById<TextView>(Resource.Id.home_teacher_last_message);
                    holder.txtTimeDesc = view.FindViewById<TextView>(Resource.Id.home_admin_last_message_time);
                    holder.txtjoined = (TextView)view.FindViewById(Resource.Id.home_teacher_last_message_joined);
                    holder.ivcheck = view.FindViewById<ImageView>(Resource.Id.ivcheck);
                    holder.llModerator = view.FindViewById<LinearLayout>(Resource.Id.llModerator);
                    holder.rlMain = view.FindViewById<RelativeLayout>(Resource.Id.rlmain);
                    holder.viewLine = (View)view.FindViewById(Resource.Id.viewLine);
                    holder.txtmediacount = view.FindViewById<TextView>(Resource.Id.home_teacher_last_attachments);
                    holder.txtDisplayName.SetTypeface(holder.txtDisplayName.Typeface, TypefaceStyle.Bold);


                    LinearLayout.LayoutParams layoutParameters2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                    RelativeLayout.LayoutParams layoutParameters3 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    // Places the timestamp right of the photo and below the attachments view, with
                    // a 35 dp right margin.
                    layoutParameters3.AddRule(LayoutRules.RightOf, Resource.Id.home_teacher_item_photo);
                    layoutParameters3.AddRule(LayoutRules.Below, Resource.Id.attachments);
                    layoutParameters3.SetMargins(0, 0, Util.DpToPixels(35), 0);
                    holder.txtTimeDesc.LayoutParameters = layoutParameters3;
                    layoutParameters2.SetMargins(0, 0, 0, 0);
                    holder.rlMain.LayoutParameters = layoutParameters2;
                    holder.imgoption.SetImageDrawable(_activity.GetDrawable(Resource.Drawable.ic_more_horiz_black_24dp));
                    // The minimum height is given in pixels, not dp.
                    holder.rlMain.SetMinimumHeight(150);
                    // The shared layout has moderator, photo, joined-text and check controls that
                    // this list hides.
                    holder.llModerator.Visibility = ViewStates.Gone;
                    holder.imgIcon.Visibility = ViewStates.Gone;
                    holder.txtjoined.Visibility = ViewStates.Gone;
                    holder.ivcheck.Visibility = ViewStates.Gone;


                    holder.txtmediacount.Visibility = ViewStates.Visible;

                    // The options icon is hidden only when the item allows neither delete nor edit
                    // and the current profile is not the owner. Any one of the three keeps it
                    // visible.
                    if (currentListData != null && !currentListData.CommandCanDelete && !currentListData.CommandCanEdit && !currentListData.OwnerId.Equals(Comman.Profile.ProfileId))
                    {
                        holder.imgoption.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.imgoption.Visibility = ViewStates.Visible;
                    }


                    // Removing before adding keeps the handler attached once, even if this code
                    // runs again for the same view.
                    holder.imgoption.Click -= Imgoption_Click;
                    holder.imgoption.Click += Imgoption_Click;
                }

                // Refreshed on every bind, because a recycled row can show a different position
                // than before. Imgoption_Click reads it back.
                holder.imgoption.Tag = position;

                holder.viewLine.Visibility = ViewStates.Visible;

                if (!string.IsNullOrEmpty(currentListData.Title))
                {
                    holder.txtDisplayName.Text = currentListData.Title;
                }
                else
                {
                    // Untitled items show fixed English text rather than a string resource.
                    holder.txtDisplayName.Text = "No Title";
                }


                // When the message embeds images, the img tags are cut out before the HTML becomes
                // text, so the preview shows only text.
                if (Validations.IsImageContentInHTML(currentListData.Message))
                {
                    try
                    {
                        List<string> inneststring = new List<string>();
                        string finaloutput = currentListData.Message;

                        HtmlDocument doc = new HtmlDocument();
                        doc.LoadHtml(currentListData.Message);
                        // SelectNodes returns null rather than an empty collection when nothing
                        // matches.
                        HtmlNodeCollection Node = doc.DocumentNode.SelectNodes("//img[@src]");
                        if (Node != null)
                        {
                            foreach (HtmlNode node in Node)
                            {
                                // The src values are only counted. Each one triggers the removal
                                // of one img tag below.
                                string url = node.GetAttributeValue("src", "null");
                                inneststring.Add(url);
                            }
                        }
                        // Each pass cuts from the first remaining "<img" through the next ">". For
                        // example, "a<img src='x'>b" becomes "ab". If the raw text has fewer
                        // "<img" matches than parsed nodes, IndexOf returns -1, Substring throws,
                        // and that pass is logged and skipped.
                        for (int i = 0; inneststring.Count > i; i++)
                        {
                            try
                            {
                                var tagStart = finaloutput.IndexOf("<img");
                                var tagEnd = finaloutput.IndexOf(">", tagStart + 1);
                                finaloutput = string.Format("{0}{1}", finaloutput.Substring(0, tagStart), finaloutput.Substring(tagEnd + 1));
                            }
                            catch (Exception e)
                            {
                                Comman.MintException(Class.SimpleName, "htmlimageview-findimage", e);
                            }
                        }
                        // Uses BufferType.Normal here, while the non-image branches below use
                        // Spannable.
                        holder.txtDesc.SetText(Util.GetTextFromhtml(finaloutput), TextView.BufferType.Normal);
                    }
                    catch (Exception e)
                    {
                        Comman.MintException(Class.SimpleName, "GetView-htmlimageview", e);
                    }
                }

                else
                {
                    // The replacement removes "<br><br>" only when it is directly followed by the
                    // object replacement character. A plain "<br><br>" is left in place.
                    if (currentListData.Message.Contains("<br><br>"))
                    {
                        string message = currentListData.Message.Replace("<br><br>￼", "");

                        holder.txtDesc.SetText(Util.GetTextFromhtml(message), TextView.BufferType.Spannable);
                    }

                    else
                    {
                        holder.txtDesc.SetText(Util.GetTextFromhtml(currentListData.Message), TextView.BufferType.Spannable);
                    }
                }

                // Checks the converted text, not the raw message. HTML that converts to nothing
                // hides the description line.
                if (string.IsNullOrEmpty(holder.txtDesc.Text))
                {
                    holder.txtDesc.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.txtDesc.Visibility = ViewStates.Visible;
                }
                var mediacount = string.Empty;

                // All four counts at zero give the Nomediafiles string. Otherwise the first
                // non-zero count starts the text and each later one is appended with the "and"
                // resource. For example, with 2 images and 1 file, the image count string is
                // followed by a space, the "and" word and the file count string.
                if (currentListData.ImageCount == 0 && currentListData.VideoCount == 0 && currentListData.AudioCount == 0 && currentListData.FileCount == 0)
                {
                    mediacount = _activity.Resources.GetString(Resource.String.Nomediafiles);
                }
                else
                {
                    if (currentListData.ImageCount > 0)
                    {
                        mediacount = Util.GetCountString(currentListData.ImageCount, _activity.Resources.GetString(Resource.String.mediafilecountimage));

                    }
                    // Video is joined only if images already started the text. Otherwise video
                    // begins it. Audio and file follow the same pattern.
                    if (currentListData.VideoCount > 0 && !String.IsNullOrEmpty(mediacount))
                    {
                        mediacount = string.Format("{0} {1}{2}", mediacount, _activity.Resources.GetString(Resource.String.mediafilecountand), Util.GetCountString(currentListData.VideoCount, _activity.Resources.GetString(Resource.String.mediafilecountvideo)));
                    }
                    else if (currentListData.VideoCount > 0)
                    {
                        mediacount = Util.GetCountString(currentListData.VideoCount, _activity.Resources.GetString(Resource.String.mediafilecountvideo));
                    }

                    if (currentListData.AudioCount > 0 && !String.IsNullOrEmpty(mediacount))
                    {
                        mediacount = string.Format("{0} {1}{2}", mediacount, _activity.Resources.GetString(Resource.String.mediafilecountand), Util.GetCountString(currentListData.AudioCount, _activity.Resources.GetString(Resource.String.mediafilecountaudio)));
                    }
                    else if (currentListData.AudioCount > 0)
                    {
                        mediacount = Util.GetCountString(currentListData.AudioCount, _activity.Resources.GetString(Resource.String.mediafilecountaudio));
                    }

                    if (currentListData.FileCount > 0 && !String.IsNullOrEmpty(mediacount))
                    {
                        mediacount = string.Format("{0} {1}{2}", mediacount, _activity.Resources.GetString(Resource.String.mediafilecountand), Util.GetCountString(currentListData.FileCount, _activity.Resources.GetString(Resource.String.mediafilecountfile)));
                    }
                    else if (currentListData.FileCount > 0)
                    {
                        mediacount = Util.GetCountString(currentListData.FileCount, _activity.Resources.GetString(Resource.String.mediafilecountfile));
                    }
                }

                holder.txtmediacount.Text = mediacount;
                DateTime _lastpostdate = currentListData.createdOn;

                // Month first, 12-hour clock, with the AM/PM marker taken from the current
                // culture.
                var datevalue = _lastpostdate.ToString("MM/dd/yyyy, hh:mm tt");
                // The "Created by" wording is hard-coded rather than a resource.
                holder.txtTimeDesc.Text = string.Format("Created by {0} on {1}", currentListData.createdBy, datevalue);

                // Position Tags let Ivcheck_Click, and any reader of rlMain's Tag, map a tap back
                // to MatchItems.
                holder.ivcheck.Tag = position;

                holder.rlMain.Tag = position;

                // Unlike the options icon, the check handler is re-wired on every bind, with the
                // same remove-then-add pattern to avoid duplicates.
                holder.ivcheck.Click -= Ivcheck_Click;
                holder.ivcheck.Click += Ivcheck_Click;


            }
            catch (Exception e)
            {
                Comman.MintException(Class.SimpleName, "GetView", e);
            }
            // After an exception this returns the row as far as it was bound.
            return view;
        }

        /// <summary>
        /// Builds a popup from a menu resource shared with post lists. It removes the entries that
        /// do not apply to this item, shows the popup, then routes the chosen entry to delete, edit
        /// or share.
        /// </summary>
        void Imgoption_Click(object sender, EventArgs e)
        {
            try
            {
                global::Android.Views.View img = (global::Android.Views.View)sender;

                // Tag holds the position from the last bind, so this is the item the row currently
                // shows in MatchItems.
                var TemplateorDraftItems = MatchItems[(int)img.Tag];

                // The theme wrapper applies the MyPopupMenu style to the popup.
                var context = new ContextThemeWrapper(_activity, Resource.Style.MyPopupMenu);
                using (global::Android.Widget.PopupMenu popup = new global::Android.Widget.PopupMenu(context, img))
                {
                    popup.MenuInflater.Inflate(Resource.Menu.templatepopmenu, popup.Menu);
                    // Menu titles are replaced with localised strings from resources.
                    IMenuItemExtensions.SetTitle(popup.Menu.FindItem(Resource.Id.actionedit), _activity.Resources.GetString(Resource.String.edit));
                    IMenuItemExtensions.SetTitle(popup.Menu.FindItem(Resource.Id.actiondelete), _activity.Resources.GetString(Resource.String.delete));
                    IMenuItemExtensions.SetTitle(popup.Menu.FindItem(Resource.Id.actionshare), _activity.Resources.GetString(Resource.String.Share));

                    // These post-only actions (read state, pin, hide, comments, restore, permanent
                    // delete) have no meaning for templates or drafts.
                    popup.Menu.RemoveItem(Resource.Id.actionread);
                    popup.Menu.RemoveItem(Resource.Id.actionunread);
                    popup.Menu.RemoveItem(Resource.Id.actionpin);
                    popup.Menu.RemoveItem(Resource.Id.actionunpin);
                    popup.Menu.RemoveItem(Resource.Id.actionhide);
                    popup.Menu.RemoveItem(Resource.Id.actionshow);
                    popup.Menu.RemoveItem(Resource.Id.actionclosecomment);
                    popup.Menu.RemoveItem(Resource.Id.actionopencomments);
                    popup.Menu.RemoveItem(Resource.Id.actionrestore);
                    popup.Menu.RemoveItem(Resource.Id.actiondeletepermanently);

                    if (TemplateorDraftItems != null)
                    {
                        // Share survives only for a template owned by the current profile. Any
                        // item with a draft loses it.
                        if (TemplateorDraftItems.drafts != null || (TemplateorDraftItems.templates != null && !TemplateorDraftItems.templates.OwnerId.Equals(Comman.Profile.ProfileId)))
                        {
                            popup.Menu.RemoveItem(Resource.Id.actionshare);
                        }
                    }
                    // Delete is removed when the template, or the draft, does not allow delete.
                    if ((TemplateorDraftItems != null && TemplateorDraftItems.templates != null && !TemplateorDraftItems.templates.CommandCanDelete) || (TemplateorDraftItems.drafts != null && !TemplateorDraftItems.drafts.CommandCanDelete))
                    {
                        popup.Menu.RemoveItem(Resource.Id.actiondelete);
                    }

                    // Edit is removed for every draft and for templates without edit permission,
                    // so only editable templates keep it.
                    if ((TemplateorDraftItems != null && TemplateorDraftItems.templates != null && !TemplateorDraftItems.templates.CommandCanEdit) || (TemplateorDraftItems != null && TemplateorDraftItems.drafts != null))
                    {
                        popup.Menu.RemoveItem(Resource.Id.actionedit);
                    }
                    popup.Show();

                    // The handler reads img.Tag when the entry is chosen. That Tag is the same
                    // position used to pick the item above.
                    popup.MenuItemClick += async (menuItemSender, menuItemClickEventArgs) =>
                    {
                        try
                        {
                            switch (menuItemClickEventArgs.Item.ItemId)
                            {
                                case Resource.Id.actiondelete:
                                    DeleteClick((int)img.Tag);
                                    break;
                                case Resource.Id.actionedit:
                                    EditClick((int)img.Tag);
                                    break;
                                case Resource.Id.actionshare:
                                    // Share stays only for owned templates, so PostId comes from
                                    // the template. It stays null otherwise.
                                    string PostId = null;
                                    if (TemplateorDraftItems.templates != null)
                                    {
                                        PostId = TemplateorDraftItems.templates.PostsId;
                                    }
                                    // The dialog receives the PostType extra of the activity that
                                    // hosts this list.
                                    var sharetemplate = new ShareTemplateDialog(_activity, _activity.Intent.GetStringExtra("PostType"), PostId);
                                    sharetemplate.SetCancelable(false);
                                    sharetemplate.Show();
                                    break;
                                default:
                                    // An unknown menu ID is written to stderr and otherwise
                                    // ignored.
                                    System.Console.Error.WriteLine("Unrecognized menu item clicked: {0}", menuItemClickEventArgs.Item.ItemId);
                                    return;
                            }

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "Imgoption_Click -> popup.MenuItemClick", ex);
                        }
                    };

                }

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Imgoption_Click", ex);
            }
        }

        /// <summary>
        /// Fetches the post's details to learn its type, then opens PostTypeSelectActivity in edit
        /// mode. Before starting it, the matching local record is stored in a static Util field.
        /// This method is async void, so its caller cannot await it, and failures surface only
        /// through the catch below.
        /// </summary>
        async void EditClick(int position)
        {
            try
            {
                // The progress dialog is dismissed before navigation and disposed when the using
                // block ends, including after an exception.
                using (var progressBar = Util.GetProgressDialog(_activity, _activity.Resources.GetString(Resource.String.loading)))
                {
                    var items = MatchItems[position];
                    string DraftOrTempID = null;
                    if (items != null)
                    {
                        Intent editIntent = new Intent(_activity, typeof(PostTypeSelectActivity));
                        // GroupId and NormalPost are passed through unchanged from the launching
                        // intent.
                        editIntent.PutExtra("GroupId", _activity.Intent.GetStringExtra("GroupId"));
                        editIntent.PutExtra("NormalPost", _activity.Intent.GetStringExtra("NormalPost"));
                        editIntent.PutExtra("FromTemplateDraft", true);
                        editIntent.PutExtra("FromEditTemplateDraft", true);
                        if (items.drafts != null)
                        {
                            DraftOrTempID = items.drafts.PostsId;

                        }
                        // Checked after drafts, so a template's ID wins when both are set.
                        if (items.templates != null)
                        {
                            editIntent.PutExtra("IsTemplatePost", true);
                            DraftOrTempID = items.templates.PostsId;
                        }

                        editIntent.PutExtra("DraftOrTempID", DraftOrTempID);

                        // The details come back as a collection of mixed objects. Only the
                        // List<PostType> entry is used, and if several are present the last one
                        // wins.
                        var json = await APIClient.Instance.GetPostDetailsAsync(DraftOrTempID, Util.IsDemo);
                        List<PostType> postTypes = new List<PostType>();
                        if (json != null)
                        {
                            foreach (var detail in json)
                            {
                                if (detail is List<PostType>)
                                {
                                    try
                                    {
                                        postTypes = detail as List<PostType>;
                                    }
                                    catch (Exception ex)
                                    {
                                        Comman.MintException(this.Class.SimpleName, "CreateFromListView_ItemClick - posttype", ex);
                                    }
                                }
                            }
                        }

                        // Only the first post type decides. "tagAnnouncements" opens announcement
                        // editing, "tagUrgent" opens Alerts, and anything else, including an empty
                        // list, uses the host's PostType.
                        if (postTypes != null && postTypes.Count > 0 && postTypes[0].postType == "tagAnnouncements")
                        {
                            editIntent.PutExtra("FromEditAnnouncement", true);
                            editIntent.PutExtra("PostType", "Announcement");
                            // Announcements go into a different Util field than ordinary posts,
                            // and both are loaded from the local SQL store by the same ID.
                            Util._announcementItem = SQLClient.Instance.GetAnnouncementById(DraftOrTempID);
                        }
                        else if (postTypes != null && postTypes.Count > 0 && postTypes[0].postType == "tagUrgent")
                        {
                            editIntent.PutExtra("FromEdit", true);
                            editIntent.PutExtra("PostType", "Alerts");
                            Util.CurrentViewingPost = SQLClient.Instance.GetPostsById(DraftOrTempID);
                        }
                        else
                        {
                            editIntent.PutExtra("FromEdit", true);
                            editIntent.PutExtra("PostType", _activity.Intent.GetStringExtra("PostType"));
                            Util.CurrentViewingPost = SQLClient.Instance.GetPostsById((DraftOrTempID));
                        }

                        // Dismissed explicitly so the dialog is gone before the next activity
                        // appears.
                        progressBar.Dismiss();
                        _activity.StartActivity(editIntent);
                        Util.EnterAnim(_activity);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "EditClick", ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, then sends a delete command for the item's post ID.
        /// </summary>
        void DeleteClick(int position)
        {
            try
            {
                // Positions at or past the end of MatchItems are ignored without a dialog.
                if (MatchItems.Length > position)
                {
                    var items = MatchItems[position];
                    string PostId = string.Empty;
                    // The template's ID overrides the draft's. IsDraft below depends only on
                    // whether drafts is set.
                    if (items.drafts != null)
                        PostId = items.drafts.PostsId;
                    if (items.templates != null)
                        PostId = items.templates.PostsId;

                    var title = string.Empty;

                    bool IsDraft;

                    if (items.drafts != null)
                    {
                        IsDraft = true;
                        title = _activity.Resources.GetString(Resource.String.confirmDraftDelete);
                    }
                    else
                    {
                        IsDraft = false;
                        title = _activity.Resources.GetString(Resource.String.confirmTemplateDelete);
                    }

                    // "No" closes the dialog and does nothing else. "Yes" awaits
                    // UpdateTemplateAction with the position and draft flag captured here.
                    using (var alert = new AlertDialog.Builder(_activity).SetTitle(title)
                        .SetNegativeButton("No", (sender, e) => { }).SetPositiveButton("Yes", async (sender, e) =>
                        {
                            await UpdateTemplateAction(PostId, SimplePostCommand.delete, position, IsDraft);
                        }))
                    {
                        alert.Create().Show();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "DeleteClick", ex);
            }
        }

        /// <summary>
        /// Sends a post command and reports the outcome with a toast. AllItems and MatchItems are
        /// not changed here, so the redraw shows the same rows until UpdateData supplies new data.
        /// </summary>
        async Task UpdateTemplateAction(string postId, SimplePostCommand action, int position, bool IsDraft)
        {
            try
            {
                // When offline, only the network alert toast is shown and no request is made.
                if (Comman.IsNetworkAvailable)
                {
                    using (var dialog = Util.GetProgressDialog(_activity, _activity.Resources.GetString(Resource.String.update)))
                    {
                        try
                        {
                            // The success message depends on IsDraft. A false result shows the
                            // common error message instead.
                            if (await APIClient.Instance.UpdatePostAsync(postId, action, Util.IsDemo))
                            {
                                if (IsDraft)
                                {
                                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.deletedraftsuccess));
                                }
                                else
                                {
                                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.deletetemplatesuccess));
                                }
                            }
                            else
                            {
                                Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.commonerrormsg));
                            }
                            // Runs after both success and failure. If the call throws, these lines
                            // are skipped, and the dialog is closed when the using block disposes
                            // it.
                            dialog.Dismiss();
                            NotifyDataSetChanged();
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "UpdateTemplateAction-1", ex);
                        }
                    }
                }
                else
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.alertNetwork));
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "UpdateTemplateAction", ex);
            }
        }



        /// <summary>
        /// Toggles IsSelected on every item in MatchItems whose non-null DisplayName equals the
        /// tapped item's. For example, if three rows share a name and the tapped one is selected,
        /// all three become unselected. An item with a null DisplayName matches nothing, not even
        /// itself.
        /// </summary>
        void Ivcheck_Click(object sender, EventArgs e)
        {
            ImageView _view;
            try
            {
                _view = (ImageView)sender;
                // The tapped item's current state decides the direction for the whole group.
                if (MatchItems[(int)_view.Tag].IsSelected)
                {
                    // ToList is needed because ForEach is a List method, not a LINQ one.
                    MatchItems.Where(x => x.DisplayName != null && x.DisplayName == MatchItems[(int)_view.Tag].DisplayName).ToList().ForEach(x =>
                    {
                        x.IsSelected = false;
                    });
                }

                else
                {
                    MatchItems.Where(x => x.DisplayName != null && x.DisplayName == MatchItems[(int)_view.Tag].DisplayName).ToList().ForEach(x =>
                    {
                        x.IsSelected = true;
                    });
                }

                // Redraws so the check state of every affected row updates.
                NotifyDataSetChanged();

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Ivcheck_Click", ex);
            }
        }
        /// <summary>
        /// Binds a header row that shows only DisplayName. Unlike the data rows, it stores its
        /// holder in the view's Tag, so recycled headers skip inflation.
        /// </summary>
        View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            // This local view shadows the field of the same name, so header binding never writes
            // the field.
            View view = convertView;
            try
            {
                var currentListData = MatchItems[position];
                HeaderViewHolder holder = null;

                if (view != null)
                    holder = view.Tag as HeaderViewHolder;

                if (holder == null)
                {
                    holder = new HeaderViewHolder();
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.create_common_view_layout, parent, false);
                    holder.txtDisplayName = view.FindViewById<TextView>(Resource.Id.commonviewtxt);
                    holder.txtselectedlink = view.FindViewById<TextView>(Resource.Id.selectedlink);
                    holder.RlMainHeader = view.FindViewById<RelativeLayout>(Resource.Id.Rlmain);
                    holder.llMainHeader = view.FindViewById<LinearLayout>(Resource.Id.llmain);
                    holder.txtDisplayName.Visibility = ViewStates.Visible;
                    // The shared layout's link text is hidden in this list.
                    holder.txtselectedlink.Visibility = ViewStates.Gone;
                    view.Tag = holder;
                }

                holder.txtDisplayName.Text = currentListData.DisplayName;
                // Padding is cleared on every bind, not only at creation.
                holder.llMainHeader.SetPadding(0, 0, 0, 0);

            }
            catch (Exception e)
            {
                Comman.MintException(Class.SimpleName, "GetHeaderView", e);
            }
            return view;
        }


        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag holds a Java object.
        /// </summary>
        class CreateFromItemsViewHolder : Java.Lang.Object
        {
            public TextView txtDisplayName { get; set; }
            public TextView txtDesc { get; set; }
            public TextView txtTimeDesc { get; set; }
            public TextView txtjoined { get; set; }
            public TextView txtmediacount { get; set; }
            public ImageView imgIcon { get; set; }
            public ImageView imgoption { get; set; }
            public ImageView ivcheck { get; set; }
            public LinearLayout llModerator { get; set; }
            public RelativeLayout rlMain { get; set; }
            public View viewLine { get; set; }

            public CreateFromItemsViewHolder()
            {
            }
        }
        /// <summary>
        /// Always returns the single instance made in the constructor.
        /// </summary>
        public override Filter Filter
        {
            get { return filter; }
        }

        /// <summary>
        /// Android runs PerformFiltering on a worker thread and PublishResults afterwards on the UI
        /// thread. The two calls hand results to each other through matchList, and every change to
        /// the adapter is posted to the UI thread.
        /// </summary>
        class SuggestionsFilter : Filter
        {
            private readonly TemplateFragmentAdapter _adapter;
            /// <summary>
            /// Set by PerformFiltering and read by PublishResults for a non-empty search.
            /// </summary>
            List<CreateFromItems> matchList;

            Activity _activity;
            public SuggestionsFilter(TemplateFragmentAdapter adapter, Activity context)
            {
                _adapter = adapter;
                _activity = context;
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                FilterResults filterResults = new FilterResults();
                try
                {
                    // An empty search restores the full list instead of filtering.
                    if (!String.IsNullOrEmpty(constraint.ToString()))
                    {
                        // Both sides are lowercased, so the match ignores case.
                        var searchFor = constraint.ToString().ToLower();

                        matchList = new List<CreateFromItems>();
                        // Because && binds tighter than ||, headers are always kept, and other
                        // items are kept only when a template Title contains the text. For
                        // example, searching "plan" keeps every header and a template titled
                        // "Lesson Plan", but drops draft-only items and untitled templates.
                        // Headers stay even when nothing under them matches.
                        foreach (CreateFromItems sg in _adapter.AllItems.Where(x => x.isHeader || x.templates != null && !String.IsNullOrEmpty(x.templates.Title) && x.templates.Title.ToLower().Contains(searchFor)).ToList())
                        {
                            matchList.Add(sg);
                        }
                        // MatchItems is assigned on the UI thread here, during filtering, and again
                        // from matchList in PublishResults.
                        var matched = matchList.ToArray();
                        // Captures its own copy of the array, so later changes to matchList do not
                        // affect this assignment.
                        _adapter._activity.RunOnUiThread(() =>
                        {
                            _adapter.MatchItems = matched;
                            _adapter.NotifyDataSetChanged();
                        });
                        // FilterResults carries the display names as Java strings. PublishResults
                        // does not read them and uses matchList instead.
                        Object[] displayNames = new Object[matchList.Count];
                        for (int i = 0; i < matchList.Count; i++)
                        {
                            displayNames[i] = new Java.Lang.String(matchList[i].DisplayName);
                        }

                        filterResults.Values = displayNames;
                        // The count includes headers.
                        filterResults.Count = matchList.Count;

                        // The empty-state text is handled only for a TemplateListFragment whose
                        // activity is still running.
                        if ((_adapter._fragment as TemplateListFragment) != null && Util.IsActivityNotFinished(_adapter._activity))
                        {
                            _adapter._activity.RunOnUiThread(() =>
                            {
                                // matchList includes every header, so the "no items" text appears
                                // only when AllItems has no headers either. It shows with 5/20/5/5
                                // dp padding.
                                if (matchList.Count == 0)
                                {
                                    (_adapter._fragment as TemplateListFragment).txtnoitem.Visibility = ViewStates.Visible;
                                    (_adapter._fragment as TemplateListFragment).txtnoitem.SetPadding(Util.DpToPixels(5), Util.DpToPixels(20), Util.DpToPixels(5), Util.DpToPixels(5));
                                }
                                else
                                {
                                    (_adapter._fragment as TemplateListFragment).txtnoitem.Visibility = ViewStates.Gone;
                                }

                            });

                        }

                    }
                    else
                    {
                        // Returns the empty FilterResults made above. PublishResults then copies
                        // AllItems again.
                        _adapter.ResetSearch();
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, "PerformFiltering", ex);
                }

                return filterResults;
            }

            /// <summary>
            /// For an empty search, MatchItems gets a copy of AllItems. Otherwise it gets a copy of
            /// the latest matchList. Both branches then redraw.
            /// </summary>
            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                try
                {
                    _adapter._activity.RunOnUiThread(() =>
                    {
                        if (String.IsNullOrEmpty(constraint.ToString()))
                            _adapter.MatchItems = _adapter.AllItems.ToArray();
                        else
                            _adapter.MatchItems = matchList.ToArray();
                        _adapter.NotifyDataSetChanged();
                    });
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, "PublishResults", ex);
                }
            }

        }

        /// <summary>
        /// Unlike UpdateData and PublishResults, this makes MatchItems the same array object as
        /// AllItems, not a copy. Nothing happens once the activity is finishing.
        /// </summary>
        public void ResetSearch()
        {
            try
            {
                if (Util.IsActivityNotFinished(_activity))
                {
                    _activity.RunOnUiThread(() =>
                    {
                        MatchItems = AllItems;
                        NotifyDataSetChanged();
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ResetSearch", ex);
            }
        }

    }
}
