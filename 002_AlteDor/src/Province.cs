/*
 * SQLite row in table Province: a name with an auto-assigned ProvinceID.
 */
using SQLite;


namespace AlteDor
{
    [Table("Province")]
    public class Province
    {
        [PrimaryKey, AutoIncrement]
        public int ProvinceID { get; set; }
        public string Name { get; set; }
    }
}
