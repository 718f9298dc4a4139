/*
 * A login page that also chooses whether the app connects by net or by sms. Each option's button
 * and radio button store the choice through Settings, and on every appearing the page reads the
 * stored choice back to restore the radio buttons. Login_Click works as a toggle. When the user is
 * already logged in, it offers a logout. Otherwise it validates the fields, calls the REST login
 * behind a loading dialog, and sets LoginStatus on the shared view model before popping to the
 * root page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor {
    public partial class pgLogin : ContentPage {

        /// <summary>
        /// CheckValidation fills this through ref, and Login_Click then shows it in an alert.
        /// </summary>
        private string _message = string.Empty;

        public pgLogin () {
            InitializeComponent ();

            BindingContext = ViewModels.appViewModel;


            Appearing += pgLogin_Appearing;

            radio_btn_Net.Click += radio_btn_Net_Click;
            radio_btn_Sms.Click += radio_btn_Sms_Click;

            btn_Net.Clicked += btn_Net_Clicked;
            btn_Sms.Clicked += btn_Sms_Clicked;
        }

        /// <summary>
        /// The button and the radio button of an option have the same effect: they check one radio
        /// button, uncheck the other and save the choice, so the two stay exclusive whichever
        /// control is tapped.
        /// </summary>
        private void btn_Sms_Clicked (object sender, EventArgs e) {
            radio_btn_Net.IsChecked = false;
            radio_btn_Sms.IsChecked = true;

            connectionToSms ();
        }

        private void btn_Net_Clicked (object sender, EventArgs e) {
            radio_btn_Net.IsChecked = true;
            radio_btn_Sms.IsChecked = false;

            connectionToNet ();
        }

        private void radio_btn_Sms_Click (object sender, EventArgs e) {
            radio_btn_Net.IsChecked = false;
            radio_btn_Sms.IsChecked = true;

            connectionToSms ();
        }

        private void radio_btn_Net_Click (object sender, EventArgs e) {
            radio_btn_Net.IsChecked = true;
            radio_btn_Sms.IsChecked = false;

            connectionToNet ();
        }

        private void connectionToSms () {
            // The using block disposes Settings right after the update. The strings "sms" and
            // "net" must match the values that pgLogin_Appearing compares against.
            using ( Settings m_setting = new Settings () )
                m_setting.Setting_Update_Connection ("sms");
        }

        private void connectionToNet () {
            using ( Settings m_setting = new Settings () )
                m_setting.Setting_Update_Connection ("net");
        }

        /// <summary>
        /// Returns false with a message when either field is null or empty, so a username "a" with
        /// an empty password fails. Any exception gives false with a different message and is not
        /// passed on.
        /// </summary>
        private bool CheckValidation (ref string message) {
            try {
                if ( string.IsNullOrEmpty (usernameEntry.Text) || string.IsNullOrEmpty (passwordEntry.Text) ) {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                return true;
            } catch {
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }

        public async void Login_Click (object sender, EventArgs e) {
            // When already logged in, the button logs out after confirmation. Declining changes
            // nothing, and both paths return without attempting a login.
            if ( ViewModels.appViewModel.LoginStatus ) {
                var confirmed = await DisplayAlert ("خروج", "آیا مایل به خروج از حساب کاربری خود می باشید ؟", "تایید", "انصراف");
                if ( confirmed ) {
                    ViewModels.appViewModel.LoginStatus = false;
                    await Navigation.PopToRootAsync ();
                }
                return;
            }

            if ( !CheckValidation (ref _message) ) {
                CDialog.Alert (_message, "خطا");
                return;
            }
            // The login only goes ahead when CConnectivity.AlertInternetConnection returns false.
            // When it returns true, nothing further happens here.
            if ( !CConnectivity.AlertInternetConnection () ) {
                CDialog.ManualLoading ("لطفا منتظر بمانید");
                await Task.Delay (100);

                if ( await new CRestWebService ().Login (this.usernameEntry.Text, this.passwordEntry.Text) ) {
                    ViewModels.appViewModel.LoginStatus = true;
                    await Navigation.PopToRootAsync ();
                } else {
                    // On failure the page stays open, and the error flag on errorsViewModel is
                    // raised rather than an alert shown from here.
                    ViewModels.errorsViewModel.ShowMsg = true;
                }

                await Task.Delay (100);
                // This call runs after success and failure alike, so both outcomes reach the same
                // ManualLoading call that follows the one made before the login.
                CDialog.ManualLoading (null);
            }
        }

        private void pgLogin_Appearing (object sender, EventArgs e) {
            string con_option;

            using ( Settings m_setting = new Settings () )
                con_option = m_setting.Setting_SelectConnection ();

            // A stored value other than "net" or "sms" leaves both radio buttons as they were.
            if ( con_option.Equals ("net") ) {
                radio_btn_Net.IsChecked = true;
                radio_btn_Sms.IsChecked = false;
            }
            if ( con_option.Equals ("sms") ) {
                radio_btn_Net.IsChecked = false;
                radio_btn_Sms.IsChecked = true;
            }
        }
    }
}
