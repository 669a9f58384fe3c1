using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using Newtonsoft.Json.Linq;
#pragma warning disable CS0618

namespace Solderel.Android
{
    public partial class HomeNewAdpter : BaseAdapter<PostsWrapper>, IUpdateAdapter<Posts>, IGetItemClickInterface
    {
        class WebhookCarouselSimplePostHolder : PostHolder
        {
            public TextView txtProfileName { get; set; }
            public ImageView imgDownArrow { get; set; }
            public LinearLayout lnrActionBottom { get; set; }
            public RecyclerView recyclerViewCarouselImage { get; set; }
            public WebCarouselListAdapter adapter { get; set; }
            public ImageView imgMuteNotification { get; set; }
        }
        class AssignmentPostHolder : PostHolder
        {
            public View viewMainheader { get; set; }
            public ImageView imgProfile { get; set; }
            public ImageView imgDownArrow { get; set; }
            public ImageView imgMuteNotification { get; set; }
            public TextView txtProfileName { get; set; }
            public TextView txtProfileDisc { get; set; }
            public TextView txtTime { get; set; }
            public LinearLayout llmainresponcewiting { get; set; }
            public TextView txtstudentinstructionnote { get; set; }
            public LinearLayout llStudentInstructionview { get; set; }
            public TextView txtParentInstruction { get; set; }
            public LinearLayout llParentInstructionview { get; set; }
            public LinearLayout llAudioStudent { get; set; }
            public LinearLayout llAudioParent { get; set; }
            public ImageView imgCoverimage { get; set; }
            public TextView txtactivityname { get; set; }
            public TextView txtAssignOn { get; set; }
            public TextView txtAssignTo { get; set; }
            public TextView txtTemplateAttached { get; set; }
            public TextView txtresponsecount { get; set; }
            public TextView txtPendingApproveCount { get; set; }
            public Button btnadd { get; set; }
            public ImageView imgParent { get; set; }
            public ImageView imgstudent { get; set; }
            public LinearLayout llassignon { get; set; }
            public LinearLayout lldueby { get; set; }
            public LinearLayout llassignto { get; set; }
            public TextView txtdueby { get; set; }
            public LinearLayout llfolderview { get; set; }
            public TextView txtfolder { get; set; }
            public LinearLayout llComments { get; set; }
            public TextView txtLike { get; set; }
            public TextView txtComments { get; set; }
            public ImageView ivComment { get; set; }
            public LinearLayout llbottom { get; set; }
            public LinearLayout llTemplateView { get; set; }
            public TextView txtParentInstructionlabel { get; set; }
            public TextView txtStudentInstructionlabel { get; set; }
            public TextView txtAccept { get; set; }
            public TextView txtreject { get; set; }
            public TextView txtPostFeedback { get; set; }
            public View vAccept { get; set; }
            public View vReject { get; set; }
            public View vpostfeedback { get; set; }
            public View viewbottomline { get; set; }
            public TextView txtassignbody { get; set; }
            public TextView txtimagecount { get; set; }
            public Button btnreview { get; set; }
            public TextView txtTeacherNotelabel { get; set; }
            public LinearLayout llTeacherNoteview { get; set; }
            public TextView txtTeacherNote { get; set; }
            public LinearLayout llAudioTeacherNote { get; set; }
            public ImageView imgTeacherNote { get; set; }
            public LinearLayout llresponseaddview { get; set; }
            public LinearLayout llViewResponse { get; set; }
            public TextView txtEditResponse { get; set; }
            public Button btnview { get; set; }
            public RelativeLayout rlStudentlabelView { get; set; }
            public RelativeLayout rlTeacherlabelView { get; set; }
            public RelativeLayout rlParentlabelView { get; set; }
            public TextView txtViewStudentFormatedText { get; set; }
            public TextView txtViewTeacherFormatedText { get; set; }
            public TextView txtViewParentFormatedText { get; set; }
        }

        class AdsPostHolder : PostHolder
        {
            public RecyclerView recyclerViewAds { get; set; }
        }

        public async void RenderRecommendedUserJoinedPost(int position)
        {
            LinearLayout llRcd11 = null;
            try
            {
                LinearLayout llShowWelcomeBottom1 = null;

                llRcd11.Click += (sender, args) =>
                {
                    try
                    {
                        LinearLayout ll = (LinearLayout)sender;
                        activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
                        Intent intent = new Intent(activity, typeof(RecommendActivity));
                        intent.PutExtra("FolderName", ll.FindViewById<TextView>(Resource.Id.txtllRecommendUserJoinedPostFolderName1).Text);
                        intent.PutExtra("MsgId", ll.Tag.ToString());
                        activity.StartActivity(intent);
                        Util.EnterAnim(activity);

                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "RenderRecommendedUserJoinedPost -> llCC.Click", ex);
                    }
                };

                llShowWelcomeBottom1.Click += async (sender, args) =>
                {
                    try
                    {
                        activity.StartActivity(typeof(RecommendActivity));
                        activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "RenderRecommendedUserJoinedPost -> llShowWelcomeBottom1.Click", ex);
                    }
                };
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.GetType().Name, "RenderRecommendedUserJoinedPost", ex);
            }

        }

        void renderProfilePictureUpdatePost(PostHolder holder, Posts post)
        {
            try
            {
                // This cast requires the holder to be a RenderProfilePictureUpdatePostHolder. Any
                // other type throws, and the outer catch logs it.
                var holderProfilePictureUpdatePost = (RenderProfilePictureUpdatePostHolder)holder;
                holderProfilePictureUpdatePost.txtllAddProfilePhoto.Tag = Position;

                holderProfilePictureUpdatePost.txtllAddProfilePhoto.Click += (sender, e) =>
                {
                    try
                    {
                        // The Tag holds the adapter Position captured at bind time and indexes
                        // PostsProfilePictureUpdatePostLst. A child profile goes to the child
                        // editors, and any other profile goes to EditProfileActivity.
                        if (PostsProfilePictureUpdatePostLst[(int)((TextView)sender).Tag].IsChildProfile)
                        {
                            string ChildId = PostsProfilePictureUpdatePostLst[(int)((TextView)sender).Tag].ProfileId;
                            // A child that is already in the cached profile is edited by ChildId.
                            // If the child is not found, the add-child screen opens with no id.
                            if (Comman.Profile.Children.Find(x => x.ChildId == ChildId) != null)
                            {
                                Intent intent = new Intent(activity, typeof(UpdateChildActivity));
                                intent.PutExtra("ChildId", ChildId);
                                activity.StartActivity(intent);

                            }
                            else
                            {
                                Intent intent = new Intent(activity, typeof(AddChildActivity));
                                activity.StartActivity(intent);
                            }
                            Util.EnterAnim(activity);
                        }
                        else
                        {
                            Intent intent = new Intent(activity, typeof(EditProfileActivity));
                            activity.StartActivity(intent);
                            Util.EnterAnim(activity);
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderProfilePictureUpdatePost -> llAddProfilePhoto.Click", ex);
                    }
                };

                holderProfilePictureUpdatePost.txtSkip.Click += async (sender, e) =>
                {
                    try
                    {
                        // The network check runs before the progress dialog is created, so an
                        // offline tap shows only a toast.
                        if (!Comman.IsNetworkAvailable)
                        {
                            Util.CustomToastShort(activity, activity.Resources.GetString(Resource.String.no_network_connection));
                            return;
                        }

                        var progress = Util.GetProgressDialog(activity, "Please wait ...");

                        try
                        {
                            if (PostsProfilePictureUpdatePostLst[(int)((TextView)sender).Tag].IsChildProfile)
                            {
                                var childLookupResponse = new JObject
                                {
                                    { "skipProfilePicturePost", true }
                                };
                                await APIClient.Instance.UpdateChildrenAsync(
                                    PostsProfilePictureUpdatePostLst[(int)((TextView)sender).Tag].ProfileId,
                                    childLookupResponse, isDemo);
                            }
                            else
                            {
                                await APIClient.Instance.ProfilePictureUpdatePostSkip(isDemo);
                            }

                            // The local row is deleted before the adapter update is posted to the
                            // UI thread. Both steps are skipped if either server call throws.
                            SQLClient.Instance.DeleteNewPostsByPost(post);
                            activity?.RunOnUiThread(() =>
                            {
                                try
                                {
                                    RemoveItem(post);
                                    NotifyDataSetChanged();
                                }
                                catch (Exception ex)
                                {
                                    Comman.MintException(GetType().Name, "renderProfilePictureUpdatePost -> txtSkip.Click-RunOnUiThread", ex);
                                }
                            });
                        }
                        finally
                        {
                            // The dialog is dismissed in finally so that it closes on both success
                            // and failure of the skip request.
                            progress.Dismiss();
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderProfilePictureUpdatePost -> txtSkip.Click", ex);
                    }
                };

                // The delegate is declared as null first so that the lambda body can refer to
                // itself and unsubscribe from FileUploaded once an upload has been handled.
                Action<bool, string, global::Android.Net.Uri> fileUploaded = null;
                fileUploaded =
                    async (succeeded, fileId, localFilePath) =>
                {
                    try
                    {
                        // The handler acts only while an activity exists and the delegate is still
                        // assigned.
                        if (activity != null && fileUploaded != null)
                        {
                            if (succeeded)
                            {
                                
                                holderProfilePictureUpdatePost.imgProfilePictureUpdatePhoto.SetImageURI(localFilePath);
                                
                                try
                                {
                                    // The row index comes from the Tag that was set on
                                    // txtllAddProfilePhoto at bind time, not from the position at
                                    // the moment the upload finishes.
                                    if (PostsProfilePictureUpdatePostLst[(int)holderProfilePictureUpdatePost.txtllAddProfilePhoto.Tag].IsChildProfile)
                                    {
                                        var childLookupResponse = new JObject
                                        {
                                            { "photoId", fileId }
                                        };
                                        await APIClient.Instance.UpdateChildrenAsync(
                                            PostsProfilePictureUpdatePostLst[(int)holderProfilePictureUpdatePost.txtllAddProfilePhoto.Tag].ProfileId,
                                            childLookupResponse, isDemo);
                                        Util.CustomToastShort(activity, "Successfully updated profile picture");

                                        // The card is removed from the adapter and from the local
                                        // store only after the server call returns. If the call
                                        // throws, the card stays.
                                        RemoveItem(post);
                                        SQLClient.Instance.DeleteNewPostsByPost(post);
                                    }
                                    else
                                    {
                                        await APIClient.Instance.UpdateProfileAsync(Comman.Profile.FirstName, Comman.Profile.LastName,
                                            Comman.Profile.Gender, Comman.Profile.ZipCode, fileId, isDemo, false);

                                        Util.CustomToastShort(activity, "Successfully updated profile picture");

                                        RemoveItem(post);
                                        SQLClient.Instance.DeleteNewPostsByPost(post);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    Console.Error.WriteLine(ex);
                                    Util.CustomToastShort(activity, "Failed to update profile picture. Please try again.");
                                }

                                if (localFilePath != null)
                                {
                                    File.Delete(localFilePath.ToString().Replace("file://", ""));
                                    localFilePath = null;
                                }
                            }
                            else
                            {
                                Util.CustomToastShort(activity, "Unable to upload the file. Please try again.");
                            }

                            // Unsubscribing after each result means one photo pick is handled
                            // exactly once. A later tap on the photo subscribes again.
                            activity?.RunOnUiThread(() =>
                            {
                                try
                                {
                                    (activity as MainActivity).FileUploaded -= fileUploaded;
                                }
                                catch (Exception ex)
                                {
                                    Comman.MintException(this.GetType().Name, "renderProfilePictureUpdatePost -> fileUploaded-RunOnUiThread", ex);
                                }
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderProfilePictureUpdatePost -> fileUploaded", ex);
                    }
                };

                holderProfilePictureUpdatePost.imgProfilePictureUpdatePhoto.Click += (sender, e) =>
                {
                    try
                    {
                        if (activity != null && fileUploaded != null)
                        {
                            // The picker opens only from MainActivity or ProfileActivity, because
                            // only those two expose FileUploaded. Inside any other activity a tap
                            // does nothing.
                            if (activity is MainActivity || activity is ProfileActivity)
                            {
                                // Removing the handler before adding it keeps repeated taps from
                                // stacking several subscriptions, which would run the update once
                                // per tap.
                                if (activity is MainActivity)
                                {
                                    (activity as MainActivity).FileUploaded -= fileUploaded;
                                    (activity as MainActivity).FileUploaded += fileUploaded;
                                }
                                else if (activity is ProfileActivity)
                                {
                                    (activity as ProfileActivity).FileUploaded -= fileUploaded;
                                    (activity as ProfileActivity).FileUploaded += fileUploaded;
                                }
                                var dialog = new AddPhotoDialog(activity, false);
                                dialog.Show();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderProfilePictureUpdatePost -> imgProfilePictureUpdatePhoto.Click", ex);
                    }
                };
            }
            catch (Exception ex)
            {
                Comman.MintException(this.GetType().Name, "renderProfilePictureUpdatePost", ex);
            }
        }

#if HEADUP_SQLDATA_MODELS
        void renderFlagInappropriatePost(RenderFlagInappropriatePostHolder holder, Posts post)
        {
            try
            {
                var utilPerstist = new Util();
                HeadupCardInfoChartVariations headupCardInfoChartVariation = new HeadupCardInfoChartVariations();
                // Later checks overwrite postUserId. When several ids are present, the teacher id
                // wins over the student id, and the student id wins over the parent id.
                headupCardInfoChartVariation = utilPerstist.DeserializeObject<HeadupCardInfoChartVariations>(post.SqlData.headupMetadata, "ChartVariations");
                postUserId = null;
                if (headupCardInfoChartVariation.HeadupParentProfileId != null)
                    postUserId = headupCardInfoChartVariation.HeadupParentProfileId.Value;
                if (headupCardInfoChartVariation.HeadupStudentProfileId != null)
                    postUserId = headupCardInfoChartVariation.HeadupStudentProfileId.Value;
                if (headupCardInfoChartVariation.HeadupTeacherProfileId != null)
                    postUserId = headupCardInfoChartVariation.HeadupTeacherProfileId.Value;
                holder.themedTextViewMain.SetTheme(Color.ParseColor("#f3f1f2"));
                holder.themedTextViewBottom.SetTheme(Color.ParseColor("#f3f1f2"));

                // The subject is URL-decoded before HTML parsing, so encoded markup such as
                // %3Cbr%3E becomes a tag first.
                ISpanned spanned = Html.FromHtml(WebUtility.UrlDecode(post.Subject));
                holder.txtPostBody.SetText(spanned, TextView.BufferType.Spannable);

                Linkify.AddLinks(holder.txtPostBody, MatchOptions.WebUrls | MatchOptions.PhoneNumbers | MatchOptions.EmailAddresses);
                holder.txtPostBody.LinksClickable = true;
                holder.txtPostBody.MovementMethod = LinkMovementMethod.Instance;

                // LineCount is only meaningful after layout, so the check is posted to run after
                // the view has been measured.
                holder.txtPostBody.Post(delegate
                {
                    // A body of more than 4 lines shows the read-more link. Both branches cap the
                    // body at 5 lines, so a 5-line body is shown whole and still offers the link.
                    if (holder.txtPostBody.LineCount > 4)
                    {
                        holder.txtlnkReadMore.Visibility = ViewStates.Visible;
                        holder.txtPostBody.SetMaxLines(5);
                    }
                    else
                    {
                        holder.txtlnkReadMore.Visibility = ViewStates.Gone;
                        holder.txtPostBody.SetMaxLines(5);
                    }
                });


                // The holder itself is stored in the Tag so that the click handler reads the
                // holder's current Position and does not rely on a captured index.
                holder.txtlnkReadMore.Tag = holder;
                holder.txtlnkReadMore.Click += (sender, e) =>
                {
                    try
                    {
                        var parentHolder =
                        ((TextView)sender).Tag as RenderFlagInappropriatePostHolder;
                        if (parentHolder != null)
                        {
                            Posts localPost = GetPost(parentHolder.Position);

                            var intLineHeight = parentHolder.txtPostBody.LineHeight;
                            // IsReadMore set to true means the body is currently expanded. Each
                            // tap flips the flag along with the label and the line cap.
                            if (localPost.IsReadMore)
                            {
                                parentHolder.txtReadMore.Text = "Read More";
                                SpannableString text = new SpannableString(parentHolder.txtReadMore.Text);
                                text.SetSpan(new ForegroundColorSpan(activity.Resources.GetColor(
                                    Resource.Color.blue_default)), 0, parentHolder.txtReadMore.Text.Length, SpanTypes.ExclusiveExclusive);
                                parentHolder.txtReadMore.SetText(text, TextView.BufferType.Spannable);
                                parentHolder.txtReadMore.MovementMethod = LinkMovementMethod.Instance;
                                parentHolder.txtPostBody.SetMaxLines(5);
                                localPost.IsReadMore = false;

                            }
                            else
                            {
                                parentHolder.txtReadMore.Text = "Read Less";
                                SpannableString text = new SpannableString(parentHolder.txtReadMore.Text);
                                text.SetSpan(new ForegroundColorSpan(activity.Resources.GetColor(
                                    Resource.Color.blue_default)), 0, parentHolder.txtReadMore.Text.Length, SpanTypes.ExclusiveExclusive);
                                parentHolder.txtReadMore.SetText(text, TextView.BufferType.Spannable);
                                parentHolder.txtReadMore.MovementMethod = LinkMovementMethod.Instance;
                                // int.MaxValue removes the line cap so the full body is shown.
                                parentHolder.txtPostBody.SetMaxLines(int.MaxValue);
                                localPost.IsReadMore = true;
                            }

                        }
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(GetType().Name, "txtlnkReadMore", ex);
                    }
                };

                // Position is captured in the Tag at bind time. The block handler itself uses the
                // captured post.
                holder.txtBlockUser.Tag = Position;
                holder.txtBlockUser.Click += async (sender, e) =>
                {
                    try
                    {
                        var dialog = new AlertDialog.Builder(activity);
                        dialog.SetTitle("Block User");
                        dialog.SetMessage("\n" + "Once blocked, you will no longer receive messages or notification from " + post.SqlData.fromName + "." + "\n\n" + "Are you sure you want to block ?");
                        dialog.SetPositiveButton("Block", async delegate
                        {
                            try
                            {
                                var progress = Util.GetProgressDialog(activity, "Please wait ...");
                                try
                                {
                                    var responsedata = await APIClient.Instance.BlockMember(post.SqlData.fromId, reason: "block from flag");

                                    Intent intent = new Intent(activity, typeof(MainActivity));

                                    // SetFlags replaces every flag set before it, so the final
                                    // SetFlags leaves ReorderToFront as the intent's only flag.
                                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                                    intent.AddFlags(ActivityFlags.NoAnimation);
                                    intent.AddFlags(ActivityFlags.ClearTop);
                                    intent.SetFlags(ActivityFlags.ReorderToFront);
                                    activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
                                    activity.StartActivity(intent);
                                }
                                finally
                                {
                                    progress.Dismiss();
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Comman.MintException(this.GetType().Name, "llBlockUser -> Onclick-btnBlock", ex);
                            }
                        });

                        dialog.SetNegativeButton("Cancel", delegate
                        {
                        });
                        var alertDialog = dialog.Create();
                        alertDialog.Show();
                        Util.DialogAnim(activity);
                        Button buttonPositive = (alertDialog).GetButton((int)(DialogButtonType.Positive));
                        Button buttonNegative = (alertDialog).GetButton((int)(DialogButtonType.Negative));
                        buttonPositive.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                        buttonNegative.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> llBlockUser.Click", ex);
                    }
                };

                holder.lnrPopUpMenuRefActIgnoreFlagDots.Tag = Position;

                // This plain-text rendering replaces the spanned HTML text set above once it is
                // assigned to txtPostBody.
                string decodedString = WebUtility.UrlDecode(post.Subject);
                decodedString = decodedString.Replace(@"<br />", System.Environment.NewLine);
                decodedString = decodedString.Replace("<br />", System.Environment.NewLine);
                decodedString = decodedString.Replace(@"<ol>", "").Replace(@"</ol>", "");
                // Each list item begins a new line prefixed with a box character. The closing tags
                // are dropped.
                decodedString = decodedString.Replace(@"<li>", System.Environment.NewLine + "▢ ").Replace(@"</li>", "");
                decodedString = decodedString.Replace(@"<ul>  ", System.Environment.NewLine);
                decodedString = decodedString.Replace(@"<ul>", "");
                decodedString = decodedString.Replace(@"<div>", "");
                decodedString = decodedString.Replace(@"</div>", "");
                // The iframe markup is replaced with a "Watch Youtube Video" label, and the
                // extracted link is appended after a blank line so it appears as its own line.
                if (decodedString.Contains("<iframe"))
                {
                    string youtubelink = Util.GetEmbeddedVideoLink(decodedString);
                    decodedString = decodedString.Replace(@"<iframe" + youtubelink + "</iframe>", "Watch Youtube Video");
                    decodedString = decodedString + System.Environment.NewLine + System.Environment.NewLine + youtubelink;
                }
                holder.txtPostBody.MovementMethod = new LinkMovementMethod();
                holder.txtPostBody.Text = decodedString;


                // Images take priority over video. A post with either an image tag or at least one
                // image id never shows a video frame.
                if (post.SqlData.postImageUrls.postImagesTag != null || post.SqlData.postImageUrls.postImagesIds.Count > 0)
                {
                    holder.imgDescription.Tag = Position;
                    // A "LocalImage" post shows its first local file. Otherwise the render URL is
                    // loaded at screen size.
                    if (post.SqlData.postImageUrls.postImagesTag == "LocalImage")
                    {
                        holder.imgDescription.SetImageURI(Util.GetUri(post.SqlData.postImageUrls.LocalFilePaths[0]));
                    }
                    else
                    {
                            UIUtil.loadImage(holder.imgDescription, Util._screenSize.X, Util._screenSize.Y, post.SqlData.postImageUrls.renderUrl, _activity, null);
                    }
                }
                else if (post.SqlData.videoList != null && post.SqlData.videoList.Count > 0)
                {
                    holder.imgDescription.Tag = Position;
                    // Frame extraction runs on a background thread, after binding has finished.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                      try
                      {
                        var mediaMetadataRetriever = new MediaMetadataRetriever();
                        if (post.SqlData.videoList != null && post.SqlData.videoList.Count > 0 &&
                            post.SqlData.videoList[0].videoTag == "LocalVideo")
                        {
                            var uri = global::Android.Net.Uri.Parse(post.SqlData.videoList[0].LocalFilePaths[0]);

                            // The holder is checked again because it may have been released by the
                            // time the deferred callback runs.
                            if (holder?.imgDescription == null) { return;}
                            mediaMetadataRetriever.SetDataSource(activity, uri);
                        }
                        else
                        {
                            // A remote video uses its id as the data source, with no extra
                            // headers.
                            mediaMetadataRetriever.SetDataSource(post.SqlData.videoList[0].id, new Dictionary<string, string>());
                        }
                        // MediaMetadataRetriever times are in microseconds, so 1 asks for the
                        // frame nearest 1 µs, which is effectively the first frame.
                        var bmFrame = mediaMetadataRetriever.GetFrameAtTime(1);

                        activity?.RunOnUiThread(() =>
                        {
                            if (holder?.imgDescription == null) { return;}
                            holder.imgDescription.SetImageBitmap(bmFrame);
                        });
                      }
                      catch (System.Exception ex)
                      {
                          Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> videoFrame", ex);
                      }
                    });
                }

                // Remove and Ignore both carry the bind-time Position. Handlers read it back from
                // the Tag, not from the current holder.
                holder.btnRemove.Tag = Position;
                holder.btnIgnore.Tag = Position;
                holder.btnRemove.Click += (sender, e) =>
                {
                    try
                    {
                        Button btnRemove = (Button)sender;
                        var position = (int)btnRemove.Tag;
                        var alertDialogBuilder = new AlertDialog.Builder(activity);
                        alertDialogBuilder.SetTitle("Remove or Ignore");

                        alertDialogBuilder.SetPositiveButton("Remove", rmPostDate);
                        alertDialogBuilder.SetNegativeButton("Cancel", catDate);
                        alertDialogBuilder.SetNeutralButton("Ignore the Flagged Post", async delegate
                        {
                            var alertDialogBuilder1 = new AlertDialog.Builder(activity);
                            alertDialogBuilder1.SetTitle("Remove or Ignore");

                            alertDialogBuilder1.SetPositiveButton("Ignore and Block", async delegate
                            {
                                // isIgnore is set before the server request, so it is already true
                                // even if UpdateFlag throws.
                                isIgnore = true;
                                try
                                {
                                    var progress = Util.GetProgressDialog(activity, "Please wait ...");
                                    try
                                    {
                                        // The last argument is true only on this "Ignore and
                                        // Block" path. The plain Ignore paths pass false.
                                        var flagResponse = await APIClient.Instance.UpdateFlag(post.SqlData.postId, false, true);

                                        string popTag;
                                        EmojiconTextView themedTextViewMain;
                                        EmojiconTextView themedTextViewBottom;
                                        headupCardInfoChartVariation = utilPerstist.DeserializeObject<HeadupCardInfoChartVariations>(post.SqlData.headupMetadata, "ChartVariations");
                                        // A missing or empty theme id falls back by headupType:
                                        // "Need" uses "OFT", and every other type uses "XAD".
                                        if (headupCardInfoChartVariation.HeadupThemeId == null || headupCardInfoChartVariation.HeadupThemeId == string.Empty)
                                        {
                                            if (post.SqlData.headupType == "Need")
                                            {
                                                headupCardInfoChartVariation.HeadupThemeId = "OFT";
                                            }
                                            else
                                            {
                                                headupCardInfoChartVariation.HeadupThemeId = "XAD";
                                            }
                                        }
                                        popTag = headupCardInfoChartVariation.HeadupThemeId;
                                        PopularHeadup popularHeadup = new PopularHeadup();
                                        popularHeadup = popularHeadup.GetPopularHeadupById(popTag);
                                        themedTextViewMain = (EmojiconTextView)activity.FindViewById(Resource.Id.txtViewAnimated2height);
                                        themedTextViewBottom = (EmojiconTextView)activity.FindViewById(Resource.Id.txtViewAnimatedAboveAndBelow);
                                        // Here a color string that cannot be parsed is ignored and
                                        // the text is still set. The two plain Ignore paths let
                                        // the same error reach their catch.
                                        try
                                        {
                                            themedTextViewMain.SetTheme(Color.ParseColor(popularHeadup.ThemeColorCodeTextView));
                                            themedTextViewBottom.SetTheme(Color.ParseColor(popularHeadup.ThemeColorCodeTextView));
                                        }
                                        catch { }
                                        themedTextViewMain.Text = popularHeadup.MainText;

                                        themedTextViewBottom.Text = "";
                                        isPost = false;
                                        // isPost false marks an ignore, as opposed to a removal.
                                        // The position is recorded before IgnorePost runs.
                                        removeCommentPosition = position;
                                        IgnorePost(post.SqlData.postId);

                                        Intent intent2 = new Intent(activity, typeof(BlockUserActivity));

                                        // These extras read declareAssignment and list from the
                                        // activity, so this path depends on the state of that
                                        // screen.
                                        intent2.PutExtra("posttag", activity.declareAssignment.viewId.Tag.ToString());
                                        intent2.PutExtra("folderpopulartags", headupCardInfoChartVariation.HeadupThemeId);
                                        intent2.PutExtra("popularpostheadtag", list[(int)activity.declareAssignment.imgEditHeadup.Tag].PopularHeadup.PopularHeadupTag);
                                        intent2.PutExtra("SenderProfileId", post.SqlData.fromId);
                                        intent2.PutExtra("SenderName", post.SqlData.fromName);
                                        intent2.PutExtra("ScreenOld", "MainActivity");
                                        activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
                                        activity.StartActivity(intent2);
                                    }
                                    finally
                                    {
                                        progress.Dismiss();
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> IgnoreRemove.Click", ex);
                                }
                            });

                            alertDialogBuilder1.SetNegativeButton("Ignore", async delegate
                            {
                                try
                                {
                                    isIgnore = true;
                                    var progress = Util.GetProgressDialog(activity, "Please wait ...");
                                    try
                                    {
                                        var flagResponse = await APIClient.Instance.UpdateFlag(post.SqlData.postId, false, false);

                                        string popTag;
                                        EmojiconTextView themedTextViewMain;
                                        EmojiconTextView themedTextViewBottom;
                                        headupCardInfoChartVariation = utilPerstist.DeserializeObject<HeadupCardInfoChartVariations>(post.SqlData.headupMetadata, "ChartVariations");
                                        if (headupCardInfoChartVariation.HeadupThemeId == null || headupCardInfoChartVariation.HeadupThemeId == string.Empty)
                                        {
                                            if (post.SqlData.headupType == "Need")
                                            {
                                                headupCardInfoChartVariation.HeadupThemeId = "OFT";
                                            }
                                            else
                                            {
                                                headupCardInfoChartVariation.HeadupThemeId = "XAD";
                                            }
                                        }
                                        popTag = headupCardInfoChartVariation.HeadupThemeId;
                                        PopularHeadup popularHeadup = new PopularHeadup();
                                        popularHeadup = popularHeadup.GetPopularHeadupById(popTag);
                                        themedTextViewMain = (EmojiconTextView)activity.FindViewById(Resource.Id.txtViewAnimated2height);
                                        themedTextViewBottom = (EmojiconTextView)activity.FindViewById(Resource.Id.txtViewAnimatedAboveAndBelow);
                                        themedTextViewMain.SetTheme(Color.ParseColor(popularHeadup.ThemeColorCodeTextView));
                                        themedTextViewBottom.SetTheme(Color.ParseColor(popularHeadup.ThemeColorCodeTextView));
                                        themedTextViewMain.Text = popularHeadup.MainText;

                                        themedTextViewBottom.Text = "";
                                        isPost = false;
                                        removeCommentPosition = position;
                                        IgnorePost(post.SqlData.postId);
                                    }
                                    finally
                                    {
                                        progress.Dismiss();
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> btnRemove.Click", ex);
                                }
                            });

                            alertDialogBuilder1.SetNeutralButton("Cancel", async delegate
                            {
                            });

                            var alertDialog1 = alertDialogBuilder1.Create();
                            alertDialog1.Show();
                            Util.DialogAnim(activity);
                            Button buttonPositive1 = (alertDialog1).GetButton((int)DialogButtonType.Positive);
                            Button buttonNegative1 = (alertDialog1).GetButton((int)DialogButtonType.Negative);
                            Button buttonNeutral1 = (alertDialog1).GetButton((int)DialogButtonType.Neutral);
                            buttonPositive1.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                            buttonNegative1.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                            buttonNeutral1.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                        });

                        var alertDialog = alertDialogBuilder.Create();
                        alertDialog.Show();
                        Util.DialogAnim(activity);
                        Button buttonNegative = (alertDialog).GetButton((int)DialogButtonType.Negative);
                        Button buttonPositive = (alertDialog).GetButton((int)DialogButtonType.Positive);
                        Button buttonNeutral = (alertDialog).GetButton((int)DialogButtonType.Neutral);
                        buttonNegative.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                        buttonPositive.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                        buttonNeutral.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> btnRemove.Click", ex);
                    }
                };

                holder.btnIgnore.Click += (sender, e) =>
                {
                    try
                    {
                        var btn = (Button)sender;
                        var position = (int)btn.Tag;
                            var alertDialogBuilder = new AlertDialog.Builder(activity);
                            alertDialogBuilder.SetTitle("Confirm");
                            // The message tells the user that a later flag on the same post will
                            // not notify them.
                            alertDialogBuilder.SetMessage("Are you sure you want to Ignore this Post? You will not be notified if someone flags this post again.");

                            alertDialogBuilder.SetPositiveButton("Ignore", async delegate
                            {
                                try
                                {
                                    isIgnore = true;
                                    var progress = Util.GetProgressDialog(activity, "Please wait ...");
                                    try
                                    {
                                        var flagResponse = await APIClient.Instance.UpdateFlag(post.SqlData.postId, false, false);

                                        string popTag;
                                        EmojiconTextView themedTextViewMain;
                                        EmojiconTextView themedTextViewBottom;
                                        headupCardInfoChartVariation = utilPerstist.DeserializeObject<HeadupCardInfoChartVariations>(post.SqlData.headupMetadata, "ChartVariations");
                                        if (headupCardInfoChartVariation.HeadupThemeId == null || headupCardInfoChartVariation.HeadupThemeId == string.Empty)
                                        {
                                            if (post.SqlData.headupType == "Need")
                                            {
                                                headupCardInfoChartVariation.HeadupThemeId = "OFT";
                                            }
                                            else
                                            {
                                                headupCardInfoChartVariation.HeadupThemeId = "XAD";
                                            }
                                        }
                                        popTag = headupCardInfoChartVariation.HeadupThemeId;
                                        PopularHeadup popularHeadup = new PopularHeadup();
                                        popularHeadup = popularHeadup.GetPopularHeadupById(popTag);
                                        themedTextViewMain = (EmojiconTextView)activity.FindViewById(Resource.Id.txtViewAnimated2height);
                                        themedTextViewBottom = (EmojiconTextView)activity.FindViewById(Resource.Id.txtViewAnimatedAboveAndBelow);
                                        themedTextViewMain.SetTheme(Color.ParseColor(popularHeadup.ThemeColorCodeTextView));
                                        themedTextViewBottom.SetTheme(Color.ParseColor(popularHeadup.ThemeColorCodeTextView));
                                        themedTextViewMain.Text = popularHeadup.MainText;

                                        themedTextViewBottom.Text = "";
                                        isPost = false;
                                        removeCommentPosition = position;
                                        IgnorePost(post.SqlData.postId);
                                    }
                                    finally
                                    {
                                        progress.Dismiss();
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> btnRemove.Click", ex);
                                }
                            });

                            alertDialogBuilder.SetNegativeButton("Cancel", async delegate
                            {

                            });


                            var alertDialog = alertDialogBuilder.Create();
                            alertDialog.Show();
                            Util.DialogAnim(activity);

                            Button buttonNegative = (alertDialog).GetButton((int)DialogButtonType.Negative);
                            Button buttonPositive = (alertDialog).GetButton((int)DialogButtonType.Positive);
                            buttonNegative.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                            buttonPositive.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> btnRemove.Click", ex);
                    }
                };

                holder.btnAccept.Tag = Position;
                holder.btnAccept.Click += (sender, e) =>
                {
                    try
                    {
                        var btn = (Button)sender;
                        var position = (int)btn.Tag;

                        {
                            var alertDialogBuilder = new AlertDialog.Builder(activity);
                            alertDialogBuilder.SetTitle("Confirm");
                            alertDialogBuilder.SetMessage("Are you sure you want to remove this post");

                            alertDialogBuilder.SetPositiveButton("Remove", async delegate
                            {
                                try
                                {
                                    var progress = Util.GetProgressDialog(activity, "Please wait ...");
                                    try
                                    {
                                        // isPost true marks this as a removal, unlike the ignore
                                        // paths, which set it to false.
                                        isPost = true;
                                        removeCommentPosition = position;
                                        // The removal is delegated to the activity together with
                                        // the bind-time position. The toast and the refresh follow
                                        // without waiting on a result.
                                        activity.ResponseAction("Remove", post.SqlData.postId, "Flaggned", null, position);
                                        Util.CustomToastShort(this.activity, "Post marked deleted.");
                                        NotifyDataSetChanged();
                                    }
                                    finally
                                    {
                                        progress.Dismiss();
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> btnRemove.Click", ex);
                                }
                            });

                            alertDialogBuilder.SetNegativeButton("Cancel", async delegate
                            {

                            });


                            var alertDialog = alertDialogBuilder.Create();
                            alertDialog.Show();
                            Util.DialogAnim(activity);
                            Button buttonNegative = (alertDialog).GetButton((int)DialogButtonType.Negative);
                            Button buttonPositive = (alertDialog).GetButton((int)DialogButtonType.Positive);
                            buttonNegative.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                            buttonPositive.SetTextColor(activity.Resources.GetColor(Resource.Color.blue_default));
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost -> btnRemove.Click", ex);
                    }
                };


                holder.relParent.Tag = Position;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.GetType().Name, "renderFlagInappropriatePost", ex);
            }
        }
#endif
    }
}
