/*
 * One dialog layout serves two flows, chosen at construction. In filter mode, the name box is
 * prefilled, its text is trimmed on save, and it must not be empty before the dialog closes and
 * the name goes to the host activity. In share mode, the name box is hidden, the post's details
 * are fetched from the server, and the link found in them is sent as plain text through an
 * ACTION_SEND intent, with the post type as the subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Two uses: with isFromFilter it asks for the name a recipient filter is saved under and
    /// hands it to RecipientFilterActivity.saveFilterAsync; otherwise it shares a template's link
    /// through the phone's share sheet.
    /// </summary>
    public class ShareTemplateDialog : Dialog
    {
        readonly Activity _activity;
        readonly string _postType;
        readonly string _postId;
        readonly bool _isFromFilter;
        readonly string _filterName;
        EditText edtName;

        public ShareTemplateDialog(Activity activity, string postType, string postId, bool isDraft = false, bool isFromFilter = false, string filterName = "") : base(activity)
        {
            _activity = activity;
            _postType = postType;
            _postId = postId;
            _isFromFilter = isFromFilter;
            // A null filter name is stored as empty, so the name box never receives null.
            _filterName = filterName ?? string.Empty;
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // This follows base.OnCreate, but it still comes before SetContentView, which is
                // the point where Android stops accepting window features.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.ShareTemplateDialog);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtShareTemplateTitle);
                edtName = FindViewById<EditText>(Resource.Id.edtShareTemplateName);
                var btnSave = FindViewById<Button>(Resource.Id.btnShareTemplateSave);
                var btnCancel = FindViewById<Button>(Resource.Id.btnShareTemplateCancel);
                if (_isFromFilter)
                {
                    txtTitle.Text = _activity.Resources.GetString(Resource.String.filter_save_title);
                    edtName.Text = _filterName;
                    btnSave.Text = _activity.Resources.GetString(Resource.String.filter_save);
                }
                else
                {
                    txtTitle.Text = _activity.Resources.GetString(Resource.String.share_template_title);
                    edtName.Visibility = ViewStates.Gone;
                    btnSave.Text = _activity.Resources.GetString(Resource.String.Share);
                }
                btnSave.Click += BtnSave_Click;
                btnCancel.Click += (s, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException("ShareTemplateDialog", "OnCreate", ex);
            }
        }

        async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (_isFromFilter)
                {
                    // Spaces alone count as no name: "  " trims to empty and is rejected with a
                    // toast while the dialog stays open.
                    var name = edtName.Text.Trim();
                    if (string.IsNullOrEmpty(name))
                    {
                        Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.filter_name_required));
                        return;
                    }
                    Dismiss();
                    (_activity as RecipientFilterActivity)?.saveFilterAsync(name);
                    return;
                }
                var details = await APIClient.Instance.GetPostDetailsAsync(_postId, Util.IsDemo, isUpdateData: false);
                // The link is the first string of the last List<string> among the details. With no
                // such list, or an empty one, link is null and the error toast shows.
                var link = details.OfType<List<string>>().LastOrDefault()?.FirstOrDefault();
                if (string.IsNullOrEmpty(link))
                {
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.commonerrormsg));
                    return;
                }
                var share = new Intent(Intent.ActionSend);
                share.SetType("text/plain");
                share.PutExtra(Intent.ExtraSubject, _postType);
                share.PutExtra(Intent.ExtraText, link);
                // The dialog closes only once a link exists, so a failed lookup leaves it open.
                Dismiss();
                _activity.StartActivity(share);
            }
            catch (Exception ex)
            {
                Comman.MintException("ShareTemplateDialog", "BtnSave_Click", ex);
            }
        }
    }
}
