/*
 * Makes a ListView size itself to the combined height of its rows, so it can be placed inside a
 * scrolling parent. OnMeasure adds up the height of each row, up to MAXIMUM_LIST_ITEMS_VIEWABLE
 * rows. The view registers itself as its own scroll and touch listener. Both listeners nudge the
 * list by one pixel only while listViewTouchAction equals Move and the adapter holds more than
 * that many rows.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Runtime;
using Solderel.Core;
using Square.Timessquare;

namespace Solderel.Android
{
	public class NestedListView : ListView, View.IOnTouchListener, AbsListView.IOnScrollListener
	{ 

		// Keep a constant for max number of list items to be viewable in one screen
		static int MAXIMUM_LIST_ITEMS_VIEWABLE = 99;

		int listViewTouchAction;

		public NestedListView (Context context, IAttributeSet attrs) : base(context, attrs)
		{
			listViewTouchAction = -1;
			this.SetOnScrollListener(this);
			SetOnTouchListener(this);
		}

		#region Scroll methods

		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			if (this.Adapter != null &&  this.Adapter.Count > MAXIMUM_LIST_ITEMS_VIEWABLE) {
				if (listViewTouchAction == (int)MotionEventActions.Move) {
					ScrollBy (0, -1);
				}
			}
		}

		public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
		{

		}

		#endregion

		#region Measure methods

		/// <summary>
		/// Calling the base first sets MeasuredWidth, which is reused when setting the final
		/// dimension.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// let all the methods to get executed
			base.OnMeasure (widthMeasureSpec, heightMeasureSpec);

			try
			{
				var listHeight = 0;
				// Get the list view measured spec mode and size
				var mode = MeasureSpec.GetMode (heightMeasureSpec);
				var size = MeasureSpec.GetSize (heightMeasureSpec);

				// When the parent fixes an exact height, the base measurement is kept as it is.
				if (mode != MeasureSpecMode.Exactly) {

					// Get the list adapter
					var listAdapter = this.Adapter;
					// For example, 3 rows of 40px each with DividerHeight 2 give 120 + 6 = 126.
					// Under AtMost 100 this is clamped to 100. Under Unspecified the full 126 is
					// kept.
					if (listAdapter != null && !listAdapter.IsEmpty) {
						int items = 0;

						// Get the total height of all the items
						for (items = 0; items < listAdapter.Count && items < MAXIMUM_LIST_ITEMS_VIEWABLE; items++) {
							// Get the view from the adapter
							View childView = listAdapter.GetView (items, null, this);

							if (childView is ViewGroup) {
								// Rows created without a parent need layout params before Measure.
								// WrapContent lets each row report its natural height.
								childView.LayoutParameters = new AbsListView.LayoutParams (
									ViewGroup.LayoutParams.WrapContent,ViewGroup.LayoutParams.WrapContent);
							}

							childView.Measure (widthMeasureSpec, heightMeasureSpec);
							listHeight += childView.MeasuredHeight;
						}
						// One divider is added for each row counted, not one fewer.
						listHeight += (DividerHeight * items);
					}

					if (mode == MeasureSpecMode.AtMost && listHeight > size)
					{
						if (listHeight > size) {
							listHeight = size;
						}
					}

				} else {
					listHeight = this.MeasuredHeight;
				}

				this.SetMeasuredDimension (this.MeasuredWidth, listHeight);
			}
			catch (Exception ex)
			{
				// If an exception occurs, SetMeasuredDimension is skipped and the base measurement
				// is left in place.
				Comman.MintException("NestedListView", "OnMeasure", ex);
			}
		}

		#endregion

		#region Touch methods

		public bool OnTouch(View v, MotionEvent e)
		{
			try
			{
				if (this.Adapter != null && this.Adapter.Count > MAXIMUM_LIST_ITEMS_VIEWABLE)
				{
					if (listViewTouchAction == (int)MotionEventActions.Move)
					{
						ScrollBy (0, 1);
					}
				}

			}
			catch (Exception ex)
			{
				Comman.MintException("NestedListView", "OnTouch", ex);
			}
			// Returning false leaves the touch unconsumed, so the ListView's own scrolling and
			// clicks still run.
			return false;
		}

		#endregion
	}
}
