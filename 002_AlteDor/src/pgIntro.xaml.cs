/*
 * Sizes the title, image and details areas of four carousel slides so that together they fill the
 * screen height minus an 80-unit margin.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;

namespace AlteDor
{
    public partial class pgIntro : CarouselPage
    {
        public pgIntro()
        {
            // The usable height is split into 8 equal parts: 1 for the title, 5 for the image and
            // 2 for the details.
            int totalParts = 8;
            int imageParts = 5;
            this.InitializeComponent();
            
            // With ScreenHeight 880, one part is (880 - 80) / 8 = 100. That gives a title of 100,
            // an image of 500 and details of 200, together 800.
            stackTitle1.HeightRequest = ((App.ScreenHeight - 80) / totalParts);
            stackImage1.HeightRequest = imageParts * ((App.ScreenHeight - 80) / totalParts);
            stackDetails1.HeightRequest = 2 * ((App.ScreenHeight - 80) / totalParts);
            
            stackTitle2.HeightRequest = ((App.ScreenHeight - 80) / totalParts);
            stackImage2.HeightRequest = imageParts * ((App.ScreenHeight - 80) / totalParts);
            stackDetails2.HeightRequest = 2 * ((App.ScreenHeight - 80) / totalParts);
            
            stackTitle3.HeightRequest = ((App.ScreenHeight - 80) / totalParts);
            stackImage3.HeightRequest = imageParts * ((App.ScreenHeight - 80) / totalParts);
            stackDetails3.HeightRequest = 2 * ((App.ScreenHeight - 80) / totalParts);


            stackTitle4.HeightRequest = ((App.ScreenHeight - 80) / totalParts);
            stackImage4.HeightRequest = imageParts * ((App.ScreenHeight - 80) / totalParts);
            stackDetails4.HeightRequest = 2 * ((App.ScreenHeight - 80) / totalParts);

        }
    }
}
