/*
 * A payment page that moves money from a saved card to a deposit number typed in four segments.
 * The user first checks the deposit with btn_check_Clicked, which looks up the owner's name
 * through DepositOwnerName and shows it in lbl_Name. The user then picks a card from ActionSheet,
 * and cardResult stores it in selectedCard. btn_Ok_OnClick runs CheckValidation, asks for
 * confirmation, calls NTLoan, then wipes the card's expiry and CVV2 and, on success, logs the
 * transfer and opens pgLog. Changing any segment clears lbl_Name, so a new check must come before
 * a payment can pass validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor.Views.Xaml
{
    public partial class pgTransferDepositAccelerated : ContentPage
    {
        public string _LoanNumber;

        public  pgTransferDepositAccelerated()
        {
            InitializeComponent();
            st_Main.BackgroundColor = App.TransparentBackgroundColor;

            // A single recognizer is shared by st1 and st3, and Menu_Clicked tells them apart by
            // comparing the sender.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => { Menu_Clicked(s, e); };
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);
            btnList.Clicked += btnList_Clicked;

            btn_check.Clicked += btn_check_Clicked;
        }

        /// <summary>
        /// Fills the four segment entries from a dash-joined number, such as a Destination stored
        /// in the transfer log. Input that does not split into exactly four parts, such as "12-34",
        /// leaves the form unchanged.
        /// </summary>
        public void depositResult(string depositNumber)
        {
            var segments = depositNumber.Split('-');

            if (segments.Length == 4)
            {
                en_CardSeg1.IText = segments[0].ToString();
                en_CardSeg2.IText = segments[1].ToString();
                en_CardSeg3.IText = segments[2].ToString();
                en_CardSeg4.IText = segments[3].ToString();
            }
        }

        /// <summary>
        /// Builds the card picker from every stored card except those whose BankID matches the
        /// CardBin value in the check below. The destructive button opens the add-card page and the
        /// cancel button just closes the sheet.
        /// </summary>
        public void ActionSheet()
        {
            var action = new ActionSheetConfig()
            {

            }.SetDestructive("کارت جدید", () => AddCards_Deposit())
            .SetCancel("انصراف");
            action.Title = "کارت ها";

            List<Card> cards;
            using (var client = new Cards())
            {
                cards = client.Card_SelectAll();
            }

            foreach (var item in cards)
            {
                if (item.BankID != (int)CardBin.Eghtesad_Novin)
                {
                    // In C# each foreach iteration captures its own item, so each option passes
                    // its own card to cardResult. The label is the card name, then a line break,
                    // then the card number.
                    action.Add(" " + item.CardName + " " + Environment.NewLine + item.CardNo, () => cardResult(item));
                }

            }


            UserDialogs.Instance.ActionSheet(action);

        }

        protected void AddCards_Deposit()
        {

            Navigation.PushModalAsync(new pgAddCards());

        }

        /// <summary>
        /// Sets both values that CheckValidation reads for the card: btnList.Text and, through
        /// selectedCard, the CVV2.
        /// </summary>
        public void cardResult(Card card)
        {

            selectedCard = card;

            btnList.Text = card.CardNo;

        }


        /// <summary>
        /// Replaced only by cardResult; btn_Ok_OnClick blanks its expiry and CVV2 after each
        /// request.
        /// </summary>
        Card selectedCard = new Card();

        /// <summary>
        /// Shared buffer that the validation methods fill through ref before the caller shows it in
        /// an alert.
        /// </summary>
        string _message = string.Empty;

        /// <summary>
        /// The checks run in a fixed order and the first failure sets the message: checked owner
        /// name, the four segments, optional email, phone, amount, card, then second PIN. Any
        /// exception gives a generic error message instead.
        /// </summary>
        bool CheckValidation(ref string message)
        {
            try
            {


                // The owner name label is filled only by a successful lookup in btn_check_Clicked
                // and cleared when a segment changes, so an empty label means the account number
                // shown was not checked or was rejected.
                if (string.IsNullOrEmpty(lbl_Name.Text))
                {
                    message = "کاربر گرامی :شماره سپرده وارد شده معتبر نمی باشد";
                    return false;
                }

                if (string.IsNullOrWhiteSpace(en_CardSeg1.Text) || string.IsNullOrWhiteSpace(en_CardSeg2.Text) || string.IsNullOrWhiteSpace(en_CardSeg3.Text) || string.IsNullOrWhiteSpace(en_CardSeg4.Text))
                {
                    message = "کاربر گرامی :شماره سپرده  را وارد کنید";
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(en_Mail.Text))
                {
                    // The email only has to contain both an '@' and a '.', in any order; for
                    // example "a.b@c" passes.
                    if (!en_Mail.Text.Contains("@") || !en_Mail.Text.Contains(".") )
                    {
                        message = "کاربر گرامی :ایمیل وارد شده صحیح نمی باشد";
                        return false;
                    }

                }

              
                    // The phone must be non-empty and at least 11 characters; nothing checks for
                    // digits. A blank " " left by emptyForm passes the first test but fails on
                    // length, since 1 < 11.
                    if (string.IsNullOrEmpty(en_Phone.Text))
                    {
                        message = "کاربر گرامی :شماره تلفن خود را وارد کنید ";
                        return false;
                    }
                    else if (en_Phone.Text.Length < 11)
                    {
                        message = "کاربر گرامی :شماره تلفن وارد شده صحیح نمی باشد ";
                        return false;
                    }
                
                // A blank " " left by emptyForm counts as empty here.
                if (string.IsNullOrWhiteSpace(en_Price.Text))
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

                if (string.IsNullOrWhiteSpace(pin2Entry.Text))
                {
                    message = "کاربر گرامی :رمز دوم را وارد کنید ";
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
        /// Used only before the owner lookup, so it checks just that all four segments are filled.
        /// </summary>
        bool DepositCheckValidation(ref string message)
        {
            try
            {

                if (string.IsNullOrWhiteSpace(en_CardSeg1.Text) || string.IsNullOrWhiteSpace(en_CardSeg2.Text) || string.IsNullOrWhiteSpace(en_CardSeg3.Text) || string.IsNullOrWhiteSpace(en_CardSeg4.Text))
                {
                    message = "کاربر گرامی :شماره سپرده  را وارد کنید";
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
        /// Lists destinations from the transfer log, and picking one fills the segments through
        /// depositResult. Any exception, from reading the log or from showing the sheet, is
        /// swallowed, so no sheet appears.
        /// </summary>
        async protected void btnDepositHistory_OnClick(object sender, EventArgs e)
        {
            try
            {
                using (var logs = new Logs())
                {
                    var action = new ActionSheetConfig()
                    {

                    }.SetDestructive("انصراف");
                    action.Title = "سپرده ها";

                    var _Logs = logs.Log_Ac_transfer_SelectAll();



                    _Logs = _Logs.Distinct().ToList();

                    foreach (var item in _Logs)
                    {
                        action.Add(" " +  item.Destination, () => depositResult(item.Destination));
                    }
                    UserDialogs.Instance.ActionSheet(action);
                }

              
            }

            catch (Exception) { }

        }

        public void getDetails(string loanNumber)
        {


            var DepositNumbers = loanNumber.Split(',');


        }

        /// <summary>
        /// Blanks every input and lbl_Name. The cleared owner name forces a new deposit check, and
        /// the empty btnList.Text makes CheckValidation ask for a card again.
        /// </summary>
        public void emptyForm()
        {
            en_CardSeg1.ResetText = true;
            en_CardSeg1.ResetText = false;
            en_CardSeg2.ResetText = false;
            en_CardSeg3.ResetText = false;
            en_CardSeg4.ResetText = false;

            // A single space is written instead of an empty string, so the text changes and the
            // field is cleared; the checks in CheckValidation count a blank field as empty.
            en_CardSeg1.IText = " ";
            en_CardSeg2.IText = " ";
            en_CardSeg3.IText = " ";
            en_CardSeg4.IText = " ";
            lbl_Name.Text = string.Empty;

            en_Mail.ResetText = false;
            en_Phone.ResetText = false;
            en_Price.ResetText = false;
            pin2Entry.ResetText = false;

            en_Mail.IText =" " ;
            en_Phone.IText =" " ;
            en_Price.IText =" " ;
            pin2Entry.IText =" " ;

            btnList.Text = string.Empty;
           
        }

        /// <summary>
        /// If loading the cards or showing the sheet throws, the handler only makes the no-argument
        /// ManualLoading call.
        /// </summary>
        public void btnList_Clicked(Object sender, EventArgs e)
        {
            try
            {
                ActionSheet();
            }
            catch (Exception)
            {
                CDialog.ManualLoading();

            }
        }


        /// <summary>
        /// Press animation: the view drops to 0.2 opacity, fades back, and scales to 0.9 and back
        /// to 1 in 30 ms steps. Then st1 shows the help alert and st3 returns to the root page. The
        /// cast assumes the sender is a StackLayout, which holds for st1 and st3, the two views
        /// this handler is attached to.
        /// </summary>
        private async void Menu_Clicked(object sender, EventArgs e)
        {
            var view = (StackLayout)sender;

            view.Opacity = 0.2;
            view.FadeTo(0.8, 250);

            view.AnchorX = 0.48;
            view.AnchorY = 0.48;
            await view.ScaleTo(0.9, 30, Easing.Linear);
            await view.ScaleTo(1, 30, Easing.Linear);

            if (view == st1)
                await DisplayAlert("راهنما", "امکان انتقال وجه از طریق کارت های عضو شتاب در این صفحه فراهم شده است", "تایید");




            else if (view == st3)

                await Navigation.PopToRootAsync();



            view.Opacity = 1;
            view.FadeTo(1, 250);
        }


        /// <summary>
        /// The whole payment runs only when AlertInternetConnection returns false. Any exception
        /// inside, including a card number that does not split into four parts, ends in the catch
        /// below.
        /// </summary>
        async protected void btn_Ok_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (!CConnectivity.AlertInternetConnection())
                {




                    if (!CheckValidation(ref _message))
                    {
                        CDialog.Alert(_message, "خطا");
                        return;
                    }


                    // selectedCard starts as an empty Card, and CheckValidation checks btnList.Text
                    // and the card's CVV2, so this relies on cardResult having set both together.
                    var CardInfo = selectedCard.CardNo.Split('-');

                    // The segments are shown in reverse order in the confirmation, while
                    // depositNumber keeps entry order and is what gets sent. For segments A, B, C,
                    // D the dialog shows D-C-B-A and the service receives A-B-C-D. The card number
                    // is reversed the same way for display.
                    string deposit = en_CardSeg4.Text + "-" + en_CardSeg3.Text + "-" + en_CardSeg2.Text + "-" + en_CardSeg1.Text;
                    string depositNumber = en_CardSeg1.Text + "-" + en_CardSeg2.Text + "-" + en_CardSeg3.Text + "-" + en_CardSeg4.Text;
                   
                    bool confirm = await DisplayAlert("تایید عملیات انتقال",
                         string.Format("{0}\n\n{1}{2}\n{3} {4}\n{5}{6}",
                          "کاربر گرامی : آیا انتقال وجه انجام شود ؟",
                          "- شماره سپرده  : ", deposit,
                          "- شماره کارت : ", CardInfo[3] + "-" + CardInfo[2] + "-" + CardInfo[1] + "-" + CardInfo[0],
                          "- مبلغ : ", en_Price.Text + "  ریال "), "تایید", "انصراف");


                    if (confirm)
                   {


                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        // A short pause after the loading message is shown; the same 100 ms delay
                        // comes before each later ManualLoading call.
                        await System.Threading.Tasks.Task.Delay(100);

               


                        // send to controller
                        var webService = new CRestWebService();
                        // Year and month are joined in that order, so "03" and "11" become "0311".
                        // The source card drops its dashes, and the amount drops its commas, so
                        // "1,500,000" becomes "1500000". A null email is sent as "Empty".
                        var cardExpDate = selectedCard.ExpireYear + selectedCard.ExpireMonth;
                        var pin2 = pin2Entry.Text;
                        var cvv2 = selectedCard.CVV2;
                        var source = selectedCard.CardNo.Replace("-", "");
                        var amount = en_Price.Text.Replace(",", "");
                        var destination = depositNumber;
                        var top = "1";
                        var email = en_Mail.Text != null ? en_Mail.Text : "Empty";
                        var mobile = en_Phone.Text;
                        var checkHaseLoan = "1";
                        // The request starts before the secrets are cleared, but its string
                        // arguments are already evaluated, so clearing the fields does not change
                        // what was passed. The clearing happens whether or not the call succeeds.
                        Task<bool> preAccelerateTask = webService.NTLoan(cardExpDate, pin2, cvv2, source, amount, destination, top, email,mobile, checkHaseLoan);
                        // After this the selected card no longer carries expiry or CVV2; another
                        // payment needs the card picked again.
                        selectedCard.ExpireMonth = string.Empty;
                        pin2Entry.Text = string.Empty;
                        selectedCard.CVV2 = string.Empty;
                        selectedCard.ExpireYear = string.Empty;

       
                        // Success needs both a true result and a non-empty App.NTLoanRefNum read
                        // after the call; otherwise the error path runs.
                        if (await preAccelerateTask)
                        {
                            
                                if (App.NTLoanRefNum != null && !string.IsNullOrEmpty(App.NTLoanRefNum))
                                {
                                    var _Log = new Log();
                                    using (Logs _Logs = new Logs())
                                    {




                                        // The log keeps the card number with dashes and the
                                        // destination in entry order, so btnDepositHistory can
                                        // later refill the segments from it.
                                        _Log.Type = (int)LogType.DepositNT;
                                        _Log.TransactionNumber = "";
                                        _Log.Source = selectedCard.CardNo;
                                        _Log.Destination = destination;
                                        _Log.Owner = "";
                                        _Log.Price = en_Price.Text.Replace(",", "");
                                        _Log.TrackingNumber = App.NTLoanRefNum;
                                        // This is only the millisecond part of the current time, a
                                        // value from 0 to 999.
                                        _Log.ReferenceNumber = DateTime.Now.ToLocalTime().Millisecond.ToString();
                                        var date = DateTime.Now.ToLocalTime();
                                        string perDate = PersianCalendarPlus.PerCalPlus.GregorianDateToPersian(date);
                                        _Log.Date = perDate;
                                        // Hour and minute are not zero-padded, so 9:05 is stored
                                        // as "9:5".
                                        _Log.Time = date.Hour + ":" + date.Minute;
                                        _Log.Status = "true";
                                        _Log.Description = "";


                                        _Logs.Log_Insert(_Log);


                                        if (!string.IsNullOrEmpty(App.NTLoanRefNum))
                                        {

                                            await Navigation.PushAsync(new pgLog(_Log, Title));
                                            await System.Threading.Tasks.Task.Delay(100);
                                            CDialog.ManualLoading();
                                            // The reference is reset after use so that a later
                                            // payment's check reads only a value set by its own
                                            // call.
                                            App.NTLoanRefNum = "";
                                        }
                                        else
                                        {
                                            await System.Threading.Tasks.Task.Delay(100);
                                            CDialog.ManualLoading();
                                        }
                                    }

                                }
                                else
                                {

                                    // On this failure the handler sets errorsViewModel.ShowMsg and
                                    // makes the no-argument ManualLoading call, with no log
                                    // written.
                                    ViewModels.errorsViewModel.ShowMsg = true;
                                    await System.Threading.Tasks.Task.Delay(100);
                                    CDialog.ManualLoading();


                                }
                       
                          




                        }
                        else
                        {
                                pin2Entry.ResetText = false;
                                pin2Entry.IText = " ";
                            ViewModels.errorsViewModel.ShowMsg = true;
                            await System.Threading.Tasks.Task.Delay(100);
                            CDialog.ManualLoading();
                        }
                    }

                }
            }
            catch (Exception)
            {
                // Any exception in the payment flow ends only with the no-argument ManualLoading
                // call.
                CDialog.ManualLoading();
      
            

        }

        }

        protected override void OnAppearing() { base.OnAppearing(); }

        /// <summary>
        /// Each segment change clears the checked owner name. Focus moves on when a segment reaches
        /// exactly its length: 4 for the first, 3 for the second and 10 for the third. The fourth
        /// has no length limit.
        /// </summary>
        void en_CardSeg1_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {

            var entry = (AdvEntry)sender;
            lbl_Name.Text = string.Empty;
            if (entry.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg2.Focus();
            }

        }



        void en_CardSeg2_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {

            var entry = (AdvEntry)sender;
            lbl_Name.Text = string.Empty;

            if (entry.Text.ToCharArray().Count() == 3)
            {
                en_CardSeg3.Focus();
            }

        }

        void en_CardSeg3_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var entry = (AdvEntry)sender;
            lbl_Name.Text = string.Empty;
            if (entry.Text.ToCharArray().Count() == 10)
            {
                en_CardSeg4.Focus();
            }

        }

        void en_CardSeg4_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            lbl_Name.Text = string.Empty;
        }



        /// <summary>
        /// Looks up the owner of the typed deposit number. On success the name goes into lbl_Name,
        /// which CheckValidation requires, and App.depositOwnerName is emptied so a later lookup
        /// cannot show a stale name.
        /// </summary>
        async void btn_check_Clicked(object sender, EventArgs e)
        {
            if (!CConnectivity.AlertInternetConnection())
            {



                if (!DepositCheckValidation(ref _message))
                {
                    CDialog.Alert(_message, "خطا");
                    return;
                }
                CDialog.ManualLoading("لطفا منتظر بمانید");
                await System.Threading.Tasks.Task.Delay(100);

                // send to controller
                var webService = new CRestWebService();

                // Joined in entry order, the same form btn_Ok_OnClick sends as the destination, so
                // the checked number matches the one paid to.
                string depositNumber = en_CardSeg1.Text + "-" + en_CardSeg2.Text + "-" + en_CardSeg3.Text + "-" + en_CardSeg4.Text;
                if (await webService.DepositOwnerName(depositNumber))
                {

                    lbl_Name.Text = App.depositOwnerName;
                    App.depositOwnerName = String.Empty;
                    await System.Threading.Tasks.Task.Delay(100);
                    CDialog.ManualLoading();






                }
                else
                {



                    // A failed lookup leaves the label empty, which blocks payment, and shows the
                    // service's error text as a toast.
                    lbl_Name.Text = string.Empty;


                    await System.Threading.Tasks.Task.Delay(100);
                    CDialog.ManualLoading();
                    CDialog.Toast(ToastEvent.Info, ViewModels.errorsViewModel._message.frContent);

                }



            }

        }
    }




}
