namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for sending a sms to number
    /// </summary>
    public interface ISendSms
    {
        /// <summary>
        /// Send a sms message to a number
        /// </summary>
        /// <param name="number">The numbetr</param>
        /// <param name="message">The message</param>
        void send(string number, string message);
    }
}
