/*
 * Opens the messaging app with the given number filled in as the recipient.
 */
using System;
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.OpenSms))]
namespace AlteDor.Droid.Utility.Implementation
{
    class OpenSms :IOpenSms
    {
        public void send(string number)
        {
            // For example, "123" becomes "smsto:123"; ActionSendto opens a draft and does not send
            // a message.
            number = "smsto:" + number;
            Android.Content.Intent smsIntent = new Android.Content.Intent(Android.Content.Intent.ActionSendto);
            smsIntent.SetData(Android.Net.Uri.Parse(number));
            Forms.Context.StartActivity(smsIntent);

        }
    }
}
