// Stand-in for Mono.Android's Android.Widget, Android.Webkit, Android.Support.V4.App and Org.Apache.Http.Util, with
// the members the app calls. The widgets keep what is set on them; nothing is shown, loaded or posted.
#pragma warning disable 0067 // events the stand-in declares but never raises
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();

        public TextView(Context context) : base(context) { }

        public string Text { get; set; }

        public string Hint { get; set; }

        public Typeface Typeface { get; set; }

        public GravityFlags Gravity { get; set; }

        public float TextSize { get; set; }

        public InputTypes InputType { get; set; }

        public ImeAction ImeOptions { get; set; }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        /// <summary>
        /// LineHeight is always 1 here, while Android gives the line height in pixels from the
        /// current font and size.
        /// </summary>
        public int LineHeight { get { return 1; } }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void SetTextColor(Color color) { }

        public void SetHighlightColor(Color color) { }

        public void SetSingleLine() { }

        public void SetMaxLines(int maxlines) { }

        public void SetSelectAllOnFocus(bool selectAllOnFocus) { }

        public void SetFilters(IInputFilter[] filters) { }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        /// <summary>
        /// Watchers are only kept in the list. Setting Text never calls them, whereas Android calls
        /// each added watcher before, during and after every change to the text.
        /// </summary>
        public void AddTextChangedListener(ITextWatcher watcher) { watchers.Add(watcher); }

        public void RemoveTextChangedListener(ITextWatcher watcher) { watchers.Remove(watcher); }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public abstract class CompoundButton : Button
    {
        protected CompoundButton(Context context) : base(context) { }

        /// <summary>
        /// Setting Checked never raises CheckedChange here. On Android, a change of the checked
        /// state notifies the listener.
        /// </summary>
        public bool Checked { get; set; }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public void SetScaleType(ScaleType scaleType) { }

        public void SetImageResource(int resId) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            private ScaleType() { }

            public static ScaleType CenterInside { get; } = new ScaleType();
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(); }

        public void Show() { }
    }
}

namespace Android.Webkit
{
    public enum CacheModes
    {
        Default = -1,
        CacheOnly = 3
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool AllowFileAccess { get; set; }

        public CacheModes CacheMode { get; set; }

        public void SetAppCacheMaxSize(long appCacheMaxSize) { }

        public void SetAppCachePath(string appCachePath) { }

        public void SetAppCacheEnabled(bool flag) { }
    }

    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetWebViewClient(WebViewClient client) { }

        public void PostUrl(string url, byte[] postData) { }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public void Cancel() { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) { }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }
    }
}

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Android.App.Notification notification = new Android.App.Notification();

            public Builder(Context context) { }

            public Builder SetSmallIcon(int icon) { return this; }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetContentInfo(string info) { return this; }

            public Builder SetContentIntent(Android.App.PendingIntent intent) { return this; }

            public Builder SetAutoCancel(bool autoCancel) { return this; }

            public Builder SetOngoing(bool ongoing) { return this; }

            public Builder SetSound(Android.Net.Uri sound) { return this; }

            public Android.App.Notification Build() { return notification; }
        }
    }
}

namespace Org.Apache.Http.Util
{
    public static class EncodingUtils
    {
        /// <summary>An unknown charset (the app passes "BASE64") gives the default charset's bytes, as on Android:
        /// UTF-8.</summary>
        public static byte[] GetBytes(string data, string charset) { return Encoding.UTF8.GetBytes(data); }
    }
}
