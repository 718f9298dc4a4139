/*
 * Lets the user pay a loan installment from a saved bank card. The loan number is typed in four
 * segments or picked from past payment logs. btnLoanDetail_OnClick then checks it with the web
 * service, and getDetails fills the counts and amounts and stores the loan number and automatic
 * payment account that the payment will use. A card is chosen from an action sheet of stored
 * cards. btn_Ok_OnClick validates the form, asks for confirmation and sends the payment, and on
 * success saves a log entry and opens its receipt page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PersianCalendarPlus;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor.Views.Xaml
{
    public partial class pgPayLoanAccelerated : ContentPage
    {
        /// <summary>
        /// Holds the error text that CheckValidation or LoanCheckValidation writes through its ref
        /// parameter; the click handlers show it only when validation returns false.
        /// </summary>
        private string _message = string.Empty;
        /// <summary>
        /// Null until a detail lookup succeeds; getDetails then stores the dotted number, for
        /// example "1234.567.12345678.01".
        /// </summary>
        public string _LoanNumber;

        public pgPayLoanAccelerated()
        {
            InitializeComponent();
            // The page binds to the shared payLoanViewModel, so values written by ChangeLabelText
            // and ChangeLoanLabelText show up through that binding.
            BindingContext = ViewModels.payLoanViewModel;
            // Starts the destination loan as the view model's current loan number.
            ViewModels.payLoanViewModel.DestinationLoanNumber = ViewModels.payLoanViewModel.LoanNumber;
            st_Main.BackgroundColor = App.TransparentBackgroundColor;

            // One recognizer is shared by st1 and st3; Menu_Clicked tells them apart by its
            // sender.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);

            btnList.Clicked += btnList_Clicked;
        }

        private string AutomaticPaymentAccountNumber = string.Empty;
        /// <summary>
        /// Replaced by cardResult when a card is tapped in the action sheet; btn_Ok_OnClick reads
        /// its number, expiry and CVV2, then blanks the expiry and CVV2.
        /// </summary>
        Card selectedCard = new Card();

        public void ActionSheet()
        {
            // The picker is built anew on each open and reads all stored cards fresh from the
            // local card store, so a card added through pgAddCards appears the next time it opens.
            var actionConfig = new ActionSheetConfig();
            actionConfig.SetDestructive("کارت جدید", () => { this.AddCards_Deposit(); });
            actionConfig.SetCancel("انصراف", () => { });
            actionConfig.Title = "کارت ها";
            List<Card> lstCard;
            using (var _cards = new Cards())
                lstCard = _cards.Card_SelectAll();
            foreach (var item in lstCard)
            {
                // Cards of the app's own bank are not offered for this payment.
                if (item.BankID != (int)CardBin.Eghtesad_Novin)
                    actionConfig.Add(" " + item.CardName + " " + Environment.NewLine + item.CardNo, () => { this.cardResult(item); });
            }

            UserDialogs.Instance.ActionSheet(actionConfig);
        }

        protected void AddCards_Deposit()
        {
            // Opens the add-card page modally; the picker is not reopened afterwards, so the user
            // taps btnList again to see the new card.
            Navigation.PushModalAsync(new pgAddCards());
        }

        public void cardResult(Card card)
        {
            // Keeps the card for the payment and shows its number on btnList, whose text
            // CheckValidation then sees as filled.
            selectedCard = card;
            btnList.Text = card.CardNo;
        }

        public void depositResult(string loanNumber)
        {
            // Spreads a dotted loan number over the four segment fields, so "1234.567.12345678.01"
            // gives "1234", "567", "12345678" and "01". The first segment is written only when the
            // split yields exactly four parts.
            string[] _seg = new string[4];
            _seg = loanNumber.Split('.');

            if (_seg.Length == 4)
            {
                en_CardSeg1.IText = _seg[0].ToString();
            }

            en_CardSeg2.IText = _seg[1].ToString();
            en_CardSeg3.IText = _seg[2].ToString();
            en_CardSeg4.IText = _seg[3].ToString();
        }

        public void ActionSheetLoan()
        {
            var actionConfig = new ActionSheetConfig();
            actionConfig.SetDestructive("انصراف", () => { });
            actionConfig.SetCancel("انتخاب", () => { });
            // Opens the pgAddCards_Deposit page modally with the argument "loan".
            Navigation.PushModalAsync(new pgAddCards_Deposit("loan"));
        }

        protected void ChangeLabelText(string Result)
        {
            // Both helpers write into the shared view model rather than to controls, so the bound
            // labels update.
            ViewModels.payLoanViewModel.AcountNumber = Result;
        }

        protected void ChangeLoanLabelText(string Result)
        {
            ViewModels.payLoanViewModel.DestinationLoanNumber = Result;
        }

        private void btnList_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception while reading cards or showing the sheet ends in a ManualLoading
                // call with no text, the same call the other handlers make once a request is done.
                this.ActionSheet();
            }
            catch (Exception)
            {
                CDialog.ManualLoading();
            }
        }

        private async void Menu_Clicked(object sender, EventArgs e)
        {
            // The sender is whichever of st1 or st3 was tapped. It drops to 20% opacity, fades
            // toward 80% over 250 ms without waiting, and pulses to 90% scale and back in two 30
            // ms steps around a point just off centre.
            StackLayout _st = (StackLayout)sender;
            _st.Opacity = 0.20;
            _st.FadeTo(0.80, 250);
            _st.AnchorX = 0.48;
            _st.AnchorY = 0.48;
            await _st.ScaleTo(0.90, 30, Easing.Linear);
            await _st.ScaleTo(1, 30, Easing.Linear);
            // st1 shows a help alert saying installments can be paid here with Shetab member
            // cards; st3 returns to the root page.
            if (_st == st1)
                await DisplayAlert("راهنما", "امکان پرداخت اقساط از طریق کارت های عضو شتاب در این صفحه وجود دارد", "تایید");
            else if (_st == st3)
                await Navigation.PopToRootAsync();
            // Opacity is restored only after the action, so st1 stays dimmed until its alert is
            // closed.
            _st.Opacity = 1;
            _st.FadeTo(1, 250);
        }

        protected async void btn_Ok_OnClick(object sender, EventArgs e)
        {
            var result = true;
            // AlertInternetConnection returning true means there is no connection, and the handler
            // stops before validation.
            if (CConnectivity.AlertInternetConnection()) return;

            if (!CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                return;
            }

            // selectedCard starts as an empty Card; CheckValidation tests btnList.Text, which
            // cardResult sets, and the card's CVV2, so a card must have been picked from the action
            // sheet since the last payment request.
            string[] _card = selectedCard.CardNo.Split('-');
            // The loan paid is the one whose details were looked up, even if the segments were
            // edited since.
            string _loanNumber = _LoanNumber;
            // The confirmation lists the owner name, the loan number, the card's four
            // dash-separated groups in reverse order, and the amount in rials. For example,
            // "1111-2222-3333-4444" is shown as "4444-3333-2222-1111". Declining returns without
            // sending anything.
            result = await DisplayAlert("تایید عملیات پرداخت", string.Format("{0}\n\n{1}{2}\n{3} {4}\n{5}{6}\n{7}{8}", "کاربر گرامی : آیا پرداخت انجام شود ؟", "- نام : ", App.depositOwnerName, "- شماره تسهیلات : ", _loanNumber, "- شماره کارت  : ", _card[3] + "-" + _card[2] + "-" + _card[1] + "-" + _card[0], "- مبلغ : ", en_Price.Text + "  ریال "), "تایید", "انصراف");

            if (result)
            {
                try
                {
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    await Task.Delay(100);
                    CRestWebService _Webservice = new CRestWebService();
                    // Expiry is sent as year then month joined, so "03" and "11" give "0311".
                    // Dashes are stripped from the card number and commas from the amount, so
                    // "1,250,000" becomes "1250000". A null email is sent as the text "Empty", and
                    // the "0" argument is always fixed.
                    var JsonResultHandler = _Webservice.NTLoan(selectedCard.ExpireYear + selectedCard.ExpireMonth, pin2Entry.Text, selectedCard.CVV2, selectedCard.CardNo.Replace("-", ""), en_Price.Text.Replace(",", ""), this.AutomaticPaymentAccountNumber, "0", en_Mail.Text != null ? en_Mail.Text : "Empty", en_Phone.Text, _loanNumber);
                    // The call has already taken its arguments, so blanking the expiry, CVV2 and
                    // second PIN here, before awaiting the result, leaves the request unchanged.
                    selectedCard.ExpireMonth = string.Empty;
                    pin2Entry.Text = string.Empty;
                    selectedCard.CVV2 = string.Empty;
                    selectedCard.ExpireYear = string.Empty;
                    var _jsonCheckReturn = await JsonResultHandler;
                    if (_jsonCheckReturn)
                    {
                        #region [INSERT L O G]

                        // Success needs both a true result and a reference number in
                        // App.NTLoanRefNum. A true result without one is handled like a failure:
                        // the second PIN is cleared and the error message is shown.
                        if (App.NTLoanRefNum != null && !string.IsNullOrEmpty(App.NTLoanRefNum))
                        {
                            Log _Log = new Log();
                            using (var _Logs = new Logs())
                            {
                                _Log.Type = 9;
                                _Log.TransactionNumber = "";
                                // The entry records the card as source, the loan number as
                                // destination, the owner, the comma-free amount, and the server
                                // reference as tracking number.
                                _Log.Source = selectedCard.CardNo;
                                _Log.Destination = _loanNumber;
                                _Log.Owner = App.depositOwnerName;
                                _Log.Price = en_Price.Text.Replace(",", "");
                                _Log.TrackingNumber = App.NTLoanRefNum;

                                DateTime _now = DateTime.Now.ToLocalTime();
                                // ReferenceNumber is just the current millisecond, 0 to 999. Time
                                // is not zero-padded, so 9:05 is stored as "9:5", and the date is
                                // stored in the Persian calendar.
                                _Log.ReferenceNumber = _now.Millisecond.ToString();
                                string _SDateTime = PerCalPlus.GregorianDateToPersian(_now);
                                _Log.Date = _SDateTime;
                                _Log.Time = _now.Hour.ToString() + ":" + _now.Minute.ToString();
                                _Log.Status = "true";
                                _Log.Description = "";
                                _Logs.Log_Insert(_Log);

                                if (!string.IsNullOrEmpty(App.NTLoanRefNum))
                                {
                                    // The receipt page gets the saved entry and this page's title.
                                    // NTLoanRefNum is cleared afterwards, so the check above needs
                                    // a fresh value on the next payment.
                                    await Navigation.PushAsync(new pgLog(_Log, Title));
                                    await Task.Delay(100);
                                    CDialog.ManualLoading();
                                    App.NTLoanRefNum = "";
                                }
                                else
                                {
                                    await Task.Delay(100);
                                    CDialog.ManualLoading();
                                }
                            }
                        }
                        else
                        {
                            pin2Entry.ResetText = false;
                            pin2Entry.IText = " ";
                            ViewModels.errorsViewModel.ShowMsg = true;
                            await Task.Delay(100);
                            CDialog.ManualLoading();
                        }

                        #endregion
                    }
                    else
                    {
                        // A false result shows the message held by errorsViewModel; the form is
                        // kept apart from the blanked card fields.
                        ViewModels.errorsViewModel.ShowMsg = true;
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                }
                catch (Exception)
                {
                    // An exception closes the loading dialog and shows an error toast; the card
                    // fields may already be blanked by then.
                    CDialog.ManualLoading();
                    CDialog.Toast(ToastEvent.Error);
                }
            }
        }

        protected async void btnLoanHistory_OnClick(object sender, EventArgs e)
        {
            try
            {
                using (var _Logs = new Logs())
                {
                    // Lists the loan numbers of earlier payments from the local log. A destination
                    // holding a comma is cut at the first comma, so "1234.567.12345678.01,x" is
                    // listed as "1234.567.12345678.01". Tapping an entry fills the segment fields
                    // through depositResult, and any exception is silently ignored.
                    var actionConfig = new ActionSheetConfig();
                    actionConfig.SetDestructive("انصراف", () => { });
                    actionConfig.Title = "سپرده ها";
                    List<Log> _lstLogs = _Logs.Log_Ac_Loan_SelectAll();
                    _lstLogs = _lstLogs.Distinct().ToList();
                    foreach (var item in _lstLogs)
                    {
                        string loanNumber = item.Destination;
                        if (loanNumber.Contains(","))
                            loanNumber = loanNumber.Split(',')[0];
                        actionConfig.Add(" " + loanNumber, () => { this.depositResult(loanNumber); });
                    }
                    UserDialogs.Instance.ActionSheet(actionConfig);
                }
            }
            catch (Exception)
            {
            }
        }

        protected async void btnLoanDetail_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (CConnectivity.AlertInternetConnection()) return;

                if (!LoanCheckValidation(ref _message))
                {
                    CDialog.Alert(_message, "خطا");
                    return;
                }

                CDialog.ManualLoading("لطفا منتظر بمانید");
                await Task.Delay(100);

                // The segments are joined with dots in field order; this same dotted form is
                // handed to getDetails and later paid.
                string loanNumber = en_CardSeg1.Text + "." + en_CardSeg2.Text + "." + en_CardSeg3.Text + "." + en_CardSeg4.Text;
                var _jsonCheckReturn = await new CRestWebService().GetWebLoanDetail(loanNumber);
                if (_jsonCheckReturn)
                {
                    // getDetails is async void, so this call is not awaited. The handler goes on
                    // to close the loading dialog and rebind while the owner-name request is still
                    // running.
                    this.getDetails(loanNumber);
                    await Task.Delay(100);
                    CDialog.ManualLoading();
                    BindingContext = ViewModels.payLoanViewModel;
                }
                else
                {
                    // A failed lookup clears the summary labels, which makes CheckValidation
                    // reject payment until a lookup succeeds.
                    this.lbl_TotalCount.Text = "";
                    this.lbl_CountOfPaid.Text = "";
                    this.lbl_CountOfUnpaid.Text = "";
                    this.lbl_TotalPaidAmount.Text = "";
                    this.lbl_TotalUnpaidAmount.Text = "";

                    await Task.Delay(100);
                    CDialog.ManualLoading();
                    CDialog.Toast(ToastEvent.Info, ViewModels.errorsViewModel._message.frContent);
                }
            }
            catch (Exception)
            {
                CDialog.ManualLoading();
                CDialog.Toast(ToastEvent.Error);
            }
        }

        public async void getDetails(string loanNumber)
        {
            // Reads App.hLoanDetails after the caller's lookup succeeded and asks for the owner
            // name of its automatic payment account; on success the name is taken from
            // App.depositOwnerName.
            var _jsonCheckReturn = await new CRestWebService().DepositOwnerName(App.hLoanDetails.automaticPaymentAccountNumber);

            if (_jsonCheckReturn)
            {
                await Task.Delay(100);
                CDialog.ManualLoading();
                this.lbl_OwnerName.Text = App.depositOwnerName;
            }
            else
            {
                await Task.Delay(100);
                CDialog.ManualLoading();
                // A failed name lookup only raises an alert; the counts and the values used for
                // payment are still filled in below.
                CDialog.Alert("اطلاعات بیشتر", ViewModels.errorsViewModel._message.frContent);
            }
            this.lbl_CountOfPaid.Text = App.hLoanDetails.CountOfPaid.ToString();
            this.lbl_CountOfUnpaid.Text = App.hLoanDetails.CountOfUnpaid.ToString();
            // The total is paid plus unpaid, so 12 and 24 give 36. Both amounts go through
            // long.Parse of their text before currency formatting.
            this.lbl_TotalCount.Text = (App.hLoanDetails.CountOfPaid + App.hLoanDetails.CountOfUnpaid).ToString();
            this.lbl_TotalPaidAmount.Text = CUtility.SetCurrency(long.Parse(App.hLoanDetails.TotalPaidAmount.ToString()));
            this.lbl_TotalUnpaidAmount.Text = CUtility.SetCurrency(long.Parse(App.hLoanDetails.TotalUnpaidAmount.ToString()));
            // This account number and its loan number are later passed to the payment call; until
            // details are loaded they stay empty.
            this.AutomaticPaymentAccountNumber = App.hLoanDetails.automaticPaymentAccountNumber;
            _LoanNumber = loanNumber;
        }

        private bool CheckValidation(ref string message)
        {
            try
            {
                // The checks run in this order, and the first failure sets the message: loan
                // segments, a loaded loan, email, phone, amount, card, then second PIN.
                if (string.IsNullOrEmpty(en_CardSeg1.Text) || string.IsNullOrEmpty(en_CardSeg2.Text) || string.IsNullOrEmpty(en_CardSeg3.Text) || string.IsNullOrEmpty(en_CardSeg4.Text))
                {
                    message = "کاربر گرامی :شماره تسهیلات خود را وارد کنید";
                    return false;
                }
                // An empty total count means no detail lookup has succeeded since the labels were
                // last cleared.
                if (string.IsNullOrEmpty(lbl_TotalCount.Text))
                {
                    message = "کاربر گرامی :شماره تسهیلات وارد شده صحیح نمی باشد";
                    return false;
                }
                // Email is optional, but if given it must contain both "@" and ".".
                if (string.IsNullOrEmpty(en_Mail.Text))
                {
                }
                else
                {
                    if (!en_Mail.Text.Contains("@") || !en_Mail.Text.Contains("."))
                    {
                        message = "کاربر گرامی :ایمیل وارد شده صحیح نمی باشد";
                        return false;
                    }
                }
                if (string.IsNullOrEmpty(en_Phone.Text))
                {
                    message = "کاربر گرامی :شماره تلفن خود را وارد کنید ";
                    return false;
                }
                else
                {
                    // The phone needs at least 11 characters; longer input passes.
                    if (en_Phone.Text.Length < 11)
                    {
                        message = "کاربر گرامی :شماره تلفن وارد شده صحیح نمی باشد ";
                        return false;
                    }
                }
                if (string.IsNullOrEmpty(en_Price.Text))
                {
                    message = "کاربر گرامی :مبلغ  را وارد کنید ";
                    return false;
                }
                if (string.IsNullOrEmpty(en_Price.Text))
                {
                    message = "کاربر گرامی :مبلغ  را وارد کنید ";
                    return false;
                }
                // The card's CVV2 is wiped after each payment request, so a retry needs the card
                // picked again.
                if (string.IsNullOrEmpty(btnList.Text) || string.IsNullOrEmpty(selectedCard.CVV2))
                {
                    message = "کاربر گرامی :کارت را انتخاب کنید ";
                    return false;
                }
                if (string.IsNullOrEmpty(pin2Entry.Text))
                {
                    message = "کاربر گرامی :رمز دوم را وارد کنید ";
                    return false;
                }
                return true;
            }
            catch
            {
                // Any exception during the checks yields a generic invalid-input message.
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }

        private bool LoanCheckValidation(ref string message)
        {
            try
            {
                // Used before a detail lookup; it checks only that all four segments are filled,
                // not their lengths.
                if (string.IsNullOrEmpty(en_CardSeg1.Text) || string.IsNullOrEmpty(en_CardSeg2.Text) || string.IsNullOrEmpty(en_CardSeg3.Text) || string.IsNullOrEmpty(en_CardSeg4.Text))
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

        public void emptyForm()
        {
            // Clears the form: ResetText is set before a single space is written into each entry.
            // The summary labels are emptied, so CheckValidation again requires a lookup.
            // btnList's text is cleared, so a card must be chosen again.
            en_CardSeg1.ResetText = true;
            en_CardSeg1.ResetText = false;
            en_CardSeg2.ResetText = false;
            en_CardSeg3.ResetText = false;
            en_CardSeg4.ResetText = false;

            en_CardSeg1.IText = " ";
            en_CardSeg2.IText = " ";
            en_CardSeg3.IText = " ";
            en_CardSeg4.IText = " ";
            this.lbl_TotalCount.Text = "";
            this.lbl_CountOfPaid.Text = "";
            this.lbl_CountOfUnpaid.Text = "";
            this.lbl_TotalPaidAmount.Text = "";
            this.lbl_TotalUnpaidAmount.Text = "";
            en_Mail.ResetText = false;
            en_Phone.ResetText = false;
            en_Price.ResetText = false;
            pin2Entry.ResetText = false;

            en_Mail.IText = " ";
            en_Phone.IText = " ";
            en_Price.IText = " ";
            pin2Entry.IText = " ";
            btnList.Text = string.Empty;
        }
        private void en_CardSeg1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var _txt = (AdvEntry)sender;
            // Focus moves on once a segment reaches exactly 4, 3, 8 and 2 characters in turn, and
            // the last segment hands focus to btnLoanDetail.
            if (_txt.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg2.Focus();
            }
        }

        private void en_CardSeg2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var _txt = (AdvEntry)sender;
            if (_txt.Text.ToCharArray().Count() == 3)
            {
                en_CardSeg3.Focus();
            }
        }

        private void en_CardSeg3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var _txt = (AdvEntry)sender;
            if (_txt.Text.ToCharArray().Count() == 8)
            {
                en_CardSeg4.Focus();
            }
        }

        private void en_CardSeg4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var _txt = (AdvEntry)sender;
            if (_txt.Text.ToCharArray().Count() == 2)
            {
                btnLoanDetail.Focus();
            }
        }

        protected override async void OnAppearing()
        {
            // Adds nothing beyond the base page behaviour.
            base.OnAppearing();
        }
    }
}
