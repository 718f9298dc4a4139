/*
 * Drives a page for blocking a single cheque leaf: the user picks a deposit, then a cheque book of
 * that deposit, then a leaf of that book, then a reason, and sends the block request. Each pick is
 * made from an action sheet whose option writes the choice into the text of the button that opened
 * it, so those button texts are the form's whole state. Picking an earlier step clears the later
 * ones, and each later step refuses to open until the earlier ones are set. Lists are fetched
 * through CRestWebService and then read from the App's shared collections. Two toggle pairs switch
 * between a block panel and an amount panel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlteDor.DTO.HelperDTO;
using static AlteDor.ViewModels;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgCheckServices : ContentPage
    {
        #region Variables
        /// <summary>
        /// These are the options in the reason sheet. btn_Send_Clicked maps these exact strings to
        /// block types, so editing one here needs the matching case label changed there.
        /// </summary>
        string[] blockReasons = { "فراموش کردن", "سرقت چک", "کلاه برداری", "مفقود شدن چک" };
        List<string> strArray = new List<string>();
        #endregion

        #region Constructor
        public pgCheckServices ()
		{

            InitializeComponent ();

       
            btn_Deposit.Clicked += btn_Deposit_Clicked;
            // Each radio and its neighbouring button run identical handlers, so a tap on either
            // selects the same panel.
            btn_CheckAmount.Clicked += btn_CheckAmount_Clicked;
            radio_btn_CheckAmount.Click += radio_btn_CheckAmount_Click;
            btn_BlockCheck.Clicked += btn_BlockCheck_Clicked;
            radio_btn_BlockCheck.Click += radio_btn_BlockCheck_Click;
            btn_BlockReason.Clicked += btn_BlockReason_Clicked;
            btn_Send.Clicked += btn_Send_Clicked;

          

            stCard.BackgroundColor = App.TransparentBackgroundColor;
            // One recognizer serves both st1 and st3, and Menu_Clicked tells them apart by the
            // sender it receives.
            var tapGestureRecognizer = new TapGestureRecognizer (); tapGestureRecognizer.Tapped += (s, e) =>
            {
                Menu_Clicked(s, e);
            }; st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add (tapGestureRecognizer); 
            btn_checkNumber.Clicked += btn_checkNumber_Clicked;
            btn_checkSubNumber.Clicked += btn_checkSubNumber_Clicked;
        }
        #endregion

        #region Actions
        async void Menu_Clicked(object sender, EventArgs e) {
            // The cast throws InvalidCastException if the tapped view is not a StackLayout.
            var stack = (StackLayout)sender;
            await stack.FadeTo(0.2, 250);
            await stack.FadeTo(0.8, 250);

            // Anchors are fractions of the view's size, so 0.48 puts the scale pivot just above
            // and left of centre for the quick shrink-and-restore pulse below.
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;

            await stack.ScaleTo(.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);


            // A tap on st1 shows the help alert for the page, and a tap on st3 returns to the root
            // page. Any other stack only gets the animation.
            if (stack == st1) {
                await DisplayAlert("راهنما", "در این صفحه به ترتیب با انتخاب سپرده،دسته چک و برگ چک، می توانید برگ چک مورد نظر را مسدود نمایید", "تایید");
            }
            if (stack == st3) {
                await Navigation.PopToRootAsync();
            }

            // Brings the stack back to full opacity after the earlier fades left it at 0.8.
            await stack.FadeTo(1, 250);
            stack.Opacity = 1;
        }
        /// <summary>
        /// Checks the four selections in the order the user makes them and reports only the first
        /// empty one. DisplayAlert is not awaited, so false is returned while the alert is still
        /// showing.
        /// </summary>
        bool CheckValidation()
        {
            if (string.IsNullOrEmpty(btn_Deposit.Text))
            {
                DisplayAlert("خطا", " کاربر گرامی :  سپرده مورد نظر را انتخاب کنید", "تایید");
                return false;
            }
            if (string.IsNullOrEmpty(btn_checkNumber.Text))
            {
                DisplayAlert("خطا", " کاربر گرامی : دسته چک را انتخاب کنید", "تایید");
                return false;
            }
            if (string.IsNullOrEmpty(btn_checkSubNumber.Text))
            {
                DisplayAlert("خطا", " کاربر گرامی : برگ چک را انتخاب کنید", "تایید");
                return false;
            }
            if (string.IsNullOrEmpty(btn_BlockReason.Text))
            {
                DisplayAlert("خطا", " کاربر گرامی : دلیل مسدودی را انتخاب کنید", "تایید");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs after a successful block so that the next block starts from an empty chain of
        /// selections.
        /// </summary>
        private void EmptyForm()
        {
            btn_Deposit.Text = "";
            btn_checkNumber.Text = "";
            btn_checkSubNumber.Text = "";
            btn_BlockReason.Text = "";
        }
        /// <summary>
        /// Reads deposits from the shared App.hDeposit cache. btn_Deposit_Clicked calls this only
        /// when that cache is non-empty or after GetDeposits succeeds. Picking an option writes its
        /// deposit number into btn_Deposit.
        /// </summary>
        public void ActionSheet()
        {
            var sheet = new ActionSheetConfig();
            sheet.Title = "سپرده های  من";
            sheet.SetDestructive("انصراف", null);
            sheet.SetCancel("انتخاب", null);
            var depositlist = App.hDeposit.Items;

            strArray.Clear();
            if (depositlist.Count > 0)
            {

                foreach (var item in depositlist)
                {

                    // For a deposit number such as 123-20-456, parts[1] is "20" and the deposit is
                    // listed, while 123-15-456 gives "15" and is skipped.
                    string[] parts = item.depositNumber.Split('-');

                    // Only deposits whose second dash-separated part is 10, 20, 30 or 40 are
                    // offered. A deposit number without a dash makes parts[1] throw
                    // IndexOutOfRangeException.
                    if (parts[1].Equals("10") || parts[1].Equals("20") || parts[1].Equals("30") || parts[1].Equals("40"))
                        sheet.Add(item.depositNumber, () => ChangeLabelText(item.depositNumber.ToString()));
                }

         
        }
        // The sheet is shown even when no deposit passes the filter, in which case it holds only
        // the two buttons set above.
        UserDialogs.Instance.ActionSheet(sheet);

        }
        protected void ChangeLabelText(string Result)
        {
            btn_Deposit.Text = Result;
        }
        public void ChequeListActionSheet()
        {

            var sheet = new ActionSheetConfig();
            sheet.Title = "دسته چک ها";
            sheet.SetDestructive("انصراف", null);
            sheet.SetCancel("انتخاب", null);


            // Shown right after ChequeList succeeds in btn_checkNumber_Clicked, so the sheet lists
            // whatever App.checkList holds at that moment.
            List<AlteDor.DTO.HelperDTO.CheckList> chequeList = App.checkList;

            strArray.Clear();
          
        
                foreach (var item in chequeList)
                {
                    // Each option's lambda captures its own loop item, so a tap passes that book's
                    // number and not the last one in the list.
                    sheet.Add(item.Number.ToString(), () => ChequeListResult(item.Number.ToString()));
                        
                }
        UserDialogs.Instance.ActionSheet(sheet);
        }
        public void ChequeListResult(string str)
        {
            btn_checkNumber.Text = str;
            // Empties the shared list once a book is picked. Every tap on btn_checkNumber calls
            // ChequeList again before the sheet is rebuilt.
            App.checkList.Clear();
        }
        public void ChequeSubListActionSheet()
        {

            var sheet = new ActionSheetConfig();
            sheet.Title = "دسته چک ها";
            sheet.SetDestructive("انصراف", null);
            sheet.SetCancel("انتخاب", null);


            // Shown after ChequeSub succeeds for the chosen deposit and book, and it lists
            // whatever App.Cheques holds at that point.
            List<AlteDor.DTO.HelperDTO.Cheque> ChequeSubList = App.Cheques;

            strArray.Clear();

            foreach (var item in ChequeSubList)
            {
                sheet.Add(item.Number.ToString(), () => ChequeSubListResult(item.Number.ToString()));
            }
            UserDialogs.Instance.ActionSheet(sheet);
        }
        public void ChequeSubListResult(string str)
        {
            btn_checkSubNumber.Text = str;
            // As in ChequeListResult, the shared App.Cheques list is emptied once a leaf is
            // picked.
            App.Cheques.Clear();
        }
        public void blockActionSheet(string title, string[] items)
        {

            var sheet = new ActionSheetConfig();

            // Unlike the other sheets, this one sets no cancel option, so it offers the given
            // items plus the destructive option.
            sheet.SetDestructive("انصراف", null);
            sheet.Title = title;

            foreach (var item in items)
            {
                sheet.Add(item, () => blockResult(item));
            }
            UserDialogs.Instance.ActionSheet(sheet);
        }
        public void blockResult(string str)
        {
            btn_BlockReason.Text = str;

        }
        /// <summary>
        /// Proceeds only when all four selections are present and the user confirms. The loading
        /// dialog is hidden on both outcomes. On failure the form keeps its values and
        /// errorsViewModel.ShowMsg is raised.
        /// </summary>
        async void btn_Send_Clicked(object sender, EventArgs e)
        {
            if (CheckValidation())
            {
                var answer = await DisplayAlert("تایید عملیات", "کاربر گرامی \n\n عملیات مسدودی چک انجام شود؟", "تایید", "انصراف");
                if (answer)
                {
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    // Awaiting a short delay yields to the UI loop so that the loading dialog can
                    // appear before the request starts.
                    await Task.Delay(100);
                    string CHEQUE_BLOCK_TYPE = "";
                    // Maps the displayed Persian reason to the service's block type. The case
                    // labels must match the strings in blockReasons exactly; any reason not listed here
                    // leaves CHEQUE_BLOCK_TYPE empty and it is still sent.
                    switch (btn_BlockReason.Text)
                    {
                        case "فراموش کردن":
                            CHEQUE_BLOCK_TYPE = "FORGET";
                            break;
                        case "سرقت چک":
                            CHEQUE_BLOCK_TYPE = "ROBBERY";
                            break;
                        case "کلاه برداری":
                            CHEQUE_BLOCK_TYPE = "FRAUD";
                            break;
                        case "مفقود شدن چک":
                            CHEQUE_BLOCK_TYPE = "LOSS";
                            break;
                    }
                    // The request sends the deposit and the selected leaf with the block type.
                    var res =await new CRestWebService().ChequeBlock(btn_Deposit.Text, btn_checkSubNumber.Text, CHEQUE_BLOCK_TYPE);
                    if (res)
                    {
                        // The form is cleared before the loader is hidden and the success image is
                        // shown.
                        EmptyForm();
                        await Task.Delay(100);
                        CDialog.ManualLoading(null);
                        CDialog.showImage("  با موفقیت انجام شد", "مسدودی چک با موفقیت انجام شد", "DontShowInfo", true, 5000);
                    }
                    else
                    {
                        errorsViewModel.ShowMsg = true;
                        await Task.Delay(100);
                        CDialog.ManualLoading(null);
                    }
                }
            }
        }
        /// <summary>
        /// A new book makes any leaf chosen from the previous book invalid, so the leaf is cleared
        /// first, even when the deposit check then stops the handler.
        /// </summary>
        async void btn_checkNumber_Clicked(object sender, EventArgs e)
        {          
            btn_checkSubNumber.Text = "";
            if (string.IsNullOrEmpty(btn_Deposit.Text))
            {
                await DisplayAlert("توجه", "کاربر گرامی : ابتدا سپرده مورد نظر را انتخاب کنید.", "تایید");
                return;
            }
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(100);
            var res = await new CRestWebService().ChequeList(btn_Deposit.Text);
            if (res)
            {
                await Task.Delay(100);
                CDialog.ManualLoading(null);
                ChequeListActionSheet();
            }
            else
            {
                errorsViewModel.ShowMsg = true;
                await Task.Delay(100);
                CDialog.ManualLoading(null);
            }
        }
        /// <summary>
        /// Requires both a deposit and a book, and it leaves the current leaf text untouched until
        /// a new leaf is picked.
        /// </summary>
        async void btn_checkSubNumber_Clicked(object sender, EventArgs e)
        {
            
            if (string.IsNullOrEmpty(btn_Deposit.Text))
            {
              await  DisplayAlert("توجه", "کاربر گرامی : ابتدا سپرده مورد نظر را انتخاب کنید.", "تایید");
                return;
            }
            if (string.IsNullOrEmpty(btn_checkNumber.Text))
            {

              await  DisplayAlert("توجه", "کاربر گرامی : ابتدا دسته چک مورد نظر را انتخاب کنید.", "تایید");
                return;
            }
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(100);
            var res = await new CRestWebService().ChequeSub(btn_Deposit.Text,btn_checkNumber.Text);
            if (res)
            {
                await Task.Delay(100);
                CDialog.ManualLoading(null);
                ChequeSubListActionSheet();
            }
            else
            {
                errorsViewModel.ShowMsg = true;
               await Task.Delay(100);
                CDialog.ManualLoading(null);
            }
          
        }
        /// <summary>
        /// A new deposit makes the book and leaf picked for the old one invalid, so both are
        /// cleared. The block reason is kept.
        /// </summary>
        async void btn_Deposit_Clicked(object sender, EventArgs e)
        {

            btn_checkNumber.Text = "";
            btn_checkSubNumber.Text = "";
            // With a cached deposit list the sheet opens at once, with no loader. Otherwise
            // deposits are fetched first, and the loader is hidden only after the sheet is shown
            // or the error flag is set.
            if (App.hDeposit.Items.Count > 0)
            {
                ActionSheet();
            }
            else
            {
                CDialog.ManualLoading("لطفا منتظر بمانید");
                await Task.Delay(100);

                var res = await new CRestWebService().GetDeposits();
                if (res)
                {
                    ActionSheet();
                }
                else
                {
                    errorsViewModel.ShowMsg = true;
                }

                await Task.Delay(100);
                CDialog.ManualLoading(null);
            }



        }
        void btn_BlockReason_Clicked(object sender, EventArgs e)
        {
            blockActionSheet("دلیل مسدودی", blockReasons);
        }
        /// <summary>
        /// Shows blockStack and hides amountStack. The two radios are set to opposite states, so
        /// after any of these handlers exactly one is checked.
        /// </summary>
        void radio_btn_BlockCheck_Click(object sender, EventArgs e)
        {
            radio_btn_BlockCheck.IsChecked = true;
            radio_btn_CheckAmount.IsChecked = false;

            blockStack.IsVisible = true;
            amountStack.IsVisible = false;
        }
        void btn_BlockCheck_Clicked(object sender, EventArgs e)
        {
            radio_btn_BlockCheck.IsChecked = true;
            radio_btn_CheckAmount.IsChecked = false;

            blockStack.IsVisible = true;
            amountStack.IsVisible = false;
        }
        void radio_btn_CheckAmount_Click(object sender, EventArgs e)
        {
            radio_btn_BlockCheck.IsChecked = false;
            radio_btn_CheckAmount.IsChecked = true;

            blockStack.IsVisible = false;
            amountStack.IsVisible = true;
        }
        /// <summary>
        /// Does the same as radio_btn_CheckAmount_Click: it checks the amount radio and shows
        /// amountStack instead of blockStack.
        /// </summary>
        void btn_CheckAmount_Clicked(object sender, EventArgs e)
        {
            radio_btn_BlockCheck.IsChecked = false;
            radio_btn_CheckAmount.IsChecked = true;

            blockStack.IsVisible = false;
            amountStack.IsVisible = true;
        }
        #endregion
    }
}
