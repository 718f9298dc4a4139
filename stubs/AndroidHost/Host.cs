// Stand-in for the Android host's part of the start, and no more: it creates the MainLauncher activity and runs
// it, and creates and starts the activities and services the app asks for, named by their class or by an action
// of their [IntentFilter]. Activities are created on the main thread; a service started again gets the new start.
// Start: dotnet run --project stubs/AndroidHost (ALTEDOR_SERVER names the server's host, 127.0.0.1 by default).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    public static class Host
    {
        private static readonly Assembly app = typeof(AlteDor.Droid.MainActivity).Assembly;
        private static int startId;

        /// <summary>The activities and services created, oldest first.</summary>
        public static List<Context> Started { get; } = new List<Context>();

        /// <summary>The intents that no activity of the app takes (a browser's, a dialer's, the share sheet's), oldest first.</summary>
        public static List<Intent> SystemIntents { get; } = new List<Intent>();

        /// <summary>Runs the app with its files under the folder args[0] names (else ~/.altedor-device), kept between runs,
        /// calling the stand-in server on this machine unless ALTEDOR_SERVER names another host.</summary>
        public static void Main(string[] args)
        {
            if (Environment.GetEnvironmentVariable("ALTEDOR_SERVER") == null)
                Environment.SetEnvironmentVariable("ALTEDOR_SERVER", "127.0.0.1");
            Start(args.Length > 0 ? args[0] : Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", ".altedor-device"));
            Console.WriteLine("Running; Ctrl+C ends it.");
            while (!Android.OS.Process.Killed)
                System.Threading.Thread.Sleep(200);
        }

        /// <summary>Starts the app as a launcher does, with the device's storage in the folder storage (the app's
        /// personal folder is its Documents); returns the MainLauncher activity.</summary>
        public static Activity Start(string storage)
        {
            Directory.CreateDirectory(Path.Combine(storage, "Documents"));
            Environment.SetEnvironmentVariable("HOME", storage);
            Application.Context = new Application();
            Application.StartActivityHook = (from, intent) =>
            {
                var type = Resolve(intent);
                if (type != null)
                    Launch(type);
                else
                {
                    lock (SystemIntents) SystemIntents.Add(intent);
                    Console.WriteLine("Intent for the system: " + intent.Action + " " + intent.Data);
                }
            };
            Application.StartServiceHook = (from, intent) =>
            {
                var type = Resolve(intent);
                var service = Started.OfType<Service>().FirstOrDefault(s => s.GetType() == type);
                if (service == null)
                {
                    service = (Service)Activator.CreateInstance(type);
                    lock (Started) Started.Add(service);
                    Console.WriteLine("Service started: " + type.Name);
                }
                MainThread.Run(() => service.OnStartCommand(intent, 0, ++startId));
                return new ComponentName(type);
            };
            MainThread.Start();
            return Launch(app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        }

        private static Type Resolve(Intent intent)
        {
            return intent.Component?.Type ?? app.GetTypes().SingleOrDefault(t =>
                t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
        }

        private static Activity Launch(Type type)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            lock (Started) Started.Add(activity);
            Console.WriteLine("Activity started: " + type.Name);
            MainThread.Run(() => activity.PerformCreate(null));
            return activity;
        }
    }
}
