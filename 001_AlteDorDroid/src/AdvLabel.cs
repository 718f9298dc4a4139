/*
 * Renders the AdvLabel control on Android as a centred TextView with the byekan.ttf asset font and
 * the text size from Settings. Once the native view exists, it also trims the text to the number
 * of lines that fit the laid-out height, with an ellipsis at the end.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid;
using Android.Graphics;

[assembly: ExportRenderer(typeof(AlteDor.AdvLabel), typeof(AdvLabel))]
namespace AlteDor.Droid
{
	public class AdvLabel : LabelRenderer
	{
		protected override void OnElementChanged (ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged (e);
            if (Control != null)
            {
                // This runs on every layout pass, so the line limit follows the current height.
                // Integer division drops any partial line: a height of 300 with LineHeight 40
                // gives 7 lines.
                EventHandler<global::Android.Views.View.LayoutChangeEventArgs>
                   handler = delegate(object s, global::Android.Views.View.LayoutChangeEventArgs args) {
                       Control.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
                       Control.SetMaxLines((args.Bottom-args.Top)/Control.LineHeight);
                   };
                this.Control.LayoutChange += handler;
            }
			//Font name from the assets folder
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
            this.Control.Typeface = face;
            this.Control.Gravity = global::Android.Views.GravityFlags.Center;
            this.Control.TextAlignment = global::Android.Views.TextAlignment.Center;
            using (Settings setting = new Settings())
            {
				double size = setting.Setting_SelectFont ();
                this.Control.TextSize = (float)size;
			}
		}
	}
}
