/*
 * Binds a list of recently joined group members into RecyclerView rows, each shown as a welcome
 * card with photo, name, common-connection count and an optional new flag. The adapter keeps a
 * reference to the caller's list and reads it by index, so ItemCount and every bind follow
 * whatever that list holds at the time. OnCreateViewHolder inflates one row layout and hands each
 * holder the click interface and the position given to the constructor. The holder tags its root
 * view and welcome area with that position and forwards clicks to the interface, adding its layout
 * position and a flag that tells root clicks from welcome clicks.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Solderel.Core;

namespace Solderel.Android
{
	public class NewGroupMemberNotificationListAdapter : RecyclerView.Adapter
	{
		private Activity _context;
		private List<PostsRecentlyJoinedGroupMembers> _lstRecentlyJoinedGroupMembers = new List<PostsRecentlyJoinedGroupMembers>();
		IGetItemClickInterface _itemClick;
		/// <summary>
		/// Single position supplied by the caller; every holder built by this adapter carries this
		/// same value in its tags, not its own row index.
		/// </summary>
		private int _currentPosition;
		public NewGroupMemberNotificationListAdapter(Activity context, int pos, List<PostsRecentlyJoinedGroupMembers> lstRecentlyJoinedGroupMembers, string groupTypeString, IGetItemClickInterface itemClick)
		{
			_lstRecentlyJoinedGroupMembers = lstRecentlyJoinedGroupMembers;
			_context = context;
			this._itemClick = itemClick;
			this._currentPosition = pos;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder1, int position)
		{
			try
			{
				var _item = _lstRecentlyJoinedGroupMembers[position];
				if (holder1 is NewGroupMemberNotificationHolder)
				{
					var holder = holder1 as NewGroupMemberNotificationHolder;
					// Padding is reset on every bind because holders are recycled. The first row
					// gets 15 dp on the left. The last row of a list with more than one item gets
					// 25 dp on the right, and the next statement replaces the whole padding, so
					// its left padding is zero. With one item only the left padding applies; with
					// three, index 2 ends up as (0, 0, 25 dp, 0).
					if (position == 0)
						holder.llMain.SetPadding(Util.DpToPixels(15), 0, 0, 0);
					else
						holder.llMain.SetPadding(0, 0, 0, 0);
					if ((position > 0 && position == _lstRecentlyJoinedGroupMembers.Count - 1))
						holder.llMain.SetPadding(0, 0, Util.DpToPixels(25), 0);

					Util.SetRecentlyJoinGroupMemberPostBackGroundColor(_context, holder.llRoundMainView, _item);

					// Of the row layout's sections, only the welcome layout is shown; the photo
					// overlay and the other two bottom sections are hidden on each bind.
					holder.ivCustomProfilem.Visibility=ViewStates.Gone;
					holder.llfriendAggrBottom1.Visibility = ViewStates.Gone;
					holder.llMemberVerificationPostBottom.Visibility = ViewStates.Gone;
					holder.llWelcome.Visibility = ViewStates.Visible;

					holder.txtFromUserTitle2.Text = "";
					// Members already welcomed show a fixed label; all others get the string
					// resource formatted with their display title.
					if (_item.Welcomed == true)
					{
						holder.txtWelcomeGro.Text = "Welcomed";
					}
					else
					{
						holder.txtWelcomeGro.Text = string.Format(_context.Resources.GetString(Resource.String.Message_New_Member_Joining_Protective_Group), _item.ProfileDisplayTitle1);
					}

					holder.ivcustomPhoto.SetScaleType(ImageView.ScaleType.CenterCrop);
					Util.SetImageUrl(_context, _item.ProfilePhoto, 160, Resource.Drawable.profile_default_630_1, holder.ivcustomPhoto);
					holder.txtFromUserTitle1.Text = _item.ProfileDisplayTitle1;
					// The connection line appears only for a positive count, formatted into a
					// string resource; zero or a negative count hides it.
					if (_item.CommonCount > 0)
					{
						holder.txtConnection.Text = string.Format(_context.Resources.GetString(Resource.String.Txt_Connect), _item.CommonCount);
						holder.txtConnection.Visibility = ViewStates.Visible;
					}
					else
						holder.txtConnection.Visibility = ViewStates.Gone;
					holder.txtConnection.SetTypeface(FontFactory.GetFontGothamRG(_context), TypefaceStyle.Normal);
					holder.txtWelcomeGro.SetTypeface(FontFactory.GetFontGothamRG(_context), TypefaceStyle.Normal);
					holder.txtFromUserTitle1.SetTypeface(FontFactory.GetFontGothamMedium(_context), TypefaceStyle.Normal);
					holder.txtShowNewFlagWelcome.SetTypeface(FontFactory.GetFontGothamMedium(_context), TypefaceStyle.Normal);
					// Keeps the bound index on the header view so code reading that tag gets the
					// row's own position.
					holder.llPostImageHeader.Tag = position;
					if (_item.ShowNewFlag)
						holder.txtShowNewFlagWelcome.Visibility = ViewStates.Visible;
					else
						holder.txtShowNewFlagWelcome.Visibility = ViewStates.Gone;
				}
			}
			catch (Exception ex)
			{
				// Any exception while binding is reported and swallowed, which can leave a
				// recycled row with values from its previous item.
				Comman.MintException(Class.SimpleName, "OnBindViewHolder", ex);
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			NewGroupMemberNotificationHolder memberHolder = null;
			try
			{
				memberHolder = new NewGroupMemberNotificationHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NewGroupMemberNotfication_Single_Row_Layout, parent, false), _itemClick, this._currentPosition);
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "OnCreateViewHolder", ex);
			}
			// Null is returned when inflation or holder construction throws, after the error is
			// reported.
			return memberHolder;
		}

		public override int ItemCount
		{
			get
			{
				return _lstRecentlyJoinedGroupMembers.Count;
			}
		}
	}

	/// <summary>
	/// Looks up the row's child views once and attaches the two click handlers that report back to
	/// the adapter's interface.
	/// </summary>
	public class NewGroupMemberNotificationHolder : RecyclerView.ViewHolder
	{
		public LinearLayout llRoundMainView { get; set; }
		public ImageView ivcustomPhoto { get; set; }
		public ImageView ivCustomProfilem { get; set; }
		public TextView txtFromUserTitle1 { get; set; }
		public TextView txtFromUserTitle2 { get; set; }
		public LinearLayout llfriendAggrBottom1 { get; set; }
		public LinearLayout llMemberVerificationPostBottom { get; set; }
		public LinearLayout llWelcome { get; set; }
		public TextView txtWelcomeGro { get; set; }
		public Button btnVerify { get; set; }
		public Button btnIgnore { get; set; }
		public LinearLayout llPostImageHeader { get; set; }
		public TextView txtConnection { get; set; }
		public LinearLayout llMain { get; set; }
		public TextView txtShowNewFlagWelcome { get; set; }
		public NewGroupMemberNotificationHolder(View view, IGetItemClickInterface listner, int itemPosition) : base(view)
		{
			llMain = view.FindViewById<LinearLayout>(Resource.Id.llMain);
			ivcustomPhoto = view.FindViewById<ImageView>(Resource.Id.ivcustomPhoto);
			ivCustomProfilem = view.FindViewById<ImageView>(Resource.Id.ivCustomProfilem);
			txtFromUserTitle1 = view.FindViewById<TextView>(Resource.Id.txtFromUserTitle1);
			txtFromUserTitle2 = view.FindViewById<TextView>(Resource.Id.txtFromUserTitle2);
			llfriendAggrBottom1 = view.FindViewById<LinearLayout>(Resource.Id.llfriendAggrBottom1);
			llMemberVerificationPostBottom = view.FindViewById<LinearLayout>(Resource.Id.llMemberVerificationPostBottom);
			llWelcome = view.FindViewById<LinearLayout>(Resource.Id.llWelcome);
			txtWelcomeGro = view.FindViewById<TextView>(Resource.Id.txtWelcomeGro);
			btnVerify = view.FindViewById<Button>(Resource.Id.btnVerify);
			btnIgnore = view.FindViewById<Button>(Resource.Id.btnIgnore);
			llPostImageHeader = view.FindViewById<LinearLayout>(Resource.Id.llPostImageHeader);
			txtConnection = view.FindViewById<TextView>(Resource.Id.txtConnection);
			txtShowNewFlagWelcome = view.FindViewById<TextView>(Resource.Id.txtShowNewFlagWelcome);
			llRoundMainView = view.FindViewById<LinearLayout>(Resource.Id.llRoundMainView);

			// The click handlers cast these tags back to int, so they must stay integers; any
			// other value makes the cast throw, and the catch swallows it.
			view.Tag = llWelcome.Tag = itemPosition;
			view.Click += delegate (object sender, EventArgs e) {
				try
				{
					// LayoutPosition is read at click time, so it reflects where the row sits now;
					// the final true marks a click on the row as a whole.
					int pos = (int)((View)sender).Tag;
					listner.onItemClick(pos, base.LayoutPosition, true);
				}
				catch (Exception ex)
				{
					Comman.MintException(this.Class.SimpleName, "view_Click", ex);
				}
			};
			llWelcome.Click += delegate (object sender, EventArgs e) {
				try
				{
					int pos = (int)((LinearLayout)sender).Tag;
					// Same call as the root handler, with false marking a click on the welcome
					// area.
					listner.onItemClick(pos, base.LayoutPosition, false);
				}
				catch (Exception ex)
				{
					Comman.MintException(this.Class.SimpleName, "llWelcome_Click", ex);
				}
			};
		}
	}
}
