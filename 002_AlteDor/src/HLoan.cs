/*
 * Loan record with amounts, remainder, branch, status and matured-unpaid totals, keeping each date
 * both as a DateTime and as a Persian-calendar string. GetItems builds an in-memory sample list
 * rather than reading from storage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace AlteDor
{
	public class HLoan
	{
		public HLoan()
		{
		}
		public List<HLoan> Items = new List<HLoan>();

        public decimal amount { get; set; }
        public DateTime beginDate { get; set; }
        public string shamsiBeginDate { get; set; }
        public string branchCode { get; set; }
        public string branchName { get; set; }
        public string currency { get; set; }
        public DateTime endDate { get; set; }
        public string shamsiEndDate { get; set; }
        public string loanNumber { get; set; }
        public short payNumber { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        public string persianName { get; set; }
        public decimal loanRemainder { get; set; }
        public decimal preAmount { get; set; }

        public string automaticPaymentAccountNumber { get; set; }
        public string cbLoanNumber { get; set; }
        public int countOfMaturedUnpaid { get; set; }
        public decimal totalMaturedUnpaidAmount { get; set; }
        public int totalRecord { get; set; }

        /// <summary>
        /// Builds a new collection on each call, so callers never share one instance; the Items
        /// field is neither read nor filled here.
        /// </summary>
        public ObservableCollection<HLoan> GetItems()
		{
			var model = new ObservableCollection<HLoan>();

			// Ten passes give loanNumber "0" through "9". Both Persian dates come from the same
			// DateTime.Now through CTimeUtility.FncToPersian, so each row's begin and end dates
			// show the current day.
			for (int i = 0; i < 10; i++)
			{
				model.Add(new HLoan() { shamsiBeginDate = CTimeUtility.FncToPersian(DateTime.Now), shamsiEndDate =CTimeUtility.FncToPersian(DateTime.Now), amount = 12520000000, loanNumber = i.ToString(), type = "قرض الحسنه غیر دولتی" });
			}
			return model;


		}
	}
}
