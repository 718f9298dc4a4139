/*
 * Pays a loan installment from one of the user's deposits. The user types the loan number into
 * four segment entries, which move focus forward as each fills. The lookup button fetches the loan
 * details and the owner name of its automatic-payment account, then fills the summary labels. It
 * also keeps the loan number, installment amount and owner name in fields that the OK button reads
 * later. The source deposit comes from an action sheet built from the cached deposit list, which
 * is fetched on demand. OK checks that a lookup has succeeded and that a deposit and amount are
 * given, asks for confirmation, pays, writes a local log record and opens the receipt page.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using static AlteDor.ViewModels;
using AlteDor.Views.Xaml;
using PersianCalendarPlus;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace AlteDor.Views.Xaml
{

    /// <summary>
    /// All UI state lives in the controls found by InitializeComponent and in the string fields
    /// below, which the event handlers share.
    /// </summary>
    public class pgPayLoanDirect : ContentPage
    {
        /// <summary>
        /// Set only by getDetails after a successful lookup; btn_Ok_OnClick sends it as the payment
        /// destination.
        /// </summary>
        public string _LoanNumber;
        private StackLayout st_Main;
        private AdvEntry en_CardSeg1;
        private AdvEntry en_CardSeg2;
        private AdvEntry en_CardSeg3;
        private AdvEntry en_CardSeg4;
        private ButtonFa btnLoanDetail;
        private LabelFa lbl_name;
        private LabelFa lbl_TotalCount;
        private LabelFa lbl_CountOfPaid;
        private LabelFa lbl_CountOfUnpaid;
        private LabelFa lbl_TotalPaidAmount;
        private LabelFa lbl_TotalUnpaidAmount;
        private ButtonDropDown btn_Refrence;
        private AdvEntry en_Amount;
        private ButtonFa btn_Ok;
        private StackLayout st_buttom;
        private StackLayout st1;
        private StackLayout st3;

        /// <summary>
        /// Filled through ref by LoanCheckValidation and CheckValidation, then shown in the error
        /// alert when validation fails.
        /// </summary>
        string _message = string.Empty;
        string AutomaticPaymentAccountNumber = string.Empty;
        /// <summary>
        /// Cleared before each owner-name request and set from App.depositOwnerName when it
        /// succeeds; shown in lbl_name and in the confirmation text.
        /// </summary>
        string depositOwnerName = string.Empty;
        /// <summary>
        /// Installment amount as text, taken from App.hLoanDetails.Amount in getDetails and shown
        /// only in the confirmation dialog.
        /// </summary>
        string amount = string.Empty;

        public pgPayLoanDirect()
        {
            // Must run first, because the lines below read st_Main, st1 and st3, which are
            // assigned there.
            InitializeComponent();
            st_Main.BackgroundColor = App.TransparentBackgroundColor;
            // One recognizer is shared by both header panels; Menu_Clicked tells them apart by the
            // sender.
            var recognizer = new TapGestureRecognizer();
            recognizer.Tapped += (s, e) => { Menu_Clicked(s, e); };
            st1.GestureRecognizers.Add(recognizer);
            st3.GestureRecognizers.Add(recognizer);
        }

        #region Methods

        /// <summary>
        /// Clears the entries, the summary labels and the chosen source deposit. Because
        /// lbl_TotalCount and btn_Refrence become empty, CheckValidation rejects a payment until a
        /// new lookup and deposit choice are made.
        /// </summary>
        public void emptyForm()
        {
            en_CardSeg1.ResetText = true;
            en_CardSeg1.ResetText = false;
            en_CardSeg2.ResetText = false;
            en_CardSeg3.ResetText = false;
            en_CardSeg4.ResetText = false;
            en_Amount.ResetText = false;
            en_CardSeg1.IText = " ";
            en_CardSeg2.IText = " ";
            en_CardSeg3.IText = " ";
            en_CardSeg4.IText = " ";
            en_Amount.IText = " ";
            lbl_TotalCount.Text = "";
            lbl_CountOfUnpaid.Text = "";
            lbl_TotalPaidAmount.Text = "";
            lbl_TotalUnpaidAmount.Text = "";
            lbl_CountOfPaid.Text = "";
            btn_Refrence.Text = string.Empty;
        }
        /// <summary>
        /// Only checks that all four segments are non-empty, not their lengths; any exception is
        /// turned into a generic invalid-input message instead of being thrown.
        /// </summary>
        bool LoanCheckValidation(ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(en_CardSeg1.Text) ||
                    string.IsNullOrEmpty(en_CardSeg2.Text) ||
                    string.IsNullOrEmpty(en_CardSeg3.Text) ||
                    string.IsNullOrEmpty(en_CardSeg4.Text))
                {
                    message = "کاربر گرامی :شماره تسهیلات را وارد کنید";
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
        public void getDetails(string loanNumber)
        {
            // Reads from App.hLoanDetails, which GetWebLoanDetail fills; the loanNumber looked up
            // is kept as the payment's destination.
            _LoanNumber = loanNumber;
            amount = App.hLoanDetails.Amount.ToString();
            // get Value from viewmode
            lbl_CountOfPaid.Text = App.hLoanDetails.CountOfPaid.ToString();
            lbl_CountOfUnpaid.Text = App.hLoanDetails.CountOfUnpaid.ToString();
            // The total is derived rather than read, e.g. 10 paid plus 14 unpaid shows 24.
            lbl_TotalCount.Text = (App.hLoanDetails.CountOfPaid + App.hLoanDetails.CountOfUnpaid).ToString();
            // The cast to long drops any fractional part before CUtility.SetCurrency formats the
            // amount.
            lbl_TotalPaidAmount.Text = CUtility.SetCurrency((long)App.hLoanDetails.TotalPaidAmount);
            lbl_TotalUnpaidAmount.Text = CUtility.SetCurrency((long)App.hLoanDetails.TotalUnpaidAmount);
            AutomaticPaymentAccountNumber = App.hLoanDetails.automaticPaymentAccountNumber;
            // depositOwnerName must already be set by the caller; btnLoanDetail_OnClick assigns it
            // just before calling here.
            lbl_name.Text = depositOwnerName;

        }


        //  Method to alert the depostites
        public void ActionSheet()
        {
            // The sheet has a "new card" entry that opens pgAddCards, a cancel entry with no
            // action, and one entry per deposit in App.hDeposit.Items. Picking a deposit passes
            // its number to ChangeLabelText.
            var actionConfig = new ActionSheetConfig();

            actionConfig.SetDestructive("کارت جدید", () => AddCards_Deposit());

            actionConfig.SetCancel("انصراف", null);
            actionConfig.Title = "سپرده ها";

            foreach (HDeposit item in App.hDeposit.Items)
            {
                // Each foreach iteration captures its own item, so every entry reports its own
                // deposit number.
                actionConfig.Add(item.depositNumber, () => { ChangeLabelText((item.depositNumber).ToString()); });
            }
            UserDialogs.Instance.ActionSheet(actionConfig);

        }
        // Method navigate to add deposit page
        protected void AddCards_Deposit()
        {
            // The push is not awaited, so this returns before the modal page is shown.
            Navigation.PushModalAsync(new pgAddCards());
        }
        // Method to change the text of lable in Source Label
        protected void ChangeLabelText(string Result)
        {
            // The choice goes both to the shared view model and to btn_Refrence; the payment reads
            // the source from btn_Refrence.Text.
            ViewModels.payLoanViewModel.AcountNumber = Result;
            btn_Refrence.Text = Result;



        }
        /// <summary>
        /// Checks run in order and the first failure sets the message. An empty lbl_TotalCount
        /// means no lookup has filled the labels, so payment is refused even when the segments are
        /// filled. The amount is only checked for presence; it is parsed later, at payment time.
        /// </summary>
        bool CheckValidation(ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(en_CardSeg1.Text) ||
                    string.IsNullOrEmpty(en_CardSeg2.Text) ||
                    string.IsNullOrEmpty(en_CardSeg3.Text) ||
                    string.IsNullOrEmpty(en_CardSeg4.Text))
                {
                    message = "کاربر گرامی :شماره تسهیلات خود را وارد کنید";
                    return false;
                }
                else if (string.IsNullOrEmpty(lbl_TotalCount.Text))
                {
                    message = "کاربر گرامی :شماره تسهیلات وارد شده صحیح نمی باشد";
                    return false;
                }
                else if (string.IsNullOrEmpty(btn_Refrence.Text))
                {
                    message = "کاربر گرامی : سپرده مبداء خود را انتخاب کنید";
                    return false;
                }
                else if (string.IsNullOrEmpty(en_Amount.Text))
                {
                    message = "کاربر گرامی : مبلغ را وارد کنید";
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

        /// <summary>
        /// Loads the XAML for this page and binds each named element to its field; a name missing
        /// from the XAML leaves its field null.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(pgPayLoanDirect));
            st_Main = this.FindByName<StackLayout>("st_Main");
            en_CardSeg1 = this.FindByName<AdvEntry>("en_CardSeg1");
            en_CardSeg2 = this.FindByName<AdvEntry>("en_CardSeg2");
            en_CardSeg3 = this.FindByName<AdvEntry>("en_CardSeg3");
            en_CardSeg4 = this.FindByName<AdvEntry>("en_CardSeg4");
            btnLoanDetail = this.FindByName<ButtonFa>("btnLoanDetail");
            lbl_name = this.FindByName<LabelFa>("lbl_name");
            lbl_TotalCount = this.FindByName<LabelFa>("lbl_TotalCount");
            lbl_CountOfPaid = this.FindByName<LabelFa>("lbl_CountOfPaid");
            lbl_CountOfUnpaid = this.FindByName<LabelFa>("lbl_CountOfUnpaid");
            lbl_TotalPaidAmount = this.FindByName<LabelFa>("lbl_TotalPaidAmount");
            lbl_TotalUnpaidAmount = this.FindByName<LabelFa>("lbl_TotalUnpaidAmount");
            btn_Refrence = this.FindByName<ButtonDropDown>("btn_Refrence");
            en_Amount = this.FindByName<AdvEntry>("en_Amount");
            btn_Ok = this.FindByName<ButtonFa>("btn_Ok");
            st_buttom = this.FindByName<StackLayout>("st_buttom");
            st1 = this.FindByName<StackLayout>("st1");
            st3 = this.FindByName<StackLayout>("st3");
        }

        #endregion
        #region Events

        /// <summary>
        /// Runs the lookup: validate the segments, show a loading dialog, request the loan details,
        /// then the owner name of the loan's automatic-payment account, and only when both succeed
        /// fill the labels. Each exit path closes the loading dialog itself.
        /// </summary>
        public async void btnLoanDetail_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Offline, nothing happens but the alert from AlertInternetConnection itself.
                if (!CConnectivity.AlertInternetConnection())
                {
                    if (LoanCheckValidation(ref _message))
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        await Task.Delay(100);
                        // Segments are joined with dots, e.g. "1234", "567", "12345678", "12" give
                        // "1234.567.12345678.12".
                        var _loanNumber = en_CardSeg1.Text + "." + en_CardSeg2.Text + "." + en_CardSeg3.Text + "." + en_CardSeg4.Text;
                        if (await new CRestWebService().GetWebLoanDetail(_loanNumber))
                        {
                            //get name and fam
                            depositOwnerName = string.Empty;
                            // The owner lookup uses the account from App.hLoanDetails, which the
                            // previous call has just filled.
                            if (await new CRestWebService().DepositOwnerName(App.hLoanDetails.automaticPaymentAccountNumber))
                            {
                                await Task.Delay(100);
                                CDialog.ManualLoading(null);
                                depositOwnerName = App.depositOwnerName;
                                getDetails(_loanNumber);
                                // Bound only after a fully successful lookup.
                                BindingContext = ViewModels.payLoanViewModel;
                            }
                            else
                            {
                                await Task.Delay(100);
                                CDialog.ManualLoading(null);
                                // A failed owner lookup shows an error toast, while a failed loan
                                // lookup below shows an info toast. Both take their text from
                                // errorsViewModel, and both leave the earlier labels and
                                // _LoanNumber in place.
                                CDialog.Toast(ToastEvent.Error, ViewModels.errorsViewModel._message.frContent);
                            }

                        }
                        else
                        {
                            await Task.Delay(100);
                            CDialog.ManualLoading(null);
                            CDialog.Toast(ToastEvent.Info, ViewModels.errorsViewModel._message.frContent);
                        }
                    }
                    else
                    {
                        CDialog.Alert(_message, "خطا");
                    }
                }
            }
            catch (Exception)
            {
                // Any exception closes the loading dialog and shows a generic error toast.
                CDialog.ManualLoading(null);
                CDialog.Toast(ToastEvent.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Uses the cached deposit list when it has items; otherwise it fetches the list first and
        /// opens the sheet only if the fetch succeeds.
        /// </summary>
        public async void btn_Refrence_OnClick(object sender, EventArgs e)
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
                        ActionSheet();
                    await Task.Delay(100);
                    CDialog.ManualLoading(null);
                }
            }
            catch (Exception)
            {
                // Failures only close the loading dialog; no message is shown.
                CDialog.ManualLoading(null);
            }
        }

        protected async void btn_Ok_OnClick(object sender, EventArgs e)
        {
            try
            {
                // When the user is not logged in the tap does nothing.
                if (ViewModels.appViewModel.LoginStatus)
                {
                    if (CheckValidation(ref this._message))
                    {
                        // The destination is the loan whose details are shown, even if the user
                        // edited the segments after the lookup or a later lookup failed.
                        string des = _LoanNumber;
                        // The summary shows the values cached by the last successful lookup, not
                        // anything re-read from the server.
                        bool confirmed = await DisplayAlert("تایید عملیات پرداخت",
                            string.Format(
                                "{0}\n\n{1}{2}\n{3}{4}\n{5}{6}\n{7}{8}\n{9}{10}\n{11}{12}\n{13}{14}",
                                                    "کاربر گرامی : آیا پرداخت انجام شود ؟",
                                                    "- نام و نام خانوادگی : ",
                                                    depositOwnerName,
                                                    "- مبلع قسط : ",
                                                    amount + "  ریال ",
                                                    "-  تعداد کل اقساط : ",
                                                    lbl_TotalCount.Text,
                                                    "- تعداداقساط پرداخت شده : ",
                                                    lbl_CountOfPaid.Text,
                                                    "- تعداد اقساط پرداخت نشده  : ",
                                                    lbl_CountOfUnpaid.Text,
                                                    "- کل مبلغ پرداخت شده : ",
                                                    lbl_TotalPaidAmount.Text + "  ریال ",
                                                    "- کل مبلغ پرداخت نشده : ",
                                                    lbl_TotalUnpaidAmount.Text + "  ریال "),
                            "تایید", "انصراف");

                        if (confirmed == true)
                        {
                            CDialog.ManualLoading("لطفا منتظر بمانید");
                            await Task.Delay(100);
                            string trackingNumber = "";
                            string name = "";
                            // Thousands separators are removed before parsing, e.g. "1,500,000"
                            // becomes 1500000; a value that still does not parse throws, and the
                            // catch below closes the loading dialog and shows an error.
                            if (await DependencyService.Get<IRest>().PayLoan(decimal.Parse(en_Amount.Text.Replace(",", "")), btn_Refrence.Text, des))
                            {
                                Log loanLog = new Log();

                                // On success the tracking number is read from the shared
                                // errorsViewModel message, which PayLoan is expected to have set.
                                trackingNumber = ViewModels.errorsViewModel.message.enContent;
                                // The Logs instance is disposed right after the single insert.
                                using (Logs log = new Logs())
                                {
                                    loanLog.Type = (int)LogType.LoanPay;
                                    loanLog.TransactionNumber = "";
                                    loanLog.Source = btn_Refrence.Text;
                                    loanLog.Destination = des;
                                    // name is never assigned after its declaration, so the owner
                                    // is stored as an empty string.
                                    loanLog.Owner = name;
                                    loanLog.Price = en_Amount.Text.Replace(",", "");
                                    loanLog.TrackingNumber = trackingNumber;
                                    loanLog.ReferenceNumber = "";
                                    DateTime dt = System.DateTime.Now;
                                    // DateTime.Now is already local time, so ToLocalTime leaves it
                                    // unchanged.
                                    dt = dt.ToLocalTime();
                                    string DateNow = PerCalPlus.GregorianDateToPersian(dt);
                                    loanLog.Date = DateNow;
                                    // Hour and minute are not zero-padded, e.g. 9:05 is stored as
                                    // "9:5".
                                    loanLog.Time = dt.Hour + ":" + dt.Minute;
                                    loanLog.Status = "true";
                                    loanLog.Description = "";
                                    log.Log_Insert(loanLog);
                                }

                                // The saved record is passed to the receipt page; the loading
                                // dialog closes only after the push completes.
                                await Navigation.PushAsync(new pgLog(loanLog, this.Title));
                                await Task.Delay(100);
                                CDialog.ManualLoading(null);

                            }
                            else
                            {
                                // A failed payment raises ShowMsg on the shared error view model
                                // instead of showing an alert here.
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
            catch (Exception)
            {
                // This also covers an amount that fails to parse and any failure while logging or
                // navigating.
                CDialog.ManualLoading(null);
                CDialog.Toast(ToastEvent.Error);
            }
            finally { }
        }



        /// <summary>
        /// Focus moves on only when the length is exactly 4, so pasting a longer value does not
        /// advance. The later segments use 3, 8 and 2 in the same way.
        /// </summary>
        void en_CardSeg1_TextChanged(object sender, TextChangedEventArgs e)
        {

            var entry = sender as AdvEntry;
            if (entry.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg2.Focus();
            }

        }

        void en_CardSeg2_TextChanged(object sender, TextChangedEventArgs e)
        {

            var entry = sender as AdvEntry;
            if (entry.Text.ToCharArray().Count() == 3)
            {
                en_CardSeg3.Focus();
            }

        }

        void en_CardSeg3_TextChanged(object sender, TextChangedEventArgs e)
        {

            var entry = sender as AdvEntry;
            if (entry.Text.ToCharArray().Count() == 8)
            {
                en_CardSeg4.Focus();
            }

        }

        void en_CardSeg4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as AdvEntry;
            if (entry.Text.ToCharArray().Count() == 2)
            {
                // The last segment hands focus to the lookup button rather than another entry.
                btnLoanDetail.Focus();
            }

        }
        /// <summary>
        /// Gives tap feedback by dimming the panel, then shrinking it to 90% and back over 30 ms
        /// each around a point near its centre. It then acts on which panel was tapped.
        /// </summary>
        private async void Menu_Clicked(object sender, EventArgs e)
        {
            var view = (StackLayout)sender;
            view.Opacity = .2;
            // FadeTo is not awaited, so the fade runs alongside the scale animation.
            view.FadeTo(.8, 250);
            view.AnchorX = .48;
            view.AnchorY = .48;
            await view.ScaleTo(.9, 30, Easing.Linear);
            await view.ScaleTo(1, 30, Easing.Linear);
            // Panels are compared by reference: st1 shows help text and st3 returns to the root
            // page.
            if (view == st1)
            {
                await DisplayAlert("راهنما", "امکان پرداخت اقساط از سپرده های بانک نمونه در این صفحه وجود دارد", "تایید");
            }
            else if (view == st3)
            {
                await Navigation.PopToRootAsync();
            }
            // Opacity is restored after the action, including after returning from the help alert.
            view.Opacity = 1;
            view.FadeTo(1, 250);
        }
    }

        #endregion
}
