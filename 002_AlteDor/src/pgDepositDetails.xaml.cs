/*
 * Lists the statement items held in App.hStatement and rebinds them each time the page appears. It
 * flushes the shared fast cell cache when the page disappears. One tap recognizer serves two
 * header stacks. Its handler plays a press animation on the tapped stack, then shows a help alert
 * for st1 or returns to the root page for st3.
 */
using System;
using AlteDor.BLL;
using Plugin.ExternalMaps;
using Xamarin.Forms; 

namespace AlteDor
{
    public partial class pgDepositDetails : ContentPage
    {
        public pgDepositDetails()
        {
            InitializeComponent();

            st_Search.BackgroundColor = Color.FromHex("#e2e2e0");
            lst_DepositDetails.ItemsSource = App.hStatement.Items;

            lst_DepositDetails.HasUnevenRows = true;

            // One recognizer is attached to both st1 and st3, so Menu_Clicked must tell them apart
            // by comparing the sender.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer); 
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            AppHelper.FastCellCache.FlushAllCaches();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebinding here picks up App.hStatement.Items as it stands now, which may differ from
            // the collection bound in the constructor.
            lst_DepositDetails.ItemsSource = App.hStatement.Items;
        }
        async void Menu_Clicked(object sender, EventArgs e)
        {
            // The cast holds because only st1 and st3 carry this recognizer; any other sender
            // would throw here.
            var stack = (StackLayout)sender;
            stack.Opacity = 0.2;
            // The fade is not awaited, so it runs alongside the two short scale steps that follow.
            stack.FadeTo(0.8, 250);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);
            if (stack == st1)
            {
                await DisplayAlert("راهنما", "جزئیات تراکنش ها در این صفحه قابل مشاهده است", "تایید");

            }
            else if (stack == st3)
            {
                await Navigation.PopToRootAsync();
            }
            // Opacity is restored after the action completes, including after returning to the
            // root page.
            stack.Opacity = 1;
            stack.FadeTo(1, 250);
        }
        void en_Search_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
