/*
 * Shows a page whose scan handler calls the platform IScanner from DependencyService and displays
 * the returned text in an alert.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;



using Xamarin.Forms;
using Acr.UserDialogs;

namespace AlteDor
{
    public partial class pgBarcode : ContentPage
    {

        public pgBarcode()
        {
            InitializeComponent();

        }


        public async void onScanClicked(object sender, EventArgs e)
        {
            // Any exception from the scan is caught and ignored, so a failed scan shows nothing.
            try
            {
                var result = await DependencyService.Get<IScanner>().Scan();
                this.DisplayAlert("Scanner", result, "accept", "cancel");
            }
            catch (Exception)
            {
            }
        }
    }
}
