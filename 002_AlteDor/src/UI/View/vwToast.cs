/*
 * Shows a message as centered text on a dark translucent background.
 */
using Xamarin.Forms;

namespace AlteDor.UI.View
{
    class vwToast:ContentView
    {
        public vwToast( string msg)
        {
            this.BackgroundColor = Color.FromRgba(25, 25, 25, 210);

            // msg is shown exactly as passed, with no trimming or null handling.
            var label = new Label
            {
                Text= msg,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            this.Content = label;
        }
    }
}
