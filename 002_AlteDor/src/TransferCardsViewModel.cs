/*
 * Holds the fields of a card-to-card transfer: source and destination card codes, CVV2 and an
 * expiry date kept as one string. Each field notifies bindings on every set. It also carries an
 * Items list of the same type, created empty with the instance.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class TransferCardsViewModel : BaseViewModel
    {
        #region Member Variables
        private string _CardCode;
        public string CardCode
        {
            get { return _CardCode; }
            set
            {
                _CardCode = value;
                OnPropertyChanged("CardCode");
            }
        }

        private string _DestinationCardCode;
        public string DestinationCardCode
        {
            get { return _DestinationCardCode; }
            set
            {
                _DestinationCardCode = value;
                OnPropertyChanged("DestinationCardCode");
            }
        }

        private string _CVV2;
        public string CVV2
        {
            get { return _CVV2; }
            set
            {
                _CVV2 = value;
                OnPropertyChanged("CVV2");
            }
        }

        private string _ExpDate;
        public string ExpDate
        {
            get { return _ExpDate; }
            set
            {
                _ExpDate = value;
                OnPropertyChanged("ExpDate");
            }
        }
        #endregion

        #region Member and Constructor
        /// <summary>
        /// Created at construction, unlike CardViewModel's Items, so rows can be added straight
        /// away. Each row is a full TransferCardsViewModel with its own separate Items.
        /// </summary>
        public ObservableCollection<TransferCardsViewModel> Items = new ObservableCollection<TransferCardsViewModel>();
        #endregion
    }
}
