/*
 * Opens a URL in whatever app handles its scheme, such as a browser for http links.
 */
using System;
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.OpenLinkImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class OpenLinkImplement :AlteDor.Utility.Interfaces.IOpenLink
    {
        public void open(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            // This starts the activity from the static MainActivity.mContext, which must already
            // be set.
            MainActivity.mContext.StartActivity(intent);
        }
    }
}
