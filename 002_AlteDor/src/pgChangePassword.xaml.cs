/*
 * Lets the user change their password. Each edit of the new-password entry reruns
 * CheckingPasswordStrength, which stores its rating in the static score and shows it in a label;
 * CheckValidation later reads that score instead of rating the entry again. btn_Save_Click
 * validates the three entries, sends the current and new password through CRestWebService, reports
 * the outcome and closes the modal page after a successful change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgChangePassword : ContentPage
    {
        string _message;
        /// <summary>
        /// Static and shared by all instances; holds the PasswordScore value from the latest
        /// strength check.
        /// </summary>
        static public int score = 0;
        /// <summary>
        /// Static; when score matches no case in the switch, the previous message is returned
        /// unchanged.
        /// </summary>
        static private string _passMessage=string.Empty;
        
        string PassQuality;
        public pgChangePassword()
        {
            _message = string.Empty;
            InitializeComponent();
            // Runs on each appearance, putting the cursor in the current-password entry.
            this.Appearing += (object sender, EventArgs e) => {
                this.en_Password.Focus();
            };
            this.en_NewPassword.TextChanged += new EventHandler<TextChangedEventArgs>(en_NewPassword_TextChanged);

            this.st_Main.BackgroundColor = App.TransparentBackgroundColor;
        }
        public static string CheckingPasswordStrength(string password)
        {
            List<string> listPasswordComplex = new List<string>(
            new string[]{
         "123456",
         "1234567",
         "12345678",
         "123456789",
         "1234567890",
         "87654321",
         "123asdf",
         "administrator",
         "asdf123",
         "password",
         "abcdefgh",
         "abcdefghij",
         "qwerty",
         "replicate",
         "test1234"
    }

        );
            // A password from this list is rated VeryWeak whatever its length or character mix.
            if (listPasswordComplex.Contains(password))
            {
                score = (int)PasswordScore.VeryWeak;
            }
            else
            {
                // Counts characters beyond the first occurrence of each: "aaaab" has length 5 and
                // 2 distinct, so repeated is 3 and scoring continues, while "aaaaab" gives 4 and
                // is VeryWeak.
                int repeated = password.Length - password.ToCharArray().Distinct().Count();
                if (repeated > 3)
                {
                    score = (int)PasswordScore.VeryWeak;
                }
                else
                {
                    // Scoring starts at Blank, drops to VeryWeak below six characters, then gains
                    // one step per passed test; "Abcdef12" gains for length 6, length 8, a digit
                    // and mixed case but not a symbol, ending four steps above Blank.
                    score = (int)PasswordScore.Blank;
                    if (password.Length == 0)
                    {
                        score = (int)PasswordScore.Blank;
                    }
                    else if (password.Length < 6)
                    {
                        score = (int)PasswordScore.VeryWeak;
                    }
                    if (password.Length >= 6)
                    {
                        score++;
                    }
                    if (password.Length >= 8)
                    {
                        score++;
                    }
                    // The pattern matches any single digit anywhere; the digit step counts only
                    // from six characters on.
                    if (System.Text.RegularExpressions.Regex.IsMatch(password, @"[0-9]+(\.[0-9][0-9]?)?", System.Text.RegularExpressions.RegexOptions.ECMAScript) && password.Length >= 6)
                    {
                        score++;
                    }
                    // Needs at least one lowercase and one uppercase ASCII letter anywhere in the
                    // password.
                    if (System.Text.RegularExpressions.Regex.IsMatch(password, @"^(?=.*[a-z])(?=.*[A-Z]).+$", System.Text.RegularExpressions.RegexOptions.ECMAScript))
                    {
                        score++;
                    }
                    if (System.Text.RegularExpressions.Regex.IsMatch(password, @"[!,@,#,$,%,^,&,*,?,_,~,-,£,(,)]", System.Text.RegularExpressions.RegexOptions.ECMAScript))
                    {
                        score++;
                    }
                }
            }

            switch ((PasswordScore)score)
            {
                case PasswordScore.Blank:
                    _passMessage = "فاقد اعتبار";
                    break;
                case PasswordScore.VeryWeak:
                    _passMessage = "خیلی ضعیف";
                    break;
                case PasswordScore.Weak:
                    _passMessage = "ضعیف";
                    break;
                case PasswordScore.Medium:
                    _passMessage = "متوسط";
                    break;
                case PasswordScore.Strong:
                    _passMessage = "قوی";
                    break;
                case PasswordScore.VeryStrong:
                    _passMessage = "خیلی قوی";
                    break;
            }
            return _passMessage;
        }
        private bool CheckValidation(ref string message)
        {
            try
            {
                // Checks stop at the first failure, in this order: an empty entry, a mismatch,
                // fewer than 8 characters, then a score below Medium; message receives the text
                // for that failure.
                if (string.IsNullOrEmpty(en_NewPassword.Text) || string.IsNullOrEmpty(en_Password.Text) || string.IsNullOrEmpty(en_ReNewPassword.Text))
                {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                if (en_NewPassword.Text != en_ReNewPassword.Text)
                {
                    message = "کاربر گرامی : رمز عبور و تکرار آن با هم یکی نمی باشد";
                    return false;
                }
                if (en_NewPassword.Text.Length < 8)
                {
                    message = "کاربر گرامی : کلمه عبور نباید کمتر از 8 کاراکتر باشد";
                    return false;
                }
                // Uses the static score from the last strength check rather than rating the entry
                // here.
                if (score < (int)PasswordScore.Medium)
                {
                    message = "رمز عبور انتخابی، مناسب نمی باشد";
                    return false;
                }

                return true;
            }
            catch
            {
                // Any exception while reading the entries returns false with a generic message.
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }

        }


        void en_NewPassword_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            PassQuality = CheckingPasswordStrength(en_NewPassword.Text);
            lbl_PassQuality.Text = " رمز عبور جدید " + PassQuality + " است ";
        }

        async public void btn_Save_Click(object sender, EventArgs e)
        {
            // _message is passed by ref so CheckValidation can set the text shown in the alert.
            if (!CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                return;
            }
            // The request is sent only when CConnectivity.AlertInternetConnection returns false.
            if (!CConnectivity.AlertInternetConnection())
            {
                CDialog.ManualLoading("لطفا منتظر بمانید");
                // Awaiting the delay yields to the UI thread after the loading dialog is requested
                // and before the request starts.
                await Task.Delay(100);

                var changeTask = new CRestWebService().ChangePassword(en_Password.Text, en_NewPassword.Text);
                var changed = await changeTask;

                if (changed == true)
                {
                    CDialog.Alert("کاربر گرامی : تغییر کلمه عبور شما با موفقیت انجام شد", "تغییر کلمه عبور");
                    // A successful change sets LoginStatus to false on the shared app view model.
                    ViewModels.appViewModel.LoginStatus = false;
                }
                else
                {
                    // On failure only the errors view model flag is set, and the page stays open.
                    ViewModels.errorsViewModel.ShowMsg = true;
                }
                await Task.Delay(100);
                CDialog.ManualLoading(null);
                // Awaits the already finished task again for its result; the modal page is popped
                // only after a successful change.
                var changedAgain = await changeTask;
                if (changedAgain == true)
                    await Navigation.PopModalAsync();


            }

        }
    }
}
