/*
 * Card record with Amount and CardsNumber, plus two generators of fixed sample cards. GetItems
 * builds 10 cards on the calling thread. GetItemsAsync builds 10000 inside Task.Run, so that loop
 * runs off the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace AlteDor
{
    public class HCards
    {
        private decimal _amount;
        private DateTime _beginDate;
        private string _branchCode;
        private string _branchName;
        private string _currency;
        private DateTime _endDate;
        private string _loanNumber;
        private short _payNumber;
        private string _status;
        private string _type;
        public decimal Amount { get; set; }
        public string CardsNumber { get; set; }
        public async Task<ObservableCollection<HCards>> GetItemsAsync()
        {
            ObservableCollection<HCards> cards = new ObservableCollection<HCards>();
            // The method awaits Task.Run before it returns the collection, so the caller always
            // receives all 10000 items at once and never a partly filled collection.
            await Task.Run(async () => {

                for (int i = 0; i < 10000; i++)
                {
                    cards.Add(new HCards()
                    {
                        Amount = 12500000000,
                        CardsNumber = "1254-4549-8787-5898"
                    });
                }
            });

            return cards;
        }
        public ObservableCollection<HCards> GetItems()
        {
            ObservableCollection<HCards> cards = new ObservableCollection<HCards>();
            for (int i = 0; i < 10; i++)
            {
                // The value 12500000000 is too large for an int. It compiles as a long literal
                // that is converted to decimal for Amount.
                cards.Add(new HCards()
                {
                    Amount = 12500000000,
                    CardsNumber = "1254-4549-8787-5898"
                });
            }

            return cards;
        }
        /// <summary>
        /// Items is a separate list, and neither generator adds to it.
        /// </summary>
        public List<HCards> Items = new List<HCards>();
    }
}
