using SQLite;

namespace AlteDor
{
    /// <summary>
    /// Bank list entry with its logo held as raw bytes in the row.
    /// </summary>
    [Table("Bank")]
    public class Bank
    {
        [AutoIncrement, PrimaryKey]
        public int BankID { get; set; }
        public string BankName { get; set; }
        public byte[] Image { get; set; }
        public int Code { get; set; }
    }

    /// <summary>
    /// BankID of the app's own bank in the Bank table.
    /// </summary>
    public enum CardBin
    {
        Eghtesad_Novin = 39
    }
}
