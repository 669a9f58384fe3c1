/*
 * Startup screen that offers sign-in, new-account and student entry buttons under a headline that
 * highlights one role name. OnCreate stores the device id in the shared Settings, loads the role
 * names, and records the device's locale country and time zone name. Each button runs the same
 * check: outside a deep-link flow, with no Singapore URL chosen yet, a Singapore locale or time
 * zone sends the user to ChangeCountryUrlActivity first, and otherwise to that button's normal
 * screen. Button handlers are attached in OnResume and removed in OnPause. Sign-in forwards the
 * deep-link and share extras it was launched with.
 */
namespace Solderel.Android
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.Locations;
    using global::Android.OS;
    using global::Android.Preferences;
    using global::Android.Provider;
    using global::Android.Text;
    using global::Android.Text.Style;
    using global::Android.Views;
    using global::Android.Widget;
    using Solderel.Core;
    using Console = System.Console;
    using Math = System.Math;
    using Uri = global::Android.Net.Uri;
    using ZXing.Mobile;

    [Activity(Label = "Solderel", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartupScreenActivity : BaseSolderelFragmentActivity
    {
        Button btnSignIn;
        Button btnIamNew;
        Button btnIamStudent;
        /// <summary>
        /// Read from the launching intent in OnCreate; when true, a logged-out toast is shown once.
        /// </summary>
        bool IsFromSessiionExpired;
        private TextView txtstartuptext;
        /// <summary>
        /// Index into lstNames for the highlighted role name; SetTextWithDelay wraps it back to 0.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Filled in OnCreate with ten localized role names, in the order they are highlighted.
        /// </summary>
        private List<string> lstNames;
        /// <summary>
        /// Set in OnCreate from the default locale and the local time zone, and read by all three
        /// button handlers for the Singapore check.
        /// </summary>
        string strCountryname, strCountryCode, timeZoneDisplayName;
        Location location;
        Geocoder geocoder;

        protected override void OnCreate(Bundle bundle)

        {
            base.OnCreate(bundle);

            try
            {
                // Android requires window features to be requested before SetContentView, so this
                // call has to come first.
                RequestWindowFeature(WindowFeatures.NoTitle);

                SetContentView(Resource.Layout.StartupScreenLayout);

                // The Android id is stored on the shared Settings singleton, so later screens can
                // read it without querying the ContentResolver again.
                Settings.Instance.DeviceId = global::Android.Provider.Settings.Secure.GetString(ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);

                btnSignIn = FindViewById<Button>(Resource.Id.btnSignIn);

                btnIamNew = FindViewById<Button>(Resource.Id.btnIamNew);
                btnIamStudent = FindViewById<Button>(Resource.Id.btnIamStudent);
                txtstartuptext = FindViewById<TextView>(Resource.Id.startuptext);
                lstNames = new List<string>();

                lstNames.Add(Resources.GetString(Resource.String.Parent));
                lstNames.Add(Resources.GetString(Resource.String.Grandparent));
                lstNames.Add(Resources.GetString(Resource.String.Teacher));
                lstNames.Add(Resources.GetString(Resource.String.Caregiver));
                lstNames.Add(Resources.GetString(Resource.String.Guardian));
                lstNames.Add(Resources.GetString(Resource.String.Tutor));
                lstNames.Add(Resources.GetString(Resource.String.Counselor));
                lstNames.Add(Resources.GetString(Resource.String.Coach));
                lstNames.Add(Resources.GetString(Resource.String.Educator));
                lstNames.Add(Resources.GetString(Resource.String.Administrator));

                btnSignIn.SetTypeface(FontFactory.GetFontGothamBold(this), TypefaceStyle.Normal);
                btnIamNew.SetTypeface(FontFactory.GetFontGothamBold(this), TypefaceStyle.Normal);
                btnIamStudent.SetTypeface(FontFactory.GetFontGothamBold(this), TypefaceStyle.Normal);
                txtstartuptext.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);

                // Looks the local zone up again by its id and keeps only its display name, which
                // the button handlers search for the country name.
                TimeZoneInfo tzone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id);
                timeZoneDisplayName = tzone.DisplayName;

                Java.Util.Locale deviceLocale;
                deviceLocale = Java.Util.Locale.Default;

                // DisplayCountry is the localized country name and Country is the code; only the
                // name is used in the Singapore check.
                strCountryname = deviceLocale.DisplayCountry;
                strCountryCode = deviceLocale.Country;
                IsFromSessiionExpired = Intent.GetBooleanExtra("IsFromSessiionExpired", false);
                if (IsFromSessiionExpired)
                {
                    Util.CustomToast(this, this.Resources.GetString(Resource.String.mini_log_out_MSG));
                }

                // Passing true skips the delay and the increment, so the first role name (index 0)
                // is shown at once.
                SetTextWithDelay(true);
                // Prepares the ZXing scanner with the application context before any scan screen
                // reached from here needs it.
                MobileBarcodeScanner.Initialize(Application);
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged here instead of crashing; fields left unset
                // stay null.
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it; its own catch is what keeps exceptions from
        /// escaping.
        /// </summary>
        private async void SetTextWithDelay(bool IsFrist = false)
        {

            try
            {

                // On later calls, it waits two seconds and moves to the next name. When count was
                // 9, it becomes 10, which equals lstNames.Count, so the check below resets it to
                // 0.
                if (!IsFrist)
                {
                    await Task.Delay(2000);
                    count++;
                }

                if (count >= lstNames.Count)
                {
                    count = 0;
                }

                // Puts the current role name into the localized headline template, then styles
                // just that name.
                string followMessage = string.Format(this.Resources.GetString(Resource.String.followmsg_Solderel), lstNames[count]);

                // Finds where the name sits in the formatted text. If the template did not contain
                // it, IndexOf returns -1, SetSpan throws, and the catch logs the error.
                int startIndex = followMessage.IndexOf(lstNames[count]);
                using (SpannableString ss = new SpannableString(followMessage))
                {
                    // Bold and color cover [startIndex, startIndex + length). For a name found at
                    // 20 with length 5, that is characters 20 to 24. ExclusiveExclusive keeps text
                    // typed at either edge outside the span.
                    ss.SetSpan(new StyleSpan(TypefaceStyle.Bold), startIndex, (startIndex + lstNames[count].Length), SpanTypes.ExclusiveExclusive);
                    ss.SetSpan(new ForegroundColorSpan(Resources.GetColor(Resource.Color.myp_color)), startIndex, (startIndex + lstNames[count].Length), SpanTypes.ExclusiveExclusive);
                    txtstartuptext.TextFormatted = ss;
                }


            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "SetTextWithDelay", ex);
            }
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saves this screen's layout resource id under "layoutId" in the saved state.
            outState.PutInt("layoutId", Resource.Layout.StartupScreenLayout);

        }
        private void BtnIamStudent_Click(object sender, EventArgs e)
        {
            try
            {
                // Same redirect rule as the other buttons. Because of short-circuiting, the time
                // zone name is only checked when the lowercased country name is not exactly the
                // enum name. For example, DisplayCountry "Singapore" lowercases to a match and
                // goes straight to the country URL screen.
                if (!Comman.IsComeFromDeepLink && !Comman.IsSetSingaporeURL && !string.IsNullOrEmpty(strCountryname) && (strCountryname.ToLower().Equals(Util.CountryName.singapore.ToString()) || (timeZoneDisplayName.ToLower()).Contains(Util.CountryName.singapore.ToString())))
                {
                    Intent intent = new Intent(this, typeof(ChangeCountryUrlActivity));
                    StartActivity(intent);
                }
                else
                {
                    // The student path passes no extras and, unlike the other buttons, plays no
                    // enter animation.
                    Intent intent = new Intent(this, typeof(QrCodeEnterCodeActivity));
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "BtnIamStudent_Click", ex);
            }
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // Handlers are attached here and removed in OnPause, so each visible period has
                // exactly one subscription per button and returning to the screen does not stack
                // duplicate clicks.
                btnSignIn.Click += SignInOnClick;
                btnIamNew.Click += IamNewOnClick;
                btnIamStudent.Click += BtnIamStudent_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnResume", ex);
            }

        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                btnSignIn.Click -= SignInOnClick;
                btnIamNew.Click -= IamNewOnClick;
                btnIamStudent.Click -= BtnIamStudent_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnPause", ex);
            }
        }

        /// <summary>
        /// Opens account creation, first routing through the country URL screen when the Singapore
        /// check matches. This activity stays on the back stack in both branches.
        /// </summary>
        private void IamNewOnClick(object sender, EventArgs e)

        {
            try
            {

                if (!Comman.IsComeFromDeepLink && !Comman.IsSetSingaporeURL && !string.IsNullOrEmpty(strCountryname) && (strCountryname.ToLower().Equals(Util.CountryName.singapore.ToString()) || (timeZoneDisplayName.ToLower()).Contains(Util.CountryName.singapore.ToString())))
                {
                    Intent intent = new Intent(this, typeof(ChangeCountryUrlActivity));
                    // Tells the country URL screen that the user came from the create-account
                    // button.
                    intent.PutExtra("IsCreateNewAccount", true);
                    StartActivity(intent);
                    Util.EnterAnim(this);
                }
                else
                {

                    // The analytics event is only sent on the direct path, not when the user is
                    // redirected to choose a country URL.
                    if (Mixpanel != null)
                        Mixpanel.Track(MixpanelEvents.STARTUP_SCREEN_IAMNEW, MixpanelEventsStrings.EmptyMixpanelObject);
                    Intent intent = new Intent(this, typeof(CreateNewAccountActivity));
                    StartActivity(intent);

                    Util.EnterAnim(this);

                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "IamNewOnClick", ex);
            }




        }

        /// <summary>
        /// Signs in through the country URL screen when the Singapore check matches; otherwise it
        /// uses the saved-profile switcher or LoginActivity. In both navigation paths, the
        /// deep-link and share extras this activity received are copied onto the new intent.
        /// </summary>
        public void SignInOnClick(object sender, EventArgs e)
        {
            try
            {
                if (!Comman.IsComeFromDeepLink && !Comman.IsSetSingaporeURL && !string.IsNullOrEmpty(strCountryname) && (strCountryname.ToLower().Equals(Util.CountryName.singapore.ToString()) || (timeZoneDisplayName.ToLower()).Contains(Util.CountryName.singapore.ToString())))
                {
                    Intent intent = new Intent(this, typeof(ChangeCountryUrlActivity));
                    intent.PutExtra("IsSigin", true);
                    intent.PutExtra("isDeepLink", Intent.GetBooleanExtra("isDeepLink", false));
                    // Missing string extras are forwarded as empty strings rather than null, so
                    // the receiving screen always finds the keys.
                    intent.PutExtra("ctrl", Intent.GetStringExtra("ctrl") ?? string.Empty);
                    intent.PutExtra("action", Intent.GetStringExtra("action") ?? string.Empty);
                    intent.PutExtra("id", Intent.GetStringExtra("id") ?? string.Empty);
                    intent.PutExtra("email", Intent.GetStringExtra("email") ?? string.Empty);
                    intent.PutExtra("IsFromDeleteAccountLink", Intent.GetBooleanExtra("IsFromDeleteAccountLink", false));
                    // The share-related extras are only copied when an IntentType was supplied,
                    // and mediaUri only when the list exists.
                    if (!string.IsNullOrEmpty(Intent.GetStringExtra("IntentType") ?? string.Empty))
                    {
                        intent.PutExtra("IntentType", Intent.GetStringExtra("IntentType") ?? string.Empty);
                        intent.PutExtra("Data", Intent.GetStringExtra("Data") ?? string.Empty);
                        intent.PutExtra("IsDocument", Intent.GetBooleanExtra("IsDocument", false));
                        intent.PutExtra("FromDeepLink", Intent.GetBooleanExtra("FromDeepLink", false));
                        intent.PutExtra("StrUploadVideoPhotoFile", Intent.GetStringExtra("StrUploadVideoPhotoFile") ?? string.Empty);

                        IList<string> extra = Intent.GetStringArrayListExtra("mediaUri");
                        if (extra != null)
                        {
                            intent.PutStringArrayListExtra("mediaUri", extra);
                        }
                    }
                    StartActivity(intent);
                    // Finishing removes the startup screen, so Back from the next screen does not
                    // return here.
                    Finish();
                }
                else
                {
                    if (Mixpanel != null)
                    {
                        Mixpanel.Track(MixpanelEvents.STARTUP_SCREEN_LOGIN, MixpanelEventsStrings.EmptyMixpanelObject);
                        // The "islogout" flag in the default preferences is only written when the
                        // analytics tracker exists, because the write sits inside that null check.
                        var editor = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context).Edit();
                        editor.PutBoolean("islogout", true);
                        editor.Commit();
                    }

                    // When saved profiles exist, a switch-profile dialog is shown over this screen
                    // instead. No deep-link extras are forwarded, and the activity is not
                    // finished.
                    if (Settings.Instance.lstSwitchProfile.Count > 0)
                    {
                        SwitchProfileDialog switchDialog = new SwitchProfileDialog(this, true, "", null, "", null);
                        switchDialog.Show();
                    }
                    else
                    {
                        Intent intent = new Intent(this, typeof(LoginActivity));
                        intent.PutExtra("isDeepLink", Intent.GetBooleanExtra("isDeepLink", false));
                        intent.PutExtra("ctrl", Intent.GetStringExtra("ctrl") ?? string.Empty);
                        intent.PutExtra("action", Intent.GetStringExtra("action") ?? string.Empty);
                        intent.PutExtra("id", Intent.GetStringExtra("id") ?? string.Empty);
                        intent.PutExtra("email", Intent.GetStringExtra("email") ?? string.Empty);
                        intent.PutExtra("IsFromDeleteAccountLink", Intent.GetBooleanExtra("IsFromDeleteAccountLink", false));
                        if (!string.IsNullOrEmpty(Intent.GetStringExtra("IntentType") ?? string.Empty))
                        {
                            intent.PutExtra("IntentType", Intent.GetStringExtra("IntentType") ?? string.Empty);
                            intent.PutExtra("Data", Intent.GetStringExtra("Data") ?? string.Empty);
                            intent.PutExtra("IsDocument", Intent.GetBooleanExtra("IsDocument", false));
                            intent.PutExtra("FromDeepLink", Intent.GetBooleanExtra("FromDeepLink", false));
                            intent.PutExtra("StrUploadVideoPhotoFile", Intent.GetStringExtra("StrUploadVideoPhotoFile") ?? string.Empty);

                            IList<string> extra = Intent.GetStringArrayListExtra("mediaUri");
                            if (extra != null)
                            {
                                intent.PutStringArrayListExtra("mediaUri", extra);
                            }
                        }
                        StartActivity(intent);
                        Finish();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "SignInOnClick", ex);
            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // Back sends the user to the home launcher and finishes this activity, instead of
                // returning to whatever screen launched it.
                Intent goHomeIntent = new Intent(Intent.ActionMain);
                goHomeIntent.AddCategory(Intent.CategoryHome);
                goHomeIntent.SetFlags(ActivityFlags.ClearTop);
                this.StartActivity(goHomeIntent);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnBackPressed", ex);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                // After base teardown, takes the first child of the content root and unbinds its
                // drawables. The using blocks dispose only the managed view wrappers.
                using (global::Android.Views.ViewGroup view = (global::Android.Views.ViewGroup)this.Window.DecorView.RootView.FindViewById(global::Android.Resource.Id.Content))
                using (global::Android.Views.ViewGroup viewGroup = (global::Android.Views.ViewGroup)view.GetChildAt(0))
                    Util.UnbindDrawables(viewGroup);
            }
            catch (Exception ex)
            {
                // A missing content view or first child surfaces as an exception here and is
                // logged, not rethrown.
                Comman.MintException(this.Class.SimpleName, "OnDestroy", ex);
            }
        }

    }
}
