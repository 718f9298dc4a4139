/*
 * SQLite Log row with an integer Type column and the LogType enum of its kinds. Price, Date and
 * Time are text, so sorting by Date compares strings, not dates.
 */
using SQLite;
using System;

namespace AlteDor
{
    [Table("Log")]
    public class Log
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string TransactionNumber { get; set; }
        public string Source { get; set; }
        public string Destination { get; set; }
        public string Owner { get; set; }
        public string Price { get; set; }
        public string TrackingNumber { get; set; }
        public string ReferenceNumber { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
    }

    /// <summary>
    /// The kinds of Log rows: the Type numbers that Logs filters on.
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// The numbers are given explicitly, so rows already saved keep their meaning only while
        /// these values stay the same.
        /// </summary>
        CardTransfer = 1,
        LoanPay = 3,
        Topup = 6,
        BuyPin = 6,
        DepositNT = 8
    }
}
