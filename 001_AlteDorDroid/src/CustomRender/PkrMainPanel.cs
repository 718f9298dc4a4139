/*
 * Registered for the base Picker type, so every Picker in the app gets horizontally centred white
 * text on dark green, in the asset font and the stored text size.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AlteDor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(AlteDor.Droid.CustomRender.PkrMainPanel))]
namespace AlteDor.Droid.CustomRender
{
    public class PkrMainPanel : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);


            if (Control != null)
            { Control.Gravity = GravityFlags.CenterHorizontal; }
            
   
            var textview = Control;

            Typeface Font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "byekan.ttf");
          
            textview.Typeface = Font;

            textview.SetBackgroundColor(Android.Graphics.Color.DarkGreen);
			textview.SetTextColor(Android.Graphics.Color.White);

            using (Settings setting = new Settings())
            {
                double font = setting.Setting_SelectFont();
                textview.TextSize = (float)font;
            }
        }
    }
}
