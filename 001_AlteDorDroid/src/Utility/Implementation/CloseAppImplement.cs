/*
 * Ends the app at once by killing its own process, found by its process id.
 */
[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.CloseAppImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class CloseAppImplement : AlteDor.Utility.Interfaces.ICloseApp
    {

        public void Close()
        {

            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }


    }
}
