/*
 * Serves as a menu page of transaction-log screens, bound to the shared app view model. Two header
 * stacks share one tap recognizer, and Menu_Clicked tells them apart by sender: it plays a press
 * animation, then shows a help alert or pops to the root page. The other click handlers each push
 * a new log page onto the navigation stack.
 */
using System;


using Xamarin.Forms;

using AlteDor.Views.Xaml;
namespace AlteDor
{
    public partial class pgTracking : ContentPage
    {
        #region constructor
        public pgTracking()
        {
          

            InitializeComponent();            
            BindingContext = ViewModels.appViewModel;
            stCard.BackgroundColor= App.TransparentBackgroundColor;
            var tapGestureRecognizer = new TapGestureRecognizer();
            // One recognizer is shared by st1 and st3, so Menu_Clicked must branch on which stack
            // sent the tap.
            tapGestureRecognizer.Tapped += (s, e) => {    Menu_Clicked(s, e);       };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);
        }
        #endregion

        async void Menu_Clicked(object sender, EventArgs e)
        {

            // The cast assumes the sender is a StackLayout, which holds for the two stacks wired
            // in the constructor.
            var stack = (StackLayout)sender;
            stack.Opacity = 0.2;
            // The fade is not awaited, so it runs alongside the scale pulse below.
            stack.FadeTo(0.8, 250);

            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            // This is a 30 ms shrink to 0.9 and back to 1, pivoting just off the centre at 0.48.
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);


            if (stack == st1)
            {
                await DisplayAlert("راهنما", "پیگیری تراکنش ها در این صفحه قابل انجام است ", "تایید");
            }
            else if (stack == st3)
            {
                await this.Navigation.PopToRootAsync();
            }
            // Full opacity is restored only after the alert is dismissed or the pop completes.
            stack.Opacity = 1;
            stack.FadeTo(1, 250);

        }


        #region clicks
        /// <summary>
        /// Each handler creates a fresh page instance, so returning to it shows new state.
        /// </summary>
        public async void DepositTransfer_Click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DepositTransferLog());
        }

        public async void LoanPay_Click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LoanPayLog());
        }


        public async void BillPay_click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new BillPayLog());
        }

        public async void BuyCredit_Click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new pgBuyCreditLog());
        }

        public async void CardTransfer_Click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new pgCardTransferLog());
        }
        public async void Charity_Click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AlteDor.Views.Xaml.CharityLog());
        }

        #region Account

        public async void DepositTransferAC_Click(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AcTransferLog());
        }

        public async void LoanPayAC_Click(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new AcLoanLog());
        }
        #endregion
        #endregion



    }
}
