/*
 * Puts the given text on the Android clipboard for the shared code, replacing the current primary
 * clip.
 */
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.AddToClipboardImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class AddToClipboardImplement :IAddToClipboard
    {
        public void add(string text)
        {

            var clipboard = (Android.Content.ClipboardManager)Forms.Context.GetSystemService(Android.Content.Context.ClipboardService);
            // SimChargeCode is only the clip's label; the pasted content is text.
            Android.Content.ClipData clip = Android.Content.ClipData.NewPlainText("SimChargeCode", text);
            clipboard.PrimaryClip = clip;
        }
    }
}
