#pragma warning disable 1591

namespace Solderel.Android
{
	public partial class Resource
	{
		public partial class Drawable
		{
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Font
		{
			
			// aapt resource value: 0x7f090000
			public const int gotham_bold_0 = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int gotham_book_0 = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int Gotham_Medium_0 = 2131296258;
			
			static Font()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Font()
			{
			}
		}
	}
}
#pragma warning restore 1591
