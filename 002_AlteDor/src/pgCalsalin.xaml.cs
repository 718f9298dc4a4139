/*
 * Sets up ExtendedWebView1 for either a loan or deposit payment or a bill payment, depending on
 * which constructor is used. When the page appears, it sets PostURL.
 */
using System;

using Plugin.Connectivity;


using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgCalsalin : ContentPage
    {
        private string amount = string.Empty;

        public pgCalsalin()
        {
            InitializeComponent();

        }

        public pgCalsalin(string amount, string LoanNumber, string DepositNumber, string type)
        {
            this.amount = amount;
            // InitializeComponent creates ExtendedWebView1, so it has to run before any of its
            // properties are set.
            InitializeComponent();
            ExtendedWebView1.IsBill = false;
            ExtendedWebView1.Amount = amount;
            ExtendedWebView1.LoanNumber = LoanNumber;
            ExtendedWebView1.DepositNumber = DepositNumber;
            ExtendedWebView1.type = type;
            // Resets the shared App.hTransaction reference number for this payment.
            App.hTransaction.RefNumber = "";
        }
        public pgCalsalin(string billId, string paymentId)
        {
            InitializeComponent();
            ExtendedWebView1.IsBill = true;
            ExtendedWebView1.billId = billId;
            ExtendedWebView1.paymentId = paymentId;
        }

        protected override async void OnAppearing()
        {
            try
            {
                // Any exception raised while setting PostURL is swallowed, so the page still
                // appears.
                ExtendedWebView1.PostURL = true;
            }
            catch { }
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
        }
    }
}
