/*
 * Lets the user enter a bank card as a name, four four-digit number segments, a CVV2 and a
 * two-digit expiry month and year, either as a new card or as an edit of an existing
 * CardViewModel. Saving runs CheckValidation, joins the segments with dashes, looks up a bank from
 * the first six digits, and then inserts or updates through Cards. After that it closes the modal
 * page and flags both card list pages in App to refresh. In edit mode the Appearing handler fills
 * the fields from the view model, and the delete button removes the card by its ID.
 */
using System;
using System.Linq;

using System.Net.Http;
using Xamarin.Forms;


using Xamarin.Forms;
using Acr.UserDialogs;
using PersianCalendarPlus;
namespace AlteDor
{
    public partial class pgAddCards : ContentPage
    {
        /// <summary>
        /// Set only by the edit constructor; its CardID, IsOwner and field values drive the
        /// Appearing fill and the update or delete.
        /// </summary>
        CardViewModel cardViewModel;
        /// <summary>
        /// Chooses between Card_Insert and Card_Update on save, and decides whether IsOwner is
        /// copied to the saved card.
        /// </summary>
        bool IsEditMode = false;
        /// <summary>
        /// Constructor for adding a new card: no view model is kept, the delete button is never
        /// made visible here, and the page moves focus to the name field when it appears.
        /// </summary>
        public pgAddCards()
        {
            InitializeComponent();
            this.Appearing += delegate
            {
                en_CardName.Focus();
            };
            en_CardName.Unfocused += en_CardName_Unfocused;



            stCard.BackgroundColor = App.TransparentBackgroundColor;
        }
        /// <summary>
        /// Receives the validation message through the ref parameter of CheckValidation, and is
        /// then shown in the error alert on save.
        /// </summary>
        String _message = string.Empty;
        /// <summary>
        /// Constructor for editing: the fields are filled in the Appearing handler rather than
        /// here, so each time the page appears they are reset from the view model.
        /// </summary>
        public pgAddCards(CardViewModel cardViewModel)
        {
            InitializeComponent();
            this.cardViewModel = cardViewModel;
            this.Appearing += pgAddCards_Appearing;
            IsEditMode = true;
            stCard.BackgroundColor = App.TransparentBackgroundColor;
        }
        /// <summary>
        /// Returns true only when every rule passes. At the first failing rule it writes a user
        /// message to the ref parameter and returns false. Any exception, such as int.Parse on
        /// non-numeric month or year text, becomes a generic invalid-input message.
        /// </summary>
        protected bool CheckValidation(ref string message)
        {
            try
            {
                // Each empty field is flagged separately, so all empty fields show an error at
                // once even though only one message is returned.
                if (string.IsNullOrEmpty(en_CardName.Text))
                    en_CardName.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg1.Text))
                    en_CardSeg1.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg2.Text))
                    en_CardSeg2.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg3.Text))
                    en_CardSeg3.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg4.Text))
                    en_CardSeg4.IsError = true;
                if (string.IsNullOrEmpty(en_cvv2.Text))
                    en_cvv2.IsError = true;
                if (string.IsNullOrEmpty(en_Month.Text))
                    en_Month.IsError = true;
                if (string.IsNullOrEmpty(en_Year.Text))
                    en_Year.IsError = true;

                if (string.IsNullOrEmpty(en_CardName.Text) ||
                    string.IsNullOrEmpty(en_CardSeg1.Text) ||
                    string.IsNullOrEmpty(en_CardSeg2.Text) ||
                    string.IsNullOrEmpty(en_CardSeg3.Text) ||
                    string.IsNullOrEmpty(en_CardSeg4.Text) ||
                    string.IsNullOrEmpty(en_cvv2.Text) ||
                    string.IsNullOrEmpty(en_Month.Text) ||
                    string.IsNullOrEmpty(en_Year.Text))
                {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                // Lengths are checked only after the emptiness test, so the Text values read here
                // are non-empty.
                if (en_CardSeg1.Text.Length < 4 ||
                    en_CardSeg2.Text.Length < 4 ||
                    en_CardSeg3.Text.Length < 4 ||
                    en_CardSeg4.Text.Length < 4)
                {
                    message = "کاربر گرامی :شماره کارت باید 16 رقم باشد";
                    return false;
                }
                if (en_cvv2.Text.Length < 3)
                {
                    message = "کاربر گرامی :فیلد CVV2 باید 4 رقم باشد";
                    return false;
                }
                if (en_Month.Text.Length < 2)
                {
                    message = "کاربر گرامی :فیلد ماه تاریخ انقضا باید 2 رقمی باشد";
                    return false;
                }
                if (en_Year.Text.Length < 2)
                {
                    message = "کاربر گرامی : فیلد سال تاریخ انقضا باید 2 رقمی باشد";
                    return false;
                }

                // The month must be in 1 to 12; for example "00" or "13" fails here.
                if (int.Parse(en_Month.Text) > 12 || int.Parse(en_Month.Text) < 1)
                {
                    message = "کاربر گرامی : ماه وارد شده مجاز نمی باشد";
                    return false;
                }
                // The current date is converted to the Persian calendar and split on '/', taking
                // the first part as the year and the second as the month. The year is then reduced
                // to two digits with % 100 to compare with the entered two-digit year.
                String[] dateParts = PerCalPlus.GregorianDateToPersian(DateTime.Now).Split('/');
                int year = int.Parse(dateParts[0]);
                year = year % 100;
                int month = int.Parse(dateParts[1]);
                // A card counts as expired if its year is earlier, or if it is the same year with
                // an earlier month. For example, with a current Persian year ending in 02 and
                // month 5, month 04 year 02 is rejected while month 05 year 02 passes.
                if (int.Parse(en_Year.Text) < year || (int.Parse(en_Year.Text) == year && int.Parse(en_Month.Text) < month))
                {
                    message = "کاربر گرامی : تاریخ انقضای کارت گذشته است";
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
        /// Runs on each appearance in edit mode. For an owner card only the CVV2 field stays
        /// editable and gets focus; other cards show the delete button instead.
        /// </summary>
        void pgAddCards_Appearing(object sender, EventArgs e)
        {
            en_CardName.Focus();
            en_CardName.IText = cardViewModel.CardName;
            if (cardViewModel.IsOwner)
            {
                en_cvv2.Focus();
                en_CardName.IsEnabled = false;
                en_CardSeg1.IsEnabled = false;
                en_CardSeg2.IsEnabled = false;
                en_CardSeg3.IsEnabled = false;
                en_CardSeg4.IsEnabled = false;
                en_Month.IsEnabled = false;
                en_Year.IsEnabled = false;

            }
            else
            {
                btn_Delete.IsVisible = true;
            }
            // CardNo must hold at least four dash-separated parts, the form btn_Save_OnClick
            // writes.
            String[] cardsegments = cardViewModel.CardNo.Split('-');
            en_CardSeg1.IText = cardsegments[0];
            en_CardSeg2.IText = cardsegments[1];
            en_CardSeg3.IText = cardsegments[2];
            en_CardSeg4.IText = cardsegments[3];
            en_cvv2.IText = cardViewModel.CVV2;
            en_Year.IText = cardViewModel.ExpireYear;
            en_Month.IText = cardViewModel.ExpireMonth;
        }
        void en_CardName_Unfocused(object sender, FocusEventArgs e)
        {

        }
        /// <summary>
        /// Stops with an error alert if validation fails; otherwise it builds a Card from the field
        /// texts and stores it.
        /// </summary>
        protected void btn_Save_OnClick(object sender, EventArgs e)
        {
            if (!this.CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                return;
            }
            Card card = new Card();
            card.CardName = en_CardName.Text;
            card.CVV2 = en_cvv2.Text;
            card.ExpireYear = en_Year.Text;
            card.ExpireMonth = en_Month.Text;
            // Joined with '-' so that pgAddCards_Appearing can split it back into the four
            // segments, e.g. 1234-5678-9012-3456.
            card.CardNo = en_CardSeg1.Text.ToString() + '-' + en_CardSeg2.Text.ToString() + '-' + en_CardSeg3.Text.ToString() + '-' + en_CardSeg4.Text.ToString();
            if (IsEditMode)
            {
                // A new card keeps the Card default for IsOwner, while an edited card carries over
                // its existing owner flag so saving does not change it.
                card.IsOwner = cardViewModel.IsOwner;
            }
            using (var banks = new Banks())
            {
                // The first six digits of the number pick the bank: segments 1234 and 5678 give
                // the key 123456.
                var bank = banks.Bank_Select(int.Parse((en_CardSeg1.Text + en_CardSeg2.Text).Substring(0, 6)));
                if (bank != null)
                {
                    card.BankID = bank.BankID;
                }
                else
                {
                    // When no bank matches, the fixed ID 41 is used.
                    card.BankID = 41;
                }
            }
            using (var cards = new Cards())
            {
                if (!IsEditMode)
                {
                    cards.Card_Insert(card);
                }
                else
                {
                    // The update targets the existing record by the CardID taken from the view
                    // model.
                    card.CardID = cardViewModel.CardID;
                    cards.Card_Update(card);
                }
            }
            this.Navigation.PopModalAsync();
            // Both card list pages are marked for refresh so they reload after the modal closes.
            App.CardsPageNonBelroro.Refresh = true;
            App.CardsPage.Refresh = true;

        }

        /// <summary>
        /// Moves focus to the next segment once four characters are typed, so the number can be
        /// entered without tapping each field. The following handlers chain the same way through
        /// CVV2, month, year and the save button.
        /// </summary>
        private void en_CardSeg1_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg2.Focus();
            }

        }

        private void en_CardSeg2_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg3.Focus();
            }
        }

        private void en_CardSeg3_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg4.Focus();
            }
        }

        private void en_CardSeg4_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 4)
            {
                en_cvv2.Focus();
            }
        }

        private void en_cvv2_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 4)
            {
                en_Month.Focus();
            }
        }

        /// <summary>
        /// Two characters complete the month, so focus moves on to the year.
        /// </summary>
        private void en_Month_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 2)
            {
                en_Year.Focus();
            }
        }

        private void en_Year_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdvEntry en = (AdvEntry)sender;
            if (en.Text.ToCharArray().Count() == 2)
            {
                btn_Save.Focus();
            }
        }

        /// <summary>
        /// Asks for confirmation first. Only on confirm is the card deleted by its CardID alone,
        /// the modal closed and both list pages flagged to refresh.
        /// </summary>
        protected async void btn_Delete_OnClick(object sender, EventArgs e)
        {
            bool confirmed = await this.DisplayAlert("حذف کارت", "کاربر گرامی : آیا مایل به حذف این کارت می باشید ؟", "تایید", "انصراف");
            if (confirmed)
            {
                using (Cards cards = new Cards())
                {
                    cards.Card_Delete(new Card() { CardID = cardViewModel.CardID });
                }
                await this.Navigation.PopModalAsync();
                App.CardsPageNonBelroro.Refresh = true;
                App.CardsPage.Refresh = true;
            }
        }
    }
}
