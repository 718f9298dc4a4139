/*
 * An about page whose handlers each lead somewhere else: they push a web page, the comment page or
 * the push-notification pages, or they use platform services from DependencyService to start a
 * phone call or open a link. The page binds to the shared app view model and gives its main layout
 * the app's transparent background color.
 */
using AlteDor.Mobile;
using AlteDor.PushNotification.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor {
    public partial class pgAbout : ContentPage {

        public pgAbout () {
            InitializeComponent ();

            stMain.BackgroundColor = App.TransparentBackgroundColor;

            BindingContext = ViewModels.appViewModel;
        }

        void App_onResumeEvent (object sender, EventArgs e) { }

        public void Web_Click (object sender, EventArgs e) {
            Navigation.PushAsync (new pgBelroroWebPage ("http://www.bank.example/"));
        }

        public void Complaint_Phone_Click (object sender, EventArgs e) {
            // The platform service is looked up on each tap, and the dialing is left to whichever
            // IOpenCall implementation is registered.
            AlteDor.Utility.Interfaces.IOpenCall openCall = DependencyService.Get<AlteDor.Utility.Interfaces.IOpenCall> ();
            openCall.call ("02100000000");
        }

        public void Customer_Call_Click (object sender, EventArgs e) {
            AlteDor.Utility.Interfaces.IOpenCall openCall = DependencyService.Get<AlteDor.Utility.Interfaces.IOpenCall> ();
            openCall.call ("0210000");
        }

        public async void Help_Click (object sender, EventArgs e) {
            AlteDor.Utility.Interfaces.IOpenLink openLink = DependencyService.Get<AlteDor.Utility.Interfaces.IOpenLink> ();
            openLink.open ("https://mobilebank.bank.example/downloads/help.pdf");
        }

        public void Comment_Click (object sender, EventArgs e) {
            Navigation.PushAsync (new pgSendComment ());
        }

        private async void Push_Click (object sender, EventArgs e) {
            IDataStore _datastore = DependencyService.Get<IDataStore> ();

            var creds = _datastore.LoadCredential ();

            // When no credential is stored, the user goes to RegisterPage. Otherwise the user goes
            // straight to MainPage_Push, so registration only appears until a credential exists.
            if ( creds == null ) {

                await Navigation.PushAsync (new RegisterPage ());
            } else {
                await Navigation.PushAsync (new MainPage_Push ());
            }
        }
    }
}
