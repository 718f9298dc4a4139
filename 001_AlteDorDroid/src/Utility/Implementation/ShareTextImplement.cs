using Android.Content;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.ShareTextImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    /// <summary>
    /// Shares a text through the apps the user picks from the system's chooser.
    /// </summary>
    class ShareTextImplement : IShareText
    {
        public void share(string title, string bodyText)
        {
            var intent = new Intent(Intent.ActionSend).SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, title);
            intent.PutExtra(Intent.ExtraText, bodyText);
            MainActivity.mContext.StartActivity(Intent.CreateChooser(intent, title));
        }
    }
}
