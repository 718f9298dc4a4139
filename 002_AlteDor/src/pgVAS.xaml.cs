/*
 * Builds the value-added services page: the constructor loads XAML, binds the named layouts and
 * routes taps on st1 and st3 to Menu_Clicked. Menu_Clicked animates the tapped layout, then shows
 * help or returns to the root page. The click handlers push the top-up, PIN charge, bill payment
 * and card pages.
 */
using PersianCalendarPlus;
using System;
using Xamarin.Forms;

namespace AlteDor
{
    public class pgVAS : ContentPage
    {
        #region Fields
        StackLayout stCharj;
        StackLayout st_buttom;
        StackLayout st1;
        StackLayout st3;
        #endregion
        public pgVAS()
        {

            InitializeComponent();
            BindingContext = ViewModels.appViewModel;
            stCharj.BackgroundColor = App.TransparentBackgroundColor;
            // One recognizer is added to both st1 and st3; Menu_Clicked tells them apart by
            // comparing sender.
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(gestureRecognizer);
            st3.GestureRecognizers.Add(gestureRecognizer);
        }


        async private void Menu_Clicked(object sender, EventArgs e)
        {
            StackLayout stack = (StackLayout)sender;
            // Opacity drops to 0.2 and fades toward 0.8 without being awaited, while the awaited
            // 30 ms shrink to 0.9 and back runs.
            stack.Opacity = 0.2;
            stack.FadeTo(0.8, 250);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);

            if (stack == st1)
            {
                await DisplayAlert("راهنما", "خدمات ارزش افزوده از قبیل خرید شارژ تلفن همراه و پرداخت قبوض از طریق این صفحه قابل انجام است", "تایید");
            }
            else if (stack == st3)
            {
                await Navigation.PopToRootAsync();
            }
            // Runs only after the alert closes or the pop completes, restoring full opacity.
            stack.Opacity = 1;
            stack.FadeTo(1, 250);

        }
        /// <summary>
        /// The push is not awaited, so the handler returns before the new page appears.
        /// </summary>
        public void  charj_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgBuyCreditTopUp());
        }

        public void  charjPin_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgBuyCreditPin());
        }


        public void  bill_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgBillPayement());
        }
         
        /// <summary>
        /// Card list is shown without Belroro cards; the flag must be set before the shared page is
        /// pushed.
        /// </summary>
        async public void Card_Click(object sender, EventArgs e)
        {
            pgCards.BelroroCardsVisible = false;
            await Navigation.PushAsync(App.CardsPageNonBelroro);
        }

        private void InitializeComponent()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(pgVAS));
            stCharj = this.FindByName<StackLayout>("stCharj");
            st_buttom = this.FindByName<StackLayout>("st_buttom");
            st1 = this.FindByName<StackLayout>("st1");
            st3 = this.FindByName<StackLayout>("st3");
        }
    }
}
