/*
 * SQLite row in table Card for one payment card, keyed by a CardID the database assigns on insert,
 * with the expiry year and month stored as strings.
 */
using SQLite;
using System;


namespace AlteDor
{
    [Table("Card")]
    public class Card
    {
        [PrimaryKey, AutoIncrement]
        public int CardID { get; set; }
        public int BankID { get; set; }
        public string BankName { get; set; }
        public string CardName { get; set; }
        public string CardNo { get; set; }
        public string CVV2 { get; set; }
        public string ExpireYear { get; set; }
        public string ExpireMonth { get; set; }
        public Boolean IsOwner { get; set; }
    }
}
