/*
 * SQLite row for a charge type, keyed by an auto-numbered id, with ServiceID stored as text and
 * two title strings.
 */
using SQLite;

namespace AlteDor
{
    [Table("SimChargeType")]
    public class SimChargeType
    {
        [PrimaryKey, AutoIncrement]
        public int SimChargeTypeID { get; set; }

        public string ServiceID { get; set; }
        public string ForeignTitle { get; set; }
        public string Title { get; set; }
    }
}
