using System;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Views.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // J12/J13: the accelerated services (no login), paid by sara's saved card of another bank.
    [Collection("app")]
    public class AcceleratedJobTests
    {
        /// <summary>
        /// Each number is split on its separator into four parts, which are typed into en_CardSeg1
        /// to en_CardSeg4; SaraLoan, for example, gives 1234, 568, 22345678 and 14.
        /// </summary>
        private const string SaraLoan = "1234.568.22345678.14", SaraDeposit = "0300-10-2234567-1";
        private static BankServer.Customer Sara => AppFixture.Server.Bank.Customer("1002");

        /// <summary>
        /// The first attempt uses the wrong second PIN, 000000, so the bank refuses it and the card
        /// balance must not move; the second attempt uses 445566.
        /// </summary>
        [Fact]
        public void J12_PaysALoanInstalmentBySavedCardOfAnyBank()
        {
            Ui.Reset();
            var restore = Keep();
            try
            {
                var page = OpenService<pgPayLoanAccelerated>("Loan_Click");
                PickCard(page);
                var parts = SaraLoan.Split('.');
                for (var i = 0; i < 4; i++)
                    Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg" + (i + 1)), parts[i]);
                Ui.Click(Ui.Find<Button>(page, "btnLoanDetail"));
                // The lookup finishes asynchronously, so the test polls until the owner label is
                // filled before it reads the instalment count.
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Label>(page, "lbl_OwnerName").Text) == "سارا محمدی");
                Assert.Equal("36", MainThread.Run(() => Ui.Find<Label>(page, "lbl_TotalCount").Text));
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Phone"), "09351234567");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Price"), "3000000");
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "000000");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                // The confirm alert is found by its Accept text and answered here directly,
                // because Pay waits for a receipt page and this attempt ends in a toast instead.
                AppFixture.WaitFor(() => Dialogs.Shown.OfType<AlertArguments>().Any(a => a.Accept == "تایید"));
                Dialogs.Shown.OfType<AlertArguments>().Last(a => a.Accept == "تایید").SetResult(true);
                WaitForToast("رمز دوم کارت اشتباه است");
                // The refused request wiped the card's CVV2: a retry asks for the card again; the loan paid is
                // the one looked up, though a segment was edited since.
                lock (Dialogs.Shown) Dialogs.Shown.Clear();
                // Dialogs.Shown was emptied just before, so the next confirm alert found cannot be
                // the one already answered.
                Ui.Dialogs.Clear();
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "445566");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                Ui.WaitForAlert("کارت را انتخاب کنید");
                Ui.Dialogs.Clear();
                Ui.Click(Ui.Find<Button>(page, "btnList"));
                // The sheet lists each saved card as its name between spaces, a line break and the
                // dashed PAN; that whole text is the option Pick matches.
                Pick(Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "کارت ها"), " کارت سارا " + Environment.NewLine + "6037-9922-3456-7890");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg4"), "99");

                var log = Pay(page);
                Assert.Equal(SaraLoan, log.Destination);
                Assert.Equal(9, log.Type);
                Assert.Equal(1, Sara.LastAccelerated.CalsalinActionType);
                // The card held 25,000,000 before the payment; less the 3,000,000 paid, that
                // leaves 22,000,000.
                Assert.Equal(22000000, Sara.Cards.Single(c => c.Pan == "6037992234567890").Balance);
                // An instalment counts only when Paid equals Amount, so a partial payment would
                // leave this count unchanged.
                Assert.Equal(5 + 1, Sara.Loans.Single(l => l.Number == SaraLoan).Instalments.Count(i => i.Paid == i.Amount));

                // A fresh visit to the page must list the paid loan in the history sheet, with a
                // space before the number in the option text.
                Ui.Reset();
                page = OpenService<pgPayLoanAccelerated>("Loan_Click");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btnLoanHistory_OnClick"));
                Assert.Contains(Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "سپرده ها").Options, o => o.Text == " " + SaraLoan);
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void J13_TransfersFromSavedCardOfAnyBankToADeposit()
        {
            Ui.Reset();
            var restore = Keep();
            try
            {
                var page = OpenService<pgTransferDepositAccelerated>("Deposit_Click");
                PickCard(page);
                var parts = SaraDeposit.Split('-');
                for (var i = 0; i < 4; i++)
                    Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg" + (i + 1)), parts[i]);
                Ui.Click(Ui.Find<Button>(page, "btn_check"));
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Label>(page, "lbl_Name").Text) == "سارا محمدی");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Mail"), "sara@mail.example");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Phone"), "09351234567");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Price"), "2500000");
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "445566");

                var log = Pay(page);
                Assert.Equal(SaraDeposit, log.Destination);
                Assert.Equal((int)LogType.DepositNT, log.Type);
                // The deposit gains the 2,500,000 sent (42,000,000 + 2,500,000), and the card
                // falls from 25,000,000 to 22,500,000.
                Assert.Equal(42000000 + 2500000, Sara.Deposits.Single(d => d.Number == SaraDeposit).Balance);
                Assert.Equal(22500000, Sara.Cards.Single(c => c.Pan == "6037992234567890").Balance);

                Ui.Reset();
                page = OpenService<pgTransferDepositAccelerated>("Deposit_Click");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btnDepositHistory_OnClick"));
                Assert.Contains(Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "سپرده ها").Options, o => o.Text == " " + SaraDeposit);
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void ThePagesRefuseWhatTheirChecksAndTheBankRefuse()
        {
            // Walks the refusals in order: an empty loan number, an unknown loan at lookup and at
            // payment, an unknown deposit, a deposit changed after its check, a malformed email, a
            // ten-digit phone, and finally a wrong second PIN that the bank itself refuses.
            Ui.Reset();
            var restore = Keep();
            try
            {
                var loan = OpenService<pgPayLoanAccelerated>("Loan_Click");
                Ui.Click(Ui.ByAutomationId<Button>(loan, "btn_Ok_OnClick"));
                Ui.WaitForAlert("شماره تسهیلات خود را وارد کنید");
                var parts = "1234.568.99999999.14".Split('.');
                for (var i = 0; i < 4; i++)
                    Ui.Type(Ui.Find<AdvEntry>(loan, "en_CardSeg" + (i + 1)), parts[i]);
                Ui.Click(Ui.Find<Button>(loan, "btnLoanDetail"));
                WaitForToast("شماره تسهیلات معتبر نیست");
                Ui.Click(Ui.ByAutomationId<Button>(loan, "btn_Ok_OnClick"));
                Ui.WaitForAlert("شماره تسهیلات وارد شده صحیح نمی باشد");

                Ui.Reset();
                var page = OpenService<pgTransferDepositAccelerated>("Deposit_Click");
                PickCard(page);
                parts = "0300-10-9999999-1".Split('-');
                for (var i = 0; i < 4; i++)
                    Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg" + (i + 1)), parts[i]);
                Ui.Click(Ui.Find<Button>(page, "btn_check"));
                WaitForToast("شماره سپرده معتبر نیست");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                Ui.WaitForAlert("شماره سپرده وارد شده معتبر نمی باشد");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg3"), "2234567");
                Ui.Click(Ui.Find<Button>(page, "btn_check"));
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Label>(page, "lbl_Name").Text) == "سارا محمدی");
                // A number changed after its check is not the one checked.
                Ui.Dialogs.Clear();
                Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg4"), "2");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                Ui.WaitForAlert("شماره سپرده وارد شده معتبر نمی باشد");
                // Putting back 1 and checking again restores the checked state that the steps
                // below need.
                Ui.Type(Ui.Find<AdvEntry>(page, "en_CardSeg4"), "1");
                Ui.Click(Ui.Find<Button>(page, "btn_check"));
                AppFixture.WaitFor(() => MainThread.Run(() => Ui.Find<Label>(page, "lbl_Name").Text) == "سارا محمدی");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Mail"), "sara.mail.example");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                Ui.WaitForAlert("ایمیل وارد شده صحیح نمی باشد");
                // An emptied email passes the page's check, since the steps below reach the bank
                // with the field left empty.
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Mail"), "");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Phone"), "0935123456");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                Ui.WaitForAlert("شماره تلفن وارد شده صحیح نمی باشد");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Phone"), "09351234567");
                Ui.Type(Ui.Find<AdvEntry>(page, "en_Price"), "2500000");
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "000000");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                AppFixture.WaitFor(() => Dialogs.Shown.OfType<AlertArguments>().Any(a => a.Accept == "تایید"));
                Dialogs.Shown.OfType<AlertArguments>().Last(a => a.Accept == "تایید").SetResult(true);
                WaitForToast("رمز دوم کارت اشتباه است");
                // After the refusal the page stays open and the card keeps its 25,000,000.
                Assert.Same(page, Ui.Top);
                Assert.Equal(25000000, Sara.Cards.Single(c => c.Pan == "6037992234567890").Balance);
                // The refused request wiped the card's CVV2: a retry asks for the card again.
                Ui.Dialogs.Clear();
                Ui.Type(Ui.Find<AdvEntry>(page, "pin2Entry"), "445566");
                Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
                Ui.WaitForAlert("کارت را انتخاب کنید");
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void WithIsCalsalinOffTheServicesOpenTheBanksWebPages()
        {
            // The try starts before the setting changes, so finally turns it back on even if an
            // assertion fails.
            Ui.Reset();
            try
            {
                SetIsCalsalin(false);
                var web = OpenService<pgBelroroWebPage>("Loan_Click");
                Assert.Equal("https://vas.example/Loan", MainThread.Run(() => ((UrlWebViewSource)Ui.Find<WebView>(web, "WebView1").Source).Url));
                Ui.Reset();
                web = OpenService<pgBelroroWebPage>("Deposit_Click");
                Assert.Equal("https://vas.example/transfer", MainThread.Run(() => ((UrlWebViewSource)Ui.Find<WebView>(web, "WebView1").Source).Url));
            }
            finally
            {
                SetIsCalsalin(true);
            }
        }

        // The server's setting, fetched by the main page when it next appears with isFirst set, as on a new start.
        private static void SetIsCalsalin(bool on)
        {
            AppFixture.Server.Bank.Settings.IsCalsalin = on;
            // Leaving the main page for the services page, then setting isFirst and resetting,
            // makes the main page appear again with isFirst set, and that fetches the new setting.
            Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, "st8"));
            Ui.WaitForPage<pgAcceleratedServices>();
            pgMain2.isFirst = true;
            Ui.Reset();
            // Waits until that fetch has cleared isFirst and the app holds the requested value.
            AppFixture.WaitFor(() => !pgMain2.isFirst && App.belroroSetting.IsCalsalin == on);
            Ui.Reset();
        }

        // Main page (its start-up settings fetched) → accelerated services (tile st8) → the service's button.
        private static T OpenService<T>(string button) where T : Page
        {
            // Waits out the main page's start-up fetch, which clears isFirst, before navigating.
            AppFixture.WaitFor(() => !pgMain2.isFirst);
            Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, "st8"));
            var services = Ui.WaitForPage<pgAcceleratedServices>();
            Ui.Click(Ui.ByAutomationId<Button>(services, button));
            return Ui.WaitForPage<T>();
        }

        // Saves sara's card of another bank through the card sheet's "new card" page, then picks it in the sheet.
        private static void PickCard(Page page)
        {
            Ui.Click(Ui.Find<Button>(page, "btnList"));
            // The card's first six digits, 603799, match the Code of the Bank row that Keep
            // inserts.
            Pick(Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "کارت ها"), "کارت جدید");
            var add = Ui.WaitForPage<pgAddCards>();
            Ui.Type(Ui.Find<AdvEntry>(add, "en_CardName"), "کارت سارا");
            var pan = new[] { "6037", "9922", "3456", "7890" };
            for (var i = 0; i < 4; i++)
                Ui.Type(Ui.Find<AdvEntry>(add, "en_CardSeg" + (i + 1)), pan[i]);
            Ui.Type(Ui.Find<AdvEntry>(add, "en_cvv2"), "987");
            Ui.Type(Ui.Find<AdvEntry>(add, "en_Year"), "08");
            Ui.Type(Ui.Find<AdvEntry>(add, "en_Month"), "09");
            Ui.Click(Ui.Find<Button>(add, "btn_Save"));
            AppFixture.WaitFor(() => Ui.Top == page);
            // Clearing Ui.Dialogs keeps the sheet already answered, which has the same title, from
            // matching the wait below.
            Ui.Dialogs.Clear();
            Ui.Click(Ui.Find<Button>(page, "btnList"));
            Pick(Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "کارت ها"), " کارت سارا " + Environment.NewLine + "6037-9922-3456-7890");
            Assert.Equal("6037-9922-3456-7890", MainThread.Run(() => Ui.Find<Button>(page, "btnList").Text));
        }

        // Confirms the payment; returns the Log row the receipt shows, with the server's reference as tracking number.
        private static Log Pay(Page page)
        {
            Ui.Click(Ui.ByAutomationId<Button>(page, "btn_Ok_OnClick"));
            AlertArguments confirm = null;
            // Polls for the newest alert with that Accept text and stores it in confirm;
            // LastOrDefault takes the latest when earlier alerts are still in Dialogs.Shown.
            AppFixture.WaitFor(() => (confirm = Dialogs.Shown.OfType<AlertArguments>().LastOrDefault(a => a.Accept == "تایید")) != null);
            confirm.SetResult(true);
            var receipt = Ui.WaitForPage<pgLog>();
            var tracking = MainThread.Run(() => Ui.Find<Label>(receipt, "lbl_TrackingNumber").Text);
            // The receipt must show the reference of the server's last accelerated request, and
            // exactly one Log row must carry it, or Single throws.
            Assert.Equal(Sara.LastAccelerated.RefNumber, tracking);
            using (var logs = new Logs())
                return logs.Log_SelectAll().Single(l => l.TrackingNumber == tracking);
        }

        /// <summary>
        /// Title and Description are joined with a space, so the expected text may sit in either
        /// one.
        /// </summary>
        private static void WaitForToast(string text) =>
            Ui.WaitForDialog<ToastConfig>(t => (t.Title + " " + t.Description).Contains(text));

        /// <summary>
        /// The sheet's choice runs on the main thread through MainThread.Run, as the label reads in
        /// this class do.
        /// </summary>
        private static void Pick(ActionSheetConfig sheet, string text) => MainThread.Run(() => sheet.Pick(text));

        // Sara's bank state, her saved card and the app's Log rows, put back as they were.
        private static Action Keep()
        {
            // Keeps each object together with its values and list lengths, so restore can cut off
            // entries added later; for example, 3 transactions before and 4 after gives
            // RemoveRange(3, 1).
            var sara = Sara;
            var cards = sara.Cards.Select(c => (c, c.Balance, c.Transactions.Count)).ToList();
            var deposits = sara.Deposits.Select(d => (d, d.Balance, d.Statement.Count)).ToList();
            var loans = sara.Loans.Select(l => (l, l.Status, l.Instalments.Select(i => i.Paid).ToList())).ToList();
            var last = sara.LastAccelerated;
            // IDs of the Log rows present now; restore deletes every row that is not among them.
            var logIds = App.db.DBConn.Table<Log>().ToList().Select(l => l.ID).ToList();
            // the asset's Bank table is empty; the row of another bank's cards (as DataLayerTests has it)
            var bankAdded = App.db.DBConn.Execute("INSERT OR IGNORE INTO Bank (BankID, BankName, Code) VALUES (?, ?, ?)", 41, "other", 603799) == 1;
            return () =>
            {
                Ui.Reset();
                foreach (var (c, balance, count) in cards) { c.Balance = balance; c.Transactions.RemoveRange(count, c.Transactions.Count - count); }
                foreach (var (d, balance, count) in deposits) { d.Balance = balance; d.Statement.RemoveRange(count, d.Statement.Count - count); }
                // Instalments are restored by index from the captured Paid values; Amount is not
                // touched.
                foreach (var (l, status, paid) in loans) { l.Status = status; for (var i = 0; i < paid.Count; i++) l.Instalments[i].Paid = paid[i]; }
                sara.LastAccelerated = last;
                // Deletes the card PickCard saved, by its dashed number, so the next PickCard adds
                // it again.
                App.db.DBConn.Execute("DELETE FROM Card WHERE CardNo = ?", "6037-9922-3456-7890");
                foreach (var log in App.db.DBConn.Table<Log>().ToList().Where(l => !logIds.Contains(l.ID)))
                    App.db.DBConn.Delete(log);
                // INSERT OR IGNORE reports 1 only when the row was new, so BankID 41 is deleted
                // only if this Keep added it.
                if (bankAdded)
                    App.db.DBConn.Execute("DELETE FROM Bank WHERE BankID = 41");
            };
        }
    }
}
