/*
 * A progress dialog for one file of a batch. It shows the file's place as index + 1 of total and
 * follows UploadManager.UploadVideoPercentage while it is showing. It subscribes in OnCreate and
 * unsubscribes in Dismiss, so the static event only updates this dialog while it is open.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Progress of one file of a multi-file upload: which file of how many, and the percentage
    /// sent that UploadManager reports while it posts the file.
    /// </summary>
    public class ProgressPercentageDialog : Dialog
    {
        Activity _activity;
        /// <summary>
        /// index is zero-based; the label shows index + 1, so index 0 with total 3 reads as file 1
        /// of 3.
        /// </summary>
        int total, index;
        TextView txtProgressPercentage;
        ProgressBar progressBar;

        public ProgressPercentageDialog(Activity activity, int total, int index)
            : base(activity)
        {
            _activity = activity;
            this.total = total;
            this.index = index;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.progress_percentage_dialog);
                FindViewById<TextView>(Resource.Id.txtProgressCount).Text = string.Format(_activity.Resources.GetString(Resource.String.uploading_count_of_total), index + 1, total);
                txtProgressPercentage = FindViewById<TextView>(Resource.Id.txtProgressPercentage);
                progressBar = FindViewById<ProgressBar>(Resource.Id.progressPercentage);
                UploadManager.UploadVideoPercentage += UploadPercentage;
            }
            catch (Exception ex)
            {
                Comman.MintException("ProgressPercentageDialog", "OnCreate", ex);
            }
        }

        /// <summary>
        /// Expects a whole-number string such as "42", which is shown as "42%" and set as the bar's
        /// progress. A non-integer string makes int.Parse throw after the text is already set, and
        /// the catch below handles it.
        /// </summary>
        void UploadPercentage(string percentage)
        {
            try
            {
                txtProgressPercentage.Text = percentage + "%";
                progressBar.Progress = int.Parse(percentage);
            }
            catch (Exception ex)
            {
                Comman.MintException("ProgressPercentageDialog", "UploadPercentage", ex);
            }
        }

        public override void Dismiss()
        {
            // Unsubscribing before base.Dismiss stops later percentage reports from reaching the
            // views of a closed dialog.
            UploadManager.UploadVideoPercentage -= UploadPercentage;
            base.Dismiss();
        }
    }
}
