/*
 * Plain record of one SIM charge, with every field kept as a string. The @ prefix lets the keyword
 * operator serve as a property name.
 */
namespace AlteDor
{
    public class SimChargeInfo
    {
        public string Serial { get; set; }
        public string Number { get; set; }
        public string @operator { get; set; }
        public string Value { get; set; }
        public string NTRefNumber { get; set; }
    }
}
