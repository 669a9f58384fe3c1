#pragma warning disable 1591

namespace Solderel.Android {
	
	
	/// <summary>
	///  Class containing all GENERATED resource ids
	///  See <see href="https://developer.xamarin.com/guides/android/general_topics/resources_in_xamarin_android/" />
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		public partial class Color {
			
			// aapt resource value: 0x7f060019
			public const int abc_background_cache_hint_selector_material_dark = 2131099673;
			
			// aapt resource value: 0x7f06001a
			public const int abc_background_cache_hint_selector_material_light = 2131099674;
			
			// aapt resource value: 0x7f06001b
			public const int abc_btn_colored_borderless_text_material = 2131099675;
			
			// aapt resource value: 0x7f06001c
			public const int abc_btn_colored_text_material = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int abc_color_highlight_material = 2131099677;
			
			// aapt resource value: 0x7f06001e
			public const int abc_decor_view_status_guard = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int abc_decor_view_status_guard_light = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int abc_hint_foreground_material_dark = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int abc_hint_foreground_material_light = 2131099681;
			
			// aapt resource value: 0x7f060022
			public const int abc_primary_text_disable_only_material_dark = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int abc_primary_text_disable_only_material_light = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int abc_primary_text_material_dark = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int abc_primary_text_material_light = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int abc_search_url_text = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int abc_search_url_text_normal = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int abc_search_url_text_pressed = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int abc_search_url_text_selected = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int abc_secondary_text_material_dark = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int abc_secondary_text_material_light = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int abc_tint_btn_checkable = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int abc_tint_default = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int abc_tint_edittext = 2131099694;
			
			// aapt resource value: 0x7f06002f
			public const int abc_tint_seek_thumb = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int abc_tint_spinner = 2131099696;
			
			// aapt resource value: 0x7f060031
			public const int abc_tint_switch_track = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int accent_material_dark = 2131099698;
			
			// aapt resource value: 0x7f060033
			public const int accent_material_light = 2131099699;
			
			// aapt resource value: 0x7f060034
			public const int androidx_core_ripple_material_light = 2131099700;
			
			// aapt resource value: 0x7f060035
			public const int androidx_core_secondary_text_default_material_light = 2131099701;
			
			// aapt resource value: 0x7f060036
			public const int assignment_noteview_bg_color = 2131099702;
			
			// aapt resource value: 0x7f060037
			public const int background_floating_material_dark = 2131099703;
			
			// aapt resource value: 0x7f060038
			public const int background_floating_material_light = 2131099704;
			
			// aapt resource value: 0x7f060039
			public const int background_material_dark = 2131099705;
			
			// aapt resource value: 0x7f06003a
			public const int background_material_light = 2131099706;
			
			// aapt resource value: 0x7f06003b
			public const int background_tab_pressed = 2131099707;
			
			// aapt resource value: 0x7f06003c
			public const int bg_light_blue = 2131099708;
			
			// aapt resource value: 0x7f06003d
			public const int bg_message_list = 2131099709;
			
			// aapt resource value: 0x7f06003e
			public const int black = 2131099710;
			
			// aapt resource value: 0x7f06003f
			public const int solderelBlue = 2131099711;
			
			// aapt resource value: 0x7f060040
			public const int solderel_blue = 2131099712;
			
			// aapt resource value: 0x7f060041
			public const int solderel_green = 2131099713;
			
			// aapt resource value: 0x7f060042
			public const int blue = 2131099714;
			
			// aapt resource value: 0x7f060043
			public const int blueOne = 2131099715;
			
			// aapt resource value: 0x7f060044
			public const int blue_icon = 2131099716;
			
			// aapt resource value: 0x7f060045
			public const int blue_light = 2131099717;
			
			// aapt resource value: 0x7f060046
			public const int blurbg = 2131099718;
			
			// aapt resource value: 0x7f060047
			public const int blurbgquicklinks = 2131099719;
			
			// aapt resource value: 0x7f060048
			public const int bright_foreground_disabled_material_dark = 2131099720;
			
			// aapt resource value: 0x7f060049
			public const int bright_foreground_disabled_material_light = 2131099721;
			
			// aapt resource value: 0x7f06004a
			public const int bright_foreground_inverse_material_dark = 2131099722;
			
			// aapt resource value: 0x7f06004b
			public const int bright_foreground_inverse_material_light = 2131099723;
			
			// aapt resource value: 0x7f06004c
			public const int bright_foreground_material_dark = 2131099724;
			
			// aapt resource value: 0x7f06004d
			public const int bright_foreground_material_light = 2131099725;
			
			// aapt resource value: 0x7f06004e
			public const int busy_indicator = 2131099726;
			
			// aapt resource value: 0x7f06004f
			public const int buttonBGoff = 2131099727;
			
			// aapt resource value: 0x7f060050
			public const int buttonBGon = 2131099728;
			
			// aapt resource value: 0x7f060051
			public const int button_center = 2131099729;
			
			// aapt resource value: 0x7f060052
			public const int button_end = 2131099730;
			
			// aapt resource value: 0x7f060053
			public const int button_material_dark = 2131099731;
			
			// aapt resource value: 0x7f060054
			public const int button_material_light = 2131099732;
			
			// aapt resource value: 0x7f060055
			public const int button_normal = 2131099733;
			
			// aapt resource value: 0x7f060056
			public const int button_pressed = 2131099734;
			
			// aapt resource value: 0x7f060057
			public const int button_start = 2131099735;
			
			// aapt resource value: 0x7f060058
			public const int calendarColor = 2131099736;
			
			// aapt resource value: 0x7f060059
			public const int calendar_active_month_bg = 2131099737;
			
			// aapt resource value: 0x7f06005a
			public const int calendar_bg = 2131099738;
			
			// aapt resource value: 0x7f06005b
			public const int calendar_divider = 2131099739;
			
			// aapt resource value: 0x7f06005c
			public const int calendar_highlighted_day_bg = 2131099740;
			
			// aapt resource value: 0x7f06005d
			public const int calendar_inactive_month_bg = 2131099741;
			
			// aapt resource value: 0x7f06005e
			public const int calendar_selected_day_bg = 2131099742;
			
			// aapt resource value: 0x7f06005f
			public const int calendar_selected_range_bg = 2131099743;
			
			// aapt resource value: 0x7f060060
			public const int calendar_text_active = 2131099744;
			
			// aapt resource value: 0x7f060061
			public const int calendar_text_highlighted = 2131099745;
			
			// aapt resource value: 0x7f060062
			public const int calendar_text_inactive = 2131099746;
			
			// aapt resource value: 0x7f060063
			public const int calendar_text_selected = 2131099747;
			
			// aapt resource value: 0x7f060064
			public const int calendar_text_selector = 2131099748;
			
			// aapt resource value: 0x7f060065
			public const int calendar_text_unselectable = 2131099749;
			
			// aapt resource value: 0x7f060066
			public const int call_notification_answer_color = 2131099750;
			
			// aapt resource value: 0x7f060067
			public const int call_notification_decline_color = 2131099751;
			
			// aapt resource value: 0x7f060068
			public const int canvas = 2131099752;
			
			// aapt resource value: 0x7f060069
			public const int cardview_dark_background = 2131099753;
			
			// aapt resource value: 0x7f06006a
			public const int cardview_light_background = 2131099754;
			
			// aapt resource value: 0x7f06006b
			public const int cardview_shadow_end_color = 2131099755;
			
			// aapt resource value: 0x7f06006c
			public const int cardview_shadow_start_color = 2131099756;
			
			// aapt resource value: 0x7f06006d
			public const int colorAccent = 2131099757;
			
			// aapt resource value: 0x7f060000
			public const int ColorAnnouncementHeader = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int ColorBlue = 2131099649;
			
			// aapt resource value: 0x7f06006e
			public const int colorCream = 2131099758;
			
			// aapt resource value: 0x7f060005
			public const int ColordarkYellow = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int Colorgreen = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int Colorgrey = 2131099655;
			
			// aapt resource value: 0x7f060002
			public const int ColorOrange = 2131099650;
			
			// aapt resource value: 0x7f06006f
			public const int colorPrimary = 2131099759;
			
			// aapt resource value: 0x7f060070
			public const int colorPrimaryDark = 2131099760;
			
			// aapt resource value: 0x7f060071
			public const int colorPrimarySemiTransparent = 2131099761;
			
			// aapt resource value: 0x7f060003
			public const int ColorRequiretext = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int ColorTangerineYellow = 2131099652;
			
			// aapt resource value: 0x7f060072
			public const int color_CommanWhite = 2131099762;
			
			// aapt resource value: 0x7f060074
			public const int color_darkGrey = 2131099764;
			
			// aapt resource value: 0x7f060075
			public const int color_detailBottom = 2131099765;
			
			// aapt resource value: 0x7f060076
			public const int color_gray_bg = 2131099766;
			
			// aapt resource value: 0x7f060077
			public const int color_left_home_Icon = 2131099767;
			
			// aapt resource value: 0x7f060078
			public const int color_line = 2131099768;
			
			// aapt resource value: 0x7f060079
			public const int color_relationtext = 2131099769;
			
			// aapt resource value: 0x7f060073
			public const int color_RepeatDate = 2131099763;
			
			// aapt resource value: 0x7f06007a
			public const int color_sharebackgroud = 2131099770;
			
			// aapt resource value: 0x7f06007b
			public const int color_tag_darkGrey = 2131099771;
			
			// aapt resource value: 0x7f06007c
			public const int color_tag_darkOrange = 2131099772;
			
			// aapt resource value: 0x7f06007d
			public const int color_textdescriptionProfile = 2131099773;
			
			// aapt resource value: 0x7f06007e
			public const int commentview_bgcolor = 2131099774;
			
			// aapt resource value: 0x7f06007f
			public const int common_google_signin_btn_text_dark = 2131099775;
			
			// aapt resource value: 0x7f060080
			public const int common_google_signin_btn_text_dark_default = 2131099776;
			
			// aapt resource value: 0x7f060081
			public const int common_google_signin_btn_text_dark_disabled = 2131099777;
			
			// aapt resource value: 0x7f060082
			public const int common_google_signin_btn_text_dark_focused = 2131099778;
			
			// aapt resource value: 0x7f060083
			public const int common_google_signin_btn_text_dark_pressed = 2131099779;
			
			// aapt resource value: 0x7f060084
			public const int common_google_signin_btn_text_light = 2131099780;
			
			// aapt resource value: 0x7f060085
			public const int common_google_signin_btn_text_light_default = 2131099781;
			
			// aapt resource value: 0x7f060086
			public const int common_google_signin_btn_text_light_disabled = 2131099782;
			
			// aapt resource value: 0x7f060087
			public const int common_google_signin_btn_text_light_focused = 2131099783;
			
			// aapt resource value: 0x7f060088
			public const int common_google_signin_btn_text_light_pressed = 2131099784;
			
			// aapt resource value: 0x7f060089
			public const int common_google_signin_btn_tint = 2131099785;
			
			// aapt resource value: 0x7f060008
			public const int CoreGray = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int CoreGrayA0 = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int CoreGrayC5 = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int CoreGrayC6 = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int CoreGrayC8 = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int CoreGrayD4 = 2131099661;
			
			// aapt resource value: 0x7f06008a
			public const int darkGray = 2131099786;
			
			// aapt resource value: 0x7f06008d
			public const int darkgrey = 2131099789;
			
			// aapt resource value: 0x7f06000e
			public const int DarkShadeGray = 2131099662;
			
			// aapt resource value: 0x7f06008e
			public const int darkturquoise = 2131099790;
			
			// aapt resource value: 0x7f06008b
			public const int dark_blue = 2131099787;
			
			// aapt resource value: 0x7f06008c
			public const int dark_gray = 2131099788;
			
			// aapt resource value: 0x7f06000f
			public const int DefaultAppColor = 2131099663;
			
			// aapt resource value: 0x7f06008f
			public const int default_circle_indicator_fill_color = 2131099791;
			
			// aapt resource value: 0x7f060090
			public const int default_circle_indicator_fill_color1 = 2131099792;
			
			// aapt resource value: 0x7f060091
			public const int default_circle_indicator_page_color = 2131099793;
			
			// aapt resource value: 0x7f060092
			public const int default_circle_indicator_stroke_color = 2131099794;
			
			// aapt resource value: 0x7f060010
			public const int DemoThemColor = 2131099664;
			
			// aapt resource value: 0x7f060093
			public const int design_bottom_navigation_shadow_color = 2131099795;
			
			// aapt resource value: 0x7f060094
			public const int design_default_color_primary = 2131099796;
			
			// aapt resource value: 0x7f060095
			public const int design_default_color_primary_dark = 2131099797;
			
			// aapt resource value: 0x7f060096
			public const int design_error = 2131099798;
			
			// aapt resource value: 0x7f060097
			public const int design_fab_shadow_end_color = 2131099799;
			
			// aapt resource value: 0x7f060098
			public const int design_fab_shadow_mid_color = 2131099800;
			
			// aapt resource value: 0x7f060099
			public const int design_fab_shadow_start_color = 2131099801;
			
			// aapt resource value: 0x7f06009a
			public const int design_fab_stroke_end_inner_color = 2131099802;
			
			// aapt resource value: 0x7f06009b
			public const int design_fab_stroke_end_outer_color = 2131099803;
			
			// aapt resource value: 0x7f06009c
			public const int design_fab_stroke_top_inner_color = 2131099804;
			
			// aapt resource value: 0x7f06009d
			public const int design_fab_stroke_top_outer_color = 2131099805;
			
			// aapt resource value: 0x7f06009e
			public const int design_snackbar_background_color = 2131099806;
			
			// aapt resource value: 0x7f06009f
			public const int design_tint_password_toggle = 2131099807;
			
			// aapt resource value: 0x7f0600a0
			public const int dialog_bg = 2131099808;
			
			// aapt resource value: 0x7f0600a1
			public const int dim_foreground_disabled_material_dark = 2131099809;
			
			// aapt resource value: 0x7f0600a2
			public const int dim_foreground_disabled_material_light = 2131099810;
			
			// aapt resource value: 0x7f0600a3
			public const int dim_foreground_material_dark = 2131099811;
			
			// aapt resource value: 0x7f0600a4
			public const int dim_foreground_material_light = 2131099812;
			
			// aapt resource value: 0x7f0600a5
			public const int divider_darkgrey = 2131099813;
			
			// aapt resource value: 0x7f0600a6
			public const int divider_grey = 2131099814;
			
			// aapt resource value: 0x7f0600a7
			public const int dkBack = 2131099815;
			
			// aapt resource value: 0x7f0600a8
			public const int dsOrange = 2131099816;
			
			// aapt resource value: 0x7f0600a9
			public const int error_color_material_dark = 2131099817;
			
			// aapt resource value: 0x7f0600aa
			public const int error_color_material_light = 2131099818;
			
			// aapt resource value: 0x7f0600ab
			public const int event_enterItem_bg_color = 2131099819;
			
			// aapt resource value: 0x7f0600ac
			public const int foreground_material_dark = 2131099820;
			
			// aapt resource value: 0x7f0600ad
			public const int foreground_material_light = 2131099821;
			
			// aapt resource value: 0x7f0600ae
			public const int getInvitedText = 2131099822;
			
			// aapt resource value: 0x7f0600af
			public const int gray = 2131099823;
			
			// aapt resource value: 0x7f0600b0
			public const int grayLight = 2131099824;
			
			// aapt resource value: 0x7f060011
			public const int GrayLine = 2131099665;
			
			// aapt resource value: 0x7f0600b4
			public const int graytext = 2131099828;
			
			// aapt resource value: 0x7f0600b5
			public const int graywithTransperant = 2131099829;
			
			// aapt resource value: 0x7f0600b1
			public const int gray_icon = 2131099825;
			
			// aapt resource value: 0x7f0600b2
			public const int gray_light_shadow = 2131099826;
			
			// aapt resource value: 0x7f0600b3
			public const int gray_nine = 2131099827;
			
			// aapt resource value: 0x7f0600b6
			public const int green = 2131099830;
			
			// aapt resource value: 0x7f0600b7
			public const int grey = 2131099831;
			
			// aapt resource value: 0x7f0600b8
			public const int grey_calendar = 2131099832;
			
			// aapt resource value: 0x7f0600b9
			public const int grey_shadow = 2131099833;
			
			// aapt resource value: 0x7f0600ba
			public const int highlighted_text_material_dark = 2131099834;
			
			// aapt resource value: 0x7f0600bb
			public const int highlighted_text_material_light = 2131099835;
			
			// aapt resource value: 0x7f0600bc
			public const int holo_blue_bright = 2131099836;
			
			// aapt resource value: 0x7f060012
			public const int InvitedText = 2131099666;
			
			// aapt resource value: 0x7f0600bd
			public const int ligher_red = 2131099837;
			
			// aapt resource value: 0x7f0600be
			public const int lightGreen = 2131099838;
			
			// aapt resource value: 0x7f0600c9
			public const int lightgrey = 2131099849;
			
			// aapt resource value: 0x7f0600bf
			public const int lightRed = 2131099839;
			
			// aapt resource value: 0x7f0600c0
			public const int light_black = 2131099840;
			
			// aapt resource value: 0x7f0600c1
			public const int light_black_ = 2131099841;
			
			// aapt resource value: 0x7f0600c2
			public const int light_black_AA = 2131099842;
			
			// aapt resource value: 0x7f0600c3
			public const int light_blue = 2131099843;
			
			// aapt resource value: 0x7f0600c4
			public const int light_gray = 2131099844;
			
			// aapt resource value: 0x7f0600c5
			public const int light_gray_text = 2131099845;
			
			// aapt resource value: 0x7f0600c6
			public const int light_green = 2131099846;
			
			// aapt resource value: 0x7f0600c7
			public const int light_red = 2131099847;
			
			// aapt resource value: 0x7f0600c8
			public const int light_white_ = 2131099848;
			
			// aapt resource value: 0x7f0600ca
			public const int ltBack = 2131099850;
			
			// aapt resource value: 0x7f0600cb
			public const int material_blue_grey_800 = 2131099851;
			
			// aapt resource value: 0x7f0600cc
			public const int material_blue_grey_900 = 2131099852;
			
			// aapt resource value: 0x7f0600cd
			public const int material_blue_grey_950 = 2131099853;
			
			// aapt resource value: 0x7f0600ce
			public const int material_deep_teal_200 = 2131099854;
			
			// aapt resource value: 0x7f0600cf
			public const int material_deep_teal_500 = 2131099855;
			
			// aapt resource value: 0x7f0600d0
			public const int material_grey_100 = 2131099856;
			
			// aapt resource value: 0x7f0600d1
			public const int material_grey_300 = 2131099857;
			
			// aapt resource value: 0x7f0600d2
			public const int material_grey_50 = 2131099858;
			
			// aapt resource value: 0x7f0600d3
			public const int material_grey_600 = 2131099859;
			
			// aapt resource value: 0x7f0600d4
			public const int material_grey_800 = 2131099860;
			
			// aapt resource value: 0x7f0600d5
			public const int material_grey_850 = 2131099861;
			
			// aapt resource value: 0x7f0600d6
			public const int material_grey_900 = 2131099862;
			
			// aapt resource value: 0x7f0600d7
			public const int mcv_text_date_dark = 2131099863;
			
			// aapt resource value: 0x7f0600d8
			public const int mcv_text_date_light = 2131099864;
			
			// aapt resource value: 0x7f0600d9
			public const int mediumturquoise = 2131099865;
			
			// aapt resource value: 0x7f0600da
			public const int menu_bg = 2131099866;
			
			// aapt resource value: 0x7f0600db
			public const int msgdate = 2131099867;
			
			// aapt resource value: 0x7f0600dc
			public const int mtrl_bottom_nav_colored_item_tint = 2131099868;
			
			// aapt resource value: 0x7f0600dd
			public const int mtrl_bottom_nav_item_tint = 2131099869;
			
			// aapt resource value: 0x7f0600de
			public const int mtrl_btn_bg_color_disabled = 2131099870;
			
			// aapt resource value: 0x7f0600df
			public const int mtrl_btn_bg_color_selector = 2131099871;
			
			// aapt resource value: 0x7f0600e0
			public const int mtrl_btn_ripple_color = 2131099872;
			
			// aapt resource value: 0x7f0600e1
			public const int mtrl_btn_stroke_color_selector = 2131099873;
			
			// aapt resource value: 0x7f0600e2
			public const int mtrl_btn_text_btn_ripple_color = 2131099874;
			
			// aapt resource value: 0x7f0600e3
			public const int mtrl_btn_text_color_disabled = 2131099875;
			
			// aapt resource value: 0x7f0600e4
			public const int mtrl_btn_text_color_selector = 2131099876;
			
			// aapt resource value: 0x7f0600e5
			public const int mtrl_btn_transparent_bg_color = 2131099877;
			
			// aapt resource value: 0x7f0600e6
			public const int mtrl_chip_background_color = 2131099878;
			
			// aapt resource value: 0x7f0600e7
			public const int mtrl_chip_close_icon_tint = 2131099879;
			
			// aapt resource value: 0x7f0600e8
			public const int mtrl_chip_ripple_color = 2131099880;
			
			// aapt resource value: 0x7f0600e9
			public const int mtrl_chip_text_color = 2131099881;
			
			// aapt resource value: 0x7f0600ea
			public const int mtrl_fab_ripple_color = 2131099882;
			
			// aapt resource value: 0x7f0600eb
			public const int mtrl_scrim_color = 2131099883;
			
			// aapt resource value: 0x7f0600ec
			public const int mtrl_tabs_colored_ripple_color = 2131099884;
			
			// aapt resource value: 0x7f0600ed
			public const int mtrl_tabs_icon_color_selector = 2131099885;
			
			// aapt resource value: 0x7f0600ee
			public const int mtrl_tabs_icon_color_selector_colored = 2131099886;
			
			// aapt resource value: 0x7f0600ef
			public const int mtrl_tabs_legacy_text_color_selector = 2131099887;
			
			// aapt resource value: 0x7f0600f0
			public const int mtrl_tabs_ripple_color = 2131099888;
			
			// aapt resource value: 0x7f0600f2
			public const int mtrl_textinput_default_box_stroke_color = 2131099890;
			
			// aapt resource value: 0x7f0600f3
			public const int mtrl_textinput_disabled_color = 2131099891;
			
			// aapt resource value: 0x7f0600f4
			public const int mtrl_textinput_filled_box_default_background_color = 2131099892;
			
			// aapt resource value: 0x7f0600f5
			public const int mtrl_textinput_hovered_box_stroke_color = 2131099893;
			
			// aapt resource value: 0x7f0600f1
			public const int mtrl_text_btn_text_color_selector = 2131099889;
			
			// aapt resource value: 0x7f0600f6
			public const int navigationBarColor = 2131099894;
			
			// aapt resource value: 0x7f0600f7
			public const int notification_action_color_filter = 2131099895;
			
			// aapt resource value: 0x7f0600f8
			public const int notification_icon_bg_color = 2131099896;
			
			// aapt resource value: 0x7f0600f9
			public const int notification_material_background_media_default_color = 2131099897;
			
			// aapt resource value: 0x7f0600fa
			public const int oceanBlue = 2131099898;
			
			// aapt resource value: 0x7f060013
			public const int OffWhite = 2131099667;
			
			// aapt resource value: 0x7f0600fb
			public const int page_indicator = 2131099899;
			
			// aapt resource value: 0x7f0600fc
			public const int places_autocomplete_error_button = 2131099900;
			
			// aapt resource value: 0x7f0600fd
			public const int places_autocomplete_error_message = 2131099901;
			
			// aapt resource value: 0x7f0600fe
			public const int places_autocomplete_fullscreen_background = 2131099902;
			
			// aapt resource value: 0x7f0600ff
			public const int places_autocomplete_list_background = 2131099903;
			
			// aapt resource value: 0x7f060100
			public const int places_autocomplete_prediction_primary_text = 2131099904;
			
			// aapt resource value: 0x7f060101
			public const int places_autocomplete_prediction_primary_text_highlight = 2131099905;
			
			// aapt resource value: 0x7f060102
			public const int places_autocomplete_prediction_secondary_text = 2131099906;
			
			// aapt resource value: 0x7f060103
			public const int places_autocomplete_search_hint = 2131099907;
			
			// aapt resource value: 0x7f060104
			public const int places_autocomplete_search_text = 2131099908;
			
			// aapt resource value: 0x7f060105
			public const int places_autocomplete_separator = 2131099909;
			
			// aapt resource value: 0x7f060106
			public const int places_text_black_alpha_26 = 2131099910;
			
			// aapt resource value: 0x7f060107
			public const int places_text_black_alpha_87 = 2131099911;
			
			// aapt resource value: 0x7f060108
			public const int places_text_white_alpha_26 = 2131099912;
			
			// aapt resource value: 0x7f060109
			public const int places_text_white_alpha_87 = 2131099913;
			
			// aapt resource value: 0x7f06010a
			public const int places_ui_default_primary = 2131099914;
			
			// aapt resource value: 0x7f06010b
			public const int places_ui_default_primary_dark = 2131099915;
			
			// aapt resource value: 0x7f06010c
			public const int places_ui_default_text = 2131099916;
			
			// aapt resource value: 0x7f06010d
			public const int postbottom = 2131099917;
			
			// aapt resource value: 0x7f06010e
			public const int primary_dark_material_dark = 2131099918;
			
			// aapt resource value: 0x7f06010f
			public const int primary_dark_material_light = 2131099919;
			
			// aapt resource value: 0x7f060110
			public const int primary_material_dark = 2131099920;
			
			// aapt resource value: 0x7f060111
			public const int primary_material_light = 2131099921;
			
			// aapt resource value: 0x7f060112
			public const int primary_text_default_material_dark = 2131099922;
			
			// aapt resource value: 0x7f060113
			public const int primary_text_default_material_light = 2131099923;
			
			// aapt resource value: 0x7f060114
			public const int primary_text_disabled_material_dark = 2131099924;
			
			// aapt resource value: 0x7f060115
			public const int primary_text_disabled_material_light = 2131099925;
			
			// aapt resource value: 0x7f060116
			public const int purpole = 2131099926;
			
			// aapt resource value: 0x7f060117
			public const int quantum_amber100 = 2131099927;
			
			// aapt resource value: 0x7f060118
			public const int quantum_amber200 = 2131099928;
			
			// aapt resource value: 0x7f060119
			public const int quantum_amber300 = 2131099929;
			
			// aapt resource value: 0x7f06011a
			public const int quantum_amber400 = 2131099930;
			
			// aapt resource value: 0x7f06011b
			public const int quantum_amber50 = 2131099931;
			
			// aapt resource value: 0x7f06011c
			public const int quantum_amber500 = 2131099932;
			
			// aapt resource value: 0x7f06011d
			public const int quantum_amber600 = 2131099933;
			
			// aapt resource value: 0x7f06011e
			public const int quantum_amber700 = 2131099934;
			
			// aapt resource value: 0x7f06011f
			public const int quantum_amber800 = 2131099935;
			
			// aapt resource value: 0x7f060120
			public const int quantum_amber900 = 2131099936;
			
			// aapt resource value: 0x7f060121
			public const int quantum_amberA100 = 2131099937;
			
			// aapt resource value: 0x7f060122
			public const int quantum_amberA200 = 2131099938;
			
			// aapt resource value: 0x7f060123
			public const int quantum_amberA400 = 2131099939;
			
			// aapt resource value: 0x7f060124
			public const int quantum_amberA700 = 2131099940;
			
			// aapt resource value: 0x7f060125
			public const int quantum_black_100 = 2131099941;
			
			// aapt resource value: 0x7f060126
			public const int quantum_black_divider = 2131099942;
			
			// aapt resource value: 0x7f060127
			public const int quantum_black_hint_text = 2131099943;
			
			// aapt resource value: 0x7f060128
			public const int quantum_black_secondary_text = 2131099944;
			
			// aapt resource value: 0x7f060129
			public const int quantum_black_text = 2131099945;
			
			// aapt resource value: 0x7f06012a
			public const int quantum_bluegrey100 = 2131099946;
			
			// aapt resource value: 0x7f06012b
			public const int quantum_bluegrey200 = 2131099947;
			
			// aapt resource value: 0x7f06012c
			public const int quantum_bluegrey300 = 2131099948;
			
			// aapt resource value: 0x7f06012d
			public const int quantum_bluegrey400 = 2131099949;
			
			// aapt resource value: 0x7f06012e
			public const int quantum_bluegrey50 = 2131099950;
			
			// aapt resource value: 0x7f06012f
			public const int quantum_bluegrey500 = 2131099951;
			
			// aapt resource value: 0x7f060130
			public const int quantum_bluegrey600 = 2131099952;
			
			// aapt resource value: 0x7f060131
			public const int quantum_bluegrey700 = 2131099953;
			
			// aapt resource value: 0x7f060132
			public const int quantum_bluegrey800 = 2131099954;
			
			// aapt resource value: 0x7f060133
			public const int quantum_bluegrey900 = 2131099955;
			
			// aapt resource value: 0x7f060134
			public const int quantum_bluegrey950 = 2131099956;
			
			// aapt resource value: 0x7f060135
			public const int quantum_brown = 2131099957;
			
			// aapt resource value: 0x7f060136
			public const int quantum_brown100 = 2131099958;
			
			// aapt resource value: 0x7f060137
			public const int quantum_brown200 = 2131099959;
			
			// aapt resource value: 0x7f060138
			public const int quantum_brown300 = 2131099960;
			
			// aapt resource value: 0x7f060139
			public const int quantum_brown400 = 2131099961;
			
			// aapt resource value: 0x7f06013a
			public const int quantum_brown50 = 2131099962;
			
			// aapt resource value: 0x7f06013b
			public const int quantum_brown500 = 2131099963;
			
			// aapt resource value: 0x7f06013c
			public const int quantum_brown600 = 2131099964;
			
			// aapt resource value: 0x7f06013d
			public const int quantum_brown700 = 2131099965;
			
			// aapt resource value: 0x7f06013e
			public const int quantum_brown800 = 2131099966;
			
			// aapt resource value: 0x7f06013f
			public const int quantum_brown900 = 2131099967;
			
			// aapt resource value: 0x7f060140
			public const int quantum_cyan = 2131099968;
			
			// aapt resource value: 0x7f060141
			public const int quantum_cyan100 = 2131099969;
			
			// aapt resource value: 0x7f060142
			public const int quantum_cyan200 = 2131099970;
			
			// aapt resource value: 0x7f060143
			public const int quantum_cyan300 = 2131099971;
			
			// aapt resource value: 0x7f060144
			public const int quantum_cyan400 = 2131099972;
			
			// aapt resource value: 0x7f060145
			public const int quantum_cyan50 = 2131099973;
			
			// aapt resource value: 0x7f060146
			public const int quantum_cyan500 = 2131099974;
			
			// aapt resource value: 0x7f060147
			public const int quantum_cyan600 = 2131099975;
			
			// aapt resource value: 0x7f060148
			public const int quantum_cyan700 = 2131099976;
			
			// aapt resource value: 0x7f060149
			public const int quantum_cyan800 = 2131099977;
			
			// aapt resource value: 0x7f06014a
			public const int quantum_cyan900 = 2131099978;
			
			// aapt resource value: 0x7f06014b
			public const int quantum_cyanA100 = 2131099979;
			
			// aapt resource value: 0x7f06014c
			public const int quantum_cyanA200 = 2131099980;
			
			// aapt resource value: 0x7f06014d
			public const int quantum_cyanA400 = 2131099981;
			
			// aapt resource value: 0x7f06014e
			public const int quantum_cyanA700 = 2131099982;
			
			// aapt resource value: 0x7f06014f
			public const int quantum_deeporange = 2131099983;
			
			// aapt resource value: 0x7f060150
			public const int quantum_deeporange100 = 2131099984;
			
			// aapt resource value: 0x7f060151
			public const int quantum_deeporange200 = 2131099985;
			
			// aapt resource value: 0x7f060152
			public const int quantum_deeporange300 = 2131099986;
			
			// aapt resource value: 0x7f060153
			public const int quantum_deeporange400 = 2131099987;
			
			// aapt resource value: 0x7f060154
			public const int quantum_deeporange50 = 2131099988;
			
			// aapt resource value: 0x7f060155
			public const int quantum_deeporange500 = 2131099989;
			
			// aapt resource value: 0x7f060156
			public const int quantum_deeporange600 = 2131099990;
			
			// aapt resource value: 0x7f060157
			public const int quantum_deeporange700 = 2131099991;
			
			// aapt resource value: 0x7f060158
			public const int quantum_deeporange800 = 2131099992;
			
			// aapt resource value: 0x7f060159
			public const int quantum_deeporange900 = 2131099993;
			
			// aapt resource value: 0x7f06015a
			public const int quantum_deeporangeA100 = 2131099994;
			
			// aapt resource value: 0x7f06015b
			public const int quantum_deeporangeA200 = 2131099995;
			
			// aapt resource value: 0x7f06015c
			public const int quantum_deeporangeA400 = 2131099996;
			
			// aapt resource value: 0x7f06015d
			public const int quantum_deeporangeA700 = 2131099997;
			
			// aapt resource value: 0x7f06015e
			public const int quantum_deeppurple = 2131099998;
			
			// aapt resource value: 0x7f06015f
			public const int quantum_deeppurple100 = 2131099999;
			
			// aapt resource value: 0x7f060160
			public const int quantum_deeppurple200 = 2131100000;
			
			// aapt resource value: 0x7f060161
			public const int quantum_deeppurple300 = 2131100001;
			
			// aapt resource value: 0x7f060162
			public const int quantum_deeppurple400 = 2131100002;
			
			// aapt resource value: 0x7f060163
			public const int quantum_deeppurple50 = 2131100003;
			
			// aapt resource value: 0x7f060164
			public const int quantum_deeppurple500 = 2131100004;
			
			// aapt resource value: 0x7f060165
			public const int quantum_deeppurple600 = 2131100005;
			
			// aapt resource value: 0x7f060166
			public const int quantum_deeppurple700 = 2131100006;
			
			// aapt resource value: 0x7f060167
			public const int quantum_deeppurple800 = 2131100007;
			
			// aapt resource value: 0x7f060168
			public const int quantum_deeppurple900 = 2131100008;
			
			// aapt resource value: 0x7f060169
			public const int quantum_deeppurpleA100 = 2131100009;
			
			// aapt resource value: 0x7f06016a
			public const int quantum_deeppurpleA200 = 2131100010;
			
			// aapt resource value: 0x7f06016b
			public const int quantum_deeppurpleA400 = 2131100011;
			
			// aapt resource value: 0x7f06016c
			public const int quantum_deeppurpleA700 = 2131100012;
			
			// aapt resource value: 0x7f06016d
			public const int quantum_error_dark = 2131100013;
			
			// aapt resource value: 0x7f06016e
			public const int quantum_error_light = 2131100014;
			
			// aapt resource value: 0x7f06016f
			public const int quantum_googblue = 2131100015;
			
			// aapt resource value: 0x7f060170
			public const int quantum_googblue100 = 2131100016;
			
			// aapt resource value: 0x7f060171
			public const int quantum_googblue200 = 2131100017;
			
			// aapt resource value: 0x7f060172
			public const int quantum_googblue300 = 2131100018;
			
			// aapt resource value: 0x7f060173
			public const int quantum_googblue400 = 2131100019;
			
			// aapt resource value: 0x7f060174
			public const int quantum_googblue50 = 2131100020;
			
			// aapt resource value: 0x7f060175
			public const int quantum_googblue500 = 2131100021;
			
			// aapt resource value: 0x7f060176
			public const int quantum_googblue600 = 2131100022;
			
			// aapt resource value: 0x7f060177
			public const int quantum_googblue700 = 2131100023;
			
			// aapt resource value: 0x7f060178
			public const int quantum_googblue800 = 2131100024;
			
			// aapt resource value: 0x7f060179
			public const int quantum_googblue900 = 2131100025;
			
			// aapt resource value: 0x7f06017a
			public const int quantum_googblueA100 = 2131100026;
			
			// aapt resource value: 0x7f06017b
			public const int quantum_googblueA200 = 2131100027;
			
			// aapt resource value: 0x7f06017c
			public const int quantum_googblueA400 = 2131100028;
			
			// aapt resource value: 0x7f06017d
			public const int quantum_googblueA700 = 2131100029;
			
			// aapt resource value: 0x7f06017e
			public const int quantum_googgreen = 2131100030;
			
			// aapt resource value: 0x7f06017f
			public const int quantum_googgreen100 = 2131100031;
			
			// aapt resource value: 0x7f060180
			public const int quantum_googgreen200 = 2131100032;
			
			// aapt resource value: 0x7f060181
			public const int quantum_googgreen300 = 2131100033;
			
			// aapt resource value: 0x7f060182
			public const int quantum_googgreen400 = 2131100034;
			
			// aapt resource value: 0x7f060183
			public const int quantum_googgreen50 = 2131100035;
			
			// aapt resource value: 0x7f060184
			public const int quantum_googgreen500 = 2131100036;
			
			// aapt resource value: 0x7f060185
			public const int quantum_googgreen600 = 2131100037;
			
			// aapt resource value: 0x7f060186
			public const int quantum_googgreen700 = 2131100038;
			
			// aapt resource value: 0x7f060187
			public const int quantum_googgreen800 = 2131100039;
			
			// aapt resource value: 0x7f060188
			public const int quantum_googgreen900 = 2131100040;
			
			// aapt resource value: 0x7f060189
			public const int quantum_googgreenA100 = 2131100041;
			
			// aapt resource value: 0x7f06018a
			public const int quantum_googgreenA200 = 2131100042;
			
			// aapt resource value: 0x7f06018b
			public const int quantum_googgreenA400 = 2131100043;
			
			// aapt resource value: 0x7f06018c
			public const int quantum_googgreenA700 = 2131100044;
			
			// aapt resource value: 0x7f06018d
			public const int quantum_googred = 2131100045;
			
			// aapt resource value: 0x7f06018e
			public const int quantum_googred100 = 2131100046;
			
			// aapt resource value: 0x7f06018f
			public const int quantum_googred200 = 2131100047;
			
			// aapt resource value: 0x7f060190
			public const int quantum_googred300 = 2131100048;
			
			// aapt resource value: 0x7f060191
			public const int quantum_googred400 = 2131100049;
			
			// aapt resource value: 0x7f060192
			public const int quantum_googred50 = 2131100050;
			
			// aapt resource value: 0x7f060193
			public const int quantum_googred500 = 2131100051;
			
			// aapt resource value: 0x7f060194
			public const int quantum_googred600 = 2131100052;
			
			// aapt resource value: 0x7f060195
			public const int quantum_googred700 = 2131100053;
			
			// aapt resource value: 0x7f060196
			public const int quantum_googred800 = 2131100054;
			
			// aapt resource value: 0x7f060197
			public const int quantum_googred900 = 2131100055;
			
			// aapt resource value: 0x7f060198
			public const int quantum_googredA100 = 2131100056;
			
			// aapt resource value: 0x7f060199
			public const int quantum_googredA200 = 2131100057;
			
			// aapt resource value: 0x7f06019a
			public const int quantum_googredA400 = 2131100058;
			
			// aapt resource value: 0x7f06019b
			public const int quantum_googredA700 = 2131100059;
			
			// aapt resource value: 0x7f06019c
			public const int quantum_googyellow = 2131100060;
			
			// aapt resource value: 0x7f06019d
			public const int quantum_googyellow100 = 2131100061;
			
			// aapt resource value: 0x7f06019e
			public const int quantum_googyellow200 = 2131100062;
			
			// aapt resource value: 0x7f06019f
			public const int quantum_googyellow300 = 2131100063;
			
			// aapt resource value: 0x7f0601a0
			public const int quantum_googyellow400 = 2131100064;
			
			// aapt resource value: 0x7f0601a1
			public const int quantum_googyellow50 = 2131100065;
			
			// aapt resource value: 0x7f0601a2
			public const int quantum_googyellow500 = 2131100066;
			
			// aapt resource value: 0x7f0601a3
			public const int quantum_googyellow600 = 2131100067;
			
			// aapt resource value: 0x7f0601a4
			public const int quantum_googyellow700 = 2131100068;
			
			// aapt resource value: 0x7f0601a5
			public const int quantum_googyellow800 = 2131100069;
			
			// aapt resource value: 0x7f0601a6
			public const int quantum_googyellow900 = 2131100070;
			
			// aapt resource value: 0x7f0601a7
			public const int quantum_googyellowA100 = 2131100071;
			
			// aapt resource value: 0x7f0601a8
			public const int quantum_googyellowA200 = 2131100072;
			
			// aapt resource value: 0x7f0601a9
			public const int quantum_googyellowA400 = 2131100073;
			
			// aapt resource value: 0x7f0601aa
			public const int quantum_googyellowA700 = 2131100074;
			
			// aapt resource value: 0x7f0601ab
			public const int quantum_grey = 2131100075;
			
			// aapt resource value: 0x7f0601ac
			public const int quantum_grey100 = 2131100076;
			
			// aapt resource value: 0x7f0601ad
			public const int quantum_grey200 = 2131100077;
			
			// aapt resource value: 0x7f0601ae
			public const int quantum_grey300 = 2131100078;
			
			// aapt resource value: 0x7f0601af
			public const int quantum_grey400 = 2131100079;
			
			// aapt resource value: 0x7f0601b0
			public const int quantum_grey50 = 2131100080;
			
			// aapt resource value: 0x7f0601b1
			public const int quantum_grey500 = 2131100081;
			
			// aapt resource value: 0x7f0601b2
			public const int quantum_grey600 = 2131100082;
			
			// aapt resource value: 0x7f0601b3
			public const int quantum_grey700 = 2131100083;
			
			// aapt resource value: 0x7f0601b4
			public const int quantum_grey800 = 2131100084;
			
			// aapt resource value: 0x7f0601b5
			public const int quantum_grey900 = 2131100085;
			
			// aapt resource value: 0x7f0601b6
			public const int quantum_greyblack1000 = 2131100086;
			
			// aapt resource value: 0x7f0601b7
			public const int quantum_greywhite1000 = 2131100087;
			
			// aapt resource value: 0x7f0601b8
			public const int quantum_indigo = 2131100088;
			
			// aapt resource value: 0x7f0601b9
			public const int quantum_indigo100 = 2131100089;
			
			// aapt resource value: 0x7f0601ba
			public const int quantum_indigo200 = 2131100090;
			
			// aapt resource value: 0x7f0601bb
			public const int quantum_indigo300 = 2131100091;
			
			// aapt resource value: 0x7f0601bc
			public const int quantum_indigo400 = 2131100092;
			
			// aapt resource value: 0x7f0601bd
			public const int quantum_indigo50 = 2131100093;
			
			// aapt resource value: 0x7f0601be
			public const int quantum_indigo500 = 2131100094;
			
			// aapt resource value: 0x7f0601bf
			public const int quantum_indigo600 = 2131100095;
			
			// aapt resource value: 0x7f0601c0
			public const int quantum_indigo700 = 2131100096;
			
			// aapt resource value: 0x7f0601c1
			public const int quantum_indigo800 = 2131100097;
			
			// aapt resource value: 0x7f0601c2
			public const int quantum_indigo900 = 2131100098;
			
			// aapt resource value: 0x7f0601c3
			public const int quantum_indigoA100 = 2131100099;
			
			// aapt resource value: 0x7f0601c4
			public const int quantum_indigoA200 = 2131100100;
			
			// aapt resource value: 0x7f0601c5
			public const int quantum_indigoA400 = 2131100101;
			
			// aapt resource value: 0x7f0601c6
			public const int quantum_indigoA700 = 2131100102;
			
			// aapt resource value: 0x7f0601c7
			public const int quantum_lightblue = 2131100103;
			
			// aapt resource value: 0x7f0601c8
			public const int quantum_lightblue100 = 2131100104;
			
			// aapt resource value: 0x7f0601c9
			public const int quantum_lightblue200 = 2131100105;
			
			// aapt resource value: 0x7f0601ca
			public const int quantum_lightblue300 = 2131100106;
			
			// aapt resource value: 0x7f0601cb
			public const int quantum_lightblue400 = 2131100107;
			
			// aapt resource value: 0x7f0601cc
			public const int quantum_lightblue50 = 2131100108;
			
			// aapt resource value: 0x7f0601cd
			public const int quantum_lightblue500 = 2131100109;
			
			// aapt resource value: 0x7f0601ce
			public const int quantum_lightblue600 = 2131100110;
			
			// aapt resource value: 0x7f0601cf
			public const int quantum_lightblue700 = 2131100111;
			
			// aapt resource value: 0x7f0601d0
			public const int quantum_lightblue800 = 2131100112;
			
			// aapt resource value: 0x7f0601d1
			public const int quantum_lightblue900 = 2131100113;
			
			// aapt resource value: 0x7f0601d2
			public const int quantum_lightblueA100 = 2131100114;
			
			// aapt resource value: 0x7f0601d3
			public const int quantum_lightblueA200 = 2131100115;
			
			// aapt resource value: 0x7f0601d4
			public const int quantum_lightblueA400 = 2131100116;
			
			// aapt resource value: 0x7f0601d5
			public const int quantum_lightblueA700 = 2131100117;
			
			// aapt resource value: 0x7f0601d6
			public const int quantum_lightgreen = 2131100118;
			
			// aapt resource value: 0x7f0601d7
			public const int quantum_lightgreen100 = 2131100119;
			
			// aapt resource value: 0x7f0601d8
			public const int quantum_lightgreen200 = 2131100120;
			
			// aapt resource value: 0x7f0601d9
			public const int quantum_lightgreen300 = 2131100121;
			
			// aapt resource value: 0x7f0601da
			public const int quantum_lightgreen400 = 2131100122;
			
			// aapt resource value: 0x7f0601db
			public const int quantum_lightgreen50 = 2131100123;
			
			// aapt resource value: 0x7f0601dc
			public const int quantum_lightgreen500 = 2131100124;
			
			// aapt resource value: 0x7f0601dd
			public const int quantum_lightgreen600 = 2131100125;
			
			// aapt resource value: 0x7f0601de
			public const int quantum_lightgreen700 = 2131100126;
			
			// aapt resource value: 0x7f0601df
			public const int quantum_lightgreen800 = 2131100127;
			
			// aapt resource value: 0x7f0601e0
			public const int quantum_lightgreen900 = 2131100128;
			
			// aapt resource value: 0x7f0601e1
			public const int quantum_lightgreenA100 = 2131100129;
			
			// aapt resource value: 0x7f0601e2
			public const int quantum_lightgreenA200 = 2131100130;
			
			// aapt resource value: 0x7f0601e3
			public const int quantum_lightgreenA400 = 2131100131;
			
			// aapt resource value: 0x7f0601e4
			public const int quantum_lightgreenA700 = 2131100132;
			
			// aapt resource value: 0x7f0601e5
			public const int quantum_lime = 2131100133;
			
			// aapt resource value: 0x7f0601e6
			public const int quantum_lime100 = 2131100134;
			
			// aapt resource value: 0x7f0601e7
			public const int quantum_lime200 = 2131100135;
			
			// aapt resource value: 0x7f0601e8
			public const int quantum_lime300 = 2131100136;
			
			// aapt resource value: 0x7f0601e9
			public const int quantum_lime400 = 2131100137;
			
			// aapt resource value: 0x7f0601ea
			public const int quantum_lime50 = 2131100138;
			
			// aapt resource value: 0x7f0601eb
			public const int quantum_lime500 = 2131100139;
			
			// aapt resource value: 0x7f0601ec
			public const int quantum_lime600 = 2131100140;
			
			// aapt resource value: 0x7f0601ed
			public const int quantum_lime700 = 2131100141;
			
			// aapt resource value: 0x7f0601ee
			public const int quantum_lime800 = 2131100142;
			
			// aapt resource value: 0x7f0601ef
			public const int quantum_lime900 = 2131100143;
			
			// aapt resource value: 0x7f0601f0
			public const int quantum_limeA100 = 2131100144;
			
			// aapt resource value: 0x7f0601f1
			public const int quantum_limeA200 = 2131100145;
			
			// aapt resource value: 0x7f0601f2
			public const int quantum_limeA400 = 2131100146;
			
			// aapt resource value: 0x7f0601f3
			public const int quantum_limeA700 = 2131100147;
			
			// aapt resource value: 0x7f0601f4
			public const int quantum_orange = 2131100148;
			
			// aapt resource value: 0x7f0601f5
			public const int quantum_orange100 = 2131100149;
			
			// aapt resource value: 0x7f0601f6
			public const int quantum_orange200 = 2131100150;
			
			// aapt resource value: 0x7f0601f7
			public const int quantum_orange300 = 2131100151;
			
			// aapt resource value: 0x7f0601f8
			public const int quantum_orange400 = 2131100152;
			
			// aapt resource value: 0x7f0601f9
			public const int quantum_orange50 = 2131100153;
			
			// aapt resource value: 0x7f0601fa
			public const int quantum_orange500 = 2131100154;
			
			// aapt resource value: 0x7f0601fb
			public const int quantum_orange600 = 2131100155;
			
			// aapt resource value: 0x7f0601fc
			public const int quantum_orange700 = 2131100156;
			
			// aapt resource value: 0x7f0601fd
			public const int quantum_orange800 = 2131100157;
			
			// aapt resource value: 0x7f0601fe
			public const int quantum_orange900 = 2131100158;
			
			// aapt resource value: 0x7f0601ff
			public const int quantum_orangeA100 = 2131100159;
			
			// aapt resource value: 0x7f060200
			public const int quantum_orangeA200 = 2131100160;
			
			// aapt resource value: 0x7f060201
			public const int quantum_orangeA400 = 2131100161;
			
			// aapt resource value: 0x7f060202
			public const int quantum_orangeA700 = 2131100162;
			
			// aapt resource value: 0x7f060203
			public const int quantum_pink = 2131100163;
			
			// aapt resource value: 0x7f060204
			public const int quantum_pink100 = 2131100164;
			
			// aapt resource value: 0x7f060205
			public const int quantum_pink200 = 2131100165;
			
			// aapt resource value: 0x7f060206
			public const int quantum_pink300 = 2131100166;
			
			// aapt resource value: 0x7f060207
			public const int quantum_pink400 = 2131100167;
			
			// aapt resource value: 0x7f060208
			public const int quantum_pink50 = 2131100168;
			
			// aapt resource value: 0x7f060209
			public const int quantum_pink500 = 2131100169;
			
			// aapt resource value: 0x7f06020a
			public const int quantum_pink600 = 2131100170;
			
			// aapt resource value: 0x7f06020b
			public const int quantum_pink700 = 2131100171;
			
			// aapt resource value: 0x7f06020c
			public const int quantum_pink800 = 2131100172;
			
			// aapt resource value: 0x7f06020d
			public const int quantum_pink900 = 2131100173;
			
			// aapt resource value: 0x7f06020e
			public const int quantum_pinkA100 = 2131100174;
			
			// aapt resource value: 0x7f06020f
			public const int quantum_pinkA200 = 2131100175;
			
			// aapt resource value: 0x7f060210
			public const int quantum_pinkA400 = 2131100176;
			
			// aapt resource value: 0x7f060211
			public const int quantum_pinkA700 = 2131100177;
			
			// aapt resource value: 0x7f060212
			public const int quantum_purple = 2131100178;
			
			// aapt resource value: 0x7f060213
			public const int quantum_purple100 = 2131100179;
			
			// aapt resource value: 0x7f060214
			public const int quantum_purple200 = 2131100180;
			
			// aapt resource value: 0x7f060215
			public const int quantum_purple300 = 2131100181;
			
			// aapt resource value: 0x7f060216
			public const int quantum_purple400 = 2131100182;
			
			// aapt resource value: 0x7f060217
			public const int quantum_purple50 = 2131100183;
			
			// aapt resource value: 0x7f060218
			public const int quantum_purple500 = 2131100184;
			
			// aapt resource value: 0x7f060219
			public const int quantum_purple600 = 2131100185;
			
			// aapt resource value: 0x7f06021a
			public const int quantum_purple700 = 2131100186;
			
			// aapt resource value: 0x7f06021b
			public const int quantum_purple800 = 2131100187;
			
			// aapt resource value: 0x7f06021c
			public const int quantum_purple900 = 2131100188;
			
			// aapt resource value: 0x7f06021d
			public const int quantum_purpleA100 = 2131100189;
			
			// aapt resource value: 0x7f06021e
			public const int quantum_purpleA200 = 2131100190;
			
			// aapt resource value: 0x7f06021f
			public const int quantum_purpleA400 = 2131100191;
			
			// aapt resource value: 0x7f060220
			public const int quantum_purpleA700 = 2131100192;
			
			// aapt resource value: 0x7f060221
			public const int quantum_teal = 2131100193;
			
			// aapt resource value: 0x7f060222
			public const int quantum_teal100 = 2131100194;
			
			// aapt resource value: 0x7f060223
			public const int quantum_teal200 = 2131100195;
			
			// aapt resource value: 0x7f060224
			public const int quantum_teal300 = 2131100196;
			
			// aapt resource value: 0x7f060225
			public const int quantum_teal400 = 2131100197;
			
			// aapt resource value: 0x7f060226
			public const int quantum_teal50 = 2131100198;
			
			// aapt resource value: 0x7f060227
			public const int quantum_teal500 = 2131100199;
			
			// aapt resource value: 0x7f060228
			public const int quantum_teal600 = 2131100200;
			
			// aapt resource value: 0x7f060229
			public const int quantum_teal700 = 2131100201;
			
			// aapt resource value: 0x7f06022a
			public const int quantum_teal800 = 2131100202;
			
			// aapt resource value: 0x7f06022b
			public const int quantum_teal900 = 2131100203;
			
			// aapt resource value: 0x7f06022c
			public const int quantum_tealA100 = 2131100204;
			
			// aapt resource value: 0x7f06022d
			public const int quantum_tealA200 = 2131100205;
			
			// aapt resource value: 0x7f06022e
			public const int quantum_tealA400 = 2131100206;
			
			// aapt resource value: 0x7f06022f
			public const int quantum_tealA700 = 2131100207;
			
			// aapt resource value: 0x7f060230
			public const int quantum_vanillablue100 = 2131100208;
			
			// aapt resource value: 0x7f060231
			public const int quantum_vanillablue200 = 2131100209;
			
			// aapt resource value: 0x7f060232
			public const int quantum_vanillablue300 = 2131100210;
			
			// aapt resource value: 0x7f060233
			public const int quantum_vanillablue400 = 2131100211;
			
			// aapt resource value: 0x7f060234
			public const int quantum_vanillablue50 = 2131100212;
			
			// aapt resource value: 0x7f060235
			public const int quantum_vanillablue500 = 2131100213;
			
			// aapt resource value: 0x7f060236
			public const int quantum_vanillablue600 = 2131100214;
			
			// aapt resource value: 0x7f060237
			public const int quantum_vanillablue700 = 2131100215;
			
			// aapt resource value: 0x7f060238
			public const int quantum_vanillablue800 = 2131100216;
			
			// aapt resource value: 0x7f060239
			public const int quantum_vanillablue900 = 2131100217;
			
			// aapt resource value: 0x7f06023a
			public const int quantum_vanillablueA100 = 2131100218;
			
			// aapt resource value: 0x7f06023b
			public const int quantum_vanillablueA200 = 2131100219;
			
			// aapt resource value: 0x7f06023c
			public const int quantum_vanillablueA400 = 2131100220;
			
			// aapt resource value: 0x7f06023d
			public const int quantum_vanillablueA700 = 2131100221;
			
			// aapt resource value: 0x7f06023e
			public const int quantum_vanillagreen100 = 2131100222;
			
			// aapt resource value: 0x7f06023f
			public const int quantum_vanillagreen200 = 2131100223;
			
			// aapt resource value: 0x7f060240
			public const int quantum_vanillagreen300 = 2131100224;
			
			// aapt resource value: 0x7f060241
			public const int quantum_vanillagreen400 = 2131100225;
			
			// aapt resource value: 0x7f060242
			public const int quantum_vanillagreen50 = 2131100226;
			
			// aapt resource value: 0x7f060243
			public const int quantum_vanillagreen500 = 2131100227;
			
			// aapt resource value: 0x7f060244
			public const int quantum_vanillagreen600 = 2131100228;
			
			// aapt resource value: 0x7f060245
			public const int quantum_vanillagreen700 = 2131100229;
			
			// aapt resource value: 0x7f060246
			public const int quantum_vanillagreen800 = 2131100230;
			
			// aapt resource value: 0x7f060247
			public const int quantum_vanillagreen900 = 2131100231;
			
			// aapt resource value: 0x7f060248
			public const int quantum_vanillagreenA100 = 2131100232;
			
			// aapt resource value: 0x7f060249
			public const int quantum_vanillagreenA200 = 2131100233;
			
			// aapt resource value: 0x7f06024a
			public const int quantum_vanillagreenA400 = 2131100234;
			
			// aapt resource value: 0x7f06024b
			public const int quantum_vanillagreenA700 = 2131100235;
			
			// aapt resource value: 0x7f06024c
			public const int quantum_vanillared100 = 2131100236;
			
			// aapt resource value: 0x7f06024d
			public const int quantum_vanillared200 = 2131100237;
			
			// aapt resource value: 0x7f06024e
			public const int quantum_vanillared300 = 2131100238;
			
			// aapt resource value: 0x7f06024f
			public const int quantum_vanillared400 = 2131100239;
			
			// aapt resource value: 0x7f060250
			public const int quantum_vanillared50 = 2131100240;
			
			// aapt resource value: 0x7f060251
			public const int quantum_vanillared500 = 2131100241;
			
			// aapt resource value: 0x7f060252
			public const int quantum_vanillared600 = 2131100242;
			
			// aapt resource value: 0x7f060253
			public const int quantum_vanillared700 = 2131100243;
			
			// aapt resource value: 0x7f060254
			public const int quantum_vanillared800 = 2131100244;
			
			// aapt resource value: 0x7f060255
			public const int quantum_vanillared900 = 2131100245;
			
			// aapt resource value: 0x7f060256
			public const int quantum_vanillaredA100 = 2131100246;
			
			// aapt resource value: 0x7f060257
			public const int quantum_vanillaredA200 = 2131100247;
			
			// aapt resource value: 0x7f060258
			public const int quantum_vanillaredA400 = 2131100248;
			
			// aapt resource value: 0x7f060259
			public const int quantum_vanillaredA700 = 2131100249;
			
			// aapt resource value: 0x7f06025a
			public const int quantum_white_100 = 2131100250;
			
			// aapt resource value: 0x7f06025b
			public const int quantum_white_divider = 2131100251;
			
			// aapt resource value: 0x7f06025c
			public const int quantum_white_hint_text = 2131100252;
			
			// aapt resource value: 0x7f06025d
			public const int quantum_white_secondary_text = 2131100253;
			
			// aapt resource value: 0x7f06025e
			public const int quantum_white_text = 2131100254;
			
			// aapt resource value: 0x7f06025f
			public const int quantum_yellow = 2131100255;
			
			// aapt resource value: 0x7f060260
			public const int quantum_yellow100 = 2131100256;
			
			// aapt resource value: 0x7f060261
			public const int quantum_yellow200 = 2131100257;
			
			// aapt resource value: 0x7f060262
			public const int quantum_yellow300 = 2131100258;
			
			// aapt resource value: 0x7f060263
			public const int quantum_yellow400 = 2131100259;
			
			// aapt resource value: 0x7f060264
			public const int quantum_yellow50 = 2131100260;
			
			// aapt resource value: 0x7f060265
			public const int quantum_yellow500 = 2131100261;
			
			// aapt resource value: 0x7f060266
			public const int quantum_yellow600 = 2131100262;
			
			// aapt resource value: 0x7f060267
			public const int quantum_yellow700 = 2131100263;
			
			// aapt resource value: 0x7f060268
			public const int quantum_yellow800 = 2131100264;
			
			// aapt resource value: 0x7f060269
			public const int quantum_yellow900 = 2131100265;
			
			// aapt resource value: 0x7f06026a
			public const int quantum_yellowA100 = 2131100266;
			
			// aapt resource value: 0x7f06026b
			public const int quantum_yellowA200 = 2131100267;
			
			// aapt resource value: 0x7f06026c
			public const int quantum_yellowA400 = 2131100268;
			
			// aapt resource value: 0x7f06026d
			public const int quantum_yellowA700 = 2131100269;
			
			// aapt resource value: 0x7f06026e
			public const int rdiobtnGrayTextColor = 2131100270;
			
			// aapt resource value: 0x7f06026f
			public const int red = 2131100271;
			
			// aapt resource value: 0x7f060270
			public const int ripple_material_dark = 2131100272;
			
			// aapt resource value: 0x7f060271
			public const int ripple_material_light = 2131100273;
			
			// aapt resource value: 0x7f060014
			public const int RlMenuBackgroundColor = 2131099668;
			
			// aapt resource value: 0x7f060272
			public const int secondary_text_default_material_dark = 2131100274;
			
			// aapt resource value: 0x7f060273
			public const int secondary_text_default_material_light = 2131100275;
			
			// aapt resource value: 0x7f060274
			public const int secondary_text_disabled_material_dark = 2131100276;
			
			// aapt resource value: 0x7f060275
			public const int secondary_text_disabled_material_light = 2131100277;
			
			// aapt resource value: 0x7f060276
			public const int seek_progress = 2131100278;
			
			// aapt resource value: 0x7f060277
			public const int seek_thumb = 2131100279;
			
			// aapt resource value: 0x7f060278
			public const int selectrow = 2131100280;
			
			// aapt resource value: 0x7f060279
			public const int semitransparent = 2131100281;
			
			// aapt resource value: 0x7f060015
			public const int SideMenuSectionHeaderColor = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int SideMenuTextHeaderColor = 2131099670;
			
			// aapt resource value: 0x7f06027a
			public const int sildeblack = 2131100282;
			
			// aapt resource value: 0x7f06027b
			public const int skyBlueColor = 2131100283;
			
			// aapt resource value: 0x7f06027c
			public const int spanLinkColor = 2131100284;
			
			// aapt resource value: 0x7f060017
			public const int SplashScreenColor = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int StartButtonColor = 2131099672;
			
			// aapt resource value: 0x7f06027d
			public const int switch_thumb_disabled_material_dark = 2131100285;
			
			// aapt resource value: 0x7f06027e
			public const int switch_thumb_disabled_material_light = 2131100286;
			
			// aapt resource value: 0x7f06027f
			public const int switch_thumb_material_dark = 2131100287;
			
			// aapt resource value: 0x7f060280
			public const int switch_thumb_material_light = 2131100288;
			
			// aapt resource value: 0x7f060281
			public const int switch_thumb_normal_material_dark = 2131100289;
			
			// aapt resource value: 0x7f060282
			public const int switch_thumb_normal_material_light = 2131100290;
			
			// aapt resource value: 0x7f060283
			public const int tab_bg = 2131100291;
			
			// aapt resource value: 0x7f060284
			public const int tab_center = 2131100292;
			
			// aapt resource value: 0x7f060285
			public const int tab_end = 2131100293;
			
			// aapt resource value: 0x7f060286
			public const int tab_start = 2131100294;
			
			// aapt resource value: 0x7f060287
			public const int tab_textactive = 2131100295;
			
			// aapt resource value: 0x7f060288
			public const int tab_textidle = 2131100296;
			
			// aapt resource value: 0x7f060291
			public const int textcolor = 2131100305;
			
			// aapt resource value: 0x7f060289
			public const int textColorDialog = 2131100297;
			
			// aapt resource value: 0x7f06028a
			public const int textColorPrimary = 2131100298;
			
			// aapt resource value: 0x7f06028b
			public const int text_border_focused = 2131100299;
			
			// aapt resource value: 0x7f06028c
			public const int text_border_normal = 2131100300;
			
			// aapt resource value: 0x7f06028d
			public const int text_border_pressed = 2131100301;
			
			// aapt resource value: 0x7f06028e
			public const int text_normal = 2131100302;
			
			// aapt resource value: 0x7f06028f
			public const int text_pressed = 2131100303;
			
			// aapt resource value: 0x7f060290
			public const int text_shadow = 2131100304;
			
			// aapt resource value: 0x7f060292
			public const int timezone_background = 2131100306;
			
			// aapt resource value: 0x7f060293
			public const int timezone_color = 2131100307;
			
			// aapt resource value: 0x7f060294
			public const int toolbar = 2131100308;
			
			// aapt resource value: 0x7f060295
			public const int tooltip_background_dark = 2131100309;
			
			// aapt resource value: 0x7f060296
			public const int tooltip_background_light = 2131100310;
			
			// aapt resource value: 0x7f060297
			public const int tooltip_bg_color = 2131100311;
			
			// aapt resource value: 0x7f060298
			public const int transparent = 2131100312;
			
			// aapt resource value: 0x7f060299
			public const int transparent_timezone = 2131100313;
			
			// aapt resource value: 0x7f06029a
			public const int txtRecommendColor = 2131100314;
			
			// aapt resource value: 0x7f06029b
			public const int txt_gray = 2131100315;
			
			// aapt resource value: 0x7f06029c
			public const int viewLineColor = 2131100316;
			
			// aapt resource value: 0x7f06029d
			public const int viewLineColor1 = 2131100317;
			
			// aapt resource value: 0x7f06029e
			public const int viewLineColor2 = 2131100318;
			
			// aapt resource value: 0x7f06029f
			public const int volunteer_filled = 2131100319;
			
			// aapt resource value: 0x7f0602a0
			public const int vpi__background_holo_dark = 2131100320;
			
			// aapt resource value: 0x7f0602a1
			public const int vpi__background_holo_light = 2131100321;
			
			// aapt resource value: 0x7f0602a2
			public const int vpi__bright_foreground_disabled_holo_dark = 2131100322;
			
			// aapt resource value: 0x7f0602a3
			public const int vpi__bright_foreground_disabled_holo_light = 2131100323;
			
			// aapt resource value: 0x7f0602a4
			public const int vpi__bright_foreground_holo_dark = 2131100324;
			
			// aapt resource value: 0x7f0602a5
			public const int vpi__bright_foreground_holo_light = 2131100325;
			
			// aapt resource value: 0x7f0602a6
			public const int vpi__bright_foreground_inverse_holo_dark = 2131100326;
			
			// aapt resource value: 0x7f0602a7
			public const int vpi__bright_foreground_inverse_holo_light = 2131100327;
			
			// aapt resource value: 0x7f0602a8
			public const int white = 2131100328;
			
			// aapt resource value: 0x7f0602a9
			public const int windowBackground = 2131100329;
			
			// aapt resource value: 0x7f0602aa
			public const int xsemitransparent = 2131100330;
			
			// aapt resource value: 0x7f0602ab
			public const int yellow = 2131100331;
		}
	}
}
#pragma warning restore 1591
