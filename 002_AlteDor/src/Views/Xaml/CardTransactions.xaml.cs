/*
 * Shows the shared App.cardTransaction collection in a list and rebinds it on each appearance. Two
 * layouts act as menu buttons, and a tap on either plays a short press animation before acting.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;

namespace AlteDor.Views.Xaml
{
	public partial class pgCardTransactions : ContentPage
	{
        public pgCardTransactions()
		{
			InitializeComponent ();
			BackgroundColor = Color.FromHex("#e2e2e0");
			lst_Log.ItemsSource = App.cardTransaction;
			lst_Log.HasUnevenRows = true;
            // One recognizer serves both st1 and st3, and Menu_Clicked tells them apart by
            // comparing the sender.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Menu_Clicked(s, e);
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);
		}
        protected async override void OnAppearing()
        {   
			base.OnAppearing();
			BackgroundColor = Color.FromHex("#e2e2e0");
			lst_Log.ItemsSource = App.cardTransaction;
			lst_Log.HasUnevenRows = true;
        }
        private async void Menu_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)sender;
            // Press effect: dims to 0.2 and starts a fade toward 0.8 that is not awaited, then
            // shrinks to 0.9 and back over 30 ms each around a near-centre anchor.
            layout.Opacity = 0.2;
            layout.FadeTo(0.8, 250);
            layout.AnchorX = 0.48;
            layout.AnchorY = 0.48;
            await layout.ScaleTo(0.9, 30, Easing.Linear);
            await layout.ScaleTo(1, 30, Easing.Linear);
            if (layout == this.st1)
            {
                DisplayAlert("راهنما", "سه گردش آخر", "تایید");
            }
            else if (layout == this.st3)
                await Navigation.PopToRootAsync();

            layout.Opacity = 1;
            layout.FadeTo(1, 250);
        }
	}
}
