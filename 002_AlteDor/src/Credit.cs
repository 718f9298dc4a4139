/*
 * SQLite Credit row keyed by an auto-numbered ID. Every other field, including Price, Date, Time
 * and Status, is stored as text, so comparing or summing them needs parsing first.
 */
using SQLite;

namespace AlteDor
{
    [Table("Credit")]
    public class Credit
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string TransactionNumber { get; set; }
        public string CardNumber { get; set; }
        public string Operator { get; set; }
        public string Price { get; set; }
        public string VerificationNumber { get; set; }
        public string SerialNumber { get; set; }
        public string TrackingNumber { get; set; }
        public string ReferenceNumber { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Status { get; set; }
    }
}
