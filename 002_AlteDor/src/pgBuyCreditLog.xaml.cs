/*
 * Lists credit purchase log entries in lst_Log from Log_Credit_SelectAll. The rows are read when
 * the page is built and again on each OnAppearing, through a Logs instance disposed after the
 * read. The constructor lets a read failure propagate, while OnAppearing catches it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    public partial class pgBuyCreditLog
    {
        public pgBuyCreditLog()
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
            // Starting from an empty list means a failed read binds no rows instead of leaving
            // ItemsSource unassigned.
            List<Log> lstlog = new List<Log>();
            try
            {
                using (Logs logs = new Logs())
                {
                    lstlog = logs.Log_Credit_SelectAll();
                }

            }
            catch (Exception)
            {
            }
            BackgroundColor = Color.FromHex("#e2e2e0");
            lst_Log.ItemsSource = lstlog;
            lst_Log.HasUnevenRows = true;
        }
    }
}
