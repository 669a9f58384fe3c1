/*
 * Draws every kind of feed card for HomeNewAdpter, and handles the taps on those cards. Most
 * Render* methods follow one pattern: they reuse convertView when its Tag is the holder type they
 * expect, otherwise they inflate their layout, look up the views and wire the taps once, and then
 * rebind every text and visibility from the current post, because a recycled row still shows the
 * previous post. Like, translate, delete and flag answers go to APIClient.Instance; translations
 * and deletions come back through its events and not through this code. Every failure is sent to
 * Comman.MintException, and the method still returns whatever view it has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using AlertDialog = Android.App.AlertDialog;

namespace Solderel.Android
{
    /// <summary>
    /// The feed's cards: each Render* builder draws its post kind into the views its holder
    /// names. A recycled row keeps its holder (row types never share a layout with another
    /// holder), and the holder's taps act on the post it shows at the time.
    /// </summary>
    public partial class HomeNewAdpter
    {
        #region shared parts

        /// <summary>
        /// The view is inflated with no parent, so the root element's layout_ attributes are not
        /// applied; the ListView gives the row its own layout params.
        /// </summary>
        View Inflate(int layoutId)
        {
            return activity.LayoutInflater.Inflate(layoutId, null);
        }

        /// <summary>
        /// Gone, not Invisible, so a hidden part takes no space on the card. A null view is
        /// ignored, which lets one binder serve layouts that lack some of the views.
        /// </summary>
        static void Show(View view, bool visible)
        {
            if (view != null)
                view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Shows the text, or hides the view when there is none.
        /// </summary>
        static void SetText(TextView view, string text)
        {
            // The text is always overwritten, with an empty string when there is none, so a
            // recycled row never keeps the previous post's text. For example, SetText(v, "")
            // clears v and hides it.
            if (view == null)
                return;
            view.Text = text ?? string.Empty;
            Show(view, !string.IsNullOrEmpty(text));
        }

        string GetString(int id)
        {
            return activity.Resources.GetString(id);
        }

        /// <summary>
        /// A translation counts only when it has a non-empty Message or Title. A details object
        /// with both empty is treated as no translation.
        /// </summary>
        static bool HasTranslation(Posts post)
        {
            return post.PostTranslatedDetails != null && (!string.IsNullOrEmpty(post.PostTranslatedDetails.Message) || !string.IsNullOrEmpty(post.PostTranslatedDetails.Title));
        }

        static string PostTitle(Posts post)
        {
            // The translated title is used only when it is non-empty; otherwise post.Title is
            // used, which may be empty and then gets hidden by SetText.
            return HasTranslation(post) && !string.IsNullOrEmpty(post.PostTranslatedDetails.Title) ? post.PostTranslatedDetails.Title : post.Title;
        }

        /// <summary>
        /// The post's text, translated once a translation came; a photo post without text shows
        /// its first photo's caption instead.
        /// </summary>
        static string PostBody(Posts post)
        {
            // Order of choice: the translated message; then, only when post.Message is empty and
            // the post has at least one photo, the first photo's translated caption or else its
            // plain caption; otherwise post.Message.
            if (HasTranslation(post) && !string.IsNullOrEmpty(post.PostTranslatedDetails.Message))
                return post.PostTranslatedDetails.Message;
            if (string.IsNullOrEmpty(post.Message) && post.postImage != null && post.postImage.Count > 0)
            {
                var image = post.postImage[0];
                return image.Translated != null && !string.IsNullOrEmpty(image.Translated.Message) ? image.Translated.Message : image.Caption;
            }
            return post.Message;
        }

        static bool CanTranslate(Posts post)
        {
            // A caption-only post (no Message, and a first photo with a caption) can be translated
            // until that photo has a translated message. Any other post needs the server's
            // ShowTranslateLink and no translation yet. For example, a post with text,
            // ShowTranslateLink true and empty PostTranslatedDetails can still be translated.
            var captionOnly = string.IsNullOrEmpty(post.Message) && post.postImage != null && post.postImage.Count > 0 && !string.IsNullOrEmpty(post.postImage[0].Caption);
            return captionOnly ? post.postImage[0].Translated == null || string.IsNullOrEmpty(post.postImage[0].Translated.Message) : post.ShowTranslateLink && !HasTranslation(post);
        }

        /// <summary>
        /// Where and when: the group the post went to and its time.
        /// </summary>
        static string PostPlaceAndTime(Posts post)
        {
            // ByDisplayTitle2 takes priority over the group's name. For example, empty
            // ByDisplayTitle2, group "Art" and Createddatetime 0 give "Art"; with a positive time
            // the result is "Art · " followed by the time text. With neither part the result is
            // "", which SetText hides.
            var parts = new List<string>();
            if (!string.IsNullOrEmpty(post.ByDisplayTitle2))
                parts.Add(post.ByDisplayTitle2);
            else if (post.Group != null && !string.IsNullOrEmpty(post.Group.Name))
                parts.Add(post.Group.Name);
            // Createddatetime is read as Unix milliseconds and converted to local time before
            // Comman.lastMessageTime formats it.
            if (post.Createddatetime > 0)
                parts.Add(Comman.lastMessageTime(DateTimeOffset.FromUnixTimeMilliseconds((long)post.Createddatetime).LocalDateTime));
            return string.Join(" · ", parts);
        }

        static bool IsLongText(string text)
        {
            // Either test is enough: 5 lines of any length count as long, and so does a single
            // line of 301 characters. Exactly 4 lines of 300 characters do not.
            return !string.IsNullOrEmpty(text) && (text.Split('\n').Length > 4 || text.Length > 300);
        }

        /// <summary>
        /// Header views can be missing from a layout, so each one is null-checked. The tap lambdas
        /// capture the holder and not a post, so a recycled card acts on whichever post is bound
        /// when the tap happens. Each handler is added only once, when the holder is created.
        /// </summary>
        void FindHeader(View view, HomeFeedHeaderHolder holder)
        {
            holder.imgProfile = view.FindViewById<ImageView>(Resource.Id.imgProfile);
            holder.imgDownArrow = view.FindViewById<ImageView>(Resource.Id.imgDownArrow);
            holder.txtProfileName = view.FindViewById<TextView>(Resource.Id.txtProfileName);
            holder.txtProfileDisc = view.FindViewById<TextView>(Resource.Id.txtProfileDisc);
            holder.txtPostTitle = view.FindViewById<TextView>(Resource.Id.txtPostTitle);
            holder.txtPostBody = view.FindViewById<TextView>(Resource.Id.txtPostBody);
            holder.txtlnkReadMore = view.FindViewById<TextView>(Resource.Id.txtlnkReadMore);
            holder.txtlnkTranslate = view.FindViewById<TextView>(Resource.Id.txtlnkTranslate);
            holder.imgMuteNotification = view.FindViewById<ImageView>(Resource.Id.imgMuteNotification);
            if (holder.txtlnkReadMore != null)
                holder.txtlnkReadMore.Click += (sender, e) => ToggleReadMore(holder, holder.txtPostBody, holder.txtlnkReadMore);
            if (holder.txtlnkTranslate != null)
                holder.txtlnkTranslate.Click += (sender, e) => TranslatePost(holder);
        }

        void BindHeader(HomeFeedHeaderHolder holder, Posts post, int position)
        {
            // Item and Position are set first, because every tap handler on this card reads them.
            holder.Item = post;
            holder.Position = position;
            if (holder.txtProfileName != null)
                holder.txtProfileName.Text = post.ByDisplayTitle1;
            SetText(holder.txtProfileDisc, PostPlaceAndTime(post));
            if (holder.imgProfile != null && post.By != null)
                Util.SetImageUrl(activity, post.By.Photo, 160, holder.imgProfile);
            SetText(holder.txtPostTitle, PostTitle(post));
            var body = PostBody(post);
            SetText(holder.txtPostBody, body);
            // The body is cut to 5 lines unless post.IsReadMore is set. The flag lives on the
            // post, so an expanded card stays expanded when it scrolls back into view on another
            // row.
            if (holder.txtPostBody != null)
                holder.txtPostBody.SetMaxLines(post.IsReadMore ? int.MaxValue : 5);
            if (holder.txtlnkReadMore != null)
            {
                // The link's label follows the same flag; the link is shown only when IsLongText
                // finds the body long.
                holder.txtlnkReadMore.Text = GetString(post.IsReadMore ? Resource.String.feed_read_less : Resource.String.feed_read_more);
                Show(holder.txtlnkReadMore, IsLongText(body));
            }
            Show(holder.txtlnkTranslate, CanTranslate(post));
            // IsMuted is nullable, so both null and false hide the icon.
            Show(holder.imgMuteNotification, post.IsMuted == true);
        }

        /// <summary>
        /// Shows the whole text or its first five lines, and remembers which on the post.
        /// </summary>
        void ToggleReadMore(PostHolder holder, TextView body, TextView link)
        {
            try
            {
                var post = holder.Item;
                if (post == null)
                    return;
                // The flag is flipped on the post and not on the view, so later rebinds in
                // BindHeader and RenderFlagInappropriatePost show the same state.
                post.IsReadMore = !post.IsReadMore;
                body.SetMaxLines(post.IsReadMore ? int.MaxValue : 5);
                link.Text = GetString(post.IsReadMore ? Resource.String.feed_read_less : Resource.String.feed_read_more);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ToggleReadMore", ex);
            }
        }

        /// <summary>
        /// Asks for the post's translation (its photo's caption when the post has no text); the
        /// answer comes back through APIClient's translate events. Translation is a paid feature:
        /// without it the server's answer says where to get it.
        /// </summary>
        async void TranslatePost(PostHolder holder)
        {
            try
            {
                var post = holder.Item;
                if (post == null)
                    return;
                // The request is not sent without a network; only a toast is shown.
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(activity, GetString(Resource.String.no_network_connection));
                    return;
                }
                Tuple<string, string> result;
                // This uses the same caption-only test as PostBody. With no Message and at least
                // one photo, the first photo's ImageId is sent as "media" along with the post id;
                // otherwise the post id is sent as "post".
                if (string.IsNullOrEmpty(post.Message) && post.postImage != null && post.postImage.Count > 0)
                {
                    result = await APIClient.Instance.GetTanslateAsync(post.postImage[0].ImageId, "media", isDemo, post.PostsId);
                }
                else
                {
                    result = await APIClient.Instance.GetTanslateAsync(post.PostsId, "post", isDemo);
                }
                // These two codes in Item2 mean translation is not available to this user. Any
                // other reply leaves the card as it is until a translate event arrives.
                if (result.Item2 == "productpurchase" || result.Item2 == "schedulecall")
                {
                    Util.CustomToastShort(activity, GetString(Resource.String.feed_translate_premium));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "TranslatePost", ex);
            }
        }

        /// <summary>
        /// Likes or unlikes the post: the heart changes at once and goes back if the server says
        /// no; the count follows the server's yes.
        /// </summary>
        async void LikePost(PostHolder holder)
        {
            try
            {
                var post = holder.Item;
                // Item and Position are read before the await, because the holder can be rebound
                // to another post while the request runs.
                var position = holder.Position;
                if (post == null)
                    return;
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(activity, GetString(Resource.String.no_network_connection));
                    return;
                }
                // The new state is the opposite of the post's current Like.
                var like = !post.Like;
                // The heart flips straight away through UpdateLikeCount, before the server
                // answers.
                UpdateLikeCount?.Invoke(position, like);
                if (await APIClient.Instance.UpdatePostAsync(post.PostsId, like ? SimplePostCommand.like : SimplePostCommand.unlike, isDemo))
                {
                    // The count is worked out here and not taken from the server. For example,
                    // Likecount 3 and a like give 4; Likecount null and an unlike give -1, which
                    // Math.Max turns into 0.
                    var count = (int)(post.Likecount ?? 0) + (like ? 1 : -1);
                    // The result goes through the same handler that APIClient's
                    // UpdatePostLikeAndComment event uses, so the card changes the same way as for
                    // a like made on another screen.
                    Instance_UpdatePostLikeAndComment(new PostUpdatedEventArgs { Position = position, PostId = post.PostsId, IsLike = like, Count = Math.Max(0, count) });
                }
                else
                {
                    // Refusal: the heart is flipped back to its previous state and a failure toast
                    // is shown.
                    UpdateLikeCount?.Invoke(position, !like);
                    Util.CustomToastShort(activity, GetString(Resource.String.feed_action_failed));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "LikePost", ex);
            }
        }

        /// <summary>
        /// Opens the post with its comments.
        /// </summary>
        void OpenComments(PostHolder holder)
        {
            try
            {
                if (holder.Item == null)
                    return;
                // The comments screen receives only the post id under "PostId". Util.EnterAnim
                // runs after StartActivity, to set the opening animation.
                var intent = new Intent(activity, typeof(UpdatePostCommentsActivity));
                intent.PutExtra("PostId", holder.Item.PostsId);
                activity.StartActivity(intent);
                Util.EnterAnim(activity);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OpenComments", ex);
            }
        }

        void SharePost(PostHolder holder)
        {
            try
            {
                var post = holder.Item;
                if (post == null)
                    return;
                var intent = new Intent(Intent.ActionSend);
                intent.SetType("text/plain");
                // Title and Message are joined by a newline, skipping empty ones. For example,
                // Title "Trip" with no Message shares just "Trip".
                intent.PutExtra(Intent.ExtraText, string.Join("\n", new[] { post.Title, post.Message }.Where(x => !string.IsNullOrEmpty(x))));
                activity.StartActivity(Intent.CreateChooser(intent, GetString(Resource.String.feed_share)));
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "SharePost", ex);
            }
        }

        /// <summary>
        /// Deletes the post after the user confirms; the screens showing it hear of it through
        /// APIClient's DeletePost.
        /// </summary>
        void DeletePost(PostHolder holder)
        {
            try
            {
                // The post is captured here, so the confirm button deletes this post even if the
                // row is rebound while the dialog is open.
                var post = holder.Item;
                if (post == null)
                    return;
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(GetString(Resource.String.feed_delete_post_title));
                builder.SetMessage(GetString(Resource.String.feed_delete_post_message));
                builder.SetPositiveButton(GetString(Resource.String.feed_delete), async delegate
                {
                    try
                    {
                        // The network is checked when the user confirms, not when the dialog
                        // opens.
                        if (!Comman.IsNetworkAvailable)
                        {
                            Util.CustomToastShort(activity, GetString(Resource.String.no_network_connection));
                            return;
                        }
                        // On success the card is not removed here; removal depends on APIClient's
                        // DeletePost event. On refusal only a toast is shown.
                        if (!await APIClient.Instance.UpdatePostAsync(post.PostsId, SimplePostCommand.delete, isDemo))
                        {
                            Util.CustomToastShort(activity, GetString(Resource.String.feed_action_failed));
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "DeletePost-Delete", ex);
                    }
                });
                builder.SetNegativeButton(GetString(Resource.String.feed_cancel), delegate { });
                builder.Create().Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "DeletePost", ex);
            }
        }

        void BindCounts(Posts post, ImageView ivLike, TextView txtLike, TextView txtComments, TextView txtViewed, TextView txtShare)
        {
            // A null Likecount counts as 0.
            var likes = (int)(post.Likecount ?? 0);
            if (ivLike != null)
                ivLike.Selected = post.Like;
            if (txtLike != null)
                txtLike.Text = likes > 0 ? string.Format(GetString(Resource.String.feed_likes), likes, GetString(post.Like ? Resource.String.feed_liked : Resource.String.feed_like)) : GetString(post.Like ? Resource.String.feed_liked : Resource.String.feed_like);
            if (txtComments != null)
                txtComments.Text = string.Format(GetString(Resource.String.feed_comments), (int)post.Commentcount);
            if (txtViewed != null)
            {
                txtViewed.Text = string.Format(GetString(Resource.String.feed_viewed), post.GetViewedCount);
                // The viewed count is set every time but shown only when the post's commands allow
                // it.
                Show(txtViewed, post.CommandShowViewedCount);
            }
            // The share action is shown only with CommandCanShare. Cards without share or viewed
            // views pass null, and Show ignores null.
            Show(txtShare, post.CommandCanShare);
        }

        #endregion

        #region regular posts (RegularPostHolder)

        /// <summary>
        /// All these kinds share RegularPostLayout and its holder. They differ only in which
        /// sections the post's data fills, so the adapter can map each kind to its own name while
        /// they all use the same builder.
        /// </summary>
        View RenderTextPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalSingleVideoTextPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalMultipleVideoTextPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalTextWithSingleImagePost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalTextWithMultipleImagePost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalTextWithDocumentPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalTextWithSingleSnippetPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderNormalTextWithMultipleSnippetPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View NewRenderNormalTextWithDocumentPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View BehaviorSummaryPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);
        View RenderSingleAudioPost(View convertView, Posts post, int position) => RenderRegularPost(convertView, post, position);

        /// <summary>
        /// A post with any of text, photos, videos, documents, link previews, audio, a behaviour
        /// summary and the most recent comment, with its like, comment, share, viewed and delete
        /// actions.
        /// </summary>
        View RenderRegularPost(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                // A convertView from another layout carries a different holder type, so the cast
                // yields null and a new row is inflated instead of a wrong one being reused.
                var holder = view?.Tag as RegularPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.RegularPostLayout);
                    holder = new RegularPostHolder();
                    FindHeader(view, holder);
                    holder.llMainView = view.FindViewById<LinearLayout>(Resource.Id.llMainView);
                    holder.txtScheduledTime = view.FindViewById<TextView>(Resource.Id.txtScheduledTime);
                    holder.rlwaitingforapproal = view.FindViewById<RelativeLayout>(Resource.Id.rlwaitingforapproal);
                    holder.ivPostImage = view.FindViewById<ImageView>(Resource.Id.ivPostImage);
                    holder.viewMultiImage = view.FindViewById<View>(Resource.Id.viewMultiImage);
                    holder.txtNumPictures = view.FindViewById<TextView>(Resource.Id.txtNumPictures);
                    holder.llvideoView = view.FindViewById<LinearLayout>(Resource.Id.llvideoView);
                    holder.ivImgUrlVideo = view.FindViewById<ImageView>(Resource.Id.ivImgUrlVideo);
                    holder.imgPlayVideo = view.FindViewById<ImageView>(Resource.Id.imgPlayVideo);
                    holder.ViewSnippet = view.FindViewById<View>(Resource.Id.ViewSnippet);
                    holder.txtWebTitle = view.FindViewById<TextView>(Resource.Id.txtWebTitle);
                    holder.txtWebUrl = view.FindViewById<TextView>(Resource.Id.txtWebUrl);
                    holder.txtWebDescription = view.FindViewById<TextView>(Resource.Id.txtWebDescription);
                    holder.ivImageDoc = view.FindViewById<ImageView>(Resource.Id.ivImageDoc);
                    holder.txtEventType = view.FindViewById<TextView>(Resource.Id.txtEventType);
                    holder.rlAudioVoiceView = view.FindViewById<RelativeLayout>(Resource.Id.rlAudioVoiceView);
                    holder.llclassgoal = view.FindViewById<LinearLayout>(Resource.Id.llclassgoal);
                    holder.txtdismiss = view.FindViewById<TextView>(Resource.Id.txtdismiss);
                    holder.llRandomeView = view.FindViewById<LinearLayout>(Resource.Id.llRandomeView);
                    holder.txtName1 = view.FindViewById<TextView>(Resource.Id.txtName1);
                    holder.txtdiscription1 = view.FindViewById<TextView>(Resource.Id.txtdiscription1);
                    holder.llbottom = view.FindViewById<LinearLayout>(Resource.Id.llbottom);
                    holder.ivLike = view.FindViewById<ImageView>(Resource.Id.ivLike);
                    holder.txtLike = view.FindViewById<TextView>(Resource.Id.txtLike);
                    holder.llComments = view.FindViewById<LinearLayout>(Resource.Id.llComments);
                    holder.txtComments = view.FindViewById<TextView>(Resource.Id.txtComments);
                    holder.txtShare = view.FindViewById<TextView>(Resource.Id.txtShare);
                    holder.txtViewed = view.FindViewById<TextView>(Resource.Id.txtViewed);
                    holder.txtDelete = view.FindViewById<TextView>(Resource.Id.txtDelete);
                    // These views are wired without null checks, so RegularPostLayout must contain
                    // all of them. If one is missing, holder creation throws, is logged, and the
                    // row is returned untagged.
                    holder.ivLike.Click += (sender, e) => LikePost(holder);
                    holder.txtLike.Click += (sender, e) => LikePost(holder);
                    holder.llComments.Click += (sender, e) => OpenComments(holder);
                    holder.txtShare.Click += (sender, e) => SharePost(holder);
                    holder.txtDelete.Click += (sender, e) => DeletePost(holder);
                    holder.txtdismiss.Click += (sender, e) => DismissPost(holder);
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                // The scheduled label appears for a scheduled post, or for every post when the
                // adapter runs with fromScheduled.
                SetText(holder.txtScheduledTime, post.IsScheduled || fromScheduled ? GetString(Resource.String.feed_scheduled) : null);
                Show(holder.rlwaitingforapproal, post.CommandShowPendingApprovalMessage);

                // Null lists become empty ones, so every Count test below also works for posts
                // with no such data.
                var images = post.postImage ?? new List<PostMainImages>();
                // Only the first photo is loaded. For example, 3 photos show the first one, the
                // multi-photo overlay and the photo-count text for 3; a single photo shows no
                // overlay and no count.
                Show(holder.ivPostImage, images.Count > 0);
                if (images.Count > 0)
                    Util.SetImageUrl(activity, images[0].ImageUrl, 420, holder.ivPostImage);
                Show(holder.viewMultiImage, images.Count > 1);
                SetText(holder.txtNumPictures, images.Count > 1 ? string.Format(GetString(Resource.String.feed_photos), images.Count) : null);

                var videos = post.Videos ?? new List<PostVideo>();
                Show(holder.llvideoView, videos.Count > 0);
                // Only the first video's cover is loaded; the play area is hidden when there are
                // no videos.
                if (videos.Count > 0)
                    Util.SetImageUrl(activity, videos[0].CoverUrl, 420, holder.ivImgUrlVideo);

                // The title and description come from the first snippet only.
                var snippet = post.Snippets?.FirstOrDefault();
                Show(holder.ViewSnippet, snippet != null);
                SetText(holder.txtWebTitle, snippet?.Title);
                // Each snippet is listed by its Domain, or by its Url when Domain is null, joined
                // by " · ". For example, two snippets with domains a.com and b.org give "a.com ·
                // b.org".
                SetText(holder.txtWebUrl, snippet == null ? null : string.Join(" · ", new[] { snippet.Domain ?? snippet.Url }.Concat(post.Snippets.Skip(1).Select(x => x.Domain ?? x.Url))));
                SetText(holder.txtWebDescription, snippet?.Desc);

                var documents = post.Documents ?? new List<PostDocuments>();
                Show(holder.ivImageDoc, documents.Count > 0);
                // Every document name is listed, joined by ", ". With no documents the text is
                // hidden.
                SetText(holder.txtEventType, documents.Count > 0 ? string.Join(", ", documents.Select(x => x.Name)) : null);

                Show(holder.rlAudioVoiceView, post.Audios != null && post.Audios.Count > 0);
                // The behaviour block and its dismiss link appear only together, when the post has
                // behaviour summaries.
                var hasBehaviors = post.BehaviorSummaryList != null && post.BehaviorSummaryList.Count > 0;
                Show(holder.llclassgoal, hasBehaviors);
                Show(holder.txtdismiss, hasBehaviors);

                var comment = post.CommentInfo?.DefaultComment;
                Show(holder.llRandomeView, comment != null);
                SetText(holder.txtName1, comment?.by?.DisplayTitle1);
                // Only the single default comment is shown, in translation when one has arrived.
                SetText(holder.txtdiscription1, comment == null ? null : comment.PostsCommentTranslated != null && !string.IsNullOrEmpty(comment.PostsCommentTranslated.Message) ? comment.PostsCommentTranslated.Message : comment.Message);

                BindCounts(post, holder.ivLike, holder.txtLike, holder.txtComments, holder.txtViewed, holder.txtShare);
                // When Commands is null, like and comments stay available. Otherwise like needs
                // CanLike, and comments need CanComment or CanViewComments. Delete always needs
                // CanDelete.
                Show(holder.ivLike, post.Commands == null || post.CommandCanLike);
                Show(holder.llComments, post.Commands == null || post.CommandCanComment || post.CommandCanViewComments);
                Show(holder.txtDelete, post.CommandCanDelete);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderRegularPost", ex);
            }
            return view;
        }

        /// <summary>
        /// A behaviour summary is the user's to put away: it leaves the feed and the local feed.
        /// </summary>
        void DismissPost(PostHolder holder)
        {
            try
            {
                if (holder.Item == null)
                    return;
                // The post is removed from the local store first and then from the list, so a
                // reload from the store does not bring it back.
                SQLClient.Instance.DeleteNewPostsByPost(holder.Item);
                RemoveItem(holder.Item);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "DismissPost", ex);
            }
        }

        #endregion

        #region text posts (NormalTextPostHolder)

        /// <summary>
        /// Both kinds use NormalTextPostLayout; a post without a default comment just keeps the
        /// comment box hidden.
        /// </summary>
        View RenderNormalTextPost(View convertView, Posts post, int position) => RenderNormalText(convertView, post, position);
        View RenderNormalTextWithCommentPost(View convertView, Posts post, int position) => RenderNormalText(convertView, post, position);

        /// <summary>
        /// A text-only post, with its most recent comment when it has one.
        /// </summary>
        View RenderNormalText(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                // As in RenderRegularPost, only a convertView tagged with this holder type is
                // reused.
                var holder = view?.Tag as NormalTextPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.NormalTextPostLayout);
                    holder = new NormalTextPostHolder();
                    holder.ivProfile = view.FindViewById<ImageView>(Resource.Id.ivProfile);
                    holder.txtProfileName = view.FindViewById<TextView>(Resource.Id.txtProfileName);
                    holder.txtProfileDisc = view.FindViewById<TextView>(Resource.Id.txtProfileDisc);
                    holder.txtScheduledTime = view.FindViewById<TextView>(Resource.Id.txtScheduledTime);
                    holder.txtPostTitleName = view.FindViewById<TextView>(Resource.Id.txtPostTitleName);
                    holder.txtPostBody = view.FindViewById<TextView>(Resource.Id.txtPostBody);
                    holder.txtEventType = view.FindViewById<TextView>(Resource.Id.txtEventType);
                    holder.rlCalendarMain = view.FindViewById<LinearLayout>(Resource.Id.rlCalendarMain);
                    holder.txtCalendarComment = view.FindViewById<TextView>(Resource.Id.txtCalendarComment);
                    holder.rlwaitingforapproal = view.FindViewById<RelativeLayout>(Resource.Id.rlwaitingforapproal);
                    holder.lllike = view.FindViewById<LinearLayout>(Resource.Id.lllike);
                    holder.ivLike = view.FindViewById<ImageView>(Resource.Id.ivLike);
                    holder.txtLike = view.FindViewById<TextView>(Resource.Id.txtLike);
                    holder.llComments = view.FindViewById<LinearLayout>(Resource.Id.llComments);
                    holder.txtComments = view.FindViewById<TextView>(Resource.Id.txtComments);
                    holder.txtShare = view.FindViewById<TextView>(Resource.Id.txtShare);
                    holder.txtViewed = view.FindViewById<TextView>(Resource.Id.txtViewed);
                    holder.txtDelete = view.FindViewById<TextView>(Resource.Id.txtDelete);
                    // Here the whole like area takes the tap, not the heart and label separately.
                    holder.lllike.Click += (sender, e) => LikePost(holder);
                    holder.llComments.Click += (sender, e) => OpenComments(holder);
                    holder.txtShare.Click += (sender, e) => SharePost(holder);
                    holder.txtDelete.Click += (sender, e) => DeletePost(holder);
                    // In this layout txtEventType serves as the translate link: the tap
                    // translates, and the text appears only while CanTranslate holds.
                    holder.txtEventType.Click += (sender, e) => TranslatePost(holder);
                    view.Tag = holder;
                }
                holder.Item = post;
                holder.Position = position;
                if (post.By != null)
                    Util.SetImageUrl(activity, post.By.Photo, 160, holder.ivProfile);
                // Text is set directly and not through SetText, so the name view stays visible
                // even when empty.
                holder.txtProfileName.Text = post.ByDisplayTitle1;
                SetText(holder.txtProfileDisc, PostPlaceAndTime(post));
                SetText(holder.txtScheduledTime, post.IsScheduled || fromScheduled ? GetString(Resource.String.feed_scheduled) : null);
                SetText(holder.txtPostTitleName, PostTitle(post));
                SetText(holder.txtPostBody, PostBody(post));
                SetText(holder.txtEventType, CanTranslate(post) ? GetString(Resource.String.feed_translate) : null);
                var comment = post.CommentInfo?.DefaultComment;
                Show(holder.rlCalendarMain, comment != null);
                // The comment is shown as the commenter's name, ": " and the message, without
                // translation.
                SetText(holder.txtCalendarComment, comment == null ? null : (comment.by?.DisplayTitle1 + ": " + comment.Message));
                Show(holder.rlwaitingforapproal, post.CommandShowPendingApprovalMessage);
                BindCounts(post, holder.ivLike, holder.txtLike, holder.txtComments, holder.txtViewed, holder.txtShare);
                // The same command rules as on regular posts decide whether like, comments and
                // delete appear.
                Show(holder.lllike, post.Commands == null || post.CommandCanLike);
                Show(holder.llComments, post.Commands == null || post.CommandCanComment || post.CommandCanViewComments);
                Show(holder.txtDelete, post.CommandCanDelete);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderNormalText", ex);
            }
            return view;
        }

        #endregion

        #region people cards

        /// <summary>
        /// The common card of friendship, single new member, welcome and profile-update posts: the
        /// post's text, the people it is about, and the action its commands offer.
        /// </summary>
        View RenderCommonDefault(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                // Friendship, new-member, welcome and profile-update posts all share this holder
                // type, so any of their rows can be reused for the others.
                var holder = view?.Tag as RenderCommonDefaultPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.CommonDefaultPostLayout);
                    holder = new RenderCommonDefaultPostHolder();
                    FindHeader(view, holder);
                    holder.txtToParentTitle1 = view.FindViewById<TextView>(Resource.Id.txtToParentTitle1);
                    holder.txtToParentTitle2 = view.FindViewById<TextView>(Resource.Id.txtToParentTitle2);
                    holder.llShowWelcomeBottom = view.FindViewById<LinearLayout>(Resource.Id.llShowWelcomeBottom);
                    holder.txtWelcome = view.FindViewById<TextView>(Resource.Id.txtWelcome);
                    holder.llShowProfileEditBottom = view.FindViewById<LinearLayout>(Resource.Id.llShowProfileEditBottom);
                    holder.txtShowProfileEdit = view.FindViewById<TextView>(Resource.Id.txtShowProfileEdit);
                    // This handler opens the user's own profile editor and does not depend on the
                    // bound post, so it is wired once with the holder.
                    holder.txtShowProfileEdit.Click += (sender, e) =>
                    {
                        try
                        {
                            activity.StartActivity(new Intent(activity, typeof(EditProfileActivity)));
                            Util.EnterAnim(activity);
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "RenderCommonDefault-txtShowProfileEdit.Click", ex);
                        }
                    };
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                var members = post.postDisplayMembers ?? new List<PostDisplayMembers>();
                // The names of the people the post is about are joined by ", ", skipping empty
                // names; with none, the line is hidden.
                SetText(holder.txtToParentTitle1, string.Join(", ", members.Select(x => x.Name).Where(x => !string.IsNullOrEmpty(x))));
                SetText(holder.txtToParentTitle2, post.To?.Name);
                // The welcome bar is always hidden on this card.
                Show(holder.llShowWelcomeBottom, false);
                // The edit-profile bar appears only on a profile-update post that belongs to the
                // current profile.
                Show(holder.llShowProfileEditBottom, post.Type == PostType.profileupdate.ToString() && post.ProfileId == Comman.Profile?.ProfileId);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderCommonDefault", ex);
            }
            return view;
        }

        View RenderFriendShipPost(View convertView, Posts post, int position) => RenderCommonDefault(convertView, post, position);
        View RenderSingleNewGroupMemberNotification(View convertView, Posts post, int position) => RenderCommonDefault(convertView, post, position);
        View RenderWelcomeNewGroupMembers(View convertView, Posts post, int position) => RenderCommonDefault(convertView, post, position);
        View RenderprofileupdatePost(View convertView, Posts post, int position) => RenderCommonDefault(convertView, post, position);

        /// <summary>
        /// A card with a row of people: the members waiting for verification, a friend's new
        /// connections, or the recommended people who joined.
        /// </summary>
        View RenderRoundViewSet(View convertView, Posts post, int position, Func<RoundViewSetWithHeadertHolder, RecyclerView.Adapter> adapter)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RoundViewSetWithHeadertHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.RoundViewSetWithHeaderLayout);
                    holder = new RoundViewSetWithHeadertHolder();
                    holder.ivProfilem = view.FindViewById<ImageView>(Resource.Id.ivProfilem);
                    holder.txtProfileNamem = view.FindViewById<TextView>(Resource.Id.txtProfileNamem);
                    holder.txtProfileDiscm = view.FindViewById<TextView>(Resource.Id.txtProfileDiscm);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.recyclerViewMemberList = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewMemberList);
                    // The member list scrolls sideways.
                    holder.recyclerViewMemberList.SetLayoutManager(new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false));
                    holder.llShowWelcomeBottom1 = view.FindViewById<LinearLayout>(Resource.Id.llShowWelcomeBottom1);
                    holder.txtWelcome1 = view.FindViewById<TextView>(Resource.Id.txtWelcome1);
                    // This tap does not depend on the post and opens RecommendActivity with a fade
                    // transition.
                    holder.llShowWelcomeBottom1.Click += (sender, e) =>
                    {
                        try
                        {
                            activity.StartActivity(typeof(RecommendActivity));
                            activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "RenderRoundViewSet-llShowWelcomeBottom1.Click", ex);
                        }
                    };
                    view.Tag = holder;
                }
                holder.Item = post;
                holder.Position = position;
                if (post.By != null)
                    Util.SetImageUrl(activity, post.By.Photo, 160, holder.ivProfilem);
                // When ByDisplayTitle1 is empty, the group's name is shown as the author instead.
                SetText(holder.txtProfileNamem, string.IsNullOrEmpty(post.ByDisplayTitle1) ? post.Group?.Name : post.ByDisplayTitle1);
                SetText(holder.txtProfileDiscm, PostPlaceAndTime(post));
                // The heading is the Title, or the Message when there is no Title.
                SetText(holder.txtName, string.IsNullOrEmpty(post.Title) ? post.Message : post.Title);
                // A new adapter is built on every bind, so the row always shows the current post's
                // people.
                holder.recyclerViewMemberList.SetAdapter(adapter(holder));
                // The bar leading to recommendations appears only on recommended-user-joined
                // posts.
                Show(holder.llShowWelcomeBottom1, post.Type == PostType.recommendedUserJoinedPost.ToString());
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderRoundViewSet", ex);
            }
            return view;
        }

        View RenderMultipleMemberVerificationPost(View convertView, Posts post, int position)
        {
            // Null request lists become empty ones, so the adapter always gets a list.
            return RenderRoundViewSet(convertView, post, position, holder =>
                holder.multipleMemberVerificationPostAdpter = new MultipleMemberVerificationPostAdpter(activity, post.PostsVerificationRequests ?? new List<PostsVerificationRequests>()));
        }

        View RenderFriendAggregationPost(View convertView, Posts post, int position)
        {
            return RenderRoundViewSet(convertView, post, position, holder =>
                holder.friendAggregationPostAdpter = new FriendAggregationPostAdpter(activity, post.PostFriendAggrCollection ?? new List<PostsFriendAggr>()));
        }

        View RenderRecommendedUserJoinedPost(View convertView, Posts post, int position)
        {
            return RenderRoundViewSet(convertView, post, position, holder =>
                holder.recommendedUserJoinedPostAdapter = new RecommendedUserJoinedPostListAdapter(activity, post.postDisplayMembers ?? new List<PostDisplayMembers>()));
        }

        /// <summary>
        /// The members who recently joined, each with the prompt to welcome them.
        /// </summary>
        View RenderMultipleNewGroupMemberNotification(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RoundViewSetWithHeaderNewHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.RoundViewSetWithHeaderNewLayout);
                    holder = new RoundViewSetWithHeaderNewHolder();
                    FindHeader(view, holder);
                    holder.RecyclerVw = view.FindViewById<RecyclerView>(Resource.Id.RecyclerVw);
                    // A horizontal layout manager is set once per holder; the adapter is replaced
                    // on each bind.
                    holder.RecyclerVw.SetLayoutManager(new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false));
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                // A new adapter is built per bind. It receives the row position, the group type
                // and this feed adapter, which it gets so it can act on the feed from its rows.
                holder.RecyclerVw.SetAdapter(new NewGroupMemberNotificationListAdapter(activity, position, post.postsRecentlyJoinedGroupMembers ?? new List<PostsRecentlyJoinedGroupMembers>(), post.Group?.Type, this));
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderMultipleNewGroupMemberNotification", ex);
            }
            return view;
        }

        /// <summary>
        /// One member asking to join: who they are and which group.
        /// </summary>
        View RenderSingleMemberVerificationPost(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RenderSingleMemberVerificationPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.SingleMemberVerificationPostLayout);
                    holder = new RenderSingleMemberVerificationPostHolder();
                    FindHeader(view, holder);
                    holder.ivPostPhoto = view.FindViewById<ImageView>(Resource.Id.ivPostPhoto);
                    holder.txtToUserTitle1 = view.FindViewById<TextView>(Resource.Id.txtToUserTitle1);
                    holder.txtToUserTitle2 = view.FindViewById<TextView>(Resource.Id.txtToUserTitle2);
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                // Only the first verification request is drawn.
                var request = post.PostsVerificationRequests?.FirstOrDefault();
                SetText(holder.txtToUserTitle1, request?.ProfileDisplayTitle1);
                // Without a request, the second line shows the post's target group name instead.
                SetText(holder.txtToUserTitle2, request == null ? post.To?.Name : request.ProfileDisplayTitle2);
                if (request?.Profile != null)
                    Util.SetImageUrl(activity, request.Profile.Photo, 160, holder.ivPostPhoto);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderSingleMemberVerificationPost", ex);
            }
            return view;
        }

        #endregion

        #region events and albums

        /// <summary>
        /// An event: its date, title, time and place, who set it up, and a comment on it.
        /// </summary>
        View RenderCalendarEntryPost(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RenderCalendarEntryPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.CalendarEntryPostLayout);
                    holder = new RenderCalendarEntryPostHolder();
                    FindHeader(view, holder);
                    holder.txtMonths = view.FindViewById<TextView>(Resource.Id.txtMonths);
                    holder.txtDates = view.FindViewById<TextView>(Resource.Id.txtDates);
                    holder.txtDays = view.FindViewById<TextView>(Resource.Id.txtDays);
                    holder.txtCalName = view.FindViewById<TextView>(Resource.Id.txtCalName);
                    holder.txtCalDetails = view.FindViewById<TextView>(Resource.Id.txtCalDetails);
                    holder.txtCalTime = view.FindViewById<TextView>(Resource.Id.txtCalTime);
                    holder.rltComments = view.FindViewById<RelativeLayout>(Resource.Id.rltComments);
                    holder.txtCommentsNew = view.FindViewById<TextView>(Resource.Id.txtCommentsNew);
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                var entry = post.PostCalendarEntry;
                // The entry's title is used when there is one, otherwise the post's title.
                SetText(holder.txtCalName, entry?.Title ?? post.Title);
                SetText(holder.txtCalDetails, entry?.Owner?.Name);
                // The start string can be Unix milliseconds or a date string; EventStart handles
                // both.
                var start = EventStart(entry?.Schedule?.Start);
                if (start.HasValue)
                {
                    var date = start.Value;
                    // The invariant culture keeps the month and day abbreviations in English
                    // whatever the device language, and "h:mm tt" gives a 12-hour time with AM or
                    // PM. The month is upper-cased.
                    SetText(holder.txtMonths, date.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant());
                    SetText(holder.txtDates, date.Day.ToString());
                    SetText(holder.txtDays, date.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture));
                    SetText(holder.txtCalTime, date.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    // Without a readable start, all four date fields are cleared and hidden, so a
                    // recycled row shows no other event's date.
                    SetText(holder.txtMonths, null);
                    SetText(holder.txtDates, null);
                    SetText(holder.txtDays, null);
                    SetText(holder.txtCalTime, null);
                }
                // On a comment post the Message is the comment itself. Other posts show their
                // default comment, if there is one.
                var comment = post.Type == PostType.comment.ToString() ? post.Message : post.CommentInfo?.DefaultComment?.Message;
                Show(holder.rltComments, !string.IsNullOrEmpty(comment));
                SetText(holder.txtCommentsNew, comment);
                // BindHeader has already put the Message in the body; clearing it here keeps the
                // comment from showing twice.
                if (post.Type == PostType.comment.ToString())
                    SetText(holder.txtPostBody, null);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderCalendarEntryPost", ex);
            }
            return view;
        }

        /// <summary>
        /// An event's start, sent as milliseconds since 1970 or as a date.
        /// </summary>
        static DateTime? EventStart(string start)
        {
            // Digits are read as Unix milliseconds in local time. A value of zero or below is not
            // taken as a time and goes on to the date parse. Text that neither parse accepts gives
            // null.
            if (long.TryParse(start, out var ms) && ms > 0)
                return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
            // The date is parsed with the invariant culture and no style flags, so the result does
            // not depend on the device's regional settings.
            if (DateTime.TryParse(start, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date))
                return date;
            return null;
        }

        /// <summary>
        /// An album shared with the user: its cover, title and photo count.
        /// </summary>
        View RenderShareAlbumWithYouPost(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RenderAlbumNotificationPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.AlbumNotificationPostLayout);
                    holder = new RenderAlbumNotificationPostHolder();
                    FindHeader(view, holder);
                    holder.imgAlbumPhotoCover = view.FindViewById<ImageView>(Resource.Id.imgAlbumPhotoCover);
                    holder.txtAlbumPhotoCount = view.FindViewById<TextView>(Resource.Id.txtAlbumPhotoCount);
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                // The album's own cover and count are used first, with the post's coverImage and
                // ImageCount as fallbacks.
                Util.SetImageUrl(activity, post.AlbumDetails?.AlbumCoverUrl ?? post.coverImage, 420, holder.imgAlbumPhotoCover);
                SetText(holder.txtAlbumPhotoCount, string.Format(GetString(Resource.String.feed_photos), post.AlbumDetails?.AlbumNumPictures ?? post.ImageCount));
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderShareAlbumWithYouPost", ex);
            }
            return view;
        }

        /// <summary>
        /// Photos added to an album: the album, who added them, how many, and the post's likes and
        /// comments.
        /// </summary>
        View RenderAddMorePhotoInAlbumPost(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RenderAddMorePhotoInAlbumPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.AddMorePhotoInAlbumPostLayout);
                    holder = new RenderAddMorePhotoInAlbumPostHolder();
                    FindHeader(view, holder);
                    holder.imgAlbumPhotoCover = view.FindViewById<ImageView>(Resource.Id.imgAlbumPhotoCover);
                    holder.txtAlbumPhotoCount = view.FindViewById<TextView>(Resource.Id.txtAlbumPhotoCount);
                    holder.txtAlbumPhotoPostBy = view.FindViewById<TextView>(Resource.Id.txtAlbumPhotoPostBy);
                    holder.lllike = view.FindViewById<LinearLayout>(Resource.Id.lllike);
                    holder.ivLike = view.FindViewById<ImageView>(Resource.Id.ivLike);
                    holder.txtLike = view.FindViewById<TextView>(Resource.Id.txtLike);
                    holder.llComments = view.FindViewById<LinearLayout>(Resource.Id.llComments);
                    holder.txtCommentCount = view.FindViewById<TextView>(Resource.Id.txtCommentCount);
                    holder.lllike.Click += (sender, e) => LikePost(holder);
                    holder.llComments.Click += (sender, e) => OpenComments(holder);
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                Util.SetImageUrl(activity, post.AlbumDetails?.AlbumCoverUrl ?? post.coverImage, 420, holder.imgAlbumPhotoCover);
                SetText(holder.txtAlbumPhotoCount, string.Format(GetString(Resource.String.feed_photos), post.AlbumDetails?.AlbumNumPictures ?? post.ImageCount));
                SetText(holder.txtAlbumPhotoPostBy, post.ByDisplayTitle1);
                // Only likes and comments are bound here; this layout has no viewed or share
                // views, so null is passed for them.
                BindCounts(post, holder.ivLike, holder.txtLike, holder.txtCommentCount, null, null);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderAddMorePhotoInAlbumPost", ex);
            }
            return view;
        }

        #endregion

        #region prompts: profile picture and flagged posts

        /// <summary>
        /// The prompt to add a profile picture for the user or one of their children; the card's
        /// entry in PostsProfilePictureUpdatePostLst says whose, and its taps are wired by
        /// renderProfilePictureUpdatePost. The card is drawn afresh each time, as that wiring
        /// adds handlers.
        /// </summary>
        View RenderProfilePictureUpdatePost(View convertView, Posts post, int position)
        {
            // convertView is never reused; each call inflates and builds a new holder.
            View view = null;
            try
            {
                view = Inflate(Resource.Layout.ProfilePictureUpdatePostLayout);
                var holder = new RenderProfilePictureUpdatePostHolder
                {
                    Item = post,
                    Position = position,
                    llMainView = view.FindViewById<LinearLayout>(Resource.Id.llMainView),
                    txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle),
                    txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage),
                    imgProfilePictureUpdatePhoto = view.FindViewById<ImageView>(Resource.Id.imgProfilePictureUpdatePhoto),
                    txtllAddProfilePhoto = view.FindViewById<TextView>(Resource.Id.txtllAddProfilePhoto),
                    txtSkip = view.FindViewById<TextView>(Resource.Id.txtSkip),
                };
                view.Tag = holder;
                SetText(holder.txtTitle, post.Title);
                SetText(holder.txtMessage, post.Message);

                // The post's PostsProfilePictureUpdatePost is replaced on every render by a list
                // holding one new entry.
                post.PostsProfilePictureUpdatePost = new List<PostsProfilePictureUpdatePost> { new PostsProfilePictureUpdatePost() };
                PostsProfilePictureUpdatePostLst = PostsProfilePictureUpdatePostLst ?? new List<PostsProfilePictureUpdatePost>();
                // Position is a field of the adapter, not of this card. It ends up holding the
                // index of this post's entry in PostsProfilePictureUpdatePostLst, and a new entry
                // is appended when none matches the post's id.
                Position = PostsProfilePictureUpdatePostLst.FindIndex(x => x.PostsId == post.PostsId);
                if (Position == -1)
                {
                    PostsProfilePictureUpdatePostLst.Add(post.PostsProfilePictureUpdatePost[0]);
                    Position = PostsProfilePictureUpdatePostLst.Count - 1;
                }
                // The skip button carries that index in its Tag.
                holder.txtSkip.Tag = Position;
                renderProfilePictureUpdatePost(holder, post);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderProfilePictureUpdatePost", ex);
            }
            return view;
        }

        /// <summary>
        /// A post or comment members flagged as inappropriate, for a moderator: what was flagged,
        /// by whom, read more, and ignore or remove (the remove dialog also offers ignore and
        /// ignore-and-block).
        /// </summary>
        View RenderFlagInappropriatePost(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as RenderFlagInappropriatePostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.FlagInappropriatePostLayout);
                    holder = new RenderFlagInappropriatePostHolder();
                    FindHeader(view, holder);
                    holder.txtTitleName = view.FindViewById<TextView>(Resource.Id.txtTitleName);
                    holder.txtEventType = view.FindViewById<TextView>(Resource.Id.txtEventType);
                    holder.txtReadMore = view.FindViewById<TextView>(Resource.Id.txtReadMore);
                    holder.txtIgnore = view.FindViewById<TextView>(Resource.Id.txtIgnore);
                    holder.txtRemovePost = view.FindViewById<TextView>(Resource.Id.txtRemovePost);
                    holder.txtReadMore.Click += (sender, e) => ToggleReadMore(holder, holder.txtPostBody, holder.txtReadMore);
                    holder.txtIgnore.Click += (sender, e) => ConfirmIgnoreFlag(holder);
                    holder.txtRemovePost.Click += (sender, e) => ShowRemoveOrIgnore(holder);
                    view.Tag = holder;
                }
                // Item and Position are set before anything else, because the read-more, ignore
                // and remove taps read them.
                holder.Item = post;
                holder.Position = position;
                var flagged = post.PostInPost;
                var comment = post.flaggedComment;
                // The author is the flagged comment's author when a comment was flagged, otherwise
                // the flagged post's author. When neither is known, the card's own author is used.
                var author = comment?.By?.Name ?? flagged?.ByDisplayTitle1;
                holder.txtTitleName.Text = GetString(comment != null ? Resource.String.feed_flagged_comment : Resource.String.feed_flagged_post);
                var flagger = post.flagInfo?.Profile?.Name;
                // The flag count, the flagger's name and the community name fill feed_flag_count;
                // without flagInfo the line is hidden.
                SetText(holder.txtEventType, post.flagInfo == null ? null : string.Format(GetString(Resource.String.feed_flag_count), post.flagInfo.Count, flagger, post.flagInfo.CommunityName));
                holder.txtProfileName.Text = author ?? post.ByDisplayTitle1;
                SetText(holder.txtProfileDisc, flagged != null ? PostPlaceAndTime(flagged) : PostPlaceAndTime(post));
                // A title is shown only for a flagged post, never for a flagged comment.
                SetText(holder.txtPostTitle, comment == null ? flagged?.Title : null);
                // Body order: the flagged comment's message, then the flagged post's message, then
                // the card's own message.
                var body = comment?.Message ?? flagged?.Message ?? post.Message;
                SetText(holder.txtPostBody, body);
                // Read more works as on the other cards, with IsReadMore kept on the card's post,
                // but through this layout's own txtReadMore link.
                holder.txtPostBody.SetMaxLines(post.IsReadMore ? int.MaxValue : 5);
                holder.txtReadMore.Text = GetString(post.IsReadMore ? Resource.String.feed_read_less : Resource.String.feed_read_more);
                Show(holder.txtReadMore, IsLongText(body));
                // The header's own read-more and translate links are always hidden here, so only
                // txtReadMore controls the body.
                Show(holder.txtlnkReadMore, false);
                Show(holder.txtlnkTranslate, false);
                // When Commands is null both answers are offered; otherwise ignore needs
                // CommandShowIgnore and remove needs CommandCanDelete.
                Show(holder.txtIgnore, post.Commands == null || post.CommandShowIgnore);
                Show(holder.txtRemovePost, post.Commands == null || post.CommandCanDelete);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderFlagInappropriatePost", ex);
            }
            return view;
        }

        static string FlaggedPostId(Posts post)
        {
            // The server is told about the post inside the flag card when there is one, otherwise
            // about the card's own post.
            return post.PostInPost?.PostsId ?? post.PostsId;
        }

        void ConfirmIgnoreFlag(RenderFlagInappropriatePostHolder holder)
        {
            try
            {
                var post = holder.Item;
                if (post == null)
                    return;
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(GetString(Resource.String.feed_confirm));
                builder.SetMessage(GetString(Resource.String.feed_ignore_flag_message));
                // A plain ignore: nothing is removed and nobody is blocked. holder.Position is
                // read when the button is tapped.
                builder.SetPositiveButton(GetString(Resource.String.feed_ignore), delegate { AnswerFlag(post, holder.Position, false, false); });
                builder.SetNegativeButton(GetString(Resource.String.feed_cancel), delegate { });
                builder.Create().Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ConfirmIgnoreFlag", ex);
            }
        }

        void ShowRemoveOrIgnore(RenderFlagInappropriatePostHolder holder)
        {
            try
            {
                var post = holder.Item;
                if (post == null)
                    return;
                // The positive and negative buttons use the named handlers rmPostDate and catDate,
                // which have no holder. These two fields are how those handlers know which card
                // the dialog is for.
                selectedPostId = post.PostsId;
                removeCommentPosition = holder.Position;
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(GetString(Resource.String.feed_remove_or_ignore));
                builder.SetPositiveButton(GetString(Resource.String.feed_remove), rmPostDate);
                builder.SetNegativeButton(GetString(Resource.String.feed_cancel), catDate);
                // The neutral button opens a second dialog that offers ignore and block, ignore
                // alone, or cancel.
                builder.SetNeutralButton(GetString(Resource.String.feed_ignore_flagged_post), delegate
                {
                    var ignoreBuilder = new AlertDialog.Builder(activity);
                    ignoreBuilder.SetTitle(GetString(Resource.String.feed_remove_or_ignore));
                    ignoreBuilder.SetPositiveButton(GetString(Resource.String.feed_ignore_and_block), delegate { AnswerFlag(post, holder.Position, false, true); });
                    ignoreBuilder.SetNegativeButton(GetString(Resource.String.feed_ignore), delegate { AnswerFlag(post, holder.Position, false, false); });
                    ignoreBuilder.SetNeutralButton(GetString(Resource.String.feed_cancel), delegate { });
                    ignoreBuilder.Create().Show();
                });
                builder.Create().Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ShowRemoveOrIgnore", ex);
            }
        }

        void rmPostDate(object sender, DialogClickEventArgs e)
        {
            // The post is looked up again by id when the button is tapped; if it has left the
            // items by then, nothing is sent.
            var post = items.FirstOrDefault(x => x.Item != null && x.Item.PostsId == selectedPostId)?.Item;
            if (post != null)
                AnswerFlag(post, removeCommentPosition, true, false);
        }

        void catDate(object sender, DialogClickEventArgs e)
        {
            // Cancel clears the stored id, so a later rmPostDate call finds no post.
            selectedPostId = null;
        }

        /// <summary>
        /// Sends the moderator's answer; once the server has it, the flag card leaves the feed.
        /// </summary>
        async void AnswerFlag(Posts post, int position, bool remove, bool block)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(activity, GetString(Resource.String.no_network_connection));
                    return;
                }
                // The shared isIgnore and isPost fields record which kind of answer was sent last.
                isIgnore = !remove;
                isPost = remove;
                // The progress dialog is dismissed in finally, so it closes even when the request
                // throws.
                var progress = Util.GetProgressDialog(activity, GetString(Resource.String.feed_please_wait));
                try
                {
                    // The server receives FlaggedPostId. After a yes, IgnorePost receives the
                    // card's own PostsId, with removeCommentPosition set to this card's row just
                    // before.
                    if (await APIClient.Instance.UpdateFlag(FlaggedPostId(post), remove, block, isDemo))
                    {
                        removeCommentPosition = position;
                        IgnorePost(post.PostsId);
                        Util.CustomToastShort(activity, GetString(remove ? Resource.String.feed_post_marked_deleted : Resource.String.feed_flag_ignored));
                    }
                    else
                    {
                        Util.CustomToastShort(activity, GetString(Resource.String.feed_action_failed));
                    }
                }
                finally
                {
                    progress.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "AnswerFlag", ex);
            }
        }

        #endregion

        #region web posts, assignments and ads

        /// <summary>
        /// A row of pictures from a web service; a picture opens its link.
        /// </summary>
        View WebHookCarouselSimplePostView(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as WebhookCarouselSimplePostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.WebhookCarouselPostLayout);
                    holder = new WebhookCarouselSimplePostHolder();
                    holder.txtProfileName = view.FindViewById<TextView>(Resource.Id.txtProfileName);
                    holder.recyclerViewCarouselImage = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewCarouselImage);
                    holder.recyclerViewCarouselImage.SetLayoutManager(new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false));
                    // The adapter and its tap handler are created once per holder; each bind only
                    // swaps the adapter's items.
                    holder.adapter = new WebCarouselListAdapter(activity, new List<WebCarousel>());
                    holder.adapter.ItemClick += (sender, index) =>
                    {
                        try
                        {
                            // The picture index is looked up in the currently bound post. An index
                            // beyond its carousel gives null, and then no link is opened.
                            var url = holder.Item?.WebhookCarousel?.ElementAtOrDefault(index)?.ActionUrl;
                            if (!string.IsNullOrEmpty(url))
                                activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "WebHookCarouselSimplePostView-ItemClick", ex);
                        }
                    };
                    holder.recyclerViewCarouselImage.SetAdapter(holder.adapter);
                    view.Tag = holder;
                }
                holder.Item = post;
                holder.Position = position;
                // The heading is the post's Title, or the author's name when there is no Title.
                SetText(holder.txtProfileName, string.IsNullOrEmpty(post.Title) ? post.ByDisplayTitle1 : post.Title);
                // The row position is passed along with the pictures.
                holder.adapter.UpdateItems(post.WebhookCarousel ?? new List<WebCarousel>(), position);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "WebHookCarouselSimplePostView", ex);
            }
            return view;
        }

        /// <summary>
        /// A web service's post: its page shown in a web view, kept at the height it last measured
        /// for that post.
        /// </summary>
        View WebHookSimplePostView(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                // This card reuses the plain header holder, with the web view as its one extra
                // field.
                var holder = view?.Tag as HomeFeedHeaderHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.WebhookPostLayout);
                    holder = new HomeFeedHeaderHolder();
                    FindHeader(view, holder);
                    holder.webViewPostBody = view.FindViewById<CustomWebView>(Resource.Id.webViewPostBody);
                    view.Tag = holder;
                }
                BindHeader(holder, post, position);
                // The heights are kept per post id, so a post scrolled back into view starts at
                // the height it last reported, even in another row's web view.
                _lstWebhookHeightMgmt = _lstWebhookHeightMgmt ?? new List<WebhookHeightMgmt>();
                var height = _lstWebhookHeightMgmt.FirstOrDefault(x => x.PostId == post.PostsId);
                if (height == null)
                {
                    height = new WebhookHeightMgmt { PostId = post.PostsId };
                    _lstWebhookHeightMgmt.Add(height);
                }
                // The callback is replaced on every bind, so a recycled web view reports new
                // heights only for the post it now shows.
                holder.webViewPostBody.ContentHeightChanged = h => height.Height = h;
                holder.webViewPostBody.ShowHtml(post.Message, height.Height);
                // The Message is shown as HTML in the web view, so the plain body that BindHeader
                // filled is cleared.
                SetText(holder.txtPostBody, null);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "WebHookSimplePostView", ex);
            }
            return view;
        }

        /// <summary>
        /// Assignments and responses share AssignmentPostLayout and the same builder.
        /// </summary>
        View AssignmentDetailPostView(View convertView, Posts post, int position) => RenderAssignment(convertView, post, position);
        View AssignmentResponseostView(View convertView, Posts post, int position) => RenderAssignment(convertView, post, position);

        /// <summary>
        /// An assignment, or a response to one: the activity, when it was assigned and is due, how
        /// many responded and how many wait for approval.
        /// </summary>
        View RenderAssignment(View convertView, Posts post, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as AssignmentPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.AssignmentPostLayout);
                    holder = new AssignmentPostHolder
                    {
                        imgProfile = view.FindViewById<ImageView>(Resource.Id.imgProfile),
                        txtProfileName = view.FindViewById<TextView>(Resource.Id.txtProfileName),
                        txtProfileDisc = view.FindViewById<TextView>(Resource.Id.txtProfileDisc),
                        txtactivityname = view.FindViewById<TextView>(Resource.Id.txtactivityname),
                        txtassignbody = view.FindViewById<TextView>(Resource.Id.txtassignbody),
                        txtAssignOn = view.FindViewById<TextView>(Resource.Id.txtAssignOn),
                        txtdueby = view.FindViewById<TextView>(Resource.Id.txtdueby),
                        txtresponsecount = view.FindViewById<TextView>(Resource.Id.txtresponsecount),
                        txtPendingApproveCount = view.FindViewById<TextView>(Resource.Id.txtPendingApproveCount),
                    };
                    view.Tag = holder;
                }
                holder.Item = post;
                holder.Position = position;
                if (post.By != null)
                    Util.SetImageUrl(activity, post.By.Photo, 160, holder.imgProfile);
                holder.txtProfileName.Text = post.ByDisplayTitle1;
                SetText(holder.txtProfileDisc, PostPlaceAndTime(post));
                SetText(holder.txtactivityname, post.Title);
                SetText(holder.txtassignbody, post.Message);
                // AssignedOn and DueOn are Unix milliseconds, shown as the short month and day in
                // the invariant culture. A value of zero or below hides the line.
                SetText(holder.txtAssignOn, post.AssignedOn > 0 ? string.Format(GetString(Resource.String.feed_assigned_on), DateTimeOffset.FromUnixTimeMilliseconds(post.AssignedOn).LocalDateTime.ToString("MMM d", System.Globalization.CultureInfo.InvariantCulture)) : null);
                SetText(holder.txtdueby, post.DueOn > 0 ? string.Format(GetString(Resource.String.feed_due_by), DateTimeOffset.FromUnixTimeMilliseconds((long)post.DueOn).LocalDateTime.ToString("MMM d", System.Globalization.CultureInfo.InvariantCulture)) : null);
                // Response and pending-approval counts appear only when above zero.
                SetText(holder.txtresponsecount, post.responseCount > 0 ? string.Format(GetString(Resource.String.feed_responses), post.responseCount) : null);
                SetText(holder.txtPendingApproveCount, post.PendingApprovalCount > 0 ? string.Format(GetString(Resource.String.feed_pending_approval), post.PendingApprovalCount) : null);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RenderAssignment", ex);
            }
            return view;
        }

        /// <summary>
        /// The sponsored ads row: each ad's sponsor, title and text.
        /// </summary>
        View AdsPostView(View convertView, List<SponsorAdsCollection> ads, int position)
        {
            var view = convertView;
            try
            {
                var holder = view?.Tag as AdsPostHolder;
                if (holder == null)
                {
                    view = Inflate(Resource.Layout.AdsPostLayout);
                    holder = new AdsPostHolder { recyclerViewAds = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewAds) };
                    holder.recyclerViewAds.SetLayoutManager(new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false));
                    view.Tag = holder;
                }
                holder.Position = position;
                // A new ads adapter is built on every bind over the list it was given.
                holder.recyclerViewAds.SetAdapter(new SponsorAdsListAdapter(activity, ads));
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "AdsPostView", ex);
            }
            return view;
        }

        /// <summary>
        /// The ads of the sponsored row, one card each.
        /// </summary>
        class SponsorAdsListAdapter : RecyclerView.Adapter
        {
            readonly global::Android.App.Activity _activity;
            readonly List<SponsorAdsCollection> _ads;

            public SponsorAdsListAdapter(global::Android.App.Activity activity, List<SponsorAdsCollection> ads)
            {
                _activity = activity;
                _ads = ads;
            }

            /// <summary>
            /// The count comes straight from the list the adapter was built with.
            /// </summary>
            public override int ItemCount => _ads.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                return new SponsorAdViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SponsorAdRowLayout, parent, false));
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var ad = _ads[position];
                var row = (SponsorAdViewHolder)holder;
                // Missing fields show as empty strings, so a reused ad row never keeps the
                // previous ad's text.
                row.txtAdSponsor.Text = ad.by?.displayName ?? string.Empty;
                row.txtAdTitle.Text = ad.title ?? string.Empty;
                row.txtAdBody.Text = ad.body ?? string.Empty;
            }
        }

        /// <summary>
        /// The three ad views are looked up once per row, when RecyclerView creates it, and reused
        /// on every later bind.
        /// </summary>
        class SponsorAdViewHolder : RecyclerView.ViewHolder
        {
            public TextView txtAdSponsor { get; }
            public TextView txtAdTitle { get; }
            public TextView txtAdBody { get; }

            public SponsorAdViewHolder(View view) : base(view)
            {
                txtAdSponsor = view.FindViewById<TextView>(Resource.Id.txtAdSponsor);
                txtAdTitle = view.FindViewById<TextView>(Resource.Id.txtAdTitle);
                txtAdBody = view.FindViewById<TextView>(Resource.Id.txtAdBody);
            }
        }

        #endregion
    }
}
