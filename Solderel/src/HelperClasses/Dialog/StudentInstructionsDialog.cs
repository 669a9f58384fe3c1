/*
 * Shows a dialog of instructions for a student: an HTML message, the first image and the first
 * audio clip of a StudentInstructions object, and a cancel button. The constructor only stores the
 * activity and the data. OnCreate inflates the layout, fills the views and hides the image or
 * audio section when its list is null or empty. The audio section holds a MediaPlayerClass row
 * built in SetaudioView, and Dismiss calls its StopPlaying when the dialog closes. Failures at
 * each stage are passed to Comman.MintException instead of being thrown.
 */
using System;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Text.Util;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Solderel.Core;
using Solderel.Core.Enums;
using Android.Runtime;
using Android.Content;
using Solderel.Android;

namespace HelperClasses.Dialog
{
    [Activity(Label = "StudentInstructionsDialog")]
    public class StudentInstructionsDialog : AlertDialog
    {
        /// <summary>
        /// Kept so SetaudioView can hand it to MediaPlayerClass, which needs an Activity to inflate
        /// its row and run code on the UI thread.
        /// </summary>
        private Activity _activity;
        /// <summary>
        /// Stays null when there is no audio entry, which is why Dismiss checks it before calling
        /// StopPlaying.
        /// </summary>
        MediaPlayerClass audioPlayer;
        LinearLayout llAudioView;
        Button btnCancel;
        TextView txtStudentInstructionMessage;
        ImageView imgStudentInstruction;
        /// <summary>
        /// Supplies the message, the imageId list and the audioId list read in OnCreate; only index
        /// 0 of each list is ever used.
        /// </summary>
        StudentInstructions studentInstructions;

        public StudentInstructionsDialog(Activity activity, StudentInstructions studentInstructions) : base(activity)
        {
            try
            {
            _activity = activity;
                this.studentInstructions = studentInstructions;

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName,"StudentInstructionsDialog()", ex);

            }

    }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The content view has to be set before the FindViewById calls below, or they find
            // nothing to bind to.
            SetContentView(Resource.Layout.StudentInstructionsLayout);
            try
            {
                llAudioView = FindViewById<LinearLayout>(Resource.Id.llAudioView);
                btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
                txtStudentInstructionMessage = FindViewById<TextView>(Resource.Id.txtStudentInstructionMessage);
                imgStudentInstruction = FindViewById<ImageView>(Resource.Id.imgStudentInstruction);

                SetInstruction(txtStudentInstructionMessage, studentInstructions.message);
                // A null or empty image list hides the image view entirely, so no blank space is
                // left for it; otherwise the first URL is loaded with 80 passed to
                // Util.SetRemoteImage.
                if (studentInstructions.imageId != null && studentInstructions.imageId.Count > 0)
                {
                    Util.SetRemoteImage(imgStudentInstruction, studentInstructions.imageId[0].ImageUrl, 80);
                }
                else
                {
                    imgStudentInstruction.Visibility = ViewStates.Gone;
                }
                // Same rule for audio: the player row is built only when at least one audio entry
                // exists, otherwise the whole audio container is hidden.
                if (studentInstructions.audioId != null && studentInstructions.audioId.Count > 0)
                {
                    SetaudioView();
                }
                else
                {
                    llAudioView.Visibility = ViewStates.Gone;
                }


                btnCancel.Click += (sender, e) =>
                {
                    try
                    {
                        Dismiss();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "btnCancel.Click", ex);

                    }
                };

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The dialog is dismissed first and the player is stopped afterwards, so a failure in
        /// StopPlaying is only logged and cannot keep the dialog open.
        /// </summary>
        public override void Dismiss()
        {
            base.Dismiss();
            try
            {
                if (audioPlayer != null)
                {
                    audioPlayer.StopPlaying();
                }

            }catch(Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Dismiss", ex);
            }
        }

        private void SetInstruction(TextView messageView, string message)
        {
            try
            {
                // Auto-linking is switched off before the text is set, and LinkMovementMethod
                // makes link spans in the text respond to taps.
                messageView.AutoLinkMask = MatchOptions.None;
                messageView.MovementMethod = LinkMovementMethod.Instance;
                if (!string.IsNullOrWhiteSpace(message))
                {
                    messageView.SetText(Html.FromHtml((message)), TextView.BufferType.Spannable);
                    // A message that already contains anchor tags keeps only its own links; plain
                    // text instead gets its web URLs turned into links by Linkify.
                    if (!message.Contains("<a href="))
                    {
                        Linkify.AddLinks(messageView, MatchOptions.WebUrls);
                        messageView.AutoLinkMask = MatchOptions.WebUrls;
                    }
                }
                messageView.Visibility = ViewStates.Visible;
                messageView.SetText(Html.FromHtml(message), TextView.BufferType.Spannable);
            }catch(Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetInstruction", ex);
            }
        }
        private void SetaudioView()
        {
            try
            {
                // Only the first audio entry is played; its duration is read by MediaPlayerClass
                // as seconds and its language is used to name a downloaded copy.
                audioPlayer = new MediaPlayerClass(_activity, studentInstructions.audioId[0].AudioUrl, studentInstructions.audioId[0].AudioDuration, studentInstructions.audioId[0].Language);
                llAudioView.AddView(audioPlayer);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetaudioView", ex);
            }

        }
    }   
}
