/*
 * Renders LabelFa with the byekan.ttf asset font, centred text and the Settings font size when the
 * native view is created. After every element property change, it reapplies only the asset font.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;

[assembly:ExportRenderer(typeof(AlteDor.LabelFa),typeof(LabelFaRenderer))]
namespace AlteDor.Droid.CustomRender
{
    class LabelFaRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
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

        /// <summary>
        /// This runs after the base handler, so any typeface the base renderer set while updating
        /// the property is replaced. A new Typeface is created from the asset on each change.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
            view.Typeface = face;
        }
    }
}
