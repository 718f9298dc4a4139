/*
 * Runs as an Android background service that keeps an MQTT connection open through StarfishClient
 * and turns each incoming payload into a Xamarin.Forms broadcast, two notifications and a stored
 * message. OnStartCommand queues Initialize on a Task. Initialize wires the network receiver and
 * the client events, creates the timer idle, and then checks the network once. While the network
 * is up and no connection exists, timer ticks try to connect with stored credentials. A closed
 * connection or lost network sets _state back to Disconnected and re-arms or idles the timer, so
 * _state and _timer are shared by timer, broadcast and client callbacks.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using uPLibrary.Networking.M2Mqtt.Messages;
using Starfish.Client;
using Android.App;
using Android.Content;
using Android.OS;
using AlteDor.Mobile;
using Xamarin.Forms;
using Android.Support.V4.App;
using Android.Net;
using Java.Lang;
using Exception = System.Exception;
using Object = System.Object;
using TaskStackBuilder = Android.App.TaskStackBuilder;
using Android.Media;
using Notification = Android.App.Notification;


namespace AlteDor.Droid
{
    [Service]
    [IntentFilter(new[] { "lorranex.Starfish.mobile.mqttservice" })]
    public class MqttService : Android.App.Service
    {
        #region Attributes
        private static readonly string TAG = GlobalConfigs.Configs.AppName + typeof(MqttService).Name;
        // Period in milliseconds between connection attempts while the network is connected.
        private static readonly int TimerWait = 4000;
        private Timer _timer;
        private NetworkStatusReceiver _networkStatusReceiver;
        private StarfishClient _client;
        private DataStore _datastore;
        private Register _register;
        // Only Connected stops connection attempts; the timer callback, the connection-closed
        // handler and the network handler all write it.
        private State _state;
        // Holds 0 or 1; Interlocked.Exchange sets it so that only one tick runs its body at a
        // time.
        private int _ticking;
        #endregion
        #region Constructors

        // Sticky lets Android restart the service after killing it; setup runs on a Task so the
        // service callback returns at once.
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A second start finds the service set up and keeps it as it is.
            if (mContext != null)
                return StartCommandResult.Sticky;
            // Set before Initialize is queued, so a second start that comes before setup ends
            // still returns early.
            mContext = Android.App.Application.Context;
            var task = new Task(Initialize);
            task.Start();
            return StartCommandResult.Sticky;
        }

        private void Initialize()
        {
            // The receiver is registered before _timer exists, so an early broadcast only reaches
            // the null checks in ConnectionStatusChanged.
            _networkStatusReceiver = new NetworkStatusReceiver();
            _networkStatusReceiver.ConnectionStatusChanged += ConnectionStatusChanged;
            RegisterReceiver(_networkStatusReceiver, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));

            _datastore = new DataStore(this, new Configs());
            _register = new Register();

            _client = new StarfishClient();
            _client.ConnectionClosed += MqttConnectionClosed;
            _client.MessagePublished += MqttMessagePublished;
            _client.MessageReceived += MqttMessageReceived;
            _client.Subscribed += MqttSubscribed;
            _client.Unsubscribed += MqttUnsubscribed;

            _state = State.Disconnected;
            // Message ids go on from the stored count: with 12 stored messages, the next message
            // gets id 12.
            _notificationId = _datastore.CountMessages();
            // A due time of int.MaxValue ms keeps the timer idle until ConnectionStatusChanged
            // arms it.
            _timer = new Timer(TimerCallBack, null, int.MaxValue, int.MaxValue);

            // No connectivity broadcast may arrive at start, so the network is checked once here
            // to arm the timer if it is up.
            ConnectionStatusChanged(this, EventArgs.Empty);
        }

        // Runs every TimerWait (4000 ms) while the network is up, retrying the connection until
        // one succeeds. A tick that comes while the last one still runs does nothing.
        private async void TimerCallBack(Object o)
        {
            // Exchange returns the previous value; 1 means another tick is still inside, and it
            // may be held across the await below.
            if (Interlocked.Exchange(ref _ticking, 1) == 1)
                return;
            try {
                if (_state != State.Connected) {

                    // With no stored credential nothing is tried, and ticks go on every TimerWait
                    // until one is saved.
                    var cred = _datastore.LoadCredential();
                    if (cred != null) {
                        // Item1 and Item2 of the credential are passed as user and password; a
                        // true result means the connection was made.
                        var connectionStatus = _client.Start(GlobalConfigs.Configs.ServerIP, GlobalConfigs.Configs.MqttPort, cred.Item1, cred.Item2, false, 60);
                        if (connectionStatus == true) {
                            _state = State.Connected;
                            // Once connected, ticks stop; a connectivity broadcast or a closed
                            // connection arms the timer again.
                            _timer.Change(int.MaxValue, int.MaxValue);
                        } else {
                            // An answer of -1 from the registration service deletes the
                            // credential, so later ticks make no attempts until new credentials
                            // are stored.
                            int answer = await _register.CheckUser(cred.Item1, cred.Item2);
                            if (answer == -1)
                            {
                                _datastore.DeleteCredential();
                            }
                        }
                    }
                }
            } catch (Exception ex) {
            } finally {
                // Reset in finally so an exception or a failed await does not leave later ticks
                // skipping forever.
                _ticking = 0;
            }
        }

        // Used as the message Id, as an intent extra and as the notification id in NotifyMessage,
        // which raises it by one per message.
        private int _notificationId;
        private Context mContext;
        // Steps run in order: UI broadcast, fixed-id notification, per-message notification, then
        // storage. The Id is read before NotifyMessage raises the counter, so the stored message
        // and its notification share a number. An exception in one step skips the steps after it
        // for that message.
        private void MqttMessageReceived(object sender, MqttMsgPublishEventArgs e)
        {
            try {
                var strMessage = Encoding.UTF8.GetString(e.Message);

                var message = new AlteDor.Mobile.Models.Message()
                {
                    Id = _notificationId,
                    IsIncoming = true,
                    MessagDateTime = DateTime.Now,
                    Text = strMessage,
                    AttachementUrl = ""
                };

                // Forms subscribers to the "Message" key get the message object with this service
                // as sender.
                MessagingCenter.Send((Object)this, "Message", message);

                showNotification(strMessage);

                NotifyMessage("شما یک پیغام دارید", strMessage);
                StoreMessage(message);
            }
            catch (Exception)
            {
            }
         }

        // Uses notification id 1 and request code 1 each time, so every new message replaces the
        // previous one of these notifications; a tap opens SplashActivity over its parent stack.
        public void showNotification(string str)
        {
            Intent notificationIntent = new Intent(this, typeof(SplashActivity));
            notificationIntent.PutExtra("notificationId", _notificationId);
            notificationIntent.PutExtra("title", str);
            notificationIntent.PutExtra("message","سامانه نمونه" );
            TaskStackBuilder stackBuilder = TaskStackBuilder.Create(this);
            stackBuilder.AddParentStack(Class.FromType(typeof(SplashActivity)));
            stackBuilder.AddNextIntent(notificationIntent);
            PendingIntent pendingIntent = stackBuilder.GetPendingIntent(1, PendingIntentFlags.UpdateCurrent);
            // The device's default notification ringtone, set as the sound below.
            Android.Net.Uri sound =  Android.Media.RingtoneManager.GetDefaultUri(
                        Android.Media.RingtoneType.Notification);



            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            NotificationCompat.Builder builder = new NotificationCompat.Builder(mContext);
            builder.SetSmallIcon(Resource.Drawable.mobile_logo);
            builder.SetContentTitle(str);
            builder.SetContentText("سامانه نمونه");
            builder.SetContentInfo(GlobalConfigs.Configs.AppTitle);
            builder.SetContentIntent(pendingIntent);
            builder.SetAutoCancel(true);
            builder.SetOngoing(false);
            builder.SetSound(sound);

            notificationManager.Notify(1, builder.Build());
        }

        // Gives each message its own notification id, so these notifications stack; after it,
        // _notificationId points at the next message.
        private void NotifyMessage(string title, string msg)
        {
            Intent notificationIntent = new Intent(this, (typeof(MainActivity)));
            notificationIntent.PutExtra("notificationId", _notificationId);
            notificationIntent.PutExtra("title", title);
            notificationIntent.PutExtra("message", msg);
            TaskStackBuilder stackBuilder = TaskStackBuilder.Create(this);
            stackBuilder.AddParentStack(Class.FromType(typeof(MainActivity)));
            stackBuilder.AddNextIntent(notificationIntent); 
            // All these share request code 0, so with UpdateCurrent the extras of the latest
            // message replace those of earlier ones.
            PendingIntent pendingIntent = stackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);
            var builder = new Notification.Builder(this)
                .SetContentTitle(title)
                .SetContentText(msg.Substring(0, msg.Length > 15 ? 15 : msg.Length) + (msg.Length > 15 ? "..." : ""))
                .SetContentInfo(GlobalConfigs.Configs.AppTitle)
                .SetContentIntent(pendingIntent)
                .SetDefaults(NotificationDefaults.All)
                .SetAutoCancel(true)
                .SetOngoing(false);

            // Category and lock-screen visibility are set only from API level 21.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                builder.SetCategory(Notification.CategoryMessage)
                       .SetVisibility(NotificationVisibility.Private);
            }

            var n = builder.Build();
            // Assigning replaces the flags from Build with AutoCancel alone.
            n.Flags = NotificationFlags.AutoCancel;
            var notificationManager = GetSystemService(NotificationService) as NotificationManager;
            notificationManager.Notify(_notificationId, n);
            _notificationId++;
        }

        // Reached from the connectivity broadcast, from Initialize and from a closed connection. A
        // connected network arms the timer to tick now and then every TimerWait; no network idles
        // the timer and sets Disconnected.
        private void ConnectionStatusChanged(object sender, EventArgs e)
        {
            try {
                var connectivityManager = GetSystemService(ConnectivityService) as ConnectivityManager;
                var networkInfo = connectivityManager != null ? connectivityManager.ActiveNetworkInfo : null;

                if (networkInfo != null && networkInfo.IsConnected) {
                    if (_timer != null) _timer.Change(0, TimerWait);
                } else {
                    if (_timer != null) _timer.Change(int.MaxValue, int.MaxValue);
                    _state = State.Disconnected;
                }
            } catch (Exception ex) {
            }
        }

        private void StoreMessage(AlteDor.Mobile.Models.Message msg)
        {
            _datastore.SaveMessage(msg);
        }
        private void MqttMessagePublished(object sender, MqttMsgPublishedEventArgs e) { }
        // Checks the network again after setting Disconnected, so attempts restart at once if the
        // network is still up.
        private void MqttConnectionClosed(object sender, EventArgs e)
        {
            _state = State.Disconnected;
            ConnectionStatusChanged(this, e);
        }
        private void MqttUnsubscribed(object sender, MqttMsgUnsubscribedEventArgs e) { }
        private void MqttSubscribed(object sender, MqttMsgSubscribedEventArgs e) { }

        // Only started, never bound, so no binder is returned.
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
        #endregion
        #region private methods
        public override void OnDestroy()
        {
            Destroy();
            base.OnDestroy();
        }
        // Stops the timer and releases the network receiver; each field is set to null after
        // release.
        private void Destroy()
        {
            if (_timer != null)
                _timer.Dispose();
            _timer = null;
            UnregisterReceiver(_networkStatusReceiver);
            if (_networkStatusReceiver != null)
                _networkStatusReceiver.Dispose();
            _networkStatusReceiver = null;
        }
        #endregion
        // Only Connected stops the reconnect ticks.
        private enum State
        {
            Disconnected = 0,
            Connected = 1
        }
    }
}
