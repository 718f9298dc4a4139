/*
 * One account statement line with balance, transfer amount, reference, branch and date, the date
 * kept both as a DateTime and as a Persian-calendar string. GetItems builds a sample list of one
 * hundred lines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace AlteDor
{
	public class HStatement
	{
		public HStatement()
		{
		}
		public List<HStatement> Items = new List<HStatement>();

		public int Index { get; set; }

        public string agentBranchCode { get; set; }
        public string agentBranchName { get; set; }
        public decimal balance { get; set; }
        public string description { get; set; }
        public string referenceNumber { get; set; }
        public long serial { get; set; }
        public decimal transferAmount { get; set; }
        public DateTime date { get; set; }
        public string shamsiDate { get; set; }


        public ObservableCollection<HStatement> GetItems()
		{
			var model = new ObservableCollection<HStatement>();

			// Index is i + 1, so rows are numbered 1 to 100; every row gets the same date, balance
			// and transfer amount.
			for (int i = 0; i < 100; i++)
			{
				model.Add(new HStatement() {Index= i + 1, shamsiDate = CTimeUtility.FncToPersian(DateTime.Now), date = DateTime.Now, balance = 102100000000000, transferAmount = 1500 });
			}
			return model;


		}
	}
}
