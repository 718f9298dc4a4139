/*
 * Settings record with version, disable and update fields. VersionCode is an int, so it can be
 * compared numerically, while VersionName is free text.
 */
namespace AlteDor.DTO.HelperDTO
{
    public class BelroroSetting
    {
        public int Code { get; set; }
        public string DayMessage { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public bool IsDisable { get; set; }
        public string DisableDescription { get; set; }
        public string UpdateLinkAddress { get; set; }
        public string UpdateDescription { get; set; }
        public bool ForceUpdate { get; set; }
        public string HelpContent { get; set; }
        public bool IsCalsalin { get; set; }
    }
}
