/*
 * Static helpers read the current network state from CrossConnectivity.Current on every access, so
 * nothing is cached between calls. The two boolean helpers both return true when the device is
 * offline. AlertInternetConnection also calls CDialog.ManualLoading with null and shows a warning
 * toast before returning. CheckURL is an instance method that asks the plugin whether a host is
 * reachable.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlteDor
{
    public class CConnectivity
    {
        public static bool IsConnected
        {
            get { return CrossConnectivity.Current.IsConnected; }
        }

        public static IEnumerable<ConnectionType> ConnectionTypes
        {
            get { return CrossConnectivity.Current.ConnectionTypes; }
        }

        public static IEnumerable<ulong> BandWidths
        {
            get { return CrossConnectivity.Current.Bandwidths; }
        }

        public Task<bool> CheckURL(string _Host)
        {

            // The second argument is the timeout in milliseconds, so the check gives up after five
            // seconds.
            return CrossConnectivity.Current.IsReachable(_Host,5000);

        }

        /// <summary>
        /// Returns true when there is no connection, so callers can write if
        /// (AlertInternetConnection()) return; to stop early.
        /// </summary>
        public static bool AlertInternetConnection()
        {
            if (!CConnectivity.IsConnected)
            {
                // This runs before the toast so the toast is raised after ManualLoading has been
                // called with null.
                CDialog.ManualLoading(null);
                CDialog.Toast(Acr.UserDialogs.ToastEvent.Warn, "خطا در متصل شدن به اینترنت");
                return true;
            }

            return false;
        }
        /// <summary>
        /// Same check as AlertInternetConnection, without the dialog calls: true means offline.
        /// </summary>
        public static bool InternetConnection()
        {
            if (!CConnectivity.IsConnected)
            {
                return true;
            }
            return false;
        }
    }
}
