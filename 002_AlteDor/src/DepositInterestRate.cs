/*
 * SQLite table row with the same Code, Name and Rate fields as sInterestRate.
 */
using SQLite;

namespace AlteDor
{
    [Table("DepositInterestRate")]
    public class DepositInterestRate : BaseViewModel
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public int Rate { get; set; }
    }
}
