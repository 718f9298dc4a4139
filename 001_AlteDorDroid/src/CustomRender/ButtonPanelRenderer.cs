/*
 * Renders ButtonPanel controls as native buttons with the byekan.ttf asset font, text centred by
 * both gravity and text alignment, and a font size taken from Settings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;
using Android.Views;

// Assigning a custom renderer for ButtonPanel to the ButtonRenderer
[assembly:ExportRenderer(typeof(AlteDor.ButtonPanel),typeof(ButtonPanelRenderer))]
namespace AlteDor.Droid.CustomRender
{
	class ButtonPanelRenderer : ButtonRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
			view.Typeface = face;
            view.Gravity = GravityFlags.Center;
            view.TextAlignment = global::Android.Views.TextAlignment.Center;

            // Settings is disposed right after this single read, so no instance outlives the call;
            // the double is narrowed to float for TextSize.
            using (Settings setting = new Settings())
            {
                double size = setting.Setting_SelectFont();
                view.TextSize = (float)size;
            }
		}
    }
}
