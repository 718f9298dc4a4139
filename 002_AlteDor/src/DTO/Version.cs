using SQLite.Net;
using SQLite.Net.Async;
using SQLite.Net.Attributes;
using System;


namespace AlteDor.DTO
{
    /// <summary>
    /// Maps to TbVersion. It shares its name with System.Version, so importing both namespaces
    /// makes the name ambiguous.
    /// </summary>
    [Table("TbVersion")]
    public class Version
    {
        [PrimaryKey, AutoIncrement]
        public int TbVersionID { get; set; }
        public string Name { get; set; }
        public string version { get; set; }
        public bool IsUpdated { get; set; }
        public int Code { get; set; }
    }
}
