/*
 * Shows a RadioButtonCustom as a native RadioButton. Native clicks and checked changes call the
 * element's ClickChange and CheckedChange, and the element's IsChecked is copied back onto the
 * native button.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Widget;
using AlteDor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;
using AlteDor;
using RadioButton = Android.Widget.RadioButton;

[assembly: ExportRenderer(typeof(RadioButtonCustom), typeof(AlteDor.Droid.CustomRender.RadioButtonCustomRenderer))]

namespace AlteDor.Droid.CustomRender
{
    internal class RadioButtonCustomRenderer : ViewRenderer<RadioButtonCustom, RadioButton>
    {
        /// <summary>
        /// Static, so it points at the button created by the most recent instance of this renderer.
        /// </summary>
        private static RadioButton control;

        protected override void OnElementChanged(ElementChangedEventArgs<RadioButtonCustom> e)
        {
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            control = new RadioButton(Context);

            control.SetHighlightColor(Android.Graphics.Color.White);
            SetNativeControl(control);
            // Attached before Checked is set, so an element that starts checked already calls
            // Element.CheckedChange once during setup.
            control.CheckedChange += control_CheckedChange;
            control.Checked = Element.IsChecked;
            control.Click += control_Click;
            base.OnElementChanged(e);
        }

        private void control_Click(object sender, EventArgs e)
        {
            Element.ClickChange();
        }

        private void control_CheckedChange(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            Element.CheckedChange();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var btn = sender as RadioButtonCustom;
            if (Control == null || Element == null)
                return;
            // Setting Checked to a different state fires control_CheckedChange, so the element
            // hears about its own change.
            if (e.PropertyName == RadioButtonCustom.IsCheckedProperty.PropertyName)
            {
                Control.Checked = btn.IsChecked;
            }
        }
    }
}
