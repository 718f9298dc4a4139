/*
 * Lets the user edit or delete one saved card through a form of entries: the constructor stores
 * the card being edited, and the per-segment TextChanged handlers move focus forward as each field
 * reaches its full length. On save, CheckValidation must pass first, using the shared _message
 * field to carry its error text into the alert. The card is then rebuilt from the entries, a bank
 * is looked up from the number's first six digits, and the card is written through Cards. Save and
 * delete both close the modal page and set App.CardsPage.Refresh.
 */
using AlteDor.Utility.Interfaces;
using Plugin.Settings;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    public partial class pgEditCards : ContentPage
    {
        /// <summary>
        /// Replaced by the constructor argument, so the edit and delete handlers work on the card
        /// that was passed in.
        /// </summary>
        CardViewModel selectedCard = new CardViewModel();
        private string _message = string.Empty;
        public pgEditCards(CardViewModel c)
        {
            this.InitializeComponent();
            selectedCard = c;
            this.Appearing += (sender, e) =>
            {
                en_CardName.Focus();
            };
            st_Main.BackgroundColor = App.TransparentBackgroundColor;
           
        }
        /// <summary>
        /// Every empty entry is flagged with IsError before any early return, so all blank fields
        /// are marked in one pass. The length checks only set minimums (4 per card segment, 4 for
        /// CVV2, 2 for month and year). Longer text passes unless the entries limit it themselves.
        /// Any exception thrown inside the checks is turned into a generic error message and a
        /// false result.
        /// </summary>
        protected bool CheckValidation(ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(en_CardName.Text)) en_CardName.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg1.Text)) en_CardSeg1.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg2.Text)) en_CardSeg2.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg3.Text)) en_CardSeg3.IsError = true;
                if (string.IsNullOrEmpty(en_CardSeg4.Text)) en_CardSeg4.IsError = true;
                if (string.IsNullOrEmpty(en_cvv2.Text)) en_cvv2.IsError = true;
                if (string.IsNullOrEmpty(en_Month.Text)) en_Month.IsError = true;
                if (string.IsNullOrEmpty(en_Year.Text)) en_Year.IsError = true;

                if (string.IsNullOrEmpty(en_CardName.Text) || string.IsNullOrEmpty(en_CardSeg1.Text) || string.IsNullOrEmpty(en_CardSeg2.Text) ||
                string.IsNullOrEmpty(en_CardSeg3.Text) || string.IsNullOrEmpty(en_CardSeg4.Text) || string.IsNullOrEmpty(en_cvv2.Text) || string.IsNullOrEmpty(en_Month.Text)
                || string.IsNullOrEmpty(en_Year.Text) )
                {
                    message = "کاربر گرامی : فیلد های خالی را پر کنید";
                    return false;
                }
                // Reached only when every field is non-empty, so reading Length cannot fail on a
                // null here.
                if (en_CardSeg1.Text.Length < 4 || en_CardSeg2.Text.Length < 4 || en_CardSeg3.Text.Length < 4
                    || en_CardSeg4.Text.Length < 4)
                {
                    message = "کاربر گرامی :شماره کارت باید 16 رقم باشد";
                    return false;
                }
                if (en_cvv2.Text.Length < 4)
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
                                
                return true;
            }
            catch
            {
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }
        protected void btn_Save_OnClick(object sender, EventArgs e)
        {

            // _message is passed by ref, so whichever message CheckValidation picked is what the
            // alert shows.
            if (!CheckValidation(ref _message))
            {
                CDialog.Alert(_message, "خطا");
                return;
            }

            Card cardForUpdate = new Card();
            // CardID and IsOwner are copied from the original card; all other values come from the
            // entries. This lets Card_Update target the existing record.
            cardForUpdate.CardID = selectedCard.CardID;
            cardForUpdate.IsOwner = selectedCard.IsOwner;
            cardForUpdate.CardName = en_CardName.Text;
            cardForUpdate.CVV2 = en_cvv2.Text;
            cardForUpdate.ExpireYear = en_Year.Text;
            cardForUpdate.ExpireMonth = en_Month.Text;

            // Segments "1234", "5678", "9012" and "3456" are stored as "1234-5678-9012-3456".
            cardForUpdate.CardNo = (en_CardSeg1.Text).ToString() + "-" + (en_CardSeg2.Text).ToString() + "-" + (en_CardSeg3.Text).ToString() + "-" + (en_CardSeg4.Text).ToString();

            using (Banks realBankObject = new Banks())
            {
                // Segments one and two are joined, and the first six characters are parsed as the
                // bank key: "1234" and "5678" give 123456. int.Parse throws if those six
                // characters are not all digits. No catch surrounds this call.
                var bank = realBankObject.Bank_Select(int.Parse((en_CardSeg1.Text + en_CardSeg2.Text).Substring(0, 6)));
                if (bank != null)
                {
                    cardForUpdate.BankID = bank.BankID;
                }
                else
                {
                    
                    // When no bank matches the six-digit prefix, the card is saved with the fixed
                    // BankID 41.
                    cardForUpdate.BankID = 41;
                }
            }


            using (Cards realCardObject = new Cards())
            {
                realCardObject.Card_Update(cardForUpdate);
            }


            // PopModalAsync is not awaited, so the Refresh flag is set while the page is still
            // closing.
            Navigation.PopModalAsync();
            App.CardsPage.Refresh = true;
    
        }

        protected void btn_Delete_OnClick(object sender, EventArgs e)
        {
            using (Cards crd=new Cards())
            {
                // Only CardID is filled in the Card passed to Delete.
                crd.Delete(new Card(){CardID=selectedCard.CardID});
            }


            Navigation.PopModalAsync();
            App.CardsPage.Refresh = true;
        }
      
        /// <summary>
        /// Fires only when the text is exactly four characters long. Focus then chains seg1 → seg2
        /// → seg3 → seg4 → cvv2 → year → month → Save.
        /// </summary>
        private void en_CardSeg1_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = en_CardSeg1;
            if (entry.Text.ToCharArray().Count() == 4)
            {

                en_CardSeg2.Focus();
            }

        }

        private void en_CardSeg2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = en_CardSeg2;

            if (entry.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg3.Focus();
            }
        }

        private void en_CardSeg3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = en_CardSeg3;

            if (entry.Text.ToCharArray().Count() == 4)
            {
                en_CardSeg4.Focus();
            }
        }

        private void en_CardSeg4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = en_CardSeg4;

            if (entry.Text.ToCharArray().Count() == 4)
            {
                en_cvv2.Focus();
            }
        }

        private void en_cvv2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = en_cvv2;

            if (entry.Text.ToCharArray().Count() == 4)
            {
                en_Year.Focus();
            }
        }

        /// <summary>
        /// Year is filled before month in the focus chain, the reverse of the order the save code
        /// reads them.
        /// </summary>
        private void en_Year_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = en_Year;

            if (entry.Text.ToCharArray().Count() == 2)
            {
                en_Month.Focus();
            }
        }

        private void en_Month_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = en_Month;
            if (entry.Text.ToCharArray().Count() == 2)
            {
                // The last link in the chain hands focus to the Save button rather than to another
                // entry.
                btn_Save.Focus();
            }
        }
    }
}
