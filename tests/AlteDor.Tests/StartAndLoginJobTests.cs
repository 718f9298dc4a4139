/*
 * Drives the running app's main page the way a user would, through the Ui helpers, to check the
 * start-up checks, logging in and out, exiting, the tiles that need a login, and the help texts.
 * Each test starts from Ui.Reset. Tests that change a server setting, a customer's password,
 * connectivity or the Process.Killed flag put it back in a finally block, because every test in
 * the "app" collection shares the same running app. Page alerts are read from Xamarin's
 * Dialogs.Shown list, and the dialogs shown through Acr are read through Ui.Dialogs.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Droid;
using AndroidHost;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // The jobs of the main page (pgMain2): the start's checks, log in, log out and exit, the tiles' login gate, help.
    [Collection("app")]
    public class StartAndLoginJobTests
    {
        /// <summary>
        /// Tests only check that an alert's message contains this text, so the page may add more
        /// text around it.
        /// </summary>
        private const string NeedsLogin = "برای استفاده از این قسمت از نرم افزار باید لاگین کنید";

        private static pgMain2 Main => (pgMain2)Ui.Navigation.RootPage;

        private static void TapOn(Page page, string name) => Ui.Tap(Ui.Find<View>(page, name));

        /// <summary>
        /// The app's main thread can add alerts while a test reads them, so the list is copied
        /// under its lock before it is filtered.
        /// </summary>
        private static AlertArguments[] PageAlerts()
        {
            lock (Dialogs.Shown) return Dialogs.Shown.OfType<AlertArguments>().ToArray();
        }

        /// <summary>Waits for the page's alert with this message text, displayed after the skip alerts before it.</summary>
        private static AlertArguments WaitForPageAlert(string text, int skip = 0)
        {
            // Skip lets a test wait for a later alert with the same text. In J2, skip 2 passes
            // over the logout question and the first exit question, so only the third page alert
            // can match.
            AppFixture.WaitFor(() => PageAlerts().Skip(skip).Any(a => a.Message.Contains(text)));
            return PageAlerts().Skip(skip).First(a => a.Message.Contains(text));
        }

        /// <summary>The user opens About from the main page and comes back, so the main page appears again.</summary>
        private static void ComeBackToMain()
        {
            // Tapping st12 opens pgAbout. Popping it makes pgMain2 appear again, so the start
            // checks run again when a test has set isFirst.
            TapOn(Main, "st12");
            Ui.WaitForPage<pgAbout>();
            MainThread.Run(() => Ui.Navigation.PopAsync());
            Ui.WaitForPage<pgMain2>();
        }

        [Fact]
        public void J0_TheStartLoadsTheSettingsOffersTheUpdateAndMarksChangedTables()
        {
            Ui.Reset();
            // The wait ends only after the service has started and pgMain2 has cleared isFirst, so
            // the first start's checks have finished before the test changes anything.
            AppFixture.WaitFor(() => Host.Started.OfType<MqttService>().Any() && !pgMain2.isFirst);
            Assert.Equal(21, App.belroroSetting.VersionCode);

            var settings = AppFixture.Server.Bank.Settings;
            // Adds a local row 9 with version '1' and IsUpdated 1, so the test can see the start
            // rewrite it to version "3" and IsUpdated 0.
            App.db.DBConn.Execute("INSERT INTO TbVersion (TbVersionID, Name, version, IsUpdated, Code) VALUES (9, 'DepositInterestRate', '1', 1, 9)");
            try
            {
                // as on the next start of the app: the server's higher VersionCode offers the update
                pgMain2.isFirst = true;
                ComeBackToMain();
                // Clearing is needed because WaitForDialog takes the last match in Shown. Without
                // it, this cancelled sheet would satisfy the wait for the next sheet straight
                // away.
                Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "انتخاب منبع به روز رسانی").Pick("انصراف");
                Ui.Dialogs.Clear();

                // a forced update has no cancel
                settings.ForceUpdate = true;
                pgMain2.isFirst = true;
                ComeBackToMain();
                var sheet = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "انتخاب منبع به روز رسانی");
                Assert.Null(sheet.Cancel);
                sheet.Pick("سایت بانک");
                // Choosing this source must open the server's UpdateLinkAddress as a system
                // intent.
                AppFixture.WaitFor(() => Host.SystemIntents.Any(i => i.Data?.ToString() == settings.UpdateLinkAddress));
                AppFixture.WaitFor(() => App.db.DBConn.ExecuteScalar<string>("SELECT version FROM TbVersion WHERE TbVersionID = 9") == "3");
                Assert.Equal(0, App.db.DBConn.ExecuteScalar<int>("SELECT IsUpdated FROM TbVersion WHERE TbVersionID = 9"));

                // the bank switched the app off: a message that cannot be cancelled, whose button ends the app
                settings.IsDisable = true;
                settings.DisableDescription = "سامانه در حال به روز رسانی است";
                pgMain2.isFirst = true;
                ComeBackToMain();
                // This message is shown through Android's AlertDialog, not through Acr, so it is
                // read from AlertDialog.Shown.
                AppFixture.WaitFor(() => Android.App.AlertDialog.Shown.Any(d => d.Message == settings.DisableDescription));
                var disabled = Android.App.AlertDialog.Shown.Last(d => d.Message == settings.DisableDescription);
                Assert.False(disabled.Cancelable);
                disabled.Click("تایید");
                Assert.True(Android.OS.Process.Killed);
            }
            finally
            {
                // Restores the shared server settings, the killed flag and the local table, so
                // later tests start from the defaults.
                settings.ForceUpdate = false;
                settings.IsDisable = false;
                settings.DisableDescription = "";
                Android.OS.Process.Killed = false;
                App.db.DBConn.Execute("DELETE FROM TbVersion WHERE TbVersionID = 9");
                Ui.Reset();
            }
        }

        [Fact]
        public void J1_WrongCredentialsShowTheMessageAndRightOnesOpenTheTileTappedBefore()
        {
            Ui.Reset();
            TapOn(Main, "st2");
            Ui.WaitForAlert(NeedsLogin);

            Ui.Type(Ui.Find<AdvEntry>(Main, "usernameEntry"), "ali");
            Ui.Type(Ui.Find<AdvEntry>(Main, "passwordEntry"), "Wrong@123");
            Ui.Click(Ui.Find<Button>(Main, "btn_Login"));
            // Wrong credentials only produce this toast; LoginStatus stays false.
            Ui.WaitForDialog<ToastConfig>(t => t.Description == "نام کاربری و یا رمز عبور اشتباه می باشد");
            Assert.False(ViewModels.appViewModel.LoginStatus);

            // LogIn uses ali's default credentials and returns only once LoginStatus is true and
            // pendingItem is 0.
            Ui.LogIn();
            Assert.NotEmpty(YaghutWebservice.SessionID);
            // The client's session id must belong to a server session opened for ali.
            Assert.Contains(AppFixture.Server.Bank.Sessions.Values, s => s.Id == YaghutWebservice.SessionID && s.Customer.Username == "ali");
            Ui.WaitForPage<pgDeposit>();
            Ui.Reset();
        }

        [Fact]
        public void LoginAsksForBothFieldsAndWarnsOfAWeakPasswordButGoesOn()
        {
            Ui.Reset();
            Ui.Type(Ui.Find<AdvEntry>(Main, "usernameEntry"), "sara");
            // An empty password gives the empty-fields alert and leaves the user logged out.
            Ui.Type(Ui.Find<AdvEntry>(Main, "passwordEntry"), "");
            Ui.Click(Ui.Find<Button>(Main, "btn_Login"));
            Ui.WaitForAlert("فیلد های خالی را پر کنید");
            Assert.False(ViewModels.appViewModel.LoginStatus);

            var sara = AppFixture.Server.Bank.Customers.Single(c => c.Username == "sara");
            var password = sara.Password;
            // Gives sara a weak server password for this test only, so the login succeeds and then
            // shows the weak-password alert.
            sara.Password = "12345678";
            try
            {
                Ui.LogIn("sara", "12345678");
                WaitForPageAlert("رمز عبور شما ضعیف است");
            }
            finally
            {
                sara.Password = password;
                Ui.Reset();
            }
        }

        [Fact]
        public void J2_TheExitTileLogsOutAndWithNoLoginItAndBackAskToEndTheApp()
        {
            Ui.Reset();
            TapOn(Main, "st2");
            Ui.WaitForAlert(NeedsLogin);
            Ui.LogIn();
            Ui.WaitForPage<pgDeposit>();
            Assert.NotEmpty(App.hDeposit.Items);
            // Goes back to the main page, because stExit is found on pgMain2.
            MainThread.Run(() => Ui.Navigation.PopAsync());
            TapOn(Main, "stExit");
            // Answering yes logs out. The wait on the next line also checks that the deposit list
            // is emptied.
            WaitForPageAlert("آیا مایل به خروج از حساب کاربری خود می باشید").SetResult(true);
            // the next customer is not offered this one's deposits
            AppFixture.WaitFor(() => !ViewModels.appViewModel.LoginStatus && YaghutWebservice.SessionID == string.Empty && App.hDeposit.Items.Count == 0);
            Assert.Same(Main, Ui.Top);

            try
            {
                // Once logged out, both the back button and stExit ask to end the app. The first
                // question is answered no, so the app must keep running for the second one.
                MainThread.Run(() => Ui.Navigation.SendBackButtonPressed());
                WaitForPageAlert("می خواهید از برنامه خارج شوید").SetResult(false);
                TapOn(Main, "stExit");
                WaitForPageAlert("می خواهید از برنامه خارج شوید", 2).SetResult(true);
                AppFixture.WaitFor(() => Android.OS.Process.Killed);
            }
            finally
            {
                Android.OS.Process.Killed = false;
            }
        }

        [Fact]
        public void TheTilesThatNeedALoginAskForItPassTheSessionGateAndSayWhenOffline()
        {
            Ui.Reset();
            var tiles = new[] { "st1", "st2", "st3", "st9", "st6" };
            for (var i = 0; i < tiles.Length; i++)
            {
                TapOn(Main, tiles[i]);   // one after the other, as a user taps them
                // Waiting for i + 1 alerts ties each tap to its own message before the next tile
                // is tapped.
                AppFixture.WaitFor(() => Ui.Dialogs.Shown.OfType<AlertShown>().Count(a => a.Message.Contains(NeedsLogin)) == i + 1);
            }

            // logging in opens the last of them, the cheque services
            Ui.LogIn();
            // Only the last tile tapped, st6, is opened after the login.
            Ui.WaitForPage<pgCheckServices>();
            MainThread.Run(() => Ui.Navigation.PopAsync());
            Ui.WaitForPage<pgMain2>();

            // logged in with no session, the tile only flashes the loading
            var session = YaghutWebservice.SessionID;
            // With LoginStatus true but no session id, the tile only shows the loading dialog and
            // stays on pgMain2. The session is restored afterwards.
            YaghutWebservice.SessionID = string.Empty;
            TapOn(Main, "st6");
            Ui.WaitForDialog<LoadingShown>(l => l.Text == "لطفا منتظر بمانید");
            Assert.IsType<pgMain2>(Ui.Top);
            YaghutWebservice.SessionID = session;

            CrossConnectivity.Current.IsConnected = false;
            try
            {
                foreach (var tile in new[] { "st1", "st2", "st3" })
                    TapOn(Main, tile);
                // Offline, each of the three taps gives its own connection toast, so the test
                // waits for exactly three.
                AppFixture.WaitFor(() => Ui.Dialogs.Shown.OfType<ToastConfig>().Count(t => t.Description == "خطا در متصل شدن به اینترنت") == 3);
                Assert.IsType<pgMain2>(Ui.Top);
            }
            finally
            {
                CrossConnectivity.Current.IsConnected = true;
                Ui.Reset();
            }
        }

        [Fact]
        public void J35_EachPagesHelpTileShowsItsText()
        {
            Ui.Reset();
            TapOn(Main, "stHelp");
            // The main page's own help is answered first, before the pages are visited.
            WaitForPageAlert("بعد از ورود، امکان مدیریت سپرده ها و تسهیلات").SetResult(true);

            var pages = new (string Tile, Type Page, string Help)[]
            {
                ("st4", typeof(pgServices), "نرخ سود سپرده و پرداخت اقساط"),
                ("st5", typeof(pgVAS), "خدمات ارزش افزوده"),
                ("st8", typeof(Views.Xaml.pgAcceleratedServices), "خدمات شتابی شامل پرداخت اقساط"),
                ("st11", typeof(pgTracking), "پیگیری تراکنش ها"),
                ("stSetting", typeof(pgSetting), "می توانید فونت برنامه"),
            };
            foreach (var (tile, type, help) in pages)
            {
                TapOn(Main, tile);
                AppFixture.WaitFor(() => type.IsInstanceOfType(Ui.Top));
                // On each of these pages, its own st1 tile shows its help text.
                TapOn(Ui.Top, "st1");
                WaitForPageAlert(help).SetResult(true);
                // Resetting returns to pgMain2 and clears the alerts, so the next page's wait with
                // skip 0 sees only new alerts.
                Ui.Reset();
            }
        }
    }
}
