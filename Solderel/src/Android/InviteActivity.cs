/*
 * Shows the groups the signed-in user may invite into, followed by an "Other" section of extra
 * actions, as a RecyclerView list built from the local SQL store. The list is not built in
 * OnCreate itself: SetData starts a 50 ms timer, and T_Elapsed rebuilds inviteItemList on the UI
 * thread. APIClient's UpdateTYMKData event triggers another rebuild. Click handlers are attached
 * in OnResume and removed in OnPause. Results from child screens only set flags, and OnResume acts
 * on those flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using Solderel.Core.Extensions;
using Solderel.Core.SegmentAnalytics.Events;
using Java.Lang;

namespace Solderel.Android
{
    [Activity(Label = "Invite Screen", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class InviteActivity : BaseSolderelActivity
    {
        #region Variable
        /// <summary>
        /// Backing list for the adapter, refilled in place by T_Elapsed and trimmed by OnResume.
        /// AdapterItemClick indexes it by adapter position, so rows here and rows on screen must
        /// stay in the same order.
        /// </summary>
        List<InviteItems> inviteItemList = new List<InviteItems>();
        LinearLayout llback;
        /// <summary>
        /// Set from the spouse email screen's Ok result. OnResume uses it once to drop the "Add
        /// Spouse" row, then clears it.
        /// </summary>
        bool isSpouseInvited;
        InviteRecycleAdapter adapter;
        RecyclerView recyclerInvite;
        private URLSpanNoUnderline clickableSpanExpands;
        /// <summary>
        /// Set when the group role screen returns Ok, so the next OnResume finishes this activity
        /// instead of wiring up handlers.
        /// </summary>
        bool isFinish;
        #endregion

        #region Events

        /// <summary>
        /// Runs before OnResume when returning from a child screen, so flags set here are seen
        /// there. Results other than Ok are ignored, and no request code other than these two is
        /// handled.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                if (resultCode == Result.Ok)
                {
                    if (requestCode == (int)Constants.RequestCodes.SpouseEmailActivity)
                    {
                        // If data is null this throws a NullReferenceException, which the catch
                        // below logs, and the flag stays unchanged.
                        isSpouseInvited = data.GetBooleanExtra("isSpouseInvited", false);
                    }
                    else if (requestCode == (int)Constants.RequestCodes.GroupRole)
                    {
                        isFinish = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnActivityResult", ex);
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before SetContentView adds content.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.invite);
            try
            {
                llback = FindViewById<LinearLayout>(Resource.Id.invite_back);
                TextView txttitle = FindViewById<TextView>(Resource.Id.llheading_txtTitle);
                TextView txtWatchVideoText = FindViewById<TextView>(Resource.Id.txt_invite_watchover_text);

                recyclerInvite = FindViewById<RecyclerView>(Resource.Id.recycler_invite);
                isFinish = false;
                // The adapter starts empty and only gets rows when the timer callback calls
                // UpdateData.
                adapter = new InviteRecycleAdapter(this);
                recyclerInvite.SetAdapter(adapter);
                LinearLayoutManager layoutManager = new LinearLayoutManager(this);
                recyclerInvite.SetLayoutManager(layoutManager);
                // The fetch is started without awaiting it. The list is rebuilt through the
                // UpdateTYMKData handler subscribed below.
                if (Comman.Profile != null && Comman.Profile.CheckForTeacherRecommendations && Comman.Profile.CanShowTymk)
                {
                    APIClient.Instance.GetTYMKAsync();
                }
                SetData();
                txttitle.Text = Resources.GetString(Resource.String.invite);
                FindViewById<TextView>(Resource.Id.txtIncorrectEmail).Visibility = ViewStates.Gone;
                // Removing before adding keeps exactly one subscription on the shared singleton,
                // even if this code runs twice for the same instance.
                APIClient.Instance.UpdateTYMKData -= Instance_UpdateTYMKData;
                APIClient.Instance.UpdateTYMKData += Instance_UpdateTYMKData;
                int start = 0;
                SpannableString spanExpandString = null;

                // If the phrase is not in the resource string, start is -1 and SetSpan throws. The
                // catch then logs it, and the text is left without a link.
                start = Resources.GetString(Resource.String.invite_video_message).IndexOf("overview video");
                spanExpandString = new SpannableString(Resources.GetString(Resource.String.invite_video_message));

                clickableSpanExpands = new URLSpanNoUnderline();
                clickableSpanExpands.Click += ClickableSpanExpands_Click;
                // The span covers the phrase's 14 characters: if start is 20, it spans 20 to 34.
                // ExclusiveExclusive keeps text inserted at either edge out of the link.
                spanExpandString.SetSpan(clickableSpanExpands, start, start + "overview video".Length, SpanTypes.ExclusiveExclusive);
                spanExpandString.SetSpan(new global::Android.Text.Style.StyleSpan(global::Android.Graphics.TypefaceStyle.Normal), start, start + "overview video".Length, 0);
                txtWatchVideoText.TextFormatted = spanExpandString;
                // Without LinkMovementMethod, taps on the span never reach its Click handler.
                txtWatchVideoText.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Records an analytics event, then opens the video player with the video address in the
        /// bundle under key "u".
        /// </summary>
        private void ClickableSpanExpands_Click(View view)
        {
            try
            {
                Mixpanel.Track(MixpanelEvents.INVITE_OVERVIEW_VIDEO, MixpanelEventsStrings.EmptyMixpanelObject);

                var videoURLString = "http://media.example/Mobile/inviteParents_01.webm";
                Bundle bundle = new Bundle();
                bundle.PutString("u", videoURLString);
                this.LaunchActivity(typeof(VideoPlayerActivity),bundle,AppAnimations.Default,false);
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ClickableSpanExpands_Click", ex);
            }
        }

        /// <summary>
        /// Re-runs the delayed rebuild whenever APIClient raises UpdateTYMKData.
        /// </summary>
        private void Instance_UpdateTYMKData()
        {
            SetData();
        }

        /// <summary>
        /// Creates a new timer on each call, so two calls produce two rebuilds. Elapsed fires on a
        /// thread-pool thread, which is why T_Elapsed marshals its work onto the UI thread.
        /// </summary>
        private void SetData()
        {
            try
            {
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Interval = 50;
                timer.Elapsed += T_Elapsed;
                timer.Start();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "SetData", ex);
            }
        }

        /// <summary>
        /// If the activity is finishing or has no adapter, the timer is only closed and no rebuild
        /// happens. Otherwise the timer is stopped inside the UI callback, together with the
        /// rebuild.
        /// </summary>
        private void T_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (IsFinishing == false && adapter != null)
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                        // A System.Timers.Timer keeps firing at its interval until it is stopped,
                        // so this stop is what ends the repeats.
                        System.Timers.Timer timer = (System.Timers.Timer)sender;
                        timer.Stop();
                        timer.Close();
                        // Rows with a blank GroupId are collection headers. The filter keeps every
                        // header plus each group with CanInvite set.
                        List<Groups> groupsLst = SQLClient.Instance.GetAllGroupsWithHeader(false);
                        groupsLst = groupsLst.FindAll(x => x.CanInvite || string.IsNullOrWhiteSpace(x.GroupId));
                        // When opened from member detail or manage, the first group matching the
                        // GroupID extra is dropped from the choices.
                        if (Intent.GetBooleanExtra("FromMemberDetail", false) || Intent.GetBooleanExtra("FromManage", false))
                        {
                            if (!string.IsNullOrEmpty(Intent.GetStringExtra("GroupID")) && groupsLst.Count > 0)
                            {
                                var pgroup = groupsLst.Where(x => x.GroupId == Intent.GetStringExtra("GroupID")).FirstOrDefault();
                                if (pgroup != null)
                                {
                                    groupsLst.Remove(pgroup);
                                }
                            }
                        }
                        // Clearing and refilling the same instance means the adapter and
                        // AdapterItemClick both see the rebuilt rows.
                        inviteItemList.Clear();
                        if (groupsLst.Count > 0)
                        {
                            for (int i = 0; i < groupsLst.Count; i++)
                            {
                                // A header row is added only if a group with the same
                                // CollectionName and a real GroupId survived filtering, anywhere
                                // in the list. A collection whose only group was removed above
                                // gets no heading.
                                if (string.IsNullOrWhiteSpace(groupsLst[i].GroupId))
                                {
                                    //Add Header
                                    if (groupsLst.Where(x => x.CollectionName == groupsLst[i].CollectionName && !string.IsNullOrWhiteSpace(x.GroupId)).ToList().Count > 0)
                                        inviteItemList.Add(new InviteItems { Heading = groupsLst[i].CollectionName, isSection = true });
                                }
                                else
                                {
                                    inviteItemList.Add(new InviteItems
                                    {
                                        GroupId = groupsLst[i].GroupId,
                                        GroupCount = groupsLst[i].MemberCount,
                                        AdminCount = groupsLst[i].AdminCount,
                                        StudentCount = groupsLst[i].StudentCount,
                                        RoomParentcount = groupsLst[i].RoomParentCount,
                                        TeacherCount = groupsLst[i].TeacherCount,
                                        SubgroupCount = groupsLst[i].SubGroupCount,
                                        GroupTitle = groupsLst[i].DisplayName,
                                        Type = groupsLst[i].Type,
                                        isSection = false,
                                        isAdmin = groupsLst[i].IsAdmin,
                                        HasInvitableSubGroups = groupsLst[i].HasInvitableSubgroups,
                                        GroupInvitableRoles = groupsLst[i].GroupInvitableRoles,
                                        GroupIcon = groupsLst[i].Mascot,
                                        subType = groupsLst[i].subType
                                    });
                                }
                            }
                        }
                        // The "Other" section is shown unless the screen was opened from member
                        // detail. In that case, ShowPersonalConnection set to true brings it back.
                        if (!Intent.GetBooleanExtra("FromMemberDetail", false) || Intent.GetBooleanExtra("ShowPersonalConnection", false))
                        {
                            inviteItemList.Add(new InviteItems { Heading = "Other", isSection = true });//to add "Other" heading
                            if (Intent.GetBooleanExtra("FromMainActivity", false) && !Intent.GetBooleanExtra("FromManage", false)) //To show it only on the main activity calling the invite activity
                            {
                                // This row reuses SubgroupCount to carry the number of stored TYMK
                                // entries.
                                inviteItemList.Add(new InviteItems { GroupTitle = "Add to try Solderel", SubgroupCount = SQLClient.Instance.GetAllTYMK().Count, isSection = false });//add try solderel 
                            }

                            // Only the number of entries is used, as GroupCount for the two rows
                            // below.
                            var allContactLst = SQLClient.Instance.GetAllContactsAsDict(Util.IsDemo);//To get the contact count
                            // "Add Spouse" is offered only when there is no relationship string or
                            // no spouse email, and neither FromSelectMultiParentAdmin nor the
                            // SelectedItemLst extra, read here as a boolean, is true.
                            if ((string.IsNullOrEmpty(Comman.Profile.RelationshipStr) || string.IsNullOrEmpty(Comman.Profile.Relationship.Spouse?.Email)) && !Intent.GetBooleanExtra("FromSelectMultiParentAdmin", false) && !Intent.GetBooleanExtra("SelectedItemLst", false))
                                inviteItemList.Add(new InviteItems { GroupCount = allContactLst.Count, GroupTitle = "Add Spouse", isSection = false });
                            inviteItemList.Add(new InviteItems { GroupCount = allContactLst.Count, GroupTitle = "Add to Personal Connections", isSection = false });
                        }
                        // Hands the rebuilt list to the adapter in one call.
                        adapter.UpdateData(inviteItemList);
                        }
                        catch (System.Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "T_Elapsed", ex);
                        }
                    });
                }
                else
                {
                    ((System.Timers.Timer)sender).Close();
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "T_Elapsed", ex);
            }
        }

        /// <summary>
        /// Section rows do nothing when tapped. Action rows are told apart by their GroupTitle
        /// text: the first two comparisons are exact and case-sensitive, the third ignores case.
        /// Any other row is treated as a group and goes to the role selection flow.
        /// </summary>
        private void AdapterItemClick(object sender, int position)
        {
            try
            {
                var item = inviteItemList[position];
                if (item.isSection == false)
                {
                    if (item.GroupTitle == "Add Spouse")
                    {
                        Intent intent = new Intent(this, typeof(SpouseEmailActivity));
                        StartActivityForResult(intent, (int)Constants.RequestCodes.SpouseEmailActivity);
                    }
                    else if (item.GroupTitle == "Add to Personal Connections")
                    {
                        // These are static lists shared with InviteGroupActivity, so clearing them
                        // here affects that screen's next use.
                        InviteGroupActivity.InviteGroupEmailList.Clear();//To remove user from list on selection of another group
                        InviteGroupActivity.InviteGroupMemberList.Clear();//To remove user from list on selection of another group
                        Intent intent = new Intent(this, typeof(AddToContactActivity));
                        intent.PutExtra("type", "InviteActivity");
                        StartActivityForResult(intent, (int)Constants.RequestCodes.PersonalConnection);
                    }
                    else if (item.GroupTitle.Equals("Add to try Solderel", System.StringComparison.OrdinalIgnoreCase))
                    {
                        if (Mixpanel != null)
                        {
                            Mixpanel.Track(MixpanelEvents.TYMK_RECOMMEND_CLICK, MixpanelEventsStrings.EmptyMixpanelObject);
                        }

                        StartActivity(typeof(RecommendActivity));
                    }
                    else
                    {
                        InviteGroupActivity.InviteGroupEmailList.Clear();//To remove user from list on selection of another group
                        InviteGroupActivity.InviteGroupMemberList.Clear();//To remove user from list on selection of another group
                        // Passes "FromManage" when that extra is set, otherwise the FromActivity
                        // string extra, which is null if it was never supplied.
                        string type = (Intent.GetBooleanExtra("FromManage", false)) ? "FromManage" : Intent.GetStringExtra("FromActivity");
                        Util.InviteGroupRoleTypeActivity(this, item.GroupInvitableRoles, item.GroupId, item.GroupTitle, item.Type, type);
                    }
                    // Runs after every non-section branch, including the RecommendActivity one.
                    Util.EnterAnim(this);
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "AdapterItemClick", ex);
            }
        }

        private void Llback_Click(object sender, System.EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Handlers attached here are removed in OnPause, so each resume leaves exactly one
        /// subscription of each. When isFinish is set, nothing is attached and the activity closes.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                if (isFinish)
                {
                    Finish();
                }
                else
                {
                    llback.Click += Llback_Click;
                    if (adapter != null)
                        adapter.ItemClick += AdapterItemClick;
                    // After a successful spouse invite, the "Add Spouse" row is removed locally
                    // instead of rebuilding the list. If the list is still empty, the flag stays
                    // set and a later resume handles it.
                    if (isSpouseInvited && inviteItemList.Count > 0 && adapter != null)
                    {
                        if (Util.IsActivityNotFinished(this))
                        {
                            RunOnUiThread(() =>
                            {
                                // When no row matches, FirstOrDefault gives null, IndexOf returns
                                // -1, and nothing is removed.
                                int index = inviteItemList.IndexOf(inviteItemList.Where(x => x.GroupTitle == "Add Spouse").FirstOrDefault());
                                if (index >= 0)
                                    inviteItemList.RemoveAt(index);
                                adapter.NotifyDataSetChanged();
                            });
                        }
                        isSpouseInvited = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnResume", ex);
            }
        }

        protected override void OnPause()
        {
            try
            {
                // base.OnPause sits inside the try, so an exception from it is logged rather than
                // rethrown.
                base.OnPause();
                if (adapter != null)
                {
                    adapter.ItemClick -= AdapterItemClick;
                }
                llback.Click -= Llback_Click;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnPause", ex);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                // Detaching from the singleton's event releases its reference to this activity's
                // handler.
                APIClient.Instance.UpdateTYMKData -= Instance_UpdateTYMKData;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnDestroy", ex);
            }
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            try
            {
                // Clears the shared static list in Util every time this screen is left by back.
                Util._postGroupList.Clear();
                // When opened from a notification, MainActivity is started before finishing, so
                // back lands there instead of leaving the app.
                if (Intent.GetBooleanExtra("IsNotification", false))
                {
                    Intent intent = new Intent(this, typeof(MainActivity));
                    StartActivity(intent);
                }
                Finish();
                // OverridePendingTransition called right after Finish picks the exit animation:
                // entries from a quick link use the back-right pair, all others the out-from-left
                // pair.
                if (Intent.GetBooleanExtra("FromQuickLink", false))
                    OverridePendingTransition(Resource.Animation.anim_back_right_enter, Resource.Animation.anim_back_right_exit);
                else
                    OverridePendingTransition(Resource.Animation.anim_trasition_out_from_left_enter, Resource.Animation.anim_trasition_out_from_left_exit);
            }
            catch (System.Exception ex)
            {
                Solderel.Core.Comman.MintException(this.Class.SimpleName, "OnBackPressed", ex);
            }
        }

        #endregion
    }
}
