/*
 * Runs the page for paying a loan from one of the user's deposits. The user can pay either their
 * own loan, which is the default, or another person's loan. The deposit is chosen from an action
 * sheet filled from App.hDeposit, which is fetched first if empty, and the choice is written both
 * to the shared payLoanViewModel and to btn_Refrence. For another person's loan, the owner name is
 * looked up into lbl. Confirming validates the form, asks for approval, calls IRest.PayLoan, and
 * on success stores a Log record and opens pgLog with it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PersianCalendarPlus;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    public partial class pgPayLoanNormal : ContentPage
    {
        public string _LoanNumber;
        /// <summary>
        /// Filled by CheckValidation through its ref parameter, and shown as the alert text when
        /// validation fails.
        /// </summary>
        private string _message = string.Empty;
        /// <summary>
        /// Owner name copied from App.depositOwnerName after a lookup; btn_Ok_OnClick stores it as
        /// the log's Owner.
        /// </summary>
        string DepositOwnerName = "";
        string AutomaticPaymentAccountNumber = string.Empty;
        /// <summary>
        /// Set only for another person's loan, so the confirmation text shows a name line only in
        /// that case; both are reset to empty otherwise.
        /// </summary>
        string nameCaption = "";
        string ownerName = "";
        public pgPayLoanNormal()
        {
            InitializeComponent();
            // The page binds to the shared view model instance, so values set here are visible to
            // any other code reading ViewModels.payLoanViewModel.
            BindingContext = ViewModels.payLoanViewModel;
            // Defaults the destination to the user's own loan, matching the initial "my loan"
            // state.
            ViewModels.payLoanViewModel.DestinationLoanNumber = ViewModels.payLoanViewModel.LoanNumber;
            radio_btn_MyLoan.Click += radio_btn_MyLoan_Clicked;
            radio_btn_OtherLoan.Click += radio_btn_OtherLoan_Clicked;
            stSelectOperation.BackgroundColor = App.RadioBackgroundColor;
            st_Main.BackgroundColor = App.TransparentBackgroundColor;
           
            var tapGestureRecognizer = new TapGestureRecognizer();
            // One recognizer serves both st1 and st3; Menu_Clicked uses the sender to tell which
            // one was tapped.
            tapGestureRecognizer.Tapped += (s, e) => { this.Menu_Clicked(s, e); };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);

        }

        /// <summary>
        /// Switches to paying another person's loan. It shows the owner label and check button,
        /// sets the destination to a fixed placeholder, and opens the loan picker.
        /// </summary>
        void radio_btn_OtherLoan_Clicked(object sender, EventArgs e)
        {
            radio_btn_MyLoan.IsChecked = false;
            radio_btn_OtherLoan.IsChecked = true;
            lbl.IsVisible = true;
            btn_check.IsVisible = true;
            ViewModels.payLoanViewModel.DestinationLoanNumber = "تسهیلات دیگران";
            ActionSheetLoan();
        }

        void radio_btn_MyLoan_Clicked(object sender, EventArgs e)
        {
            radio_btn_MyLoan.IsChecked =true;
            radio_btn_OtherLoan.IsChecked = false;
            lbl.IsVisible = false;
            btn_check.IsVisible = false;
            ViewModels.payLoanViewModel.DestinationLoanNumber = ViewModels.payLoanViewModel.LoanNumber;
           
        }

        /// <summary>
        /// Builds one action sheet entry per deposit in App.hDeposit.Items. Choosing an entry
        /// passes that deposit number to ChangeLabelText.
        /// </summary>
        public void ActionSheet()
        {
            var config = new Acr.UserDialogs.ActionSheetConfig();

            config.SetDestructive("انصراف");
            config.SetCancel("انتخاب");
            config.Title = "سپرده ها";

            var hDeposits = App.hDeposit.Items;

            foreach (var item in hDeposits)
            {
                // A per-iteration local, so each entry's callback keeps its own deposit number.
                string depositNumber = (item.depositNumber).ToString();

                config.Add(item.depositNumber, () =>
                {
                    ChangeLabelText(depositNumber);
                });
            }

            Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);

        }

        /// <summary>
        /// Does nothing while "my loan" is checked. Otherwise it opens pgAddCards_Deposit modally
        /// in "loan" mode to pick the destination loan.
        /// </summary>
        public void ActionSheetLoan()
        {
            var config = new Acr.UserDialogs.ActionSheetConfig();

            config.SetDestructive("انصراف");

            config.SetCancel("انتخاب");

            if (radio_btn_MyLoan.IsChecked)
            {
              return;
            }
            Navigation.PushModalAsync(new pgAddCards_Deposit("loan"));
       }
        /// <summary>
        /// Keeps the view model's account number and the source button's text the same.
        /// CheckValidation and the payment read the button text.
        /// </summary>
        protected void ChangeLabelText(string Result)
        {
            ViewModels.payLoanViewModel.AcountNumber = Result;
            btn_Refrence.Text = Result;
        }
        protected void ChangeLoanLabelText(string Result)
        {
            ViewModels.payLoanViewModel.DestinationLoanNumber = Result;
        }

        #region Validation

        /// <summary>
        /// Checks run in order and stop at the first failure: source deposit, loan, amount, then
        /// the owner name for another person's loan. Any exception, such as a null Text reaching
        /// ToLower, is caught and reported with a general message instead.
        /// </summary>
        bool CheckValidation(ref string message)
        {
            try
            {
                // The button text still containing this fixed word is treated as no deposit chosen
                // yet.
                if (btn_Refrence.Text.ToLower().Contains("سپرده"))
                {
                    message = "کاربر گرامی : سپرده مبداء خود را انتخاب کنید";
                    return false;
                }

                else if (btn_Loan.Text.ToLower().Contains("تسهیلات"))
                {
                    message = "کاربر گرامی : تسهیلات مورد نظر را انتخاب کنید";
                    return false;
                }
                else if (string.IsNullOrEmpty(en_Amount.Text))
                {
                    message = "کاربر گرامی : مبلغ را وارد کنید";
                    return false;
                }
                else if (string.IsNullOrEmpty(lbl.Text) && radio_btn_OtherLoan.IsChecked)
                {
                    message = "کاربر گرامی : ابتدا با زدن دکمه بررسی از صحت صاحب وام اطمینان حاصل کنید";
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

        #endregion

        #region Empty Form
        public void emptyForm()
        {
            btn_Refrence.Text = string.Empty;
            // Clears the amount entry by turning off its reset flag and setting its text to a
            // single space.
            en_Amount.ResetText = false;
            en_Amount.IText = " ";
        }
        #endregion

        #region Protected Functions
        protected async void btnLoanDetail_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The lookup continues only when AlertInternetConnection returns false; otherwise
                // nothing happens.
                if (!CConnectivity.AlertInternetConnection())
                {
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    await Task.Delay(100);

                // Fetches details for the loan shown on btn_Loan. On success, getDetails starts
                // without being awaited, so the loading dialog is hidden here while the owner
                // lookup may still be running.
                var GetLoanDetail_Result = await new CRestWebService().GetWebLoanDetail(btn_Loan.Text);
                if (GetLoanDetail_Result)
                {
                    getDetails(btn_Loan.Text);
                    await Task.Delay(100);
                    CDialog.ManualLoading(null);
                    BindingContext = ViewModels.payLoanViewModel;
                }
                    else
                    {
                        CDialog.ManualLoading(null);
                        CDialog.Alert("اطلاعات بیشتر", ViewModels.errorsViewModel._message.frContent);
                    }
                    DepositOwnerName = App.depositOwnerName;
                }
            }
            catch (Exception)
            {
                CDialog.ManualLoading(null);
                CDialog.Toast(Acr.UserDialogs.ToastEvent.Error);
            }
        }

        /// <summary>
        /// Looks up the owner of the loan's automatic payment account, read from App.hLoanDetails.
        /// On success it puts the name in lbl and keeps the account number; on failure it alerts
        /// with the shared error message.
        /// </summary>
        public async void getDetails(string loanNumber)
        {
            var DepositOwnerName_Result = await new CRestWebService().DepositOwnerName(App.hLoanDetails.automaticPaymentAccountNumber);

            if (DepositOwnerName_Result)
            {
                await Task.Delay(100);
                CDialog.ManualLoading(null);
                DepositOwnerName = App.depositOwnerName;
                lbl.Text = App.depositOwnerName;
                AutomaticPaymentAccountNumber = App.hLoanDetails.automaticPaymentAccountNumber;
            }

            else
            {
                CDialog.Alert("اطلاعات بیشتر", ViewModels.errorsViewModel._message.frContent);
            }
            DepositOwnerName = App.depositOwnerName;
        }

        async void Menu_Clicked(object sender, EventArgs e)
        {
            // The cast assumes the sender is a StackLayout, which holds for the two stacks wired
            // in the constructor.
            var stack = (StackLayout)sender;

            // Tap feedback: dims the stack, starts a fade that is not awaited, and scales it down
            // and back over 30 ms each before acting.
            stack.Opacity = 0.2;
            stack.FadeTo(0.8, 250);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);

            if (stack == st1)
            {
                await DisplayAlert("راهنما", "پرداخت تسهیلات عادی", "تایید");
            }

            // st3 returns to the navigation root; st1 only shows a help alert.
            if (stack == st3)
            {
                await Navigation.PopToRootAsync();
            }
            // Restores full opacity after the action, including after returning from the help
            // alert.
            stack.Opacity = 1;
            stack.FadeTo(1, 250);
        }

        protected void btn_MyLoan_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyLoan.IsChecked = true;
            radio_btn_OtherLoan.IsChecked = false;
            ViewModels.payLoanViewModel.DestinationLoanNumber = ViewModels.payLoanViewModel.LoanNumber;
        }

        protected void btn_OtherLoan_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyLoan.IsChecked = false;
            radio_btn_OtherLoan.IsChecked = true;
            ViewModels.payLoanViewModel.DestinationLoanNumber = "تسهیلات دیگران";
            ActionSheetLoan();
        }

        /// <summary>
        /// Uses cached deposits when there are any. Otherwise it shows a loading dialog, fetches
        /// deposits, and opens the sheet only if the fetch succeeded. The loading dialog is hidden
        /// on both paths, including after an exception.
        /// </summary>
        protected async void btn_Refrence_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (App.hDeposit.Items.Count > 0)
                {
                    ActionSheet();
                }
                else
                {
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    await Task.Delay(100);
                    if (await new CRestWebService().GetDeposits())
                    {
                        ActionSheet();
                    }
                    await Task.Delay(100);

                    CDialog.ManualLoading(null);
                }
            }
            catch (Exception)
            {
                CDialog.ManualLoading(null);
            }
        }
        protected void btn_Loan_OnClick(object sender, EventArgs e)
        {
        }

        protected async void btn_Ok_OnClick(object sender, EventArgs e)
        {

            // Does nothing unless the user is logged in.
            if (ViewModels.appViewModel.LoginStatus)
            {
                if (CheckValidation(ref _message))
                {
                   var detailFetched = await new CRestWebService().GetWebLoanDetail(btn_Loan.Text);
                    if (radio_btn_OtherLoan.IsChecked)
                    {
                        nameCaption = "- نام : ";
                        ownerName = lbl.Text;
                    }
                    else
                    {
                        nameCaption = "";
                        ownerName = "";
                    }
                    // The deposit text is split on dashes and shown with four parts in reverse
                    // order, for example "a-b-c-d" becomes "d-c-b-a". It needs at least four
                    // parts.
                    string[] depositParts = btn_Refrence.Text.Split('-');
                    bool result = await DisplayAlert("تایید عملیات پرداخت", String.Format("{0}\n\n{1}{2}\n{3}{4}\n{5} {6}\n{7}{8}","کاربر گرامی : آیا پرداخت انجام شود ؟", nameCaption, ownerName, "- شماره تسهیلات : " , btn_Loan.Text.Split(',')[0], "- شماره سپرده  : ", depositParts[3]+"-"+ depositParts[2] + "-"+ depositParts[1] +"-"+depositParts[0], "- مبلغ : ", en_Amount.Text + "  ریال "), "تایید", "انصراف");
                    if (result == true)
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        // Only the text before the first comma is the loan number, for example
                        // "123,xyz" gives "123".
                        var loanNumber = btn_Loan.Text.Split(',')[0];
                        // Thousands separators are removed before parsing, for example "1,250,000"
                        // becomes 1250000.
                        var res = await DependencyService.Get<IRest>().PayLoan(decimal.Parse(en_Amount.Text.Replace(",", "")), btn_Refrence.Text, loanNumber);

                        if (res)
                        {
                            
                            // After a successful payment, the tracking number is read from the
                            // shared error view model's English content.
                            var trackingNumber = ViewModels.errorsViewModel.message.enContent;

                            var log = new Log();
                            using (var logs = new Logs())
                            {
                                #region Menu_Log

                                log.Type = (int)LogType.LoanPay;
                                log.TransactionNumber = "";
                                log.Source = btn_Refrence.Text;
                                log.Destination = btn_Loan.Text;
                                log.Owner = DepositOwnerName;
                                log.Price = en_Amount.Text.Replace(",", "");
                                log.TrackingNumber = trackingNumber;
                                log.ReferenceNumber = "";
                                var zoneTime = DateTime.Now;
                                var localZoneTime = zoneTime.ToLocalTime();
                                log.Date = localZoneTime.GregorianDateToPersian();
                                // Hour and minute are not zero-padded, so 9:05 is stored as "9:5".
                                log.Time = localZoneTime.Hour.ToString() + ":" + localZoneTime.Minute.ToString();
                                log.Status = "true";
                                log.Description = lbl.Text;
                                logs.Log_Insert(log);

                                #endregion

                            }
                            // The same log object that was inserted is passed to pgLog along with
                            // this page's title.
                            await Navigation.PushAsync(new pgLog(log, Title));
                            await Task.Delay(100);
                            CDialog.ManualLoading(null);
                        }
                        else
                        {
                            // On failure, the error view model is asked to show its message, and
                            // the loading dialog is then hidden.
                            ViewModels.errorsViewModel.ShowMsg = true;
                            await Task.Delay(100);
                            CDialog.ManualLoading(null);
                        }
                    }
                }
                else
                {
                    CDialog.Alert(_message, "خطا");
                }
            }
        }
        #endregion
    }
}
