/*
 * One cheque held in public fields: a decimal Balance, two DateTime stamps, and text for Number,
 * Status and Description.
 */
using System;

namespace AlteDor.DTO.HelperDTO
{
    public class Cheque
    {
        public decimal Balance;
        public DateTime ChangeStatusDate;
        public string Description;
        public string Number;
        public DateTime RegisterChequeDarte;
        public string Status;
    }
}
