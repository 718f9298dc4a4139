namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for getting the current application version code
    /// </summary>
    public interface IGetVersionCode
    {
        /// <summary>
        /// Get the current application version code
        /// </summary>
        /// <returns>integer of version code</returns>
        int get();
    }
}
