/*
 * Another renderer registered for the base Button type; it applies the byekan.ttf asset font,
 * centred gravity and text alignment, and the Settings font size to the native button once the
 * base renderer has created it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;
using Android.Graphics.Drawables;

[assembly:ExportRenderer(typeof(Button),typeof(ButtonPagesRenderer))]
namespace AlteDor.Droid.CustomRender
{
    class ButtonPagesRenderer : ButtonRenderer
    {
		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
			view.Typeface = face;

            view.Gravity = global::Android.Views.GravityFlags.Center;
            view.TextAlignment = global::Android.Views.TextAlignment.Center;

			using (Settings setting = new Settings())
			{
				double size = setting.Setting_SelectFont ();
				view.TextSize = (float)size;
			}
		}
    }
}
