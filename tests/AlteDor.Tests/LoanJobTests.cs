/*
 * Drives the loan screens the way a user would, and checks their labels against the bank server's
 * loans and deposits and against the local log table. Every test logs in through OpenLoans, and a
 * pay page opens either from a loan cell's pay button or from the services page, where a loan
 * number is typed in four parts. Tests that pay snapshot one loan and one deposit with Keep under
 * a lock on Bank, and put them back in finally along with Ui.Reset. The details test fixes
 * Bank.Clock and the offline test turns connectivity off; both set them back in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using AlteDor.Views.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // J8-J11: the loans tile, a loan's details, paying an instalment from a deposit (from a loan's pay button, or
    // by a loan number typed in four parts on the services page), as a user does it, against the stand-in bank.
    [Collection("app")]
    public class LoanJobTests
    {
        private static BankServer.Bank Bank => AppFixture.Server.Bank;

        [Fact]
        public void TheLoansTileListsTheActiveLoansNotEndedAndTheSearchFiltersByNumber()
        {
            Ui.Reset();
            var loans = OpenLoans("ali", "Ali@12345");

            // Ali's personal loan ended in 2024: only his marriage loan is listed.
            var cell = Assert.Single(Cells(loans));
            Assert.Equal("1234.567.12345678.12", Text(cell, "lbl_LoanNumber"));
            Assert.Equal("1404/01/01", Text(cell, "lbl_FromDate"));
            Assert.Equal("1406/01/01", Text(cell, "lbl_EndDate"));
            Assert.Equal("120,000,000", Text(cell, "lbl_Amount"));
            Assert.Equal("قرض الحسنه ازدواج", Text(cell, "lbl_Type"));

            var search = Ui.Find<Entry>(loans, "en_Search");
            Assert.False(Ui.Shown(search));   // until the search menu shows it
            // Single throws unless the page has exactly one toolbar item. Activating it is what
            // reveals the search entry.
            MainThread.Run(() => ((IMenuItemController)loans.ToolbarItems.Single()).Activate());
            Assert.True(Ui.Shown(search));
            Ui.Type(search, "99999");
            Assert.Empty(Cells(loans));
            // "1234567812" appears in "1234.567.12345678.12" only once the dots are left out, so
            // it checks that the search ignores the dots.
            Ui.Type(search, "1234567812");
            Assert.Equal("1234.567.12345678.12", Text(Assert.Single(Cells(loans)), "lbl_LoanNumber"));
            Ui.Type(search, string.Empty);
            Ui.Reset();
        }

        [Fact]
        public void ALoansDetailsShowThePaidAndUnpaidCountsAndTotalsAndTheDiscountFromTheServer()
        {
            Ui.Reset();
            var clock = Bank.Clock;
            // A fixed "now" decides which instalments count as due, so the counts and the discount
            // below stay stable.
            Bank.Clock = () => new DateTime(2026, 12, 13, 12, 0, 0);
            try
            {
                var loans = OpenLoans("ali", "Ali@12345");
                Ui.Click(DetailsButton(Cells(loans).Single()));
                var details = Ui.WaitForPage<pgLoanDetails>();

                Assert.Equal("1234.567.12345678.12", Text(details, "lbl_LoanNumber"));
                // Worked from these labels: 94,500,000 over 18 paid is 5,250,000 an instalment,
                // and 6 unpaid times that is 31,500,000.
                Assert.Equal("24", Text(details, "lbl_TotalCount"));
                Assert.Equal("18", Text(details, "lbl_CountOfPaid"));
                Assert.Equal("6", Text(details, "lbl_CountOfUnpaid"));
                Assert.Equal("94,500,000", Text(details, "lbl_TotalPaidAmount"));
                Assert.Equal("31,500,000", Text(details, "lbl_TotalUnpaidAmount"));
                // 5% of the four instalments not yet due.
                Assert.Equal("1,050,000", Text(details, "lbl_Discount"));
            }
            finally
            {
                // The real clock goes back even if an assertion failed, since the other tests read
                // the bank's time.
                Bank.Clock = clock;
                Ui.Reset();
            }
        }

        [Fact]
        public void AnotherPersonsLoanIsPaidFromADepositAfterItsOwnerIsLookedUp()
        {
            Ui.Reset();
            var restore = Keep("1234.567.12345678.12", "0300-10-2234567-1");
            try
            {
                var page = OpenPayNormal();
                Ui.Click(Ui.Find<Button>(page, "btn_OtherLoan"));
                TypeLoanNumber(Ui.WaitForPage<pgAddCards_Deposit>(), "1234", "567", "12345678", "12");
                // The save button belongs to the add page, which is the page on top at that
                // moment.
                Ui.Click(Ui.Find<Button>(Top<pgAddCards_Deposit>(), "btn_Save"));
                Ui.WaitForPage<pgPayLoanNormal>();
                Assert.Equal("1234.567.12345678.12", MainThread.Run(() => Ui.Find<Button>(page, "btn_Loan").Text));

                Ui.Click(Ui.Find<Button>(page, "btn_check"));
                // The check button looks up the loan's owner on the bank, and the wait holds until
                // the owner's name fills the label.
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Label>(page, "lbl").Text) == "علی رضایی");
                ChooseDeposit(page, "0300-10-2234567-1");
                // One instalment of this loan, 5,250,000.
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "5250000");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                var question = Confirm();
                Assert.Contains("علی رضایی", question);
                Assert.Contains("1234.567.12345678.12", question);

                var receipt = Ui.WaitForPage<pgLog>();
                var deposit = Bank.FindDeposit("0300-10-2234567-1");
                // The tracking number is the reference of the newest row on the paying deposit.
                var tracking = deposit.Statement.Last().Reference;
                Assert.Equal(tracking, Text(receipt, "lbl_TrackingNumber"));
                // This deposit starts at 42,000,000. The payment takes exactly the amount from it
                // and from the loan's unpaid total.
                Assert.Equal(42000000 - 5250000, deposit.Balance);
                Assert.Equal(31500000 - 5250000, Bank.FindLoan("1234.567.12345678.12").Unpaid);
                // Single fails if the tracking number was logged twice.
                var log = App.db.DBConn.Table<Log>().Where(l => l.TrackingNumber == tracking).ToList().Single();
                Assert.Equal((3, "0300-10-2234567-1", "1234.567.12345678.12", "علی رضایی", "5250000"),
                    (log.Type, log.Source, log.Destination, log.Owner, log.Price));
                App.db.DBConn.Delete(log);
            }
            finally
            {
                restore();
                Ui.Reset();
            }
        }

        [Fact]
        public void ALoanNumberTypedInFourPartsOnTheServicesPageIsPaidFromADeposit()
        {
            Ui.Reset();
            var restore = Keep("1234.568.22345678.14", "0300-40-2234568-1");
            try
            {
                var page = OpenPayDirect();
                TypeLoanNumber(page, "1234", "568", "22345678", "14");
                Ui.Click(Ui.Find<Button>(page, "btnLoanDetail"));
                // The wait ends when details arrive. The owner, counts and totals come back from
                // the same lookup: 15,000,000 over 5 paid is 3,000,000 an instalment, and 31 ×
                // 3,000,000 = 93,000,000.
                AppFixture.WaitFor(() => Text(page, "lbl_TotalCount") == "36");
                Assert.Equal(("سارا محمدی", "5", "31", "15,000,000", "93,000,000"), (Text(page, "lbl_name"), Text(page, "lbl_CountOfPaid"),
                    Text(page, "lbl_CountOfUnpaid"), Text(page, "lbl_TotalPaidAmount"), Text(page, "lbl_TotalUnpaidAmount")));
                // The loan paid is the one whose details are shown, though a segment was edited since.
                Ui.Type(Ui.Find<Entry>(page, "en_CardSeg4"), "99");
                ChooseDeposit(page, "0300-40-2234568-1");
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "3000000");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Assert.Contains("سارا محمدی", Confirm());

                var receipt = Ui.WaitForPage<pgLog>();
                var deposit = Bank.FindDeposit("0300-40-2234568-1");
                var tracking = deposit.Statement.Last().Reference;
                Assert.Equal(tracking, Text(receipt, "lbl_TrackingNumber"));
                // This deposit starts at 500,000,000.
                Assert.Equal(500000000 - 3000000, deposit.Balance);
                Assert.Equal(93000000 - 3000000, Bank.FindLoan("1234.568.22345678.14").Unpaid);
                var log = App.db.DBConn.Table<Log>().Where(l => l.TrackingNumber == tracking).ToList().Single();
                // The loan paid is the one looked up, not the edited number typed afterwards.
                Assert.Equal(((int)LogType.LoanPay, "0300-40-2234568-1", "1234.568.22345678.14", "3000000"), (log.Type, log.Source, log.Destination, log.Price));
                App.db.DBConn.Delete(log);
            }
            finally
            {
                restore();
                Ui.Reset();
            }
        }

        [Fact]
        public void PayingFromALoansPayButtonAsksForEachMissingChoiceAndTheBankRefusesMoreThanIsUnpaid()
        {
            Ui.Reset();
            var restore = Keep("1234.568.22345678.14", "0300-10-2234567-1");
            try
            {
                var page = OpenPayNormal();
                // The missing deposit is asked for first; once a deposit is chosen, the missing
                // amount is asked for next.
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("سپرده مبداء خود را انتخاب کنید");
                ChooseDeposit(page, "0300-10-2234567-1");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("مبلغ را وارد کنید");

                // 94,000,000 is more than the 93,000,000 left on this loan.
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "94000000");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Confirm();
                Toast("مبلغ بیشتر از مانده بدهی تسهیلات است");
                // After the bank's refusal the pay page is still on top, and both the balance and
                // the unpaid total are unchanged.
                Assert.Same(page, Ui.Top);
                Assert.Equal(42000000, Bank.FindDeposit("0300-10-2234567-1").Balance);
                Assert.Equal(93000000, Bank.FindLoan("1234.568.22345678.14").Unpaid);

                // Another person's loan must have its owner checked first; a check of a loan the bank does not
                // know ends its loading.
                Ui.Click(Ui.Find<Button>(page, "btn_OtherLoan"));
                // A loan number the bank does not know. Saving it on the add page still returns to
                // the pay page.
                TypeLoanNumber(Ui.WaitForPage<pgAddCards_Deposit>(), "1234", "567", "99999999", "12");
                Ui.Click(Ui.Find<Button>(Top<pgAddCards_Deposit>(), "btn_Save"));
                Ui.WaitForPage<pgPayLoanNormal>();
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("ابتدا با زدن دکمه بررسی از صحت صاحب وام اطمینان حاصل کنید");
                Ui.Click(Ui.Find<Button>(page, "btn_check"));
                Ui.WaitForAlert("اطلاعات بیشتر");
                // The loading indicator is gone after the failed check, rather than left shown.
                Assert.Null(Ui.Dialogs.LoadingText);
            }
            finally
            {
                restore();
                Ui.Reset();
            }
        }

        [Fact]
        public void ATypedLoanNumberIsLookedUpOnlyOnlineAndOnlyAKnownLoanWithADepositAndAnAmountIsPaid()
        {
            Ui.Reset();
            try
            {
                var page = OpenPayDirect();
                // With no number typed, details and pay are refused with two different messages.
                Ui.Click(Ui.Find<Button>(page, "btnLoanDetail"));
                Ui.WaitForAlert("شماره تسهیلات را وارد کنید");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("شماره تسهیلات خود را وارد کنید");

                TypeLoanNumber(page, "1234", "567", "99999999", "99");
                Ui.Click(Ui.Find<Button>(page, "btnLoanDetail"));
                // A well-formed but unknown number gets a toast from the details lookup. Pay is
                // then refused with an alert.
                Toast("شماره تسهیلات معتبر نیست");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("شماره تسهیلات وارد شده صحیح نمی باشد");

                TypeLoanNumber(page, "1234", "568", "22345678", "14");
                // Offline, the lookup stops with a toast and leaves the total count label empty.
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
                Ui.Click(Ui.Find<Button>(page, "btnLoanDetail"));
                Toast("خطا در متصل شدن به اینترنت");
                Assert.True(string.IsNullOrEmpty(Text(page, "lbl_TotalCount")));
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;

                Ui.Click(Ui.Find<Button>(page, "btnLoanDetail"));
                // Back online, the same number loads and pay moves on to its own checks.
                AppFixture.WaitFor(() => Text(page, "lbl_TotalCount") == "36");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("سپرده مبداء خود را انتخاب کنید");
                ChooseDeposit(page, "0300-40-2234568-1");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Ui.WaitForAlert("مبلغ را وارد کنید");

                // An amount typed in Persian digits does not parse: the loading ends with an error.
                Ui.Type(Ui.Find<Entry>(page, "en_Amount"), "۳۰۰۰۰۰۰");
                Ui.Click(Ui.Find<Button>(page, "btn_Ok"));
                Confirm();
                Toast("خطا در انجام عملیات");
                Assert.Null(Ui.Dialogs.LoadingText);
            }
            finally
            {
                // Connectivity is set back even when an assertion above fails, so later tests run
                // online.
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
                Ui.Reset();
            }
        }

        // ---- helpers ---------------------------------------------------------------------------------------------

        // Taps the loans tile logged out, then logs in: the login opens the loans page.
        private static pgLoans OpenLoans(string username, string password)
        {
            // "st1" is the loans tile. The wait matches the login alert by part of its text.
            Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, "st1"));
            Ui.WaitForAlert("باید لاگین کنید");
            Ui.LogIn(username, password);
            var loans = Ui.WaitForPage<pgLoans>();
            // The login clears the tile it waited for 100 ms after opening its page: let it, before a next tap.
            var pending = typeof(pgMain2).GetField("menuIsClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            AppFixture.WaitFor(() => !(bool)pending.GetValue(Ui.Navigation.RootPage));
            return loans;
        }

        // Sara's housing loan's pay button, with the deposits of the one logged in (the app keeps the last list).
        private static pgPayLoanNormal OpenPayNormal()
        {
            // Emptied before the login, so the pay page fills it from this login's deposits.
            App.hDeposit.Items.Clear();
            var loans = OpenLoans("sara", "Sara@12345");
            // Single requires exactly one listed loan for this customer.
            Ui.Click(Ui.Find<Button>(Cells(loans).Single(), "btn_Transfer"));
            return Ui.WaitForPage<pgPayLoanNormal>();
        }

        // Logged in as sara, from the main page's services tile.
        private static pgPayLoanDirect OpenPayDirect()
        {
            App.hDeposit.Items.Clear();
            OpenLoans("sara", "Sara@12345");
            // From the loans page, the st3 tile leads to the main page. There st4 leads to
            // services, whose pay-loan button opens the direct pay page.
            Ui.Tap(Ui.Find<StackLayout>(Ui.Top, "st3"));
            Ui.Tap(Ui.Find<View>(Ui.WaitForPage<pgMain2>(), "st4"));
            Ui.Click(Ui.ByAutomationId<Button>(Ui.WaitForPage<pgServices>(), "payLoan_Click"));
            return Ui.WaitForPage<pgPayLoanDirect>();
        }

        /// <summary>
        /// Matches any toast whose description contains text. A toast with no description never
        /// matches.
        /// </summary>
        private static void Toast(string text) => Ui.WaitForDialog<ToastConfig>(t => t.Description?.Contains(text) == true);

        /// <summary>
        /// The cast throws if the page on top is of another type.
        /// </summary>
        private static T Top<T>() where T : Page => (T)Ui.Top;

        private static List<Cell> Cells(pgLoans page) =>
            MainThread.Run(() => Ui.Find<ListView>(page, "lst_DepositDetails").TemplatedItems.ToList());

        /// <summary>
        /// Reads only a Label's text, unlike button captions.
        /// </summary>
        private static string Text(Element element, string name) => MainThread.Run(() => Ui.Find<Label>(element, name).Text);

        /// <summary>
        /// The cell must be a ViewCell. Its details button is found among the view's logical
        /// children by AutomationId.
        /// </summary>
        private static Button DetailsButton(Cell cell) => MainThread.Run(() =>
            ((ViewCell)cell).View.LogicalChildren.OfType<Button>().Single(b => b.AutomationId == "btn_SeeDetails_OnClicked"));

        private static void TypeLoanNumber(Page page, params string[] parts)
        {
            // parts must have at least four entries.
            for (var i = 0; i < 4; i++)
                Ui.Type(Ui.Find<Entry>(page, "en_CardSeg" + (i + 1)), parts[i]);
        }

        private static void ChooseDeposit(Page page, string number)
        {
            Ui.Click(Ui.Find<Button>(page, "btn_Refrence"));
            var sheet = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "سپرده ها");
            // Picking from the sheet runs on the UI thread, since it sets the chosen deposit on
            // the page.
            MainThread.Run(() => sheet.Pick(number));
        }

        // Answers the payment's confirm with yes; gives its text.
        private static string Confirm()
        {
            AlertArguments alert = null;
            // Takes the newest alert with the payment title once one is shown, answers yes, and
            // returns its message for the caller's checks.
            AppFixture.WaitFor(() => (alert = Alerts().LastOrDefault(a => a.Title == "تایید عملیات پرداخت")) != null);
            alert.SetResult(true);
            return alert.Message;
        }

        private static List<AlertArguments> Alerts()
        {
            // Copies the list while holding its lock, and reads alerts from that copy.
            lock (Dialogs.Shown) return Dialogs.Shown.OfType<AlertArguments>().ToList();
        }

        // The loan's instalments and status and the deposit's balance and statement, to put back.
        private static Action Keep(string loanNumber, string depositNumber)
        {
            // The snapshot holds each instalment's paid flag, the loan status, the deposit balance
            // and its statement length. It is taken under the lock on Bank, and the restore takes
            // that lock too.
            lock (Bank)
            {
                var loan = Bank.FindLoan(loanNumber);
                var deposit = Bank.FindDeposit(depositNumber);
                var paid = loan.Instalments.Select(i => i.Paid).ToList();
                var status = loan.Status;
                var balance = deposit.Balance;
                var rows = deposit.Statement.Count;
                return () =>
                {
                    lock (Bank)
                    {
                        // Instalments are matched by index, so this relies on the test not adding
                        // or removing any.
                        for (var i = 0; i < paid.Count; i++)
                            loan.Instalments[i].Paid = paid[i];
                        loan.Status = status;
                        deposit.Balance = balance;
                        // Drops only the rows appended since the snapshot. Example: 10 rows kept
                        // and 11 now gives RemoveRange(10, 1).
                        deposit.Statement.RemoveRange(rows, deposit.Statement.Count - rows);
                    }
                };
            }
        }
    }
}
