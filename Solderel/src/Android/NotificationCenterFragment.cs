/*
 * Shows one notification-centre tab as rows built once in OnCreateView from the JSON array stored
 * for that tab. The tab is looked up by the "TabName" string argument, and each array element
 * supplies a title and a message.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// One tab of the notification centre ("TabName" is the tab's id): the notifications stored
    /// for it, newest first as the server sent them.
    /// </summary>
    public class NotificationCenterFragment : BaseFragment
    {
        /// <summary>
        /// Only the position is put in the arguments, under Util.ARG_POSITION.
        /// </summary>
        public static Fragment newInstance(int position)
        {
            var fragment = new NotificationCenterFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.NotificationCenterFragmentLayout, container, false);
                var lnrNotifications = FindViewById<LinearLayout>(Resource.Id.lnrNotifications);
                var tab = SQLClient.Instance.GetNotificationCenterById(Arguments?.GetString("TabName"));
                // A missing tab or an empty stored string both give an empty array, which shows
                // the no-notifications text. A string that is not a JSON array throws and is
                // caught below, leaving the view as far as it was built.
                var items = string.IsNullOrEmpty(tab?.CollectionStr) ? new JArray() : JArray.Parse(tab.CollectionStr);
                FindViewById<TextView>(Resource.Id.txtNoNotifications).Visibility = items.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                // Rows are added straight to a LinearLayout rather than through an adapter, so
                // every notification is inflated at once.
                foreach (var item in items)
                {
                    var row = inflater.Inflate(Resource.Layout.NotificationRowLayout, lnrNotifications, false);
                    // A missing title or message shows as empty text rather than null.
                    row.FindViewById<TextView>(Resource.Id.txtNotificationTitle).Text = (string)item["title"] ?? string.Empty;
                    row.FindViewById<TextView>(Resource.Id.txtNotificationMessage).Text = (string)item["message"] ?? string.Empty;
                    lnrNotifications.AddView(row);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            // MainView stays null if the inflation itself failed.
            return MainView;
        }
    }
}
