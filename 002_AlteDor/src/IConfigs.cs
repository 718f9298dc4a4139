namespace AlteDor
{
    /// <summary>
    /// کانفیگ های اتصال به بانک دا
    /// </summary>
    public interface IConfigs
    {
        /// <summary>
        /// Path of the local database file.
        /// </summary>
        string DbPath
        {
            get;
        }
    }
}
