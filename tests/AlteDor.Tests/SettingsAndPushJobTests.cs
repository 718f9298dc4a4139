/*
 * Drives the app's settings, about and push-message screens through the Ui helper, starting from
 * the main page. The app runs against the in-process bank server, push broker and registration
 * server that AppFixture holds. Each test checks what the screen shows and also the state behind
 * it: server records, the app's SQLite tables, stored credentials and posted notifications. The
 * collection shares one app and one server, so every test calls Ui.Reset first and undoes its own
 * changes in a finally block. That includes customer fields, a settings row, comments,
 * credentials, inbox messages and platform hooks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Droid;
using AlteDor.Mobile;
using AlteDor.PushNotification.Views;
using Android.App;
using Application = Android.App.Application;
using Android.Content;
using Android.Net;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // The jobs of the settings and about pages (change username and password, font size, a comment) and of push
    // messages (register a phone, the inbox), run as a user runs them from the main page.
    [Collection("app")]
    public class SettingsAndPushJobTests
    {
        /// <summary>
        /// The bank lives on the shared fixture server, so anything a test changes on it stays
        /// changed for the later tests in the collection.
        /// </summary>
        private static BankServer.Bank Bank => AppFixture.Server.Bank;

        /// <summary>
        /// Single throws unless exactly one customer is named sara, so a test that renames her must
        /// hold the object it got before the rename.
        /// </summary>
        private static BankServer.Customer Sara => Bank.Customers.Single(c => c.Username == "sara");

        /// <summary>
        /// The cast throws if the navigation root is anything other than pgMain2.
        /// </summary>
        private static pgMain2 Main => (pgMain2)Ui.Navigation.RootPage;

        /// <summary>Answers the page's DisplayAlert whose message contains text.</summary>
        private static void Answer(string text, bool ok)
        {
            // Stays null until the wait below finds a match, and the WaitFor lambda assigns it.
            AlertArguments alert = null;
            // Matches on a ToArray snapshot of the shown dialogs, so alerts added meanwhile don't
            // break the scan. LastOrDefault with the IsCompleted check picks the newest unanswered
            // alert, which skips an earlier one with the same text.
            AppFixture.WaitFor(() => (alert = Dialogs.Shown.ToArray().OfType<AlertArguments>().LastOrDefault(a => a.Message?.Contains(text) == true && !a.Result.Task.IsCompleted)) != null);
            // Completing the result resumes the page code that is awaiting the alert, with ok as
            // the user's choice.
            alert.SetResult(ok);
        }

        /// <summary>
        /// Goes from main to settings, then to the change button, which shows pgChangeUserPass as
        /// the current page of a NavigationPage. The tab is picked on the UI thread, and Single
        /// throws if that tab type is missing or repeated.
        /// </summary>
        private static TPage OpenChangeTab<TPage>() where TPage : Page
        {
            Ui.Tap(Ui.Find<StackLayout>(Main, "stSetting"));
            var setting = Ui.WaitForPage<pgSetting>();
            Ui.Click(Ui.Find<Button>(setting, "btn_changeUserPass"));
            var tabs = (pgChangeUserPass)Ui.WaitForPage<NavigationPage>().CurrentPage;
            return MainThread.Run(() => tabs.Children.OfType<TPage>().Single());
        }

        [Fact]
        public void ChangingTheUsernameLogsOutAndTheOldNameNoLongerLogsIn()
        {
            Ui.Reset();
            // Taken now because the Sara lookup by the old name fails once the rename succeeds.
            var sara = Sara;
            try
            {
                Ui.LogIn("sara", "Sara@12345");
                var page = OpenChangeTab<pgChangeUsername>();
                Ui.Type(Ui.Find<Entry>(page, "en_UserName"), "sara");
                Ui.Type(Ui.Find<Entry>(page, "en_NewUserName"), "sara.new");
                Ui.Type(Ui.Find<Entry>(page, "en_ReNewUserName"), "sara.new");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Save_Click"));

                // On success the app goes back to settings and logs out, so LoginStatus turns
                // false.
                Ui.WaitForAlert("تغییر نام کاربری شما با موفقیت انجام شد");
                Ui.WaitForPage<pgSetting>();
                Assert.False(ViewModels.appViewModel.LoginStatus);
                // The server's Login returns null for the old name but accepts the new one with
                // the same password.
                Assert.Null(Bank.Login("sara", "Sara@12345"));
                Assert.NotNull(Bank.Login("sara.new", "Sara@12345"));
            }
            finally
            {
                // Set back directly on the server object, since the rename cannot be undone
                // through the app while logged out.
                sara.Username = "sara";
                Ui.Reset();
            }
        }

        [Fact]
        public void ChangingThePasswordNeedsAStrongEnoughOneAndTheCurrentOne()
        {
            Ui.Reset();
            var sara = Sara;
            try
            {
                Ui.LogIn("sara", "Sara@12345");
                var page = OpenChangeTab<pgChangePassword>();
                // The strength label updates as the new password is typed, so it is read right
                // after typing with no save.
                var label = Ui.Find<Label>(page, "lbl_PassQuality");
                Ui.Type(Ui.Find<Entry>(page, "en_Password"), "Sara@12345");
                Ui.Type(Ui.Find<Entry>(page, "en_NewPassword"), "sarasara1");
                Ui.Type(Ui.Find<Entry>(page, "en_ReNewPassword"), "sarasara1");
                Assert.Contains("خیلی ضعیف", MainThread.Run(() => label.Text));   // five repeats
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Save_Click"));
                // A weak new password is rejected before the current one is checked.
                Ui.WaitForAlert("رمز عبور انتخابی، مناسب نمی باشد");

                Ui.Type(Ui.Find<Entry>(page, "en_NewPassword"), "Rose@2024k");
                Ui.Type(Ui.Find<Entry>(page, "en_ReNewPassword"), "Rose@2024k");
                Assert.Contains("خیلی قوی", MainThread.Run(() => label.Text));
                // The new password is now strong, so only the wrong current one can fail. That
                // failure comes as a toast, not an alert, and the server password stays the same.
                Ui.Type(Ui.Find<Entry>(page, "en_Password"), "Wrong@12345");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Save_Click"));
                Ui.WaitForDialog<ToastConfig>(t => t.Description?.Contains("رمز عبور فعلی اشتباه است") == true);
                Assert.Equal("Sara@12345", sara.Password);

                // Only with the right current password does the save go through, and it then logs
                // out just as the rename does.
                Ui.Type(Ui.Find<Entry>(page, "en_Password"), "Sara@12345");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Save_Click"));
                Ui.WaitForAlert("تغییر کلمه عبور شما با موفقیت انجام شد");
                Ui.WaitForPage<pgSetting>();
                Assert.False(ViewModels.appViewModel.LoginStatus);
                Assert.Equal("Rose@2024k", sara.Password);
            }
            finally
            {
                sara.Password = "Sara@12345";
                Ui.Reset();
            }
        }

        [Fact]
        public void TheFontSizeIsKeptAndTheAppCloses()
        {
            Ui.Reset();
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            metrics.Density = 2f;   // a font scale of 1/2: IGetDpi gives 2
            try
            {
                Ui.Tap(Ui.Find<StackLayout>(Main, "stSetting"));
                var page = Ui.WaitForPage<pgSetting>();
                var slider = Ui.Find<Slider>(page, "slider");
                // The range follows the density, so with density 1 the same slider would run from
                // 11 to 17.
                Assert.Equal((22d, 34d), MainThread.Run(() => (slider.Minimum, slider.Maximum)));   // 14 × 2 ± 3 × 2

                MainThread.Run(() => slider.Value = 31);
                // The preview label's size follows the slider value directly.
                Assert.Equal(31, MainThread.Run(() => Ui.Find<Label>(page, "lbl_font").FontSize));
                Ui.Click(Ui.Find<Button>(page, "btn_Default"));
                // Default puts the slider back to the middle of the range: 14 × 2 = 28.
                Assert.Equal(28, MainThread.Run(() => slider.Value));
                MainThread.Run(() => slider.Value = 30);
                Ui.Click(Ui.Find<Button>(page, "btn_Done"));
                // Answering yes to the restart prompt saves the values and then kills the process,
                // which shows up here as the Killed flag.
                Answer("برای مشاهده تغییرات، برنامه را مجددا باز کنید", true);

                AppFixture.WaitFor(() => Android.OS.Process.Killed);
                // A new Settings object reads the saved values back: font 30, and connection "net"
                // next to it.
                using (var settings = new Settings())
                    Assert.Equal((30d, "net"), (settings.Setting_SelectFont(), settings.Setting_SelectConnection()));
            }
            finally
            {
                // Restores the density and the Killed flag so other tests don't see a half-size
                // font scale or a process that is already killed.
                metrics.Density = 1f;
                Android.OS.Process.Killed = false;
                // Empties the value of setting row 1, undoing what Done saved.
                App.db.DBConn.Execute("UPDATE Setting SET Value = '' WHERE SettingID = 1");
                Ui.Reset();
            }
        }

        [Fact]
        public void ACommentIsSentFromAboutOnceItHasText()
        {
            Ui.Reset();
            // The count before the test lets the finally block remove only the comments this test
            // added.
            var before = Bank.Comments.Count;
            try
            {
                Ui.Tap(Ui.Find<StackLayout>(Main, "st12"));
                var about = Ui.WaitForPage<pgAbout>();
                Ui.Click(Ui.ByAutomationId<Button>(about, "Comment_Click"));
                var page = Ui.WaitForPage<pgSendComment>();
                var send = Ui.Find<Button>(page, "btnSend");
                // With an empty editor the send gives an alert at once and asks no confirmation.
                Ui.Click(send);
                Ui.WaitForAlert("متن نظر خالی است");

                MainThread.Run(() => Ui.Find<Editor>(page, "enComment").Text = "برنامه خوبی است");
                Ui.Click(send);
                // The send waits on the confirmation, so it has to be answered yes before the
                // comment reaches the bank.
                Answer("آیا مایل به ارسال نظر خود می باشید؟", true);
                // Success shows as an image dialog, not an alert.
                Ui.WaitForDialog<ImageShown>(i => i.Message.Contains("ارسال نظر با موفقیت انجام شد"));
                Assert.Equal("برنامه خوبی است", Bank.Comments.Last().Description);
            }
            finally
            {
                // Removes the range under a lock on the list, so it can't interleave with other
                // code that locks it.
                lock (Bank.Comments) Bank.Comments.RemoveRange(before, Bank.Comments.Count - before);
                Ui.Reset();
            }
        }

        /// <summary>
        /// Resolved on each use from DependencyService, so it is the same credential store the app
        /// uses.
        /// </summary>
        private static IDataStore Store => DependencyService.Get<IDataStore>();

        /// <summary>
        /// Reads the retained message on the phone's status topic from the broker and blocks until
        /// it arrives; "on" means the service is connected.
        /// </summary>
        private static string Status(string username) => AppFixture.Server.Broker.RetainedText("phones/" + username + "/status").GetAwaiter().GetResult();

        /// <summary>The network drops and comes back, as MqttService waits for to connect again; with a text, the phone's
        /// connection to the broker drops too and the bank sends the text meanwhile.</summary>
        private static void NetworkDropsAndReturns(string username = null, string text = null)
        {
            // The network goes down first, so the drop and the publish happen while the phone
            // cannot reconnect. Bringing it back up makes MqttService connect and receive whatever
            // was sent meanwhile.
            ConnectivityManager.SetNetwork(false);
            if (text != null)
            {
                AppFixture.Server.Broker.Drop(username).GetAwaiter().GetResult();
                AppFixture.Server.Broker.Publish(username, text).GetAwaiter().GetResult();
            }
            ConnectivityManager.SetNetwork(true);
        }

        private static T OpenFromAbout<T>(string button) where T : Page
        {
            Ui.Tap(Ui.Find<StackLayout>(Main, "st12"));
            Ui.Click(Ui.ByAutomationId<Button>(Ui.WaitForPage<pgAbout>(), button));
            return Ui.WaitForPage<T>();
        }

        [Fact]
        public void RegisteringAPhoneKeepsTheIssuedCredentialAndOpensTheInbox()
        {
            Ui.Reset();
            const string phone = "+989121110022";
            // The view model outlives the page, so the finally block puts its fields back to their
            // starting values.
            var model = DependencyService.Get<RegisterPageViewModel>();
            // Stays null unless registration finishes, and then the finally block has nothing on
            // the server to forget.
            System.Tuple<string, string> kept = null;
            try
            {
                var page = OpenFromAbout<RegisterPage>("Push_Click");
                // The page has no names to look up by, so entries and buttons go by order: index 0
                // is the phone, index 1 is the code.
                var entries = MainThread.Run(() => Ui.Descendants(page).OfType<Entry>().ToList());
                var buttons = MainThread.Run(() => Ui.Descendants(page).OfType<Button>().ToList());
                // Typed in local form, while the server files the code under the international
                // form held in phone.
                Ui.Type(entries[0], "09121110022");
                Ui.Click(buttons[0]);
                // Sending the number disables the phone entry and enables the code entry.
                AppFixture.WaitFor(() => MainThread.Run(() => entries[1].IsEnabled && !entries[0].IsEnabled));
                var code = AppFixture.Server.Registration.CodeSentTo(phone);

                // Picks a code that surely differs from the real one: if the real code is 11111,
                // it types 22222.
                Ui.Type(entries[1], code == "11111" ? "22222" : "11111");
                Ui.Click(buttons[1]);
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Descendants(page).OfType<Label>().Any(l => l.Text == "امکان تایید کد وجود ندارد. لطفا دوباره سعی کنید.")));
                // A failed check saves no credential.
                Assert.Null(Store.LoadCredential());

                Ui.Type(entries[1], code);
                Ui.Click(buttons[1]);
                Ui.WaitForPage<MainPage_Push>();
                kept = Store.LoadCredential();
                // The issued username is "p" followed by the phone's digits without the plus sign.
                Assert.Equal("p989121110022", kept.Item1);
                Assert.True(AppFixture.Server.Registration.CheckUser(kept.Item1, kept.Item2));
                var accounts = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData,
                    System.Environment.SpecialFolderOption.DoNotVerify), "accounts");
                Assert.Contains(kept.Item1 + "\t" + kept.Item2, File.ReadAllText(accounts));   // in the device's storage, for the next start
                AppFixture.WaitFor(() => Status(kept.Item1) == "on");   // MqttService connected with it
            }
            finally
            {
                if (kept != null)
                {
                    // Removes the user from the server and the credential from the device, so the
                    // next test starts unregistered.
                    AppFixture.Server.Registration.Forget(kept.Item1);
                    Store.DeleteCredential();
                }
                model.PhoneNo = model.Code = model.ErrorMessage = null;
                // Back to the start state: phone entry on, code entry off.
                model.PhoneEnable = true;
                model.CodeEnable = false;
                Ui.Reset();
            }
        }

        [Fact]
        public void APushedTextIsStoredNotifiedAndListedInTheInbox()
        {
            Ui.Reset();
            const string phone = "+989121110033", text = "واریز ۵۰۰٬۰۰۰ ریال به سپرده شما", again = "برداشت ۲۰۰٬۰۰۰ ریال از سپرده شما";
            var registration = AppFixture.Server.Registration;
            Assert.True(registration.Register(phone));
            // Registers straight with the server, with no UI involved; Value throws if the
            // confirmation failed.
            var user = registration.Confirm(phone, registration.CodeSentTo(phone)).Value;
            var inbox = DependencyService.Get<MainPageViewModel>();
            // A separate connection to the app's database, used to count stored messages apart
            // from the UI.
            var db = new SQLite.SQLiteConnection(((App)Xamarin.Forms.Application.Current).Configs.DbPath);
            try
            {
                Assert.True(Store.SaveCredential(user.Username, user.Password));   // as registering keeps it
                // The network cycle makes MqttService reconnect and pick up the credential just
                // saved.
                NetworkDropsAndReturns();
                AppFixture.WaitFor(() => Status(user.Username) == "on");

                // The broker drops the phone while the network stays up: the service connects again and gets the text sent meanwhile.
                AppFixture.Server.Broker.Drop(user.Username).GetAwaiter().GetResult();
                AppFixture.Server.Broker.Publish(user.Username, again).GetAwaiter().GetResult();
                // The message sent during the drop is stored exactly once.
                AppFixture.WaitFor(() => db.ExecuteScalar<int>("SELECT count(*) FROM Messages WHERE Text = ?", again) == 1);

                var page = OpenFromAbout<MainPage_Push>("Push_Click");
                // This time the inbox is open while the text is published during the outage.
                NetworkDropsAndReturns(user.Username, text);
                var list = Ui.Find<ListView>(page, "MessagesListView");
                // The text must appear both in the open list and in the table, once.
                AppFixture.WaitFor(() => MainThread.Run(() => list.ItemsSource.Cast<MessageViewModel>().Any(m => m.Text == text)));
                AppFixture.WaitFor(() => db.ExecuteScalar<int>("SELECT count(*) FROM Messages WHERE Text = ?", text) == 1);
                // Notifications may be posted from another thread, so the list is read under its
                // lock.
                lock (NotificationManager.Posted)
                {
                    Assert.Contains(NotificationManager.Posted, n => n.Item2.Title == text);
                    // The generic notification's body may be a cut-off prefix ending in dots.
                    // Trimming the dots and checking with StartsWith accepts "واریز ۵۰۰..." for
                    // the full text.
                    Assert.Contains(NotificationManager.Posted, n => n.Item2.Title == "شما یک پیغام دارید" && text.StartsWith(n.Item2.Text.TrimEnd('.')));
                }
                Assert.Contains(new MainPageViewModel().Messages, m => m.Text == text);   // what the inbox lists on the next start

                // The push server drops the user: the broker refuses it, checkuser says so, the account goes.
                registration.Forget(user.Username);
                // The reconnect is refused, checkuser reports the user gone, and the app deletes
                // the stored credential.
                NetworkDropsAndReturns();
                AppFixture.WaitFor(() => Store.LoadCredential() == null);
            }
            finally
            {
                // Runs even if an assertion failed before the user was forgotten.
                registration.Forget(user.Username);
                Store.DeleteCredential();
                db.Execute("DELETE FROM Messages WHERE Text IN (?, ?)", text, again);
                db.Close();
                // Removes the test messages from the shared inbox on the UI thread; ToList first,
                // since removing during the Where scan would throw.
                MainThread.Run(() => { foreach (var m in inbox.Messages.Where(m => m.Text == text || m.Text == again).ToList()) inbox.Messages.Remove(m); });
                Ui.Reset();
            }
        }

        [Fact]
        public void AfterBootTheReceiverStartsMqttService()
        {
            // Kept so the finally block can put back the real start hook.
            var start = Application.StartServiceHook;
            Intent asked = null;
            Application.StartServiceHook = (from, intent) => { asked = intent; return null; };   // the system's part, watched
            try
            {
                // The receiver is called directly with the boot action, as the system would call
                // it.
                new BootCompletedReceiver().OnReceive(Application.Context, new Intent("android.intent.action.BOOT_COMPLETED"));
                // Polls until the hook records a start request, however the receiver hands it
                // over.
                AppFixture.WaitFor(() => asked != null);
            }
            finally
            {
                Application.StartServiceHook = start;
            }
            Assert.Equal(typeof(MqttService), asked.Component?.Type);   // an explicit intent, as Android 5 and later require
        }
    }
}
