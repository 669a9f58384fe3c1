using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
	public class FontFactory
	{
		/// <summary>
		/// Each field stays null until its getter first runs, then keeps that typeface for the rest
		/// of the process.
		/// </summary>
		private static global::Android.Graphics.Typeface t1, t2, t3, t4;

		public FontFactory ()
		{
		}

		public static global::Android.Graphics.Typeface GetFontGothamRG(Context c)
		{
			// The null check is not locked, so two threads calling at once may each load the
			// asset; the last one assigned is kept.
			if (t1 == null) {				
				// Only the first caller's Context is used to read the asset.
				t1 = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Book_0.ttf");				
			}
			return t1;
		}

		public static global::Android.Graphics.Typeface GetFontGothamMedium(Context c)
		{
			if (t2 == null) {				
				t2 = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Medium_0.ttf");				
			}
			return t2;
		}

		public static global::Android.Graphics.Typeface GetFontGothamBold(Context c)
		{
			if (t3 == null) {				
				t3 = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Bold_0.ttf");				
			}
			return t3;
		}

		public static global::Android.Graphics.Typeface GetFontGothamLight(Context c)
		{
			if (t4 == null) {				
				t4 = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Light_0.ttf");				
			}
			return t4;
		}
	}
}
