/*
 * Runs a page for buying mobile top-up charge with a saved bank card. The user picks a card from a
 * sheet loaded from the local card store, picks an amount from a fixed list, and types a mobile
 * number and second PIN. Ok_Clicked then checks connectivity, runs CheckValidation, asks for
 * confirmation and calls the TopUp web service. A success that leaves a reference number in
 * App.topUpRefNum is logged and opens the log page. selectedCard is shared state: cardResult sets
 * it, and CheckValidation and Ok_Clicked read it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using PersianCalendarPlus;
using static AlteDor.ViewModels;
namespace AlteDor
{
    public partial class pgBuyCreditTopUp : ContentPage
    {
        #region Fields
        /// <summary>
        /// Starts as an empty Card so CheckValidation can read its properties before any card is
        /// picked, without a null test.
        /// </summary>
        private Card selectedCard = new Card();
        string _message = string.Empty;
        /// <summary>
        /// Amounts are shown with a rial suffix in the confirmation text; ChargePicker_Clicked
        /// rebuilds the same four values on each click.
        /// </summary>
        string[] charges = new string[] { "10000", "20000", "50000", "100000" };
        #endregion
        #region Constructor
        public pgBuyCreditTopUp()
        {
            InitializeComponent();
            this.ChargePicker.Clicked += ChargePicker_Clicked;
            this.btnList.Clicked += btnList_Clicked;

            this.stCard.BackgroundColor = App.TransparentBackgroundColor;

            TapGestureRecognizer Menu_Tap = new TapGestureRecognizer();
            Menu_Tap.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };

            st1.GestureRecognizers.Add(Menu_Tap);
            st3.GestureRecognizers.Add(Menu_Tap);


        }
        #endregion
        #region Methods
        /// <summary>
        /// Checks run in a fixed order and the first failure sets message and returns false, so the
        /// user sees one problem at a time. An exception in any check is reported with a general
        /// invalid-input message.
        /// </summary>
        private bool CheckValidation(ref string message)
        {
            try
            {
                // A card counts as chosen only if the button text splits into at least four
                // dash-separated groups and a card object with a number and CVV2 was picked (the
                // CVV2 is wiped after each request); Ok_Clicked relies on this for cardInfo[0..3].
                if (string.IsNullOrEmpty(btnList.Text) || btnList.Text.Split(new char[] { '-' }).Length < 4 || string.IsNullOrEmpty(selectedCard.CardNo) || string.IsNullOrEmpty(selectedCard.CVV2))
                {
                    message = "کاربر گرامی : کارت را انتخاب کنید";
                    return false;
                }
                if (string.IsNullOrEmpty(ChargePicker.Text))
                {
                    message = "کاربر گرامی : مبلغ شارژ  را انتخاب کنید";
                    return false;
                }
                if (string.IsNullOrEmpty(MobileNumberEntry.Text))
                {
                    message = "کاربر گرامی : شماره همراه را وارد کنید";
                    return false;
                }
                // Only the length is checked: a 10-character number is rejected, while 11 or more
                // characters pass whatever they contain.
                if (MobileNumberEntry.Text.Length < 11)
                {
                    message = "کاربر گرامی : شماره همراه وارد شده صحیح نمی باشد";
                    return false;
                }
                if (string.IsNullOrEmpty(pin2Entry.Text))
                {
                    message = "کاربر گرامی : رمز دوم را وارد کنید";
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
        public void chargeActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();
            config.Title = title;
            config.SetCancel("انصراف");
            // The foreach variable is captured once per iteration, so each option writes its own
            // amount into ChargePicker.
            foreach (var item in items)
                config.Add(item, () => chargeResult(item));

            UserDialogs.Instance.ActionSheet(config);
        }
        public void chargeResult(string str)
        {
            ChargePicker.Text = str;
        }
        /// <summary>
        /// Keeps the card object itself, so the wipe of CVV2 and expiry in Ok_Clicked changes this
        /// same instance and blocks another request until a card is chosen again.
        /// </summary>
        public void cardResult(Card card)
        {
            selectedCard = card;
            btnList.Text = card.CardNo;
        }
        public void ActionSheet()
        {
            var config = new ActionSheetConfig();
            config.SetDestructive("کارت جدید", () => AddCards_Deposit());
            config.SetCancel("انصراف");
            config.Title = "کارت ها";

            List<Card> cardslist;
            // The card list is read afresh each time the sheet opens, and the store is disposed as
            // soon as the list is read.
            using (Cards cards = new Cards())
            {
                cardslist = cards.Card_SelectAll();
            }
            foreach (var item in cardslist)
            {
               // Cards whose BankID is Eghtesad_Novin are not offered for top-up.
               if(item.BankID != (int)CardBin.Eghtesad_Novin)
                config.Add(" " + item.CardName + " " + Environment.NewLine + item.CardNo, () => cardResult(item));
            }

            UserDialogs.Instance.ActionSheet(config);

        }
        protected void AddCards_Deposit()
        {
            Navigation.PushModalAsync(new pgAddCards());
        }
        /// <summary>
        /// Clears the visible card and amount but leaves selectedCard as it is. Validation still
        /// fails afterwards, because btnList.Text is empty.
        /// </summary>
        public void emptyForm()
        {
            btnList.Text = string.Empty;
            ChargePicker.Text = string.Empty;
            MobileNumberEntry.ResetText = false;
            pin2Entry.ResetText = false;

            MobileNumberEntry.IText = " ";
            pin2Entry.IText = " ";
        }
        #endregion

        #region Events
        /// <summary>
        /// Plays a short press animation, then st1 shows the help text and st3 returns to the root
        /// page. Opacity is set back to 1 afterwards.
        /// </summary>
        async void Menu_Clicked(object sender, EventArgs e)
        {
            var view = (StackLayout)sender;
            view.Opacity = 0.2;
            view.FadeTo(0.8, 250);
            view.AnchorX = 0.48;
            view.AnchorY = 0.48;
            await view.ScaleTo(0.9, 30, Easing.Linear);
            await view.ScaleTo(1, 30, Easing.Linear);
            if (view == st1)
                await DisplayAlert("راهنما", "برای انجام عملیات شارژ  به ترتیب کارت مورد نظر ، مبلغ شارژ ، شماره موبایلی که قصد شارژ کردن آن را دارید وارد کرده و  در انتها دکمه تایید را فشار دهید", "تایید");
            else if (view == st3)
                await Navigation.PopToRootAsync();

            view.Opacity = 1;
            view.FadeTo(1, 250);
        }

        public async void Ok_Clicked(object sender, EventArgs e)
        {
            // A true result from the connectivity check ends the handler before validation.
            if (CConnectivity.AlertInternetConnection())
                return;
            if (!CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                return;
            }

            // The confirmation shows the dash groups in reverse order: "1111-2222-3333-4444" is
            // displayed as "4444-3333-2222-1111".
            var cardInfo = btnList.Text.Split(new char[] { '-' });
            bool answer = await this.DisplayAlert("تایید عملیات پرداخت", string.Format("{0}\n\n{1}{2}\n{3} {4}\n{5}{6}", "کاربر گرامی : آیا خرید شارژ انجام شود ؟", "- شماره کارت : ", cardInfo[3] + "-" + cardInfo[2] + "-" + cardInfo[1] + "-" + cardInfo[0], "- شماره همراه : ", MobileNumberEntry.Text, "- مبلغ : ", ChargePicker.Text + "  ریال "), "تایید", "انصراف");
            if (answer)
            {
                CDialog.ManualLoading("لطفا منتظر بمانید");
                // Yields briefly after showing the loading dialog before the request starts.
                await Task.Delay(100);
                // The arguments are read before the wipe below, so clearing them does not affect
                // this request. Expiry is year followed by month, e.g. "03" + "11" gives "0311",
                // and dashes are removed from the card number.
                Task<bool> task_topup = new CRestWebService().TopUp(selectedCard.ExpireYear + selectedCard.ExpireMonth, pin2Entry.Text, selectedCard.CVV2,
                  selectedCard.CardNo.Replace("-", ""), ChargePicker.Text, MobileNumberEntry.Text);

                // Expiry, CVV2 and second PIN are wiped from the in-memory card and the entry
                // whether the call succeeds or fails, so another request needs the card picked
                // again.
                selectedCard.ExpireMonth = string.Empty;
                pin2Entry.Text = string.Empty;
                selectedCard.CVV2 = string.Empty;
                selectedCard.ExpireYear = string.Empty;

                if (await task_topup)
                {
                    // Success needs both a true result and a non-empty reference number; a true
                    // result without one goes to the error branch.
                    if (App.topUpRefNum != null && !string.IsNullOrEmpty(App.topUpRefNum))
                    {
                        Log log = new Log();
                        using (Logs logs = new Logs())
                        {
                            log.Type = (int)LogType.Topup;
                            log.TransactionNumber = "";
                            log.Source = btnList.Text;
                            log.Destination = "";
                            log.Owner = MobileNumberEntry.Text;
                            log.Price = ChargePicker.Text;
                            log.TrackingNumber = App.topUpRefNum;
                            log.ReferenceNumber = "";
                            // The date is stored in the Persian calendar. The time is not
                            // zero-padded, so 9:05 is written as "9:5".
                            var currentdate = DateTime.Now;
                            var localnow = currentdate.ToLocalTime();
                            string date_string = PerCalPlus.GregorianDateToPersian(localnow);
                            log.Date = date_string;
                            log.Time = localnow.Hour.ToString() + ":" + localnow.Minute.ToString();
                            log.Status = "true";
                            log.Description = "شماره پیگیری -" + App.topUpRefNum;
                            logs.Log_Insert(log);
                        }

                        // Clears the reference number so a later top-up cannot reuse it.
                        App.topUpRefNum = "";
                        await Navigation.PushAsync(new pgLog(log, this.Title));
                        await Task.Delay(100);
                        // ManualLoading is called without text on each path after the request
                        // ends.
                        CDialog.ManualLoading();
                    }
                    else
                    {
                        // Sets the error view model's ShowMsg flag, then resets the PIN entry
                        // through ResetText and IText, the same pair emptyForm uses.
                        errorsViewModel.ShowMsg = true;
                        await Task.Delay(100);
                        pin2Entry.ResetText = false;
                        pin2Entry.IText = " ";
                        CDialog.ManualLoading();
                    }

                }
                else
                {
                    errorsViewModel.ShowMsg = true;
                    await Task.Delay(100);
                    pin2Entry.ResetText = false;
                    // Unlike the branch above, this one also sets the PIN entry to password mode
                    // and uses an empty IText.
                    pin2Entry.IsPassword = true;
                    pin2Entry.IText = "";
                    CDialog.ManualLoading();
                }
            }
        }
        void ChargePicker_Clicked(object sender, EventArgs e)
        {
            charges = new string[] { "10000", "20000", "50000", "100000" };
            chargeActionSheet("انتخاب شارژ", charges);
        }

        async void btnList_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Any exception while building the card sheet, such as a failure reading the
                // store, is caught and followed by a ManualLoading call.
                ActionSheet();
            }
            catch (Exception)
            {
                CDialog.ManualLoading();
            }
        }
        #endregion
    }
}
