/*
 * Lets the user change their username: the current name and a new name entered twice are checked
 * locally, then sent to the REST service. On success it alerts, sets the app's login status to
 * false and closes the modal page; on failure it sets the error view model's flag to show a
 * message.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgChangeUsername : ContentPage
    {
        #region Member Definition

        string _message = string.Empty;
        #endregion Member Definition

        public pgChangeUsername()
        {
            InitializeComponent();

            st_Main.BackgroundColor = App.TransparentBackgroundColor;

            this.Appearing += (sender, e) =>
            {
                en_UserName.Focus();
            };
        }

        /// <summary>
        /// Returns false with message set when any entry is empty or the two new names differ; any
        /// exception also gives false.
        /// </summary>
        bool CheckValidation(ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(en_NewUserName.Text) || string.IsNullOrEmpty(en_ReNewUserName.Text) || string.IsNullOrEmpty(en_UserName.Text))
                {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                if (en_NewUserName.Text != en_ReNewUserName.Text)
                {
                    message = "کاربر گرامی : نام کاربری و تکرار آن با هم یکی نمی باشد";
                    return false;
                }
                return true;
            }
            catch
            {
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }

        async public void btn_Save_Click(object sender, System.EventArgs e)
        {
            if (!CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                return;
            }

            // Stops here when this call returns true, so no request is sent.
            if (CConnectivity.AlertInternetConnection())
                return;

            CDialog.ManualLoading("لطفا منتظر بمانید");
            // The short delay gives the loading dialog time to appear.
            await System.Threading.Tasks.Task.Delay(100);

            var response = new CRestWebService().ChangeUserName(en_UserName.Text, en_NewUserName.Text);

            if (await response)
            {
                CDialog.Alert("کاربر گرامی : تغییر نام کاربری شما با موفقیت انجام شد", "تغییر نام کاربری");
                ViewModels.appViewModel.LoginStatus = false;
            }
            else
                ViewModels.errorsViewModel.ShowMsg = true;
            await System.Threading.Tasks.Task.Delay(100);
            CDialog.ManualLoading(null);
            // Awaiting the same task again reuses its finished result, so the service is not
            // called twice.
            if (await response)
                await Navigation.PopModalAsync();
        }
    }
}
