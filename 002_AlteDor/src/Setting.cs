/*
 * SQLite row in table Setting holding one named value as a string, keyed by an auto-assigned
 * SettingID.
 */
using SQLite;


namespace AlteDor
{
    [Table("Setting")]
    public class Setting
    {
        [PrimaryKey, AutoIncrement]
        public int SettingID { get; set; }
        public string SettingName { get; set; }
        public string Value { get; set; }
    }
}
