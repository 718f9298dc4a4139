/*
 * Returns the app's integer versionCode, read from the package manager.
 */
using AlteDor.Droid.Utility.Services;
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.GetVersionCodeImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class GetVersionCodeImplement :  AlteDor.Utility.Interfaces.IGetVersionCode
    {

        public int get()
        {
            
            // This uses the static MainActivity.mContext, so it must already be set when get is
            // called.
            Android.Content.PM.PackageManager manager = MainActivity.mContext.PackageManager;
            Android.Content.PM.PackageInfo info = manager.GetPackageInfo(MainActivity.mContext.PackageName, 0);
            return info.VersionCode;
        }

    }
}
