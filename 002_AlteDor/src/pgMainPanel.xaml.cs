/*
 * Builds the app's main page in code: a top bar with today's Persian date, two currency rates and
 * a login/logout button, a progress bar bound to the shared app view model, six menu tiles, and a
 * bottom bar with settings, map and info icons. The constructor reads currencies from local
 * storage, creates every view and wraps them in a scroll view that becomes the page content. One
 * shared tap recognizer sends all tile taps to Menu_Clicked, which picks a destination by the
 * button panel inside the tapped tile; four tiles require login, and two of those also check
 * connectivity and fetch data first. Each time the page appears it asks the web service for
 * versions and marks local version rows whose version differs as not updated. The back button asks
 * for confirmation and closes the app through a dependency service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlteDor;
using AlteDor.DTO;
using AlteDor.BLL;

namespace AlteDor
{
    /// <summary>
    /// Page built entirely in code; the tile panels are fields rather than locals so that
    /// Menu_Clicked can compare them against the children of the tapped tile.
    /// </summary>
    class pgMainPanel : ContentPage
    {
        bool exitFlag = true;
        #region Private Members

        private double _ProgressValue { get; set; }
        /// <summary>
        /// Filled once in the constructor from the Currencies store; only the entries at index 0
        /// and index 32 are read.
        /// </summary>
        List<Currency> lstCurrency = new List<Currency>();

        #endregion Private Members
        const int MENU_DISTANCE = 0;
        /// <summary>
        /// Used as the divisor for the top bar widths: the date, currency and user buttons take
        /// 2.7, 3.6 and 1.7 units, which add up to 8 units, one full row. For a screen width of
        /// 372: (372 - 12) / 8 = 45 per unit, so the widths are 121.5, 162 and 76.5, which total
        /// 360.
        /// </summary>
        const int ROW_COUNT = 8;
        const int SC_TILE = 10;
        const int ANIMATION_SPEED = 400;

        #region Private Properties

        /// <summary>
        /// These six panels are how a tile is recognised on tap, so each must sit inside exactly
        /// one tile and must not be moved to another layout.
        /// </summary>
        BtnmainPanel lblLoans;
        BtnmainPanel lblDeposits;
        BtnmainPanel lblCards;
        BtnmainPanel lblCheques;
        BtnmainPanel lblCharge;
        BtnmainPanel lblServices;
        Image imgLoans;
        Image imgDeposits;
        Image imgCards;
        Image imgCheques;
        Image imgCharge;
        Image imgServices;
        RelativeLayout rel_Menu;
        ButtonPanel btnUser;
        StackLayout stBottom;
        StackLayout stTop;

        #endregion Private Properties
        private pgMainPanelViewModel _pgMainPanelViewModel;

        #region Constructors


        /// <summary>
        /// Builds and wires every view in order, then sets Content once at the end; the currency
        /// lookup runs synchronously here, so the page is not created until the store has been
        /// read.
        /// </summary>
        public pgMainPanel()
        {
            _pgMainPanelViewModel = new pgMainPanelViewModel();

            rel_Menu = new RelativeLayout();

            var progressIndicator = new ActivityIndicator
            {
                IsRunning = true
            };
            
            progressIndicator.IsVisible = true;
            
            Title = "همراه بانک نمونه";

            BackgroundImage = "backmain.jpg";

            ProgressBar progressBar = new ProgressBar
            {
                IsVisible = true
            };

            // The bar shows ProgressValue and is visible only while LoginStatus is true, because
            // both properties are bound to the shared appViewModel rather than to this page.
            progressBar.SetBinding(ProgressBar.ProgressProperty, "ProgressValue");
            progressBar.SetBinding(ProgressBar.IsVisibleProperty, "LoginStatus");
            progressBar.BindingContext = ViewModels.appViewModel;
            
            // The date text is computed once when the page is built and is not refreshed later, so
            // it stays on the construction day if the app runs past midnight.
            ButtonPanel btnDate = new ButtonPanel()
            {
                Text = CTimeUtility.FncToPersian(DateTime.Now),
                WidthRequest = (App.ScreenWidth - 12) / ROW_COUNT * 2.7,
            };

            // The using block disposes the currency store right after the list has been read.
            using (Currencies currencies = new Currencies())
            {
                lstCurrency = currencies.Currency_SelectAll();
            }

            // Needs at least 33 currency entries, because indexes 0 and 32 are read. Each value
            // goes through ToString and long.Parse, so CurrencyValue must render as a whole number
            // before CUtility.SetCurrency formats it. The second rate goes on a new line, indented
            // by four spaces.
            ButtonPanel btnCurrency = new ButtonPanel()
            {
                Text = lstCurrency[0].CurrencyName + " : " + CUtility.SetCurrency(long.Parse(lstCurrency[0].CurrencyValue.ToString())) + Environment.NewLine + "    " + lstCurrency[32].CurrencyName + " : " + CUtility.SetCurrency(long.Parse(lstCurrency[32].CurrencyValue.ToString())),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = (App.ScreenWidth - 12) / ROW_COUNT * 3.6
            };
            btnCurrency.Clicked += async (sender, e) =>
            {
                // Any exception from opening the modal currency page is caught and dropped, so a
                // failed push leaves the user on this page with no message.
                try
                {
                    await Navigation.PushModalAsync(new NavigationPage(new AlteDor.Views.Xaml.pgCurrency2()));
                }
                catch (Exception)
                {
                }
            };

            btnUser = new ButtonPanel()
            {
                Image = "ic_logout.png",
                WidthRequest = (App.ScreenWidth - 12) / ROW_COUNT * 1.7
            };
            
            // The button text follows LoginStatusName on appViewModel, so it changes when
            // btnUser_Clicked or the login page updates the login state.
            btnUser.SetBinding(Button.TextProperty, "LoginStatusName");
            btnUser.BindingContext = ViewModels.appViewModel;
            
            // The top bar is given one tenth of the screen height; its three buttons are sized
            // from ROW_COUNT units above.
            stTop = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 3,
                Padding = new Thickness(3, 5, 3, 5),
                Children = {
                    btnDate,
                    btnCurrency,
                    btnUser
                            },

                HeightRequest = App.ScreenHeight / 10
            };

            btnUser.Clicked += btnUser_Clicked;

            Image imgInfo = new Image()
            {
                Source = "ic_info.png"
            };
            // Each bottom-bar icon gets its own recognizer and handler, unlike the tiles, which
            // share one recognizer.
            var tap_btnInfo = new TapGestureRecognizer();
            imgInfo.GestureRecognizers.Add(tap_btnInfo);
            tap_btnInfo.Tapped += tap_btnInfo_Tapped;

            LabelFa lblSeparator1 = new LabelFa()
            {
                Text = "|",
                YAlign = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White
            };

            Image imgMap = new Image()
            {
                Source = "ic_map.png",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var tap_btnMap = new TapGestureRecognizer();
            imgMap.GestureRecognizers.Add(tap_btnMap);
            tap_btnMap.Tapped += tap_btnMap_Tapped;

            LabelFa lblSeparator2 = new LabelFa()
            {
                Text = "|",
                YAlign = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White
            };

            Image imgSetting = new Image()
            {
                Source = "ic_setting.png"
            };
            var tap_btnSetting = new TapGestureRecognizer();
            imgSetting.GestureRecognizers.Add(tap_btnSetting);
            // The settings icon is wired to btnsetting_Clicked, which pushes the settings page
            // with no tap animation.
            tap_btnSetting.Tapped += btnsetting_Clicked;

            // EndAndExpand pushes the bar to the bottom of the available space; its height is one
            // fourteenth of the screen height.
            stBottom = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(25, 2, 25, 2),
                BackgroundColor = Color.FromRgb(100, 100, 100),
                HeightRequest = App.ScreenHeight / 14,
                Children =
                {
                    imgSetting,
                    lblSeparator1,
                    imgMap,
                    lblSeparator2,
                    imgInfo
                }
            };

            lblLoans = new BtnmainPanel() { Text = "مدیریت تسهیلات" };
            lblDeposits = new BtnmainPanel() { Text = "مدیریت سپرده ها" };
            lblCards = new BtnmainPanel() { Text = "خدمات کارت" };
            lblCheques = new BtnmainPanel() { Text = "خدمات چک" };
            lblCharge = new BtnmainPanel() { Text = "خرید شارژ" };
            lblServices = new BtnmainPanel() { Text = "خدمات ارزش افزوده" };

            imgLoans = new Image() { Source = "ic_loan.png" };
            imgDeposits = new Image() { Source = "ic_deposit.png" };
            imgCards = new Image() { Source = "ic_card.png" };
            imgCheques = new Image() { Source = "ic_cheque.png" };
            imgCharge = new Image() { Source = "ic_charj.png" };
            imgServices = new Image() { Source = "ic_charity.png" };

            // Each tile is a horizontal stack of its button panel and icon, one tenth of the
            // screen height tall; only the first tile gets 5 units of top padding.
            StackLayout stLoans = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblLoans,
                    imgLoans
                },
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 0),


                HeightRequest = App.ScreenHeight / 10
            };

            StackLayout stDeposits = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblDeposits,
                    imgDeposits

                },
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight / 10

            };

            StackLayout stCards = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblCards,
                    imgCards
                },
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight / 10

            };

            StackLayout stCheques = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblCheques,
                    imgCheques
                },
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight / 10

            };

            StackLayout stCharge = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblCharge,
                    imgCharge
                },
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight / 10

            };

            StackLayout stServices = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblServices,
                    imgServices

                },
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight / 10

            };

            // Tapped hands Menu_Clicked the StackLayout that was tapped as sender, which is why
            // that handler casts sender to StackLayout.
            var tileTap = new TapGestureRecognizer();
            tileTap.Tapped += Menu_Clicked;
            stLoans.GestureRecognizers.Add(tileTap);
            stDeposits.GestureRecognizers.Add(tileTap);
            stCards.GestureRecognizers.Add(tileTap);
            stCheques.GestureRecognizers.Add(tileTap);
            stCharge.GestureRecognizers.Add(tileTap);
            stServices.GestureRecognizers.Add(tileTap);

            // These relative-layout placements are never shown, because Content is set to the
            // scroll view below. A view has one parent, so adding stTop, progressBar, the tile rows and
            // stBottom to the scroll view's stack later reparents them away from rel_Menu; the
            // panels stay in their rows, where the tap handler looks for them.
            rel_Menu.Children.Add(progressBar,
                             Constraint.Constant(0),
                             Constraint.Constant(0),
                             Constraint.RelativeToParent((parent) => { return parent.Width; }),
                             Constraint.Constant(7));

            // Each row's Y is the bottom edge of the row before it, and each height is
            // parent.Height / ROW_COUNT; with a parent 800 tall, every row would be 100 tall.
            rel_Menu.Children.Add(stTop,
                             Constraint.Constant(0),
                             Constraint.RelativeToView(progressBar, (parent, sibling) => { return sibling.Y + sibling.Height; }),

                             Constraint.RelativeToParent((parent) => { return parent.Width; }),
                             Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT; }));

            rel_Menu.Children.Add(stLoans,
                                 Constraint.Constant(0),
                                 Constraint.RelativeToView(stTop, (parent, sibling) => { return sibling.Y + sibling.Height; }),
                                 Constraint.RelativeToParent((parent) => { return parent.Width; }),
                                 Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT + 0; }));

            rel_Menu.Children.Add(stDeposits,
                         Constraint.Constant(0),
                         Constraint.RelativeToView(stLoans, (parent, sibling) => { return sibling.Y + sibling.Height - 0; }),
                         Constraint.RelativeToParent((parent) => { return parent.Width; }),
                         Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT + 0; }));

            rel_Menu.Children.Add(stCards,
                                Constraint.Constant(0),
                                Constraint.RelativeToView(stDeposits, (parent, sibling) => { return sibling.Y + sibling.Height - 0; }),
                                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                                Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT + 0; }));

            rel_Menu.Children.Add(stCheques,
                                Constraint.Constant(0),
                                Constraint.RelativeToView(stCards, (parent, sibling) => { return sibling.Y + sibling.Height - 0; }),
                                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                                Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT + 0; }));

            rel_Menu.Children.Add(stCharge,
                                Constraint.Constant(0),
                                Constraint.RelativeToView(stCheques, (parent, sibling) => { return sibling.Y + sibling.Height - 0; }),
                                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                                Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT + 0; }));

            rel_Menu.Children.Add(stServices,
                                Constraint.Constant(0),
                                Constraint.RelativeToView(stCharge, (parent, sibling) => { return sibling.Y + sibling.Height - 0; }),
                                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                                Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT + 0; }));

            rel_Menu.Children.Add(stBottom,
                                 Constraint.Constant(0),
                                 Constraint.RelativeToView(stServices, (parent, sibling) => { return sibling.Y + sibling.Height; }),
                                 Constraint.RelativeToParent((parent) => { return parent.Width; }),
                                 Constraint.RelativeToParent((parent) => { return parent.Height / ROW_COUNT - 0; }));

            // This stack is the layout that is actually shown: top bar, then the progress bar
            // below it, then the six tiles with 10 units of side padding centred in the spare
            // height, then the bottom bar, with no spacing between them.
            ScrollView scrollView = new ScrollView()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        stTop,
                        progressBar,
                        new StackLayout()
                        {
                            Children =
                            {
                                stLoans,
                                stDeposits,
                                stCards,
                                stCheques,
                                stCharge,
                                stServices,
                            },
                            Padding = new Thickness(10, 0, 10, 0),
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        },
                        stBottom
                    },
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                }
            };

            Content = scrollView;
        }

        #endregion Constructors
        /// <summary>
        /// Runs as async void, so callers cannot await it or observe its exceptions. When
        /// GetVersions returns false nothing changes; otherwise the server list in App.hVersion is
        /// compared with every local row, matching Code to TbVersionID.
        /// </summary>
        public async void checkTbVersion()
        {

            if (await new CRestWebService().GetVersions())
            {
                List<DTO.Version> hVersions = App.hVersion;

                List<DTO.Version> tbVersions;

                using (Versions versions = new Versions())
                {
                    tbVersions = versions.Version_SelectAll();
                }

                // Nested loops compare every server entry with every local row; a server code with
                // no matching local row is ignored.
                for (int i = 0; i < hVersions.Count; i++)
                {
                    for (int j = 0; j < tbVersions.Count; j++)
                    {
                        // For example, a server entry with Code 3 and version "2" against a local
                        // row with TbVersionID 3 and version "1" is flagged, while equal version
                        // strings leave the row alone. The server entry's version must not be
                        // null, because Equals is called on it.
                        if (hVersions[i].Code == tbVersions[j].TbVersionID && !hVersions[i].version.Equals(tbVersions[j].version))
                        {
                            tbVersions[j].IsUpdated = false;

                            // A new store is opened and disposed for each changed row, so each
                            // update is written on its own.
                            using (Versions versions = new Versions())
                            {
                                versions.Version_Update(tbVersions[j]);
                            }
                        }
                    }
                }
            }
        }

        #region Protected Methods

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The static flag on pgBranch is set every time this page appears, before the version
            // check starts.
            pgBranch.check = true;

            base.OnAppearing();

            // Not awaited: the page finishes appearing while the version check runs in the
            // background.
            checkTbVersion();

        }
        private async void tap_btnInfo_Tapped(object sender, EventArgs e)
        {
            var imageTapped = (Image)sender;
            // Opacity drops to 0.2 and then fades to 0.8 over 250 ms; the fade is not awaited, so
            // navigation starts while it runs and the icon is left at 0.8.
            imageTapped.Opacity = 0.2;

            imageTapped.FadeTo(0.8, 250);

            await Navigation.PushAsync(new pgAbout());
        }
        private async void tap_btnMap_Tapped(object sender, EventArgs e)
        {


            var imageTapped = (Image)sender;
            imageTapped.Opacity = 0.2;

            imageTapped.FadeTo(0.8, 250);


            // The loading dialog is shown, held for 900 ms, the branch page is pushed, and then
            // passing null hides the dialog.
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(900);

            await Navigation.PushAsync(new pgBranch());

            CDialog.ManualLoading(null);
        }
        private async void btnsetting_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new pgSetting());
        }
        async void btnUser_Clicked(object sender, EventArgs e)
        {
            // When logged in, the user confirms logout and LoginStatus is set to false; the
            // bindings then update the button text and hide the progress bar. When logged out, the
            // login page is pushed.
            if (ViewModels.appViewModel.LoginStatus)
            {
                bool answer = await DisplayAlert("خروج", "آیا مایل به خروج از حساب کاربری خود می باشید ؟", "تایید", "انصراف");
                if (answer)
                {
                    ViewModels.appViewModel.LoginStatus = false;
                }
            }
            else
            {
                await Navigation.PushAsync(new pgLogin());
            }
        }

        /// <summary>
        /// All six tiles share one recognizer; the tapped tile is identified by which button panel
        /// it contains, so each tile must keep exactly one of lblLoans to lblServices among its children.
        /// </summary>
        async void Menu_Clicked(object sender, EventArgs e)
        {
            StackLayout tile = (StackLayout)sender;

            // Same tap feedback as the bottom icons: a dim, then an unawaited fade to 0.8.
            tile.Opacity = 0.2;

            tile.FadeTo(0.8, 250);

            // Anchors just off centre, so the press scale shrinks the tile towards a point
            // slightly above and left of its middle.
            tile.AnchorX = 0.48;
            tile.AnchorY = 0.48;

            // The two 30 ms scale steps are awaited, so navigation waits about 60 ms, until the
            // press animation has finished.
            await tile.ScaleTo(0.9, 30, Easing.Linear);
            await tile.ScaleTo(1, 30, Easing.Linear);

            // Contains compares object references, so this works only because the same panel
            // instances created in the constructor are still children of the tiles.
            if (tile.Children.Contains(lblLoans))
            {
                if (ViewModels.appViewModel.LoginStatus)
                {
                    // The fetch runs only when AlertInternetConnection returns false; when it
                    // returns true, nothing else happens here.
                    if (!CConnectivity.AlertInternetConnection())
                    {
                        // Loading is shown first, with short delays around the fetch, and hidden
                        // at the end whether the fetch succeeded or failed.
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);

                        if (await new CRestWebService().GetLoans())
                        {
                            // Pushes the shared App.LoanPage instance, filled by GetLoans, instead
                            // of a new page.
                            await Navigation.PushAsync(App.LoanPage);
                        }
                        else
                        {
                            // A failed fetch does not navigate; setting ShowMsg on errorsViewModel
                            // is left to display the error.
                            ViewModels.errorsViewModel.ShowMsg = true;
                        }

                        await Task.Delay(100);

                        CDialog.ManualLoading(null);
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (tile.Children.Contains(lblDeposits))
            {
                if (ViewModels.appViewModel.LoginStatus)
                {
                    if (!CConnectivity.AlertInternetConnection())
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);

                        if (await new CRestWebService().GetDeposits())
                        {
                            // Same flow as loans, using GetDeposits and the shared App.DepositPage
                            // instance.
                            await Navigation.PushAsync(App.DepositPage);
                        }
                        else
                        {
                            ViewModels.errorsViewModel.ShowMsg = true;
                        }

                        await Task.Delay(100);

                        CDialog.ManualLoading(null);
                    }
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (tile.Children.Contains(lblCards))
            {
                // Cards need no login and no connectivity check here; the shared App.CardsPage
                // instance is pushed.
                await Navigation.PushAsync(App.CardsPage);
            }
            else if (tile.Children.Contains(lblCheques))
            {
                if (ViewModels.appViewModel.LoginStatus)
                {
                    // Cheque services need login and push a shared App instance, while buying
                    // credit creates a new pgBuyCredits page on each tap.
                    await Navigation.PushAsync(App.CheckServices);
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (tile.Children.Contains(lblCharge))
            {
                if (ViewModels.appViewModel.LoginStatus)
                {
                    await Navigation.PushAsync(new pgBuyCredits());
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
                }
            }
            else if (tile.Children.Contains(lblServices))
            {
                // Services need no login; a new page is created on each tap.
                await Navigation.PushAsync(new pgServices());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The confirmation dialog runs later on the main thread, because this override has to
            // return its result right away.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answer = await DisplayAlert("خروج از نرم افزار", "می خواهید خارج شوید؟", "تایید", "انصراف");
                if (answer)
                {
                    // Closing depends on a platform implementation of ICloseApp being registered
                    // with DependencyService.
                    AlteDor.Utility.Interfaces.ICloseApp closeApp =
                    DependencyService.Get<AlteDor.Utility.Interfaces.ICloseApp>();
                    closeApp.Close();
                }
            });

            // Returning true stops the default back navigation, so the app closes only through the
            // confirmed dialog.
            return true;
        }

        #endregion Protected Methods
    }
}
