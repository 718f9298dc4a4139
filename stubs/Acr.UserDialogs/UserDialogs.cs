// Stand-in for Acr.UserDialogs' UserDialogs: Instance is the one RecordingUserDialogs, which keeps
// every dialog shown so that a test can read and answer it. Init (the Android host's call) only keeps the activity.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new RecordingUserDialogs();

        /// <summary>
        /// The activity the dialogs would be shown over; nothing is shown here.
        /// </summary>
        public static Android.App.Activity Activity { get; private set; }

        public static void Init(Android.App.Activity activity)
        {
            Activity = activity;
        }
    }
}
