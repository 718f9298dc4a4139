using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;

namespace AlteDor
{
    public partial class pgIntro : CarouselPage
    {
        public pgIntro()
        {
            int Title = 8;
            int Image = 5;
            this.InitializeComponent();
            
            stackTitle1.HeightRequest = ((App.ScreenHeight - 80) / Title);
            stackImage1.HeightRequest = Image * ((App.ScreenHeight - 80) / Title);
            stackDetails1.HeightRequest = 2 * ((App.ScreenHeight - 80) / Title);
            
            stackTitle2.HeightRequest = ((App.ScreenHeight - 80) / Title);
            stackImage2.HeightRequest = Image * ((App.ScreenHeight - 80) / Title);
            stackDetails2.HeightRequest = 2 * ((App.ScreenHeight - 80) / Title);
            
            stackTitle3.HeightRequest = ((App.ScreenHeight - 80) / Title);
            stackImage3.HeightRequest = Image * ((App.ScreenHeight - 80) / Title);
            stackDetails3.HeightRequest = 2 * ((App.ScreenHeight - 80) / Title);


            stackTitle4.HeightRequest = ((App.ScreenHeight - 80) / Title);
            stackImage4.HeightRequest = Image * ((App.ScreenHeight - 80) / Title);
            stackDetails4.HeightRequest = 2 * ((App.ScreenHeight - 80) / Title);

        }
    }
}
