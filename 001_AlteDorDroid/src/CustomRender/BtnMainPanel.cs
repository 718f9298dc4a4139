/*
 * Registers this renderer for the Xamarin.Forms Label type, giving those labels the byekan.ttf
 * asset font and the font size read from Settings, applied after the base renderer has created the
 * native TextView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;

[assembly:ExportRenderer(typeof(Label),typeof(BtnMainPanel))]
namespace AlteDor.Droid.CustomRender
{
    public class BtnMainPanel : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
            view.Typeface = face;
            using (Settings setting = new Settings())
            {
                double size = setting.Setting_SelectFont();
                view.TextSize = (float)size;
            }
        }
    }
}
