/*
 * Drives the app's deposit screens the way a user would, and checks what they show and do against
 * the bank server's customers and deposits and against the app's local database. Helpers open a
 * page in one of two ways: tap a tile while logged out and log in, or run an action and wait for
 * the next page to come to the top. Every read of an element or list cell goes through
 * MainThread.Run, because Xamarin.Forms elements are touched on the UI thread. Each test starts
 * with Ui.Reset, since the tile helpers expect the login prompt of a logged-out app. Tests that
 * move money snapshot the server deposits with Keep, restore them in a finally block, and delete
 * the local log row they wrote.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // J4-J7: deposits, statements, transfers between deposits, saved third-party deposits and loan numbers.
    [Collection("app")]
    public class DepositJobTests
    {
        /// <summary>
        /// First throws if no server customer has this username, so a typo fails the test at once.
        /// </summary>
        private static BankServer.Customer Customer(string username) => AppFixture.Server.Bank.Customers.First(c => c.Username == username);

        // The cells a list shows, made as the platform makes them.
        private static List<T> Cells<T>(ListView list) where T : Cell =>
            MainThread.Run(() => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<T>().ToList());

        /// <summary>
        /// Gives a Label's or a Button's text. Any other kind of element found by that name, and a
        /// name that FindByName does not find, both give null.
        /// </summary>
        private static string Text(Element root, string name) => MainThread.Run(() =>
        {
            var e = root.FindByName<Element>(name);
            return (e as Label)?.Text ?? (e as Button)?.Text;
        });

        /// <summary>
        /// Collects every descendant of root of type T, in the order Ui.Descendants walks them.
        /// Callers then pick one by text, AutomationId or index.
        /// </summary>
        private static List<T> Descendants<T>(Element root) where T : Element => MainThread.Run(() => Ui.Descendants(root).OfType<T>().ToList());

        /// <summary>
        /// The action runs on the calling thread, and the wait that follows returns only once a
        /// page of type T is the one on top.
        /// </summary>
        private static T Push<T>(System.Action act) where T : Page
        {
            act();
            return Ui.WaitForPage<T>();
        }

        // A tile tapped logged out asks for the login, which then opens the tile's page.
        private static T OpenTile<T>(string tile, string username, string password) where T : Page
        {
            // The order matters: the tap must bring up the login alert before Ui.LogIn types the
            // credentials, and only then does the tile's own page open.
            Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, tile));
            Ui.WaitForAlert("برای استفاده از این قسمت از نرم افزار باید لاگین کنید");
            Ui.LogIn(username, password);
            return Ui.WaitForPage<T>();
        }

        /// <summary>
        /// "st2" is the name of the main page's deposits tile.
        /// </summary>
        private static pgDeposit OpenDeposits(string username, string password) => OpenTile<pgDeposit>("st2", username, password);

        // The transfer page of a deposit, from its cell's transfer button.
        private static pgTransferDepositNormal OpenTransfer(string username, string password, string source) =>
            Push<pgTransferDepositNormal>(() => Ui.Click(Ui.Find<Button>(CellOf(OpenDeposits(username, password), source), "btn_Transfer")));

        /// <summary>
        /// Takes the newest alert with this title whose Result task is still open. An alert with
        /// the same title that was already answered earlier in the test is never returned again.
        /// The caller answers it with SetResult.
        /// </summary>
        private static AlertArguments WaitForDisplayAlert(string title)
        {
            AlertArguments alert = null;
            AppFixture.WaitFor(() => (alert = MainThread.Run(() => Dialogs.Shown.OfType<AlertArguments>().LastOrDefault(a => a.Title == title && !a.Result.Task.IsCompleted))) != null);
            return alert;
        }

        // The server's deposits as they are, to put back after a test.
        private static System.Action Keep(params string[] numbers)
        {
            // Each snapshot is a tuple of the deposit, its balance and its statement length.
            // FindDeposit must find every number, or the select throws inside Keep before the test
            // starts.
            var kept = numbers.Select(n => AppFixture.Server.Bank.FindDeposit(n)).Select(d => (d, d.Balance, d.Statement.Count)).ToList();
            // Restoring sets the old balance back and cuts the statement down to its old length.
            // Example: 5 rows kept and 7 now gives RemoveRange(5, 2). This relies on a test only
            // appending rows.
            return () => kept.ForEach(k => { k.d.Balance = k.Balance; k.d.Statement.RemoveRange(k.Count, k.d.Statement.Count - k.Count); });
        }

        // Fills the add page's name (when given) and four parts, and presses its save button.
        private static void Fill(pgAddCards_Deposit page, string name, params string[] parts)
        {
            // A null name leaves the name entry alone, which is how the loan-number form is
            // filled. An empty string is typed as an empty name.
            if (name != null) Ui.Type(Ui.Find<Entry>(page, "en_Name"), name);
            // parts must have at least four entries, one for each of en_CardSeg1 to en_CardSeg4.
            for (var i = 0; i < 4; i++) Ui.Type(Ui.Find<Entry>(page, "en_CardSeg" + (i + 1)), parts[i]);
            Ui.Click(Ui.Find<Button>(page, "btn_Save"));
        }

        /// <summary>
        /// Finds the cell whose number label equals number exactly. First throws if the list has no
        /// such deposit.
        /// </summary>
        private static DepositCell CellOf(pgDeposit page, string number) =>
            Cells<DepositCell>(Ui.Find<ListView>(page, "lst_Deposit")).First(c => Text(c, "lbl_DepositNumber") == number);

        [Fact]
        public void J4TheDepositsTileListsTheDepositsAsTheServerHoldsThemAndTheSearchFiltersByTitle()
        {
            Ui.Reset();
            var page = OpenDeposits("ali", "Ali@12345");
            var list = Ui.Find<ListView>(page, "lst_Deposit");
            // The cells are read in list order as (title, number, balance) tuples, so Assert.Equal
            // also checks that the order matches the server's.
            var shown = Cells<DepositCell>(list).Select(c => (Text(c, "lbl_DepositTitle"), Text(c, "lbl_DepositNumber"), Text(c, "lbl_Balance"))).ToList();
            // The server balance is formatted "0,0" with the invariant culture to match the label:
            // 1500000 becomes "1,500,000".
            var held = Customer("ali").Deposits.Select(d => (d.Title, d.Number, d.Balance.ToString("0,0", CultureInfo.InvariantCulture))).ToList();
            Assert.Equal(held, shown);

            // The search entry is found by its AutomationId rather than by x:Name.
            var search = Descendants<Entry>(page).First(e => e.AutomationId == "en_Search_TextChanged");
            Ui.Type(search, "کوتاه");
            // Typing one word of a title narrows the list to the single deposit whose title holds
            // it.
            Assert.Equal(new[] { "0200-30-1234568-1" }, Cells<DepositCell>(list).Select(c => Text(c, "lbl_DepositNumber")));
            Ui.Type(search, "");
            // Clearing the search brings back all three of this customer's deposits.
            Assert.Equal(3, Cells<DepositCell>(list).Count);
            Ui.Reset();
        }

        [Fact]
        public void J5ADepositsStatementByDatesOrByTheLastTransactionsShowsNewestFirst()
        {
            Ui.Reset();
            var deposits = OpenDeposits("ali", "Ali@12345");
            // The statement page opens from this deposit's own cell, through its select button.
            var select = Push<pgDepositSelect>(() => Ui.Click(Ui.Find<Button>(CellOf(deposits, "0200-10-1234567-1"), "btn_DepositSelect")));
            // The expected rows, newest first, in the same order as the details list.
            var rows = AppFixture.Server.Bank.FindDeposit("0200-10-1234567-1").Statement.OrderByDescending(r => r.Date).ToList();

            // The last N: an empty count is refused.
            Ui.Click(Ui.Find<Button>(select, "btn_Count"));
            Ui.Click(Ui.Find<Button>(select, "btn_Show"));
            Ui.WaitForAlert("فیلد های خالی را پر کنید");
            // A count with a fraction is refused with its own message, separate from the
            // empty-field message.
            Ui.Type(Ui.Find<Entry>(select, "en_Count"), "2.5");
            Ui.Click(Ui.Find<Button>(select, "btn_Show"));
            Ui.WaitForAlert("تعداد وارد شده صحیح نمی باشد");
            Ui.Type(Ui.Find<Entry>(select, "en_Count"), "2");
            var details = Push<pgDepositDetails>(() => Ui.Click(Ui.Find<Button>(select, "btn_Show")));
            var shown = Cells<DepositDetailsCell>(Ui.Find<ListView>(details, "lst_DepositDetails"));
            // The index column counts from 1 and follows the newest-first order.
            Assert.Equal(new[] { "1", "2" }, shown.Select(c => Text(c, "btn_Index")));
            Assert.Equal(rows.Take(2).Select(r => r.Description), shown.Select(c => Text(c, "lbl_Description")));
            Assert.Equal(rows.Take(2).Select(r => r.Balance.ToString("0,0", CultureInfo.InvariantCulture)), shown.Select(c => Text(c, "lbl_Balance")));
            // PopAsync is run on the UI thread, and the wait returns once the select page is on
            // top again.
            MainThread.Run(() => Ui.Navigation.PopAsync());
            Ui.WaitForPage<pgDepositSelect>();

            // By dates: from and to the same day is refused; from a year back, the rows since then.
            var picker = Ui.Find<DatePickerPersian>(select, "datePicker");
            // Switching to dates and confirming the picker without changing it makes from and to
            // the same day. btn_FromDate shows again once the picker closes.
            Ui.Click(Ui.Find<Button>(select, "btn_Date"));
            Ui.Click(Ui.Find<Button>(select, "btn_FromDate"));
            Assert.True(Ui.Shown(picker));
            Ui.Click(Descendants<Button>(picker).First(b => b.Text == "تایید"));
            Assert.True(Ui.Shown(Ui.Find<Button>(select, "btn_FromDate")));
            Ui.Click(Ui.Find<Button>(select, "btn_Show"));
            Ui.WaitForAlert("بازه تاریخی گزارش باید حداقل یک روز باشد");

            // Day 31 of Farvardin, then Mehr, which has 30 days: the day falls back to the 30th.
            Ui.Click(Ui.Find<Button>(select, "btn_FromDate"));
            // The picker holds three lists, in the order years, months, days, as the indexes used
            // here and below show.
            var lists = Descendants<ListView>(picker);
            MainThread.Run(() => lists[1].SelectedItem = DatePickerPersian.months[1]);
            MainThread.Run(() => lists[2].SelectedItem = ((IEnumerable<Day>)lists[2].ItemsSource).First(d => d.name == "31"));
            MainThread.Run(() => lists[1].SelectedItem = DatePickerPersian.months[7]);
            // getDateName gives "day - month - year", so StartsWith checks the day and month only.
            Assert.StartsWith("30 - مهر - ", MainThread.Run(() => picker.getDateName()));
            // Cancelling leaves the from date as it was before this picker was opened.
            Ui.Click(Descendants<Button>(picker).First(b => b.Text == "انصراف"));

            Ui.Click(Ui.Find<Button>(select, "btn_FromDate"));
            var calendar = new PersianCalendar();
            // Only the Persian year is moved back one, and day and month stay as they were. The
            // expected rows are compared against a cutoff of today minus one Gregorian year.
            var lastYear = (calendar.GetYear(System.DateTime.Now) - 1).ToString();
            var years = Descendants<ListView>(picker)[0];
            MainThread.Run(() => years.SelectedItem = ((IEnumerable<Year>)years.ItemsSource).First(y => y.name == lastYear));
            Ui.Click(Descendants<Button>(picker).First(b => b.Text == "تایید"));
            var from = System.DateTime.Today.AddYears(-1);
            details = Push<pgDepositDetails>(() => Ui.Click(Ui.Find<Button>(select, "btn_Show")));
            shown = Cells<DepositDetailsCell>(Ui.Find<ListView>(details, "lst_DepositDetails"));
            Assert.Equal(rows.Where(r => r.Date >= from).Select(r => r.Description), shown.Select(c => Text(c, "lbl_Description")));
            // Without this, an empty list on both sides would pass the equality above.
            Assert.NotEmpty(shown);
            Ui.Reset();
        }

        [Fact]
        public void J6ATransferToAnOwnDepositIsConfirmedWithTheOwnerMovesTheMoneyAndShowsTheReceipt()
        {
            Ui.Reset();
            const string source = "0300-10-2234567-1", destination = "0300-40-2234568-1";
            var restore = Keep(source, destination);
            // Both balances before the transfer, to check the exact amount moved.
            var before = (AppFixture.Server.Bank.FindDeposit(source).Balance, AppFixture.Server.Bank.FindDeposit(destination).Balance);
            try
            {
                var page = OpenTransfer("sara", "Sara@12345", source);
                Assert.Equal(source, Text(page, "lbl_DepositNumber"));
                // The own-deposit mode is chosen by AutomationId. The destination sheet then lists
                // this customer's deposits.
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_MyDeposit_OnClick"));
                Ui.Click(Ui.Find<Button>(page, "btn_DestinationDeposit"));
                // The sheet title has two spaces and must match exactly, or the wait never ends.
                Ui.WaitForDialog<ActionSheetConfig>(c => c.Title == "سپرده های  من").Pick(destination);
                // The amount is typed with grouping commas, and the app accepts it as 1500000.
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "1,500,000");
                // Tapping the label reveals the destination description entry, and the assertion
                // checks that it is now shown.
                Ui.Tap(Ui.Find<Label>(page, "lbl_MoreInfo"));
                var description = Ui.Find<Entry>(page, "en_DestinationDescription");
                Assert.True(Ui.Shown(description));
                Ui.Type(description, "اجاره");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Transfer_OnClick"));

                var confirm = WaitForDisplayAlert("تایید عملیات انتقال");
                Assert.Contains("سارا محمدی", confirm.Message);
                // The confirm text shows the destination number with its parts in reverse order:
                // "0300-40-2234568-1" appears as "1-2234568-40-0300".
                Assert.Contains("1-2234568-40-0300", confirm.Message);
                confirm.SetResult(true);

                var receipt = Ui.WaitForPage<pgLog>();
                var tracking = Text(receipt, "lbl_TrackingNumber");
                // 1,500,000 leaves the source and reaches the destination, and neither balance
                // changes by any other amount.
                Assert.Equal((before.Item1 - 1500000, before.Item2 + 1500000),
                    (AppFixture.Server.Bank.FindDeposit(source).Balance, AppFixture.Server.Bank.FindDeposit(destination).Balance));
                // The newest destination row carries the receipt's tracking number as its
                // reference and the typed description.
                var row = AppFixture.Server.Bank.FindDeposit(destination).Statement.Last();
                Assert.Equal((tracking, "اجاره"), (row.Reference, row.Description));
                // The receipt shows the tracking number and hides the reference number label.
                Assert.Equal((true, false), (Ui.Shown(Ui.Find<Label>(receipt, "lbl_TrackingNumber")), Ui.Shown(Ui.Find<Label>(receipt, "lbl_ReferenceNumber"))));
                // The newest local log row. The amount is stored as digits without commas, and 2
                // is the type this transfer writes.
                var log = App.db.DBConn.Table<Log>().ToList().Last();
                Assert.Equal((2, source, destination, "سارا محمدی", "1500000", tracking),
                    (log.Type, log.Source, log.Destination, log.Owner, log.Price, log.TrackingNumber));
                // The row is deleted so later tests that read the last log row see their own.
                App.db.DBConn.Delete(log);
            }
            finally
            {
                // Runs even when an assertion fails, so a half-done transfer does not change the
                // balances other tests expect.
                restore();
                Ui.Reset();
            }
        }

        [Fact]
        public void ATransferWithNoDestinationNoAmountOrTooLittleMoneyIsRefusedWithItsMessage()
        {
            Ui.Reset();
            const string source = "0300-10-2234567-1";
            var page = OpenTransfer("sara", "Sara@12345", source);
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Transfer_OnClick"));
            // The check for a destination comes before the check for an amount.
            Ui.WaitForAlert("سپرده مقصد را انتخاب کنید");
            // The placeholder that choosing a list puts on the destination button is no destination either.
            Ui.Dialogs.Clear();
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_OtherDeposit_OnClick"));
            Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "1000");
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Transfer_OnClick"));
            Ui.WaitForAlert("سپرده مقصد را انتخاب کنید");
            // The amount is emptied so the next refusal is for the missing amount alone.
            Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "");

            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_MyDeposit_OnClick"));
            Ui.Click(Ui.Find<Button>(page, "btn_DestinationDeposit"));
            Ui.WaitForDialog<ActionSheetConfig>(c => c.Title == "سپرده های  من").Pick("0300-40-2234568-1");
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Transfer_OnClick"));
            Ui.WaitForAlert("فیلد مبلغ را وارد کنید");
            // An amount with a fraction is refused by the app before any confirm is asked.
            Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "1,500.5");
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Transfer_OnClick"));
            Ui.WaitForAlert("مبلغ وارد شده صحیح نمی باشد");

            var balance = AppFixture.Server.Bank.FindDeposit(source).Balance;
            // An amount one more than the balance passes the app's own checks and reaches the
            // confirm.
            Ui.Type(Ui.Find<Entry>(page, "en_Amount"), (balance + 1).ToString());
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Transfer_OnClick"));
            WaitForDisplayAlert("تایید عملیات انتقال").SetResult(true);
            // The refusal for too little money comes from the bank after the confirm, as a toast
            // rather than an alert.
            Ui.WaitForDialog<ToastConfig>(t => t.Description == "موجودی سپرده کافی نیست");
            // The balance is unchanged, and the transfer page stays on top with no receipt opened.
            Assert.Equal(balance, AppFixture.Server.Bank.FindDeposit(source).Balance);
            Assert.IsType<pgTransferDepositNormal>(Ui.Top);
            Ui.Reset();
        }

        // Sara's transfer page, then "new deposit" in its sheet of third-party deposits.
        private static (pgTransferDepositNormal, pgAddCards_Deposit) OpenNewThirdPartyDeposit()
        {
            // Shared by the next two tests. It returns the transfer page along with the add page,
            // so the test can check what the save puts back on the transfer page.
            var page = OpenTransfer("sara", "Sara@12345", "0300-10-2234567-1");
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_OtherDeposit_OnClick"));
            Ui.Click(Ui.Find<Button>(page, "btn_DestinationDeposit"));
            Ui.WaitForDialog<ActionSheetConfig>(c => c.Title == "سپرده های  دیگران").Pick("سپرده جدید");
            return (page, Ui.WaitForPage<pgAddCards_Deposit>());
        }

        [Fact]
        public void J7ASavedThirdPartyDepositIsAddedOfferedAsADestinationEditedAndDeleted()
        {
            Ui.Reset();
            var (page, add) = OpenNewThirdPartyDeposit();
            // Saving returns to the transfer page with the new number set as the destination.
            Fill(add, "علی", "0200", "10", "1234567", "1");
            Ui.WaitForPage<pgTransferDepositNormal>();
            Assert.Equal("0200-10-1234567-1", Text(page, "btn_DestinationDeposit"));
            // Single throws if this number was saved more than once, so a leftover row from an
            // earlier run fails here.
            var saved = App.db.DBConn.Table<OtherDeposit>().ToList().Single(d => d.DepositNo == "0200-10-1234567-1");
            Assert.Equal("علی", saved.DepositName);

            Ui.Dialogs.Clear();
            Ui.Click(Ui.Find<Button>(page, "btn_DestinationDeposit"));
            // A saved deposit's sheet entry is a space, the name, a space, a newline, then the
            // number. Pick needs that exact text.
            Ui.WaitForDialog<ActionSheetConfig>(c => c.Title == "سپرده های  دیگران").Pick(" علی " + System.Environment.NewLine + "0200-10-1234567-1");
            Assert.Equal("0200-10-1234567-1", Text(page, "btn_DestinationDeposit"));

            // Edit: the list of saved deposits, from the transfer page's edit button.
            var list = Push<pgEditDeposit>(() => Ui.Click(Ui.Find<Button>(page, "btn_Edit")));
            // Row reads the list's ItemsSource afresh on each call, so it sees the list as
            // reloaded after a save. It matches by ID because the number itself changes below.
            OtherDeposit Row() => MainThread.Run(() => ((IEnumerable<OtherDeposit>)Ui.Find<ListView>(list, "lst_Deposit").ItemsSource).Single(d => d.OtherDepositID == saved.OtherDepositID));
            // Selecting the row opens the add page in edit mode, filled from that row.
            var edit = Push<pgAddCards_Deposit>(() => MainThread.Run(() => Ui.Find<ListView>(list, "lst_Deposit").SelectedItem = Row()));
            Assert.Equal(("علی", "1234567"), (Ui.Find<AdvEntry>(edit, "en_Name").IText, Ui.Find<AdvEntry>(edit, "en_CardSeg3").IText));
            // The third segment takes ten digits when editing, as when adding.
            Assert.Equal(10, Ui.Find<AdvEntry>(edit, "en_CardSeg3").MaxLength);
            // Every field changes, yet the row keeps its ID, which shows the save updates it
            // rather than adding another.
            Fill(edit, "علی رضایی", "0200", "20", "1234569", "1");
            Ui.WaitForPage<pgEditDeposit>();
            Assert.Equal(("علی رضایی", "0200-20-1234569-1"), (Row().DepositName, Row().DepositNo));

            edit = Push<pgAddCards_Deposit>(() => MainThread.Run(() => Ui.Find<ListView>(list, "lst_Deposit").SelectedItem = Row()));
            // Delete asks first. Only the yes answer removes the row and returns to the list.
            Ui.Click(Ui.Find<Button>(edit, "btn_Delete"));
            WaitForDisplayAlert("حذف").SetResult(true);
            Ui.WaitForPage<pgEditDeposit>();
            Assert.DoesNotContain(App.db.DBConn.Table<OtherDeposit>().ToList(), d => d.OtherDepositID == saved.OtherDepositID);
            Ui.Reset();
        }

        [Fact]
        public void TheAddPageChecksNameAndPartsWhenSavingAndALoanNumberNeedsOnlyItsFourParts()
        {
            Ui.Reset();
            var (page, add) = OpenNewThirdPartyDeposit();
            // The row count before the attempts, to show below that neither refused save wrote
            // anything.
            var count = App.db.DBConn.Table<OtherDeposit>().Count();
            Fill(add, "", "0200", "10", "1234567", "1");
            Ui.WaitForAlert("فیلد های خالی را پر کنید");
            Ui.Dialogs.Clear();
            Fill(add, "علی", "0200", "10", "", "1");
            Ui.WaitForAlert("فیلد های خالی را پر کنید");
            // An empty part marks that entry with IsError as well as raising the alert.
            Assert.True(Ui.Find<AdvEntry>(add, "en_CardSeg3").IsError);
            Assert.Equal(count, App.db.DBConn.Table<OtherDeposit>().Count());

            // A loan number, for paying someone else's loan: no name, the four parts joined with dots.
            Ui.Reset();
            // "st1" is the loans tile. This loan form is reached from the first loan's pay page.
            var loans = OpenTile<pgLoans>("st1", "sara", "Sara@12345");
            var cell = Cells<LoanCell>(Ui.Find<ListView>(loans, "lst_DepositDetails")).First();
            var pay = Push<pgPayLoanNormal>(() => Ui.Click(Ui.Find<Button>(cell, "btn_Transfer")));
            var loan = Push<pgAddCards_Deposit>(() => Ui.Click(Ui.Find<Button>(pay, "btn_OtherLoan")));
            Ui.Dialogs.Clear();
            // A null name skips the name entry. An empty third part is still refused.
            Fill(loan, null, "1234", "567", "", "13");
            Ui.WaitForAlert("فیلد های خالی را پر کنید");
            Fill(loan, null, "1234", "567", "12345679", "13");
            Ui.WaitForPage<pgPayLoanNormal>();
            // The four parts come back joined with dots as the loan button's text.
            Assert.Equal("1234.567.12345679.13", Text(pay, "btn_Loan"));
            Ui.Reset();
        }
    }
}
