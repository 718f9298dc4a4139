namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for registeration of device for receiving push message throug GooglePush services
    /// </summary>
    public interface IPush
    {
        /// <summary>
        /// This method will register the device for google push message
        /// </summary>
        void get();
    }
}
