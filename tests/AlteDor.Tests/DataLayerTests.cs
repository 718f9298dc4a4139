/*
 * Tests the data-access classes against a fresh copy of the database asset for each test. The
 * constructor walks up from the build folder to the solution root, copies the asset to a temp
 * file, and uses reflection to swap the static App.db for a DB opened on that copy. Dispose puts
 * the app's own DB back. App.db is shared with the running app, so the class belongs to the "app"
 * collection, and xUnit does not run it in parallel with the UI tests.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using AlteDor.BLL;
using SQLite;
using Xunit;
using Version = AlteDor.DTO.Version;

namespace AlteDor.Tests
{
    // The DAL classes against a copy of the app's database asset, reached through App.db as the app reaches it.
    [Collection("app")]
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// Holds the app's DB so that Dispose can restore it.
        /// </summary>
        private readonly DB appDb = App.db;

        public DataLayerTests()
        {
            var root = AppContext.BaseDirectory;
            // Moves up one directory at a time until it reaches the folder that contains
            // AlteDor.sln.
            while (!File.Exists(Path.Combine(root, "AlteDor.sln")))
                root = Path.GetDirectoryName(root);
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.Copy(Path.Combine(root, "001_AlteDorDroid", "Assets", "AlteDorDB.db3"), path);
            // The property is static, so SetValue is passed a null target.
            typeof(App).GetProperty(nameof(App.db)).SetValue(null, new DB(path));
        }

        public void Dispose() => typeof(App).GetProperty(nameof(App.db)).SetValue(null, appDb);

        [Fact]
        public void LogsAreListedByTheirKind()
        {
            using (var logs = new Logs())
            {
                // Inserts one log of each type from 1 to 9. Each listing must return only its own
                // type: 1 card, 2 deposit, 3 loan, 6 credit, 7 charity, 8 and 9 for the two Ac
                // lists.
                for (int type = 1; type <= 9; type++)
                    logs.Log_Insert(new Log { Type = type, ReferenceNumber = "R" + type, TrackingNumber = "T" + type });
                Assert.Equal("R1", logs.Log_Card_SelectAll().Single().ReferenceNumber);
                Assert.Equal("R2", logs.Log_Deposit_SelectAll().Single().ReferenceNumber);
                Assert.Equal("R3", logs.Log_Loan_SelectAll().Single().ReferenceNumber);
                Assert.Equal("R6", logs.Log_Credit_SelectAll().Single().ReferenceNumber);
                Assert.Equal("R7", logs.Log_Charity_SelectAll().Single().ReferenceNumber);
                Assert.Equal("R8", logs.Log_Ac_transfer_SelectAll().Single().ReferenceNumber);
                Assert.Equal("R9", logs.Log_Ac_Loan_SelectAll().Single().ReferenceNumber);
                // Log_Loan_isNew is keyed by reference number within loans. R3 is a loan and so is
                // not new, while R2 belongs to a deposit and so counts as new.
                Assert.False(logs.Log_Loan_isNew("R3"));
                Assert.True(logs.Log_Loan_isNew("R2"));
                // Log_Bill_isNew is queried with a tracking number, the type-5 row's T5, and
                // reports it as not new.
                Assert.False(logs.Log_Bill_isNew("T5"));
            }
        }

        [Fact]
        public void CardsOfOtherBanksLeaveOutTheOwnBank()
        {
            // the ids are the ones the app's database holds
            App.db.DBConn.Execute("INSERT OR REPLACE INTO Bank (BankID, BankName, Code) VALUES (?, ?, ?)", 39, "own", 627412);
            App.db.DBConn.Execute("INSERT OR REPLACE INTO Bank (BankID, BankName, Code) VALUES (?, ?, ?)", 41, "other", 603799);
            using (var cards = new Cards())
            {
                cards.Card_Insert(new Card { BankID = 39, CardNo = "6274121111111111", IsOwner = true });
                cards.Card_Insert(new Card { BankID = 41, CardNo = "6037992222222222" });
                // The non-own-bank listing returns only the bank-41 card, with that bank's name
                // joined in.
                var other = cards.CardViewModel_SelectAllNonBelroro().Single();
                Assert.Equal("other", other.BankName);
                Assert.False(other.BelroroCard);
                // The full listing keeps the own bank's card and flags it.
                Assert.Contains(cards.CardViewModel_SelectAll(), c => c.BelroroCard && c.CardNo == "6274121111111111");
            }
            using (var banks = new Banks())
                Assert.Equal(41, banks.Bank_Select(603799).BankID);
        }

        [Fact]
        public void VersionsAndSettingsAnswerFromTheirRows()
        {
            using (var versions = new Versions())
            {
                // Version_check_SimCardChargeTypes is true only when the row is marked as fetched,
                // or when it is missing altogether.
                Assert.False(versions.Version_check_SimCardChargeTypes());   // the asset's row, not yet fetched
                versions.Version_Update_ByID(7, true);
                Assert.True(versions.Version_check_SimCardChargeTypes());
                App.db.DBConn.Execute("DELETE FROM TbVersion WHERE TbVersionID = ?", (int)Version.TbVersion.SimCardChargeTypes);
                Assert.True(versions.Version_check_SimCardChargeTypes());   // no row: nothing to fetch
            }
            using (var settings = new Settings())
            {
                // The asset starts with the connection set to "net", and the customer code reads
                // back as the string "null".
                Assert.Equal("net", settings.Setting_SelectConnection());
                Assert.Equal("null", settings.Setting_SelectCustomerCode());
                settings.Setting_Insert(new Setting { SettingName = "CustomerCode", Value = "1001" });
                Assert.Equal("1001", settings.Setting_SelectCustomerCode());
                settings.Setting_Update_Connection("wifi");   // neither mode: the row stays
                Assert.Equal("net", settings.Setting_SelectConnection());
                // An update with no Value empties setting row 2, and the connection then reads
                // back as "null".
                settings.Setting_Update(new Setting { SettingID = 2, SettingName = "connection" });
                Assert.Equal("null", settings.Setting_SelectConnection());
            }
        }

        // An _Update changes the row it is given, under its key, and adds none.
        private static void UpdatedInPlace<T>(T row, Action<T> insert, Action<T> update, Action<T> change, Func<T, object> key, Func<T, string> name) where T : new()
        {
            insert(row);
            // The row count is taken after the insert, so the key used below relies on the insert
            // having set the row's key.
            int count = App.db.DBConn.Table<T>().Count();
            change(row);
            update(row);
            Assert.Equal(count, App.db.DBConn.Table<T>().Count());
            Assert.Equal(name(row), name(App.db.DBConn.Find<T>(key(row))));
        }

        [Fact]
        public void UpdatesChangeTheirRowAndDeleteAllOnlyTheGivenRows()
        {
            using (var branches = new Branches())
            {
                UpdatedInPlace(new Branch { CityID = 1, Name = "شعبه آزمون" }, branches.Branches_Insert, branches.Branches_Update, r => r.Name = "شعبه آزمون نو", r => r.BranchID, r => r.Name);
                // The filter matches a fragment of the name within city 1, so only the renamed
                // branch comes back.
                Assert.Equal(new[] { "شعبه آزمون نو" }, branches.BranchesViewModel_FilterCityNameAsync(1, "آزمون").Result.Items.Select(b => b.Name));
            }
            using (var cities = new Cities())
                UpdatedInPlace(new City { ProvinceID = 1, Name = "a" }, cities.Cities_Insert, cities.Cities_Update, r => r.Name = "b", r => r.CityID, r => r.Name);
            using (var provinces = new Provinces())
                UpdatedInPlace(new Province { Name = "a" }, provinces.Provinces_Insert, provinces.Provinces_Update, r => r.Name = "b", r => r.ProvinceID, r => r.Name);
            using (var otherCards = new OtherCards())
                UpdatedInPlace(new OtherCard { CardName = "a", Code = "1" }, otherCards.OtherCard_Insert, otherCards.OtherCard_Update, r => r.CardName = "b", r => r.OtherCardID, r => r.CardName);
            using (var types = new SimServices())
                UpdatedInPlace(new SimChargeType { Title = "a" }, types.SimChargeType_Insert, types.SimChargeType_Update, r => r.Title = "b", r => r.SimChargeTypeID, r => r.Title);
            using (var charities = new Charities())
                UpdatedInPlace(new Charity { CharityName = "a" }, charities.Charity_Insert, charities.Charity_Update, r => r.CharityName = "b", r => r.CharityID, r => r.CharityName);
            using (var currencies = new Currencies())
                UpdatedInPlace(new Currency { CurrencyName = "a", ShamsiDate = "1403/01/01" }, currencies.Currency_Insert, currencies.Currency_Update, r => r.ShamsiDate = "1403/02/01", r => r.CurrencyID, r => r.ShamsiDate);
            using (var cards = new Cards())
            {
                var gone = new Card { BankID = 39, CardNo = "6274121111111111" };
                cards.Card_Insert(gone);
                cards.Card_Insert(new Card { BankID = 39, CardNo = "6274123333333333" });
                // Card_DeleteAll removes only the listed card. The check covers the whole table,
                // which holds here because the copied asset starts with no Card rows.
                cards.Card_DeleteAll(new List<Card> { gone });
                Assert.Equal(new[] { "6274123333333333" }, App.db.DBConn.Table<Card>().ToList().Select(c => c.CardNo));
            }
            using (var memory = new SQLiteConnection(":memory:"))
                memory.CreateTable<Loan>();
        }

        [Fact]
        public void PersianDatesConvertBothWays()
        {
            // Worked example: 30 July 2024 is 9 Mordad 1403, so both conversions and the year and
            // month parts are checked on one date.
            var day = new DateTime(2024, 7, 30);
            Assert.Equal("1403/05/09", CTimeUtility.FncToPersian(day));
            Assert.Equal(day, CTimeUtility.FncToGregorian("1403/05/09"));
            Assert.Equal((1403, 5), (CTimeUtility.FncToPersianYear(day), CTimeUtility.FncToPersianMonth(day)));
        }
    }
}
