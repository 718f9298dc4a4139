/*
 * Holds the fields of one bank card for binding: bank identity, card name and number, CVV2, expiry
 * month and year, and two flags. Each raises OnPropertyChanged on every set, even when the value
 * is unchanged. Values are stored as given, and no setter validates or formats them.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class CardViewModel : BaseViewModel
    {
        #region Member Variables
        /// <summary>
        /// Each private backing field is written only through its property, so bindings are
        /// notified of every change made through the setter.
        /// </summary>
        private int _CardID;
        public int CardID
        {
            get { return _CardID; }
            set
            {
                _CardID = value;
                OnPropertyChanged("CardID");
            }
        }

        private int _BankID;
        public int BankID
        {
            get { return _BankID; }
            set
            {
                _BankID = value;
                OnPropertyChanged("BankID");
            }
        }

        private string _BankName;
        public string BankName
        {
            get { return _BankName; }
            set
            {
                _BankName = value;
                OnPropertyChanged("BankName");
            }
        }

        private string _CardName;
        public string CardName
        {
            get { return _CardName; }
            set
            {
                _CardName = value;
                OnPropertyChanged("CardName");
            }
        }

        /// <summary>
        /// The card number is kept as text, so its digits and any leading zeros stay exactly as
        /// entered.
        /// </summary>
        private string _CardNo;
        public string CardNo
        {
            get { return _CardNo; }
            set
            {
                _CardNo = value;
                OnPropertyChanged("CardNo");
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

        /// <summary>
        /// Year and month are separate strings, and nothing here checks that together they form a
        /// valid expiry.
        /// </summary>
        private string _ExpireYear;
        public string ExpireYear
        {
            get { return _ExpireYear; }
            set
            {
                _ExpireYear = value;
                OnPropertyChanged("ExpireYear");
            }
        }

        private string _ExpireMonth;
        public string ExpireMonth
        {
            get { return _ExpireMonth; }
            set
            {
                _ExpireMonth = value;
                OnPropertyChanged("ExpireMonth");
            }
        }

        private bool _BelroroCard;
        public bool BelroroCard
        {
            get { return _BelroroCard; }
            set
            {
                _BelroroCard = value;
                OnPropertyChanged("BelroroCard");
            }
        }

        private bool _IsOwner;
        public bool IsOwner
        {
            get { return _IsOwner; }
            set
            {
                _IsOwner = value;
                OnPropertyChanged("IsOwner");
            }
        }

        #region Member and Constructor
        /// <summary>
        /// Never created in this class, so it stays null until a caller assigns a collection.
        /// Adding rows before that throws a NullReferenceException.
        /// </summary>
        public ObservableCollection<CardViewModel> Items;
        #endregion
        #endregion
    }
}
