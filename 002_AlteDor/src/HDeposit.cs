/*
 * Deposit record with lowercase auto-properties and a GetItems method that returns fixed sample
 * deposits.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace AlteDor
{
    public class HDeposit
    {
        private string _branchCode;
        private string _currency;
        private string _depositNumber;
        private string _depositTitle;
        private string _groupField;
        private decimal _availableBalance;
        private decimal _balance;
        public string branchCode { get; set; }
        public string currency { get; set; }
        public string depositNumber { get; set; }
        public string depositTitle { get; set; }
        public string groupField { get; set; }
        public decimal availableBalance { get; set; }
        public decimal balance { get; set; }
        /// <summary>
        /// Each call creates a new collection of 100 identical HDeposit objects. branchCode and
        /// groupField stay null because the initializer does not set them.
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
        /// Items is initialised to an empty list so it is never null, but GetItems does not add to
        /// it.
        /// </summary>
        public List<HDeposit> Items = new List<HDeposit>();
    }
}
