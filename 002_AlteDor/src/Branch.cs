/*
 * Holds two branch shapes. Branch is the local SQLite row with an integer CityID. ServerBranch
 * carries a Guid CityID and a City navigation property, so turning one into the other takes a city
 * lookup, not just copying fields.
 */
using SQLite;
using System;
using System.Runtime.CompilerServices;

namespace AlteDor
{
    [Table("Branch")]
    public class Branch : BaseViewModel
    {
        [AutoIncrement, PrimaryKey]
        public int BranchID { get; set; }
        public int CityID { get; set; }
        public string Name { get; set; }
        public int Code { get; set; }
        public string Address { get; set; }
        public int PreNumber { get; set; }
        public string MobileNumber1 { get; set; }
        public string MobileNumber2 { get; set; }
        public string PostalCode { get; set; }
        public string BranchType { get; set; }
        /// <summary>
        /// Coordinate is one string rather than separate latitude and longitude numbers, so any
        /// distance calculation has to parse it first.
        /// </summary>
        public string Coordinate { get; set; }
        public double Distance { get; set; }
    }

    public class ServerBranch : BaseViewModel
    {
        public Guid CityID { get; set; }
        public string Name { get; set; }
        public int Code { get; set; }
        public int BranchCode { get; set; }
        public string Address { get; set; }
        public int PreNumber { get; set; }
        public string MobileNumber1 { get; set; }
        public string MobileNumber2 { get; set; }
        public string PostalCode { get; set; }
        public string BranchType { get; set; }
        public string Coordinate { get; set; }
        public virtual City Cities { get; set; }
    }
}
