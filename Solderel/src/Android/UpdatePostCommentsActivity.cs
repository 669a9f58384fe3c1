/*
 * Shows one post, read from the local store by the "PostId" extra, and lets the user add comments
 * to it through the API. OnCreate loads the layout, keeps the comment box and the comment list,
 * and wires the send button. The click handler checks the text and the network, posts the comment,
 * and on success appends it to the list and clears the box. Exceptions in either step are caught
 * and logged through Comman.MintException.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A post with its comments. The album picker it opens reports back through the statics:
    /// _fromPostAddToAlbum while the picker is open, FromWhichAlbum the album that took the photos.
    /// The post ("PostId") is drawn by HomeNewAdpter as in the feed; a comment sent from here is
    /// counted by the screens showing the post (EventUpdateCommentCount).
    /// </summary>
    [Activity(Label = "Comments", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UpdatePostCommentsActivity : BaseSolderelActivity
    {
        public static bool _fromPostAddToAlbum;
        public static string FromWhichAlbum;

        string postId;
        EditText edtComment;
        LinearLayout lnrComments;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.UpdatePostCommentsLayout);
                // The id is passed unchanged to both the local lookup and the comment request.
                postId = Intent.GetStringExtra("PostId");
                edtComment = FindViewById<EditText>(Resource.Id.edtComment);
                lnrComments = FindViewById<LinearLayout>(Resource.Id.lnrComments);
                var post = SQLClient.Instance.GetPostsById(postId);
                // With no stored post for this id, the detail area stays empty, but sending
                // comments still works.
                if (post != null)
                {
                    FindViewById<LinearLayout>(Resource.Id.lnrPostDetail).AddView(new HomeNewAdpter(this).GetViewForPost(null, post, 0));
                }
                FindViewById<Button>(Resource.Id.btnSendComment).Click += BtnSendComment_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Because the handler is async void, this try block is what keeps a failure after the
        /// await from escaping as an unhandled exception.
        /// </summary>
        async void BtnSendComment_Click(object sender, EventArgs e)
        {
            try
            {
                // After trimming, input of only spaces has length 0 and gets the empty-comment
                // toast.
                var message = edtComment.Text.Trim();
                if (message.Length == 0)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.feed_empty_comment));
                    return;
                }
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.no_network_connection));
                    return;
                }
                if (await APIClient.Instance.PostCommentAsync(postId, message, Util.IsDemo))
                {
                    // Only a local row is added, formatted as DisplayName + ": " + message. The
                    // list is not reloaded, and the box is cleared only on success, so a failed
                    // send keeps the text for another try.
                    lnrComments.AddView(new TextView(this) { Text = Comman.Profile.DisplayName + ": " + message });
                    edtComment.Text = string.Empty;
                }
                else
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.feed_action_failed));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "BtnSendComment_Click", ex);
            }
        }
    }
}
