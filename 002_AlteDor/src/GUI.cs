/*
 * Two preset controls: a centered white-text label and a rounded, translucent button.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public class BtnmainPanel : Label
    {
        public BtnmainPanel()
        {
            TextColor = Color.White;
            VerticalOptions = LayoutOptions.FillAndExpand;
            XAlign = TextAlignment.Center;
            YAlign = TextAlignment.Center;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // The font size is read once when the label is built, so later changes to
            // CSetting.TextFontSize do not resize existing labels.
            FontSize = CSetting.TextFontSize;
        }
    }

    public class ButtonPanel : Button
    {
        private const int BUTTON_W = 80;

        /// <summary>
        /// The integer overload of FromRgba takes values from 0 to 255, so alpha 50 gives black at
        /// about 20% opacity.
        /// </summary>
        private Color clr_BackButton = Color.FromRgba(0, 0, 0, 50);


        public ButtonPanel()
        {
            BorderRadius = 10;
            BorderWidth = 5;
            BackgroundColor = clr_BackButton;


            TextColor = Color.White;
            // The button uses a fixed 14 instead of the CSetting font size.
            FontSize = 14;
        }
    }
}
