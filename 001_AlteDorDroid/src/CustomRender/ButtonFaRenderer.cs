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
	/// Styles every MyButton with the Persian font, centered text and the user's text size.
	/// </summary>
	class ButtonFaRenderer : ButtonRenderer
	{
		protected override void OnElementChanged (ElementChangedEventArgs<Button > e)
		{
			base.OnElementChanged (e);

			var label = Control;  
			Typeface Font = Typeface.CreateFromAsset (Xamarin.Forms.Forms.Context.Assets,"byekan.ttf");

			label.Typeface = Font;
			label.Gravity=Android.Views.GravityFlags.Center;
			label.TextAlignment=Android.Views.TextAlignment.Center;

			using (Settings setting = new Settings ()) {
				double font = setting.Setting_SelectFont ();
				label.TextSize = (float)font; 
			}
		}

        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            // Runs on every child draw pass, so anything added here costs per frame.
            Control.Text = Control.Text;
            return base.DrawChild(canvas, child, drawingTime);
        }

    }


}
