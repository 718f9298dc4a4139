/*
 * A settings page where the user previews a font size on a slider and saves it, taps either of two
 * layouts to see help or return to the root page, and opens the username and password change page
 * only when logged in. The slider's range is centred on the platform's small label size multiplied
 * by a DPI factor from a dependency service, and its starting value comes from the stored
 * settings. Saving writes the slider value and closes the app after the user confirms, so the new
 * size takes effect on the next launch.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlteDor.Utility.Interfaces;

namespace AlteDor
{
    public partial class pgSetting : ContentPage
    {
        string _message = string.Empty;

        public pgSetting()
        {
            InitializeComponent();

            // One recognizer is shared by both layouts, and Menu_Clicked tells them apart by
            // comparing the sender.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => Menu_Clicked(s, e);
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);

            st_Main.BackgroundColor = App.TransparentBackgroundColor;

            slider.ValueChanged += slider_ValueChanged;
            var fontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            IGetDpi getDpi = DependencyService.Get<IGetDpi>();
            var size = getDpi.getDpi();
            // Multiplying by the DPI factor scales the base size; for example, 14 at a factor of 2
            // gives 28.
            fontSize = fontSize * size;

            // The range is three scaled units on each side of the base, so 28 at a factor of 2
            // gives 22 to 34; Maximum is set first because the slider rejects a minimum above its
            // current maximum.
            slider.Maximum = fontSize + 3 * size;
            slider.Minimum = fontSize - 3 * size;

            using (var settings = new Settings())
            {
                // The stored size is applied only after the range is set, so the slider keeps it
                // within 22 to 34 in that example.
                slider.Value = settings.Setting_SelectFont();
            }

            btn_Default.Clicked += btn_Default_Clicked;
            btn_Done.Clicked += btn_Done_Clicked;
            btn_changeUserPass.Clicked += btn_changeUserPass_Clicked;
        }

        async void Menu_Clicked(object sender, EventArgs e)
        {
            var item = (StackLayout)sender;
            item.Opacity = 0.2;
            // This fade is not awaited, so it runs alongside the scale pulse.
            item.FadeTo(0.8, 250);
            item.AnchorX = 0.48;
            item.AnchorY = 0.48;
            await item.ScaleTo(0.9, 30, Easing.Linear);
            await item.ScaleTo(1, 30, Easing.Linear);

            if (item == st1)
                await DisplayAlert("راهنما", "در این صفحه می توانید فونت برنامه، نام کاربری و رمز عبور خود را تغییر دهید", "تایید");
            if (item == st3)
                await Navigation.PopToRootAsync();

            // The layout is restored after the alert closes or after the pop completes.
            item.Opacity = 1;
            item.FadeTo(1, 250);
        }


        void btn_Default_Clicked(object sender, EventArgs e)
        {
            var fontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            IGetDpi getDpi = DependencyService.Get<IGetDpi>();
            var size = getDpi.getDpi();
            fontSize = fontSize * size;

            // This reset value is the centre of the range computed in the constructor, and the
            // ValueChanged handler updates the preview label.
            slider.Value = fontSize;

        }

        async void btn_editDeposit_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new pgEditDeposit());
        }

        async void btn_changeUserPass_Clicked(object sender, EventArgs e)
        {
            if (ViewModels.appViewModel.LoginStatus)
                await Navigation.PushModalAsync(new NavigationPage(new pgChangeUserPass()));
            else
                CDialog.Alert("کاربر گرامی :برای تغییر نام کاربری و رمز عبور باید به حساب کاربری خود وارد شوید.", "تغییر نام کاربری و رمز عبور");
        }

        async void btn_Done_Clicked(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("توجه", "برای مشاهده تغییرات، برنامه را مجددا باز کنید", "تایید", "انصراف");
            if (answer)
            {
                using (var settings = new Settings())
                {
                    settings.Setting_Update_Font(slider.Value);

                    ICloseApp closeApp = DependencyService.Get<ICloseApp>();
                    closeApp.Close();
                }
            }
        }
        void slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // This updates only the preview label; the size is persisted only when Done is
            // confirmed.
            this.lbl_font.FontSize = slider.Value;
        }

        async void btn_Register_Clicked(object sender, EventArgs e)
        {

            // A missing credential sends the user to registration first.
            if (App.credential == null)
            {
                await Navigation.PushAsync(new PushNotification.Views.RegisterPage());
            }
            else
            {
                await Navigation.PushAsync(new MainPage_Push());
            }
        }
    }
}
