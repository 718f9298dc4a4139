/*
 * Styles a LabelTitleFa once, when its element is attached: asset font, centring, 10 pixel
 * padding, a Radio_normal background, the stored text size and a space added on each side of the
 * text.
 */
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid;

[assembly: ExportRenderer (typeof(AlteDor.LabelTitleFa),typeof(AlteDor.Droid.CustomRender.LabelTitleFaRenderer))]
namespace AlteDor.Droid.CustomRender
{
	class LabelTitleFaRenderer : LabelRenderer
	{
		protected override void OnElementChanged (ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged (e);
			var label = Control;  
			Typeface Font = Typeface.CreateFromAsset (Xamarin.Forms.Forms.Context.Assets,"byekan.ttf");
			label.SetPadding(10,10,10,10);
			label.Typeface = Font;
			label.Gravity=Android.Views.GravityFlags.Center;
			label.TextAlignment=Android.Views.TextAlignment.Center;
			label.SetBackgroundResource (Resource.Drawable.Radio_normal);
			// Done once, so text set on the element later is shown without these spaces.
			label.Text =" " +label.Text+ " ";

			using (Settings setting = new Settings ()) {
				double font = setting.Setting_SelectFont ();
				label.TextSize = (float)font; 
			}
		}
	}
}
