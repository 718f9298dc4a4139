/*
 * Lets the user buy mobile charge from a chosen deposit. One of three operator radios, an amount
 * picked from an action sheet and a deposit number picked from another action sheet fill the form.
 * Ok_Clicked then validates the form, asks for confirmation and calls the SimCardCharge web
 * service. Selections live in control state rather than in fields: btnList.Text holds the deposit
 * number and ChargePicker.Text holds the amount, and every operator change clears the amount so it
 * must be picked again. Deposits come from App.hDeposit, fetched through GetDeposits when it is
 * empty, and a successful purchase with a returned number is logged locally and shown on
 * pgChargeInfo.
 */
using Acr.UserDialogs;
using AlteDor.Utility;
using AlteDor.Utility.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgBuyCredits : ContentPage
    {
        /// <summary>
        /// Receives the validation message through the ref argument of CheckValidation; Ok_Clicked
        /// reads it only right after a failed check.
        /// </summary>
        private string _message = string.Empty;

        /// <summary>
        /// Amounts offered by ChargePicker_Clicked, in rial as shown in the confirmation text; this
        /// initial list is used while no operator is checked, and afterwards the field keeps
        /// whichever list was last assigned.
        /// </summary>
        private string[] charges = { "10000", "20000", "50000", "100000" };

        public pgBuyCredits()
        {
            InitializeComponent();
            // The operator radios act as one group by hand: each handler checks its own radio,
            // unchecks the other two and clears the chosen amount.
            radio_hamrah.Click += radio_hamrah_Click;
            radio_rightel.Click += radio_rightel_Click;
            radio_irancel.Click += radio_irancel_Click;
            ChargePicker.Clicked += ChargePicker_Clicked;
            btnList.Clicked += btnList_Clicked;
            // Each operator block gets a quarter of the screen width.
            stack_hamrah.WidthRequest = App.ScreenWidth / 4;
            stack_irancel.WidthRequest = App.ScreenWidth / 4;
            stack_rightel.WidthRequest = App.ScreenWidth / 4;
        }

        /// <summary>
        /// Only emptiness and a checked operator are checked; the amount text comes from the fixed
        /// action sheet lists, so int.Parse later sees digits only.
        /// </summary>
        private bool CheckValidation(ref string message)
        {
            // Any exception while reading the controls yields the generic message instead of
            // propagating to Ok_Clicked.
            try
            {
                // Checks run in form order (deposit, amount, operator), so only the first missing
                // field is reported.
                if (string.IsNullOrEmpty(btnList.Text))
                {
                    message = "کاربر گرامی :  حساب را انتخاب  کنید";
                    return false;
                }
                else if (string.IsNullOrEmpty(ChargePicker.Text))
                {
                    message = "کاربر گرامی : مبلغ شارژ  را انتخاب کنید";
                    return false;
                }
                else if (!radio_hamrah.IsChecked && !radio_irancel.IsChecked && !radio_rightel.IsChecked)
                {
                    message = "کاربر گرامی : اپراتور را انتخاب کنید";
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

        public void cardActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();
            config.Title = title;
            config.SetCancel("انصراف");

            foreach (var item in items)
            {
                // foreach gives each iteration its own item variable, so every option's lambda
                // writes its own text rather than the last item's.
                config.Add(item, () => cardResult(item));
            }

            UserDialogs.Instance.ActionSheet(config);
        }

        public void chargeActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();
            config.Title = title;
            config.SetCancel("انصراف");

            foreach (var item in items)
            {
                // Picking an option writes its text into ChargePicker, which Ok_Clicked later
                // parses as the amount.
                config.Add(item, () => chargeResult(item));
            }

            UserDialogs.Instance.ActionSheet(config);
        }

        public void chargeResult(string str)
        {
             ChargePicker.Text = str ;
        }

        public void cardResult(string str)
        {
            btnList.Text = str;
        }

        public void ActionSheet()
        {
            var config = new ActionSheetConfig();
            // Neither the destructive nor the cancel button is given an action here, so the
            // deposit only changes when a deposit row is tapped.
            config.SetDestructive("انصراف");
            config.SetCancel("انتخاب");
            config.Title = "سپرده ها";
            foreach (var item in App.hDeposit.Items)
            {
                // Each row shows the title in parentheses above the deposit number, but only the
                // number goes into btnList.Text, which the web call and the log use as the source.
                config.Add("( " + item.depositTitle + " )" + Environment.NewLine + item.depositNumber, () => cardResult(item.depositNumber.ToString()));
            }
            UserDialogs.Instance.ActionSheet(config);
        }

        async void btnList_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Cached deposits are shown directly; otherwise they are fetched under a loading
                // dialog, and the sheet opens only if GetDeposits returns true.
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
                    // The parameterless ManualLoading call closes the loading dialog; the catch
                    // repeats it so a failed fetch does not leave the dialog open.
                    CDialog.ManualLoading();
                }
            }
            catch (Exception)
            {
                CDialog.ManualLoading();
            }
        }

        protected  void mnu_Help_OnClick(object sender, EventArgs e)
        {
            DisplayAlert("راهنما", "برای انجام عملیات شارژ  به ترتب کارت مورد نظر ، مبلغ شارژ ، اپراتور و شماره موبایلی ک قصد شارژ کردن آن را دارید وارد کرده و  در انتها دکمه تایید را فشار دهید", "باشه");
        }
        void ChargePicker_Clicked(object sender, EventArgs e)
        {
            // Rightel has no 10000 option. Because radio clicks clear ChargePicker.Text, an amount
            // chosen here always belongs to the operator checked now.
            if (radio_hamrah.IsChecked)
            {
                charges = new[] { "10000", "20000", "50000", "100000" };
            }
            else if (radio_irancel.IsChecked)
            {
                charges = new[] { "10000", "20000", "50000", "100000" };
            }
            else if (radio_rightel.IsChecked)
            {
                charges = new[] { "20000", "50000", "100000" };
            }
            chargeActionSheet("انتخاب شارژ", charges);
        }
         void radio_irancel_Click(object sender, EventArgs e)
        {
            radio_hamrah.IsChecked = false;
            radio_rightel.IsChecked = false;
            radio_irancel.IsChecked = true;
            ChargePicker.Text = "";
        }

        void radio_rightel_Click(object sender, EventArgs e)
        {
            radio_hamrah.IsChecked = false;
            radio_rightel.IsChecked = true;
            radio_irancel.IsChecked = false;
            ChargePicker.Text = "";
        }

        void radio_hamrah_Click(object sender, EventArgs e)
        {
            radio_hamrah.IsChecked = true;
            radio_rightel.IsChecked = false;
            radio_irancel.IsChecked = false;
            ChargePicker.Text = "";
        }
        /// <summary>
        /// Has the same effect as radio_irancel_Click; Hamrah_Clicked and Rightel_Clicked mirror
        /// their radio handlers in the same way.
        /// </summary>
        public void Irancel_Clicked(object sender, EventArgs e)
        {
            radio_hamrah.IsChecked = false;
            radio_rightel.IsChecked = false;
            radio_irancel.IsChecked = true;
            ChargePicker.Text = "";

        }

        public void Hamrah_Clicked(object sender, EventArgs e)
        {
            radio_hamrah.IsChecked = true;
            radio_rightel.IsChecked = false;
            radio_irancel.IsChecked = false;
            ChargePicker.Text = "";
        }

        public void Rightel_Clicked(object sender, EventArgs e)
        {
            radio_hamrah.IsChecked = false;
            radio_rightel.IsChecked = true;
            radio_irancel.IsChecked = false;
            ChargePicker.Text = "";

        }

        public async void Ok_Clicked(object sender, EventArgs e)
        {
            // The purchase proceeds only when AlertInternetConnection returns false; otherwise the
            // click ends here.
            if (!CConnectivity.AlertInternetConnection())
            {
                if (!CheckValidation(ref _message))
                {
                    CDialog.Alert(_message, "خطا");
                    return;
                }
                string operatorCode = string.Empty;
                string operatorName = string.Empty;
                // Exactly one operator is checked after any radio or button click; before the
                // first click none is, and validation stops there.
                if (radio_hamrah.IsChecked)
                {
                    operatorCode = "hamraheaval";
                    operatorName = "همراه اول";
                }
                if (radio_irancel.IsChecked)
                {
                    operatorCode = "irancel";
                    operatorName = "ایرانسل";
                }
                if (radio_rightel.IsChecked)
                {
                    operatorCode = "raytel";
                    operatorName = "رایتل";
                }


                bool userconfirm = await DisplayAlert("تایید عملیات پرداخت",
                "کاربر گرامی : آیا خرید شارژ انجام شود ؟" + "\n\n" + "- شماره سپرده : " +
                btnList.Text + "\n" + "- اپراتور : " + " " + operatorName + "\n" + "- مبلغ : "
                + ChargePicker.Text + "  ریال " , "بله", "خیر");
                if (userconfirm == true)
                {
                    string price = string.Empty;
                    // The amount becomes a count of 10000-rial units appended to the operator
                    // code: 50000 with irancel checked gives 5 and the code "irancel5", and 100000
                    // with rightel gives "raytel10".
                    int units = int.Parse(ChargePicker.Text);
                    units = units / 10000;
                    price = units.ToString();
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    await Task.Delay(100);
                    // Sends the product code, the literal "1" and the deposit number. A true
                    // result alone is not enough: App.hSimChargeInfo.Number must also be non-null
                    // before logging and navigation; otherwise errorsViewModel.ShowMsg is set.
                    if (await new CRestWebService().SimCardCharge(operatorCode + price, "1", btnList.Text))
                    {
                        if (App.hSimChargeInfo.Number != null)
                        {
                            var clipboard = DependencyService.Get<IAddToClipboard>();
                            clipboard.add("test");

                            // The Logs instance is disposed right after its single insert.
                            using (Logs logs = new Logs())
                            {
                                Log log = new Log();
                                // The record stores the deposit as source, the operator name as
                                // owner and the rial text as price, with the service's NTRefNumber
                                // and Serial as tracking and reference numbers.
                                log.Type = (int)LogType.BuyPin;
                                log.TransactionNumber = "";
                                log.Source = btnList.Text;
                                log.Destination = "";
                                log.Owner = operatorName;
                                log.Price = ChargePicker.Text;
                                log.TrackingNumber = App.hSimChargeInfo.NTRefNumber;
                                log.ReferenceNumber = App.hSimChargeInfo.Serial;
                                DateTime now = DateTime.Now;
                                now = now.ToLocalTime();
                                var persianDate = PersianCalendarPlus.PerCalPlus.GregorianDateToPersian(now);
                                log.Date = persianDate;
                                // Hour and minute are not zero-padded, so 9:05 is stored as "9:5";
                                // the date is the Persian-calendar form of the same local time.
                                log.Time = now.Hour.ToString() + ":" + now.Minute.ToString();
                                log.Status = "true";
                                log.Description = "کد شارژ-" + App.hSimChargeInfo.Number;
                                logs.Log_Insert(log);
                            }
                            // The returned charge number is handed to pgChargeInfo, which is
                            // pushed modally without being awaited.
                            Navigation.PushModalAsync(new AlteDor.Views.Xaml.pgChargeInfo(App.hSimChargeInfo.Number));
                        }
                        else
                            ViewModels.errorsViewModel.ShowMsg = true;
                    }
                    else
                        ViewModels.errorsViewModel.ShowMsg = true;
                    // Reached on both success and failure of the web call, so the loading dialog
                    // is closed either way.
                    await Task.Delay(100);
                    CDialog.ManualLoading();
                }
            }
        }

    }
}
