/*
 * Binds log entries to lst_Log. The constructor fills it from Log_Credit_SelectAll, and each
 * OnAppearing replaces that list with the rows from Log_Charity_SelectAll. Each read opens its own
 * Logs instance and disposes it once the list is returned.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace AlteDor.Views.Xaml
{
    public partial class CharityLog
    {
        public CharityLog()
        {
            InitializeComponent();
            List<Log> lstlog;
            using (Logs logs = new Logs())
            {
                lstlog = logs.Log_Credit_SelectAll();
            }
            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = lstlog;
            lst_Log.HasUnevenRows = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            List<Log> lstlog;
            using (Logs logs = new Logs())
            {
                lstlog = logs.Log_Charity_SelectAll();
            }

            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = lstlog;
            lst_Log.HasUnevenRows = true;
        }
    }
}
