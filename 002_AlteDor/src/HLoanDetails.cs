/*
 * Summary figures for one loan: amount, paid and unpaid counts and totals, discount, currency and
 * matured-unpaid data. GetItem returns a new fixed sample and does not read or change the instance
 * it is called on.
 */
using System;

namespace AlteDor
{
	public class HLoanDetails
	{
		public HLoanDetails()
		{
		}

		private decimal _Amount;
		public decimal Amount
		{
			get { return _Amount; }
			set { _Amount = value; }
		}

		public int CountOfPaid { get; set; }

		private int _CountOfUnpaid;
		public int CountOfUnpaid
		{
			get { return _CountOfUnpaid; }
			set { _CountOfUnpaid = value; }
		}

		private String _Currency;
		public String Currency
		{
			get { return _Currency; }
			set { _Currency = value; }
		}

		private decimal _Discount;
		public decimal Discount
		{
			get { return _Discount; }
			set { _Discount = value; }
		}

		public decimal TotalPaidAmount { get; set; }

		public decimal TotalUnpaidAmount { get; set; }

        public string automaticPaymentAccountNumber { get; set; }
        public string cbLoanNumber { get; set; }
        public int countOfMaturedUnpaid { get; set; }
        public decimal totalMaturedUnpaidAmount { get; set; }
        public int totalRecord { get; set; }


        public HLoanDetails GetItem()
		{
			// Only four properties are set; Currency and the other string properties stay null,
			// and the remaining numbers stay zero.
			return new HLoanDetails() { Amount = 100000, CountOfPaid = 100, CountOfUnpaid = 10, Discount = 100 };
		}
	}
}
