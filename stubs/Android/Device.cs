// Stand-in for Mono.Android's device-facing namespaces the app touches: Android.Net, Android.Media,
// Android.Provider, Android.Telephony and Android.Locations, with the members the app calls. No ringtone is behind
// them; the network reads as up (a test can take it down); the location service reports the position a test sets;
// the SMS sender keeps what it sends.
using System.Text;
using Android.OS;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) { return new Uri(uriString); }

        public override string ToString() { return text; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The network is up unless a test takes it down (SetNetwork).</summary>
        public static bool NetworkUp { get; private set; } = true;

        public NetworkInfo ActiveNetworkInfo { get { return NetworkUp ? new NetworkInfo() : null; } }

        /// <summary>What the system does when the network goes down or comes back: the new state, and the broadcast
        /// android.net.conn.CONNECTIVITY_CHANGE to the receivers registered for it.</summary>
        public static void SetNetwork(bool up)
        {
            NetworkUp = up;
            Android.Content.Context.Broadcast(new Android.Content.Intent("android.net.conn.CONNECTIVITY_CHANGE"));
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get { return true; } }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Notification = 2
    }

    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) { return Android.Net.Uri.Parse("content://settings/system/notification_sound"); }
    }
}

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android.Telephony
{
    public class SmsMessage : Java.Lang.Object
    {
        public string OriginatingAddress { get; private set; }

        public string MessageBody { get; private set; }

        private byte[] userData;

        /// <summary>The PDU is not parsed: the body is the bytes read as UTF-8, the user data (of a data SMS) the bytes.</summary>
        public static SmsMessage CreateFromPdu(byte[] pdu) { return new SmsMessage { MessageBody = Encoding.UTF8.GetString(pdu), userData = pdu }; }

        public byte[] GetUserData() { return userData; }
    }
}

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    /// <summary>The device's location service (Context.LocationService): its providers are on and know Position
    /// when a test has set it; with Position null (the start) location is off.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public static LocationManager Device { get; } = new LocationManager();

        public static Location Position { get; set; }

        public bool IsProviderEnabled(string provider) { return Position != null; }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) { }

        public Location GetLastKnownLocation(string provider) { return Position; }

        public void RemoveUpdates(ILocationListener listener) { }
    }
}

// Namespaces the app imports but takes nothing from; each holds one type so that the import compiles.
namespace Android.Hardware
{
    public class SensorManager : Java.Lang.Object
    {
    }
}

namespace Android.Annotation
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class TargetApiAttribute : System.Attribute
    {
    }
}

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }
}

namespace Android.Telephony
{
    /// <summary>The SMS sender: each text sent is kept in Sent (number, text).</summary>
    public sealed class SmsManager : Java.Lang.Object
    {
        public static SmsManager Default { get; } = new SmsManager();

        public static System.Collections.Generic.List<(string Number, string Text)> Sent { get; } = new System.Collections.Generic.List<(string, string)>();

        public void SendTextMessage(string destinationAddress, string scAddress, string text, Android.App.PendingIntent sentIntent, Android.App.PendingIntent deliveryIntent)
        {
            lock (Sent) Sent.Add((destinationAddress, text));
            System.Console.WriteLine("SMS to " + destinationAddress + ": " + text);
        }
    }
}
