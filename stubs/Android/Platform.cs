// Stand-in for what an Android device gives Xamarin.Forms: the main thread (a looper that runs posted work in
// order), timers, device info, system resources, the pages it shows (each marked platform-enabled and sent
// Appearing/Disappearing as it comes into view or leaves it), and the alerts and action sheets the pages display,
// kept in Dialogs.Shown where a driver (a test) answers them. Nothing is rendered.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class MainThread
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static Thread thread;

        public static bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Starts the main thread's loop; the host does this before it creates the first activity.</summary>
        public static void Start()
        {
            if (thread != null)
                return;
            thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new MainContext());
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Unhandled on the main thread: " + e);
                    }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static void Post(Action action) => queue.Add(action);

        /// <summary>Runs func on the main thread and waits for its result.</summary>
        public static T Run<T>(Func<T> func)
        {
            if (IsMainThread)
                return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Run(Action action) => Run(() => { action(); return true; });

        private class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));
        }
    }

    public static class Dialogs
    {
        private static readonly object subscriber = new object();

        /// <summary>The AlertArguments and ActionSheetArguments of what the pages displayed, oldest first; a driver
        /// answers one with its SetResult.</summary>
        public static List<object> Shown { get; } = new List<object>();

        internal static void Listen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) =>
            {
                lock (Shown) Shown.Add(alert);
                Console.WriteLine("Alert: " + alert.Title + " | " + alert.Message);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, sheet) =>
            {
                lock (Shown) Shown.Add(sheet);
                Console.WriteLine("Action sheet: " + sheet.Title + " | " + string.Join(", ", sheet.Buttons));
            });
        }
    }

    internal static class Screen
    {
        /// <summary>Shows the application's main page, and each page pushed, popped or swapped in later.</summary>
        internal static void Show(Application application)
        {
            application.ModalPushed += (s, e) => Swap(null, e.Modal);
            application.ModalPopped += (s, e) => Swap(e.Modal, application.MainPage);
            application.PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && application.MainPage != null)
                    ((IPageController)application.MainPage).SendDisappearing();
            };
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Swap(null, application.MainPage);
            };
            application.SendStart();
            Swap(null, application.MainPage);
        }

        private static void Swap(Page leaving, Page coming)
        {
            if (leaving != null)
                ((IPageController)leaving).SendDisappearing();
            if (coming == null)
                return;
            Enable(coming);
            if (coming is NavigationPage navigation && !(navigation.StyleId == "watched"))
            {
                navigation.StyleId = "watched";
                navigation.Pushed += (s, e) => Swap(navigation.Navigation.NavigationStack.Count > 1
                    ? navigation.Navigation.NavigationStack[navigation.Navigation.NavigationStack.Count - 2] : null, e.Page);
                navigation.Popped += (s, e) => Swap(e.Page, navigation.CurrentPage);
                navigation.PoppedToRoot += (s, e) => Swap(System.Linq.Enumerable.LastOrDefault(((PoppedToRootEventArgs)e).PoppedPages), navigation.CurrentPage);
            }
            var shown = (coming as NavigationPage)?.CurrentPage ?? coming;
            Enable(shown);
            Console.WriteLine("Page shown: " + (shown.Title ?? shown.GetType().Name));
            ((IPageController)coming).SendAppearing();
        }

        private static void Enable(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)page).LogicalChildren)
                if (child is VisualElement element)
                    element.IsPlatformEnabled = true;
        }
    }

    internal class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !MainThread.IsMainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>Device.OpenUri: the host keeps the address it was asked to open.</summary>
        public void OpenUriAction(Uri uri)
        {
            lock (Forms.OpenedUris) Forms.OpenedUris.Add(uri);
            Console.WriteLine("Open: " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainThread.Post(() =>
            {
                if (timer != null && !callback())
                {
                    timer.Dispose();
                    timer = null;
                }
            }), null, interval, interval);
        }

        public void QuitApplication() { }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        private class TimerTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => MainThread.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }
    }

    internal class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    internal class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
