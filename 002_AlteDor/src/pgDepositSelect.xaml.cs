/*
 * Lets the user request a statement for one deposit, either for a date range or for a count of
 * recent transactions, and opens the details page when the web service accepts the request. The
 * constructor reads the deposit number and balance, fills the date buttons and wires the handlers.
 * Both date buttons share one overlay picker, and btnId tells the OK handler which button to
 * update. On Show, the active mode is validated and the button texts are turned back into en-US
 * Gregorian strings by textToDate before GetStatement is called.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgDepositSelect : ContentPage
    {
        public Boolean _DepositDetailsClick;
        /// <summary>
        /// Set to 1 by the from-date button and to 2 by the to-date button before the picker opens;
        /// the OK handler reads it, and any other value leaves both buttons unchanged.
        /// </summary>
        public int btnId;

        public string PurpleColor = "590b95";
        string _message = string.Empty;

        public pgDepositSelect(string Data)
        {
            InitializeComponent();
            // Data is expected as "depositNumber*balance"; the balance always comes from parts[1],
            // so input with no '*' throws here.
            string[] parts = Data.Split('*');
            if(Data.Length >= 2)
            {
                lbl_DepositNumber.Text = parts[0];
            }
            lbl_Balance.Text = parts[1];

            btn_FromDate.Clicked += fromDateBtn_Clicked;
            btn_toDate.Clicked += toDateBtn_Clicked;

            datePicker.okButton_ClickedEvent += datePicker_okButton_ClickedEvent;
            datePicker.cancelButton_ClickedEvent += datePicker_cancelButton_ClickedEvent;

            //select and put date from now to one day for date boxes
            DateTime now = DateTime.Now.ToLocalTime();
            // The default range starts one day back, so it is at least one day long, which
            // CheckDateValidation requires.
            btn_FromDate.Text = GetPersianDate(now.AddDays(-1));
            btn_toDate.Text = GetPersianDate(now);

            //General Style

            radio_btn_Date.Click += radio_btn_Date_Click;
            radio_btn_Count.Click += radio_btn_Count_Click;

            stSelectOperation.BackgroundColor = App.RadioBackgroundColor;
            mainStack.BackgroundColor = App.TransparentBackgroundColor;
            

            // One recognizer serves both st1 and st3; Menu_Clicked tells them apart by comparing
            // the sender.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => { Menu_Clicked(s, e); };
            st1.GestureRecognizers.Add(tap);
            st3.GestureRecognizers.Add(tap);
        }

        //get date with partition and change it to data gregorian
        public string textToDate(String strDate, bool isEndDate)
        {
            // Parses the spaced three-part text made by GetPersianDate: "10 - M - 1402" becomes
            // "10-M-1402", M goes through getMonthCode, and 1402 and 10 are parsed and passed as
            // the first and third arguments; a missing part, bad number or unknown month lands in
            // the catch and yields "".
            strDate = strDate.Replace(" ", string.Empty);
            string[] dateParts = strDate.Split('-');
            foreach (string st in dateParts) 
            {
                st.Replace(" ", "");
            }
           
            int month;
            DateTime date;

            try
            {
                month = DatePickerPersian.getMonthCode(dateParts[1]);
                date = PersianCalendarPlus.PerCalPlus.PersianDateToGregorian(int.Parse(dateParts[2]), month, int.Parse(dateParts[0]));
                if(isEndDate)
                {
                    // End dates are moved forward one day, so the to-date the service receives is
                    // the day after the one shown on the button.
                    date = date.AddDays(1);
                }
            }
            catch (Exception)
            {
                return "";
            }

            // Formatting with en-US fixes the digits and field order whatever the device culture
            // is.
            return date.ToString(new System.Globalization.CultureInfo("en-US"));
        }

        //cangn format Date To persian
        public string GetPersianDate(DateTime date)
        {
            // Uses the second and third space-separated words of the second '-' segment, then the
            // third segment as the year, and joins them with " - ", the form textToDate strips
            // back down; a shorter long-format text throws here, since nothing catches it.
            string persianDate = PersianCalendarPlus.PerCalPlus.GregorianDateToPersianLong(date);
            string[] adaptedDateTime = persianDate.Split('-');

            String cal_month = (adaptedDateTime[1].Split(' '))[1];
            String cal_day = (adaptedDateTime[1].Split(' '))[2];
            String cal_year = adaptedDateTime[2];

            return cal_month + " - " + cal_day + " - " + cal_year;

        }
        //---------- methods

        //validation check for all data that user entered and if error exists get error message
        private bool CheckCountValidation(ref string message)
        {
            
            try
            {
                // Empty input is reported first; TryParse then rejects text such as "12.5" or
                // values beyond int.MaxValue.
                if (string.IsNullOrEmpty(en_Count.Text))
                {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                if (!int.TryParse(en_Count.Text, out _))
                {
                    message = "کاربر گرامی : تعداد وارد شده صحیح نمی باشد";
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

        private bool CheckDateValidation(ref string message)
        {

            try
            {
                // Both texts are lowercased and stripped of spaces; if the from-date contains the
                // to-date, as when both show the same day, the range is rejected.
                if (btn_FromDate.Text.ToLower().Replace(" ", "").Contains(btn_toDate.Text.ToLower().Replace(" ", "")))
                {
                    message = "کاربر گرامی : بازه تاریخی گزارش باید حداقل یک روز باشد";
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
        //--------all button click events
        async void Menu_Clicked(object sender, EventArgs e)
        {
            var stack = (StackLayout)sender;

            // The pressed item dims, fades toward 0.8 without waiting, and pulses to 90% and back
            // in two 30 ms steps before its action runs; full opacity returns only after the alert
            // closes or navigation completes.
            stack.Opacity = .2;
            stack.FadeTo(.8);
            stack.AnchorX = .48;
            stack.AnchorY = .48;

            await stack.ScaleTo(.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);

            if (stack == st1)
            {
                await DisplayAlert("راهنما", "گردش سپرده", "تایید");
            }
            else if (stack == st3)
            {
                await Navigation.PopToRootAsync();
            }

            stack.Opacity = 1;
            stack.FadeTo(1);
        }

        //click event for choice date 
        private void radio_btn_Count_Click(object sender, EventArgs e)
        {
            // Only one radio stays checked, and btn_Show_OnClick reads radio_btn_Date to choose
            // the mode.
            st_Date.IsVisible = false;
            st_DateCount.IsVisible = true;
            radio_btn_Date.IsChecked = false;
            radio_btn_Count.IsChecked = true;
            en_Count.Focus();
        }

        //click event for choice count of last moves 
        private void radio_btn_Date_Click(object sender, EventArgs e)
        {
            st_Date.IsVisible = true;
            st_DateCount.IsVisible = false;
            radio_btn_Date.IsChecked = true;
            radio_btn_Count.IsChecked = false;
        }

        /// <summary>
        /// Same effect as radio_btn_Date_Click.
        /// </summary>
        protected void btn_Date_OnClick(object sender, EventArgs e)
        {
            st_Date.IsVisible = true;
            st_DateCount.IsVisible = false;
            radio_btn_Date.IsChecked = true;
            radio_btn_Count.IsChecked = false;
        }


        /// <summary>
        /// Same effect as radio_btn_Count_Click.
        /// </summary>
        protected void btn_Count_OnClick(object sender, EventArgs e)
        {
            st_Date.IsVisible = false;
            st_DateCount.IsVisible = true;
            radio_btn_Date.IsChecked = false;
            radio_btn_Count.IsChecked = true;
            en_Count.Focus();
        }

        //Click event for cansel in datePicker
        protected void datePicker_cancelButton_ClickedEvent(object sender, EventArgs e)
        {
            // Cancel only restores the form; the date buttons keep their text.
            mainStack.IsVisible = true;
            datePicker.IsVisible = false;            
        }

        //Click event for ok button in datePicker
        protected void datePicker_okButton_ClickedEvent(object sender, EventArgs e)
        {
            mainStack.IsVisible = true;
            datePicker.IsVisible = false;
            string dateName = datePicker.getDateName();
            if(btnId ==  1 ) btn_FromDate.Text = dateName;
            if(btnId == 2)    btn_toDate.Text = dateName; 
        }

        //Click event for date button for show end date
        protected void toDateBtn_Clicked(object sender, EventArgs e)
        {
            btnId = 2;
            mainStack.IsVisible = false;
            datePicker.IsVisible = true;

            DateTime now = DateTime.Now.ToLocalTime();
            // The picker always opens on today, not on the date already shown on the button.
            datePicker.setup(now);
        }

        //Click event for date button for show first date
        protected void fromDateBtn_Clicked(object sender, EventArgs e)
        {
            btnId = 1;
            mainStack.IsVisible = false;
            datePicker.IsVisible = true;

            DateTime now = DateTime.Now.ToLocalTime();
            datePicker.setup(now);
        }

        //Click event for show button for get deposit information and show them in detail page
        async protected void btn_Show_OnClick(object sender, EventArgs e)
        {  

            if(radio_btn_Date.IsChecked)
            {
                // Only the active mode is validated; a failure shows the message and stops before
                // any network work.
                if (!CheckDateValidation(ref _message))
                {
                    CDialog.Alert(_message, "خطا");
                    return;
                }
            }
            else
            { 
                if (!CheckCountValidation(ref _message))
                {
                    CDialog.Alert(_message, "خطا");
                    return;
                }
            }

            // A true result ends the handler before the loading dialog appears.
            if(CConnectivity.AlertInternetConnection()) return;
            
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(100);          
 
            if(radio_btn_Date.IsChecked)
            {
                // In date mode the count is fixed at 1, and an unparsable button text reaches the
                // service as an empty string.
                bool AcceptData = await new CRestWebService().GetStatement
                    ("date", lbl_DepositNumber.Text, 1,
                    textToDate(btn_FromDate.Text, false),
                    textToDate(btn_toDate.Text, true));
                if (AcceptData)
                {
                   await Navigation.PushAsync(new pgDepositDetails());
                }
                else
                {
                    // A rejected request stays on this page and sets the shared error flag instead
                    // of navigating.
                    ViewModels.errorsViewModel.ShowMsg = true;
                }
            }
            else
            {
                // In count mode both dates are set to now and only the count matters; validation
                // has checked that it parses.
                bool AcceptData = await new CRestWebService().GetStatement("count", lbl_DepositNumber.Text,
                    int.Parse(en_Count.Text), DateTime.Now.ToString(new CultureInfo("en-US")),
                    DateTime.Now.ToString(new CultureInfo("en-US")));
                if (AcceptData)
                {
                   await Navigation.PushAsync(new pgDepositDetails());
                }
                else
                {
                    ViewModels.errorsViewModel.ShowMsg = true;
                }

            }

            await Task.Delay(100);
            // Passing null closes the loading dialog in both outcomes, after the details page has
            // been pushed if the request succeeded.
            CDialog.ManualLoading(null);
        }

        
    }
}
