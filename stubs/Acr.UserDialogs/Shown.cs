// Stand-in records for the Acr.UserDialogs dialogs that take no config (Alert, ShowLoading,
// ShowSuccess, ShowError, ShowImage): what RecordingUserDialogs keeps in Shown for each call.
using Splat;

namespace Acr.UserDialogs
{
    public sealed class AlertShown
    {
        internal AlertShown(string message, string title, string okText)
        {
            Message = message;
            Title = title;
            OkText = okText;
        }

        public string Message { get; }

        public string Title { get; }

        public string OkText { get; }
    }

    public sealed class LoadingShown
    {
        internal LoadingShown(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public sealed class SuccessShown
    {
        internal SuccessShown(string message, int timeoutMillis)
        {
            Message = message;
            TimeoutMillis = timeoutMillis;
        }

        public string Message { get; }

        public int TimeoutMillis { get; }
    }

    public sealed class ErrorShown
    {
        internal ErrorShown(string message, int timeoutMillis)
        {
            Message = message;
            TimeoutMillis = timeoutMillis;
        }

        public string Message { get; }

        public int TimeoutMillis { get; }
    }

    public sealed class ImageShown
    {
        internal ImageShown(IBitmap image, string message, int timeoutMillis)
        {
            Image = image;
            Message = message;
            TimeoutMillis = timeoutMillis;
        }

        // The Splat stand-in's bitmap gives the resource name it was loaded from as ToString().
        public IBitmap Image { get; }

        public string Message { get; }

        public int TimeoutMillis { get; }
    }
}
