/*
 * SQLite row in table Invoice holding a transaction's date, amount and remaining amount as
 * integers, keyed by an auto-assigned InvoiceID.
 */
using SQLite;
using System;


namespace AlteDor
{
    [Table("Invoice")]
    public class Invoice
    {

        [PrimaryKey, AutoIncrement]
        public int InvoiceID { get; set; }
        public DateTime TransactionDate { get; set; }
        public int TransactionAmount { get; set; }
        public int RemainnAmount { get; set; }
    }
}
