/*
 * SQLite row in table TbVersion that pairs a Name with a version string, a numeric Code and an
 * IsUpdated flag. The nested TbVersion enum lists the TbVersionID expected for each reference
 * table, so code can look up a table's row by enum value.
 */
using SQLite;
using System;


namespace AlteDor.DTO
{
    [Table("TbVersion")]
    public class Version
    {
        [PrimaryKey, AutoIncrement]
        public int TbVersionID { get; set; }
        public string Name { get; set; }
        public string version { get; set; }
        public bool IsUpdated { get; set; }
        public int Code { get; set; }

        /// <summary>
        /// The TbVersionID of each reference table.
        /// </summary>
        public enum TbVersion
        {
            MessageTypes = 1,
            Messages = 2,
            LogKinds = 3,
            Provinces = 4,
            Cities = 5,
            Branches = 6,
            SimCardChargeTypes = 7,
            Charities = 8,
            DepositInterestRate = 9
        }
    }
}
