/*
 * A sticky started service that sets the static isRunning on start and clears it on destroy. On
 * start it takes the application context and goes into the foreground with notification id 1. An
 * MQTT message handler decodes the UTF-8 payload and passes it to the same notification routine.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Support.V4.App;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Android.Locations;

namespace AlteDor.Droid.Utility.Services
{
    [Service]
    public class PushService : Service
    {
        Context mContext;
        /// <summary>
        /// Static, so other code can ask whether the service is running without a reference to the
        /// instance.
        /// </summary>
        public static bool isRunning = false;
        public PushService()
        {  
        }


        void client1_MessageReceived(object sender, MqttMsgPublishEventArgs e)
        {
            string message = Encoding.UTF8.GetString(e.Message, 0, e.Message.Length);

            showNotification(message);

        }

        static void client1_Unsubscribed(object sender, MqttMsgUnsubscribedEventArgs e)
        {
            Console.WriteLine("Unsubscribed from " + e.MessageId);
        }

        static void client1_ConnectionClosed(object sender, EventArgs e)
        {
        }


        void showNotification(string str)
        {
            NotificationCompat.Builder mBuilder =
                new NotificationCompat.Builder(mContext)
                .SetSmallIcon(Resource.Drawable.Music)
                .SetContentTitle(str)
                .SetContentText(str);
            // The id is always 1, so each later call replaces the current foreground notification
            // instead of adding a new one.
            StartForeground(1, mBuilder.Build());

        }

        public override void OnDestroy()
        {
            isRunning = false;
            base.OnDestroy();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            isRunning = true;

            // The notification builder needs mContext, so this assignment must come before
            // showNotification, including any later call from the message handler.
            mContext = Application.Context;
            showNotification("Example Bank");

            // Sticky asks Android to recreate the service if the process is killed.
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }


        public void OnLocationChanged(Location location)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

    }
}
