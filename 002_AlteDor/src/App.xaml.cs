using System;
using System.Collections.Generic;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Xamarin.Forms;
using AlteDor.BLL;
using AlteDor.DTO;
using System.Net.Http;
using Plugin.Connectivity;
using AlteDor.Mobile;
using Xamarin.Forms.Xaml;
using SQLite;
using AlteDor.DTO.HelperDTO;
using System.Net.Http.Headers;
using AlteDor.Views;
using static AlteDor.ViewModels;

namespace AlteDor
{
    /// <summary>
    /// Entry application whose static members hold pages, the database handle and response data
    /// shared across all screens.
    /// </summary>
    public class App : Xamarin.Forms.Application
    {
        public static pgDeposit DepositPage;
        public static pgLoans LoanPage;
        public static pgCards CardsPage;
        public static pgCards CardsPageNonBelroro;
        public static pgCheckServices CheckServices;
        public static pgMain2 PageMain;
        public static double ScreenWidth, ScreenHeight;

        public static Tuple<string, string> credential;

        static public DB db { get; private set; }

        public IConfigs Configs { get; private set; }
        public IDataStore DataStore { get; private set; }

        public App()
        {
        }

        /// <summary>
        /// Platform projects pass the database path; the parameterless
        /// constructor sets none of the statics, so App.db stays null if only that one runs.
        /// </summary>
        public App(string dbPath)
        {
            // Marks that the full constructor has run; the field starts true and nothing shown
            // here sets it back.
            App.isNull = false;

            CConnect2Project pageLoader = new CConnect2Project();

            // Pages are built once here and reused, so any state they hold lasts for the whole
            // session.
            DepositPage = new pgDeposit();
            LoanPage = new pgLoans();
            // The same page type is built twice, once with IsBelroroToken true and once with it
            // false.
            CardsPage = new pgCards(IsBelroroToken: true);
            CardsPageNonBelroro = new pgCards(IsBelroroToken: false);
            CheckServices = new pgCheckServices();
            PageMain = new pgMain2();

            // Must run before any CDataObject, Auths or Banks call, since they all reach the
            // connection through App.db.
            db = new DB(dbPath);

            AlteDor.ViewModels.appViewModel.LoginStatus = false;

            // Registration has to come before anything resolves these view models through
            // DependencyService.
            DependencyService.Register<AlteDor.Mobile.MainPageViewModel>();
            DependencyService.Register<AlteDor.Mobile.RegisterPageViewModel>();

            // Get returns null when a platform project registers no implementation, and the next
            // LoadCredential call then throws.
            Configs = DependencyService.Get<IConfigs>();
            DataStore = DependencyService.Get<IDataStore>();
            credential = DataStore.LoadCredential();
            
            // Set last, so the first page can rely on the database, the credential and the
            // registrations above.
            this.MainPage = pageLoader.LoadPage();
        }

        protected override void OnStart()
        {
            // Handle when your app starts

        }

        /// <summary>
        /// Raises the flag that OnResume checks, so the message is sent only after the app has
        /// slept.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
            
            pgBranch.check = true;
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            if (pgBranch.check)
            {
                // Subscribers listen for the "OnResume" message with App as the sender type.
                MessagingCenter.Send(this, "OnResume");
            }
        }

        #region public && static

        public static bool isNull = true;

        public static string NewCustomerCode = "";
        public static string CurrentCustomerCode = "";
        /// <summary>
        /// From your account or not
        /// </summary>
        public static bool isMyAccount = true;
        /// <summary>
        /// هدر پاسخ عمومی واریز
        /// </summary>
        public static HDeposit hDeposit = new HDeposit();

        public static List<AlteDor.DTO.Version> hVersion = new List<AlteDor.DTO.Version>();

        /// <summary>
        /// هدر پاسخ وام
        /// </summary>
        public static HLoan hLoan = new HLoan();

        /// <summary>
        /// هدر پاسخ واریز و برداشت از حساب
        /// </summary>
        public static HStatement hStatement = new HStatement();

        public static HLoanDetails hLoanDetails = new HLoanDetails();

        /// <summary>
        /// ورودی عمومی انتقال
        /// </summary>
        public static Transaction hTransaction = new Transaction();

        /// <summary>
        /// مشخصات پرداختی برای شارژ سیم کارت
        /// </summary>
        public static SimChargeInfo hSimChargeInfo = new SimChargeInfo();

        /// <summary>
        /// Reference numbers stay empty until a top-up, PIN charge or bill payment sets them.
        /// </summary>
        public static string topUpRefNum = string.Empty;

        public static string pinChargeRefNum = string.Empty;

        public static string billRefNum = string.Empty;

        public static List<CardTransaction> cardTransaction = new List<CardTransaction>();

        /// <summary>
        /// هدر پاسخ کارت
        /// </summary>
        public static HCards hCards = new HCards();

        /// <summary>
        /// کارت های دریافت شده از سمت سرور
        /// </summary>
        public static List<SCard> sCards = new List<SCard>();

        /// <summary>
        /// Loan Reference Number!
        /// </summary>
        public static string NTLoanRefNum = string.Empty;

        /// <summary>
        /// لیست نرخ سود وامها
        /// </summary>
        public static List<sInterestRate> iRate = new List<sInterestRate>();

        public static List<CheckList> checkList = new List<CheckList>();

        /// <summary>
        /// نوع شارژ سیم کارت
        /// </summary>
        public static List<SimChargeType> SimChargeTypeList = new List<SimChargeType>();

        public static List<Cheque> Cheques = new List<Cheque>();

        /// <summary>
        /// وام مسکن و تکمیل دیده شود یا خیر
        /// </summary>
        public static BelroroSetting belroroSetting = new BelroroSetting();

        public static Color COLOR_THEME = Color.FromHex("#00A651");
        public static Color COLOR_ORANGE = Color.FromHex("#f8941e");
        public static Color COLOR_OKBUTTON = Color.FromHex("#b1b5be");
        public static Color COLOR_BLUE = Color.FromHex("#1689B8");

        public static Color TransparentBackgroundColor = Color.FromRgba(20, 20, 20, 150);
        public static Color RadioBackgroundColor = Color.FromRgba(180, 180, 180, 70);

        public static string TITLE = "";

        public static string depositOwnerName = "";
        public static List<Charity> CharityDestinationCard = new List<Charity>();

        #endregion
    }
}
