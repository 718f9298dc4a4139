/*
 * Holds source and destination deposit codes for a deposit transfer, each notifying bindings on
 * every set, plus an Items list of the same type.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class TransferDepositViewModel : BaseViewModel
    {
        #region Member Variables
        private string _DepositCode;
        public string DepositCode
        {
            get { return _DepositCode; }
            set
            {
                _DepositCode = value;
                OnPropertyChanged("DepositCode");
            }
        }

        private string _DestinationDepositCode;
        public string DestinationDepositCode
        {
            get { return _DestinationDepositCode; }
            set
            {
                _DestinationDepositCode = value;
                OnPropertyChanged("DestinationDepositCode");
            }
        }
        #endregion

        #region Member and Constructor
        /// <summary>
        /// Created empty with each instance, so rows can be added at once. Every row carries its
        /// own empty Items as well.
        /// </summary>
        public ObservableCollection<TransferDepositViewModel> Items = new ObservableCollection<TransferDepositViewModel>();
        #endregion
    }
}
