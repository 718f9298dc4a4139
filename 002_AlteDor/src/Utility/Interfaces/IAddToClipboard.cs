namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for adding a text to operating system's clipboard
    /// </summary>
    public interface IAddToClipboard
    {
        /// <summary>
        /// This method will add passed text to operating system's clipboard
        /// </summary>
        /// <param name="text">The text</param>
        void add(string text);
    }
}
