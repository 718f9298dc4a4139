/*
 * Runs the app's main menu page. It loads its controls from XAML, hooks tap handlers onto the menu
 * tiles and the bottom bar, and switches rows 0 to 5 of a grid between a collapsed layout and one
 * that also opens rows 1 and 3 during sign-in. Protected tiles go through Menu_Clicked, which
 * records the tapped item in menuIsClicked and pendingItem. Login_Click reads that pair to open
 * the item once CRestWebService.Login succeeds, then clears it. Each appearance may run the update
 * check, gated by the static isFirst flag, and compares stored table versions with App.hVersion.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using AlteDor.DTO;
using AlteDor.BLL;
using Plugin.Connectivity;
using Acr.UserDialogs;
using System.Net.Http;
using Xamarin.Forms.Xaml;
using AlteDor.Utility;
using AlteDor.Utility.Interfaces;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using PCLCrypto;


namespace AlteDor
{
    /// <summary>
    /// Main page class. Its fields are null until InitializeComponent fills them, so the
    /// constructor calls it before touching any control.
    /// </summary>
    public class pgMain2 : ContentPage
    {
        /// <summary>
        /// Static, so it is shared by every instance. The constructor sets it true, and checkUpdate
        /// clears it only after GetSetting succeeds; until then each OnAppearing repeats the update
        /// check.
        /// </summary>
        public static bool isFirst = true;
        /// <summary>
        /// Reloaded from Settings by pgMain_Appearing each time the page appears. Being static, it
        /// can be read without a page instance.
        /// </summary>
        public static string CustomerCode = "";

        /// <summary>
        /// Set true by the protected tiles and by st11. Login_Click reads it and resets it to false
        /// only after a successful login.
        /// </summary>
        bool menuIsClicked = false;
        /// <summary>
        /// Holds the tile number tapped: 1, 2, 3, 6, 9 or 11 here. 0 means no pending item, and it
        /// is reset to 0 only after a successful login, so a failed attempt keeps it for the next
        /// try.
        /// </summary>
        public int pendingItem = 0;


        /// <summary>
        /// Filled through ref by CheckValidation and shown by Login_Click as the error text.
        /// </summary>
        string _message = string.Empty;


        Grid grid = null;
        StackLayout usernameStack = null;
        AdvEntry usernameEntry = null;
        StackLayout passwordStack = null;
        AdvEntry passwordEntry = null;
        StackLayout loginStack = null;
        ButtonFa btn_Login = null;
        StackMainButtons st1 = null;
        StackMainButtons st2 = null;
        StackMainButtons st3 = null;
        StackMainButtons st4 = null;
        StackMainButtons st5 = null;
        StackMainButtons st8 = null;
        StackMainButtons st6 = null;
        StackMainButtons st7 = null;
        StackMainButtons st9 = null;
        StackMainButtons btnMap = null;
        StackMainButtons st11 = null;
        StackMainButtons st12 = null;
        StackLayout st_buttom = null;
        StackLayout stHelp = null;
        StackLayout stSetting = null;
        StackLayout stExit = null;

        /// <summary>
        /// These are the entries of the update action sheet. UpdateResult compares the tapped text
        /// against these same two literals, so changing one here means changing it there too.
        /// </summary>
        string[] Sources = { "سایت بانک", "کافه بازار" };

        public pgMain2()
        {
            // Must run first, because btn_Login and every tile field stay null until FindByName
            // assigns them.
            InitializeComponent();
            btn_Login.BackgroundColor = App.COLOR_BLUE;

            // Binds the page to the shared app view model that also carries LoginStatus.
            BindingContext = ViewModels.appViewModel;
            // This handler runs in addition to the OnAppearing override, so both refresh state
            // when the page shows.
            this.Appearing += pgMain_Appearing;
            ChangeGrid();

            // stack click event
            TapGestureRecognizer gesturemenu = new TapGestureRecognizer();
            // One recognizer is shared by eleven tiles. Menu_Clicked tells them apart by comparing
            // the sender reference with each field.
            gesturemenu.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(gesturemenu);
            st2.GestureRecognizers.Add(gesturemenu);
            st3.GestureRecognizers.Add(gesturemenu);
            st4.GestureRecognizers.Add(gesturemenu);
            st5.GestureRecognizers.Add(gesturemenu);
            st6.GestureRecognizers.Add(gesturemenu);
            st7.GestureRecognizers.Add(gesturemenu);
            st8.GestureRecognizers.Add(gesturemenu);
            st9.GestureRecognizers.Add(gesturemenu);
            st11.GestureRecognizers.Add(gesturemenu);
            st12.GestureRecognizers.Add(gesturemenu);
            //stack buttom click event
            TapGestureRecognizer gesturemenuBottom = new TapGestureRecognizer();
            // A second shared recognizer serves the three bottom-bar stacks, which
            // Menu_ClickedBottom distinguishes by sender.
            gesturemenuBottom.Tapped += (s, e) =>
            {
                Menu_ClickedBottom(s, e);
            };
            stHelp.GestureRecognizers.Add(gesturemenuBottom);
            stSetting.GestureRecognizers.Add(gesturemenuBottom);
            stExit.GestureRecognizers.Add(gesturemenuBottom);
            // The map tile gets its own recognizer and handler rather than going through
            // Menu_Clicked.
            TapGestureRecognizer tap_btnMap = new TapGestureRecognizer();
            btnMap.GestureRecognizers.Add(tap_btnMap);
            tap_btnMap.Tapped += tap_btnMap_Tapped;
            // Each new page instance re-arms the one-time update check for its first appearance.
            isFirst = true;
        }

        /// <summary>
        /// Loads the XAML, then binds each field by its x:Name. A name absent from the XAML leaves
        /// that field null, and the constructor's later use of it would throw.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(pgMain2));
            grid = this.FindByName<Grid>("grid");
            usernameStack = this.FindByName<StackLayout>("usernameStack");
            usernameEntry = this.FindByName<AdvEntry>("usernameEntry");
            passwordStack = this.FindByName<StackLayout>("passwordStack");
            passwordEntry = this.FindByName<AdvEntry>("passwordEntry");
            loginStack = this.FindByName<StackLayout>("loginStack");
            btn_Login = this.FindByName<ButtonFa>("btn_Login");
            st1 = this.FindByName<StackMainButtons>("st1");
            st2 = this.FindByName<StackMainButtons>("st2");
            st3 = this.FindByName<StackMainButtons>("st3");
            st4 = this.FindByName<StackMainButtons>("st4");
            st5 = this.FindByName<StackMainButtons>("st5");
            st8 = this.FindByName<StackMainButtons>("st8");
            st6 = this.FindByName<StackMainButtons>("st6");
            st7 = this.FindByName<StackMainButtons>("st7");
            st9 = this.FindByName<StackMainButtons>("st9");
            btnMap = this.FindByName<StackMainButtons>("btnMap");
            st11 = this.FindByName<StackMainButtons>("st11");
            st12 = this.FindByName<StackMainButtons>("st12");
            st_buttom = this.FindByName<StackLayout>("st_buttom");
            stHelp = this.FindByName<StackLayout>("stHelp");
            stSetting = this.FindByName<StackLayout>("stSetting");
            stExit = this.FindByName<StackLayout>("stExit");
        }

        /// <summary>
        /// Stores the connection mode string "sms" through a Settings instance that is disposed at
        /// the end of the using block.
        /// </summary>
        private void connectionToSms()
        {
            using (var setting = new Settings())
            {
                setting.Setting_Update_Connection("sms");
            }
        }
        /// <summary>
        /// Same as connectionToSms but stores "net".
        /// </summary>
        private void connectionToNet()
        {
            using (var setting = new Settings())
            {
                setting.Setting_Update_Connection("net");
            }
        }

        /// <summary>
        /// Returns false with a fill-in message when either entry is null or empty. Any exception
        /// while reading the entries also returns false, with a different message. Only non-empty
        /// text passes; its content is not checked here.
        /// </summary>
        private bool CheckValidation(ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(usernameEntry.Text) || string.IsNullOrEmpty(passwordEntry.Text))
                {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                else
                    return true;
            }
            catch
            {
                message = "کاربر گرامی " + " : " + "اطلاعات وارد شده صحیح نمی باشد" + "";
                return false;
            }
        }

        /// <summary>
        /// Returns true at once to consume the back press. The confirmation dialog runs later on
        /// the main thread, and the platform ICloseApp service is called only if the user confirms.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var isExit = await DisplayAlert("خروج از نرم افزار", "می خواهید از برنامه خارج شوید؟", "تایید", "انصراف");
                if (isExit)
                {
                    ICloseApp close = Xamarin.Forms.DependencyService.Get<ICloseApp>();
                    close.Close();
                }
            });
            return true;
        }

        /// <summary>
        /// After GetVersions returns true, App.hVersion holds the server list. Each server entry is
        /// matched to a stored row by Code == TbVersionID. For example, server Code 3 with version
        /// "2" against stored row 3 with version "1" sets the row to "2", marks IsUpdated false,
        /// and saves it. Equal versions, and server codes with no stored row, change nothing.
        /// </summary>
        public async void checkTbVersion()
        {
            if (await new CRestWebService().GetVersions())
            {
                var serverVersions = App.hVersion;
                List<DTO.Version> storedVersions;
                using (var version = new Versions())
                {
                    storedVersions = version.Version_SelectAll();
                }
                for (int i = 0; i < serverVersions.Count; i++)
                {
                    for (int j = 0; j < storedVersions.Count; j++)
                    {
                        if (serverVersions[i].Code == storedVersions[j].TbVersionID && !serverVersions[i].version.Equals(storedVersions[j].version))
                        {
                            storedVersions[j].IsUpdated = false;
                            storedVersions[j].version = serverVersions[i].version;
                            // Each changed row is saved through its own Versions instance. Nested
                            // loops cost serverVersions.Count times storedVersions.Count comparisons,
                            // for example 10 by 10 gives 100.
                            using (var version = new Versions())
                            {
                                version.Version_Update(storedVersions[j]);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collapsed layout: rows 0 and 5 size to content, rows 1 and 3 get zero height, and rows 2
        /// and 4 split the remaining space equally (one star each). Login_Click reopens rows 1 and
        /// 3 as star rows. The grid needs at least six RowDefinitions or the indexing throws.
        /// </summary>
        public void ChangeGrid()
        {

            grid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);

            // The integer converts implicitly to an absolute GridLength of 0, which hides the
            // row's content.
            grid.RowDefinitions[1].Height = 0;
            grid.RowDefinitions[3].Height = 0;



            grid.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
            grid.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Star);
            grid.RowDefinitions[5].Height = new GridLength(1, GridUnitType.Auto);

        }
        /// <summary>
        /// Asks the platform ICloseApp service to close the app; the back-press path does the same
        /// inline.
        /// </summary>
        private void CloseApp()
        {
            ICloseApp close = Xamarin.Forms.DependencyService.Get<ICloseApp>();
            close.Close();
        }
        /// <summary>
        /// The settings branch runs only when InternetConnection returns false; any other result
        /// sets isFirst true so the next appearance tries again. Inside, isFirst is cleared only
        /// when GetSetting returns true, and the help content is reloaded whether or not the app is
        /// disabled.
        /// </summary>
        private async void checkUpdate()
        {
            var isConnection = CConnectivity.InternetConnection();

            if (isConnection == false)
            {//check version 
                if (await new CRestWebService().GetSetting())
                {
                    // A disabled flag from the server shows DisableDescription and skips the
                    // version comparison entirely.
                    if (App.belroroSetting.IsDisable)
                    {
                        IShowDialog dialog = DependencyService.Get<IShowDialog>();
                        dialog.showDisableMessage("توجه", App.belroroSetting.DisableDescription, "تایید", false);
                    }
                    else
                    {
                        IGetVersionCode service = DependencyService.Get<IGetVersionCode>();
                        int versionCode = service.get();

                        // Compares the installed build number with the server's. For example,
                        // installed 12 and server 14 opens the source sheet, while 14 against 14
                        // does nothing.
                        if (versionCode < App.belroroSetting.VersionCode)
                        {
                            //run update
                            if (App.belroroSetting.ForceUpdate)
                            {
                                try
                                {
                                    this.UpdateActionSheet("انتخاب منبع به روز رسانی", Sources, true);
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            else
                                this.UpdateActionSheet("انتخاب منبع به روز رسانی", Sources, false);
                        }
                    }

                    using (var setting = new Settings())
                    {
                        // Refreshes the cached help text on App.belroroSetting from Settings after
                        // every successful GetSetting.
                        App.belroroSetting.HelpContent = setting.Setting_SelectHelp();
                    }
                    isFirst = false;
                }
            }
            else
            {
                isFirst = true;
            }
        }
        /// <summary>
        /// Builds an Acr.UserDialogs action sheet with one entry per item. Each lambda captures its
        /// own foreach item, so a tap passes the text it was built from to UpdateResult.
        /// </summary>
        public void UpdateActionSheet(string title, string[] items, bool forceUpdate)
        {
            var asConfig = new ActionSheetConfig().SetTitle(title);
            if (!forceUpdate)
            {
                asConfig.SetCancel("انصراف");
            }
            foreach (var item in items)
            {
                asConfig.Add(item, () => { UpdateResult(item); });
            }
            UserDialogs.Instance.ActionSheet(asConfig);
        }
        /// <summary>
        /// The first Sources text passes UpdateLinkAddress with "Bank". The second passes an empty
        /// link with "Market". Any other string does nothing.
        /// </summary>
        public void UpdateResult(string str)
        {
            IShowDialog dialog = DependencyService.Get<IShowDialog>();

            if (str == "سایت بانک")
            {
                dialog.DoUpdate(App.belroroSetting.UpdateLinkAddress, "Bank");
            }
            else if (str == "کافه بازار")
            {
                dialog.DoUpdate("", "Market");
            }
        }
        /// <summary>
        /// Press feedback: opacity drops, a fade starts without being awaited, and the tile scales
        /// to 0.9 and back over 30 ms each around a point near its center. The session id is read
        /// before branching, so IYaghout.get must return at least one element.
        /// </summary>
        private async void Menu_Clicked(Object sender, EventArgs e)
        {
            StackMainButtons stack = (StackMainButtons)sender;
            stack.Opacity = 0.2;
            stack.FadeTo(0.8);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);
            string sessionId = string.Empty;
            IYaghout yaghout = DependencyService.Get<IYaghout>();
            sessionId = yaghout.get()[0];
            if (stack == st1)
            {
                // menuIsClicked and pendingItem record which protected item was tapped before sign-in, so
                // Login_Click can open that page once sign-in succeeds.
                menuIsClicked = true;
                pendingItem = 1;
                if (ViewModels.appViewModel.LoginStatus)
                {
                    if (!string.IsNullOrEmpty(sessionId))
                    {
                        // A true result means there is no connection; the handler returns before
                        // the loader opens and before the opacity reset at the end.
                        if (CConnectivity.AlertInternetConnection()) return;
                        // This message call pairs with the argument-less ManualLoading call after
                        // the request, with 100 ms pauses on both sides.
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        if (await new CRestWebService().GetLoans())
                        {
                            await this.Navigation.PushAsync(App.LoanPage);
                        }
                        else
                        {
                            // A failed fetch raises the shared error flag instead of navigating,
                            // and the tile stays on this page.
                            ViewModels.errorsViewModel.ShowMsg = true;
                        }
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                    else
                    {
                        // Logged in but with an empty session id, the loader only opens and
                        // closes, and nothing is fetched or pushed.
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                    // Only the loan tile collapses the grid after the sign-in prompt; the other
                    // protected tiles leave the layout as it is.
                    this.ChangeGrid();
                }
            }
            else if (stack == st2)
            {
                menuIsClicked = true;
                pendingItem = 2;
                if (ViewModels.appViewModel.LoginStatus)
                {
                    if (!string.IsNullOrEmpty(sessionId))
                    {
                        if (CConnectivity.AlertInternetConnection()) return;
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        if (await new CRestWebService().GetDeposits())
                        {
                            await this.Navigation.PushAsync(App.DepositPage);
                        }
                        else
                        {
                            ViewModels.errorsViewModel.ShowMsg = true;
                        }
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                    else
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (stack == st3)
            {
                // Set before the login check, so the flag is true even when the user is not signed
                // in.
                pgCards.BelroroCardsVisible = true;
                menuIsClicked = true;
                pendingItem = 3;
                if (ViewModels.appViewModel.LoginStatus)

                {
                    if (!string.IsNullOrEmpty(sessionId))
                    {
                        if (CConnectivity.AlertInternetConnection()) return;
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        if (await new CRestWebService().GetCards())
                        {

                            pgCards.BelroroCardsVisible = true;
                            await this.Navigation.PushAsync(App.CardsPage);
                        }
                        else
                        {

                            ViewModels.errorsViewModel.ShowMsg = true;
                        }
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                    else
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);

                        CDialog.ManualLoading();
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (stack == st6)
            {
                menuIsClicked = true;
                pendingItem = 6;
                if (ViewModels.appViewModel.LoginStatus)
                {
                    // Check services needs no fetch; a non-empty session id is enough to push the
                    // page.
                    if (!string.IsNullOrEmpty(sessionId))
                        await this.Navigation.PushAsync(App.CheckServices);
                    else
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);

                        CDialog.ManualLoading();
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (stack == st5)
            {
                // Public tiles such as st4, st5, st7, st8 and st12 navigate without any login or
                // session check.
                await this.Navigation.PushAsync(new pgVAS());
            }
            else if (stack == st4)
            {
                await this.Navigation.PushAsync(new pgServices());
            }
            else if (stack == st7)
            {
                // Any exception from creating or pushing the currency page is swallowed, so the
                // tile simply stays put.
                try
                {
                    await this.Navigation.PushAsync(new Views.Xaml.pgCurrency2());
                }
                catch (Exception)
                {
                }
            }
            else if (stack == st9)
            {
                menuIsClicked = true;
                pendingItem = 9;
                if (ViewModels.appViewModel.LoginStatus)
                {
                    if (!string.IsNullOrEmpty(sessionId))
                        await this.Navigation.PushAsync(new pgCharities());
                    else
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);

                        CDialog.ManualLoading();
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (stack == st8)
            {
                await this.Navigation.PushAsync(new Views.Xaml.pgAcceleratedServices());
            }
            else if (stack == st11)//tracking
            {
                // Tracking records pendingItem 11 but opens without login. Login_Click's switch
                // has no case 11, so after sign-in it only clears the pair.
                menuIsClicked = true;
                pendingItem = 11;
                await this.Navigation.PushAsync(new pgTracking());
            }
            else if (stack == st12)//core informe
            {
                await this.Navigation.PushAsync(new pgAbout());
            }


            // Restores full opacity after every branch, except those that returned early.
            stack.Opacity = 1;
            stack.FadeTo(1);

        }
        /// <summary>
        /// Uses the same press animation as Menu_Clicked for the three bottom-bar stacks. Help
        /// shows an alert that is not awaited, and settings pushes pgSetting.
        /// </summary>
        private async void Menu_ClickedBottom(Object sender, EventArgs e)
        {
            StackLayout stack = (StackLayout)sender;
            stack.Opacity = 0.2;
            stack.FadeTo(0.8);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);
            if (stack == stHelp)
            {
                this.DisplayAlert("راهنما", "بدون داشتن رمز عبور از خدمات پرداخت شتابی اقساط، انتقال وجه شتابی به حساب بانک، خرید شارژ تلفن همراه، پرداخت قبوض، مدیرت کارتهای شتابی، اطلاع از نرخ ارز، جستجوی شعب و ارتباط با بانک بهره مند شوید." + Environment.NewLine + "بعد از ورود، امکان مدیریت سپرده ها و تسهیلات، خدمات چک، نیکوکاری و مشاهده بایگانی تراکنش ها میسر می باشد.", "تایید");
            }
            else if (stack == stSetting)
            {
                await this.Navigation.PushAsync(new pgSetting());
            }
            else if (stack == stExit)
            {
                // Signed in: the user confirms, then LoginStatus is cleared, the stack pops to
                // root, the IYaghout session is reset, and the grid collapses. Signed out: the tap
                // reuses the back-press prompt to close the app.
                if (ViewModels.appViewModel.LoginStatus)
                {
                    var isLogOut = await this.DisplayAlert("خروج", "آیا مایل به خروج از حساب کاربری خود می باشید ؟", "تایید", "انصراف");
                    if (isLogOut)
                    {
                        ViewModels.appViewModel.LoginStatus = false;
                        await this.Navigation.PopToRootAsync();
                        IYaghout yaghout = Xamarin.Forms.DependencyService.Get<IYaghout>();
                        yaghout.reset();


                        this.ChangeGrid();
                    }
                }
                else
                {
                    this.OnBackButtonPressed();
                }
            }
            stack.Opacity = 1;
            stack.FadeTo(1);

        }

        /// <summary>
        /// Shows the loader and waits 900 ms before pushing the branch page, then waits 100 ms and
        /// makes the argument-less ManualLoading call. The tile is not scaled, only faded.
        /// </summary>
        private async void tap_btnMap_Tapped(object sender, EventArgs e)
        {

            StackMainButtons stack = (StackMainButtons)sender;
            stack.Opacity = 0.2;
            stack.FadeTo(0.8);
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(900);
            await this.Navigation.PushAsync(new pgBranch());
            await Task.Delay(100);
            CDialog.ManualLoading();
            stack.Opacity = 1;
            stack.FadeTo(1);

        }
        /// <summary>
        /// Flow: validate, check the connection, copy the credentials, warn about a weak password,
        /// open rows 1 and 3, wait one second, then call Login. Success sets LoginStatus and
        /// resumes the pending item. A failed login or any thrown exception clears LoginStatus and
        /// collapses the grid.
        /// </summary>
        public async void Login_Click(Object sender, EventArgs e)
        {
            if (!CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                this.ChangeGrid();
                return;
            }
            else
            {
                if (CConnectivity.AlertInternetConnection()) return;
                // The typed values are copied into locals before both entries are overwritten
                // below, so this order must stay.
                string userName = this.usernameEntry.Text;
                string pass = this.passwordEntry.Text;

                passwordEntry.IText = " ";
                usernameEntry.IText = " ";
                try
                {
                    //بررسی ضعیف بودن رمزعبور
                    pgChangePassword.CheckingPasswordStrength(pass);


                    // Only warns: pgChangePassword.score is a static set by
                    // CheckingPasswordStrength, and it is reset to Blank so a stale score does not
                    // carry over. The login continues whatever the score.
                    if (pgChangePassword.score < (int)PasswordScore.Medium)
                    {
                        this.DisplayAlert("ورود", "رمز عبور شما ضعیف است. لطفااز قسمت تنظیمات آن را تغییر دهید", "تایید");
                        pgChangePassword.score = (int)PasswordScore.Blank;
                    }
                    await this.Navigation.PopToRootAsync();
                    // Opens rows 1 and 3 as star rows while the request runs; ChangeGrid zeroes
                    // them again on every failure path.
                    this.grid.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    this.grid.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Star);
                    CDialog.ManualLoading();
                    await Task.Delay(1000);

                    //دیتا ها دریافت میگردد
                    if (await new CRestWebService().Login(userName, pass))
                    {
                        await this.Navigation.PopToRootAsync();
                        // Set only after Login returns true. The switch below uses the cached page
                        // instances on App for loans, deposits, cards and check services.
                        ViewModels.appViewModel.LoginStatus = true;
                        if (menuIsClicked)
                        {
                            // Resumes the item tapped before sign-in. Case 3 opens
                            // CardsPageNonBelroro, not CardsPage. Case 7 is never set by
                            // Menu_Clicked in this file. Other values only close the loader.
                            switch (this.pendingItem)
                            {
                                case 1://گرفتن وام
                                    if (await new CRestWebService().GetLoans())
                                    {
                                        await this.Navigation.PushAsync(App.LoanPage);
                                        await Task.Delay(100);
                                        CDialog.ManualLoading();
                                    }
                                    else
                                    {
                                        await Task.Delay(100);
                                        CDialog.ManualLoading();
                                        ViewModels.errorsViewModel.ShowMsg = true;
                                    }
                                    break;

                                case 2://تمدید سپرده
                                    if (await new CRestWebService().GetDeposits())
                                    {
                                        await this.Navigation.PushAsync(App.DepositPage);
                                        await Task.Delay(100);
                                        CDialog.ManualLoading();
                                    }
                                    else
                                    {
                                        ViewModels.errorsViewModel.ShowMsg = true;
                                        await Task.Delay(100);
                                        CDialog.ManualLoading();
                                    }
                                    break;

                                case 3://کارت های من
                                    if (await new CRestWebService().GetCards())
                                    {
                                        await this.Navigation.PushAsync(App.CardsPageNonBelroro);
                                        await Task.Delay(100);
                                        CDialog.ManualLoading();
                                    }
                                    else
                                    {
                                        await Task.Delay(100);
                                        CDialog.ManualLoading();
                                        ViewModels.errorsViewModel.ShowMsg = true;
                                    }
                                    break;

                                case 6://تائید خدمات

                                    await this.Navigation.PushAsync(App.CheckServices);
                                    await Task.Delay(100);
                                    CDialog.ManualLoading();
                                    break;

                                case 7://خرید شارژ تلفن همراه
                                    await this.Navigation.PushAsync(new pgBuyCreditTopUp());
                                    await Task.Delay(100);
                                    CDialog.ManualLoading();
                                    break;

                                case 9://نیکوکاری
                                    await this.Navigation.PushAsync(new pgCharities());
                                    await Task.Delay(100);
                                    CDialog.ManualLoading();
                                    break;

                                default:
                                    break;
                            }
                        }//////end if (menuIsClicked)

                        // Cleared only on this success path, whether or not a pending item was
                        // resumed.
                        pendingItem = 0;
                        menuIsClicked = false;
                    }
                    else
                    {
                        // A rejected login raises the shared error flag and restores the collapsed
                        // layout.
                        ViewModels.appViewModel.LoginStatus = false;
                        ViewModels.errorsViewModel.ShowMsg = true;
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                        this.ChangeGrid();
                    }
                }
                catch (Exception)
                {
                    // Any exception in the login sequence ends signed out with the collapsed
                    // layout, and no message is shown.
                    ViewModels.appViewModel.LoginStatus = false;
                    this.ChangeGrid();
                }
            }
        }
        /// <summary>
        /// Runs on the Appearing event. It reloads the connection setting and CustomerCode, then
        /// collapses the grid when signed out.
        /// </summary>
        private void pgMain_Appearing(object sender, EventArgs e)
        {
            using (var setting = new Settings())
            {
                setting.Setting_SelectConnection();
                CustomerCode = setting.Setting_SelectCustomerCode();

            }

            if (ViewModels.appViewModel.LoginStatus == false)
            {
                this.ChangeGrid();
            }
        }
        /// <summary>
        /// Steps run in order: the update check (only while isFirst is set), pgBranch.check, the
        /// version sync, and the grid reset. Both checks are async void and not awaited, so
        /// ChangeGrid runs before their network calls finish.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (isFirst)
            {
                //----check update
                this.checkUpdate();
            }
            pgBranch.check = true;
            //---check version
            checkTbVersion();
            if (ViewModels.appViewModel.LoginStatus == false)
            {
                this.ChangeGrid();
            }
        }

    }

}
