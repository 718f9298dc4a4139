namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for using yaghout technique
    /// </summary>
    public interface IYaghout
    {
        /// <summary>
        /// Get the text for yaghout 
        /// </summary>
        string[] get();
        /// <summary>
        /// Reset the times of showing yaghout
        /// </summary>
        void reset();
    }
}
