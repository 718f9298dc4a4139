namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// A function for getting Device Dpi
    /// </summary>
    public interface IGetDpi
    {
        /// <summary>
        /// Get the device dpi
        /// </summary>
        /// <returns>float of device dpi</returns>
        float getDpi();
    }
}
