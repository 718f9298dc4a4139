namespace AlteDor
{ 
    /// <summary>
    /// تعریف پیام های راهنما
    /// </summary>
    public static class HelpMessage
    {
        /// <summary>
        /// پیام راهنمای شعب
        /// </summary>
        public const string pgBranch = "راهنمای شعب";
    }

}
