/*
 * Shows the summary of one loan: the paid and unpaid counts and amounts come from the shared
 * App.hLoanDetails, while the loan number and total count come from the comma-separated string
 * passed to the constructor. The two menu stacks share one tap handler, which animates the tapped
 * stack and then either shows a help alert or returns to the root page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AlteDor
{
    public partial class pgLoanDetails : ContentPage
    {
        public string _LoanNumber;

        public pgLoanDetails() : this("")
        {
        }

        public pgLoanDetails(string loanNumber)
        {
            // The argument is expected as "loanNumber,totalCount"; for example "12.345,24" puts
            // "12.345" in the loan number label and "24" in the total count label.
            var parameters = loanNumber.Split(',');
            InitializeComponent();
            lbl_CountOfPaid.Text = App.hLoanDetails.CountOfPaid.ToString();
            lbl_CountOfUnpaid.Text = App.hLoanDetails.CountOfUnpaid.ToString();
            lbl_LoanNumber.Text = parameters[0];
            lbl_TotalCount.Text = parameters[1];
            lbl_Discount.Text = CUtility.SetCurrency((long)App.hLoanDetails.Discount);
            lbl_TotalPaidAmount.Text = CUtility.SetCurrency((long)App.hLoanDetails.TotalPaidAmount);
            lbl_TotalUnpaidAmount.Text = CUtility.SetCurrency((long)App.hLoanDetails.TotalUnpaidAmount);
            
            st_Main.BackgroundColor = App.TransparentBackgroundColor;

            // One recognizer serves both stacks, so Menu_Clicked tells them apart by comparing the
            // sender with st1 and st3.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);

        }

        async void Menu_Clicked(object sender, EventArgs e)
        {
            var stack = (StackLayout)sender;
            // The stack drops to 0.2 opacity and starts an un-awaited fade toward 0.8, while the
            // awaited scale pulse to 0.9 and back runs; the action only starts after the pulse
            // ends.
            stack.Opacity = 0.2;
            stack.FadeTo(0.8, 250);

            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30);
            await stack.ScaleTo(1, 30, Easing.Linear);

            if (stack == this.st1)
            {
                await DisplayAlert("راهنما", "جزئیات", "تایید");
            }
            else if (stack == this.st3)
            {
                await Navigation.PopToRootAsync();
            }
            // Opacity is set back to 1 after the alert is closed or the navigation finishes.
            stack.Opacity = 1;
            stack.FadeTo(1, 250);
        }
    }
}
