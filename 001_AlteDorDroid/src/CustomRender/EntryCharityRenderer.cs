/*
 * Renders EntryCharity fields as native edit texts with the byekan.ttf asset font, centred text
 * and the Settings font size, all applied after the base renderer has built the control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;
using Android.Views;

// Assigning a custom renderer for EntryCharity to ethe EntryRenderer
[assembly:ExportRenderer(typeof(AlteDor.EntryCharity),typeof(EntryCharityRenderer))]
namespace AlteDor.Droid.CustomRender
{
    class EntryCharityRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
            view.Typeface = face;
            view.Gravity = GravityFlags.Center;
            view.TextAlignment = global::Android.Views.TextAlignment.Center;
            // The setting is read each time a renderer is created, so a changed setting affects
            // only entries rendered afterwards.
            using (Settings setting = new Settings())
            {
                double size = setting.Setting_SelectFont();
                view.TextSize = (float)size;
            }
        }
    }
}
