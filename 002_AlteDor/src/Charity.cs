/*
 * SQLite row for one charity. It holds Lat and Lng as doubles, and CityID and ProvinceID as plain
 * integers with no declared foreign keys.
 */
using SQLite;

namespace AlteDor
{
    [Table("Charity")]
    public class Charity
    {
        [PrimaryKey, AutoIncrement]
        public int CharityID { get; set; }

        public string CharityName { get; set; }
        public int Code { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
        public double Distance { get; set; }
        public int CityID { get; set; }
        public int ProvinceID { get; set; }
        public string AccountNumber { get; set; }
    }
}
