// Stand-in for the Resource classes in the Android builds of the app's libraries (Acr.UserDialogs' Acr.Support.Android,
// AndHUD, ModernHttpClient, PCLCrypto, Splat, TwinTechsLib). On a device the app's Resource.UpdateIdValues copies
// its resource ids into these fields; nothing else reads them here.
#pragma warning disable 1591
namespace Acr.Support.Android
{
    public partial class Resource
    {
        public partial class String
        {
            /// <summary>
            /// Every id field in this file stays 0 here, while in each library's own build it holds
            /// a generated resource id.
            /// </summary>
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
namespace AndroidHUD
{
    public partial class Resource
    {
        public partial class Attribute
        {
            public static int ahBarColor;
            public static int ahBarLength;
            public static int ahBarWidth;
            public static int ahCircleColor;
            public static int ahDelayMillis;
            public static int ahRadius;
            public static int ahRimColor;
            public static int ahRimWidth;
            public static int ahSpinSpeed;
            public static int ahText;
            public static int ahTextColor;
            public static int ahTextSize;
        }
        public partial class Drawable
        {
            public static int ic_errorstatus;
            public static int ic_successstatus;
            public static int roundedbg;
            public static int roundedbgdark;
        }
        public partial class Id
        {
            public static int loadingImage;
            public static int loadingProgressBar;
            public static int loadingProgressWheel;
            public static int textViewStatus;
        }
        public partial class Layout
        {
            public static int loading;
            public static int loadingimage;
            public static int loadingprogress;
        }
        public partial class String
        {
            public static int library_name;
        }
        public partial class Styleable
        {
            /// <summary>
            /// Here this is twelve zeros, while the library's own array holds the ids of the
            /// ProgressWheel attributes.
            /// </summary>
            public static int[] ProgressWheel = new int[12];
            public static int ProgressWheel_ahBarColor;
            public static int ProgressWheel_ahBarLength;
            public static int ProgressWheel_ahBarWidth;
            public static int ProgressWheel_ahCircleColor;
            public static int ProgressWheel_ahDelayMillis;
            public static int ProgressWheel_ahRadius;
            public static int ProgressWheel_ahRimColor;
            public static int ProgressWheel_ahRimWidth;
            public static int ProgressWheel_ahSpinSpeed;
            public static int ProgressWheel_ahText;
            public static int ProgressWheel_ahTextColor;
            public static int ProgressWheel_ahTextSize;
        }
    }
}
namespace ModernHttpClient
{
    public partial class Resource
    {
        public partial class String
        {
            public static int library_name;
        }
    }
}
namespace PCLCrypto
{
    public partial class Resource
    {
        public partial class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
namespace Splat
{
    public partial class Resource
    {
        public partial class String
        {
            public static int library_name;
        }
    }
}
namespace TwinTechsLib.Droid
{
    public partial class Resource
    {
        public partial class String
        {
            public static int ApplicationName;
            public static int Hello;
            public static int library_name;
        }
    }
}
