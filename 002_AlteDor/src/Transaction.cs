/*
 * Plain record with loan and deposit numbers, reference strings, a decimal Amount, a long
 * CustomerCode, an IsError flag and two int action-type codes.
 */
namespace AlteDor
{
    public class Transaction
    {
        public string LoanNumber { get; set; }
        public string DepositNumber { get; set; }
        public long CustomerCode { get; set; }
        public string ResNumber { get; set; }
        public string RefNumber { get; set; }
        public decimal Amount { get; set; }
        public bool IsError { get; set; }
        public int CalsalinActionType { get; set; }
        public string NTRefNumber { get; set; }
        public int MainActionType { get; set; }
    }
}
