/*
 * Opens the system screen for location settings so the user can switch location on.
 */
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.OpenGpsSettingImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class OpenGpsSettingImplement :IOpenGpsSetting
    {
        public void open()
        {
                Android.Content.Intent callGPSSettingIntent = new Android.Content.Intent(
                        Android.Provider.Settings.ActionLocationSourceSettings);
                // This uses Forms.Context to start the activity.
                Forms.Context.StartActivity(callGPSSettingIntent);
        }
    }
}
