/*
 * Holds the source account, source loan and destination loan numbers for a loan payment, each as
 * text that raises OnPropertyChanged on every set.
 */
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class PayLoanViewModel : BaseViewModel
    {
        #region Member Variables
        /// <summary>
        /// Stored exactly as entered. No setter trims, checks or formats the numbers, so any
        /// validation must happen outside this class.
        /// </summary>
        private string _AcountNumber;
        public string AcountNumber
        {
            get { return _AcountNumber; }
            set
            {
                _AcountNumber = value;
                OnPropertyChanged("AcountNumber");
            }
        }

        private string _LoanNumber;
        public string LoanNumber
        {
            get { return _LoanNumber; }
            set
            {
                _LoanNumber = value;
                OnPropertyChanged("LoanNumber");
            }
        }

        private string _DestinationLoanNumber;
        public string DestinationLoanNumber
        {
            get { return _DestinationLoanNumber; }
            set
            {
                _DestinationLoanNumber = value;
                OnPropertyChanged("DestinationLoanNumber");
            }
        }
        #endregion
    }
}
