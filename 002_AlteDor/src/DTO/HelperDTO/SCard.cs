/*
 * Card details held in public fields rather than properties, with ExpireDate and IssueDate as
 * DateTime.
 */
using System;

namespace AlteDor.DTO.HelperDTO
{
   public class SCard
    {
        public DateTime ExpireDate;
        public string CustomerFirstName;
        public string CustomerLastName;
        public string Pan;
        public DateTime IssueDate;
        public string CardStatus;
    }
}
