/*
 * Raises ConnectionStatusChanged with empty arguments for every broadcast it receives, whatever
 * the action; MqttService registers it for connectivity changes and reads the network state
 * itself.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;

namespace AlteDor.Droid
{
    [BroadcastReceiver]
    [IntentFilter(new[] { "lorranex.Starfish.mobile.networkstatusreceiver" })]
    public class NetworkStatusReceiver : BroadcastReceiver
    {
        public event EventHandler ConnectionStatusChanged;

        public override void OnReceive(Context context, Intent intent)
        {
            if (ConnectionStatusChanged != null)
                ConnectionStatusChanged(this, EventArgs.Empty);
        }
    }
}
