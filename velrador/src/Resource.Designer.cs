#pragma warning disable 1591

namespace velrador {
	
	
	/// <summary>
	///  Wrapper for resource values.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ( "Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource () {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010000
			public static int supportsAlpha = 2130771968;
			
			static Attribute () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f040000
			public static int ambilwarna_hsvHeight = 2130968576;
			
			// aapt resource value: 0x7f040001
			public static int ambilwarna_hsvWidth = 2130968577;
			
			// aapt resource value: 0x7f040002
			public static int ambilwarna_hueWidth = 2130968578;
			
			// aapt resource value: 0x7f040003
			public static int ambilwarna_spacer = 2130968579;
			
			static Dimension () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public static int ambilwarna_alphacheckered = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int ambilwarna_alphacheckered_tiled = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int ambilwarna_arrow_down = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int ambilwarna_arrow_right = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int ambilwarna_cursor = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int ambilwarna_hue = 2130837509;
			
			// aapt resource value: 0x7f020006
			public static int ambilwarna_target = 2130837510;
			
			static Drawable () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f060004
			public static int ambilwarna_alphaCheckered = 2131099652;
			
			// aapt resource value: 0x7f060007
			public static int ambilwarna_alphaCursor = 2131099655;
			
			// aapt resource value: 0x7f060006
			public static int ambilwarna_cursor = 2131099654;
			
			// aapt resource value: 0x7f060000
			public static int ambilwarna_dialogView = 2131099648;
			
			// aapt resource value: 0x7f06000b
			public static int ambilwarna_newColor = 2131099659;
			
			// aapt resource value: 0x7f06000a
			public static int ambilwarna_oldColor = 2131099658;
			
			// aapt resource value: 0x7f060005
			public static int ambilwarna_overlay = 2131099653;
			
			// aapt resource value: 0x7f06000c
			public static int ambilwarna_pref_widget_box = 2131099660;
			
			// aapt resource value: 0x7f060009
			public static int ambilwarna_state = 2131099657;
			
			// aapt resource value: 0x7f060008
			public static int ambilwarna_target = 2131099656;
			
			// aapt resource value: 0x7f060001
			public static int ambilwarna_viewContainer = 2131099649;
			
			// aapt resource value: 0x7f060003
			public static int ambilwarna_viewHue = 2131099651;
			
			// aapt resource value: 0x7f060002
			public static int ambilwarna_viewSatBri = 2131099650;
			
			static Id () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public static int ambilwarna_dialog = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int ambilwarna_pref_widget = 2130903041;
			
			static Layout () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f050000
			public static int library_name = 2131034112;
			
			static String () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
		
		public partial class Styleable {
			
			// aapt resource value: { 0x7f010000 }
			public static int[] AmbilWarnaPreference = new int[] {
					2130771968};
			
			// aapt resource value: 0
			public static int AmbilWarnaPreference_supportsAlpha = 0;
			
			static Styleable () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
		}
	}
}
#pragma warning restore 1591
