/*
 * Drives the accelerated services menu page. Tiles st1 and st3 share one tap handler, which plays
 * a press animation and then either shows a help alert or returns to the root page. The loan and
 * deposit clicks run checkUpdate while the static pgMain2.isFirst flag is set, then push an in-app
 * page or a web page chosen by App.belroroSetting.IsCalsalin. checkUpdate can fetch remote
 * settings, show a disable or update dialog, reload the help content and clear isFirst.
 */
using System;
using System.Threading.Tasks;
using AlteDor.Utility.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor.Views.Xaml
{
    public partial class pgAcceleratedServices
    {
        public pgAcceleratedServices()
        {
            InitializeComponent();

            stCharj.BackgroundColor = App.TransparentBackgroundColor;
            // One recognizer instance serves both tiles; Menu_Clicked tells them apart by
            // comparing the sender with st1 and st3.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);
        }

        private async void Menu_Clicked(object sender, EventArgs e)
        {
            var view = (StackLayout)sender;
            view.Opacity = 0.2;
            // FadeTo is not awaited, so the fade from 0.2 to 0.8 over 250 ms runs while the scale
            // pulse below plays.
            view.FadeTo(0.8, 250);

            view.AnchorX = .48;
            view.AnchorY = .48;
            // Two 30 ms steps shrink the tile to 90% around a point near its centre and then
            // restore it, giving a press effect of about 60 ms.
            await view.ScaleTo(.9, 30, Easing.Linear);
            await view.ScaleTo(1, 30, Easing.Linear);

            if (view == st1)
                await DisplayAlert("راهنما", "خدمات شتابی شامل پرداخت اقساط ، انتقال وجه و خدمات کارت قابل  دسترس است.", "تایید");
            else if (view == st3)
            {
                await Navigation.PopToRootAsync();

            }
            // This runs only after the alert closes or the pop completes.
            view.Opacity = 1;
            view.FadeTo(1, 250);
        }

        public void Loan_Click(object sender, EventArgs e)
        {
            if (pgMain2.isFirst)
            {
                // checkUpdate is async void and is not awaited, so it can yield at its first await
                // and the IsCalsalin test below may read settings before the refresh finishes.
                checkUpdate();
            }
            // IsCalsalin selects the in-app page, otherwise the web page is opened.
            if (App.belroroSetting.IsCalsalin)
                Navigation.PushAsync(new pgPayLoanAccelerated());

            else if (!App.belroroSetting.IsCalsalin)
                Navigation.PushAsync(new pgBelroroWebPage("https://vas.example/Loan"));
        }

        public void Deposit_Click(object sender, EventArgs e)
        {
            if (pgMain2.isFirst)
            {
                checkUpdate();
            }
            // IsCalsalin selects the in-app page, otherwise the web page is opened.
            if (App.belroroSetting.IsCalsalin)
                Navigation.PushAsync(new pgTransferDepositAccelerated());

            else if (!App.belroroSetting.IsCalsalin)
                Navigation.PushAsync(new pgBelroroWebPage("https://vas.example/transfer"));
        }
        public async void Card_Click(object sender, EventArgs e)
        {
            await Task.Delay(150);
            // Set before the push so the shared cards page opens with the Belroro cards hidden.
            pgCards.BelroroCardsVisible = false;
            await Navigation.PushAsync(App.CardsPageNonBelroro);
        }
        /// <summary>
        /// Empty override: base.OnAppearing is not called and nothing is reloaded when the page
        /// appears.
        /// </summary>
        protected override void OnAppearing()
        {
        }

        private async void checkUpdate()
        {
            // When InternetConnection() returns true, the else branch only sets isFirst back to
            // true, so the settings request runs only on a false result.
            if (!CConnectivity.InternetConnection())
            {
                // A false result skips the dialogs and the help reload and leaves isFirst
                // unchanged, so the next click runs the check again.
                bool showDialog = await new CRestWebService().GetSetting();
                if (showDialog)
                {
                    // A disabled app takes precedence, and the version comparison is skipped
                    // entirely.
                    if (App.belroroSetting.IsDisable)
                    {
                        var dialog = DependencyService.Get<IShowDialog>();
                        dialog.showDisableMessage("توجه", App.belroroSetting.DisableDescription, "تایید", false);
                    }
                    else
                    {
                        var getVersionCode = DependencyService.Get<IGetVersionCode>();
                        var vCode = getVersionCode.get();
                        // Only an installed version code strictly below the configured VersionCode
                        // leads to an update prompt; equal codes such as 12 and 12 show nothing.
                        if (vCode < App.belroroSetting.VersionCode)
                        {
                            if (App.belroroSetting.ForceUpdate)
                            {

                                // Exceptions from the forced-update dialog are swallowed, so
                                // execution still reaches the help reload and the flag change.
                                try
                                {
                                    var dialog = DependencyService.Get<IShowDialog>();
                                    dialog.showUpdateMessage("توجه", "لطفا نرم افزار را بروزرسانی نمایید", "بروز رسانی", string.Empty, false, App.belroroSetting.UpdateLinkAddress);
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            else
                            {
                                var dialog = DependencyService.Get<IShowDialog>();
                                // Unlike the forced path, this call passes a second button text
                                // and true.
                                dialog.showUpdateMessage("توجه", "لطفا نرم افزار را بروزرسانی نمایید", "بروز رسانی", "انصراف", true, App.belroroSetting.UpdateLinkAddress);
                            }
                        }
                    }
                    // Help content is reloaded from Settings after either dialog path, and isFirst
                    // is cleared last so later clicks skip the check.
                    using (var setting = new Settings())
                    {
                        App.belroroSetting.HelpContent = setting.Setting_SelectHelp();
                    }
                    pgMain2.isFirst = false;
                }
            }
            else
                pgMain2.isFirst = true;
        }
    }
}
