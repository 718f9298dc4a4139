/*
 * Plain holder for one card transaction, with amount as a decimal and transactionDate as a
 * DateTime. PersianActivityType and PersianTransactionType are separate strings beside
 * activityType and transactionType, and nothing in this class fills them in.
 */
using System;
using System.Xml.Serialization;

namespace AlteDor
{
    public class CardTransaction
    {
        public string activityType { get; set; }
        public string PersianActivityType { get; set; }
        public decimal amount { get; set; }
        public string description { get; set; }
        public string issuerName { get; set; }
        public string issuerNumber { get; set; }
        public string opponentIssuerName { get; set; }
        public string opponentIssuerNumber { get; set; }
        public string pan { get; set; }
        public DateTime transactionDate { get; set; }
        public string transactionType { get; set; }
        public string PersianTransactionType { get; set; }
    }
}
