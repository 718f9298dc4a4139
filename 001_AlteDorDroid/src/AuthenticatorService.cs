/*
 * Runs in its own ":auth" process and gives the system the binder of a single Authenticator,
 * created lazily with the application context, when bound with the account authenticator action.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace AlteDor.Droid
{
    [Android.App.Service(Exported = true, Process = ":auth")]
    [MetaData("android.accounts.AccountAuthenticator", Resource = "@xml/authenticator")]
    [IntentFilter(new string[] { "android.accounts.AccountAuthenticator" })]
    class AuthenticatorService : Service
    {
        Authenticator authenticator;

        Authenticator getAuthenticator()
        {
            if (authenticator == null)
                authenticator = new Authenticator(Android.App.Application.Context);
            return authenticator;
        }

        public override IBinder OnBind(Intent intent)
        {
            IBinder iBinder = null;
            // Other actions get a null binder, so the bind does not connect; a null Action throws
            // here.
            if (intent.Action.Equals("android.accounts.AccountAuthenticator"))
                iBinder = getAuthenticator().IBinder;
            return iBinder;
        }
    }
}
