// Stand-in for Acr.UserDialogs' UserDialogs: Instance is the one RecordingUserDialogs, which keeps
// every dialog shown so that a test can read and answer it.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new RecordingUserDialogs();
    }
}
