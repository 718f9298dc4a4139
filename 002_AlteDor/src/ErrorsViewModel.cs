/*
 * Holds the last error message and two flags that decide how it is shown. Setting message can log
 * the user out through the shared AppViewModel and show a one-off toast. Setting ShowMsg to true
 * shows the current message as a warning toast, so a message must be assigned first.
 */
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class ErrorsViewModel : BaseViewModel
    {
        #region Member & Constructor
        /// <summary>
        /// Public backing field. Writing to it skips the change notification, which the message
        /// setter uses to clear the flag.
        /// </summary>
        public bool _AutomaticShowMsg = false;
        public bool _ShowMsg = false;
        public Message _message;
        /// <summary>
        /// A message with code 32 sets the app to logged out. If AutomaticShowMsg is set, a warning
        /// toast is shown once and the flag is cleared without notification. A null message throws.
        /// </summary>
        public Message message
        {
            get { return _message; }
            set
            {
                _message = value;
                if (_message.messageCode == 32)
                {
                    ViewModels.appViewModel.LoginStatus = false;
                }
                if (AutomaticShowMsg)
                {
                    CDialog.Toast(ToastEvent.Warn, message.frContent, null, 0);
                    _AutomaticShowMsg = false;
                }
                OnPropertyChanged("message");
            }
        }
        public bool AutomaticShowMsg
        {
            get { return _AutomaticShowMsg; }
            set
            {
                _AutomaticShowMsg = value;
                OnPropertyChanged("AutomaticShowMsg");
            }
        }
        public bool ShowMsg
        {
            get { return _ShowMsg; }
            set
            {
                _ShowMsg = value;
                if (_ShowMsg)
                {
                    // Calls ManualLoading with null before showing the toast. Setting ShowMsg to
                    // false shows nothing and only raises the change notification.
                    CDialog.ManualLoading(null);
                    CDialog.Toast(ToastEvent.Warn, _message.frContent, _message.frTitle, 3);
                }
                OnPropertyChanged("ShowMsg");
            }
        }

        #endregion
    }
}
