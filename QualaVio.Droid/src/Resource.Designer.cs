#pragma warning disable 1591

namespace QualaVio.Droid {
	
	
	public partial class Resource {
		
		public partial class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			public const int abc_action_bar_item_background_material = 2131165191;
			
			public const int abc_btn_borderless_material = 2131165192;
			
			public const int abc_btn_check_material = 2131165193;
			
			public const int abc_btn_check_material_anim = 2131165194;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			public const int abc_btn_colored_material = 2131165197;
			
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			public const int abc_btn_radio_material = 2131165199;
			
			public const int abc_btn_radio_material_anim = 2131165200;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			public const int abc_cab_background_internal_bg = 2131165205;
			
			public const int abc_cab_background_top_material = 2131165206;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			public const int abc_control_background_material = 2131165208;
			
			public const int abc_dialog_material_background = 2131165209;
			
			public const int abc_edit_text_material = 2131165210;
			
			public const int abc_ic_ab_back_material = 2131165211;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			public const int abc_ic_clear_material = 2131165213;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			public const int abc_ic_go_search_api_material = 2131165215;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			public const int abc_ic_search_api_material = 2131165222;
			
			public const int abc_ic_star_black_16dp = 2131165223;
			
			public const int abc_ic_star_black_36dp = 2131165224;
			
			public const int abc_ic_star_black_48dp = 2131165225;
			
			public const int abc_ic_star_half_black_16dp = 2131165226;
			
			public const int abc_ic_star_half_black_36dp = 2131165227;
			
			public const int abc_ic_star_half_black_48dp = 2131165228;
			
			public const int abc_ic_voice_search_api_material = 2131165229;
			
			public const int abc_item_background_holo_dark = 2131165230;
			
			public const int abc_item_background_holo_light = 2131165231;
			
			public const int abc_list_divider_material = 2131165232;
			
			public const int abc_list_divider_mtrl_alpha = 2131165233;
			
			public const int abc_list_focused_holo = 2131165234;
			
			public const int abc_list_longpressed_holo = 2131165235;
			
			public const int abc_list_pressed_holo_dark = 2131165236;
			
			public const int abc_list_pressed_holo_light = 2131165237;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131165238;
			
			public const int abc_list_selector_background_transition_holo_light = 2131165239;
			
			public const int abc_list_selector_disabled_holo_dark = 2131165240;
			
			public const int abc_list_selector_disabled_holo_light = 2131165241;
			
			public const int abc_list_selector_holo_dark = 2131165242;
			
			public const int abc_list_selector_holo_light = 2131165243;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165244;
			
			public const int abc_popup_background_mtrl_mult = 2131165245;
			
			public const int abc_ratingbar_indicator_material = 2131165246;
			
			public const int abc_ratingbar_material = 2131165247;
			
			public const int abc_ratingbar_small_material = 2131165248;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165249;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165250;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165251;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131165252;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131165253;
			
			public const int abc_seekbar_thumb_material = 2131165254;
			
			public const int abc_seekbar_tick_mark_material = 2131165255;
			
			public const int abc_seekbar_track_material = 2131165256;
			
			public const int abc_spinner_mtrl_am_alpha = 2131165257;
			
			public const int abc_spinner_textfield_background_material = 2131165258;
			
			public const int abc_switch_thumb_material = 2131165259;
			
			public const int abc_switch_track_mtrl_alpha = 2131165260;
			
			public const int abc_tab_indicator_material = 2131165261;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131165262;
			
			public const int abc_text_cursor_material = 2131165263;
			
			public const int abc_text_select_handle_left_mtrl_dark = 2131165264;
			
			public const int abc_text_select_handle_left_mtrl_light = 2131165265;
			
			public const int abc_text_select_handle_middle_mtrl_dark = 2131165266;
			
			public const int abc_text_select_handle_middle_mtrl_light = 2131165267;
			
			public const int abc_text_select_handle_right_mtrl_dark = 2131165268;
			
			public const int abc_text_select_handle_right_mtrl_light = 2131165269;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131165270;
			
			public const int abc_textfield_default_mtrl_alpha = 2131165271;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165272;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131165273;
			
			public const int abc_textfield_search_material = 2131165274;
			
			public const int abc_vector_test = 2131165275;
			
			public const int activity_well = 2131165276;
			
			public const int address = 2131165277;
			
			public const int all_selected = 2131165278;
			
			public const int all_unselected = 2131165279;
			
			public const int app_icon = 2131165280;
			
			public const int arrow_down = 2131165281;
			
			public const int arrow_up = 2131165282;
			
			public const int assessment_icon = 2131165283;
			
			public const int attachment_icon = 2131165284;
			
			public const int Avatar1 = 2131165285;
			
			public const int Avatar10 = 2131165286;
			
			public const int Avatar11 = 2131165287;
			
			public const int Avatar12 = 2131165288;
			
			public const int Avatar13 = 2131165289;
			
			public const int Avatar14 = 2131165290;
			
			public const int Avatar15 = 2131165291;
			
			public const int Avatar16 = 2131165292;
			
			public const int Avatar17 = 2131165293;
			
			public const int Avatar18 = 2131165294;
			
			public const int Avatar19 = 2131165295;
			
			public const int Avatar2 = 2131165296;
			
			public const int Avatar20 = 2131165297;
			
			public const int Avatar21 = 2131165298;
			
			public const int Avatar22 = 2131165299;
			
			public const int Avatar23 = 2131165300;
			
			public const int Avatar24 = 2131165301;
			
			public const int Avatar25 = 2131165302;
			
			public const int Avatar26 = 2131165303;
			
			public const int Avatar27 = 2131165304;
			
			public const int Avatar28 = 2131165305;
			
			public const int Avatar29 = 2131165306;
			
			public const int Avatar3 = 2131165307;
			
			public const int Avatar30 = 2131165308;
			
			public const int Avatar4 = 2131165309;
			
			public const int Avatar5 = 2131165310;
			
			public const int Avatar6 = 2131165311;
			
			public const int Avatar7 = 2131165312;
			
			public const int Avatar8 = 2131165313;
			
			public const int Avatar9 = 2131165314;
			
			public const int avd_hide_password = 2131165315;
			
			public const int avd_show_password = 2131165316;
			
			public const int awful = 2131165317;
			
			public const int awful_bw = 2131165318;
			
			public const int awful_first = 2131165319;
			
			public const int awful_mood = 2131165320;
			
			public const int awful_pain = 2131165321;
			
			public const int awful_sleep = 2131165322;
			
			public const int Bad = 2131165323;
			
			public const int bad_bw = 2131165324;
			
			public const int Bad_first = 2131165325;
			
			public const int billing_financial = 2131165326;
			
			public const int blue_new = 2131165327;
			
			public const int body_review = 2131165328;
			
			public const int btn_checkbox_checked_mtrl = 2131165329;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165330;
			
			public const int btn_checkbox_unchecked_mtrl = 2131165331;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165332;
			
			public const int btn_radio_off_mtrl = 2131165333;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131165334;
			
			public const int btn_radio_on_mtrl = 2131165335;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131165336;
			
			public const int calendar = 2131165337;
			
			public const int calendarNew = 2131165338;
			
			public const int call = 2131165339;
			
			public const int call_agency = 2131165340;
			
			public const int call_client = 2131165341;
			
			public const int camera = 2131165342;
			
			public const int cancel_ic = 2131165343;
			
			public const int caregiver = 2131165344;
			
			public const int caregiver_gray = 2131165345;
			
			public const int caregiver_tab = 2131165346;
			
			public const int careplan_enabled = 2131165347;
			
			public const int careplan_minus = 2131165348;
			
			public const int careplan_nurse = 2131165349;
			
			public const int careplan_plus = 2131165350;
			
			public const int careplan_well = 2131165351;
			
			public const int catheter_care = 2131165352;
			
			public const int changelanguage = 2131165353;
			
			public const int changepasscode = 2131165354;
			
			public const int check_box_Checked = 2131165355;
			
			public const int check_box_unchecked = 2131165356;
			
			public const int check_done = 2131165357;
			
			public const int @checked = 2131165358;
			
			public const int checked_radio = 2131165359;
			
			public const int checkout_well = 2131165360;
			
			public const int clear_button_icon = 2131165361;
			
			public const int client_gray = 2131165362;
			
			public const int client_home_call = 2131165363;
			
			public const int client_info = 2131165364;
			
			public const int client_info_address = 2131165365;
			
			public const int client_info_mail = 2131165366;
			
			public const int client_info_phone = 2131165367;
			
			public const int client_info_relationship = 2131165368;
			
			public const int client_info_responsibility = 2131165369;
			
			public const int clientlists_enabled = 2131165370;
			
			public const int clock = 2131165371;
			
			public const int clock_in_enabled = 2131165372;
			
			public const int close = 2131165373;
			
			public const int close_button = 2131165374;
			
			public const int cognitive = 2131165375;
			
			public const int cognitive_mental = 2131165376;
			
			public const int colr_fifth = 2131165377;
			
			public const int colr_first = 2131165378;
			
			public const int colr_forth = 2131165379;
			
			public const int colr_second = 2131165380;
			
			public const int colr_seven = 2131165381;
			
			public const int colr_six = 2131165382;
			
			public const int colr_third = 2131165383;
			
			public const int com = 2131165384;
			
			public const int common_full_open_on_phone = 2131165385;
			
			public const int common_google_signin_btn_icon_dark = 2131165386;
			
			public const int common_google_signin_btn_icon_dark_focused = 2131165387;
			
			public const int common_google_signin_btn_icon_dark_normal = 2131165388;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2131165389;
			
			public const int common_google_signin_btn_icon_disabled = 2131165390;
			
			public const int common_google_signin_btn_icon_light = 2131165391;
			
			public const int common_google_signin_btn_icon_light_focused = 2131165392;
			
			public const int common_google_signin_btn_icon_light_normal = 2131165393;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2131165394;
			
			public const int common_google_signin_btn_text_dark = 2131165395;
			
			public const int common_google_signin_btn_text_dark_focused = 2131165396;
			
			public const int common_google_signin_btn_text_dark_normal = 2131165397;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2131165398;
			
			public const int common_google_signin_btn_text_disabled = 2131165399;
			
			public const int common_google_signin_btn_text_light = 2131165400;
			
			public const int common_google_signin_btn_text_light_focused = 2131165401;
			
			public const int common_google_signin_btn_text_light_normal = 2131165402;
			
			public const int common_google_signin_btn_text_light_normal_background = 2131165403;
			
			public const int communication = 2131165404;
			
			public const int delete = 2131165405;
			
			public const int delete_icon = 2131165406;
			
			public const int delete_new = 2131165407;
			
			public const int delete_white = 2131165408;
			
			public const int demographics = 2131165409;
			
			public const int description = 2131165410;
			
			public const int design_bottom_navigation_item_background = 2131165411;
			
			public const int design_fab_background = 2131165412;
			
			public const int design_ic_visibility = 2131165413;
			
			public const int design_ic_visibility_off = 2131165414;
			
			public const int design_password_eye = 2131165415;
			
			public const int design_snackbar_background = 2131165416;
			
			public const int digi_sign = 2131165417;
			
			public const int disable_bell = 2131165418;
			
			public const int dropdownbuttonimage = 2131165419;
			
			public const int dx_review = 2131165420;
			
			public const int edit = 2131165421;
			
			public const int edit_profile = 2131165422;
			
			public const int feedbackNew = 2131165423;
			
			public const int fifth = 2131165424;
			
			public const int first = 2131165425;
			
			public const int floater_add_icon = 2131165426;
			
			public const int forth = 2131165427;
			
			public const int friday_selected = 2131165428;
			
			public const int friday_unselected = 2131165429;
			
			public const int future = 2131165430;
			
			public const int gahuman = 2131165431;
			
			public const int good = 2131165432;
			
			public const int good_first = 2131165433;
			
			public const int googleg_disabled_color_18 = 2131165434;
			
			public const int googleg_standard_color_18 = 2131165435;
			
			public const int gray_interaction = 2131165436;
			
			public const int green = 2131165437;
			
			public const int green_circle = 2131165438;
			
			public const int home_calendar = 2131165439;
			
			public const int home_certificate = 2131165440;
			
			public const int home_interaction = 2131165441;
			
			public const int home_openshift = 2131165442;
			
			public const int home_reminders = 2131165443;
			
			public const int house_hold = 2131165444;
			
			public const int human = 2131165445;
			
			public const int ic_arrow_back = 2131165446;
			
			public const int ic_arrow_drop_down = 2131165447;
			
			public const int ic_audiotrack_dark = 2131165448;
			
			public const int ic_audiotrack_light = 2131165449;
			
			public const int ic_calendar_black_24dp = 2131165450;
			
			public const int ic_cancel = 2131165451;
			
			public const int ic_checked_checkbox = 2131165452;
			
			public const int ic_clear_black_24dp = 2131165453;
			
			public const int ic_compose = 2131165454;
			
			public const int ic_dialog_close_dark = 2131165455;
			
			public const int ic_dialog_close_light = 2131165456;
			
			public const int ic_edit_black_24dp = 2131165457;
			
			public const int ic_gallery = 2131165458;
			
			public const int ic_group_collapse_00 = 2131165459;
			
			public const int ic_group_collapse_01 = 2131165460;
			
			public const int ic_group_collapse_02 = 2131165461;
			
			public const int ic_group_collapse_03 = 2131165462;
			
			public const int ic_group_collapse_04 = 2131165463;
			
			public const int ic_group_collapse_05 = 2131165464;
			
			public const int ic_group_collapse_06 = 2131165465;
			
			public const int ic_group_collapse_07 = 2131165466;
			
			public const int ic_group_collapse_08 = 2131165467;
			
			public const int ic_group_collapse_09 = 2131165468;
			
			public const int ic_group_collapse_10 = 2131165469;
			
			public const int ic_group_collapse_11 = 2131165470;
			
			public const int ic_group_collapse_12 = 2131165471;
			
			public const int ic_group_collapse_13 = 2131165472;
			
			public const int ic_group_collapse_14 = 2131165473;
			
			public const int ic_group_collapse_15 = 2131165474;
			
			public const int ic_group_expand_00 = 2131165475;
			
			public const int ic_group_expand_01 = 2131165476;
			
			public const int ic_group_expand_02 = 2131165477;
			
			public const int ic_group_expand_03 = 2131165478;
			
			public const int ic_group_expand_04 = 2131165479;
			
			public const int ic_group_expand_05 = 2131165480;
			
			public const int ic_group_expand_06 = 2131165481;
			
			public const int ic_group_expand_07 = 2131165482;
			
			public const int ic_group_expand_08 = 2131165483;
			
			public const int ic_group_expand_09 = 2131165484;
			
			public const int ic_group_expand_10 = 2131165485;
			
			public const int ic_group_expand_11 = 2131165486;
			
			public const int ic_group_expand_12 = 2131165487;
			
			public const int ic_group_expand_13 = 2131165488;
			
			public const int ic_group_expand_14 = 2131165489;
			
			public const int ic_group_expand_15 = 2131165490;
			
			public const int ic_home = 2131165491;
			
			public const int ic_inbox = 2131165492;
			
			public const int ic_keyboard_arrow_left_black_24dp = 2131165493;
			
			public const int ic_keyboard_arrow_right_black_24dp = 2131165494;
			
			public const int ic_mail = 2131165495;
			
			public const int ic_media_pause_dark = 2131165496;
			
			public const int ic_media_pause_light = 2131165497;
			
			public const int ic_media_play_dark = 2131165498;
			
			public const int ic_media_play_light = 2131165499;
			
			public const int ic_media_stop_dark = 2131165500;
			
			public const int ic_media_stop_light = 2131165501;
			
			public const int ic_menu_arrow_down_black_24dp = 2131165502;
			
			public const int ic_menu_arrow_up_black_24dp = 2131165503;
			
			public const int ic_menu_white = 2131165504;
			
			public const int ic_mr_button_connected_00_dark = 2131165505;
			
			public const int ic_mr_button_connected_00_light = 2131165506;
			
			public const int ic_mr_button_connected_01_dark = 2131165507;
			
			public const int ic_mr_button_connected_01_light = 2131165508;
			
			public const int ic_mr_button_connected_02_dark = 2131165509;
			
			public const int ic_mr_button_connected_02_light = 2131165510;
			
			public const int ic_mr_button_connected_03_dark = 2131165511;
			
			public const int ic_mr_button_connected_03_light = 2131165512;
			
			public const int ic_mr_button_connected_04_dark = 2131165513;
			
			public const int ic_mr_button_connected_04_light = 2131165514;
			
			public const int ic_mr_button_connected_05_dark = 2131165515;
			
			public const int ic_mr_button_connected_05_light = 2131165516;
			
			public const int ic_mr_button_connected_06_dark = 2131165517;
			
			public const int ic_mr_button_connected_06_light = 2131165518;
			
			public const int ic_mr_button_connected_07_dark = 2131165519;
			
			public const int ic_mr_button_connected_07_light = 2131165520;
			
			public const int ic_mr_button_connected_08_dark = 2131165521;
			
			public const int ic_mr_button_connected_08_light = 2131165522;
			
			public const int ic_mr_button_connected_09_dark = 2131165523;
			
			public const int ic_mr_button_connected_09_light = 2131165524;
			
			public const int ic_mr_button_connected_10_dark = 2131165525;
			
			public const int ic_mr_button_connected_10_light = 2131165526;
			
			public const int ic_mr_button_connected_11_dark = 2131165527;
			
			public const int ic_mr_button_connected_11_light = 2131165528;
			
			public const int ic_mr_button_connected_12_dark = 2131165529;
			
			public const int ic_mr_button_connected_12_light = 2131165530;
			
			public const int ic_mr_button_connected_13_dark = 2131165531;
			
			public const int ic_mr_button_connected_13_light = 2131165532;
			
			public const int ic_mr_button_connected_14_dark = 2131165533;
			
			public const int ic_mr_button_connected_14_light = 2131165534;
			
			public const int ic_mr_button_connected_15_dark = 2131165535;
			
			public const int ic_mr_button_connected_15_light = 2131165536;
			
			public const int ic_mr_button_connected_16_dark = 2131165537;
			
			public const int ic_mr_button_connected_16_light = 2131165538;
			
			public const int ic_mr_button_connected_17_dark = 2131165539;
			
			public const int ic_mr_button_connected_17_light = 2131165540;
			
			public const int ic_mr_button_connected_18_dark = 2131165541;
			
			public const int ic_mr_button_connected_18_light = 2131165542;
			
			public const int ic_mr_button_connected_19_dark = 2131165543;
			
			public const int ic_mr_button_connected_19_light = 2131165544;
			
			public const int ic_mr_button_connected_20_dark = 2131165545;
			
			public const int ic_mr_button_connected_20_light = 2131165546;
			
			public const int ic_mr_button_connected_21_dark = 2131165547;
			
			public const int ic_mr_button_connected_21_light = 2131165548;
			
			public const int ic_mr_button_connected_22_dark = 2131165549;
			
			public const int ic_mr_button_connected_22_light = 2131165550;
			
			public const int ic_mr_button_connected_23_dark = 2131165551;
			
			public const int ic_mr_button_connected_23_light = 2131165552;
			
			public const int ic_mr_button_connected_24_dark = 2131165553;
			
			public const int ic_mr_button_connected_24_light = 2131165554;
			
			public const int ic_mr_button_connected_25_dark = 2131165555;
			
			public const int ic_mr_button_connected_25_light = 2131165556;
			
			public const int ic_mr_button_connected_26_dark = 2131165557;
			
			public const int ic_mr_button_connected_26_light = 2131165558;
			
			public const int ic_mr_button_connected_27_dark = 2131165559;
			
			public const int ic_mr_button_connected_27_light = 2131165560;
			
			public const int ic_mr_button_connected_28_dark = 2131165561;
			
			public const int ic_mr_button_connected_28_light = 2131165562;
			
			public const int ic_mr_button_connected_29_dark = 2131165563;
			
			public const int ic_mr_button_connected_29_light = 2131165564;
			
			public const int ic_mr_button_connected_30_dark = 2131165565;
			
			public const int ic_mr_button_connected_30_light = 2131165566;
			
			public const int ic_mr_button_connecting_00_dark = 2131165567;
			
			public const int ic_mr_button_connecting_00_light = 2131165568;
			
			public const int ic_mr_button_connecting_01_dark = 2131165569;
			
			public const int ic_mr_button_connecting_01_light = 2131165570;
			
			public const int ic_mr_button_connecting_02_dark = 2131165571;
			
			public const int ic_mr_button_connecting_02_light = 2131165572;
			
			public const int ic_mr_button_connecting_03_dark = 2131165573;
			
			public const int ic_mr_button_connecting_03_light = 2131165574;
			
			public const int ic_mr_button_connecting_04_dark = 2131165575;
			
			public const int ic_mr_button_connecting_04_light = 2131165576;
			
			public const int ic_mr_button_connecting_05_dark = 2131165577;
			
			public const int ic_mr_button_connecting_05_light = 2131165578;
			
			public const int ic_mr_button_connecting_06_dark = 2131165579;
			
			public const int ic_mr_button_connecting_06_light = 2131165580;
			
			public const int ic_mr_button_connecting_07_dark = 2131165581;
			
			public const int ic_mr_button_connecting_07_light = 2131165582;
			
			public const int ic_mr_button_connecting_08_dark = 2131165583;
			
			public const int ic_mr_button_connecting_08_light = 2131165584;
			
			public const int ic_mr_button_connecting_09_dark = 2131165585;
			
			public const int ic_mr_button_connecting_09_light = 2131165586;
			
			public const int ic_mr_button_connecting_10_dark = 2131165587;
			
			public const int ic_mr_button_connecting_10_light = 2131165588;
			
			public const int ic_mr_button_connecting_11_dark = 2131165589;
			
			public const int ic_mr_button_connecting_11_light = 2131165590;
			
			public const int ic_mr_button_connecting_12_dark = 2131165591;
			
			public const int ic_mr_button_connecting_12_light = 2131165592;
			
			public const int ic_mr_button_connecting_13_dark = 2131165593;
			
			public const int ic_mr_button_connecting_13_light = 2131165594;
			
			public const int ic_mr_button_connecting_14_dark = 2131165595;
			
			public const int ic_mr_button_connecting_14_light = 2131165596;
			
			public const int ic_mr_button_connecting_15_dark = 2131165597;
			
			public const int ic_mr_button_connecting_15_light = 2131165598;
			
			public const int ic_mr_button_connecting_16_dark = 2131165599;
			
			public const int ic_mr_button_connecting_16_light = 2131165600;
			
			public const int ic_mr_button_connecting_17_dark = 2131165601;
			
			public const int ic_mr_button_connecting_17_light = 2131165602;
			
			public const int ic_mr_button_connecting_18_dark = 2131165603;
			
			public const int ic_mr_button_connecting_18_light = 2131165604;
			
			public const int ic_mr_button_connecting_19_dark = 2131165605;
			
			public const int ic_mr_button_connecting_19_light = 2131165606;
			
			public const int ic_mr_button_connecting_20_dark = 2131165607;
			
			public const int ic_mr_button_connecting_20_light = 2131165608;
			
			public const int ic_mr_button_connecting_21_dark = 2131165609;
			
			public const int ic_mr_button_connecting_21_light = 2131165610;
			
			public const int ic_mr_button_connecting_22_dark = 2131165611;
			
			public const int ic_mr_button_connecting_22_light = 2131165612;
			
			public const int ic_mr_button_connecting_23_dark = 2131165613;
			
			public const int ic_mr_button_connecting_23_light = 2131165614;
			
			public const int ic_mr_button_connecting_24_dark = 2131165615;
			
			public const int ic_mr_button_connecting_24_light = 2131165616;
			
			public const int ic_mr_button_connecting_25_dark = 2131165617;
			
			public const int ic_mr_button_connecting_25_light = 2131165618;
			
			public const int ic_mr_button_connecting_26_dark = 2131165619;
			
			public const int ic_mr_button_connecting_26_light = 2131165620;
			
			public const int ic_mr_button_connecting_27_dark = 2131165621;
			
			public const int ic_mr_button_connecting_27_light = 2131165622;
			
			public const int ic_mr_button_connecting_28_dark = 2131165623;
			
			public const int ic_mr_button_connecting_28_light = 2131165624;
			
			public const int ic_mr_button_connecting_29_dark = 2131165625;
			
			public const int ic_mr_button_connecting_29_light = 2131165626;
			
			public const int ic_mr_button_connecting_30_dark = 2131165627;
			
			public const int ic_mr_button_connecting_30_light = 2131165628;
			
			public const int ic_mr_button_disabled_dark = 2131165629;
			
			public const int ic_mr_button_disabled_light = 2131165630;
			
			public const int ic_mr_button_disconnected_dark = 2131165631;
			
			public const int ic_mr_button_disconnected_light = 2131165632;
			
			public const int ic_mr_button_grey = 2131165633;
			
			public const int ic_mtrl_checked_circle = 2131165634;
			
			public const int ic_mtrl_chip_checked_black = 2131165635;
			
			public const int ic_mtrl_chip_checked_circle = 2131165636;
			
			public const int ic_mtrl_chip_close_circle = 2131165637;
			
			public const int ic_notifications = 2131165638;
			
			public const int ic_outbox = 2131165639;
			
			public const int ic_pause = 2131165640;
			
			public const int ic_play = 2131165641;
			
			public const int ic_record = 2131165642;
			
			public const int ic_stop = 2131165643;
			
			public const int ic_unchecked_checkbox = 2131165644;
			
			public const int ic_vol_mute = 2131165645;
			
			public const int ic_vol_type_speaker_dark = 2131165646;
			
			public const int ic_vol_type_speaker_group_dark = 2131165647;
			
			public const int ic_vol_type_speaker_group_light = 2131165648;
			
			public const int ic_vol_type_speaker_light = 2131165649;
			
			public const int ic_vol_type_tv_dark = 2131165650;
			
			public const int ic_vol_type_tv_light = 2131165651;
			
			public const int ic_vol_unmute = 2131165652;
			
			public const int icon_training = 2131165653;
			
			public const int initial_information = 2131165654;
			
			public const int inout = 2131165655;
			
			public const int input_layout_drop_down_icon = 2131165656;
			
			public const int inputlayout_togglecollapseicon = 2131165657;
			
			public const int inputlayout_togglevisibleicon = 2131165658;
			
			public const int interaction_client = 2131165659;
			
			public const int interaction_home = 2131165660;
			
			public const int interaction_prospect = 2131165661;
			
			public const int inviteFriendsNew = 2131165662;
			
			public const int iv_therapy = 2131165663;
			
			public const int left_feedback = 2131165664;
			
			public const int left_invite_friends = 2131165665;
			
			public const int left_logout = 2131165666;
			
			public const int left_messages = 2131165667;
			
			public const int left_setting = 2131165668;
			
			public const int left_switchagency = 2131165669;
			
			public const int left_take_tour = 2131165670;
			
			public const int MaterialActivityIndicatorBackground = 2131165671;
			
			public const int MaterialProgressBar = 2131165672;
			
			public const int medication_mgmt = 2131165673;
			
			public const int meh = 2131165674;
			
			public const int meh_bw = 2131165675;
			
			public const int meh_first = 2131165676;
			
			public const int message = 2131165677;
			
			public const int monday_selected = 2131165678;
			
			public const int monday_unselected = 2131165679;
			
			public const int mr_button_connected_dark = 2131165680;
			
			public const int mr_button_connected_light = 2131165681;
			
			public const int mr_button_connecting_dark = 2131165682;
			
			public const int mr_button_connecting_light = 2131165683;
			
			public const int mr_button_dark = 2131165684;
			
			public const int mr_button_dark_static = 2131165685;
			
			public const int mr_button_light = 2131165686;
			
			public const int mr_button_light_static = 2131165687;
			
			public const int mr_cast_checkbox = 2131165688;
			
			public const int mr_cast_group_seekbar_track = 2131165689;
			
			public const int mr_cast_mute_button = 2131165690;
			
			public const int mr_cast_route_seekbar_track = 2131165691;
			
			public const int mr_cast_stop = 2131165692;
			
			public const int mr_cast_thumb = 2131165693;
			
			public const int mr_dialog_close_dark = 2131165694;
			
			public const int mr_dialog_close_light = 2131165695;
			
			public const int mr_dialog_material_background_dark = 2131165696;
			
			public const int mr_dialog_material_background_light = 2131165697;
			
			public const int mr_group_collapse = 2131165698;
			
			public const int mr_group_expand = 2131165699;
			
			public const int mr_media_pause_dark = 2131165700;
			
			public const int mr_media_pause_light = 2131165701;
			
			public const int mr_media_play_dark = 2131165702;
			
			public const int mr_media_play_light = 2131165703;
			
			public const int mr_media_stop_dark = 2131165704;
			
			public const int mr_media_stop_light = 2131165705;
			
			public const int mr_vol_type_audiotrack_dark = 2131165706;
			
			public const int mr_vol_type_audiotrack_light = 2131165707;
			
			public const int msg_delte_checked = 2131165708;
			
			public const int mtrl_dialog_background = 2131165709;
			
			public const int mtrl_dropdown_arrow = 2131165710;
			
			public const int mtrl_ic_arrow_drop_down = 2131165711;
			
			public const int mtrl_ic_arrow_drop_up = 2131165712;
			
			public const int mtrl_ic_cancel = 2131165713;
			
			public const int mtrl_ic_error = 2131165714;
			
			public const int mtrl_popupmenu_background = 2131165715;
			
			public const int mtrl_popupmenu_background_dark = 2131165716;
			
			public const int mtrl_tabs_default_indicator = 2131165717;
			
			public const int n_allergies = 2131165718;
			
			public const int n_appearance = 2131165719;
			
			public const int n_cardiovascular = 2131165720;
			
			public const int n_clientsign = 2131165721;
			
			public const int n_diagnosis = 2131165722;
			
			public const int n_dme = 2131165723;
			
			public const int n_ent = 2131165724;
			
			public const int n_events = 2131165725;
			
			public const int n_eyes = 2131165726;
			
			public const int n_gastrointestinal = 2131165727;
			
			public const int n_genitourinary = 2131165728;
			
			public const int n_household_tasks = 2131165729;
			
			public const int N_Initial_Information = 2131165730;
			
			public const int n_limitations = 2131165731;
			
			public const int n_med_list = 2131165732;
			
			public const int n_medical_pay = 2131165733;
			
			public const int N_Medical_Treatments = 2131165734;
			
			public const int n_medication_changes = 2131165735;
			
			public const int n_mental = 2131165736;
			
			public const int n_mobility_adls = 2131165737;
			
			public const int n_mobility_task = 2131165738;
			
			public const int n_mouth = 2131165739;
			
			public const int n_neurological = 2131165740;
			
			public const int n_pharmacy = 2131165741;
			
			public const int n_pulmonary = 2131165742;
			
			public const int n_review = 2131165743;
			
			public const int n_schedule = 2131165744;
			
			public const int N_signature = 2131165745;
			
			public const int n_skin = 2131165746;
			
			public const int n_speech = 2131165747;
			
			public const int n_surgery = 2131165748;
			
			public const int n_treatment = 2131165749;
			
			public const int navigation_empty_icon = 2131165750;
			
			public const int NC_bloodPrs = 2131165751;
			
			public const int need_progress = 2131165752;
			
			public const int new_certification = 2131165753;
			
			public const int new_drop_down = 2131165754;
			
			public const int new_drop_up = 2131165755;
			
			public const int notification_action_background = 2131165756;
			
			public const int notification_bg = 2131165757;
			
			public const int notification_bg_low = 2131165758;
			
			public const int notification_bg_low_normal = 2131165759;
			
			public const int notification_bg_low_pressed = 2131165760;
			
			public const int notification_bg_normal = 2131165761;
			
			public const int notification_bg_normal_pressed = 2131165762;
			
			public const int notification_icon = 2131165763;
			
			public const int notification_icon_background = 2131165764;
			
			public const int notification_template_icon_bg = 2131165765;
			
			public const int notification_template_icon_low_bg = 2131165766;
			
			public const int notification_tile_bg = 2131165767;
			
			public const int notify_panel_notification_icon_bg = 2131165768;
			
			public const int NU_Advance_Directive = 2131165769;
			
			public const int NU_ambulation = 2131165770;
			
			public const int NU_Appearance = 2131165771;
			
			public const int NU_arrowRight = 2131165772;
			
			public const int nu_blood_pressure = 2131165773;
			
			public const int NU_Cardio_Pulmonary = 2131165774;
			
			public const int nu_caredetails = 2131165775;
			
			public const int nu_caretasks = 2131165776;
			
			public const int NU_check_box_Checked = 2131165777;
			
			public const int NU_check_box_Unchecked = 2131165778;
			
			public const int NU_checked_radio = 2131165779;
			
			public const int nu_condition_of_home = 2131165780;
			
			public const int NU_Consents = 2131165781;
			
			public const int NU_Demographics = 2131165782;
			
			public const int NU_Digestion = 2131165783;
			
			public const int NU_disaster = 2131165784;
			
			public const int NU_discharge = 2131165785;
			
			public const int NU_Emergency_Contacts = 2131165786;
			
			public const int nu_empcognitive = 2131165787;
			
			public const int NU_EmployeeEvaluation = 2131165788;
			
			public const int NU_empNutrition = 2131165789;
			
			public const int NU_empVitals = 2131165790;
			
			public const int NU_Events = 2131165791;
			
			public const int NU_Examination = 2131165792;
			
			public const int NU_Falls = 2131165793;
			
			public const int nu_glucose = 2131165794;
			
			public const int NU_Goals = 2131165795;
			
			public const int NU_Habits = 2131165796;
			
			public const int NU_Head_Skin = 2131165797;
			
			public const int NU_History = 2131165798;
			
			public const int NU_Home_Environment = 2131165799;
			
			public const int NU_Hospital = 2131165800;
			
			public const int NU_Hospitalization = 2131165801;
			
			public const int NU_Household_Tasks = 2131165802;
			
			public const int nu_keeping = 2131165803;
			
			public const int NU_Medical_Contacts = 2131165804;
			
			public const int NU_Medical_Pay = 2131165805;
			
			public const int NU_Medical_Treatments = 2131165806;
			
			public const int NU_Medication = 2131165807;
			
			public const int NU_Medication_Changes = 2131165808;
			
			public const int nu_mobility = 2131165809;
			
			public const int NU_Nationality_Religion = 2131165810;
			
			public const int NU_noRadio = 2131165811;
			
			public const int NU_nurseAssess_Head = 2131165812;
			
			public const int NU_Nutrition = 2131165813;
			
			public const int NU_Pain = 2131165814;
			
			public const int NU_Pcare_task = 2131165815;
			
			public const int NU_Pharmacy = 2131165816;
			
			public const int NU_Policies = 2131165817;
			
			public const int NU_Primary_Physician = 2131165818;
			
			public const int NU_print_summary = 2131165819;
			
			public const int NU_printer = 2131165820;
			
			public const int NU_Private_Pay = 2131165821;
			
			public const int nu_pulse = 2131165822;
			
			public const int nu_pulseox = 2131165823;
			
			public const int NU_radio_unchecked = 2131165824;
			
			public const int nu_respirations = 2131165825;
			
			public const int NU_Review_Signature = 2131165826;
			
			public const int nu_safety_measure = 2131165827;
			
			public const int NU_Satisfaction = 2131165828;
			
			public const int NU_Schedule = 2131165829;
			
			public const int nu_service = 2131165830;
			
			public const int nu_signature = 2131165831;
			
			public const int nu_skilled_nursing = 2131165832;
			
			public const int nu_skills_observation = 2131165833;
			
			public const int NU_superVisit_Head = 2131165834;
			
			public const int NU_Surgery = 2131165835;
			
			public const int NU_Teaching = 2131165836;
			
			public const int NU_Telephone_Use = 2131165837;
			
			public const int nu_temperature = 2131165838;
			
			public const int NU_Transportation = 2131165839;
			
			public const int NU_Unauthorized_Contacts = 2131165840;
			
			public const int NU_Vitals = 2131165841;
			
			public const int nu_weight = 2131165842;
			
			public const int num0 = 2131165843;
			
			public const int num1 = 2131165844;
			
			public const int num2 = 2131165845;
			
			public const int num3 = 2131165846;
			
			public const int num4 = 2131165847;
			
			public const int num5 = 2131165848;
			
			public const int num6 = 2131165849;
			
			public const int num7 = 2131165850;
			
			public const int num8 = 2131165851;
			
			public const int num9 = 2131165852;
			
			public const int ostomy_care = 2131165853;
			
			public const int pain_well = 2131165854;
			
			public const int painbody = 2131165855;
			
			public const int physical_sign = 2131165856;
			
			public const int printer = 2131165857;
			
			public const int prn_selected = 2131165858;
			
			public const int prn_unselected = 2131165859;
			
			public const int prospect = 2131165860;
			
			public const int prospect_address_complete = 2131165861;
			
			public const int prospect_address_disable = 2131165862;
			
			public const int prospect_gray = 2131165863;
			
			public const int prospect_medicaid_complete = 2131165864;
			
			public const int prospect_medicaid_disable = 2131165865;
			
			public const int prospect_other_info_complete = 2131165866;
			
			public const int prospect_other_info_disable = 2131165867;
			
			public const int prospect_profile = 2131165868;
			
			public const int rad_bw = 2131165869;
			
			public const int radnew = 2131165870;
			
			public const int rating = 2131165871;
			
			public const int recent_events = 2131165872;
			
			public const int record_blood = 2131165873;
			
			public const int record_glucose = 2131165874;
			
			public const int record_weight = 2131165875;
			
			public const int Recurrence = 2131165876;
			
			public const int reminder = 2131165877;
			
			public const int reminder_icon = 2131165878;
			
			public const int @remove = 2131165879;
			
			public const int respiration = 2131165880;
			
			public const int responsible_payer = 2131165881;
			
			public const int satisfaction = 2131165882;
			
			public const int saturday_selected = 2131165883;
			
			public const int saturday_unselected = 2131165884;
			
			public const int schedule = 2131165885;
			
			public const int send_message = 2131165886;
			
			public const int sfclosebutton = 2131165887;
			
			public const int shift_notes = 2131165888;
			
			public const int shift_status = 2131165889;
			
			public const int shiftdetails = 2131165890;
			
			public const int signature = 2131165891;
			
			public const int signature_pad_background = 2131165892;
			
			public const int skilledns_tab = 2131165893;
			
			public const int skills_observation = 2131165894;
			
			public const int smile = 2131165895;
			
			public const int smile_first = 2131165896;
			
			public const int splash_logo = 2131165897;
			
			public const int start_convo = 2131165898;
			
			public const int start_Open = 2131165899;
			
			public const int start_upcoming = 2131165900;
			
			public const int styleinfo = 2131165901;
			
			public const int sunday_selected = 2131165902;
			
			public const int sunday_unselected = 2131165903;
			
			public const int super_vitals = 2131165904;
			
			public const int supervisit_Home = 2131165905;
			
			public const int sv_start = 2131165906;
			
			public const int sv_starts = 2131165907;
			
			public const int tab_checked = 2131165908;
			
			public const int tab_unchecked = 2131165909;
			
			public const int tags = 2131165910;
			
			public const int takeTourNew = 2131165911;
			
			public const int task_select_yes = 2131165912;
			
			public const int taskno = 2131165913;
			
			public const int tasknot = 2131165914;
			
			public const int taskyes = 2131165915;
			
			public const int temperature = 2131165916;
			
			public const int test_custom_background = 2131165917;
			
			public const int thursday_selected = 2131165918;
			
			public const int thursday_unselected = 2131165919;
			
			public const int tooltip_frame_dark = 2131165920;
			
			public const int tooltip_frame_light = 2131165921;
			
			public const int training = 2131165922;
			
			public const int transport = 2131165923;
			
			public const int tuesday_selected = 2131165924;
			
			public const int tuesday_unselected = 2131165925;
			
			public const int user = 2131165926;
			
			public const int user_reminder = 2131165927;
			
			public const int view_report = 2131165928;
			
			public const int vitals_well = 2131165929;
			
			public const int wednesday_selected = 2131165930;
			
			public const int wednesday_unselected = 2131165931;
			
			public const int wound_care = 2131165932;
			
			public const int caryfylog1 = 2131165933;
		}
		
		public partial class Layout {
			
			public const int Tabbar = 2131427420;
			
			public const int Toolbar = 2131427421;
		}
		
		public partial class String {
			
			public const int channel_description = 2131623972;
			
			public const int NOTIFICATION_CHANNE_NAME = 2131623973;
		}
		
		public partial class Style {
			
			public const int MainTheme = 2131689730;
		}
	}
}
#pragma warning restore 1591
