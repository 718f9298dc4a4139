/*
 * Lists stored log entries in lst_Log with variable row heights. The constructor fills the list
 * from Log_Credit_SelectAll. OnAppearing runs each time the page is shown and replaces that list
 * with Log_Ac_transfer_SelectAll, so the list the user sees comes from the latter.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;

namespace AlteDor.Views.Xaml
{
    public partial class AcTransferLog : ContentPage
    {
        public AcTransferLog()
        {
            InitializeComponent();

            List<Log> logs;
			
			using (Logs db = new Logs())
            {
                logs = db.Log_Credit_SelectAll();
            }
			
            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = logs;
            lst_Log.HasUnevenRows = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            List<Log> logs;

            using (Logs db = new Logs())
            {
                // Each appearance rebinds ItemsSource to a freshly read list, so entries added
                // elsewhere appear on return.
                logs = db.Log_Ac_transfer_SelectAll();
            }

            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = logs;
            lst_Log.HasUnevenRows = true;
        }
    }
}
