/*
 * Runs the main page's service tiles end to end and checks what each page shows against the
 * server's data and the local database. Along the way the tests change server rows, local
 * settings, the location, the culture, the device credential or the server address. Each change is
 * put back in a finally block before the UI is reset. Pick, WaitForPageAlert, Intents, Extra and
 * Back wrap the dialog records, the system intents the host collects and page navigation. The
 * shared root page is reached through Main.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Droid;
using AlteDor.Mobile;
using AlteDor.PushNotification.Views;
using AlteDor.Views.Xaml;
using Android.Content;
using Android.Locations;
using AndroidHost;
using Plugin.ExternalMaps;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // The service jobs from the main page's tiles: currency rates, interest rates, branches, charity, the
    // transaction history and the about page.
    [Collection("app")]
    public class ServiceJobTests
    {
        /// <summary>
        /// The root page is the main page, whose tiles the tests tap by name.
        /// </summary>
        private static pgMain2 Main => (pgMain2)Ui.Navigation.RootPage;

        [Fact]
        public void CurrencyRatesFromTheFeedUpdateTheStoredRowsAndTheList()
        {
            Ui.Reset();
            // The local rows as they were before the test; finally writes them back with
            // UpdateAll.
            var stored = App.db.DBConn.Table<Currency>().ToList();
            var usd = AppFixture.Server.Bank.CurrencyRates.Single(r => r.Category == "دلار آمریکا");
            var value = usd.Value;
            // A distinct value lets the test tell the fetched rate from a stored one.
            usd.Value = 1234000;
            try
            {
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "st7"));
                var page = Ui.WaitForPage<pgCurrency2>();
                var list = Ui.Find<ListView>(page, "lsv_Currency");
                // ItemsSource becomes a List<HCurrency> once the page has filled the list, so the
                // wait ends after loading.
                AppFixture.WaitFor(() => MainThread.Run(() => list.ItemsSource) is List<HCurrency>);

                var row = App.db.DBConn.Table<Currency>().Single(c => c.Category == "دلار آمریکا");
                Assert.Equal(1234000, row.CurrencyValue);
                // All of the feed's rates are stored under the same ShamsiDate as the updated row.
                Assert.Equal(AppFixture.Server.Bank.CurrencyRates.Count, App.db.DBConn.Table<Currency>().Count(c => c.ShamsiDate == row.ShamsiDate));
                var shown = (List<HCurrency>)MainThread.Run(() => list.ItemsSource);
                // The list formats the value with thousands separators and a rial suffix, so
                // 1234000 shows as 1,234,000.
                Assert.Equal("1,234,000 ریال", shown.Single(c => c.CurrencyName == "دلار آمریکا").CurrencyValue);
                // The list has as many entries as the table had before, so the fetch updated rows
                // and added none.
                Assert.Equal(stored.Count, shown.Count);
            }
            finally
            {
                usd.Value = value;
                // UpdateAll rewrites each stored row by its key, undoing the fetched value.
                App.db.DBConn.UpdateAll(stored);
                Ui.Reset();
            }
        }

        [Fact]
        public void WithTheFeedDownTheStoredRatesAreListedWithAnError()
        {
            Ui.Reset();
            // The server address is a private instance field of the configs object, so it is read
            // and set through reflection.
            var server = typeof(GlobalConfigs).GetField("server", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var host = server.GetValue(GlobalConfigs.Configs);
            server.SetValue(GlobalConfigs.Configs, "127.0.0.1:9");   // nothing answers there: the rates feed is down
            try
            {
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "st7"));
                var list = Ui.Find<ListView>(Ui.WaitForPage<pgCurrency2>(), "lsv_Currency");
                // The failed fetch is reported with a toast.
                Ui.WaitForDialog<ToastConfig>(t => t.Description == "خطا در انجام عملیات");
                AppFixture.WaitFor(() => MainThread.Run(() => list.ItemsSource) is List<HCurrency>);
                // The list still shows every stored row, taken from the local table in place of
                // the feed.
                Assert.Equal(App.db.DBConn.Table<Currency>().Count(), ((List<HCurrency>)MainThread.Run(() => list.ItemsSource)).Count);
            }
            finally
            {
                server.SetValue(GlobalConfigs.Configs, host);
                Ui.Reset();
            }
        }

        [Fact]
        public void DepositInterestRatesComeFromTheServer()
        {
            Ui.Reset();
            // The server's list is read directly, so the expected names and rates are exactly what
            // it serves.
            var rates = AppFixture.Server.Bank.InterestRates;
            Ui.Tap(Ui.Find<StackMainButtons>(Main, "st4"));
            Ui.Click(Ui.ByAutomationId<Button>(Ui.WaitForPage<pgServices>(), "rate_Click"));
            var page = Ui.WaitForPage<pgDepositInterestRate>();

            // The fourth rate label is waited on as the sign that the rates have arrived.
            AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Label>(page, "rate4").Text) == "%" + rates[3].Rate);
            for (int i = 1; i <= 4; i++)
            {
                // Label i shows rates[i-1], and the rate label puts a percent sign before the
                // value.
                Assert.Equal(rates[i - 1].Name, MainThread.Run(() => Ui.Find<Label>(page, "depositinterest" + i).Text));
                Assert.Equal("%" + rates[i - 1].Rate, MainThread.Run(() => Ui.Find<Label>(page, "rate" + i).Text));
            }
            Ui.Reset();
        }

        [Fact]
        public void BranchesNearestFirstTheNearestOnTheMapAndTheFilter()
        {
            Ui.Reset();
            LocationManager.Position = new Location { Latitude = 35.80, Longitude = 51.43 };   // by Tajrish
            // Requests records every map the app asked the external maps plugin to open.
            var maps = CrossExternalMaps.Current.Requests;
            // A device set to Persian: its decimal separator is not the dot the stored coordinates have.
            var culture = MainThread.Run(() => CultureInfo.CurrentCulture);
            // CurrentCulture is per thread, so it is read and set on the main thread, where the
            // page's code runs.
            MainThread.Run(() => CultureInfo.CurrentCulture = new CultureInfo("fa-IR"));
            try
            {
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "btnMap"));
                var page = Ui.WaitForPage<pgBranch>();
                var list = Ui.Find<ListView>(page, "lst_Branch");
                // Reads the names in list order; ItemsSource is touched only on the main thread.
                Func<string[]> names = () => MainThread.Run(() => ((IEnumerable<BranchViewModel>)list.ItemsSource).Select(b => b.Name).ToArray());
                // The four branches are sorted by distance from the set position, nearest first.
                AppFixture.WaitFor(() => list.ItemsSource != null && names().Length == 4);
                Assert.Equal(new[] { "شعبه تجریش", "شعبه ونک", "شعبه مرکزی", "شعبه چهارباغ" }, names());

                // The nearest branch's address, and its place on the map.
                Ui.Tap(Ui.Find<StackLayout>(page, "st5"));
                // Tapping st5 shows the nearest branch's address, and accepting it asks the maps
                // plugin to open that branch.
                var nearest = WaitForPageAlert("آدرس : تجریش، میدان قدس");
                nearest.SetResult(true);
                // The coordinates arrive as the stored doubles, unaffected by the Persian decimal
                // separator.
                AppFixture.WaitFor(() => maps.Any(m => m.Name == "شعبه تجریش" && m.Latitude == 35.8045 && m.Longitude == 51.4336));

                // A branch's own map button.
                MainThread.Run(() =>
                {
                    // A cell is built from the list's item template and bound to one branch, and
                    // its map button is fired through SendClicked as a tap would fire it.
                    var cell = (BranchCell)list.ItemTemplate.CreateContent();
                    cell.BindingContext = ((IEnumerable<BranchViewModel>)list.ItemsSource).Single(b => b.Name == "شعبه مرکزی");
                    ((IButtonController)cell.FindByName<Button>("btn_Map")).SendClicked();
                });
                Assert.Contains(maps, m => m.Name == "شعبه مرکزی" && m.Latitude == 35.6961 && m.Longitude == 51.4231);

                // The filter: a province needs a city.
                Ui.Tap(Ui.Find<StackLayout>(page, "st2"));
                var filter = Ui.WaitForPage<pgBranchFilter>();
                Ui.Click(Ui.Find<Button>(filter, "btnProvince"));
                Pick("انتخاب استان", "تهران");
                // Pressing Done with a province but no city shows an alert and leaves the filter
                // open.
                Ui.Click(Ui.Find<Button>(filter, "btnDone"));
                WaitForPageAlert("شهر را انتخاب کنید");
                Ui.Click(Ui.Find<Button>(filter, "btnCity"));
                Pick("انتخاب شهر", "شمیرانات");
                Ui.Click(Ui.Find<Button>(filter, "btnDone"));
                Ui.WaitForPage<pgBranch>();
                // With a province and a city chosen, only the branches of that city remain.
                AppFixture.WaitFor(() => names().SequenceEqual(new[] { "شعبه تجریش" }));

                // A name that no branch has.
                Ui.Tap(Ui.Find<StackLayout>(page, "st2"));
                filter = Ui.WaitForPage<pgBranchFilter>();
                Ui.Type(Ui.Find<Entry>(filter, "entryName"), "شعبه ناموجود");
                Ui.Click(Ui.Find<Button>(filter, "btnDone"));
                WaitForPageAlert("شعبه ای یافت نشد");
                // A name with no match empties the list instead of keeping the previous result.
                Assert.Empty(names());

                // The branch page opened again: the page left before answers the filter no more.
                Ui.Reset();
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "btnMap"));
                page = Ui.WaitForPage<pgBranch>();
                Ui.Tap(Ui.Find<StackLayout>(page, "st2"));
                filter = Ui.WaitForPage<pgBranchFilter>();
                Ui.Type(Ui.Find<Entry>(filter, "entryName"), "شعبه ناموجود");
                Ui.Click(Ui.Find<Button>(filter, "btnDone"));
                WaitForPageAlert("شعبه ای یافت نشد");
                // Settle lets pending work finish, so an alert from the earlier page would have
                // time to appear.
                Ui.Settle();
                // Exactly one alert with this message may appear; a second one would come from the
                // page left before.
                Assert.Single(Dialogs.Shown.ToArray().OfType<AlertArguments>(), a => a.Message == "شعبه ای یافت نشد");
            }
            finally
            {
                // Culture and position are put back even when an assertion failed.
                MainThread.Run(() => CultureInfo.CurrentCulture = culture);
                LocationManager.Position = null;
                Ui.Reset();
            }
        }

        [Fact]
        public void WithLocationOffTheBranchesComeByCityAndThePromptOpensTheLocationSettings()
        {
            Ui.Reset();
            // With no position the page can't order the branches by distance.
            LocationManager.Position = null;
            Ui.Tap(Ui.Find<StackMainButtons>(Main, "btnMap"));
            var page = Ui.WaitForPage<pgBranch>();
            // Accepting the prompt starts the system's location source settings.
            WaitForPageAlert("جهت مشاهده نزدیک ترین شعب، مکان یابی را فعال کنید").SetResult(true);
            AppFixture.WaitFor(() => Intents().Any(i => i.Action == Android.Provider.Settings.ActionLocationSourceSettings));
            var list = Ui.Find<ListView>(page, "lst_Branch");
            // Without a position the branches come in city order, so the city ids read 1, 1, 2, 3.
            Assert.Equal(new[] { 1, 1, 2, 3 }, MainThread.Run(() => ((IEnumerable<BranchViewModel>)list.ItemsSource).Select(b => b.CityID).ToArray()));
            Ui.Reset();
        }

        [Fact]
        public void ACharityIsPaidFromADepositLoggedAndShownInTheHistory()
        {
            Ui.Reset();
            var bank = AppFixture.Server.Bank;
            // The customer's deposit pays; the charity's deposit, found across all customers,
            // receives.
            var deposit = bank.Customers.Single(c => c.Username == "sara").Deposits.Single(d => d.Number == "0300-10-2234567-1");
            var account = bank.Customers.SelectMany(c => c.Deposits).Single(d => d.Number == "0200-20-9000001-1");   // Mahak's
            // Balances and statement lengths of both deposits are kept, and finally restores them
            // by cutting each statement back.
            var before = new[] { deposit, account }.Select(d => (d, d.Balance, d.Statement.Count)).ToList();
            // Log rows past this count belong to this test and are deleted at the end.
            int logs = App.db.DBConn.Table<Log>().Count();
            try
            {
                Ui.LogIn("sara", "Sara@12345");
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "st9"));
                var page = Ui.WaitForPage<pgCharities>();
                var list = Ui.Find<ListView>(page, "lst_Charity");
                Func<List<Charity>> shown = () => MainThread.Run(() => ((IEnumerable<Charity>)list.ItemsSource)?.ToList());
                // The list is read null-safely because ItemsSource is empty until the charities
                // arrive.
                AppFixture.WaitFor(() => shown()?.Count == bank.Charities.Count);
                Assert.Equal(bank.Charities.Select(c => c.CharityName), shown().Select(c => c.CharityName));

                // Filter by name, province and city.
                MainThread.Run(() => ((IMenuItemController)page.ToolbarItems.Single()).Activate());
                var filter = Ui.WaitForPage<pgCharitiesFilter>();
                Ui.Type(Ui.Find<Entry>(filter, "entryName"), "محک");
                Ui.Click(Ui.Find<Button>(filter, "btnProvince"));
                Pick("انتخاب استان", "تهران");
                Ui.Click(Ui.Find<Button>(filter, "btnCity"));
                Pick("انتخاب شهر", "تهران");
                Ui.Click(Ui.Find<Button>(filter, "btnDone"));
                Ui.WaitForPage<pgCharities>();
                AppFixture.WaitFor(() => shown().Count == 1);
                var mahak = shown().Single();
                Assert.Equal("موسسه خیریه محک", mahak.CharityName);

                // Pay it from a deposit.
                MainThread.Run(() => ((IListViewController)list).NotifyRowTapped(0, null));
                AppFixture.WaitFor(() => App.hDeposit.Items.Any(d => d.depositNumber == deposit.Number));   // the page's deposits have come
                Ui.Click(Ui.Find<Button>(page, "btn_Deposit"));
                Pick("سپرده ها", deposit.Number);
                // One rial above the balance makes the server refuse the payment, and the page
                // shows the refusal as a toast.
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), (deposit.Balance + 1).ToString());
                Ui.Click(Ui.Find<Button>(page, "btn_Pay"));
                Ui.WaitForDialog<ToastConfig>(t => t.Description == "موجودی سپرده کافی نیست");   // the bank's refusal
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "150000");
                Ui.Click(Ui.Find<Button>(page, "btn_Pay"));
                var receipt = Ui.WaitForPage<pgLog>();

                // The 150,000 leaves the payer's deposit and reaches the charity's.
                Assert.Equal((before[0].Balance - 150000, before[1].Balance + 150000), (deposit.Balance, account.Balance));
                var log = App.db.DBConn.Table<Log>().ToList().Last();
                // Type 7 is the charity kind. Source and Destination are the two account numbers,
                // and Price is the plain amount.
                Assert.Equal((7, deposit.Number, mahak.AccountNumber, "150000"), (log.Type, log.Source, log.Destination, log.Price));
                // The tracking number is the reference of the server statement row the payment
                // added.
                Assert.Equal(deposit.Statement.Last().Reference, log.TrackingNumber);

                // The receipt's share button.
                Ui.Click(Ui.ByAutomationId<Button>(receipt, "btn_Share_OnClick"));
                // The share button starts an ActionSend intent, which is the last one the host
                // recorded.
                var share = Intents().Last();
                Assert.Equal(Intent.ActionSend, share.Action);
                Assert.Contains("شماره پیگیری : " + log.TrackingNumber, Extra(share, Intent.ExtraText));

                // The charity history.
                Ui.Reset();
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "st11"));
                Ui.Click(Ui.ByAutomationId<Button>(Ui.WaitForPage<pgTracking>(), "Charity_Click"));
                var history = Ui.Find<ListView>(Ui.WaitForPage<CharityLog>(), "lst_Log");
                // The history lists the fresh payment first.
                Assert.Equal(log.TrackingNumber, MainThread.Run(() => ((IEnumerable<Log>)history.ItemsSource).First().TrackingNumber));
            }
            finally
            {
                // Skip(logs) relies on the table reading back in insertion order, so the rows past
                // the old count are this test's.
                foreach (var row in App.db.DBConn.Table<Log>().ToList().Skip(logs))
                    App.db.DBConn.Delete(row);
                foreach (var (d, balance, count) in before)
                {
                    d.Balance = balance;
                    // With nothing added to a statement, the count removed is zero.
                    d.Statement.RemoveRange(count, d.Statement.Count - count);
                }
                Ui.Reset();
            }
        }

        [Fact]
        public void TheHistoryListsTheLogRowsOfEachKind()
        {
            Ui.Reset();
            // Each entry pairs a history button with the page it opens and the log type that page
            // lists.
            var pages = new (string Button, Type Page, int Type)[]
            {
                ("CardTransfer_Click", typeof(pgCardTransferLog), 1), ("DepositTransfer_Click", typeof(DepositTransferLog), 2),
                ("LoanPay_Click", typeof(LoanPayLog), 3), ("BillPay_click", typeof(BillPayLog), 5), ("BuyCredit_Click", typeof(pgBuyCreditLog), 6),
                ("Charity_Click", typeof(CharityLog), 7), ("DepositTransferAC_Click", typeof(AcTransferLog), 8), ("LoanPayAC_Click", typeof(AcLoanLog), 9)
            };
            // One log row per type, each with a tracking number built from its type and no Source
            // value.
            var rows = pages.Select(p => new Log { Type = p.Type, TrackingNumber = "J27-" + p.Type, Price = "1000", Date = "1405/09/22", Time = "10:00" }).ToList();
            App.db.DBConn.InsertAll(rows);
            try
            {
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "st11"));
                var tracking = Ui.WaitForPage<pgTracking>();
                foreach (var p in pages)
                {
                    Ui.Click(Ui.ByAutomationId<Button>(tracking, p.Button));
                    // The page type on top of the stack shows the button opened the right history.
                    AppFixture.WaitFor(() => Ui.Top.GetType() == p.Page);
                    var list = Ui.Find<ListView>(Ui.Top, "lst_Log");
                    var shown = MainThread.Run(() => ((IEnumerable<Log>)list.ItemsSource).ToList());
                    // Each page lists only its own type.
                    Assert.All(shown, l => Assert.Equal(p.Type, l.Type));
                    Assert.Equal("J27-" + p.Type, shown.First().TrackingNumber);
                    // a row shows what it has a value for and hides the rest
                    var cell = MainThread.Run(() => list.TemplatedItems[0]);
                    Assert.Equal((true, false), (Ui.Shown(Ui.Find<Label>(cell, "lbl_TrackingNumber")), Ui.Shown(Ui.Find<Label>(cell, "lbl_Source"))));
                    // Popping back to the tracking page readies it for the next button.
                    MainThread.Run(() => Ui.Navigation.PopAsync());
                    Ui.WaitForPage<pgTracking>();
                }
            }
            finally
            {
                foreach (var row in rows)
                    App.db.DBConn.Delete(row);
                Ui.Reset();
            }
        }

        [Fact]
        public void AboutOpensTheWebPageCallsTheBankTheHelpTheCommentAndThePushPages()
        {
            Ui.Reset();
            var store = DependencyService.Get<IDataStore>();
            // Any saved push credential is held and the store emptied, so the push button first
            // opens registration.
            var credential = store.LoadCredential();
            store.DeleteCredential();
            try
            {
                Ui.Tap(Ui.Find<StackMainButtons>(Main, "st12"));
                var about = Ui.WaitForPage<pgAbout>();

                Ui.Click(Ui.ByAutomationId<Button>(about, "Web_Click"));
                var web = Ui.WaitForPage<pgBelroroWebPage>();
                // The web page's WebView gets a URL source pointing to the bank's site.
                Assert.Equal("http://www.bank.example/", MainThread.Run(() => ((UrlWebViewSource)Ui.Find<WebView>(web, "WebView1").Source).Url));
                Back<pgAbout>();

                Ui.Click(Ui.ByAutomationId<Button>(about, "Complaint_Phone_Click"));
                // The call buttons start ActionCall intents with tel: data, and Help starts an
                // ActionView intent on the help document.
                Assert.Equal((Intent.ActionCall, "tel:02100000000"), (Intents().Last().Action, Intents().Last().Data.ToString()));
                Ui.Click(Ui.ByAutomationId<Button>(about, "Customer_Call_Click"));
                Assert.Equal((Intent.ActionCall, "tel:0210000"), (Intents().Last().Action, Intents().Last().Data.ToString()));
                Ui.Click(Ui.ByAutomationId<Button>(about, "Help_Click"));
                Assert.Equal((Intent.ActionView, "https://mobilebank.bank.example/downloads/help.pdf"), (Intents().Last().Action, Intents().Last().Data.ToString()));

                Ui.Click(Ui.ByAutomationId<Button>(about, "Comment_Click"));
                Ui.WaitForPage<pgSendComment>();
                Back<pgAbout>();

                Ui.Click(Ui.ByAutomationId<Button>(about, "Push_Click"));
                Ui.WaitForPage<RegisterPage>();
                Back<pgAbout>();
                // With a credential stored, the same button opens the push main page instead.
                store.SaveCredential("+989351234567", "push-secret");
                Ui.Click(Ui.ByAutomationId<Button>(about, "Push_Click"));
                Ui.WaitForPage<MainPage_Push>();
            }
            finally
            {
                store.DeleteCredential();
                // Only a credential held before the test is written back.
                if (credential != null)
                    store.SaveCredential(credential.Item1, credential.Item2);
                Ui.Reset();
            }
        }

        private static void Pick(string sheet, string option)
        {
            // Unlike the Pick in PaymentJobTests, the sheet is matched by title alone and the
            // option by its exact text.
            var config = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == sheet);
            MainThread.Run(() => config.Pick(option));
        }

        /// <summary>Waits for a DisplayAlert of a page whose message contains text.</summary>
        private static AlertArguments WaitForPageAlert(string text)
        {
            AlertArguments alert = null;
            // Takes the newest alert whose message contains the text; an alert with a null message
            // never matches.
            AppFixture.WaitFor(() => (alert = Dialogs.Shown.ToArray().OfType<AlertArguments>().LastOrDefault(a => a.Message?.Contains(text) == true)) != null);
            return alert;
        }

        private static List<Intent> Intents()
        {
            // A copy is taken under the host's lock on the list, so callers enumerate a snapshot.
            lock (Host.SystemIntents) return Host.SystemIntents.ToList();
        }

        /// <summary>A string extra of an intent (the stand-in's Bundle keeps it in its map).</summary>
        private static string Extra(Intent intent, string name) =>
            ((IDictionary)typeof(Android.OS.Bundle).GetField("values", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(intent.Extras))[name] as string;

        private static void Back<T>() where T : Page
        {
            // Pops the top page and waits until T is on top again.
            MainThread.Run(() => Ui.Navigation.PopAsync());
            Ui.WaitForPage<T>();
        }
    }
}
