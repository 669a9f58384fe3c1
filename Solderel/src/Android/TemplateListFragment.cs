/*
 * Lists the saved templates and drafts as one sectioned list and keeps that list current.
 * OnCreateView wires up the views, the adapter, the search box and the DeletePost event, then
 * starts LoadAsync without awaiting it. LoadAsync builds header and item rows and hands them to
 * the adapter. Typing filters through the adapter's filter, and clearing the box restores the full
 * rows. A DeletePost for a post the adapter holds triggers a full reload, and OnDestroyView
 * removes the subscription so the APIClient singleton stops calling into this fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The saved templates and drafts of the group in the host screen's "GroupId" extra (the
    /// signed-in user's own without one), under a "Templates" and a "Drafts" header, with a title
    /// search. txtnoitem shows when the search matches nothing; a deleted post leaves the list.
    /// </summary>
    public class TemplateListFragment : BaseFragment
    {
        public TextView txtnoitem;
        ListView templateListView;
        EditText edtTemplateSearch;
        TemplateFragmentAdapter adapter;

        /// <summary>
        /// Stores the tab position under Util.ARG_POSITION in the fragment's arguments bundle
        /// before returning it.
        /// </summary>
        public static AndroidX.Fragment.App.Fragment newInstance(int position)
        {
            var fragment = new TemplateListFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.TemplateListFragmentLayout, container, false);
                txtnoitem = FindViewById<TextView>(Resource.Id.txtnoitem);
                txtnoitem.Visibility = ViewStates.Gone;
                templateListView = FindViewById<ListView>(Resource.Id.templateListView);
                edtTemplateSearch = FindViewById<EditText>(Resource.Id.edtTemplateSearch);
                adapter = new TemplateFragmentAdapter(Activity, this, Resource.Layout.templates_list_item_layout);
                templateListView.Adapter = adapter;
                edtTemplateSearch.TextChanged += EdtTemplateSearch_TextChanged;
                // Unsubscribing first stops a second OnCreateView on the same instance from
                // attaching the handler twice, which would run two reloads per deletion.
                APIClient.Instance.DeletePost -= Instance_DeletePost;
                APIClient.Instance.DeletePost += Instance_DeletePost;
                // Not awaited, so the view is returned at once and the rows appear when the call
                // completes; LoadAsync catches and logs its own exceptions.
                _ = LoadAsync();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }

        async Task LoadAsync()
        {
            try
            {
                // The group id comes from the host activity's intent, not from the fragment
                // arguments; a missing or empty extra falls back to the user's own profile id.
                var ownerId = Activity.Intent.GetStringExtra("GroupId");
                if (string.IsNullOrEmpty(ownerId))
                {
                    ownerId = Comman.Profile.ProfileId;
                }
                var saved = await APIClient.Instance.GetTemplatesAndDraftsAsync(ownerId, Util.IsDemo);
                var rows = new List<CreateFromItems>();
                // Each section gets its header only when it has entries, so an empty templates
                // list yields just the Drafts header and its rows; with both lists empty, rows
                // stays empty.
                if (saved.Item1.Count > 0)
                {
                    rows.Add(new CreateFromItems { isHeader = true, DisplayName = Resources.GetString(Resource.String.templates_header) });
                    rows.AddRange(saved.Item1.Select(x => new CreateFromItems { templates = x, DisplayName = x.Title }));
                }
                if (saved.Item2.Count > 0)
                {
                    rows.Add(new CreateFromItems { isHeader = true, DisplayName = Resources.GetString(Resource.String.drafts_header) });
                    rows.AddRange(saved.Item2.Select(x => new CreateFromItems { drafts = x, DisplayName = x.Title }));
                }
                adapter.UpdateData(rows);
                // Posted to the UI thread; txtnoitem shows only when neither section had any
                // entries.
                RunOnUiThread(() => txtnoitem.Visibility = rows.Count == 0 ? ViewStates.Visible : ViewStates.Gone);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LoadAsync", ex);
            }
        }

        void EdtTemplateSearch_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // An empty box hides txtnoitem and asks the adapter to restore its unfiltered rows
                // instead of filtering on an empty string; any other text goes to the adapter's
                // filter.
                if (string.IsNullOrEmpty(edtTemplateSearch.Text))
                {
                    txtnoitem.Visibility = ViewStates.Gone;
                    adapter.ResetSearch();
                }
                else
                {
                    adapter.Filter.InvokeFilter(edtTemplateSearch.Text);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "EdtTemplateSearch_TextChanged", ex);
            }
        }

        void Instance_DeletePost(string postId)
        {
            RunOnUiThread(() =>
            {
                // A listed post matches when either its template or its draft carries the deleted
                // id. The ?? picks whichever one is set, and the ?. skips header rows, which have
                // neither, so only a post actually on the list causes a reload.
                if (adapter.AllItems.Any(x => (x.templates ?? x.drafts)?.PostsId == postId))
                {
                    _ = LoadAsync();
                }
            });
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Drops the handler so the APIClient singleton no longer holds or calls this fragment
            // after its view is gone.
            APIClient.Instance.DeletePost -= Instance_DeletePost;
        }
    }
}
