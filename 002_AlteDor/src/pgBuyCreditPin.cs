/*
 * Buys a charge PIN with a stored card: the user picks a card from the local card list, picks a
 * charge type, enters a second password and confirms. Charge types come from the local SimServices
 * store and are refreshed from the web service in OnAppearing. The chosen card object and the
 * chosen charge's ServiceID are kept in fields that the action-sheet callbacks set and Ok_Clicked
 * reads. Ok_Clicked validates the inputs, asks for confirmation, calls PinCharge, and on success
 * writes a log entry and opens pgLog. App.pinChargeRefNum carries the returned PIN from the web
 * call to this page.
 */
using Acr.UserDialogs;
using AlteDor.BLL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PersianCalendarPlus;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlteDor
{
    public class pgBuyCreditPin : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Rebuilt from the titles in simChargeTypes on each ChargePicker click.
        /// </summary>
        string[] names;
        Xamarin.Forms.StackLayout stCard;
        ButtonDropDown btnList;
        ButtonDropDown ChargePicker;
        AdvEntry pin2Entry;
        ButtonFa Ok;
        LabelFa PinNumberLabel;
        Xamarin.Forms.StackLayout st_buttom;
        Xamarin.Forms.StackLayout st1;
        Xamarin.Forms.StackLayout st3;

        /// <summary>
        /// Starts as an empty Card so Ok_Clicked can read its CVV2 before any card is chosen;
        /// cardResult replaces it.
        /// </summary>
        Card selectedCard = new Card();
        /// <summary>
        /// Filled through ref by CheckValidation with the text of the first rule that fails.
        /// </summary>
        string _message = string.Empty;
        /// <summary>
        /// Set by SimChargeResult; it stays empty when the chosen title has no match.
        /// </summary>
        string selectedServiceID = string.Empty;
        List<SimChargeType> simChargeTypes = new List<SimChargeType>();
        public pgBuyCreditPin()
        {
            // Must run before the handlers below are attached, since the fields stay null until
            // FindByName fills them.
            InitializeComponent();
            ChargePicker.Clicked += ChargePicker_Clicked;
            btnList.Clicked += btnList_Clicked;
            stCard.BackgroundColor = App.TransparentBackgroundColor;



            // One recognizer is shared by st1 and st3; Menu_Clicked tells them apart by the
            // sender.
            var Menu_tap = new TapGestureRecognizer();
            Menu_tap.Tapped += (s, e) => Menu_Clicked(s, e);
            st1.GestureRecognizers.Add(Menu_tap);
            st3.GestureRecognizers.Add(Menu_tap);





            // Loads the stored list synchronously so the charge picker has items even before
            // OnAppearing refreshes it.
            using (SimServices sim = new SimServices())
            {
                simChargeTypes = sim.SimServices_SelectAll();
            }
        }

        /// <summary>
        /// Loads the XAML and binds named elements to fields; a name missing from the XAML leaves
        /// its field null.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(pgBuyCreditPin));
            stCard = this.FindByName<Xamarin.Forms.StackLayout>("stCard");
            btnList = this.FindByName<ButtonDropDown>("btnList");
            ChargePicker = this.FindByName<ButtonDropDown>("ChargePicker");
            pin2Entry = this.FindByName<AdvEntry>("pin2Entry");
            Ok = this.FindByName<ButtonFa>("Ok");
            PinNumberLabel = this.FindByName<LabelFa>("PinNumberLabel");
            st_buttom = this.FindByName<Xamarin.Forms.StackLayout>("st_buttom");
            st1 = this.FindByName<Xamarin.Forms.StackLayout>("st1");
            st3 = this.FindByName<Xamarin.Forms.StackLayout>("st3");
        }
        #region method


        /// <summary>
        /// Checks card, then charge amount, then second password, and returns false with the
        /// message of the first one that is empty; any exception gives a generic message instead.
        /// </summary>
        private bool CheckValidation(ref string message)
        {
            try
            {


                if (string.IsNullOrEmpty(btnList.Text))
                {
                    message = "کاربر گرامی :  کارت را انتخاب  کنید";
                    return false;
                }
                if (string.IsNullOrEmpty(ChargePicker.Text))
                {
                    message = "کاربر گرامی : مبلغ شارژ  را انتخاب کنید";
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
        #endregion
        #region action sheet




        /// <summary>
        /// Each entry's closure captures its own loop item, so tapping an entry passes that exact
        /// title to SimChargeResult.
        /// </summary>
        public void chargeActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();


            config.SetDestructive("انصراف", null);

            config.Title = title;


            foreach (var item in items)
            {
                config.Add(item, () => SimChargeResult(item));

            }

            UserDialogs.Instance.ActionSheet(config);
        }
        /// <summary>
        /// Unlike SimChargeResult, only sets the shown text and leaves selectedServiceID as it was.
        /// </summary>
        public void chargeResult(string str)
        {

            ChargePicker.Text = str;
        }


        public void SimChargeResult(string str)
        {

            ChargePicker.Text = str;
            selectedServiceID = getServiceCode(str);

        }
        /// <summary>
        /// Linear search on an exact, case-sensitive Title match; with duplicate titles the first
        /// wins, and an unknown title returns "".
        /// </summary>
        public string getServiceCode(string name)
        {

            for (int i = 0; i < simChargeTypes.Count; i++)
            {
                if (simChargeTypes[i].Title.Equals(name))
                {

                    return simChargeTypes[i].ServiceID;
                }
            }
            return "";
        }


        #endregion
        public void cardResult(Card card)
        {
            selectedCard = card;
            btnList.Text = card.CardNo;
        }


        /// <summary>
        /// Reads the cards from the Cards store on every call, so a card added through pgAddCards
        /// shows up the next time the sheet opens.
        /// </summary>
        public void ActionSheet()
        {


            var config = new ActionSheetConfig();





            config.SetDestructive("کارت جدید", AddCards_Deposit);
            config.SetCancel("انصراف", null);
            config.Title = "کارت ها";

            List<Card> cards;
            using (Cards db = new Cards())
            {
                cards = db.Card_SelectAll();
            }
            foreach (var item in cards)
            {
                // Only cards whose BankID equals CardBin.Eghtesad_Novin are offered; each label is
                // the card name, a line break, then the card number.
                if (item.BankID == (int)CardBin.Eghtesad_Novin)
                {
                    config.Add(" " + item.CardName + " " + Environment.NewLine + item.CardNo, () => cardResult(item));
                }
            }





            UserDialogs.Instance.ActionSheet(config);

        }
        #region add cards


        /// <summary>
        /// The modal push is not awaited, so this returns before pgAddCards is shown.
        /// </summary>
        protected void AddCards_Deposit()
        {

            Navigation.PushModalAsync(new pgAddCards());
        }

        #endregion
        /// <summary>
        /// Clears the shown selections and resets the password entry, but selectedCard and
        /// selectedServiceID keep their values.
        /// </summary>
        public void emptyForm()
        {
            btnList.Text = string.Empty;
            ChargePicker.Text = string.Empty;

            ///// clear password

            pin2Entry.ResetText = false;

            pin2Entry.IText = " ";


        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The request starts before the version check so it runs meanwhile, but it is only
            // awaited when the check returns false.
            var chargeTypesTask = new CRestWebService().GetSimCardChargeType();


            using (Versions versions = new Versions())
            {
                var check = versions.Version_check_SimCardChargeTypes();
                if (!check)
                {
                    var result = await chargeTypesTask;
                    // On success the downloaded App.SimChargeTypeList is saved to the store and
                    // the version flag is set, so later visits skip the wait.
                    if (result)
                    {
                        using (SimServices sim = new SimServices())
                        {
                            sim.SimChargeType_UpdateAll(App.SimChargeTypeList);
                            simChargeTypes = sim.SimServices_SelectAll();
                        }
                        using (Versions ver = new Versions())
                        {
                            ver.Version_Update_ByID((int)DTO.Version.TbVersion.SimCardChargeTypes, true);
                        }
                    }



                }
                // Whatever branch ran, the list is reloaded from the store and then replaced by
                // App.SimChargeTypeList, so the in-memory App list is the final value.
                using (SimServices sim = new SimServices())
                {
                    simChargeTypes = sim.SimServices_SelectAll();
                }
                simChargeTypes = App.SimChargeTypeList;
            }
        }

        #region events
        private async void Menu_Clicked(object sender, EventArgs e)
        {

            var stMenu = (StackLayout)sender;



            // The fades are not awaited, so they run alongside the two 30 ms scale steps (0.9,
            // then back to 1).
            stMenu.Opacity = 0.2;

            stMenu.FadeTo(0.8, 250);
            stMenu.AnchorX = 0.48;
            stMenu.AnchorY = 0.48;
            await stMenu.ScaleTo(0.9, 30, Easing.Linear);
            await stMenu.ScaleTo(1, 30, Easing.Linear);

            // st1 shows a help alert; st3 returns to the root page.
            if (stMenu == st1)
            {
                await DisplayAlert("راهنما", "برای انجام عملیات شارژ  به ترتیب کارت مورد نظر ، مبلغ شارژ ، شماره موبایلی که قصد شارژ کردن آن را دارید وارد کرده و  در انتها دکمه تایید را فشار دهید", "تایید");
            }
            else if (stMenu == st3)
            {

                await Navigation.PopToRootAsync();

            }

            // Runs after the alert is closed or the navigation finishes.
            stMenu.Opacity = 1;
            stMenu.FadeTo(1, 250);


        }
           private  async void btnList_Clicked(object sender, EventArgs e)
        {
            try
            {
                ActionSheet();
            }
            catch (Exception)
            {
                // If building the sheet throws, for example while reading the Cards store, the
                // loading dialog is dismissed.
                CDialog.ManualLoading(null);
            }
        }

        private void ChargePicker_Clicked(object sender, EventArgs e)



        {
          
            names = new String[simChargeTypes.Count];
            for (int i = 0; i < simChargeTypes.Count; i++)
            {
                names[i] = simChargeTypes[i].Title;
            }

            // An empty type list shows an alert instead of an empty sheet.
            if (names.Length > 0)
            {
                chargeActionSheet("انتخاب شارژ", names);
            }
            else 
                DisplayAlert(null, "هیچ نوع شارژی تعریف نشده است", "تایید");


        }


        public async void Ok_Clicked(object sender, EventArgs e)
        {




            // Goes on only when AlertInternetConnection returns false.
            if (!CConnectivity.AlertInternetConnection())
            {

                if (CheckValidation(ref _message))
                {
                    // A card without a stored CVV2 is rejected before any confirmation is shown.
                    if (string.IsNullOrEmpty( selectedCard.CVV2))
                        CDialog.Alert("لطفا شماره CVV2 کارت خود را از قسمت خدمات کارت اصلاح نمایید", "خطا");
                    else
                    {





                        // The card text is split on dashes and shown with its groups reversed,
                        // e.g. "1111-2222-3333-4444" is shown as "4444-3333-2222-1111".
                        string[] info = btnList.Text.Split('-');
                        bool confirmed = await this.DisplayAlert("تایید عملیات پرداخت", string.Format("{0}\n\n{1}{2}\n{3}{4}",              "کاربر گرامی : آیا خرید شارژ انجام شود ؟",                 "- شماره کارت : ",    info[3] + "-" + info[2] + "-" + info[1] + "-" + info[0],                "- مبلغ : ",  ChargePicker.Text),        "تایید", "انصراف");
                        if (confirmed)
                        {

                            CDialog.ManualLoading("لطفا منتظر بمانید");
                            await Task.Delay(100);

                            // Expiry is year followed by month, e.g. "03" and "11" give "0311";
                            // dashes are stripped from the card number.
                            var pinChargeTask = new CRestWebService().PinCharge(selectedCard.ExpireYear +selectedCard.ExpireMonth,pin2Entry.Text, selectedCard.CVV2, selectedCard.CardNo.Replace("-", ""), selectedServiceID);
                          
                            
                                 // The call already holds its string arguments, so clearing these
                                 // does not affect it; afterwards a retry with the same card
                                 // object stops at the CVV2 check until the card is chosen again.
                                 selectedCard.ExpireMonth = string.Empty;
                           
                                 pin2Entry.Text = string.Empty;
                                 selectedCard.CVV2 = string.Empty;
                                 selectedCard.ExpireYear = string.Empty;
                            
                            if (await pinChargeTask )
                            {
                                // A true result counts as success only if a reference number came
                                // back; otherwise the same error path as a failed call runs.
                                if (App.pinChargeRefNum != null && !string.IsNullOrEmpty(App.pinChargeRefNum))
                                {
                                    PinNumberLabel.Text = App.pinChargeRefNum;



                                    Log log = new Log();
                                    using (Logs logs = new Logs())
                                    {
                                        log.Type = (int)LogType.BuyPin;
                                        log.TransactionNumber = "";

                                        log.Source = btnList.Text;
                                        log.Destination = "";
                                        log.Owner = "";
                                        log.Price = ChargePicker.Text;
                                        log.TrackingNumber = "";
                                        log.ReferenceNumber = "";
                                        // The date is stored in the Persian calendar; minutes are
                                        // not zero-padded, so 9:05 is stored as "9:5".
                                        System.DateTime now = System.DateTime.Now.ToLocalTime();
                                        string ConvertDate = PerCalPlus.GregorianDateToPersian(now);
                                        log.Date = ConvertDate;
                                        log.Time = now.Hour.ToString() + ":" + now.Minute;
                                        log.Status = "true";
                                        log.Description = "شماره پین :" + App.pinChargeRefNum;

                                        logs.Log_Insert(log);

                                    }

                                    // pgLog receives the new entry and this page's Title.
                                    await Navigation.PushAsync(new pgLog(log,Title));
                                    await Task.Delay(100);
                                   

                                    CDialog.ManualLoading(null);

                                    // Cleared so a later purchase cannot show this PIN again.
                                    App.pinChargeRefNum = "";

                                }
                                else
                                {
                                  
                                    // Shows the error message through the shared view model, then
                                    // dismisses the loading dialog and resets the password entry.
                                    ViewModels.errorsViewModel.ShowMsg = true;
                                    await Task.Delay(100);
                                    CDialog.ManualLoading(null);

                                    pin2Entry.ResetText = false;
                                    pin2Entry.IText = " ";

                                }
                            }
                            else
                            {
                               
                                // Same recovery as an empty reference number: show the error,
                                // dismiss loading, reset the password entry.
                                ViewModels.errorsViewModel.ShowMsg = true;
                                await Task.Delay(100);
                                CDialog.ManualLoading(null);
                                pin2Entry.ResetText = false;
                                pin2Entry.IText = " ";


                            }


                        }
                    }

                }
                else
                    CDialog.Alert(_message, "خطا");
            }


        }
        #endregion
    }

}
