/*
 * Extends the platform VideoView so that listeners learn when playback starts or pauses. The
 * PlayPaused event fires after the base call, with true from Start and false from Pause. Any
 * exception thrown while handling OnMeasure or one of these notifications is logged through
 * Comman.MintException and is not rethrown.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
	public class BaseVideoView : VideoView
	{
		public event Action<bool> PlayPaused;
		public BaseVideoView(Context context) : base(context)
		{
		}

		public BaseVideoView(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			try
			{
				base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
				// This replaces the size the base call just measured with the two measure-spec
				// values exactly as they were passed in.
				SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);
			}
			catch(Exception ex)
			{
				Comman.MintException("BaseVideoView", "OnMeasure", ex);
			}
	
		}

		public override void Pause()
		{
			base.Pause();
			try{
				PlayPaused?.Invoke(false);
		
			}
			catch (Exception ex)
			{
				Comman.MintException("BaseVideoView", "Pause", ex);
			}
		}

		public override void Start()
		{
			base.Start();
			try {
				PlayPaused?.Invoke(true);
			}
			catch (Exception ex)
			{
				Comman.MintException("BaseVideoView", "Start", ex);
			}
		}
	}
}
