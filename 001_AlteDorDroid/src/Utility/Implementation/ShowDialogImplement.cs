using System;
using Android.App;
using Android.Content;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.ShowDialogImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    /// <summary>
    /// Native dialogs: the disable message ends the app on its button; the update message offers the update link.
    /// </summary>
    class ShowDialogImplement : IShowDialog
    {
        public void showDisableMessage(String title, string message, string ok, bool canselable)
        {
            new AlertDialog.Builder(MainActivity.mContext).SetTitle(title).SetMessage(message).SetCancelable(canselable)
                .SetPositiveButton(ok, (s, e) => new CloseAppImplement().Close()).Show();
        }

        public void showUpdateMessage(String title, string message, string ok, string cancel, bool canselable, string updateLink)
        {
            var builder = new AlertDialog.Builder(MainActivity.mContext).SetTitle(title).SetMessage(message).SetCancelable(canselable)
                .SetPositiveButton(ok, (s, e) => DoUpdate(updateLink, "Bank"));
            if (canselable)
                builder.SetNegativeButton(cancel, null);
            builder.Show();
        }

        /// <summary>
        /// Opens the update: the bank's link, or the app's page in the market.
        /// </summary>
        public void DoUpdate(string updateLink, String Source)
        {
            var url = Source == "Market" ? "bazaar://details?id=" + MainActivity.mContext.PackageName : updateLink;
            MainActivity.mContext.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }
    }
}
