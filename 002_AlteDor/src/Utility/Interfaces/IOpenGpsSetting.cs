namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for opening device gps setting
    /// </summary>
    public interface IOpenGpsSetting
    {
        /// <summary>
        /// This method will open the device gps setting
        /// </summary>
        void open();
    }
}
