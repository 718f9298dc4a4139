// Stand-in for Acr.UserDialogs' ToastConfig and ToastEvent: what a toast shows; RecordingUserDialogs
// keeps the config itself in Shown.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum ToastEvent
    {
        Info,
        Success,
        Warn,
        Error
    }

    public class ToastConfig
    {
        public static Color ErrorTextColor { get; set; }

        public static Color SuccessTextColor { get; set; }

        public ToastConfig(ToastEvent @event, string title, string description)
        {
            Event = @event;
            Title = title;
            Description = description;
        }

        public ToastEvent Event { get; }

        public string Title { get; }

        public string Description { get; }

        public TimeSpan Duration { get; set; }
    }
}
