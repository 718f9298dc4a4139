// Stand-in for Mono.Android's Android.OS (Bundle, Build, Process, the binder and parcel interfaces) and
// Android.Util's DisplayMetrics, with the members the app calls.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Handler : Java.Lang.Object
    {
    }

    /// <summary>A key-value map; Get returns only values that are Java objects.</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal void Put(string key, object value) { values[key] = value; }

        public void PutString(string key, string value) { values[key] = value; }

        public void PutBoolean(string key, bool value) { values[key] = value; }

        public void PutParcelable(string key, IParcelable value) { values[key] = value; }

        public Java.Lang.Object Get(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value as Java.Lang.Object : null;
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21
    }

    public class Build : Java.Lang.Object
    {
        public static string Manufacturer { get { return "unknown"; } }

        public static string Model { get { return "unknown"; } }

        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Lollipop; } }
        }
    }

    public class Process : Java.Lang.Object
    {
        public static int MyPid() { return Environment.ProcessId; }

        /// <summary>True once the app asked to end its process; the host's program ends then, a test's does not.</summary>
        public static bool Killed { get; set; }

        public static void KillProcess(int pid)
        {
            Killed = true;
            Console.WriteLine("Process killed");
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; } = 1f;

        public float ScaledDensity { get; set; } = 1f;
    }
}
