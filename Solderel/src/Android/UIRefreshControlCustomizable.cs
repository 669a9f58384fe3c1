/*
 * Keeps a swipe-to-refresh layout from claiming a touch gesture once the finger moves sideways
 * beyond the system touch slop, leaving horizontal drags to child views. The X position recorded
 * on finger down is what each later move is compared against.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Solderel.Android
{
	public class UIRefreshControlCustomizable : SwipeRefreshLayout
	{
		private int mTouchSlop;
		private float mPrevX;
		public UIRefreshControlCustomizable(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{

		}

		public UIRefreshControlCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			mTouchSlop = ViewConfiguration.Get(context).ScaledTouchSlop;
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			switch (ev.Action)
			{
				case MotionEventActions.Down:
					mPrevX = MotionEvent.Obtain(ev).GetX();
					break;
				case MotionEventActions.Move:
					float dX = Math.Abs(ev.GetX() - mPrevX);
					if (dX > mTouchSlop)
					{
						// Declining interception leaves this move with the children; with a slop
						// of 24, a 30-pixel sideways move ends up here.
						return false;
					}

					break;


			}

			return base.OnInterceptTouchEvent(ev);
			
		}

	}


}
