/*
 * Lists the device's saved accounts and switches the app to the one tapped. The constructor stores
 * the context the start screen was opened with: a share type, data, media URIs, and a deep-link
 * user id, which goes to the adapter. A switch signs out locally, installs the saved token and a
 * minimal profile, and refreshes that profile from the server. If the session still counts as
 * signed in afterwards, the task is restarted on MainActivity, carrying the share type, data and
 * media URIs.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The accounts saved on this device (Settings.lstSwitchProfile), shown through
    /// SwitchProfileAdapter. Tapping a signed-in account switches to it and opens the main screen
    /// with any shared content the start screen was given; a signed-out one, or "another account",
    /// opens the sign-in screen.
    /// </summary>
    public class SwitchProfileDialog : Dialog
    {
        Activity _activity;
        /// <summary>
        /// Chooses only the heading: the sign-in wording when opened from the start screen, the
        /// switch wording otherwise.
        /// </summary>
        bool _isFromStartup;
        string _deeplinkUserId;
        IList<string> _mediaUri;
        string _intentType;
        string _data;
        SwitchProfileAdapter switchProfileAdapter;

        public SwitchProfileDialog(Activity activity, bool isFromStartup, string deeplinkUserId = "", IList<string> mediaUri = null, string intentType = "", string data = null) : base(activity)
        {
            _activity = activity;
            _isFromStartup = isFromStartup;
            _deeplinkUserId = deeplinkUserId;
            _mediaUri = mediaUri;
            _intentType = intentType;
            _data = data;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The window is changed before base.OnCreate and SetContentView, because
                // RequestFeature must come before any content. The transparent background leaves
                // only the layout's own background visible.
                Window.RequestFeature(WindowFeatures.NoTitle);
                Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.SwitchProfileDialog);
                FindViewById<TextView>(Resource.Id.txtSwitchHeading).Text = _activity.Resources.GetString(_isFromStartup ? Resource.String.switch_profile_sign_in_heading : Resource.String.switch_profile_heading);
                var lstProfiles = FindViewById<ListView>(Resource.Id.lstSwitchProfile);
                // The adapter is built from the saved list when the dialog opens; taps later index
                // this same adapter by position.
                switchProfileAdapter = new SwitchProfileAdapter(_activity, Settings.Instance.lstSwitchProfile, _deeplinkUserId);
                lstProfiles.Adapter = switchProfileAdapter;
                lstProfiles.ItemClick += LstProfiles_ItemClick;
                FindViewById<Button>(Resource.Id.btnAddAccount).Click += (sender, e) =>
                {
                    Dismiss();
                    OpenLogin(string.Empty);
                };
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        async void LstProfiles_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var profile = switchProfileAdapter[e.Position];
                // Tapping the account already in use just closes the dialog.
                if (Comman.Profile != null && profile.ProfileId == Comman.Profile.ProfileId)
                {
                    Dismiss();
                    return;
                }
                // An account saved without a token needs a new sign-in, and its e-mail goes to the
                // login screen as "email".
                if (string.IsNullOrEmpty(profile.ProfileAuthToken))
                {
                    Dismiss();
                    OpenLogin(profile.ProfileEmail);
                    return;
                }
                using (ProgressDialog progressDialog = Util.GetProgressDialog(_activity, _activity.Resources.GetString(Resource.String.please_wait)))
                {
                    // The saved account keeps its session; only this device's data of the account
                    // in use goes.
                    await Util.Logout(true, false);
                    // The token is installed before the refresh, so the refresh request runs as
                    // the chosen account. Until then the Profile holds only an id and a name.
                    Comman.AuthToken = profile.ProfileAuthToken;
                    Comman.SetLogout(false);
                    Comman.Profile = new Profile { ProfileId = profile.ProfileId, DisplayName = profile.DisplayName };
                    await APIClient.Instance.RefreshProfileAsync();
                    progressDialog.Dismiss();
                }
                Dismiss();
                // This is checked after the refresh. If the session counts as signed out by then,
                // no new screen is started.
                if (!Comman.IsLogout())
                {
                    var intent = new Intent(_activity, typeof(MainActivity));
                    // ClearTask together with NewTask removes every screen of the old account, so
                    // Back cannot return to them.
                    intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    // Shared content is passed on only when a share type was given. Data falls
                    // back to an empty string, and mediaUri is added only when it is present.
                    if (!string.IsNullOrEmpty(_intentType))
                    {
                        intent.PutExtra("IntentType", _intentType);
                        intent.PutExtra("Data", _data ?? string.Empty);
                        if (_mediaUri != null)
                        {
                            intent.PutStringArrayListExtra("mediaUri", _mediaUri);
                        }
                    }
                    _activity.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LstProfiles_ItemClick", ex);
            }
        }

        /// <summary>
        /// A null e-mail is sent as an empty string, so the login screen always receives the extra.
        /// </summary>
        void OpenLogin(string email)
        {
            var intent = new Intent(_activity, typeof(LoginActivity));
            intent.PutExtra("email", email ?? string.Empty);
            _activity.StartActivity(intent);
        }
    }
}
