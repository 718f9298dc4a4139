/*
 * Builds the registration page, binds it to a RegisterPageViewModel from the DependencyService and
 * gives stMain the app's transparent background. Exceptions during setup are caught and ignored.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlteDor.Mobile;

namespace AlteDor.PushNotification.Views
{
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            try
            {
                this.InitializeComponent();
                this.Title = "پیامک اینترنتی";

                RegisterPageViewModel viewModel = DependencyService.Get<RegisterPageViewModel>();
                this.BindingContext = viewModel;

                this.stMain.BackgroundColor = App.TransparentBackgroundColor;
            }
            catch (Exception)
            {
            }
        }
    }
}
