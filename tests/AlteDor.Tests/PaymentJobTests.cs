/*
 * Drives the card and cheque payment pages through the UI helpers, then checks both the app's
 * local database and the server's in-memory bank. Each payment test first snapshots the customer
 * with KeepSara and saves a local card row with SaveCard. Its finally block resets the UI, deletes
 * that card and runs the returned restore action, so balances and history are as the next test
 * expects. OpenFromVas, Pick and Confirm carry the user through the value-added services page, the
 * action sheets and the confirm alerts. LastLog and DeleteLog read and drop the receipt row that
 * each payment writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZXing.Mobile;

namespace AlteDor.Tests
{
    // The value-added payments by card (top-up, charge PIN, bill) and the cheque block, as a user runs them
    // from the main page, against the stand-in bank; sara's money, cards and cheques are put back after each.
    [Collection("app")]
    public class PaymentJobTests
    {
        private const string SaraOtherCard = "6037-9922-3456-7890";   // another bank's card: Pin2 445566, CVV2 987, 1408/09
        private const string SaraOwnCard = "6274-1222-3456-7890";     // this bank's card: Pin2 123456, CVV2 321, 1409/02

        [Fact]
        public void TopUpByCardChargesTheCardAndLogsTheReceipt()
        {
            // Resetting first means a page or dialog left by an earlier test can't satisfy the
            // waits below.
            Ui.Reset();
            // The snapshot is taken before any request, so the restore action can trim everything
            // this test appends.
            var restore = KeepSara();
            var card = SaveCard(41, SaraOtherCard, "987", "08", "09");
            try
            {
                var page = OpenFromVas<pgBuyCreditTopUp>("charj_Click");
                // Pressing OK with nothing filled in stops at the card check first, so the alert
                // asks for a card.
                Ui.Click(Ui.ByAutomationId<Button>(page, "Ok_Clicked"));
                Ui.WaitForAlert("کارت را انتخاب کنید");

                Ui.Click(Ui.Find<Button>(page, "btnList"));
                Pick("کارت ها", SaraOtherCard);
                Ui.Click(Ui.Find<Button>(page, "ChargePicker"));
                Pick("انتخاب شارژ", "20000");
                // A ten-digit number, one digit short of the eleven typed below, fails the
                // mobile-number check before any PIN is asked for.
                Ui.Type(Ui.Find<AdvEntry>(page, "MobileNumberEntry"), "0912123456");
                Ui.Click(Ui.ByAutomationId<Button>(page, "Ok_Clicked"));
                Ui.WaitForAlert("شماره همراه وارد شده صحیح نمی باشد");
                Ui.Type(Ui.Find<AdvEntry>(page, "MobileNumberEntry"), "09121234567");
                Ui.Click(Ui.ByAutomationId<Button>(page, "Ok_Clicked"));
                Ui.WaitForAlert("رمز دوم را وارد کنید");

                // A refused request keeps the PIN entry masked and wipes the card's CVV2: a retry asks for the card again.
                var pin2 = Ui.Find<AdvEntry>(page, "pin2Entry");
                // A wrong second PIN: the server refuses the request and the page reports it with
                // a toast.
                Ui.Type(pin2, "000000");
                Ui.Click(Ui.ByAutomationId<Button>(page, "Ok_Clicked"));
                Confirm("تایید عملیات پرداخت");
                Ui.WaitForDialog<ToastConfig>();
                // Waiting for the loading text to clear means the refused request has finished
                // before the entry is inspected.
                AppFixture.WaitFor(() => Ui.Dialogs.LoadingText == null);
                // View properties are read through MainThread.Run, as every view access in these
                // tests is.
                Assert.True(MainThread.Run(() => pin2.IsPassword));
                // Both dialog records are cleared, so the waits below match only alerts raised by
                // the retry and not the identical ones from the first attempt.
                lock (Dialogs.Shown) Dialogs.Shown.Clear();
                Ui.Dialogs.Clear();
                Ui.Type(pin2, "445566");
                Ui.Click(Ui.ByAutomationId<Button>(page, "Ok_Clicked"));
                // The retry reaches the card check again before anything is sent; picking the card
                // once more below lets the payment through.
                Ui.WaitForAlert("کارت را انتخاب کنید");
                Ui.Dialogs.Clear();
                Ui.Click(Ui.Find<Button>(page, "btnList"));
                Pick("کارت ها", SaraOtherCard);
                Ui.Click(Ui.ByAutomationId<Button>(page, "Ok_Clicked"));
                Confirm("تایید عملیات پرداخت");
                Ui.WaitForPage<pgLog>();

                var log = LastLog();
                // Type 6 is the buy-credit kind (the history test maps it to pgBuyCreditLog);
                // Owner holds the mobile number and Price the chosen amount.
                Assert.Equal((6, "09121234567", "20000"), (log.Type, log.Owner, log.Price));
                Assert.Equal("شماره پیگیری -" + log.TrackingNumber, log.Description);
                var server = AppFixture.Server.Bank.FindCard(SaraOtherCard);
                // The card starts at 25,000,000 on the server and one top-up of 20,000 leaves
                // 24,980,000, so this equality also shows that the refused attempt took nothing.
                Assert.Equal(25000000 - 20000, server.Balance);
                // The server records the top-up as a TOPUP transaction whose opponent is the
                // mobile number.
                Assert.Contains(server.Transactions, t => t.Activity == "TOPUP" && t.Opponent == "09121234567");
                DeleteLog(log);
            }
            finally
            {
                Ui.Reset();
                // The card row saved above is removed even when an assertion failed.
                App.db.DBConn.Delete(card);
                restore();
            }
        }

        [Fact]
        public void AChargePinIsBoughtWithTheChargeTypesTheServerGave()
        {
            Ui.Reset();
            var restore = KeepSara();
            var card = SaveCard(39, SaraOwnCard, "321", "09", "02");
            try
            {
                var page = OpenFromVas<pgBuyCreditPin>("charjPin_Click");
                // Opening the page syncs the charge types, and the test waits until the local
                // version row it reads reports IsUpdated. Only then are the stored titles compared
                // with the server's list, in the same order.
                AppFixture.WaitFor(() => App.db.DBConn.Find<DTO.Version>(7).IsUpdated);
                Assert.Equal(AppFixture.Server.Bank.ChargeTypes.Select(t => t.Title), App.db.DBConn.Table<SimChargeType>().ToList().Select(t => t.Title));

                Ui.Click(Ui.Find<Button>(page, "ChargePicker"));
                Pick("انتخاب شارژ", "شارژ ۲۰,۰۰۰ ریالی ایرانسل");
                Ui.Click(Ui.Find<Button>(page, "btnList"));
                Pick("کارت ها", SaraOwnCard);
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "123456");
                // This page's send button is found by its x:Name, unlike the top-up page's, which
                // is found by AutomationId.
                Ui.Click(Ui.Find<Button>(page, "Ok"));
                Confirm("تایید عملیات پرداخت");
                Ui.WaitForPage<pgLog>();

                // The bought PIN appears in a label on the page; it is read on the main thread
                // after the receipt page has opened.
                var pin = MainThread.Run(() => Ui.Find<Label>(page, "PinNumberLabel").Text);
                // A PIN is exactly 16 digits and nothing else.
                Assert.Matches("^[0-9]{16}$", pin);
                var log = LastLog();
                Assert.Equal((6, "شماره پین :" + pin), (log.Type, log.Description));
                // The own-bank card is charged through its deposit, which drops from 42,000,000 to
                // 41,980,000.
                Assert.Equal(42000000 - 20000, AppFixture.Server.Bank.FindDeposit("0300-10-2234567-1").Balance);
                DeleteLog(log);
            }
            finally
            {
                Ui.Reset();
                App.db.DBConn.Delete(card);
                restore();
            }
        }

        [Fact]
        public void ABillIsPaidByItsTypedIdsAndTheServerTakesItOnce()
        {
            Ui.Reset();
            var restore = KeepSara();
            var card = SaveCard(41, SaraOtherCard, "987", "08", "09");
            // The thirteenth digit comes from the server's CheckDigit over the first twelve, so
            // the id is well formed by the server's rule.
            var billId = "123456789012" + BankServer.Bank.CheckDigit("123456789012");   // type digit 2: electricity
            const string paymentId = "1200012534567";                         // 000125: 125,000 rials
            try
            {
                var page = OpenFromVas<pgBillPayement>("bill_Click");
                Ui.Type(Ui.Find<AdvEntry>(page, "BillID"), billId);
                Ui.Type(Ui.Find<AdvEntry>(page, "PaymentID"), paymentId);
                // Typing both ids is enough for the page to fill the bill-type label with the kind
                // and the amount; the label is read back on the main thread.
                var billType = MainThread.Run(() => Ui.Find<Label>(page, "lblBillType").Text);
                Assert.Equal(" قبض برق به مبلغ : 125,000 ریال ", billType);

                Ui.Click(Ui.Find<Button>(page, "btnList"));
                Pick("کارت ها", SaraOtherCard);
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "445566");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btnSend_OnClick"));
                // The confirm alert's message repeats the label text, so the user sees the kind
                // and the amount before paying.
                Assert.Contains(billType, Confirm("پرداخت").Message);
                Ui.WaitForPage<pgLog>();

                var log = LastLog();
                // Type 5 is the bill-payment kind, and Price is the plain amount without
                // separators, 125000.
                Assert.Equal((5, "125000"), (log.Type, log.Price));
                Assert.Equal("شناسه قبض : " + billId + "\nشناسه پرداخت : " + paymentId, log.Description);
                Assert.Equal(25000000 - 125000, AppFixture.Server.Bank.FindCard(SaraOtherCard).Balance);
                // The server keeps each paid bill under the key billId/paymentId. The finally
                // block removes this key so the next run can pay the same bill again.
                Assert.Contains(billId + "/" + paymentId, AppFixture.Server.Bank.PaidBills);
                DeleteLog(log);
            }
            finally
            {
                Ui.Reset();
                App.db.DBConn.Delete(card);
                // The removal takes the bank's lock, the same lock KeepSara and its restore take.
                lock (AppFixture.Server.Bank) AppFixture.Server.Bank.PaidBills.Remove(billId + "/" + paymentId);
                restore();
            }
        }

        [Fact]
        public void AScannedCodeFillsTheIdsAndOneThatIsNot26CharactersIsRefused()
        {
            Ui.Reset();
            try
            {
                var page = OpenFromVas<pgBillPayement>("bill_Click");
                // NextScan is the text the barcode scanner returns on the next scan; this one has
                // 13 characters, not the 26 a bill code needs.
                MobileBarcodeScanner.NextScan = "1234567890123";
                Ui.Click(Ui.ByAutomationId<Button>(page, "btnScan_OnClick"));
                Ui.WaitForAlert("بارکد وارد شده صحیح نمی باشد");

                // A 26-character code splits into two halves of 13. The first, 1234567890125,
                // becomes the bill id. The second, 0000125050912, becomes the payment id without
                // its leading zeros, 125050912.
                MobileBarcodeScanner.NextScan = "12345678901250000125050912";
                Ui.Click(Ui.ByAutomationId<Button>(page, "btnScan_OnClick"));
                // The fields are filled after the scan returns, so the test waits on the payment
                // id instead of reading it at once.
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Entry>(page, "PaymentID").Text) == "125050912");
                Assert.Equal("1234567890125", MainThread.Run(() => Ui.Find<Entry>(page, "BillID").Text));
            }
            finally
            {
                // Cleared, so a later scan in another test isn't answered with this code.
                MobileBarcodeScanner.NextScan = null;
                Ui.Reset();
            }
        }

        [Fact]
        public void TheChosenChequeLeafIsBlockedAndTheFormCleared()
        {
            Ui.Reset();
            // The leaf is the server's own object, so its fields show the block directly; 223402
            // is in the deposit's first chequebook.
            var leaf = AppFixture.Server.Bank.FindDeposit("0300-10-2234567-1").Chequebooks[0].Leaves.First(l => l.Number == "223402");
            // Status, description and change date are saved as a tuple and assigned back in
            // finally.
            var before = (leaf.Status, leaf.Description, leaf.ChangeStatusDate);
            App.hDeposit.Items.Clear();   // no deposits of an earlier customer kept
            try
            {
                // Tile st6 opens the cheque services, but only for a logged-in user.
                Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, "st6"));
                Ui.WaitForAlert("باید لاگین کنید");
                Ui.LogIn("sara", "Sara@12345");   // the tile tapped before the login opens
                var page = Ui.WaitForPage<pgCheckServices>();

                Ui.Click(Ui.Find<Button>(page, "btn_Deposit"));
                // Each sheet lists the options for the choice made before it: deposit, then
                // chequebook, then leaf, then reason.
                Pick("سپرده های  من", "0300-10-2234567-1");
                Ui.Click(Ui.Find<Button>(page, "btn_checkNumber"));
                Pick("دسته چک ها", "2001234");
                Ui.Click(Ui.Find<Button>(page, "btn_checkSubNumber"));
                Pick("دسته چک ها", "223402");
                Ui.Click(Ui.Find<Button>(page, "btn_BlockReason"));
                Pick("دلیل مسدودی", "سرقت چک");
                Ui.Click(Ui.Find<Button>(page, "btn_Send"));
                Confirm("تایید عملیات");
                // Success is shown as an image dialog, so the wait is on ImageShown with that
                // message and not on an alert.
                Ui.WaitForDialog<ImageShown>(d => d.Message.Contains("مسدودی چک با موفقیت انجام شد"));

                // The reason picked on the page reaches the server as ROBBERY, and the leaf is
                // blocked permanently.
                Assert.Equal(("PERMANENT_BLOCKED", "ROBBERY"), (leaf.Status, leaf.Description));
                // After success the four picker buttons show empty text, leaving the form ready
                // for another block.
                Assert.All(new[] { "btn_Deposit", "btn_checkNumber", "btn_checkSubNumber", "btn_BlockReason" },
                    name => Assert.Equal("", MainThread.Run(() => Ui.Find<Button>(page, name).Text)));
            }
            finally
            {
                Ui.Reset();
                // A deconstructing assignment puts the three saved fields back under the bank's
                // lock.
                lock (AppFixture.Server.Bank) (leaf.Status, leaf.Description, leaf.ChangeStatusDate) = before;
            }
        }

        // ---- helpers ---------------------------------------------------------------------------------------------

        /// <summary>Taps the value-added services tile of the main page, then the page's button that opens T.</summary>
        private static T OpenFromVas<T>(string button) where T : Page
        {
            // st5 is the main page's tile for the value-added services.
            Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, "st5"));
            var vas = Ui.WaitForPage<pgVAS>();
            // The buttons on that page are found by AutomationId, each named after its click
            // handler.
            Ui.Click(Ui.ByAutomationId<Button>(vas, button));
            return Ui.WaitForPage<T>();
        }

        /// <summary>The button the page's XAML knows by its AutomationId (a handler with no x:Name).</summary>
        /// <summary>Picks, in the open action sheet titled title, the option whose text ends with text.</summary>
        private static void Pick(string title, string text)
        {
            // The wait holds until the sheet has that title and also contains the option. Matching
            // on the end of the text finds a card by its number whatever label comes before it.
            var sheet = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == title && s.Options.Any(o => o.Text.EndsWith(text)));
            // Pick is given the option's full text, the text the sheet knows the option by.
            MainThread.Run(() => sheet.Pick(sheet.Options.First(o => o.Text.EndsWith(text)).Text));
        }

        /// <summary>Answers yes to the page's confirmation titled title.</summary>
        private static AlertArguments Confirm(string title)
        {
            AlertArguments alert = null;
            // LastOrDefault takes the newest matching alert. Requiring Accept limits the match to
            // alerts that have a yes button, a confirm and not a plain message.
            AppFixture.WaitFor(() => (alert = Shown().OfType<AlertArguments>().LastOrDefault(a => a.Title == title && a.Accept != null)) != null);
            // Answering yes lets the page go on with the payment.
            alert.SetResult(true);
            // The alert is returned so a caller can check its message.
            return alert;
        }

        private static object[] Shown()
        {
            // A copy is taken under the list's lock, so callers enumerate a snapshot and not the
            // live list.
            lock (Dialogs.Shown) return Dialogs.Shown.ToArray();
        }

        private static Card SaveCard(int bankId, string number, string cvv2, string year, string month)
        {
            // The caller deletes this same object in its finally block.
            var card = new Card { BankID = bankId, BankName = "", CardName = "کارت سارا", CardNo = number, CVV2 = cvv2, ExpireYear = year, ExpireMonth = month, IsOwner = true };
            App.db.DBConn.Insert(card);
            return card;
        }

        /// <summary>
        /// The newest receipt is the row with the highest ID; First throws if the table is empty.
        /// </summary>
        private static Log LastLog() => App.db.DBConn.Table<Log>().OrderByDescending(l => l.ID).First();

        private static void DeleteLog(Log log) => App.db.DBConn.Delete<Log>(log.ID);

        /// <summary>Notes sara's balances, statements and card moves; the action returned puts them back.</summary>
        private static Action KeepSara()
        {
            // Only the balances and the lengths of the statement and transaction lists are kept,
            // not the rows. The restore cuts each list back to its old length, which holds as long
            // as the test only appends.
            var bank = AppFixture.Server.Bank;
            lock (bank)
            {
                var sara = bank.Customers.First(c => c.Username == "sara");
                var deposits = sara.Deposits.Select(d => (d, d.Balance, d.Statement.Count)).ToList();
                var cards = sara.Cards.Select(k => (k, k.Balance, k.Transactions.Count)).ToList();
                return () =>
                {
                    // The restore runs later, outside the snapshot's lock, so it takes the bank's
                    // lock again.
                    lock (bank)
                    {
                        foreach (var (d, balance, rows) in deposits)
                        {
                            d.Balance = balance;
                            // With no new rows the count removed is zero and RemoveRange does
                            // nothing.
                            d.Statement.RemoveRange(rows, d.Statement.Count - rows);
                        }
                        foreach (var (k, balance, moves) in cards)
                        {
                            k.Balance = balance;
                            k.Transactions.RemoveRange(moves, k.Transactions.Count - moves);
                        }
                    }
                };
            }
        }
    }
}
