/*
 * Record with an issue date, Number and PageCount as long, and five cheque counts typed short.
 * Each count can go no higher than 32767.
 */
using System;

namespace AlteDor.DTO.HelperDTO
{
   public class CheckList
    {
        public DateTime IssueDate { get; set; }
        public long Number { get; set; }
        public short NumberOfPartialCashCheque { get; set; }
        public short NumberOfPassCheque { get; set; }
        public short NumberOfPermanentBlockedCheque { get; set; }
        public short NumberOfRejectCheque { get; set; }
        public short NumberOfUnusedCheque { get; set; }
        public long PageCount { get; set; }
    }
}
