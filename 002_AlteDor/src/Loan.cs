/*
 * SQLite row in table Loan keyed by the LoanNo string itself, so a second row with the same number
 * breaks the primary key.
 */
using SQLite;


namespace AlteDor
{
    [Table("Loan")]
    public class Loan
    {
        [PrimaryKey]
        public string LoanNo { get; set; }
        public string Amount { get; set; }
        public string Installment { get; set; }
        public int Payment { get; set; }
        public int Late { get; set; }
        public int Date { get; set; }
    }
}
