/*
 * Renders EntryFa fields with the MainEntry background drawable, the byekan.ttf asset font,
 * centred text and the font size from Settings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;
using Android.Views;

// Assigning a custom renderer for EntryFa to ethe EntryRenderer
[assembly:ExportRenderer(typeof(AlteDor.EntryFa),typeof(EntryFaRenderer))]
namespace AlteDor.Droid.CustomRender
{
	class EntryFaRenderer : EntryRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");

            view.Gravity = global::Android.Views.GravityFlags.Center;
            view.TextAlignment = global::Android.Views.TextAlignment.Center;

            // Replacing the background drops the edit text's default background drawable; the
            // typeface and size are set after it.
            view.SetBackgroundResource(Resource.Drawable.MainEntry);
			view.Typeface = face;
            view.Gravity = GravityFlags.Center;
			using (Settings setting = new Settings())
			{
				double size = setting.Setting_SelectFont ();
				view.TextSize = (float)size;
			}
		}
    }
}
