/*
 * Lists the user's bank cards in lst_Deposit and opens the add, edit, transfer and help screens
 * from it. Each appearance, and each set of Refresh, runs LoadData, which calls GetItems. When the
 * static BelroroCardsVisible flag is on, GetItems first inserts the unexpired cards from
 * App.sCards that are not already stored into the local Cards store, then binds the list;
 * otherwise it binds only the non-Belroro cards. TransferClick takes a comma-separated card string
 * from a binding, fills the shared transfer view model and pushes the transfer page.
 */
using AlteDor.DTO.HelperDTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class pgCards : ContentPage, INotifyPropertyChanged
    {
        
        #region Variables

        #region Private & internal Variables
        #endregion

        #region Field and Property Variables
        public event PropertyChangedEventHandler PropertyChanged;

        private string _TransferClick;

        private bool _Refresh;
        /// <summary>
        /// Static, so it is shared by every pgCards instance and decides which branch GetItems
        /// takes.
        /// </summary>
        public static bool BelroroCardsVisible;
        /// <summary>
        /// Working list of server cards; GetItems points it at App.sCards, and check removes
        /// entries whose Pan matches a stored card.
        /// </summary>
        List<SCard> Serverlist = new List<SCard>();
        #endregion
        #endregion

        #region Properties

        public string TransferClick
        {
            get { return _TransferClick; }
            set
            {
                _TransferClick = value;
                // The value is expected as card code, CVV2 and expiry date joined by commas, so
                // "A,B,C" puts A in CardCode, B in CVV2 and C in ExpDate; fewer than three parts
                // throws when indexing.
                if (_TransferClick != null)
                {
                    string[] cardData = this._TransferClick.Split(Convert.ToChar(","));
                    ViewModels.transferCardsViewModel.CardCode = cardData[0];
                    ViewModels.transferCardsViewModel.CVV2 = cardData[1];
                    ViewModels.transferCardsViewModel.ExpDate = cardData[2];                   
                    ViewModels.transferCardsViewModel.DestinationCardCode = "کارت مقصد";
                    // The transfer page opens only when a CVV2 was given; with "A,,C" the view
                    // model is still filled but no page is pushed.
                    if (!string.IsNullOrEmpty(cardData[1]))
                    {
                        Navigation.PushAsync(new pgTransferCards());

                    }
                }
                OnPropertyChanged("TransferClick");
            }
        }
        public bool Refresh
        {
            get { return _Refresh; }
            set
            {
                _Refresh = value;
                // Reloads on every assignment whatever the value, so setting Refresh to false also
                // reloads.
                LoadData();
                OnPropertyChanged("Refresh");
            }
        }
        #endregion

        #region Constructor
        public pgCards(bool IsBelroroToken)
        {
            InitializeComponent();
            BackgroundColor = App.TransparentBackgroundColor;

            this.st_Search.BackgroundColor = Color.FromHex("#e2e2e0");

            this.lst_Deposit.ItemTapped += lst_Deposit_ItemTapped;
            this.lst_Deposit.HasUnevenRows = true;

            // One recognizer serves all three stacks; Menu_Clicked compares the sender with st1,
            // st2 and st3 to pick the action.
            var menuTapGestureRecognizer = new TapGestureRecognizer();
            menuTapGestureRecognizer.Tapped += (s, e) => {
                Menu_Clicked(s, e);
            };

            this.st1.GestureRecognizers.Add(menuTapGestureRecognizer);
            this.st2.GestureRecognizers.Add(menuTapGestureRecognizer);
            this.st3.GestureRecognizers.Add(menuTapGestureRecognizer);
        }
        #endregion

        #region Events
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the shared FastCellCache when the page leaves; OnAppearing rebuilds the list
            // through LoadData anyway.
            AppHelper.FastCellCache.FlushAllCaches();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            LoadData();
        }
        public void LoadData()
        {
            // GetItems is not awaited, but it contains no await, so it runs to completion
            // synchronously before LoadData returns.
            GetItems();
        }
        async public Task<bool> GetItems()
        {
            if (BelroroCardsVisible)
            {
                List<Card> BankCards;
                using (Cards cards = new Cards())
                {
                    BankCards = cards.Card_SelectAll();
                }

                Serverlist = App.sCards;
                // check returns false for every card, so the query selects nothing; it runs only
                // for its side effect of removing already stored cards from Serverlist.
                var matchQuery = from storedCard in BankCards
                                 where check(storedCard.CardNo)
                                 select storedCard;
                // ToList forces the deferred query to run; without it check would never be called
                // and no server card would be removed from Serverlist before the insert loop.
                matchQuery.ToList();
                Card serverCard = new Card();
                for (int i = 0; i < Serverlist.Count; i++)
                {
                    serverCard.CardName = Serverlist[i].CustomerFirstName + " " + Serverlist[i].CustomerLastName;
                    serverCard.BankID = (int)CardBin.Eghtesad_Novin;
                    serverCard.BankName = "نمونه";
                    // Needs a Pan of at least 16 characters; 1111222233334444 becomes
                    // 1111-2222-3333-4444, the dashed form that check strips again when matching.
                    string CardNo = Serverlist[i].Pan.Substring(0, 4) + "-" + Serverlist[i].Pan.Substring(4, 4) + "-"
                        + Serverlist[i].Pan.Substring(8, 4) + "-" + Serverlist[i].Pan.Substring(12, 4);


                    serverCard.CardNo = CardNo;
                    serverCard.CVV2 = "";
                    // Keeps the last two digits of the Persian year, padded, so 1412 gives "12" and
                    // 1403 gives "03" (pgAddCards asks for two digits).
                    serverCard.ExpireYear = (CTimeUtility.FncToPersianYear(Serverlist[i].ExpireDate) % 100).ToString("00");
                    // A one-digit month is padded below, so 3 becomes "03" while 11 stays "11".
                    int expireMonth = CTimeUtility.FncToPersianMonth(Serverlist[i].ExpireDate);
                    string monthText = expireMonth.ToString();
                    if (expireMonth < 10)
                    {
                        monthText = "0" + monthText;
                    }
                    serverCard.ExpireMonth = monthText;
                    serverCard.IsOwner = true;
                    // Only cards whose expiry is now or later are inserted; expired server cards
                    // are left out of the store.
                    if (compareTime(Serverlist[i].ExpireDate))
                    {
                        using (Cards cards = new Cards())
                        {
                            {

                                cards.Card_Insert(
                                    serverCard
                                );

                            }
                        }
                    }

                }
                using (Cards cards = new Cards())
                {
                    // The list is bound from the store after the inserts, so the rows just added
                    // appear with the stored ones.
                    lst_Deposit.ItemsSource = cards.CardViewModel_SelectAll();
                }

            }
            else
            {
                using (Cards cards = new Cards())
                {
                    lst_Deposit.ItemsSource = cards.CardViewModel_SelectAllNonBelroro();
                }
            }
            return true;
        }
        bool check(string cardNumber)
        {
            // Stored numbers carry dashes and server Pans do not, so dashes are removed before
            // comparing.
            cardNumber = cardNumber.Replace("-", "");
            for (int i = 0; i < Serverlist.Count; i++)
            {
                if (Serverlist[i].Pan.Equals(cardNumber))
                {
                    Serverlist.RemoveAt(i);
                }
            }
            return false;
        }
        bool compareTime(DateTime dt)
        {
            DateTime now = DateTime.Now;
            // Gives true when dt is at or after the current local time: an expiry tomorrow gives
            // true, one yesterday gives false.
            int comparison = DateTime.Compare(dt, now);
            if (comparison < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        async void Menu_Clicked(object sender, EventArgs e)
        {
            var menu = (StackLayout)sender;
            // Dims the stack, starts a 250 ms fade back to 0.8 without waiting, and pulses the
            // scale to 0.9 and back around its centre, 30 ms each way, before acting.
            menu.Opacity = 0.2;
            menu.FadeTo(0.8, 250);
            menu.AnchorX = 0.48;
            menu.AnchorY = 0.48;
            await menu.ScaleTo(0.9, 30, Xamarin.Forms.Easing.Linear);
            await menu.ScaleTo(1, 30, Xamarin.Forms.Easing.Linear);
            // st1 shows help, st2 opens pgAddCards modally for a new card, and st3 returns to the
            // navigation root.
            if (menu == st1)
            {
                await DisplayAlert("راهنما", "با زدن بر روی  'کارت جدید' می توانید کارت های خود را به لیست اضافه کنید."
                    + " همچنین برای ویرایش هر کارت روی آن کلیک کنید.", "تایید");
            }
            else if (menu == st2) //add new card
            {
                await Navigation.PushModalAsync(new pgAddCards());
            }
            else if (menu == st3) //exit
            {
                await Navigation.PopToRootAsync();
            }

            // Restored only after the chosen action's awaited dialog or navigation finishes.
            menu.Opacity = 1;
            menu.FadeTo(1, 250);
        }

        private void en_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        protected void btn_BelroroCards_OnClick(object sender, EventArgs e)
        {
        }

        protected void btn_DiffrentBank_OnClick(object sender, EventArgs e)
        {
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raises this class's own PropertyChanged event used by TransferClick and Refresh;
            // nothing happens when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected void lst_Deposit_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Items come from the CardViewModel lists bound in GetItems; the tapped card is handed
            // to pgAddCards, opened modally.
            CardViewModel card = (CardViewModel)e.Item;
            Navigation.PushModalAsync(new pgAddCards(card));
        }
        #endregion

    }
}
