namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// An application wide function for opening default sms app
    /// </summary>
    public interface IOpenSms
    {
        /// <summary>
        /// Open Sms for sending to a number
        /// </summary>
        /// <param name="number">The number</param>
        void send(string number);
    }
}
