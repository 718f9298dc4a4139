/*
 * Lists the user's loans from the shared App.hLoan.Items, showing on each appearance only loans
 * whose end date has not yet passed, and filters them by loan number as the user types in a search
 * box. Two string properties act as commands: setting LoanDetailsClick opens the details page with
 * the given value, and setting PayLoanClick fills the shared payLoanViewModel and opens the
 * payment page. The menu stacks reuse the same tap animation and help/home logic as the details
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static AlteDor.ViewModels;

namespace AlteDor
{
    public partial class pgLoans : ContentPage, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string _LoanDetailsClick;
        /// <summary>
        /// Every assignment navigates, even if the value is unchanged; the value goes straight to
        /// pgLoanDetails, which splits it on a comma into loan number and total count.
        /// </summary>
        public string LoanDetailsClick
        {
            get { return _LoanDetailsClick; }
            set
            {
                _LoanDetailsClick = value;
                Navigation.PushAsync(new pgLoanDetails(_LoanDetailsClick));
                OnPropertyChanged("LoanDetailsClick");
            }
        }


        string _PayLoanClick;
        public string PayLoanClick
        {
            get { return _PayLoanClick; }
            set
            {
                // The shared view model is filled before pgPayLoanNormal is created, so the page
                // is built after the source label, loan number and empty destination are in place.
                _PayLoanClick = value;
                payLoanViewModel.LoanNumber = _PayLoanClick;
                payLoanViewModel.AcountNumber = "سپرده مبدا";
                payLoanViewModel.DestinationLoanNumber = "";
                Navigation.PushAsync(new pgPayLoanNormal());
                OnPropertyChanged("PayLoanClick");
            }
        }

        public pgLoans()
        {
            InitializeComponent();
            // This full list is only the initial source; OnAppearing replaces it with the
            // date-filtered list.
            lst_DepositDetails.ItemsSource = App.hLoan.Items;
            lst_DepositDetails.HasUnevenRows = true;
            st_Search.BackgroundColor = App.TransparentBackgroundColor;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cached list cells are flushed whenever the page is hidden, including when a details
            // or payment page is pushed on top.
            AppHelper.FastCellCache.FlushAllCaches();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            List<HLoan> hloans = App.hLoan.Items;
            // Loans whose endDate is earlier than now are hidden; the filter runs again each time
            // the page reappears.
            var v_Loans = hloans.Where(v => compare(v.endDate));
            lst_DepositDetails.ItemsSource = v_Loans.ToList();
        }

        /// <summary>
        /// Returns true when dt is now or later; for example an endDate of yesterday gives a
        /// negative Compare result and so false.
        /// </summary>
        bool compare(DateTime dt)
        {
            var today = DateTime.Now;
            var comparison = DateTime.Compare(dt,today);
            if(comparison<0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        async void Menu_Clicked(object sender, EventArgs e)
        {
            var stack = (StackLayout)sender;
            stack.Opacity = 0.2;
            stack.FadeTo(0.8, 250);

            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30);
            await stack.ScaleTo(1, 30, Easing.Linear);

            if (stack == this.st1)
            {
                await DisplayAlert("راهنما", "در این بخش تمام تسهیلات شما قابل مشاهده هستند .برای اطلاع از جزییات تسهیلات می توانید  مشاهده تسهیلات  را انتخاب کنید.امکان پرداخت قسط نیز وجود دارد.", "تایید");
            }
            else if (stack == this.st3)
            {
                await Navigation.PopToRootAsync();
            }
            stack.Opacity = 1;
            stack.FadeTo(1, 250);
        }

        void en_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            List<HLoan> hloans = App.hLoan.Items;
            // The search runs over all App.hLoan.Items, not the date-filtered list, so matches can
            // include ended loans. Dots are removed before matching, so typing "1234" finds
            // "12.34"; an empty text matches every loan.
            var v_Loans = hloans.Where(v => v.loanNumber.Replace(".", "").Contains(e.NewTextValue));
            lst_DepositDetails.ItemsSource = v_Loans.ToList();
        }


        protected void mnu_Search_OnClick(object sender, EventArgs e)
        {
            // Hiding the bar clears the text, which raises TextChanged with an empty value and
            // lists all loans again.
            if (st_Search.IsVisible)
            {
                en_Search.Text = string.Empty;
                st_Search.IsVisible = false;
            }
            else
                st_Search.IsVisible = true;
        }


        #region INotify
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raised only when there is at least one subscriber.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
