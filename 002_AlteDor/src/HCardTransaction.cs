/*
 * Record of deposit fields whose GetItems returns fixed HDeposit sample rows rather than anything
 * stored on the object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace AlteDor
{
    public class HCardTransaction
    {
        private string _branchCode;
        private string _currency;
        private string _depositNumber;
        private string _depositTitle;
        private string _groupField;
        private decimal _availableBalance;
        private decimal _balance;
        public string BranchCode { get; set; }
        public string Currency { get; set; }
        public string DepositNumber { get; set; }
        public string DepositTitle { get; set; }
        public string GroupField { get; set; }
        public decimal AvailableBalance { get; set; }
        public decimal Balance { get; set; }

        /// <summary>
        /// Builds a new collection of 100 identical HDeposit objects on each call. Each has
        /// availableBalance 10000000, balance 10000 and the same depositNumber. It reads nothing
        /// from this instance, so every call returns fresh but equal data.
        /// </summary>
        public ObservableCollection<HDeposit> GetItems()
        {
            ObservableCollection<HDeposit> deposits = new ObservableCollection<HDeposit>();
            for (int i = 0; i < 100; i++)
            {
                deposits.Add(new HDeposit()
                {
                    availableBalance = 10000000,
                    balance = 10000,
                    currency = "ریال",
                    depositTitle = "کوتاه مدت",
                    depositNumber = "2196546943103654"
                });
            }

            return deposits;
        }
        /// <summary>
        /// Items starts as an empty list, and GetItems neither reads nor fills it.
        /// </summary>
        public List<HDeposit> Items = new List<HDeposit>();
    }
}
