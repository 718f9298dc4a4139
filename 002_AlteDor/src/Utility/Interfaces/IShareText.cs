namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for interact with android Share ability by method calling
    /// </summary>
    public interface IShareText
    {
        /// <summary>
        /// This method will open the android default share activity
        /// </summary>
        /// <param name="title">The title of share activity which is seen by user after opening share activity window</param>
        /// <param name="bodyText">The text which is needed to be shared</param>
        void share(string title, string bodyText);
    }
}
