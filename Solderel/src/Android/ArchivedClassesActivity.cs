/*
 * Asks the shared API client for the profile's archived groups, then waits for its
 * UpdateArchivedClassesList event. That event replaces the list's adapter with one plain text row
 * per group display name. The handler is attached before the request so a quick reply is not
 * missed, and detached in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The user's archived classes and groups; the side menu's "Archived" section opens it.
    /// </summary>
    [Activity(Label = "Archived", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ArchivedClassesActivity : BaseSolderelFragmentActivity
    {
        ListView lvArchivedClasses;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.ArchivedClassesLayout);
                lvArchivedClasses = FindViewById<ListView>(Resource.Id.lvArchivedClasses);
                APIClient.Instance.UpdateArchivedClassesList += Instance_UpdateArchivedClassesList;
                APIClient.Instance.GetArchivedClassesAsync(Comman.Profile.ProfileId, Util.IsDemo);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void Instance_UpdateArchivedClassesList(List<CollectionArchiveGroup> archived)
        {
            // The handler may run off the UI thread, so the adapter is set inside RunOnUiThread.
            // Each event replaces the whole list.
            RunOnUiThread(() => lvArchivedClasses.Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleListItem1, archived.Select(x => x.displayName).ToList()));
        }

        protected override void OnDestroy()
        {
            // Detached so the long-lived client stops calling into this closed screen.
            APIClient.Instance.UpdateArchivedClassesList -= Instance_UpdateArchivedClassesList;
            base.OnDestroy();
        }
    }
}
