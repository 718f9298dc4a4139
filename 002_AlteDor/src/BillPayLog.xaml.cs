/*
 * Shows the stored bill-payment log entries in a list with variable row heights. Entries are read
 * from the Logs database when the page is built and again every time it appears, so entries
 * written while the page was away show up.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;

namespace AlteDor
{
    public partial class BillPayLog : ContentPage
    {
        public BillPayLog()
        {
            InitializeComponent();

            List<Log> logs;
			
			// The using block disposes the Logs connection before binding; the entries are already
			// held in a List, so the list does not depend on the open connection.
			using (Logs db = new Logs())
            {
                logs = db.Log_Bill_SelectAll();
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
                logs = db.Log_Bill_SelectAll();
            }

            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = logs;
            lst_Log.HasUnevenRows = true;
        }
    }
}
