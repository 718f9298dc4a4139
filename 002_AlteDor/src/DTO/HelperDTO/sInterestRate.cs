/*
 * Rate record whose Rate is an int, so it cannot hold a fractional rate.
 */
namespace AlteDor.DTO.HelperDTO
{
    public class sInterestRate
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public int Rate { get; set; }
    }
}
