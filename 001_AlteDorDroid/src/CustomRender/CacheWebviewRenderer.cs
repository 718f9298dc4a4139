/*
 * Configures the native view behind Xamarin.Forms WebView controls to cache pages in the app's
 * cache directory. Based on connectivity at creation time, it chooses between normal network
 * loading and cache-only loading.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Webkit;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Content.Res;
using Android.App;

using Org.Apache.Http.Util;
using Android.Preferences;

[assembly: ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(CacheWebviewRenderer))]
namespace AlteDor.Droid.CustomRender
{
    class CacheWebviewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            var webView = Control;

            // 30 * 1024 * 1024 = 31,457,280 bytes, a 30 MB cap on the application cache.
            webView.Settings.SetAppCacheMaxSize(30 * 1024 * 1024);
            webView.Settings.SetAppCachePath(Android.App.Application.Context.CacheDir.AbsolutePath);

            webView.Settings.AllowFileAccess = true;
            webView.Settings.SetAppCacheEnabled(true);

            webView.Settings.JavaScriptEnabled = true;
            // Connectivity is checked only here, so the mode stays fixed for the life of this
            // view. When offline, CacheOnly never goes to the network and loads only cached
            // content.
            if (CConnectivity.IsConnected)
            {
                webView.Settings.CacheMode = CacheModes.Default;
            }
            else
            {
                webView.Settings.CacheMode = CacheModes.CacheOnly;
            }
        }
    }
}
