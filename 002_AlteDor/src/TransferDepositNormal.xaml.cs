/*
 * Runs a normal deposit-to-deposit transfer page that is bound to the shared
 * ViewModels.transferDepositViewModel. The radio buttons and tab buttons pick whether the
 * destination comes from the user's own deposits (App.hDeposit) or from saved other deposits (the
 * OtherDeposits store). ActionSheet lists the matching deposits, and ChangeLabelText writes the
 * chosen number into both the view model and the destination button. btn_Transfer_OnClick checks
 * connectivity, validates the form, looks up the owner name, asks for confirmation and calls
 * NormalTransfer. On success it writes a Log row and opens pgLog for it.
 */
#region Using directives

using System;
using Acr.UserDialogs;
using PersianCalendarPlus;
using Plugin.Connectivity;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace AlteDor
{
    public partial class pgTransferDepositNormal
    {

        List<string> strArray = new List<string>();
        /// <summary>
        /// Filled by CheckValidation through ref and shown by btn_Transfer_OnClick when validation
        /// fails; it keeps the last failure text between taps.
        /// </summary>
        string _message = string.Empty;

        public pgTransferDepositNormal()
        {
            InitializeComponent();

            // The page binds to a static shared view model, so its values outlive this page
            // instance and can be changed by other pages that use it.
            BindingContext = ViewModels.transferDepositViewModel;
            // The destination code is cleared once, when the page is made: the add-deposit page sets it
            // before returning here.
            ViewModels.transferDepositViewModel.DestinationDepositCode = "";

            radio_btn_MyDeposit.Click += radio_btn_MyDeposit_Click;
            radio_btn_OtherDeposit.Click += radio_btn_OtherDeposit_Click;

            st_Main.BackgroundColor = App.TransparentBackgroundColor;
            st_opration.BackgroundColor = App.RadioBackgroundColor;

            // One recognizer serves both st1 and st3; Menu_Clicked tells them apart by comparing
            // the sender with each layout.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);

            // Edit starts hidden; only the other-deposit handlers make it visible, and the
            // my-deposit handlers hide it again.
            btn_Edit.IsVisible = false;
        }
        #region Controls Events


        /// <summary>
        /// Builds the destination picker from whichever radio is checked; if neither is checked, as
        /// after btn_BetweenBank_OnClick, no sheet is shown.
        /// </summary>
        public void ActionSheet()
        {
            var config = new ActionSheetConfig();


            if (radio_btn_MyDeposit.IsChecked)
            {
                config.Title = "سپرده های  من";
                config.SetDestructive("انصراف");
                config.SetCancel("انتخاب");
                var myDeposits = App.hDeposit.Items;




                strArray.Clear();
                // The source deposit shown in lbl_DepositNumber is left out, so a transfer to the
                // same deposit cannot be picked here.
                foreach (var item in myDeposits)
                {
                    if (!item.depositNumber.Equals(lbl_DepositNumber.Text))
                    {
                        // Each option's closure captures its own loop item, so picking an entry
                        // passes that entry's number.
                        config.Add(item.depositNumber, () =>
                        {
                            ChangeLabelText(item.depositNumber + "");

                        });
                    }

                }
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
                // Returning here keeps the other-deposit branch from also building a sheet.
                return;
            }

            if (radio_btn_OtherDeposit.IsChecked)
            {
                config.Title = "سپرده های  دیگران";
                List<OtherDeposit> otherDeposits;
                // The store is disposed as soon as the list is read; the sheet options use only
                // the copied list.
                using (OtherDeposits DepositDb = new OtherDeposits())
                {
                    otherDeposits = DepositDb.OtherDeposit_SelectAll();
                }
                foreach (var item in otherDeposits)
                {
                    // The option shows the saved name and the number on separate lines, but only
                    // DepositNo is passed on as the destination.
                    config.Add(" " + item.DepositName + " " + Environment.NewLine + item.DepositNo, () =>
                    {
                        ChangeLabelText(item.DepositNo + "");

                    });
                }
                config.SetDestructive("انصراف");
                // In this branch the cancel button opens the add-deposit page instead of only
                // closing the sheet.
                config.SetCancel("سپرده جدید", () =>
                {
                    AddCards_Deposit();
                });
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);

            }


        }


        /// <summary>
        /// Keeps the view model code and the button text in step, because CheckValidation and the
        /// transfer read the button text.
        /// </summary>
        protected void ChangeLabelText(string depositNumber)
        {
            ViewModels.transferDepositViewModel.DestinationDepositCode = depositNumber;
            btn_DestinationDeposit.Text = depositNumber;
        }

        protected void AddCards_Deposit()
        {
            Navigation.PushModalAsync(new pgAddCards_Deposit("deposit"));
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: destination, then empty amount, then
        /// amount that is not a whole number.
        /// </summary>
        private bool CheckValidation(ref string message)
        {
            try
            {
                // The destination check looks at the button text, not the view model code, so
                // the placeholder text set by the radio handlers counts as no destination too.
                if (string.IsNullOrEmpty(btn_DestinationDeposit.Text) || btn_DestinationDeposit.Text == "سپرده مقصد")
                {
                    message = "کاربر گرامی : سپرده مقصد را انتخاب کنید";
                    return false;
                }
                else if (string.IsNullOrEmpty(en_Amount.Text))
                {
                    message = "کاربر گرامی : فیلد مبلغ را وارد کنید";
                    return false;
                }
                else if (!long.TryParse(en_Amount.Text.Replace(",", ""), out _))
                {
                    message = "کاربر گرامی : مبلغ وارد شده صحیح نمی باشد";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }


        /// <summary>
        /// Clears the destination button and sets each entry's IText to a single space, with
        /// ResetText set to false first.
        /// </summary>
        public void emptyForm()
        {
            btn_DestinationDeposit.Text = string.Empty;

            en_Amount.ResetText = false;
            en_RefrenceDescription.ResetText = false;
            en_DestinationDescription.ResetText = false;

            en_Amount.IText = " ";
            en_RefrenceDescription.IText = " ";
            en_DestinationDescription.IText = " ";


        }



        #endregion
        #region Events Methods


        /// <summary>
        /// Plays a short press animation on the tapped layout, then runs that layout's action: the
        /// help alert for st1 or a pop to the root page for st3.
        /// </summary>
        async void Menu_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)sender;
            layout.Opacity = 0.2;
            // FadeTo is not awaited, so the fade runs alongside the two 30 ms scale steps.
            layout.FadeTo(0.8, 250);
            layout.AnchorX = 0.48;
            layout.AnchorY = 0.48;

            await layout.ScaleTo(0.9, 30, Easing.Linear);
            await layout.ScaleTo(1, 30, Easing.Linear);



            if (layout == this.st1)
            {
                await DisplayAlert("راهنما", "انتقال  وجه", "تایید");
            }
            else if (layout == this.st3)
            {
                await Navigation.PopToRootAsync();
            }

            // Opacity is restored only after the alert is closed or the navigation ends.
            layout.Opacity = 1;
            layout.FadeTo(1, 250);

        }
        /// <summary>
        /// Each radio handler checks one radio, unchecks the other and resets the destination code
        /// to the placeholder, so a number picked for the other mode is dropped.
        /// </summary>
        private void radio_btn_OtherDeposit_Click(object sender, EventArgs e)
        {
            radio_btn_MyDeposit.IsChecked = false;
            radio_btn_OtherDeposit.IsChecked = true;
            ViewModels.transferDepositViewModel.DestinationDepositCode = "سپرده مقصد";
            btn_Edit.IsVisible = true;
        }

        private void radio_btn_MyDeposit_Click(object sender, EventArgs e)
        {
            radio_btn_MyDeposit.IsChecked = true;
            radio_btn_OtherDeposit.IsChecked = false;
            ViewModels.transferDepositViewModel.DestinationDepositCode = "سپرده مقصد";
            btn_Edit.IsVisible = false;
        }

        #endregion
        #region Controls Click Events



        protected void btn_MyDeposit_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyDeposit.IsChecked = true;
            radio_btn_OtherDeposit.IsChecked = false;
            ViewModels.transferDepositViewModel.DestinationDepositCode = "سپرده مقصد";
            btn_Edit.IsVisible = false;
        }

        protected void btn_Edit_OnClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgEditDeposit());
        }

        protected void btn_OtherDeposit_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyDeposit.IsChecked = false;
            radio_btn_OtherDeposit.IsChecked = true;
            ViewModels.transferDepositViewModel.DestinationDepositCode = "سپرده مقصد";
            btn_Edit.IsVisible = true;
        }

        /// <summary>
        /// Unchecks both radios and leaves btn_Edit as it was.
        /// </summary>
        protected void btn_BetweenBank_OnClick(object sender, EventArgs e)
        {
            radio_btn_MyDeposit.IsChecked = false;
            radio_btn_OtherDeposit.IsChecked = false;
            ViewModels.transferDepositViewModel.DestinationDepositCode = "سپرده مقصد";
        }

        protected void btn_DestinationDeposit_OnClick(object sender, EventArgs e)
        {
            ActionSheet();
        }

        /// <summary>
        /// Runs only when CConnectivity.AlertInternetConnection() returns false, and only then
        /// validates the form.
        /// </summary>
        protected async void btn_Transfer_OnClick(object sender, EventArgs e)
        {
            if (!CConnectivity.AlertInternetConnection())
            {
                if (CheckValidation(ref _message))
                {
                    // The loading dialog opened here is closed by CDialog.ManualLoading() with no
                    // arguments on every later branch.
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    await Task.Delay(100);

                    #region Valid

                    string depositMember = "";
                    // For example, "0123-456-7" is shown as "7-456-0123" in the confirmation text.
                    string[] groups = btn_DestinationDeposit.Text.Split('-');
                    
                    // The destination number is split on '-' and its groups are joined in
                    // reverse order for the confirmation text only; the transfer call and the log
                    // still use the button text unchanged.
                    Array.Reverse(groups);
                    string destination = string.Join("-", groups);


                   // On success the owner name is read from
                   // ViewModels.errorsViewModel.message.enContent, not from the returned value.
                   var result= await new CRestWebService().GetDepositOwnerName(btn_DestinationDeposit.Text);

                    if (result==true)
                    {
                    // The same field is read again after NormalTransfer as the tracking number, so
                    // the owner name is copied here first.
                    depositMember = ViewModels.errorsViewModel.message.enContent;

                   
                    var confirmed= await DisplayAlert("تایید عملیات انتقال", "کاربر گرامی : آیا انتقال وجه انجام شود ؟" + "\n\n" +
                                                                       "- نام صاحب حساب : "+ ViewModels.errorsViewModel.message.enContent +  "\n" +
                                                                       "- شماره سپرده مقصد :  " + destination + "\n" +
                                                                        "- مبلغ : " + en_Amount.Text + "  ریال " ,
                                                                        "تایید", "انصراف");

                        if (confirmed)
                        {
                            // The amount is parsed after removing thousands separators, so
                            // "1,250,000" becomes 1250000; validation has checked that it parses.
                            var res = await new CRestWebService().NormalTransfer(lbl_DepositNumber.Text, btn_DestinationDeposit.Text, long.Parse(en_Amount.Text.Replace(",", "")), en_DestinationDescription.Text);


                            if (res == true)
                            {
                                #region Insert Log dataBase



                                // The log row is built from the page fields after a successful
                                // transfer and is passed to pgLog.
                                Log Item = new Log();
                                string trackingNumber = ViewModels.errorsViewModel.message.enContent;
                                using (Logs logs = new Logs())
                                {

                                    Item.Type = 2;
                                    Item.TransactionNumber = "";
                                    Item.Source = lbl_DepositNumber.Text;
                                    Item.Destination = btn_DestinationDeposit.Text;
                                    Item.Owner = depositMember;
                                    // The price is stored without thousands separators, matching
                                    // the value sent to NormalTransfer.
                                    Item.Price = en_Amount.Text.Replace(",", "");
                                    Item.TrackingNumber = trackingNumber;
                                    Item.ReferenceNumber = "";



                                    // The date is stored as a Persian calendar date from
                                    // PerCalPlus.
                                    var time = DateTime.Now.ToLocalTime();

                                    var perDate = PerCalPlus.GregorianDateToPersian(time);
                                    Item.Date = perDate;
                                    // Hour and minute are not zero-padded, so 9:05 is stored as
                                    // "9:5".
                                    Item.Time = time.Hour.ToString() + ":" + time.Minute.ToString();
                                    Item.Status = "true";
                                    logs.Log_Insert(Item);

                                }

                                #endregion

                                // The loading dialog is closed after the log page is pushed.
                                await Navigation.PushAsync(new pgLog(Item, this.Title));

                                await Task.Delay(100);
                                CDialog.ManualLoading();

                            }

                            else
                            {
                                // After a failed transfer, ShowMsg is set to true and no log row
                                // is written.
                                ViewModels.errorsViewModel.ShowMsg = true;
                                await Task.Delay(100);
                                CDialog.ManualLoading();
                            }
                        }
                        else
                        {
                            // The user declined the confirmation, so the loading dialog is just
                            // closed.
                            await Task.Delay(10);
                            CDialog.ManualLoading();
                        }
                    }
                    else
                    {
                        // The owner lookup failed, so ShowMsg is set to true and no confirmation
                        // or transfer follows.
                        ViewModels.errorsViewModel.ShowMsg = true;
                        await Task.Delay(100);
                        CDialog.ManualLoading();
                    }
                    #endregion
                }
                else
                {
                    // Validation failed before the loading dialog was opened, so only the alert is
                    // shown.
                    CDialog.Alert(_message, "خطا");
                }
            }
        }

        /// <summary>
        /// Each toggle clears both description entries, so hiding or showing the extra fields drops
        /// any text already typed in them.
        /// </summary>
        protected void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            en_DestinationDescription.Text = en_RefrenceDescription.Text = string.Empty;

            // The label text flips between the open and close captions to match the panel's
            // visibility.
            if (sl_MorInfo.IsVisible)
            {
                lbl_MoreInfo.Text = "شرح سند(اختیاری)";
                sl_MorInfo.IsVisible = false;
            }
            else
            {
                lbl_MoreInfo.Text = "بستن";
                sl_MorInfo.IsVisible = true;
            }
        }


        #endregion
    }
}
