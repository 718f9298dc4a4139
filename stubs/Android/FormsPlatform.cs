// Stand-in for Xamarin.Forms.Platform.Android (Forms, ExportRenderer, the application activities and the renderer
// base classes), with the members the app calls. Nothing is rendered: Forms.Init gives Forms the platform of
// Platform.cs, LoadApplication starts the application and shows its pages there, and the renderers' hooks do nothing.
using System;
using System.ComponentModel;
using Android.App;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>The addresses Device.OpenUri was asked to open, oldest first.</summary>
        public static System.Collections.Generic.List<Uri> OpenedUris { get; } = new System.Collections.Generic.List<Uri>();

        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            Device.PlatformServices = new Platform.Android.PlatformServices();
            Device.Info = new Platform.Android.PhoneInfo();
            DependencyService.Register<Internals.ISystemResourcesProvider, Platform.Android.SystemResources>();
            Platform.Android.Dialogs.Listen();
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); }

        protected override void OnResume() { base.OnResume(); }

        protected void LoadApplication(Application application) { Screen.Show(application); }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer() { }

        protected ViewRenderer(global::Android.Content.Context context) : base(context) { }

        public TView Element { get; protected set; }

        public TNativeView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        /// <summary>
        /// This stub only stores the control, unlike Xamarin.Forms, which also adds it to the
        /// renderer as its child view.
        /// </summary>
        protected void SetNativeControl(TNativeView control) { Control = control; }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
        }
    }
}
