/*
 * Collects a code typed by the user and hands it to the host QrCodeEnterCodeActivity. OnCreateView
 * inflates the layout, keeps the Next button and the code box, and sets their fonts. OnResume
 * attaches the click handler and OnPause removes it, so taps are handled only while the fragment
 * is resumed. On a tap the text is checked and, if present, passed on trimmed through
 * SetNextScreen.
 */
using Android.Views;
using System;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using static Solderel.Android.Util;
using Solderel.Core;

namespace Solderel.Android
{
    public class StudentEnterCodeFragment : BaseFragment
    {
        Button btnNext;
        EditText editEnterCode;
        /// <summary>
        /// Stores the page position in the arguments bundle under Util.ARG_POSITION.
        /// </summary>
        public static Fragment newInstance(int position)
        {
            StudentEnterCodeFragment fragment = new StudentEnterCodeFragment();
            Bundle args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                this.MainView = inflater.Inflate(Resource.Layout.fragment_studententercode, null);
                btnNext = MainView.FindViewById<Button>(Resource.Id.btnNext);
                editEnterCode = MainView.FindViewById<EditText>(Resource.Id.editEnterCode);
                TextView txtResetMessage = MainView.FindViewById<TextView>(Resource.Id.txtResetMessage);
                editEnterCode.SetTypeface(FontFactory.GetFontGothamMedium(Activity), TypefaceStyle.Normal);
                btnNext.SetTypeface(FontFactory.GetFontGothamMedium(Activity), TypefaceStyle.Normal);
                txtResetMessage.SetTypeface(FontFactory.GetFontGothamRG(Activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Paired with the removal in OnPause so that repeated resumes do not stack
                // handlers.
                btnNext.Click += btnNext_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnResume", ex);
            }
        }
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                btnNext.Click -= btnNext_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnPause", ex);
            }
        }

        /// <summary>
        /// Null or empty text shows a toast and stops there. Text made only of spaces passes the
        /// check and is sent as an empty string after Trim. The first SetNextScreen argument is
        /// always string.Empty here, and nothing is sent while the activity is finishing.
        /// </summary>
        void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(editEnterCode.Text))
                {
                    Util.CustomToastShort(Activity, Resources.GetString(Resource.String.enter_valid_code));
                }
                else
                {
                    if (IsActivityNotFinished(Activity))
                    {
                        (Activity as QrCodeEnterCodeActivity).SetNextScreen(string.Empty, editEnterCode.Text.Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
        }
    }
}
