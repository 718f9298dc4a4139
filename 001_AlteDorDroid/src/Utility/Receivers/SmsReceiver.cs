/*
 * Receives data SMS broadcasts on port 1375. It unpacks the "pdus" extra into SmsMessage objects,
 * decodes each message's user data as UTF-8, and shows every sender and body together in one long
 * toast.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Telephony;
using System.Text;

namespace AlteDor.Droid.Utility.Receivers
{
    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "android.intent.action.DATA_SMS_RECEIVED" }, DataScheme = "sms", DataPort = "1375")]
    class SmsReceiver : BroadcastReceiver
    {
        string action, message, from;

        public override void OnReceive(Context context, Intent intent)
        {
            var myAction = "android.intent.action.DATA_SMS_RECEIVED";
            if (intent.Action != myAction)
                return;

            Bundle bundle = intent.Extras;
            if (bundle == null)
            {
                return;
            }

            Java.Lang.Object pdusObject = bundle.Get("pdus");
            // The extra is a Java array of byte arrays, so it is read through its JNI handle and
            // not cast straight to a .NET type.
            Java.Lang.Object[] pdus = Android.Runtime.JNIEnv.GetArray<Java.Lang.Object>(pdusObject.Handle);
            SmsMessage[] msgs = new SmsMessage[pdus.Length];
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < msgs.Length; i++)
            {
                // Each element is sized from its JNI length first, and then copied into a managed
                // byte array so that CreateFromPdu can parse it.
                var pdu = new byte[Android.Runtime.JNIEnv.GetArrayLength(pdus[i].Handle)];
                Android.Runtime.JNIEnv.CopyArray(pdus[i].Handle, pdu);
                msgs[i] = SmsMessage.CreateFromPdu(pdu);
                // A message from 12345 with body "hi" adds "SMS From: 12345", a newline, "Body:
                // hi" and another newline.
                sb.Append(string.Format("SMS From: {0}{1}Body: {2}{1}", msgs[i].OriginatingAddress, System.Environment.NewLine, Encoding.UTF8.GetString(msgs[i].GetUserData())));
            }
            Toast.MakeText(context, sb.ToString(), ToastLength.Long).Show();
        }
    }
}
