/*
 * Label subclass that defaults its text to black and centered horizontally.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public class AdvLabel: Label
    {
        public AdvLabel()
        {
            TextColor = Color.Black;
            XAlign = TextAlignment.Center;
            
        }
    }
}
