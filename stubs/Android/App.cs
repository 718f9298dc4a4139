// Stand-in for Mono.Android's Android.App (activities, services, notifications, dialogs and the manifest attributes),
// with the members the app calls. Nothing is shown. Application holds the host hooks: every Context.StartActivity
// and Context.StartService ends in StartActivityHook / StartServiceHook, which a host program sets to create and run
// what the intent names; unset, the request is dropped.
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        /// <summary>The application context. The host sets it before starting anything.</summary>
        public static Context Context { get; set; }

        /// <summary>Called with the starting context and the intent for every StartActivity.</summary>
        public static Action<Context, Intent> StartActivityHook { get; set; }

        /// <summary>Called with the starting context and the intent for every StartService.</summary>
        public static Func<Context, Intent, ComponentName> StartServiceHook { get; set; }

        internal static void RequestStartActivity(Context from, Intent intent)
        {
            var hook = StartActivityHook;
            if (hook != null)
                hook(from, intent);
        }

        internal static ComponentName RequestStartService(Context from, Intent intent)
        {
            var hook = StartServiceHook;
            return hook != null ? hook(from, intent) : null;
        }
    }

    public class Activity : ContextWrapper
    {
        /// <summary>What the system does to create the activity: the host calls it.</summary>
        public void PerformCreate(Bundle savedInstanceState) { OnCreate(savedInstanceState); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        /// <summary>
        /// This stub's body is empty, so the view given is neither kept nor shown, unlike Android,
        /// where it becomes the activity's content.
        /// </summary>
        public virtual void SetContentView(View view) { }
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy() { }

        /// <summary>
        /// This stub's body is empty, so the service does not become a foreground service and the
        /// notification is not shown, unlike Android, where it does both.
        /// </summary>
        public void StartForeground(int id, Notification notification) { }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal PendingIntent(Intent intent) { Intent = intent; }

        public Intent Intent { get; }
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
        private Intent next;

        public static TaskStackBuilder Create(Context context) { return new TaskStackBuilder(); }

        /// <summary>
        /// The class given is ignored and no parent activities are added, unlike Android, which
        /// adds the parents declared in the manifest.
        /// </summary>
        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) { return this; }

        /// <summary>
        /// Each call replaces the intent kept, so only the last one reaches GetPendingIntent, while
        /// Android appends each intent to the stack it builds.
        /// </summary>
        public TaskStackBuilder AddNextIntent(Intent nextIntent) { next = nextIntent; return this; }

        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags) { return new PendingIntent(next); }
    }

    [Flags]
    public enum NotificationDefaults
    {
        All = -1
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16
    }

    public enum NotificationVisibility
    {
        Private = 0
    }

    public class Notification : Java.Lang.Object
    {
        public const string CategoryMessage = "msg";

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public NotificationFlags Flags { get; set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            /// <summary>
            /// This setter and the ones below it up to SetVisibility drop their argument, unlike
            /// Android, where each sets its value on the notification; so SetAutoCancel(true)
            /// leaves Flags without AutoCancel here.
            /// </summary>
            public Builder SetContentInfo(string info) { return this; }

            public Builder SetContentIntent(PendingIntent intent) { return this; }

            public Builder SetDefaults(NotificationDefaults defaults) { return this; }

            public Builder SetAutoCancel(bool autoCancel) { return this; }

            public Builder SetOngoing(bool ongoing) { return this; }

            public Builder SetCategory(string category) { return this; }

            public Builder SetVisibility(NotificationVisibility visibility) { return this; }

            public Notification Build() { return notification; }
        }
    }

    /// <summary>Every notification posted is kept in Posted (with its id), where a test reads it.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public static System.Collections.Generic.List<System.Tuple<int, Notification>> Posted { get; } =
            new System.Collections.Generic.List<System.Tuple<int, Notification>>();

        /// <summary>
        /// A second Notify with the same id adds another entry to Posted, while Android replaces
        /// the notification it shows under that id.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (Posted) Posted.Add(System.Tuple.Create(id, notification));
        }
    }

    /// <summary>A dialog shown is kept in Shown, where a driver reads it and clicks a button (Click).</summary>
    public class AlertDialog : Java.Lang.Object
    {
        public static System.Collections.Generic.List<AlertDialog> Shown { get; } = new System.Collections.Generic.List<AlertDialog>();

        public string Title { get; private set; }

        public string Message { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public System.Collections.Generic.Dictionary<string, EventHandler<DialogClickEventArgs>> Buttons { get; } =
            new System.Collections.Generic.Dictionary<string, EventHandler<DialogClickEventArgs>>();

        public void Click(string text)
        {
            // Which is the button's position among the texts set, starting at 0, unlike Android,
            // which passes -1 for the positive button and -2 for the negative one.
            Buttons[text]?.Invoke(this, new DialogClickEventArgs(Buttons.Keys.ToList().IndexOf(text)));
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[text] = handler; return this; }

            /// <summary>
            /// Positive and negative buttons share one dictionary keyed by their text, so a
            /// negative button with the positive button's text replaces it, while Android keeps
            /// both.
            /// </summary>
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[text] = handler; return this; }

            public AlertDialog Show()
            {
                lock (Shown) Shown.Add(dialog);
                Console.WriteLine("Dialog: " + dialog.Title + " | " + dialog.Message);
                return dialog;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }

        public string Process { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }

        public string DataScheme { get; set; }

        public string DataPort { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }

        public string Name { get; }

        public string Resource { get; set; }
    }
}
