/*
 * SQLite City row with an auto-numbered CityID, a name and the integer ProvinceID of its province.
 */
using SQLite;

namespace AlteDor
{
    [Table("City")]
    public class City
    {
        [AutoIncrement, PrimaryKey]
        public int CityID { get; set; }
        public string Name { get; set; }
        public int ProvinceID { get; set; }
    }
}
