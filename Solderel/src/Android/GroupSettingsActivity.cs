/*
 * Drives two parts of the group settings screen: a click handler that sends the current group's
 * name and id to the calendar import screen, and a tab switcher that redraws the settings header
 * strip. SetSettingsTab takes a position that is matched against SettingsType values. For the
 * matching tab it recolours every header background and every header text, shows that tab's
 * content panel and hides the other eight. Both methods read the shared group field and the view
 * fields of this partial class, so the group and all of those views must be assigned before either
 * one runs. Some views, such as the health header, the behaviour typeface and llManuallyApprove,
 * are changed by one tab only, so their state depends on which tabs were chosen earlier. A failure
 * in either method is caught and passed to Comman.MintException with the method name, and the
 * screen is left as it was at the point of failure.
 */
using System;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Generation GroupSettings class Screen
    /// </summary>
    public partial class GroupSettingsActivity : BaseSolderelFragmentActivity, IOnStartDragListener, SaveAsDraftDialog.DraftClickEventHandler
    {
        /// <summary>
        /// Opens the calendar import screen for the current group. The screen receives the group's
        /// display name under "GroupTitle" and its id under "GroupId", so these key strings must
        /// match whatever ImportCalendarActivity reads. Any exception is reported through
        /// Comman.MintException instead of crashing the settings screen.
        /// </summary>
        private void ImportCalendarHandleClick(object sender, System.EventArgs e)
        {
            // Building the intent, starting the screen and setting the transition all sit in one
            // try, so a failure at any step stops the steps after it. For example, if group is
            // null, reading DisplayName throws before any screen is started, so nothing is
            // animated and only the report is made.
            try
            {
                // The intent names ImportCalendarActivity by type, so it is explicit and opens
                // that screen directly instead of asking the system to pick a handler.
                Intent mainIntent = new Intent(this, typeof(ImportCalendarActivity));
                // DisplayName and GroupId are read when the user taps, not when this screen was
                // created, so the extras carry whatever the group field holds at that moment.
                mainIntent.PutExtra("GroupTitle", group.DisplayName);
                mainIntent.PutExtra("GroupId", group.GroupId);
                // StartActivity returns at once and the system creates the new screen later. This
                // method therefore ends before ImportCalendarActivity runs, and because it is not
                // a start-for-result call, nothing comes back to this activity when that screen
                // closes.
                StartActivity(mainIntent);
                // OverridePendingTransition applies to the activity change just started, so it has
                // to stay directly after StartActivity. The new screen slides in from the right
                // while this one slides out to the left.
                OverridePendingTransition(Resource.Animation.slide_from_right, Resource.Animation.slide_to_left);
            }
            catch (Exception ex)
            {
                // The report uses the running activity's Java simple class name plus the handler
                // name, the same form SetSettingsTab uses, so both methods log under one class
                // tag.
                Comman.MintException(this.Class.SimpleName, "ImportCalendarHandleClick", ex);
            }
        }

        /// <summary>
        /// Sets the type of the settings.
        /// </summary>
        /// <param name="pos">Position.</param>
        private void SetSettingsTab(int pos)
        {
            // The try wraps the whole switch. If any call inside a case throws, the rest of that
            // case is skipped, and the strip can be left with some headers recoloured and some
            // panels swapped while others keep their old state. With a null group, the first read
            // of group.PrimaryBgColor throws before any view is touched, so the screen does not
            // change at all.
            try
            {
                // The tab strip works through three sets of views for each tab: the "bg" layout
                // behind the header, the header text, and the content panel. Only the selected tab
                // gets the group colour, the selected text colour and a visible panel. All the
                // others get the shared unselected resources and are set to Gone.
                switch (pos)
                {
                    // Each case casts a SettingsType member to int and compares it with pos. The
                    // switch has no default branch, so a pos that matches no member changes
                    // nothing and the tab chosen before stays on screen. For example, a call with
                    // the General value paints the general header and shows llGeneral, and a later
                    // call with an unmatched number leaves exactly that state in place.
                    case (int)SettingsType.General:
                        {
                            // Tab backgrounds are repainted only when PrimaryBgColor passes
                            // Util.IsValidHexColor and is longer than six characters. A value like
                            // "#1A2B3C" has 7 characters and is applied, while "#ABC" has 4 and is
                            // skipped. When the check fails, no background is touched, so the
                            // headers keep the colours from the previous call. The text colours
                            // below are still updated, so the selected tab then shows only through
                            // its text colour.
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    // The selected tab uses the group's own colour, parsed at run
                                    // time. Every unselected tab uses the
                                    // group_settings_selected_item colour resource.
                                    llGenralbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    // All eight non-selected backgrounds are rewritten on every
                                    // call, not just the one that was selected before. The method
                                    // therefore needs no record of the last tab: when the colour
                                    // check passes, switching from any tab to any other leaves one
                                    // header in the group colour and the rest in the shared
                                    // resource colour.
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // Text colours are set outside the colour check, so the selected
                            // header always stands out even when the group has no usable colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            // Only txtGeneral gets the selected colour resource. Each of the other
                            // eight headers gets the plain button colour, which removes the
                            // highlight from whichever tab was selected before, without the method
                            // knowing which one that was.
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            // The general panel is shown and every other content panel is hidden.
                            // CommuscrollView is made visible in every case, because all panels
                            // sit inside it.
                            llGeneral.Visibility = ViewStates.Visible;
                            // All eight other panels are hidden, not only the one that was
                            // showing. That keeps exactly one of the nine panels visible inside
                            // CommuscrollView whatever tab came before, and it also covers the
                            // first call, when the layout's own visibilities may still be in
                            // effect.
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;
                        }
                        // This break follows the case's closing brace, while the Calendar case
                        // breaks inside its braces. Both end the case the same way, so either form
                        // can be used when a case is changed.
                        break;
                    // Calendar mirrors General with the roles moved: llCalendarbg takes the parsed
                    // group colour, txtCalendar the selected text colour, and llCalendar becomes
                    // the visible panel.
                    case (int)SettingsType.Calendar:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    // llGenralbg has to be reset here because a previous General
                                    // selection may have left it in the group colour. If any of
                                    // these resets were dropped, two headers could show the group
                                    // colour at the same time.
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the calendar header
                                    // and panel as the selected pair.
                                    llCalendarbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // txtHealth is reset even though a previous Health selection may have
                            // hidden the health header. Setting a colour on a hidden view has no
                            // visible effect until the view is shown again, and then it shows the
                            // unselected colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            // llCalendar is the only content panel set visible in this case, and
                            // the other eight panels are set to Gone just as in General.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Visible;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;
                            // break inside the braces ends the Calendar case and skips the
                            // Behavior case below it.
                            break;
                        }
                    // Behavior does the usual colour and panel updates and adds two steps that no
                    // other case has: a typeface change on its header and a scroll of the header
                    // strip.
                    case (int)SettingsType.Behavior:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    // These resets match those in the other cases, so the
                                    // behaviour background is the only one that takes the parsed
                                    // group colour.
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the behaviour header
                                    // and panel as the selected pair.
                                    llBehaviorbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // The text colours follow the same rule of one selected header. The
                            // typeface line after them is the only font change anywhere in the
                            // method.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            // Only this case changes the typeface, setting the behaviour header to
                            // Gotham Medium. No other case resets it, so once this tab has been
                            // visited the header keeps the medium font after another tab is
                            // chosen.
                            txtBehavior.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);

                            // The panels are swapped before the scroll is queued, and the queued
                            // action runs only after this method and the current work on the UI
                            // thread have returned.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Visible;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;
                            // The scroll is posted to the view's queue so it runs after the
                            // pending layout pass. At that point the header strip has its measured
                            // width, and FullScroll can move it to the right end. This brings the
                            // behaviour header, and the ones after it, into view.
                            horizontalScrollView.Post(() => 
                            {
                                // Post already runs its action on the UI thread, and RunOnUiThread
                                // runs its action right away when it is called from that thread.
                                // This inner call therefore adds no second delay, and the scroll
                                // still happens in the posted turn.
                                RunOnUiThread(() =>
                                {
                                // FullScroll to the right jumps to the far end of the strip,
                                // wherever the behaviour header sits. When the strip is wider than
                                // the screen, headers at the left end, such as General, move out
                                // of view.
                                horizontalScrollView.FullScroll(FocusSearchDirection.Right);
                                });
                            });


                        }
                        break;
                    // Permissions uses vwPermission as its panel. Every other case sets
                    // vwPermission to Gone, just as it does the other panels.
                    case (int)SettingsType.Permissions:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    // The three headers before permissions and the five after it
                                    // are reset to the shared resource colour, leaving
                                    // llPermissionbg as the only one in the group colour.
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the permissions
                                    // header and vwPermission as the selected pair.
                                    llPermissionbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // Only txtPermission gets the selected colour here. Every other
                            // header, including one hidden by an earlier Health selection, gets
                            // the plain colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            // Within a case the order of these visibility assignments does not
                            // matter, because each one only records a new state on its view, and
                            // the next layout pass uses the final values.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Visible;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;
                        }
                        break;
                    // Health is the only case whose result depends on the group's type and on the
                    // user's role. Besides swapping panels, it decides whether llManuallyApprove,
                    // the health header and btnAddCategory stay visible.
                    case (int)SettingsType.Health:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    // The resets and the parsed colour for llHealthbg are applied
                                    // even when the check further down is about to hide
                                    // llHealthbg.
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the health header and
                                    // rlHealth as the selected pair.
                                    llHealthbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }
                            // txtHealth gets the selected colour before the health check below,
                            // which may then hide it. When that happens, no visible header on the
                            // strip shows the selected text colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            // rlHealth is made visible without any condition, so the health panel
                            // appears even when the check further down hides its header and
                            // btnAddCategory.
                            rlHealth.Visibility = ViewStates.Visible;
                            vwPermission.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            // llManuallyApprove is set only in this case. The other cases never
                            // change it, so its state carries over when the user moves away from
                            // this tab.
                            llManuallyApprove.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;
                            // The inner test below is the only thing that hides llManuallyApprove
                            // again. Traced together: a city or neighbourhood collection keeps the
                            // row visible, because the inner test rejects those two types. A group
                            // whose collection type is neither of those, and whose subType is a
                            // department (with a non-empty subType) or a community organisation,
                            // has the row hidden. Any other group keeps it visible.
                            if (group != null && Validations.GroupisCity(group.Collectiontype) || Validations.GroupIsNeighborhood(group.Collectiontype) || (!string.IsNullOrEmpty(group.subType) && Validations.GroupIsDepartment(group.subType) || Validations.GroupIsCommunityOrganisations(group.subType)))
                            {
                                // The outer test lets city and neighbourhood collections through,
                                // and this inner test is what keeps them from being hidden. For
                                // example, a neighbourhood group with a department subType passes
                                // the outer test but fails here, so its row stays visible.
                                if (!Validations.GroupIsNeighborhood(group.Collectiontype) && !Validations.GroupisCity(group.Collectiontype))
                                {
                                    llManuallyApprove.Visibility = ViewStates.Gone;
                                }
                            }

                            //health check
                            if (group != null && Validations.GroupIsCommunityOrDistrict(group.Collectiontype) && @group.HealthCheckEnabled && Validations.UserIsAdmin())
                            {
                                // The health header, its background and btnAddCategory are visible
                                // only when all three conditions hold: the group is a community or
                                // district collection, health checks are enabled for the group,
                                // and the current user is an admin. Otherwise all three are set to
                                // Gone, even though this case has just selected the health panel.
                                // The header visibility set here persists after switching tabs,
                                // because no other case changes it.
                                btnAddCategory.Visibility = ViewStates.Visible;
                                // Showing txtHealth and llHealthbg here can restore a header that
                                // an earlier Health call hid, for instance when the user's admin
                                // status or the group's flag has changed since then.
                                txtHealth.Visibility = ViewStates.Visible;
                                llHealthbg.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                // Hiding llHealthbg also removes the health entry from the tab
                                // strip. The headers after it shift left to fill the space.
                                btnAddCategory.Visibility = ViewStates.Gone;
                                txtHealth.Visibility = ViewStates.Gone;
                                llHealthbg.Visibility = ViewStates.Gone;
                            }
                        }
                        break;
                    // AutoNotices follows the General pattern, with rlAutonotices as its panel. It
                    // does not move the strip, so the strip stays wherever the user or an earlier
                    // Behavior selection left it.
                    case (int)SettingsType.AutoNotices:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    // As in the other cases, every background except the one for
                                    // this tab is reset, so a colour left by any earlier tab is
                                    // cleared.
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the auto-notices
                                    // header and rlAutonotices as the selected pair.
                                    llAutonoticesbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // txtautoNotices is the only header that gets the selected colour
                            // here. The other eight are reset to the plain button colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            // rlAutonotices is the only content panel shown here, and the other
                            // eight are set to Gone.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Visible;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;

                        }
                        break;
                    // FeaturesOption follows the General pattern. Its background is
                    // llFeatureOptionsbg and its panel is llFetureOptions, and both must be
                    // updated for this tab to look selected and show its content.
                    case (int)SettingsType.FeaturesOption:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the feature options
                                    // header and llFetureOptions as the selected pair.
                                    llFeatureOptionsbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // Only txtFeatureOptions gets the selected colour, and every other
                            // header gets the plain colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            // llFetureOptions is the only content panel shown here, and the other
                            // eight are hidden.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Visible;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;

                        }
                        break;
                    // NotificationDefaults follows the General pattern, with
                    // llNotificationDefaultView as its panel. Like every case except Behavior, it
                    // does not scroll the header strip.
                    case (int)SettingsType.NotificationDefaults:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the notification
                                    // defaults header and llNotificationDefaultView as the
                                    // selected pair.
                                    llNotificationDefaultsbg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                    llEmailStationarybg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                }
                            }

                            // Only txtNotificationDefaults gets the selected colour here. Every
                            // other header, including one hidden by an earlier Health selection,
                            // gets the plain colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));

                            // llNotificationDefaultView is the only content panel set visible, and
                            // the other eight are set to Gone.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Visible;
                            llEmailStationaryMainView.Visibility = ViewStates.Gone;
                        }
                        break;
                    // EmailStationary is the last case in the switch and follows the same pattern,
                    // with llEmailStationaryMainView as its panel. Like the other cases except
                    // Behavior, it leaves the strip's scroll position unchanged.
                    case (int)SettingsType.EmailStationary:
                        {
                            if (Util.IsValidHexColor(group.PrimaryBgColor))
                            {
                                if (group.PrimaryBgColor.Length > 6)
                                {
                                    llGenralbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llCalendarbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llBehaviorbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llPermissionbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llHealthbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llAutonoticesbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llFeatureOptionsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    llNotificationDefaultsbg.SetBackgroundColor(Resources.GetColor(Resource.Color.group_settings_selected_item));
                                    // Same pattern as the General case, with the email stationery
                                    // header and llEmailStationaryMainView as the selected pair.
                                    llEmailStationarybg.SetBackgroundColor(Color.ParseColor(group.PrimaryBgColor));
                                }
                            }

                            // txtEmailStationary is the only header given the selected colour. The
                            // other eight are reset to the plain colour.
                            txtHealth.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtGeneral.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtCalendar.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtBehavior.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtPermission.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtautoNotices.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtFeatureOptions.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtNotificationDefaults.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color));
                            txtEmailStationary.SetTextColor(Resources.GetColor(Resource.Color.group_settings_btn_color_selected));

                            // llEmailStationaryMainView is shown and the other eight panels are
                            // hidden, so one panel stays visible inside CommuscrollView.
                            llGeneral.Visibility = ViewStates.Gone;
                            llCalendar.Visibility = ViewStates.Gone;
                            llBehavior.Visibility = ViewStates.Gone;
                            vwPermission.Visibility = ViewStates.Gone;
                            rlHealth.Visibility = ViewStates.Gone;
                            CommuscrollView.Visibility = ViewStates.Visible;
                            rlAutonotices.Visibility = ViewStates.Gone;
                            llFetureOptions.Visibility = ViewStates.Gone;
                            llNotificationDefaultView.Visibility = ViewStates.Gone;
                            llEmailStationaryMainView.Visibility = ViewStates.Visible;
                        }
                        // After any case breaks, control leaves the try without a return value.
                        // Callers see the new tab only through the changed views, so any code that
                        // needs the selected tab has to track pos itself.
                        break;
                }
            }
            catch (Exception e)
            {
                // The log entry carries the Java simple class name and the method name, so reports
                // from this method can be told apart from those of the click handlers.
                Comman.MintException(this.Class.SimpleName, "SetSettingsTab", e);
            }
        }
    }
}
