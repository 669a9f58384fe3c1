/*
 * Opens a thread screen that shows the Title extra and, only when MessagingEnabled is true, the
 * compose area.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A message thread (extras MessageThreadId, Title; MessagingEnabled when the user may write in it).
    /// </summary>
    [Activity(Label = "Chat Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChatScreenActivity : BaseSolderelActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.activity_chat_screen);
                // A missing Title extra leaves the header empty.
                FindViewById<TextView>(Resource.Id.txtChatTitle).Text = Intent.GetStringExtra("Title");
                // A missing MessagingEnabled extra defaults to false, which hides the compose
                // area.
                FindViewById<LinearLayout>(Resource.Id.llChatCompose).Visibility = Intent.GetBooleanExtra("MessagingEnabled", false) ? ViewStates.Visible : ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.llback).Click += (s, e) => OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
