/*
 * SQLite row in table OtherCard storing a card name and code under an auto-assigned OtherCardID.
 */
using SQLite;


namespace AlteDor
{
    [Table("OtherCard")]
    public class OtherCard
    {
        [PrimaryKey, AutoIncrement]
        public int OtherCardID { get; set; }
        public string CardName { get; set; }
        public string Code { get; set; }
    }
}
