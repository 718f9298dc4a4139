#pragma warning disable 1591

namespace AlteDor.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
			global::Acr.Support.Android.Resource.String.ApplicationName = global::AlteDor.Droid.Resource.String.ApplicationName;
			global::Acr.Support.Android.Resource.String.Hello = global::AlteDor.Droid.Resource.String.Hello;
			global::AndroidHUD.Resource.Attribute.ahBarColor = global::AlteDor.Droid.Resource.Attribute.ahBarColor;
			global::AndroidHUD.Resource.Attribute.ahBarLength = global::AlteDor.Droid.Resource.Attribute.ahBarLength;
			global::AndroidHUD.Resource.Attribute.ahBarWidth = global::AlteDor.Droid.Resource.Attribute.ahBarWidth;
			global::AndroidHUD.Resource.Attribute.ahCircleColor = global::AlteDor.Droid.Resource.Attribute.ahCircleColor;
			global::AndroidHUD.Resource.Attribute.ahDelayMillis = global::AlteDor.Droid.Resource.Attribute.ahDelayMillis;
			global::AndroidHUD.Resource.Attribute.ahRadius = global::AlteDor.Droid.Resource.Attribute.ahRadius;
			global::AndroidHUD.Resource.Attribute.ahRimColor = global::AlteDor.Droid.Resource.Attribute.ahRimColor;
			global::AndroidHUD.Resource.Attribute.ahRimWidth = global::AlteDor.Droid.Resource.Attribute.ahRimWidth;
			global::AndroidHUD.Resource.Attribute.ahSpinSpeed = global::AlteDor.Droid.Resource.Attribute.ahSpinSpeed;
			global::AndroidHUD.Resource.Attribute.ahText = global::AlteDor.Droid.Resource.Attribute.ahText;
			global::AndroidHUD.Resource.Attribute.ahTextColor = global::AlteDor.Droid.Resource.Attribute.ahTextColor;
			global::AndroidHUD.Resource.Attribute.ahTextSize = global::AlteDor.Droid.Resource.Attribute.ahTextSize;
			global::AndroidHUD.Resource.Drawable.ic_errorstatus = global::AlteDor.Droid.Resource.Drawable.ic_errorstatus;
			global::AndroidHUD.Resource.Drawable.ic_successstatus = global::AlteDor.Droid.Resource.Drawable.ic_successstatus;
			global::AndroidHUD.Resource.Drawable.roundedbg = global::AlteDor.Droid.Resource.Drawable.roundedbg;
			global::AndroidHUD.Resource.Drawable.roundedbgdark = global::AlteDor.Droid.Resource.Drawable.roundedbgdark;
			global::AndroidHUD.Resource.Id.loadingImage = global::AlteDor.Droid.Resource.Id.loadingImage;
			global::AndroidHUD.Resource.Id.loadingProgressBar = global::AlteDor.Droid.Resource.Id.loadingProgressBar;
			global::AndroidHUD.Resource.Id.loadingProgressWheel = global::AlteDor.Droid.Resource.Id.loadingProgressWheel;
			global::AndroidHUD.Resource.Id.textViewStatus = global::AlteDor.Droid.Resource.Id.textViewStatus;
			global::AndroidHUD.Resource.Layout.loading = global::AlteDor.Droid.Resource.Layout.loading;
			global::AndroidHUD.Resource.Layout.loadingimage = global::AlteDor.Droid.Resource.Layout.loadingimage;
			global::AndroidHUD.Resource.Layout.loadingprogress = global::AlteDor.Droid.Resource.Layout.loadingprogress;
			global::AndroidHUD.Resource.String.library_name = global::AlteDor.Droid.Resource.String.library_name;
			global::AndroidHUD.Resource.Styleable.ProgressWheel = global::AlteDor.Droid.Resource.Styleable.ProgressWheel;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahBarColor = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahBarColor;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahBarLength = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahBarLength;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahBarWidth = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahBarWidth;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahCircleColor = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahCircleColor;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahDelayMillis = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahDelayMillis;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahRadius = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahRadius;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahRimColor = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahRimColor;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahRimWidth = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahRimWidth;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahSpinSpeed = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahSpinSpeed;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahText = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahText;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahTextColor = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahTextColor;
			global::AndroidHUD.Resource.Styleable.ProgressWheel_ahTextSize = global::AlteDor.Droid.Resource.Styleable.ProgressWheel_ahTextSize;
			global::ModernHttpClient.Resource.String.library_name = global::AlteDor.Droid.Resource.String.library_name;
			global::PCLCrypto.Resource.String.ApplicationName = global::AlteDor.Droid.Resource.String.ApplicationName;
			global::PCLCrypto.Resource.String.Hello = global::AlteDor.Droid.Resource.String.Hello;
			global::Splat.Resource.String.library_name = global::AlteDor.Droid.Resource.String.library_name;
			global::TwinTechsLib.Droid.Resource.String.ApplicationName = global::AlteDor.Droid.Resource.String.ApplicationName;
			global::TwinTechsLib.Droid.Resource.String.Hello = global::AlteDor.Droid.Resource.String.Hello;
			global::TwinTechsLib.Droid.Resource.String.library_name = global::AlteDor.Droid.Resource.String.library_name;
			global::ZXing.Mobile.Resource.Id.contentFrame = global::AlteDor.Droid.Resource.Id.contentFrame;
			global::ZXing.Mobile.Resource.Layout.zxingscanneractivitylayout = global::AlteDor.Droid.Resource.Layout.zxingscanneractivitylayout;
			global::ZXing.Mobile.Resource.Layout.zxingscannerfragmentlayout = global::AlteDor.Droid.Resource.Layout.zxingscannerfragmentlayout;
		}
		
		public partial class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
			
			// aapt resource value: 0x7f010003
			public const int ahBarColor = 2130771971;
			
			// aapt resource value: 0x7f01000b
			public const int ahBarLength = 2130771979;
			
			// aapt resource value: 0x7f01000a
			public const int ahBarWidth = 2130771978;
			
			// aapt resource value: 0x7f010008
			public const int ahCircleColor = 2130771976;
			
			// aapt resource value: 0x7f010007
			public const int ahDelayMillis = 2130771975;
			
			// aapt resource value: 0x7f010009
			public const int ahRadius = 2130771977;
			
			// aapt resource value: 0x7f010004
			public const int ahRimColor = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int ahRimWidth = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int ahSpinSpeed = 2130771974;
			
			// aapt resource value: 0x7f010000
			public const int ahText = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int ahTextColor = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int ahTextSize = 2130771970;
		}
		
		public partial class Color
		{
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
			
			// aapt resource value: 0x7f060000
			public const int actionBarBackgroundColor = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int actionBarTextColor = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int black = 2131099650;
		}
		
		public partial class Drawable
		{
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
			
			// aapt resource value: 0x7f020000
			public const int bank1 = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int bank10 = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int bank11 = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int bank12 = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int bank13 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int bank14 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int bank15 = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int bank16 = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int bank17 = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int bank18 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int bank19 = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int bank2 = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int bank20 = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int bank21 = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int bank22 = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int bank23 = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int bank24 = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int bank25 = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int bank26 = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int bank27 = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int bank28 = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int bank29 = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int bank3 = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int bank30 = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int bank31 = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int bank32 = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int bank34 = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int bank35 = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int bank37 = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int bank38 = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int bank39 = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int bank4 = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int bank40 = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int bank5 = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int bank6 = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int bank8 = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int bank9 = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int Border = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int btn_radio = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int close = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int hamrah = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int ic_AcService = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int ic_Add = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int ic_archive = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int ic_arrow = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int ic_bill = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int ic_bill_ab = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int ic_bill_bargh = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int ic_bill_gaaz = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int ic_bill_hamrah = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int ic_bill_mokhaberat = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int ic_bill_shahrdari = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int ic_calculator = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int ic_Calendar = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int ic_Calendar_Red = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int ic_card2 = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int ic_charity2 = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int ic_charj2 = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int ic_Chart = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int ic_cheque2 = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int ic_close = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int ic_Currency = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int ic_Currency2 = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int ic_DepositType = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int ic_Details = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int ic_error = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int ic_errorstatus = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int ic_Filter = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int ic_help = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int ic_home = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int ic_info = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int ic_info2 = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int ic_location = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int ic_lock = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int ic_logout = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int ic_LostCards = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int ic_map = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int ic_map2 = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int ic_belroro = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int ic_BelroroBank = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int ic_Menu = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int ic_Ok = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int ic_Refresh = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int ic_search = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int ic_setting = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int ic_setting2 = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int ic_share = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int ic_shetabi = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int ic_successstatus = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int ic_tashilat = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int ic_Time = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int ic_Transfer = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int ic_value = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int iclabel = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int icon = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int irancel = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int lockk = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int main_banner = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int belroro = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int RedBorder = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int rightel = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int roundedbg = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int roundedbgdark = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int social = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int splash = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int talia = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int wallpaper = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int YellowBorder = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int altedor_logo = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int mobile_logo = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int Music = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int MainEntry = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int password_icon = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int username_icon = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int ico_page_select = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int Radio_normal = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int TxtBlack = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int TxtRed = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int TxtYellow = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int pass4 = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int UserIcon_2 = 2130837624;
		}
		
		public partial class Id
		{
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
			
			// aapt resource value: 0x7f080004
			public const int contentFrame = 2131230724;
			
			// aapt resource value: 0x7f080002
			public const int loadingImage = 2131230722;
			
			// aapt resource value: 0x7f080000
			public const int loadingProgressBar = 2131230720;
			
			// aapt resource value: 0x7f080003
			public const int loadingProgressWheel = 2131230723;
			
			// aapt resource value: 0x7f080001
			public const int textViewStatus = 2131230721;
		}
		
		public partial class Layout
		{
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
			
			// aapt resource value: 0x7f030000
			public const int loading = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int loadingimage = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int loadingprogress = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int zxingscanneractivitylayout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int zxingscannerfragmentlayout = 2130903044;
		}
		
		public partial class String
		{
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
			
			// aapt resource value: 0x7f050002
			public const int ApplicationName = 2131034114;
			
			// aapt resource value: 0x7f050001
			public const int Hello = 2131034113;
			
			// aapt resource value: 0x7f050004
			public const int app_name = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int auth_type = 2131034117;
			
			// aapt resource value: 0x7f050003
			public const int hello = 2131034115;
			
			// aapt resource value: 0x7f050000
			public const int library_name = 2131034112;
		}
		
		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
			
			// aapt resource value: 0x7f070003
			public const int CustomTabWidget = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int CustomTabWidgetText = 2131165188;
			
			// aapt resource value: 0x7f07000d
			public const int Custome_ButtonBar_AlertDialog = 2131165197;
			
			// aapt resource value: 0x7f070008
			public const int Custome_TitleStyle = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int DialogWindowTitle_Holo = 2131165193;
			
			// aapt resource value: 0x7f07000e
			public const int MyAlertDialogStyle = 2131165198;
			
			// aapt resource value: 0x7f070000
			public const int MyTheme = 2131165184;
			
			// aapt resource value: 0x7f070002
			public const int MyTheme_ActionBar_TitleTextStyle = 2131165186;
			
			// aapt resource value: 0x7f070001
			public const int MyTheme_ActionBarStyle = 2131165185;
			
			// aapt resource value: 0x7f07000c
			public const int TextAppearance_Custome_DialogButton = 2131165196;
			
			// aapt resource value: 0x7f07000a
			public const int TextAppearance_Custome_DialogWindowTitle = 2131165194;
			
			// aapt resource value: 0x7f070005
			public const int Theme_Splash2 = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int Theme_SplashTransparent = 2131165190;
			
			// aapt resource value: 0x7f07000b
			public const int Widget_Custome_Button_Borderless = 2131165195;
			
			// aapt resource value: 0x7f070007
			public const int YourAlertDialogTheme = 2131165191;
		}
		
		public partial class Xml
		{
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
			
			// aapt resource value: 0x7f040000
			public const int authenticator = 2130968576;
		}
		
		public partial class Styleable
		{
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
			
			public static int[] ProgressWheel = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979};
			// aapt resource value: 3
			public const int ProgressWheel_ahBarColor = 3;
			
			// aapt resource value: 11
			public const int ProgressWheel_ahBarLength = 11;
			
			// aapt resource value: 10
			public const int ProgressWheel_ahBarWidth = 10;
			
			// aapt resource value: 8
			public const int ProgressWheel_ahCircleColor = 8;
			
			// aapt resource value: 7
			public const int ProgressWheel_ahDelayMillis = 7;
			
			// aapt resource value: 9
			public const int ProgressWheel_ahRadius = 9;
			
			// aapt resource value: 4
			public const int ProgressWheel_ahRimColor = 4;
			
			// aapt resource value: 5
			public const int ProgressWheel_ahRimWidth = 5;
			
			// aapt resource value: 6
			public const int ProgressWheel_ahSpinSpeed = 6;
			
			// aapt resource value: 0
			public const int ProgressWheel_ahText = 0;
			
			// aapt resource value: 1
			public const int ProgressWheel_ahTextColor = 1;
			
			// aapt resource value: 2
			public const int ProgressWheel_ahTextSize = 2;
		}
	}
}
#pragma warning restore 1591
