/*
 * Shows one saved bank card in a recycled FastCell list and wires its buttons to card-to-card
 * transfer, card blocking and a transaction lookup. SetupCell packs card data into the buttons'
 * ClassId strings, and the click handlers read it back from there rather than from the binding
 * context, so a click reflects the last SetupCell call. Transfer and blocking first check
 * appViewModel.LoginStatus and show a login alert otherwise. Transfer fills the shared
 * transferCardsViewModel before opening pgTransferCards, and if the card has no CVV2 it offers to
 * open pgAddCards instead.
 */
using AlteDor.Views.Xaml;
using System;
using System.Threading.Tasks;
using static AlteDor.ViewModels;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class CardCell : TwinTechs.Controls.FastCell
    {
        public string PurpleColor = "590b95";
        public CardCell()
        {
        }

        /// <summary>
        /// Loads the XAML layout and sets both layout backgrounds before any SetupCell call touches
        /// the named controls.
        /// </summary>
        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
        }

        /// <summary>
        /// isRecycled is not read: each call rewrites every control from the current binding
        /// context. If the context is not a CardViewModel, the controls keep the values of the card
        /// they showed before.
        /// </summary>
        protected override void SetupCell(bool isRecycled)
        {
            var item = this.BindingContext as CardViewModel;
            if (item != null)
            {
                // The image file name comes from the bank ID, e.g. BankID 12 gives "bank12.png".
                img_Bank.Source = ImageSource.FromFile("bank" + item.BankID + ".png");
                lbl_CardName.Text = item.CardName;
                lbl_CardsNumber.Text = item.CardNo.ToString();
                lbl_BankName.Text = "بانک " + ": " + item.BankName;
                // Format is "CardNo,CVV2,YearMonth", with year and month joined with no separator,
                // e.g. year 1402 and month 5 give "14025". An empty CVV2 leaves an empty middle
                // field, which the transfer handler checks for.
                btn_Transfer.ClassId = item.CardNo.ToString() + "," + item.CVV2.ToString() + "," + item.ExpireYear.ToString() + item.ExpireMonth.ToString();
                btn_HotCard.ClassId = item.CardNo.ToString();
                // Transfer, block and transaction actions are shown only for cards flagged
                // BelroroCard.
                btn_HotCard.IsVisible = item.BelroroCard;
                btn_Transfer.IsVisible = item.BelroroCard;
                btn_DepositSelect.IsVisible = item.BelroroCard;
            }
        }

        protected async void btn_Transfer_OnClick(object sender, EventArgs e)
        {
            if (appViewModel.LoginStatus == true)
            {
                // With the SetupCell format this gives three parts: card number, CVV2 and expiry.
                string[] arrPairs = btn_Transfer.ClassId.ToString().Split(new char[] { ',' });
                transferCardsViewModel.CardCode = arrPairs[0];
                transferCardsViewModel.CVV2 = arrPairs[1];
                transferCardsViewModel.ExpDate = arrPairs[2];
                transferCardsViewModel.DestinationCardCode = "کارت مقصد";
                // The shared view model is filled before this check, so it holds this card's data
                // even when the CVV2 path returns without navigating.
                if (string.IsNullOrEmpty(arrPairs[1]))
                {
                    CvvError(arrPairs[0]);
                    return;
                }
                await Application.Current.MainPage.Navigation.PushAsync(new pgTransferCards());
            }
            else
            {
                CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
            }
        }

        /// <summary>
        /// If the user confirms, looks the card up by number in the local Cards store and opens the
        /// first match modally so the CVV2 can be entered. Cancelling or finding no match does
        /// nothing.
        /// </summary>
        async void CvvError(string cardNumber)
        {
            var CVV2result = await Application.Current.MainPage.DisplayAlert("توجه", "کاربر گرامی لطفا CVV2  کارت خود را وارد نمایید", "تایید", "انصراف");
            if (CVV2result)
            {
                using (Cards db = new Cards())
                {
                    var cards = db.CardViewModel_Select_By_Number(cardNumber);
                    if (cards.Count > 0) Application.Current.MainPage.Navigation.PushModalAsync(new pgAddCards(cards[0]));
                }
            }
        }

        protected async void btn_DepositSelect_OnClick(object sender, EventArgs e)
        {
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(100);
            // This ClassId holds only the card number, and dashes are removed, e.g. "1234-5678"
            // becomes "12345678".
            var cardNumber = btn_HotCard.ClassId.ToString().Replace("-", "");
            bool loaded = await new CRestWebService().GetCardTransactions(cardNumber);
            // Success navigates first and then closes the loading dialog. Failure closes it and
            // shows a warning toast, so the dialog is closed on both paths.
            if (loaded)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new pgCardTransactions());
                await Task.Delay(30);
                CDialog.ManualLoading(null);
                return;
            }
            await Task.Delay(100);
            CDialog.ManualLoading(null);
            CDialog.Toast(Acr.UserDialogs.ToastEvent.Warn);
        }

        protected async void btn_HotCard_OnClick(object sender, EventArgs e)
        {
            if (appViewModel.LoginStatus == true)
            {
                var result = await Application.Current.MainPage.DisplayAlert("انسداد کارت", "آیا مطمئن به انسداد کارت می باشید ؟", "تایید", "انصراف");
                if (result)
                {
                    // The web call gets the number without dashes, while the success message shows
                    // the ClassId as stored.
                    var res = await new CRestWebService().HotCard(btn_HotCard.ClassId.ToString().Replace("-", ""));
                    if (res)
                        CDialog.showImage("انسداد کارت با موفقیت انجام شد.", "", btn_HotCard.ClassId.ToString(), true, 5000);
                    else
                        CDialog.Toast(Acr.UserDialogs.ToastEvent.Warn);
                }
            }
            else
            {
                CDialog.Alert("کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید", "ورود");
            }
        }
    }
}
