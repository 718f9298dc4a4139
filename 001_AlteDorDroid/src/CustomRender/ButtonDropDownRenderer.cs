/*
 * Renders ButtonDropDown as a white, centred native button with the byekan.ttf asset font, a text
 * size from Settings and the ico_page_select drawable on its left side.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

// Assigning a custom renderer for ButtonDropDown to the ButtonRenderer
[assembly:ExportRenderer(typeof(AlteDor.ButtonDropDown),typeof(ButtonDropDownRenderer))]
namespace AlteDor.Droid.CustomRender
{
	class ButtonDropDownRenderer : ButtonRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			var view = this.Control;
            Typeface face = Typeface.CreateFromAsset(Forms.Context.Assets, "byekan.ttf");
			view.Typeface = face;

            view.Gravity = GravityFlags.Center;
            view.TextAlignment = global::Android.Views.TextAlignment.Center;

            global::Android.Graphics.Drawables.Drawable icon = Resources.GetDrawable(Resource.Drawable.ico_page_select);
            // The arguments are the left, top, right and bottom slots, so the icon goes in the
            // left slot; intrinsic bounds draw it at its own size.
            view.SetCompoundDrawablesWithIntrinsicBounds(icon, null, null, null);
            // A plain colour replaces the default button background drawable, including any state
            // visuals that drawable carried.
            view.SetBackgroundColor(Xamarin.Forms.Color.White.ToAndroid());

            using (Settings setting = new Settings())
            {
                double size = setting.Setting_SelectFont();
                view.TextSize = (float)size;
            }
		}

        protected override bool DrawChild(global::Android.Graphics.Canvas canvas, global::Android.Views.View child, long drawingTime)
        {
            // Reassigns the current text to itself before each child is drawn, so the native
            // button takes in its text again on every such draw pass.
            Control.Text = Control.Text;
            return base.DrawChild(canvas, child, drawingTime);
        }
	}
}
