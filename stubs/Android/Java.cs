// Stand-in for Mono.Android's Java.Lang, Java.Util and Java.IO types that the app uses. No JVM is behind them:
// an Object has no Java peer (Handle is zero).
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public IntPtr Handle { get { return IntPtr.Zero; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface ICharSequence : IJavaObject
    {
    }

    public class NumberFormatException : System.Exception
    {
    }

    /// <summary>The Java class of a managed type; here only the type itself.</summary>
    public sealed class Class : Object
    {
        private Class(Type type) { Type = type; }

        public Type Type { get; }

        public static Class FromType(Type type) { return new Class(type); }
    }

    /// <summary>Runs the action on a new background thread.</summary>
    public class Thread : Object
    {
        private readonly Action runnable;

        public Thread(Action runnable) { this.runnable = runnable; }

        public void Start()
        {
            new System.Threading.Thread(() => runnable()) { IsBackground = true }.Start();
        }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }

        public string Language { get; }

        public static Locale Default { get; set; } = new Locale("en");

        public override string ToString() { return Language; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = path; }

        public string AbsolutePath { get; }
    }
}
