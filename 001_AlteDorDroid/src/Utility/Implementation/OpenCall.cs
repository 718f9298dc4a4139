/*
 * Starts a phone call to the given number through an Android intent.
 */
using System;
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;


[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.OpenCall))]
namespace AlteDor.Droid.Utility.Implementation
{
    class OpenCall : IOpenCall
    {
        public void call(string number)
        {
            // For example, "123" becomes "tel:123"; ActionCall places the call rather than just
            // opening the dialer.
            number = "tel:" + number;
            Android.Content.Intent callIntent = new Android.Content.Intent(Android.Content.Intent.ActionCall);
            callIntent.SetData(Android.Net.Uri.Parse(number));
            Forms.Context.StartActivity(callIntent);

        }
    }
}
