/*
 * Shows loan payment log entries in lst_Log by reading Log_Loan_SelectAll through a short-lived
 * Logs instance. The read runs in the constructor and again on every OnAppearing, so returning to
 * the page replaces the bound list with newly read rows.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class LoanPayLog
    {
        public LoanPayLog()
        {
            InitializeComponent();
            List<Log> lstlog;
            using (Logs logs = new Logs())
            {
                lstlog = logs.Log_Loan_SelectAll();
            }
            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = lstlog;
            // Uneven rows let each log cell take its own height.
            lst_Log.HasUnevenRows = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            List<Log> lstlog;
            using (Logs logs = new Logs())
            {
                lstlog = logs.Log_Loan_SelectAll();
            }

            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = lstlog;
            lst_Log.HasUnevenRows = true;
        }
    }
}
