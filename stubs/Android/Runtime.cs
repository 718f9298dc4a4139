// Stand-in for Mono.Android's Android.Runtime: the Java-peer interface, JNIEnv's array helpers and the resource-id
// hook. There is no JNI here, so the array helpers see no elements.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class JNIEnv
    {
        public static T[] GetArray<T>(IntPtr arrayHandle) { return new T[0]; }

        public static int GetArrayLength(IntPtr arrayHandle) { return 0; }

        public static void CopyArray(IntPtr src, byte[] dest) { }
    }

    /// <summary>On a device this copies the app's resource ids into its libraries' Resource classes; here the ids are
    /// fixed, so there is nothing to do.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
