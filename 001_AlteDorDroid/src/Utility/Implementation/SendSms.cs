using Android.Telephony;
using AlteDor.Utility.Interfaces;

namespace AlteDor.Droid.Utility.Implementation
{
    /// <summary>
    /// Sends a text message, the channel RestImplement uses when the connection setting is not "net".
    /// </summary>
    class SendSms : ISendSms
    {
        public void send(string number, string message)
        {
            SmsManager.Default.SendTextMessage(number, null, message, null, null);
        }
    }
}
