/*
 * Loads four typefaces from the app's asset files on first request and caches each in a static
 * field, so later calls get that same instance whatever Context they pass; the Context is read
 * only on a font's first load.
 */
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
		/// Each stays null until its getter first runs, then is shared by all callers.
		/// </summary>
		private static global::Android.Graphics.Typeface gothamBook, gothamMedium, gothamBold, gothamLight;

		public FontFactory ()
		{
		}

		public static global::Android.Graphics.Typeface GetFontGothamRG(Context c)
		{
			// If CreateFromAsset throws, the field stays null and the next call tries again.
			if (gothamBook == null) {				
				gothamBook = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Book_0.ttf");				
			}
			return gothamBook;
		}

		public static global::Android.Graphics.Typeface GetFontGothamMedium(Context c)
		{
			if (gothamMedium == null) {				
				gothamMedium = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Medium_0.ttf");				
			}
			return gothamMedium;
		}

		public static global::Android.Graphics.Typeface GetFontGothamBold(Context c)
		{
			if (gothamBold == null) {				
				gothamBold = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Bold_0.ttf");				
			}
			return gothamBold;
		}

		public static global::Android.Graphics.Typeface GetFontGothamLight(Context c)
		{
			if (gothamLight == null) {				
				gothamLight = global::Android.Graphics.Typeface.CreateFromAsset (c.Assets, "Gotham-Light_0.ttf");				
			}
			return gothamLight;
		}
	}
}
