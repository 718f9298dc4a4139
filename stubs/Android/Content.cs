// Stand-in for Mono.Android's Android.Content (Context, Intent, receivers, clipboard), Android.Content.PM and
// Android.Content.Res, with the members the app calls. Starting an activity or a service goes to the host hooks on
// Android.App.Application; receivers registered at run time get the broadcasts of ConnectivityManager.SetNetwork.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        private Resources resources;
        private AssetManager assets;

        public virtual Resources Resources { get { return resources ?? (resources = new Resources()); } }

        public virtual AssetManager Assets { get { return assets ?? (assets = new AssetManager()); } }

        public virtual PackageManager PackageManager { get { return new PackageManager(); } }

        /// <summary>
        /// This is the assembly name of the context's type, not the package name from the manifest
        /// as on Android.
        /// </summary>
        public virtual string PackageName { get { return GetType().Assembly.GetName().Name; } }

        /// <summary>
        /// This is the system temp folder, shared with other programs, not the app's private cache
        /// folder as on Android.
        /// </summary>
        public virtual Java.IO.File CacheDir { get { return new Java.IO.File(Path.GetTempPath()); } }

        /// <summary>Hands the intent to the host (Application.StartActivityHook).</summary>
        public virtual void StartActivity(Intent intent) { Application.RequestStartActivity(this, intent); }

        public void StartActivity(Type type) { StartActivity(new Intent(this, type)); }

        /// <summary>Hands the intent to the host (Application.StartServiceHook).</summary>
        public virtual ComponentName StartService(Intent service) { return Application.RequestStartService(this, service); }

        private static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>
        {
            { ClipboardService, ClipboardManager.Device },
            { ConnectivityService, new Android.Net.ConnectivityManager() },
            { NotificationService, new NotificationManager() },
            { LocationService, Android.Locations.LocationManager.Device }
        };

        /// <summary>The clipboard, the connectivity service (the network is up), the notification manager (it keeps what
        /// is posted) and the location service (LocationManager.Device), one each for the device; null for other names.</summary>
        public virtual Java.Lang.Object GetSystemService(string name) { return systemServices.GetValueOrDefault(name); }

        private static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        /// <summary>
        /// This stub always returns null, while Android returns the current sticky broadcast that
        /// matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            return null;
        }

        /// <summary>
        /// Removing a receiver that was never registered does nothing here, unlike Android, which
        /// throws IllegalArgumentException.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) { lock (receivers) receivers.RemoveAll(r => r.Key == receiver); }

        /// <summary>The system's broadcast: the receivers registered for the intent's action get it.</summary>
        internal static void Broadcast(Intent intent)
        {
            KeyValuePair<BroadcastReceiver, IntentFilter>[] registered;
            lock (receivers) registered = receivers.ToArray();
            foreach (var r in registered)
                if (r.Value.Action == intent.Action)
                    r.Key.OnReceive(Application.Context, intent);
        }
    }

    public class ContextWrapper : Context
    {
        private readonly Context baseContext;

        public ContextWrapper() { }

        public ContextWrapper(Context @base) { baseContext = @base; }

        /// <summary>The wrapped context; a wrapper made without one is its own base.</summary>
        public Context BaseContext { get { return baseContext ?? this; } }
    }

    /// <summary>The component an intent names: here the managed type.</summary>
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Type type) { Type = type; }

        public Type Type { get; }

        public string ClassName { get { return Type.FullName; } }
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public string Type { get; private set; }

        /// <summary>
        /// The data is left as it was, unlike Android, where SetType clears any data set before.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }

        /// <summary>The system's chooser of an app for target: the chooser is the target itself here.</summary>
        public static Intent CreateChooser(Intent target, string title) { return target; }

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public Intent(Context packageContext, Type type) { Component = new ComponentName(type); }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        /// <summary>The explicit target (new Intent(context, typeof(X))), or null for an implicit intent.</summary>
        public ComponentName Component { get; private set; }

        public Bundle Extras { get; private set; }

        /// <summary>
        /// The type is left as it was, unlike Android, where SetData clears any type set before.
        /// </summary>
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent PutExtra(string name, string value) { return Put(name, value); }

        public Intent PutExtra(string name, int value) { return Put(name, value); }

        public Intent PutExtra(string name, bool value) { return Put(name, value); }

        public Intent PutExtra(string name, IParcelable value) { return Put(name, value); }

        private Intent Put(string name, object value)
        {
            (Extras ?? (Extras = new Bundle())).Put(name, value);
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }

        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        internal static readonly ClipboardManager Device = new ClipboardManager();

        public ClipData PrimaryClip { get; set; }
    }

    public class ClipData : Java.Lang.Object
    {
        private ClipData(string label, string text) { Label = label; Text = text; }

        public string Label { get; }

        public string Text { get; }

        public static ClipData NewPlainText(string label, string text) { return new ClipData(label, text); }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Any package name, even an unknown one, gets a PackageInfo here with VersionCode 0,
            // while Android throws NameNotFoundException for a package that is not installed.
            return new PackageInfo { PackageName = packageName };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public int VersionCode { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>
        /// This stub's body is empty, so neither the locale nor the metrics change, unlike Android,
        /// which applies both.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) { }

        /// <summary>
        /// The id is ignored and every call gives a new blank Drawable, while Android throws
        /// Resources.NotFoundException for an id that does not exist.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) { return new Android.Graphics.Drawables.Drawable(); }
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    /// <summary>The app's assets: files in the Assets folder beside the program.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}
