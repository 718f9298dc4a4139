/*
 * Gives each ButtonFa the byekan.ttf asset font, centred gravity and alignment, and the text size
 * stored in Settings, applied once when the element is attached.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AlteDor.Droid;
using AlteDor.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;

[assembly: ExportRenderer (typeof(AlteDor.ButtonFa ), typeof(AlteDor.Droid.CustomRender.ButtonFaRenderer))]
namespace AlteDor.Droid.CustomRender
{
	/// <summary>
	/// Styles every ButtonFa with the Persian font, centered text and the user's text size.
	/// </summary>
	class ButtonFaRenderer : ButtonRenderer
	{
		protected override void OnElementChanged (ElementChangedEventArgs<Button > e)
		{
			base.OnElementChanged (e);

			// Control is created by the base call above, so it is available from here on.
			var view = Control;  
			Typeface Font = Typeface.CreateFromAsset (Xamarin.Forms.Forms.Context.Assets,"byekan.ttf");

			view.Typeface = Font;
			view.Gravity=Android.Views.GravityFlags.Center;
			view.TextAlignment=Android.Views.TextAlignment.Center;

			using (Settings setting = new Settings ()) {
				double font = setting.Setting_SelectFont ();
				view.TextSize = (float)font; 
			}
		}

        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            Control.Text = Control.Text;
            return base.DrawChild(canvas, child, drawingTime);
        }

    }


}
