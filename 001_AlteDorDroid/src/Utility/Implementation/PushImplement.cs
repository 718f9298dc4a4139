/*
 * Checks PushService.isRunning and, when it is false, calls startService on a new Java thread so
 * the caller is not blocked.
 */
using System.Text; using Xamarin.Forms;
using AlteDor.Utility.Interfaces;
using System.Threading;


[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.PushImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class PushImplement:AlteDor.Utility.Interfaces.IPush
    {
        private Android.Content.Context mContext;

        public void get()
        {
            // The application context is stored again on every call to get.
            mContext=Android.App.Application.Context;
            // When the service already reports that it is running, no thread is started.
            if (!Droid.Utility.Services.PushService.isRunning)
                 {
                        new Java.Lang.Thread(() =>
                        {
                            startService();
                        }).Start();
                    }
        }

        public void startService()
        {
        }
    }
}
