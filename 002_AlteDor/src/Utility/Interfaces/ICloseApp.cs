namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide interface fo closing application
    /// </summary>
    public interface ICloseApp
    {
        /// <summary>
        /// This method will close the application
        /// </summary>
        void Close();
    }
}
