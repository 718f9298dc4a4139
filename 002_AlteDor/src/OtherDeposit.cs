/*
 * SQLite row in table OtherDeposit storing a deposit number and name under an auto-assigned
 * OtherDepositID.
 */
using SQLite;


namespace AlteDor
{
    [Table("OtherDeposit")]
    public class OtherDeposit
    {
        [PrimaryKey, AutoIncrement]
        public int OtherDepositID { get; set; }
        public string DepositNo { get; set; }
        public string DepositName { get; set; }
    }
}
