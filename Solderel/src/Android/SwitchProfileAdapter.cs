/*
 * Supplies SwitchProfile rows to an Android list and handles the actions on each row. GetView
 * builds a row from the switch_profile layout, caching its child views in a holder stored in the
 * row's Tag. The row shows the name, email, phone, role and picture, plus markers and a delete
 * icon chosen from the item, Comman.Profile and the deep-link id. Tapping email or phone starts an
 * email chooser or the dialer. Tapping delete opens RemoveMemberFromClassDialog with this adapter
 * as handler, and its onConfirmClick removes the profile from Settings.Instance.lstSwitchProfile
 * and refreshes the list through UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Implementing ConfirmDeleteProfileHandler lets the delete dialog call back into
    /// onConfirmClick on this adapter.
    /// </summary>
    public class SwitchProfileAdapter : BaseAdapter<SwitchProfile>, RemoveMemberFromClassDialog.ConfirmDeleteProfileHandler
    {
        /// <summary>
        /// Holds the row being bound; each GetView call overwrites it, so its value is only
        /// meaningful inside that call.
        /// </summary>
        View view;
        /// <summary>
        /// Backs Count, the indexer and GetView; UpdateData replaces it with the list it is given.
        /// </summary>
        List<SwitchProfile> lstProfileItems;
        Activity _activity;
        /// <summary>
        /// When non-empty, the row whose ProfileId equals it shows the recommended label, and every
        /// row hides its delete icon.
        /// </summary>
        String _DeeplinkUserID;
        public SwitchProfileAdapter(Activity context, List<SwitchProfile> items, String DeeplinkUserID)
        {
            _activity = context;
            try
            {
                lstProfileItems = items;
                _DeeplinkUserID = DeeplinkUserID;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SwitchProfileAdapter", ex);
            }
        }

        /// <summary>
        /// Sets _activity at once, but swaps the list and calls NotifyDataSetChanged only on the UI
        /// thread and only when Util.IsActivityNotFinished returns true; otherwise the old list
        /// stays in place.
        /// </summary>
        public void UpdateData(Activity context, List<SwitchProfile> items)
        {
            _activity = context;
            if (Util.IsActivityNotFinished(context))
            {
                context.RunOnUiThread(() =>
                {
                    lstProfileItems = items;
                    _activity = context;
                    NotifyDataSetChanged();

                });
            }
        }

        public override int Count
        {
            get
            {
                return lstProfileItems.Count;
            }
        }

        public override SwitchProfile this[int position]
        {
            get
            {
                return lstProfileItems[position];
            }
        }
        /// <summary>
        /// Reuses convertView when its Tag is a SwitchProfileViewHolder, and otherwise inflates a
        /// new row and fills a new holder. Any exception is passed to Comman.MintException, and the
        /// row is returned as far as it was bound.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SwitchProfile item = lstProfileItems[position];
            this.view = convertView;
            try
            {

                SwitchProfileViewHolder holder = null;
                if (view != null)
                    holder = view.Tag as SwitchProfileViewHolder;

                if (holder == null)
                {
                    holder = new SwitchProfileViewHolder();

                    var inflater = _activity.LayoutInflater;
                    view = inflater.Inflate(Resource.Layout.switch_profile, parent, false);

                    holder.imgProfilepic = view.FindViewById<ImageView>(Resource.Id.imgProfilepic);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.txtemail = view.FindViewById<TextView>(Resource.Id.txtemail);
                    holder.txtphone = view.FindViewById<TextView>(Resource.Id.txtphone);
                    holder.txtrole = view.FindViewById<TextView>(Resource.Id.txtrole);
                    holder.txtsignout = view.FindViewById<TextView>(Resource.Id.txtsignout);
                    holder.txtrecommended = view.FindViewById<TextView>(Resource.Id.txtrecommended);
                    holder.imgDelete = view.FindViewById<ImageView>(Resource.Id.imgDelete);
                    holder.llMain = view.FindViewById<LinearLayout>(Resource.Id.llMain);
                   
                    view.Tag = holder;
                }
                // Removing each handler before adding it keeps a recycled row at one subscription;
                // without the removal, one tap would run the handler once for every earlier bind
                // of that row.
                holder.txtemail.Click -= Txtemail_Click;
                holder.txtemail.Click += Txtemail_Click;

                holder.txtphone.Click -= Txtphone_Click;
                holder.txtphone.Click += Txtphone_Click;

                holder.imgDelete.Click -= ImgDelete_Click;
                holder.imgDelete.Click += ImgDelete_Click;

                // ImgDelete_Click reads the profile id back from this Tag.
                holder.imgDelete.Tag = item.ProfileId;
                holder.txtName.Text = item.DisplayName;
                // Reset first because a recycled row keeps the visibility it had for its previous
                // item.
                holder.txtrecommended.Visibility = ViewStates.Gone;
               
                if (!string.IsNullOrEmpty(_DeeplinkUserID))
                {
                    if (item.ProfileId.Equals(_DeeplinkUserID))
                    {
                        holder.txtrecommended.Visibility = ViewStates.Visible;
                    }
                }

                if (!string.IsNullOrEmpty(item.ProfileEmail))
                {
                    holder.txtemail.Visibility = ViewStates.Visible;
                    holder.txtemail.SetTextColor(_activity.Resources.GetColor(Resource.Color.golden_body));
                    holder.txtemail.Text = item.ProfileEmail;
                    // Txtemail_Click reads the address from this Tag, not from the displayed text.
                    holder.txtemail.Tag = item.ProfileEmail;

                }
                else
                {
                    holder.txtemail.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(item.ProfilePhone))
                {
                    holder.txtphone.Visibility = ViewStates.Visible;
                    holder.txtphone.SetTextColor(_activity.Resources.GetColor(Resource.Color.golden_body));
                    holder.txtphone.Text = item.ProfilePhone;
                    // Txtphone_Click reads the number from this Tag.
                    holder.txtphone.Tag = item.ProfilePhone;
                }
                else
                {
                    holder.txtphone.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(item.ProfileRole))
                {
                    holder.txtrole.Visibility = ViewStates.Visible;
                    holder.txtrole.Text = item.ProfileRole;
                }
                else
                {
                    holder.txtrole.Visibility = ViewStates.Gone;
                }


                // The picture is reloaded only when the Tag differs from item.ProfileImage, so
                // rebinding a row to the same image skips the load; the requested size is 140 * 3
                // = 420.
                if (holder.imgProfilepic.Tag == null || !holder.imgProfilepic.Tag.Equals(item.ProfileImage))
                {
                    holder.imgProfilepic.SetScaleType(ImageView.ScaleType.CenterCrop);
                    Util.SetRoundImageUrl(_activity, item.ProfileImage, 140 * 3, Resource.Drawable.ic_user_default, holder.imgProfilepic);
                    holder.imgProfilepic.Tag = item.ProfileImage;
                }

                // Runs on every bind where the image is empty, regardless of the Tag check above,
                // so such rows always end with the default drawable.
                if (string.IsNullOrEmpty(item.ProfileImage))
                {
                    Util.SetRoundImageResourceDrawable(_activity, 140 * 3, Resource.Drawable.ic_user_default, holder.imgProfilepic, false);
                }
                // The row for the profile in Comman.Profile hides its delete icon and gets
                // line_background_card; every other row shows the icon and gets
                // card_background_line_selected.
                if (Comman.Profile != null && !string.IsNullOrEmpty(Comman.Profile.ProfileId) && Comman.Profile.ProfileId.Equals(item.ProfileId))
                {
                    holder.imgDelete.Visibility = ViewStates.Gone;
                    holder.llMain.SetBackgroundDrawable(_activity.Resources.GetDrawable(Resource.Drawable.line_background_card));
                }
                else
                {
                    holder.imgDelete.Visibility = ViewStates.Visible;
                    holder.llMain.SetBackgroundDrawable(_activity.Resources.GetDrawable(Resource.Drawable.card_background_line_selected));
                }

                // Applied after the per-item choice, so a deep-link id hides the delete icon on
                // all rows, the current one included.
                if (!string.IsNullOrEmpty(_DeeplinkUserID))
                {
                    holder.imgDelete.Visibility = ViewStates.Gone;
                }

                // The sign-out label appears only for profiles that have no auth token.
                if (string.IsNullOrEmpty(item.ProfileAuthToken))
                {
                    holder.txtsignout.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.txtsignout.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetView", ex);
            }
            return view;
        }
        async void ImgDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var profileId = (sender as ImageView).Tag.ToString();
                // The dialog gets this adapter as its handler, so a confirmed delete comes back
                // through onConfirmClick with the id.
                RemoveMemberFromClassDialog dialog = new RemoveMemberFromClassDialog(_activity, profileId, this, true);
                dialog.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ImgDelete_Click", ex);
            }
        }

        void Txtphone_Click(object sender, EventArgs e)
        {
            try
            {
                var phone = (sender as TextView).Tag.ToString();

                if (!string.IsNullOrEmpty(phone))
                {
                    // ActionDial opens the dialer with the number filled in; the user still has to
                    // start the call.
                    var uri = global::Android.Net.Uri.Parse("tel:" + phone);
                    var intent = new Intent(Intent.ActionDial, uri);
                    _activity.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Txtphone_Click", ex);
            }
        }

        private void Txtemail_Click(object sender, EventArgs e)
        {
            try
            {
                var email = (sender as TextView).Tag.ToString();
                if (!string.IsNullOrEmpty(email))
                {
                    // ActionSendto with a mailto data URI limits the chooser to email apps, and
                    // ExtraEmail fills in the recipient.
                    var emailIntent = new Intent(Intent.ActionSendto);
                    emailIntent.PutExtra(Intent.ExtraEmail, new string[] { email });
                    emailIntent.SetData(global::Android.Net.Uri.Parse("mailto: "));
                    _activity.StartActivity(Intent.CreateChooser(emailIntent, "Choose an Email client :"));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Txtemail_Click", ex);
            }
        }

        /// <summary>
        /// The id is just the position, so after a delete the same id refers to a different
        /// profile.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Dismisses the confirm dialog and shows a progress dialog. It removes the profile only
        /// when the saved list is non-empty and an id is given. For example, with saved profiles
        /// [A, B, C] and B selected, index is 1, B is removed, and [A, C] is stored back and passed
        /// to UpdateData.
        /// </summary>
        public void onConfirmClick(Dialog dialog, string SelectedProfileID)
        {
            ProgressDialog progressDialog = null;
            try
            {
                dialog.Dismiss();
                progressDialog = Util.GetProgressDialog(_activity, _activity.Resources.GetString(Resource.String.please_wait));
                if (Settings.Instance.lstSwitchProfile != null && Settings.Instance.lstSwitchProfile.Count > 0 && !string.IsNullOrEmpty(SelectedProfileID))
                {
                    // The removal is done on Comman.lstSwitchProfile, and the result is then
                    // assigned back to Settings.Instance.lstSwitchProfile.
                    Comman.lstSwitchProfile = Settings.Instance.lstSwitchProfile;
                    // FindIndex returns -1 when no id matches (the profile was removed already),
                    // and then nothing is removed and the saved list is written back unchanged.
                    int index = Settings.Instance.lstSwitchProfile.FindIndex(x => !string.IsNullOrEmpty(x.ProfileId) && x.ProfileId.Equals(SelectedProfileID));
                    Settings.Instance.lstSwitchProfile = null;
                    if (index >= 0)
                        Comman.lstSwitchProfile.RemoveAt(index);
                    Settings.Instance.lstSwitchProfile = Comman.lstSwitchProfile;
                    // Refreshes this adapter with the stored list so the removed row disappears.
                    UpdateData(_activity, Settings.Instance.lstSwitchProfile);
                    progressDialog.Dismiss();
                }
            }
            catch (Exception ex)
            {
                progressDialog.Dismiss();
                Comman.MintException(this.Class.SimpleName, "onConfirmClick", ex);
            }
        }

        /// <summary>
        /// Extends Java.Lang.Object because View.Tag accepts only Java objects, and the holder is
        /// kept in the row's Tag.
        /// </summary>
        class SwitchProfileViewHolder : Java.Lang.Object
        {
            public TextView txtName { get; set; }

            public TextView txtemail { get; set; }

            public TextView txtphone { get; set; }

            public TextView txtrole { get; set; }

            public TextView txtsignout { get; set; }

            public TextView txtrecommended { get; set; }

            public ImageView imgProfilepic { get; set; }

            public ImageView imgDelete { get; set; }

            public LinearLayout llMain { get; set; }

        }
    }
}
