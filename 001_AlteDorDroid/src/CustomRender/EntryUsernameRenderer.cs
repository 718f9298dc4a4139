/*
 * Renders EntryUsername fields as centred edit texts with the MainEntry background, the
 * username_icon drawable on the right edge, the byekan.ttf asset font and the font size from
 * Settings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

// Assigning a custom renderer for EntryUsername to ethe EntryRenderer
[assembly:ExportRenderer(typeof(AlteDor.EntryUsername),typeof(EntryUsernameRenderer))]
namespace AlteDor.Droid.CustomRender
{
	class EntryUsernameRenderer : EntryRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			var view = this.Control;
			Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
			view.Gravity = global::Android.Views.GravityFlags.Center;
			view.TextAlignment = global::Android.Views.TextAlignment.Center;

            this.Control.SetBackgroundResource(Resource.Drawable.MainEntry);

            Drawable icon = Resources.GetDrawable(Resource.Drawable.username_icon);
            // The icon sits in the absolute right slot at its intrinsic size, beside the centred
            // text, whatever the layout direction.
            view.SetCompoundDrawablesWithIntrinsicBounds(null, null, icon, null);

            view.Typeface = face;
            using (Settings setting = new Settings())
            {
                double size = setting.Setting_SelectFont();
                view.TextSize = (float)size;
            }
        }
	}
}
