/*
 * Drives the cards tile of the running app through the Ui and MainThread helpers and checks the
 * results in two places: the app's SQLite tables and the bank model held by AppFixture.Server.
 * Each test calls Ui.Reset, snapshots the local tables with KeepApp, and logs in through
 * OpenCards. Its finally block resets the UI again and restores the tables, so the shared session
 * in the "app" collection is left as it was found. Tests that change server state (balances,
 * statements, the blocked flag) put it back while holding a lock on the bank object. The helpers
 * find a card's row by its number in lst_Deposit's ItemsSource and fill pgAddCards one field at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Views.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AlteDor.Tests
{
    // The card jobs (J14-J17) from the main page's cards tile, as a user runs them, against the stand-in bank.
    [Collection("app")]
    public class CardJobTests
    {
        /// <summary>
        /// SaraCard and SaraExpired differ only in the last digit, and SaraMelli shares SaraCard's
        /// last twelve digits under another prefix. J14 expects SaraExpired never to be imported.
        /// </summary>
        private const string SaraCard = "6274-1222-3456-7890", SaraExpired = "6274-1222-3456-7891", SaraMelli = "6037-9922-3456-7890";
        private const string AliCard = "6274-1212-3456-7890";

        [Fact]
        public void J14_TheCardsTileImportsOwnUnexpiredCardsAndSavedCardsAreAddedEditedAndDeleted()
        {
            Ui.Reset();
            // KeepApp removes these cards from the local Card table before login so that the tile
            // imports them again. The restore action it returns is called only after the final
            // Ui.Reset.
            var restore = KeepApp();
            try
            {
                var page = OpenCards("sara", "Sara@12345");
                var own = Row(page, SaraCard);
                // A card imported from the server is flagged both as owned and as the own bank's
                // card.
                Assert.True(own.IsOwner && own.BelroroCard);
                // The import leaves CVV2 empty. It brings the year and month over as two-digit
                // strings.
                Assert.Equal(("نمونه", "", "09", "02"), (own.BankName, own.CVV2, own.ExpireYear, own.ExpireMonth));
                Assert.Null(Row(page, SaraExpired));

                // st2 on the cards page opens an empty pgAddCards.
                Ui.Tap(Ui.Find<StackLayout>(page, "st2"));
                // Save takes the month before the year, so this is month 09, year 08.
                Save(Ui.WaitForPage<pgAddCards>(), "ملی", SaraMelli, "987", "09", "08");
                // The list refreshes after the save completes, so the test polls until Row stops
                // returning null.
                AppFixture.WaitFor(() => Row(page, SaraMelli) != null);
                // A hand-added card is stored with BankID 41, with both the owner flag and the
                // own-bank flag false.
                Assert.Equal((41, false, false), (Row(page, SaraMelli).BankID, Row(page, SaraMelli).BelroroCard, Row(page, SaraMelli).IsOwner));

                var edit = Edit(page, SaraMelli);
                // A hand-added card can be deleted, so its edit page shows btn_Delete.
                Assert.True(Ui.Find<Button>(edit, "btn_Delete").IsVisible);
                Ui.Type(Ui.Find<AdvEntry>(edit, "en_CardName"), "ملی سارا");
                Ui.Click(Ui.Find<Button>(edit, "btn_Save"));
                AppFixture.WaitFor(() => Row(page, SaraMelli).CardName == "ملی سارا");

                edit = Edit(page, SaraCard);
                // On an imported own card, the number and expiry fields are disabled and delete is
                // hidden. CVV2 is one of the fields that can still be changed.
                Assert.False(Ui.Find<AdvEntry>(edit, "en_CardSeg1").IsEnabled || Ui.Find<AdvEntry>(edit, "en_Year").IsEnabled || Ui.Find<Button>(edit, "btn_Delete").IsVisible);
                Ui.Type(Ui.Find<AdvEntry>(edit, "en_cvv2"), "321");
                Ui.Click(Ui.Find<Button>(edit, "btn_Save"));
                AppFixture.WaitFor(() => Row(page, SaraCard).CVV2 == "321");

                // Delete first shows a confirmation alert, which Answer accepts before the row
                // disappears.
                Ui.Click(Ui.Find<Button>(Edit(page, SaraMelli), "btn_Delete"));
                Answer("آیا مایل به حذف این کارت می باشید");
                AppFixture.WaitFor(() => Row(page, SaraMelli) == null);
            }
            finally
            {
                Ui.Reset();
                restore();
            }
        }

        [Fact]
        public void AddingACardChecksEachFieldAsThePageDoes()
        {
            Ui.Reset();
            var restore = KeepApp();
            try
            {
                var page = OpenCards("sara", "Sara@12345");
                Ui.Tap(Ui.Find<StackLayout>(page, "st2"));
                var add = Ui.WaitForPage<pgAddCards>();
                // Each case gives the fields in Save's order (name, number, CVV2, month, year)
                // with exactly one field broken, paired with the alert the page must raise.
                // Examples: a 3-digit segment gives 15 digits, month 13 is out of range, "ab" is
                // not numeric, and year 01 is in the past.
                foreach (var (fields, message) in new[]
                {
                    (new[] { "", SaraMelli, "987", "09", "08" }, "فیلد های خالی را پر کنید"),
                    (new[] { "ملی", "6037-992-3456-7890", "987", "09", "08" }, "شماره کارت باید 16 رقم باشد"),
                    (new[] { "ملی", SaraMelli, "98", "09", "08" }, "فیلد CVV2 باید 4 رقم باشد"),
                    (new[] { "ملی", SaraMelli, "987", "9", "08" }, "فیلد ماه تاریخ انقضا باید 2 رقمی باشد"),
                    (new[] { "ملی", SaraMelli, "987", "09", "8" }, "فیلد سال تاریخ انقضا باید 2 رقمی باشد"),
                    (new[] { "ملی", SaraMelli, "987", "13", "08" }, "ماه وارد شده مجاز نمی باشد"),
                    (new[] { "ملی", SaraMelli, "987", "ab", "08" }, "اطلاعات وارد شده صحیح نمی باشد"),
                    (new[] { "ملی", SaraMelli, "987", "09", "01" }, "تاریخ انقضای کارت گذشته است"),
                })
                {
                    // Clears the recorded dialogs so that WaitForAlert can only match the alert
                    // from this attempt.
                    Ui.Dialogs.Clear();
                    // The same pgAddCards instance is reused, and every field is retyped, so only
                    // the broken field differs from a valid entry.
                    Save(add, fields[0], fields[1], fields[2], fields[3], fields[4]);
                    Ui.WaitForAlert(message);
                    // A rejected save leaves pgAddCards on top rather than returning to the list.
                    Assert.Same(add, Ui.Top);
                }
                // None of the rejected attempts wrote a card.
                Assert.Null(Row(page, SaraMelli));
            }
            finally
            {
                Ui.Reset();
                restore();
            }
        }

        [Fact]
        public void J15_ACardToCardTransferAsksForTheCvv2ThenMovesTheMoneyAndShowsTheReceipt()
        {
            Ui.Reset();
            var restore = KeepApp();
            // Keeps the deposit and the destination card's starting balances. They serve both for
            // the expected 1,500,000 change and for restoring the server in finally.
            var bank = AppFixture.Server.Bank;
            var deposit = bank.FindDeposit("0300-10-2234567-1");
            var (balance, melliBalance) = (deposit.Balance, bank.FindCard(SaraMelli).Balance);
            try
            {
                var page = OpenCards("sara", "Sara@12345");
                // Starting a transfer from a card with no CVV2 first asks for it. Accepting that
                // alert opens the card on pgAddCards.
                Ui.Click(CellButton(page, SaraCard, "btn_Transfer"));
                Answer("لطفا CVV2  کارت خود را وارد نمایید");
                var edit = Ui.WaitForPage<pgAddCards>();
                // Waits for the page to show the card's last segment, meaning it has been filled
                // in, before typing the CVV2.
                AppFixture.WaitFor(() => Ui.Find<AdvEntry>(edit, "en_CardSeg4").Text == "7890");
                Ui.Type(Ui.Find<AdvEntry>(edit, "en_cvv2"), "321");
                Ui.Click(Ui.Find<Button>(edit, "btn_Save"));
                AppFixture.WaitFor(() => Row(page, SaraCard).CVV2 == "321");

                var transfer = StartTransfer(page);
                Assert.Equal(SaraCard, Ui.Find<Label>(transfer, "lbl_CardsNumber").Text);
                // Each click stops at the first failing check, in this order: empty amount,
                // non-numeric amount (digits followed by letters), empty internet PIN, and no
                // destination.
                Ui.Click(Ui.Find<Button>(transfer, "btn_Transfer"));
                Ui.WaitForAlert("فیلد مبلغ را وارد کنید");
                Ui.Type(Ui.Find<Entry>(transfer, "en_Amount"), "1500000ریال");
                Ui.Click(Ui.Find<Button>(transfer, "btn_Transfer"));
                Ui.WaitForAlert("مبلغ وارد شده صحیح نمی باشد");
                Ui.Type(Ui.Find<Entry>(transfer, "en_Amount"), "1500000");
                Ui.Click(Ui.Find<Button>(transfer, "btn_Transfer"));
                Ui.WaitForAlert("فیلد رمز اینترنتی را وارد کنید");
                Ui.Type(Ui.Find<Entry>(transfer, "en_InternetPin"), "54321");
                Ui.Click(Ui.Find<Button>(transfer, "btn_Transfer"));
                Ui.WaitForAlert("کارت مقصد را انتخاب کنید");

                // ClickChange alters view state, so it runs on the UI thread.
                MainThread.Run(() => Ui.Find<RadioButtonCustom>(transfer, "radio_btn_MyCards").ClickChange());
                Ui.Click(Ui.Find<Button>(transfer, "btn_DestinationCardNo"));
                var mine = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "کارت های  من");
                Assert.DoesNotContain(mine.Options, o => o.Text.EndsWith(SaraCard));   // not its own destination
                // Cancels the sheet without choosing a destination.
                MainThread.Run(() => mine.Pick("انصراف"));
                // A card typed and not saved still needs its sixteen digits.
                MainThread.Run(() => Ui.Find<RadioButtonCustom>(transfer, "radio_btn_OtherCards").ClickChange());
                Ui.Click(Ui.Find<Button>(transfer, "btn_DestinationCardNo"));
                var others = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "کارت های  دیگران");
                MainThread.Run(() => others.Pick("کارت جدید"));
                var unsaved = Ui.WaitForPage<pgAddCards_Deposit>();
                // With the save switch off, the typed card is used only for this transfer, but its
                // digits are still checked.
                MainThread.Run(() => Ui.Find<Switch>(unsaved, "Sw_IsSave").IsToggled = false);
                // The three-digit second segment makes 15 digits in total.
                var parts = new[] { "6037", "992", "3456", "7890" };
                for (int i = 0; i < 4; i++)
                    Ui.Type(Ui.Find<AdvEntry>(unsaved, "en_CardSeg" + (i + 1)), parts[i]);
                Ui.Click(Ui.Find<Button>(unsaved, "btn_Save"));
                Ui.WaitForAlert("تعداد ارقام وارد شده صحیح نمی باشد");
                // pgAddCards_Deposit is shown modally, so popping the modal returns to the
                // transfer page.
                MainThread.Run(() => Ui.Navigation.Navigation.PopModalAsync());
                Ui.WaitForPage<pgTransferCards>();
                // Cleared so that PickNewCard's wait for the other-cards sheet cannot match the
                // sheet already picked above.
                Ui.Dialogs.Clear();
                // With the switch left on, the card is saved as an OtherCard and set as the
                // destination.
                PickNewCard(transfer, "ملی سارا", SaraMelli);

                Ui.Click(Ui.Find<Button>(transfer, "btn_Transfer"));
                Answer("آیا انتقال انجام شود");
                var receipt = Ui.WaitForPage<pgLog>();
                var tracking = Ui.Find<Label>(receipt, "lbl_TrackingNumber").Text;
                // The receipt's tracking number is the reference of the newest entry on the server
                // deposit's statement.
                Assert.Equal(tracking, deposit.Statement.Last().Reference);
                Assert.Equal((balance - 1500000, melliBalance + 1500000), (deposit.Balance, bank.FindCard(SaraMelli).Balance));
                // The local Log row is found by that tracking number. Type 1 is the kind that
                // Log_Card_SelectAll lists, and the price is stored as a string.
                var log = App.db.DBConn.Table<Log>().Where(l => l.TrackingNumber == tracking).Single();
                Assert.Equal((1, SaraCard, SaraMelli, "1500000"), (log.Type, log.Source, log.Destination, log.Price));
            }
            finally
            {
                Ui.Reset();
                restore();
                // Server state is put back while holding the bank lock, so the balances and the
                // removed entries change together.
                lock (bank)
                {
                    deposit.Balance = balance;
                    bank.FindCard(SaraMelli).Balance = melliBalance;
                    // Removes entries by their description prefix from the deposit and from both
                    // cards' transaction lists.
                    deposit.Statement.RemoveAll(r => r.Description.StartsWith("انتقال کارت به کارت"));
                    bank.FindCard(SaraCard).Transactions.RemoveAll(t => t.Description.StartsWith("انتقال کارت به کارت"));
                    bank.FindCard(SaraMelli).Transactions.RemoveAll(t => t.Description.StartsWith("انتقال کارت به کارت"));
                }
            }
        }

        [Fact]
        public void J16_ACardsLastTransactionsComeFromTheServer()
        {
            Ui.Reset();
            var restore = KeepApp();
            try
            {
                var page = OpenCards("ali", "Ali@12345");
                // btn_DepositSelect on a card's row opens that card's transactions fetched from
                // the server.
                Ui.Click(CellButton(page, AliCard, "btn_DepositSelect"));
                var moves = Ui.WaitForPage<pgCardTransactions>();
                var list = Ui.Find<ListView>(moves, "lst_Log");
                // Finds the item by its description. Its cell sits at the same index in
                // TemplatedItems, because templated cells follow ItemsSource order.
                var index = MainThread.Run(() => ((IEnumerable<CardTransaction>)list.ItemsSource).ToList().FindIndex(t => t.description == "خرید فروشگاه"));
                var cell = MainThread.Run(() => list.TemplatedItems[index]);
                // The price label shows the amount with thousands separators and a currency
                // suffix.
                Assert.Equal(("خرید", "5,000,000ریال"), (Ui.Find<Label>(cell, "lbl_Title").Text, Ui.Find<Label>(cell, "lbl_Price").Text));
            }
            finally
            {
                Ui.Reset();
                restore();
            }
        }

        [Fact]
        public void J17_ABlockedCardIsRefusedInALaterTransfer()
        {
            Ui.Reset();
            var restore = KeepApp();
            try
            {
                var page = OpenCards("sara", "Sara@12345");
                // Blocking asks for confirmation, then reports success in an image dialog. It also
                // leaves the card number on the Android clipboard.
                Ui.Click(CellButton(page, SaraCard, "btn_HotCard"));
                Answer("آیا مطمئن به انسداد کارت می باشید");
                Ui.WaitForDialog<ImageShown>(i => i.Message.StartsWith("انسداد کارت با موفقیت انجام شد."));
                Assert.True(AppFixture.Server.Bank.FindCard(SaraCard).Blocked);
                Assert.Equal(SaraCard, ((Android.Content.ClipboardManager)Forms.Context.GetSystemService("clipboard")).PrimaryClip.Text);

                // CVV2 is set first because a transfer from a card without one stops to ask for
                // it, as in J15.
                var edit = Edit(page, SaraCard);
                Ui.Type(Ui.Find<AdvEntry>(edit, "en_cvv2"), "321");
                Ui.Click(Ui.Find<Button>(edit, "btn_Save"));
                AppFixture.WaitFor(() => Row(page, SaraCard).CVV2 == "321");
                var transfer = StartTransfer(page);
                Ui.Type(Ui.Find<Entry>(transfer, "en_Amount"), "1000");
                Ui.Type(Ui.Find<Entry>(transfer, "en_InternetPin"), "54321");
                PickNewCard(transfer, "ملی سارا", SaraMelli);
                Ui.Click(Ui.Find<Button>(transfer, "btn_Transfer"));
                Answer("آیا انتقال انجام شود");
                // The server's refusal arrives as a toast, and the transfer page stays on top.
                Ui.WaitForDialog<ToastConfig>(t => t.Description == "کارت مسدود شده است");
                Assert.Same(transfer, Ui.Top);
            }
            finally
            {
                Ui.Reset();
                restore();
                // Unblocks the card so that later tests can use it.
                lock (AppFixture.Server.Bank) AppFixture.Server.Bank.FindCard(SaraCard).Blocked = false;
            }
        }

        // The cards tile while logged out asks for the login; logging in then opens the cards page.
        private static pgCards OpenCards(string username, string password)
        {
            // Reads the list on the cards page for non-own-bank cards before logging in. The wait
            // below uses it to detect that the list has been reloaded after login.
            var list = Ui.Find<ListView>(App.CardsPageNonBelroro, "lst_Deposit");
            var shown = MainThread.Run(() => list.ItemsSource);
            // st3 on the root page is the cards tile. While logged out, tapping it raises the
            // login alert.
            Ui.Tap(Ui.Find<View>(Ui.Navigation.RootPage, "st3"));
            Ui.WaitForAlert("برای استفاده از این قسمت از نرم افزار باید لاگین کنید");
            Ui.LogIn(username, password);
            var page = Ui.WaitForPage<pgCards>();
            // Waits until ItemsSource has been replaced with a new object, not merely changed in
            // place.
            AppFixture.WaitFor(() => MainThread.Run(() => list.ItemsSource) != shown);
            return page;
        }

        /// <summary>
        /// Returns null when no row has that number. The read runs on the UI thread.
        /// </summary>
        private static CardViewModel Row(pgCards page, string cardNo) => MainThread.Run(() =>
            ((IEnumerable<CardViewModel>)Ui.Find<ListView>(page, "lst_Deposit").ItemsSource).FirstOrDefault(c => c.CardNo == cardNo));

        private static Button CellButton(pgCards page, string cardNo, string name) => MainThread.Run(() =>
        {
            var list = Ui.Find<ListView>(page, "lst_Deposit");
            var index = ((IEnumerable<CardViewModel>)list.ItemsSource).ToList().FindIndex(c => c.CardNo == cardNo);
            // Takes the cell at the same index as the view model in ItemsSource and finds the
            // named button within it.
            return list.TemplatedItems[index].FindByName<Button>(name);
        });

        // Taps the card's row, which opens it on pgAddCards, filled in.
        private static pgAddCards Edit(pgCards page, string cardNo)
        {
            MainThread.Run(() =>
            {
                var list = Ui.Find<ListView>(page, "lst_Deposit");
                // Raises the row tap at the card's index, as a finger tap would.
                list.NotifyRowTapped(((IEnumerable<CardViewModel>)list.ItemsSource).ToList().FindIndex(c => c.CardNo == cardNo), null);
            });
            var edit = Ui.WaitForPage<pgAddCards>();
            // The page is ready once its first segment shows the number's first four characters.
            AppFixture.WaitFor(() => Ui.Find<AdvEntry>(edit, "en_CardSeg1").Text == cardNo.Substring(0, 4));
            return edit;
        }

        private static void Save(pgAddCards add, string name, string cardNo, string cvv2, string month, string year)
        {
            // Splits the dashed number into the four segments, one for each entry.
            var segments = cardNo.Split('-');
            Ui.Type(Ui.Find<AdvEntry>(add, "en_CardName"), name);
            for (int i = 0; i < 4; i++)
                Ui.Type(Ui.Find<AdvEntry>(add, "en_CardSeg" + (i + 1)), segments[i]);
            Ui.Type(Ui.Find<AdvEntry>(add, "en_cvv2"), cvv2);
            Ui.Type(Ui.Find<AdvEntry>(add, "en_Month"), month);
            Ui.Type(Ui.Find<AdvEntry>(add, "en_Year"), year);
            Ui.Click(Ui.Find<Button>(add, "btn_Save"));
        }

        private static pgTransferCards StartTransfer(pgCards page)
        {
            // Transfers always start from SaraCard's row.
            Ui.Click(CellButton(page, SaraCard, "btn_Transfer"));
            return Ui.WaitForPage<pgTransferCards>();
        }

        // Other cards, then "new card" in the destination sheet: the card typed on pgAddCards_Deposit is saved and chosen.
        private static void PickNewCard(pgTransferCards transfer, string name, string cardNo)
        {
            MainThread.Run(() => Ui.Find<RadioButtonCustom>(transfer, "radio_btn_OtherCards").ClickChange());
            Ui.Click(Ui.Find<Button>(transfer, "btn_DestinationCardNo"));
            var sheet = Ui.WaitForDialog<ActionSheetConfig>(s => s.Title == "کارت های  دیگران");
            MainThread.Run(() => sheet.Pick("کارت جدید"));
            var add = Ui.WaitForPage<pgAddCards_Deposit>();
            Ui.Type(Ui.Find<AdvEntry>(add, "en_Name"), name);
            var segments = cardNo.Split('-');
            for (int i = 0; i < 4; i++)
                Ui.Type(Ui.Find<AdvEntry>(add, "en_CardSeg" + (i + 1)), segments[i]);
            Ui.Click(Ui.Find<Button>(add, "btn_Save"));
            Ui.WaitForPage<pgTransferCards>();
            // After the save, the destination button shows the full dashed number.
            Assert.Equal(cardNo, Ui.Find<Button>(transfer, "btn_DestinationCardNo").Text);
        }

        // Accepts the page's alert whose message contains text.
        private static void Answer(string text)
        {
            AlertArguments alert = null;
            // Polls Dialogs.Shown on the UI thread and takes the newest alert whose message
            // contains the text.
            AppFixture.WaitFor(() => (alert = MainThread.Run(() => Dialogs.Shown.OfType<AlertArguments>().LastOrDefault(a => a.Message.Contains(text)))) != null);
            // Accepts the alert by completing it with true.
            MainThread.Run(() => alert.SetResult(true));
        }

        // The tests' cards (forgotten first, so that the tiles import them anew), saved cards and logs: put back as found.
        private static Action KeepApp()
        {
            var db = App.db.DBConn;
            // Snapshots every Card, OtherCard and Log row before the test changes anything.
            var (cards, otherCards, logs) = (db.Table<Card>().ToList(), db.Table<OtherCard>().ToList(), db.Table<Log>().ToList());
            db.Execute("DELETE FROM Card WHERE CardNo IN (?, ?, ?, ?)", SaraCard, SaraExpired, SaraMelli, AliCard);
            return () =>
            {
                // Restoring clears the three tables and reinserts the snapshot. Rows the test
                // added are therefore dropped, and changed rows get their old values back.
                db.DeleteAll<Card>();
                db.DeleteAll<OtherCard>();
                db.DeleteAll<Log>();
                cards.ForEach(c => db.InsertOrReplace(c));
                otherCards.ForEach(c => db.InsertOrReplace(c));
                logs.ForEach(l => db.InsertOrReplace(l));
            };
        }
    }
}
