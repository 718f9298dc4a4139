using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AlteDor.Droid
{

/// <summary>
/// After boot, starts the messaging service by its class from a background task, then shows a
/// toast.
/// </summary>
[BroadcastReceiver]
[IntentFilter(new string[] { "android.intent.action.BOOT_COMPLETED" })]
public class BootCompletedReceiver : BroadcastReceiver
    {
    public override void OnReceive(Context context, Intent intent)
        {
        if (intent != null)
            if (intent.Action == "android.intent.action.BOOT_COMPLETED")
            {
                Action startMqttService = () =>
                {
                    // Explicit intent, as Android 5 and later require for a service.
                    context.StartService(new Intent(context, typeof(MqttService)));
                };
                new System.Threading.Tasks.Task(startMqttService).Start(); 
            Toast.MakeText(context, "The BootCompletedExample application catches the BootCompleted broadcast message", ToastLength.Long).Show(); }
    }
}
}
