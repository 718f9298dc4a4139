namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for opening a link
    /// </summary>
    public interface IOpenLink
    {
        /// <summary>
        /// This function will open the link
        /// </summary>
        /// <param name="url">The url of the link to open</param>
        void open(string url);
    }
}
