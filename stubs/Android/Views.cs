// Stand-in for Mono.Android's Android.Views, Android.Views.InputMethods, Android.Graphics and Android.Text, with the
// members the app calls. Nothing is drawn or laid out: the views only keep what is set on them.
#pragma warning disable 0067 // events the stand-in declares but never raises
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Center = 17
    }

    public enum TextAlignment
    {
        Center = 4
    }

    public enum LayoutDirection
    {
        Ltr = 0
    }

    public enum TextDirection
    {
        Ltr = 3
    }

    public class View : Java.Lang.Object
    {
        protected View() { }

        public View(Context context) { Context = context; }

        public Context Context { get; private set; }

        public Resources Resources { get { return Context != null ? Context.Resources : Android.App.Application.Context?.Resources; } }

        /// <summary>
        /// Height is never assigned, so it stays 0. On Android it is the view's height after
        /// layout.
        /// </summary>
        public int Height { get; private set; }

        public TextAlignment TextAlignment { get; set; }

        public LayoutDirection LayoutDirection { get; set; }

        public TextDirection TextDirection { get; set; }

        public event EventHandler Click;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public void SetPadding(int left, int top, int right, int bottom) { }

        public void SetBackgroundResource(int resid) { }

        public void SetBackgroundColor(Color color) { }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int top, int bottom) { Top = top; Bottom = bottom; }

            public int Top { get; }

            public int Bottom { get; }
        }
    }

    public abstract class ViewGroup : View
    {
        protected ViewGroup() { }

        protected ViewGroup(Context context) : base(context) { }

        /// <summary>
        /// No child is drawn, and the result is always false, whereas Android's ViewGroup draws the
        /// child onto the canvas.
        /// </summary>
        protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime) { return false; }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ImeAction
    {
        Next = 5
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color Black { get { return new Color(0, 0, 0, 255); } }

        public static Color White { get { return new Color(255, 255, 255, 255); } }

        public static Color DarkGreen { get { return new Color(0, 100, 0, 255); } }
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string path) { Path = path; }

        public string Path { get; }

        /// <summary>The font file is not read; the typeface only names it.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) { return new Typeface(path); }
    }

    public class Canvas : Java.Lang.Object
    {
    }

    public class Bitmap : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationPassword = 128
    }

    public interface IEditable : Java.Lang.ICharSequence
    {
        void Clear();

        IEditable Append(string text);
    }

    public interface IInputFilter : Android.Runtime.IJavaObject
    {
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }

        public int Max { get; }
    }

    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);

        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) { return string.IsNullOrEmpty(str); }

        public sealed class TruncateAt : Java.Lang.Object
        {
            private TruncateAt() { }

            public static TruncateAt End { get; } = new TruncateAt();
        }
    }
}
