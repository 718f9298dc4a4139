/*
 * Lets the user transfer money from the current card to another card, picked either from their own
 * saved cards or from saved cards of other people. The page binds to the shared transfer-cards
 * view model, and the radio handlers and action sheet write the destination card into it. The
 * transfer button checks connectivity, validates the inputs, asks for confirmation and calls the
 * card-transfer web service. On success it stores a transfer log and opens the log page; on
 * failure it sets the shared errors view model to show its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PersianCalendarPlus;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgTransferCards : ContentPage
    {

        List<string> strArray = new List<string>();
		#region Fields
		 string _message = string.Empty;
        #endregion

		#region Ctor
        public pgTransferCards()
        {
            InitializeComponent();
		    // The destination card and the values sent to the web service (expiry date, CVV2) are
		    // read from this shared view model, not from local fields.
		    BindingContext = ViewModels.transferCardsViewModel;        
            radio_btn_MyCards.Click += radio_btn_MyCards_Click;
            radio_btn_OtherCards.Click += radio_btn_OtherCards_Click;
            stSelectOperation.BackgroundColor = App.RadioBackgroundColor;
            st_Main.BackgroundColor = App.TransparentBackgroundColor;

            var tap = new TapGestureRecognizer();
            // One recognizer serves both st1 and st3, so Menu_Clicked tells them apart by the
            // sender.
            tap.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);
        }
        #endregion

        #region ActionSheet
        public void ActionSheet()
        {
            var sheetConfig = new ActionSheetConfig();
            if (radio_btn_MyCards.IsChecked == true)
            {
                sheetConfig.Title = "کارت های  من";
                sheetConfig.SetDestructive("انصراف");
                sheetConfig.SetCancel("انتخاب");
                List<Card> cardsList;
                using (var accessor = new Cards())
                {
                    // The source card is left out of the list: its code is passed with dashes
                    // stripped so it matches the stored card numbers.
                    cardsList = accessor.Card_SelectAllExcept(ViewModels.transferCardsViewModel.CardCode.Replace("-", ""));
                }
                strArray.Clear();
                foreach (Card item in cardsList)
                {
                    // Only cards whose BankID equals the Eghtesad_Novin CardBin value are offered;
                    // other saved cards are skipped silently.
                    if (item.BankID == (int)CardBin.Eghtesad_Novin)
                        sheetConfig.Add("( " + item.CardName + " )" + item.CardNo, () => ChangeLabelText(item.CardNo.ToString()));
                }
                UserDialogs.Instance.ActionSheet(sheetConfig);
            }
            else if (radio_btn_OtherCards.IsChecked == true)
            {
                sheetConfig.Title = "کارت های  دیگران";
                List<OtherCard> list;
                using (var accessor = new OtherCards())
                {
                    list = accessor.OtherCard_SelectAll();
                }
                foreach (OtherCard item in list)
                {
                    sheetConfig.Add("( " + item.CardName + " )" + Environment.NewLine + item.Code, () => ChangeLabelText(item.Code.ToString()));
                }
                sheetConfig.SetDestructive("انصراف");
                // The cancel button of this sheet opens the add-card page in "card" mode instead
                // of just closing it.
                sheetConfig.SetCancel("کارت جدید", () => AddCards_Deposit());
                UserDialogs.Instance.ActionSheet(sheetConfig);
            }
        }
        #endregion

        /// <summary>
        /// Picking an entry in either action sheet writes the chosen number to the view model, and
        /// the destination button text follows from that.
        /// </summary>
        protected void ChangeLabelText(string Result)
        {
            ViewModels.transferCardsViewModel.DestinationCardCode = Result;
        }

        protected void AddCards_Deposit()
        {
            Navigation.PushModalAsync(new pgAddCards_Deposit("card"));
        }

        #region Validation
        /// <summary>
        /// Checks run in order and the first failure sets the message and returns false. A null
        /// destination button text throws in ToLower and ends in the generic message from the catch
        /// block.
        /// </summary>
        private bool CheckValidation(ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(en_Amount.Text))
                {
                    message = "کاربر گرامی : فیلد مبلغ را وارد کنید";
                    return false;
                }
                // Thousands separators are removed before parsing, so "1,000,000" is accepted as
                // 1000000.
                if (!decimal.TryParse(en_Amount.Text.Replace(",", ""), out _))
                {
                    message = "کاربر گرامی : مبلغ وارد شده صحیح نمی باشد";
                    return false;
                }

                if (string.IsNullOrEmpty(en_InternetPin.Text))
                {
                    message = "کاربر گرامی : فیلد رمز اینترنتی را وارد کنید";
                    return false;
                }
                // The placeholder that the radio and button handlers store as the destination
                // contains this word, so validation fails until a real card has been chosen.
                if (btn_DestinationCardNo.Text.ToLower().Replace(" ", "").Contains("کارت"))
                {
                    message = "کاربر گرامی : کارت مقصد را انتخاب کنید";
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

        #region Menu_Clicked
        async void Menu_Clicked(object sender, EventArgs e)
        {
            // The cast holds because only st1 and st3 carry the tap recognizer.
            var stack = (StackLayout)sender;
            stack.Opacity = 0.2;
            // FadeTo is not awaited, so the fade runs at the same time as the two scale steps
            // below.
            stack.FadeTo(0.8,250);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);
            if (stack == st1)
            {
                await DisplayAlert("راهنما", "انتقال", "تایید");
            }
            else if (stack == st3)
            {
                await Navigation.PopToRootAsync();
            }
            stack.Opacity = 1;
            stack.FadeTo(1);
        }
        #endregion

        #region radio_btn_OtherCards_Click
        void radio_btn_OtherCards_Click(object sender, EventArgs e)
        {
            // Both radio handlers and both button handlers keep exactly one option checked and
            // reset the destination to its placeholder, so a card picked from one list is not kept
            // after switching to the other.
            radio_btn_MyCards.IsChecked = false;
            radio_btn_OtherCards.IsChecked = true;
            ViewModels.transferCardsViewModel.DestinationCardCode = "کارت مقصد";
        }
        #endregion

        #region radio_btn_MyCards_Click
        void radio_btn_MyCards_Click(object sender, EventArgs e)
        {
            radio_btn_MyCards.IsChecked = true;
            radio_btn_OtherCards.IsChecked = false;
            ViewModels.transferCardsViewModel.DestinationCardCode = "کارت مقصد";
        }
        #endregion

        #region btn_MyCards_OnClick
        protected void btn_MyCards_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyCards.IsChecked = true;
            radio_btn_OtherCards.IsChecked = false;
            ViewModels.transferCardsViewModel.DestinationCardCode = "کارت مقصد";
        }
        #endregion

        #region btn_OtherCards_OnClick
        protected void btn_OtherCards_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyCards.IsChecked = false;
            radio_btn_OtherCards.IsChecked = true;
            ViewModels.transferCardsViewModel.DestinationCardCode = "کارت مقصد";
        }
        #endregion

        #region btn_DestinationDeposit_OnClick
        protected void btn_DestinationDeposit_OnClick(object sender, EventArgs e)
        {
          ActionSheet();
        }
        #endregion

        #region btn_Transfer_OnClick
        protected async void btn_Transfer_OnClick(object sender, EventArgs e)
        {
            // The transfer goes ahead only when AlertInternetConnection returns false.
            if (!CConnectivity.AlertInternetConnection())
            {
                if (CheckValidation(ref _message))
                {
                    // The four dash-separated groups of each card number are shown in reverse
                    // order, so "1111-2222-3333-4444" is displayed as "4444-3333-2222-1111". Both
                    // texts must have at least four groups, and only the first four are used.
                    var confirmation = await DisplayAlert("تایید عملیات پرداخت", string.Format("{0}\n\n{1}{2}\n{3} {4}\n{5}{6}", "کاربر گرامی : آیا انتقال انجام شود ؟", "-  کارت مبدا : ", lbl_CardsNumber.Text.Split('-')[3] + "-" + lbl_CardsNumber.Text.Split('-')[2] + "-" + lbl_CardsNumber.Text.Split('-')[1] + "-" + lbl_CardsNumber.Text.Split('-')[0], "-  کارت مقصد  : ", btn_DestinationCardNo.Text.Split('-')[3] + "-" + btn_DestinationCardNo.Text.Split('-')[2] + "-" + btn_DestinationCardNo.Text.Split('-')[1] + "-" + btn_DestinationCardNo.Text.Split('-')[0], "- مبلغ : ", en_Amount.Text + "  ریال "), "تایید", "انصراف");                    
                    if (confirmation == true)
                    {
                        CDialog.ManualLoading("لطفا منتظر بمانید");
                        // Awaiting the short delay yields to the UI thread after the loading
                        // dialog is requested and before the web call starts.
                        await Task.Delay(100);
                        // Call web service
                        var result = await new CRestWebService().CardTransfer(decimal.Parse(en_Amount.Text.Replace(",", "")), btn_DestinationCardNo.Text.Replace("-", ""), ViewModels.transferCardsViewModel.ExpDate, lbl_CardsNumber.Text.Replace("-", ""), en_InternetPin.Text, ViewModels.transferCardsViewModel.CVV2);
                        if (result)
                        {
                            var log = new Log();
                            // The tracking number is taken from the shared errors view model's
                            // message content after a successful call.
                            var trackingNumber = ViewModels.errorsViewModel.message.enContent;
                            using (var accessor = new Logs())
                            {
                                log.Type = (int)LogType.CardTransfer;
                                log.TransactionNumber = "";
                                log.Source = lbl_CardsNumber.Text;
                                log.Destination = btn_DestinationCardNo.Text;
                                log.Owner = "";
                                log.Price = en_Amount.Text.Replace(",", "");
                                log.TrackingNumber = trackingNumber;
                                log.ReferenceNumber = "";
                                var now = DateTime.Now;
                                var localTime = now.ToLocalTime();
                                log.Date = PerCalPlus.GregorianDateToPersian(localTime);
                                // Hour and minute are not zero-padded, so 9:05 is stored as "9:5".
                                log.Time = (localTime.Hour).ToString() + ":" + (localTime.Minute).ToString();
                                log.Status = "true";
                                log.Description = "";


                                // The log is inserted before navigation, so the log page receives
                                // a record that has already been saved.
                                accessor.Log_Insert(log);
                            }
                            await Navigation.PushAsync(new pgLog(log,Title));
                            await Task.Delay(100);

                            // The loading dialog is closed only after the log page has been
                            // pushed.
                            CDialog.ManualLoading(null);
                        }
                        else
                        {
                            // On failure nothing is logged; the errors view model is told to show
                            // its message and the loading dialog is closed.
                            ViewModels.errorsViewModel.ShowMsg = true;
                            await Task.Delay(100);
                            CDialog.ManualLoading(null);
                        }

                    }
                }
                else
                {
                    // Shows the message from the first validation check that failed.
                    CDialog.Alert(_message, "خطا");
                }
            }
        }
        #endregion


    }
}
