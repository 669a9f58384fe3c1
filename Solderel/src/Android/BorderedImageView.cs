/*
 * Draws a rectangular stroke border over an ImageView's normal content, its colour and position
 * set by a selection flag. Draw paints the image first, then builds a fresh Paint from the flag,
 * so the paint prepared at construction is replaced on every draw.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using ImageView = Android.Widget.ImageView;

namespace Solderel.Android
{
	public class BorderedImageView : ImageView
	{
		public readonly int PADDING = 5;
		public readonly float STROKE_WIDTH = 10.0f;
		public Paint mBorderPaint = null;

		public bool isSelected = false;

		public BorderedImageView(Context context) : base(context)
		{
		}

		public BorderedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// isSelected is still false here, so this always prepares the white paint.
			initBorderPaint();

			// Only this constructor insets the content by PADDING on every side.
			SetPadding(PADDING, PADDING, PADDING, PADDING);
		}

		public BorderedImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			initBorderPaint();
		}

		public void IsSelected(bool _isSelected)
		{
			isSelected = _isSelected;
		}

		private void initBorderPaint()
		{
			try
			{
				if (isSelected == true)
				{
					mBorderPaint = new Paint();
					mBorderPaint.AntiAlias = true;
					mBorderPaint.SetStyle(Paint.Style.Stroke);
					mBorderPaint.Color = Context.Resources.GetColor(Resource.Color.travio_color);
					mBorderPaint.StrokeWidth = STROKE_WIDTH;
				}
				else
				{
					mBorderPaint = new Paint();
					mBorderPaint.AntiAlias = true;
					mBorderPaint.SetStyle(Paint.Style.Stroke);
					mBorderPaint.Color = Color.Argb(255, 255, 255, 255);
					mBorderPaint.StrokeWidth = STROKE_WIDTH;
				}
			}
			catch (Exception)
			{
			}
		}
	
	
		public override void Draw(Canvas canvas)
		{
			base.Draw(canvas);

			try
			{
				if (isSelected == true)
				{
					mBorderPaint = new Paint();
					mBorderPaint.AntiAlias = true;
					mBorderPaint.SetStyle(Paint.Style.Stroke);
					mBorderPaint.Color = Context.Resources.GetColor(Resource.Color.travio_color);
					mBorderPaint.StrokeWidth = STROKE_WIDTH;

					// With Width 100 and Height 80 the rectangle runs from (5,5) to (95,75), and
					// the 10-pixel stroke is centred on those edges.
					canvas.DrawRect(PADDING, PADDING, Width - PADDING, Height - PADDING, mBorderPaint);
				}
				else
				{
					mBorderPaint = new Paint();
					mBorderPaint.AntiAlias = true;
					mBorderPaint.SetStyle(Paint.Style.Stroke);
					mBorderPaint.Color = Color.Argb(255, 255, 255, 255);
					mBorderPaint.StrokeWidth = STROKE_WIDTH;

					// The white rectangle is shifted by one pixel, so its right and bottom edges
					// fall one pixel outside the view.
					canvas.DrawRect(1, 1, Width + 1, Height + 1, mBorderPaint);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
