/*
 * Lists card log entries: a Logs instance, disposed by its using block, returns all of them, and
 * they become the list's items with uneven row heights.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace AlteDor
{
    public partial class pgCardTransferLog : ContentPage
    {
        public pgCardTransferLog()
        {
            InitializeComponent();
            List<Log> cardLogs;
            using (var db = new Logs())
            {
                cardLogs = db.Log_Card_SelectAll();
            }
            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = cardLogs;
            lst_Log.HasUnevenRows = true;
        }
        /// <summary>
        /// Repeats the constructor's load so that entries added since construction appear when the
        /// page comes back into view.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            List<Log> cardLogs;
            using (var db = new Logs())
            {
                cardLogs = db.Log_Card_SelectAll();
            }
            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = cardLogs;
            lst_Log.HasUnevenRows = true;
        }
    }
}
