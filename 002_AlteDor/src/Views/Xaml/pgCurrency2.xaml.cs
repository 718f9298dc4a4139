/*
 * Shows currency rates in a list and refreshes them on a background task started by the
 * constructor. LoadData shows a loading dialog and awaits UpdateData, then fills the list and
 * closes the dialog on the main thread. One tap recognizer on st1 and st3 leads to Menu_Clicked,
 * which animates the tapped layout and then shows help or returns to the root page.
 */
using AlteDor;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace AlteDor.Views.Xaml
{
    public partial class pgCurrency2 : ContentPage
    {
        ActivityIndicator ai_Currency = new ActivityIndicator();
        private string s = "";
        public pgCurrency2()
        {

            InitializeComponent();
            btnUpdateDate.BackgroundColor = App.TransparentBackgroundColor;
            // LoadData runs on a thread-pool task, so the constructor returns without waiting for
            // the network fetch.
            Task t = new Task(LoadData);
            t.Start();
            stMain.BackgroundColor = App.TransparentBackgroundColor;
            var tap = new TapGestureRecognizer();
            // Both layouts share this recognizer, and Menu_Clicked tells them apart by comparing
            // the sender with st1 and st3.
            tap.Tapped += (s, e) => Menu_Clicked(s, e);
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);

            ai_Currency = new ActivityIndicator();
            ai_Currency.IsRunning = true;
            ai_Currency.IsVisible = true;
            using (Currencies currencies = new Currencies())
            {              
                // The label shows the time the page was built, formatted through
                // CTimeUtility.FncToPersian, not the time the rates were fetched.
                btnUpdateDate.Text = string.Format("تاریخ آخرین بروزرسانی : {0}", CTimeUtility.FncToPersian(DateTime.Now));
                
            }
        }

        public async void LoadData()
        {
            List<HCurrency> lst_CurrencySync;

            CDialog.ManualLoading("در حال به روز رسانی");
            await Task.Delay(100);
            lst_CurrencySync = await UpdateData();
            // The list and the dialog are UI objects, so they are set here on the main thread
            // after the background fetch returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                lsv_Currency.ItemsSource = lst_CurrencySync;
                ai_Currency.IsRunning = false;
                ai_Currency.IsVisible = false;
                CDialog.ManualLoading(null);
                await Task.Delay(100);
            });
        }

        /// <summary>
        /// Merges fetched rates into the stored rows by Category, then reads HCurrency rows back
        /// from the store. On any exception an error is shown and the stored rows are read as
        /// they were.
        /// </summary>
        public async Task<List<HCurrency>> UpdateData()
        {
            try
            {
                using (Currencies currencies = new Currencies())
                {
                    List<Currency> lst_CurrencyAsync = await new Currency_RSS().Web_Currency_Select();
                    var lst_CurrencySql = await currencies.Currency_SelectAllAsync();

                    foreach (var item in lst_CurrencySql)
                    {
                        // Each stored row searches the fetched list. If several fetched rows share
                        // a Category, the first one wins. A stored row with no match keeps its old
                        // value and date.
                        var row = lst_CurrencyAsync.Where(currency => currency.Category == item.Category).FirstOrDefault();
                        if (row != null)
                        {
                            item.CurrencyValue = row.CurrencyValue;

                            item.ShamsiDate = row.ShamsiDate;


                        }
                    }



                    // When offline, the merged values are not written back and are lost when this
                    // block ends.
                    if (CConnectivity.IsConnected)
                        currencies.UpdateAll(lst_CurrencySql);

                }

                using (Currencies currencies = new Currencies())
                {
                    return await currencies.HCurrency_SelectAllAsync();
                }
            }
            catch (Exception)
            {
                CDialog.Toast(Acr.UserDialogs.ToastEvent.Error);
                using (Currencies currencies = new Currencies())
                    return await currencies.HCurrency_SelectAllAsync();
            }
        }

        private async void Menu_Clicked(object sender, EventArgs e)
        {
            var view = sender as StackLayout;
            // The fade back toward 0.8 is not awaited, so it runs alongside the scale pulse below.
            view.Opacity = 0.2;
            view.FadeTo(0.8, 250);

            view.AnchorX = 0.48;
            view.AnchorY = 0.48;

            // Two 30 ms steps shrink the layout to 90% around a point near its centre and then
            // restore it.
            await view.ScaleTo(0.9, 30, Easing.Linear);

            await view.ScaleTo(1, 30, Easing.Linear);


            if (view == st1)
            {
                await DisplayAlert("راهنما", "نرخ ارزهای مطرح دنیا به صورت آنلاین در این صفحه قابل مشاهده است. مرجع اطلاعات سایت بانک مرکزی می باشد",
                "تایید");
            }
            if (view == st3)
                await Navigation.PopToRootAsync();


            // Full opacity returns only after the alert is closed or the navigation completes.
            view.Opacity = 1;
            view.FadeTo(1, 250);
        }
    }
}
