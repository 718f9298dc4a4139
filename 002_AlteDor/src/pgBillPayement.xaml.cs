/*
 * Runs a utility-bill payment screen. The user enters or scans a bill ID and payment ID, picks a
 * saved card from an action sheet, types a second PIN and confirms the payment. Typed edits and
 * scans read the same digit positions of a 26-character barcode to show the bill type, logo and
 * amount, and that step also stores the amount in price. btnSend_OnClick validates the form and
 * calls the bill payment web service with the selected card and price. When a reference number
 * comes back, it writes a log entry, opens its receipt page and clears the form.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using PersianCalendarPlus;
using Acr.UserDialogs;

namespace AlteDor
{
    public partial class pgBillPayement : ContentPage
    {
        #region global

        /// <summary>
        /// Wires the input events, caps the bill ID at 13 characters and attaches one tap
        /// recognizer to both st1 and st3, so Menu_Clicked tells them apart by sender.
        /// </summary>
        public pgBillPayement()
        {
            InitializeComponent();

            #region eventHandler
            btnList.Clicked += btnList_Clicked;
            BillID.TextChanged += BillID_TextChanged;
            PaymentID.TextChanged += PaymentID_TextChanged;
            #endregion

            #region code
            // 13 is the full bill ID length; BillID_TextChanged moves focus on when this length is
            // reached.
            BillID.MaxLength = 13;
            stCard.BackgroundColor = App.TransparentBackgroundColor;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Menu_Clicked(s, e);
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);
            #endregion

        }

        #endregion

        #region data
        /// <summary>
        /// Filled by CheckValidation through ref and shown by btnSend_OnClick when validation
        /// fails.
        /// </summary>
        private string _message = string.Empty;
        /// <summary>
        /// Replaced by cardResult when a card is picked; its expiry, CVV2 and number are sent with
        /// the payment.
        /// </summary>
        private Card selectedCard = new Card();
        private List<string> strArray = new List<string>();
        #endregion

        #region method
        /// <summary>
        /// check input for valid data
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckValidation(ref string message)
        {
            // Fields are checked in a fixed order (bill ID, payment ID, card, second PIN), and
            // checking stops at the first empty one, so only one message is reported; the card
            // check reads btnList text because cardResult writes the chosen card number there.
            try
            {
                if (String.IsNullOrEmpty(this.BillID.Text))
                {
                    message = "کاربر گرامی :  شناسه قبض را وارد  کنید";
                    return false;
                }
                if (String.IsNullOrEmpty(this.PaymentID.Text))
                {
                    message = "کاربر گرامی : شناسه پرداخت را وارد کنید";
                    return false;
                }

                if (String.IsNullOrEmpty(this.btnList.Text))
                {
                    message = "کاربر گرامی :  کارت را انتخاب  کنید";
                    return false;
                }
                if (String.IsNullOrEmpty(this.pin2Entry.Text))
                {
                    message = "کاربر گرامی : رمز دوم را وارد کنید";
                    return false;
                }

                return true;
            }
            catch
            {
                // Any exception during the checks yields a generic invalid-input message and
                // false.
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }

        /// <summary>
        /// به دست اوردن نوع قبض
        /// </summary>
        /// <param name="BillType"></param>
        /// <returns></returns>
        private string GetBillType(int BillType)
        {
            string _type = "";
            // The type digit from barcode index 11 maps 1 to water, 2 to electricity, 3 to gas, 4
            // to landline, 5 to mobile and 6 to municipality, and any other digit to a generic
            // other; the result is prefixed with the word for bill.
            switch (BillType)
            {
                case 1:
                    _type = "آب";
                    break;
                case 2:
                    _type = "برق";
                    break;
                case 3:
                    _type = "گاز";
                    break;
                case 4:
                    _type = "تلفن ثابت";
                    break;
                case 5:
                    _type = "تلفن همراه";
                    break;
                case 6:
                    _type = "شهرداری";
                    break;
                default:
                    _type = "سایر";
                    break;
            }
            return " قبض " + _type;
        }
        /// <summary>
        /// بدست آوردن لوگو قبض
        /// </summary>
        /// <param name="BillType"></param>
        /// <returns></returns>
        private string GetBillLogo(int BillType)
        {
            string _Logo = "";
            // Uses the same digit mapping as GetBillType to pick an icon file; unknown digits give
            // an empty source, so no logo is shown.
            switch (BillType)
            {
                case 1:
                    _Logo = "ic_bill_ab.png";
                    break;
                case 2:
                    _Logo = "ic_bill_bargh.png";
                    break;
                case 3:
                    _Logo = "ic_bill_gaaz.png";
                    break;
                case 4:
                    _Logo = "ic_bill_mokhaberat.png";
                    break;
                case 5:
                    _Logo = "ic_bill_hamrah.png";
                    break;
                case 6:
                    _Logo = "ic_bill_shahrdari.png";
                    break;
                default:
                    _Logo = "";
                    break;
            }
            return _Logo;
        }
        /// <summary>
        /// Last amount computed by GetPayment, as a digit string in rials; btnSend_OnClick sends
        /// and logs it, so it reflects the most recent text change or scan.
        /// </summary>
        public string price = string.Empty;
        /// <summary>
        ///  به دست اوردن مبلغ قبض
        /// </summary>
        /// <param name="BillPayment"></param>
        /// <returns></returns>
        private string GetPayment(string BillPayment)
        {
            // The six barcode digits hold the amount in thousands: leading zeros are dropped and
            // three zeros appended, so "000125" becomes "125000", and all zeros give "000", which
            // parses to 0.
            string _Payment = BillPayment.TrimStart(new Char[] { '0' }) + "000";
            price = _Payment;
            // The returned text is appended to the bill type label, with the amount formatted by
            // CUtility.SetCurrency.
            return " به مبلغ : " + (CUtility.SetCurrency(long.Parse(_Payment))) + " ریال ";
        }
        /// <summary>
        /// تولید شماره بارکد
        /// </summary>
        /// <param name="billId"></param>
        /// <param name="paymentId"></param>
        /// <returns></returns>
        private string generateBarcode(string billId, string paymentId)
        {
            // Rebuilds the 26-character barcode layout from typed values by placing zeros between
            // the IDs; a 10-digit bill ID and an 8-digit payment ID get 8 zeros, and if the two
            // already exceed 26 characters the count is negative and no zeros are added.
            int _zeroCount = 26 - (billId.Length + paymentId.Length);
            string _fakeZero = string.Empty;
            for (int i = 0; i < _zeroCount; i++)
            {
                _fakeZero = _fakeZero + "0";
            }
            return billId + _fakeZero + paymentId;
        }
        public void ActionSheet()
        {
            // The picker offers a new-card entry that opens pgAddCards modally, a cancel entry,
            // and one entry per stored card showing its name above its number.
            var actionConfig = new ActionSheetConfig();
            actionConfig.SetDestructive("کارت جدید", AddCards_Deposit);
            actionConfig.SetCancel("انصراف", null);
            actionConfig.Title = "کارت ها";
            List<Card> listcard;
            using (Cards _cardObj = new Cards())
            {
                listcard = _cardObj.Card_SelectAll();
            }
            foreach (var item in listcard)
            {
                // When logged in, every stored card is offered; otherwise cards of the
                // Eghtesad_Novin bank are left out.
                if (ViewModels.appViewModel.LoginStatus)
                    actionConfig.Add(" " + item.CardName + " " + Environment.NewLine + item.CardNo, () => cardResult(item));
                else if (item.BankID != (int)CardBin.Eghtesad_Novin)
                    actionConfig.Add(" " + item.CardName + " " + Environment.NewLine + item.CardNo, () => cardResult(item));

            }
            UserDialogs.Instance.ActionSheet(actionConfig);
        }
        protected void AddCards_Deposit()
        {
            this.Navigation.PushModalAsync(new pgAddCards());
        }
        public void cardResult(Card card)
        {
            // The card number shown on btnList is what CheckValidation treats as proof that a card
            // was chosen.
            this.selectedCard = card;
            btnList.Text = card.CardNo;
        }

        public void emptyForm()
        {
            // Clears the card label and bill type text, and writes a single space into each
            // entry's IText after turning its ResetText off.
            this.btnList.Text = string.Empty;
            this.lblBillType.Text = "";
            this.pin2Entry.ResetText = false;
            this.BillID.ResetText = false;
            this.PaymentID.ResetText = false;
            this.pin2Entry.IText = " ";
            this.BillID.IText = " ";
            this.PaymentID.IText = " ";
        }

        #endregion
        #region Event

        private async void btnList_Clicked(object sender, EventArgs e)
        {
            try
            {
                ActionSheet();
            }
            catch (Exception)
            {
                // If opening the sheet throws, this makes the same null call used after a payment
                // to end the loading dialog.
                CDialog.ManualLoading(null);
            }
        }
        private async void Menu_Clicked(object sender, EventArgs e)
        {
            //start animation
            var stack = (StackLayout)sender;
            // Dims the tapped stack and starts an unawaited fade while it scales to 0.9 and back
            // over 30 ms each, around a point just off its center.
            stack.Opacity = 0.2;
            stack.FadeTo(0.8, 250);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);

            // st1 shows the help text; st3 pops back to the first page.
            if (stack == st1)
                await DisplayAlert("راهنما", "در این صفحه با وارد کردن شناسه قبض و شناسه پرداخت و یا با استفاده از بارکدخوان پرداخت قبض های آب، برق، گاز، تلفن ثابت و همراه و شهرداری امکان پذیر می باشد", "تایید");
            else if (stack == st3)
                await this.Navigation.PopToRootAsync();// بازگشت به صفحه اول

            //end Animation
            stack.Opacity = 1;
            // Restores full opacity once the chosen action has finished.
            stack.FadeTo(1, 250);
        }
        protected async void btnSend_OnClick(object sender, EventArgs e)
        {
            // The payment continues only when AlertInternetConnection returns false.
            if (!CConnectivity.AlertInternetConnection())
            {
                if (this.CheckValidation(ref _message))
                {
                    // A card without a CVV2 cannot be used; the user is told to enter it from the
                    // card services on the main page.
                    if (this.selectedCard.CVV2 == string.Empty)
                    {
                        CDialog.Alert("کاربر گرامی از صفحه اصلی در بخش خدمات کارت CVV2 کارت انتخاب شده را وارد نمایید", "توجه");
                    }
                    else
                    {
                        // The confirmation names the bill type and amount currently shown in
                        // lblBillType.
                        var result = await this.DisplayAlert("پرداخت", "آیا مایل به پرداخت " + lblBillType.Text + "   هستید؟", "تایید", "انصراف");

                        if (result == true)
                        {
                            // Shows a waiting dialog; each outcome below closes it with
                            // ManualLoading(null).
                            CDialog.ManualLoading("لطفا منتظر بمانید");
                            await Task.Delay(100);

                            // The expiry is sent as year followed by month, the card number
                            // without dashes, and the amount from price as last set by GetPayment.
                            if (await new CRestWebService().billPay(ViewModels.appViewModel.LoginStatus,
                           this.selectedCard.ExpireYear + this.selectedCard.ExpireMonth, this.pin2Entry.Text, this.selectedCard.CVV2,
                           this.selectedCard.CardNo.Replace("-", ""), this.price, this.BillID.Text, this.PaymentID.Text))
                            {
                                // A successful call counts as paid only when App.billRefNum holds
                                // a reference number; otherwise the error view model is told to
                                // show its message and the second PIN is cleared.
                                if (App.billRefNum != null && !String.IsNullOrEmpty(App.billRefNum))
                                {
                                    using (Logs LogsObj = new Logs())
                                    {
                                        Log oLog = new Log();
                                        // Type 5 marks a bill payment; the reference number is
                                        // stored as TrackingNumber and the bill and payment IDs go
                                        // into the description.
                                        oLog.Type = 5; //5 = bill ref
                                        oLog.TransactionNumber = "0";
                                        oLog.Source = "";
                                        oLog.Destination = App.hTransaction.DepositNumber;
                                        oLog.Owner = "";
                                        oLog.Price = this.price;
                                        oLog.TrackingNumber = App.billRefNum;
                                        oLog.ReferenceNumber = "";
                                        var now = DateTime.Now;
                                        var dateTime = now.ToLocalTime();
                                        // The date is stored in the Persian calendar; the time is
                                        // hour and minute without padding, so 9:05 becomes "9:5".
                                        var shamsiDate = PerCalPlus.GregorianDateToPersian(dateTime);
                                        oLog.Date = shamsiDate;
                                        oLog.Time = dateTime.Hour.ToString() + ":" + dateTime.Minute.ToString();
                                        oLog.Status = "true";
                                        oLog.Description = "شناسه قبض : " + BillID.Text + "\nشناسه پرداخت : " + PaymentID.Text;
                                        LogsObj.Log_Insert(oLog);
                                        if (!String.IsNullOrEmpty(App.billRefNum))
                                        {
                                            // Opens the receipt page for the new entry, then
                                            // clears App.billRefNum so a later payment does not
                                            // reuse this reference.
                                            await Navigation.PushAsync(new pgLog(oLog, this.Title));
                                            await Task.Delay(100);
                                            CDialog.ManualLoading(null);
                                            App.billRefNum = "";
                                        }
                                        else
                                        {
                                            await Task.Delay(100);

                                            CDialog.ManualLoading(null);
                                        }
                                    }
                                    // The form, including the second PIN, is cleared only after a
                                    // logged payment.
                                    emptyForm();
                                }
                                else
                                {
                                    ViewModels.errorsViewModel.ShowMsg = true;
                                    await Task.Delay(100);
                                    CDialog.ManualLoading(null);
                                    this.pin2Entry.ResetText = false;
                                    this.pin2Entry.IText = " ";
                                }
                            }
                            else
                            {
                                // When the service call fails, the error view model shows its
                                // message and the form keeps its values.
                                ViewModels.errorsViewModel.ShowMsg = true;
                                await Task.Delay(100);
                                CDialog.ManualLoading(null);
                            }
                        }}
                }
                else
                {
                    CDialog.Alert(_message, "خطا");

                }
            }
        }
        private async void btnScan_OnClick(object sender, EventArgs e)
        {
            string aScanResult = "";
            // Any exception from the scanner or the parsing below is caught and dropped without a
            // message.
            try
            {
                #region  scan Id and payment 
                ///
                /// بارکدی که از بیرون گرفته می شود از دو بخش شماره دارایی یا شماره قبض و شماره پرداخت تشکیل شده است 
                /// شماره دارایی یا شماره قبض 13 رقمی و شماره پرداخت 12 رقمی می باشد
                /// شماره پرداخت را باید رقم از سمت راست قبض از بارکد را برداریم
                /// 
                aScanResult = await DependencyService.Get<IScanner>().Scan();
                // Only a 26-character scan is accepted; any other length shows an invalid barcode
                // alert.
                if (aScanResult.Length == 26)
                {
                    // Characters 0 to 12 form the bill ID and 14 to 25 the payment ID, each with
                    // leading zeros removed; the character at index 13 is not read.
                    this.BillID.IText = aScanResult.Substring(0, 13);
                    this.BillID.IText = this.BillID.Text.TrimStart(new Char[] { '0' });
                    this.PaymentID.IText = aScanResult.Substring(14, 12);
                    this.PaymentID.IText = this.PaymentID.IText.TrimStart(new Char[] { '0' });
                    // The type digit at index 11 and the amount digits 15 to 20 come from the raw
                    // scan, the same positions PaymentID_TextChanged reads from its padded
                    // barcode.
                    this.lblBillType.Text = GetBillType(int.Parse(aScanResult.Substring(11, 1))) + GetPayment(aScanResult.Substring(15, 6));
                    this.imgLogo.Source = GetBillLogo(int.Parse(aScanResult.Substring(11, 1)));
                }
                else
                {
                    CDialog.Alert("کاربر گرامی : بارکد وارد شده صحیح نمی باشد", "پرداخت قبض");
                }
                #endregion
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// on text chaned
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BillID_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Moves focus to the payment ID once 13 characters, a full bill ID, have been typed.
            if (this.BillID.Text != "" && e.NewTextValue.Length == 13)
            {
                this.PaymentID.Focus();
            }
        }
        private void PaymentID_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each payment ID edit rebuilds the padded barcode and refreshes the type, logo and
            // price, so the amount sent follows the last typed payment ID.
            string barcode = generateBarcode(this.BillID.Text, e.NewTextValue);
            this.lblBillType.Text = GetBillType(int.Parse(barcode.Substring(11, 1))) + GetPayment(barcode.Substring(15, 6));
            this.imgLogo.Source = GetBillLogo(int.Parse(barcode.Substring(11, 1)));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
