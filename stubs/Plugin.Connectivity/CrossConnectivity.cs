// Stand-in for Xam.Plugin.Connectivity's CrossConnectivity (the device's network state), with the members the app
// calls. The state is held here: on by default, and a test switches it off with CrossConnectivity.Current.IsConnected.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private static readonly DeviceConnectivity current = new DeviceConnectivity();

        public static DeviceConnectivity Current
        {
            get { return current; }
        }
    }

    public sealed class DeviceConnectivity
    {
        private volatile bool isConnected = true;

        internal DeviceConnectivity()
        {
        }

        /// <summary>
        /// Whether the device is on a network. True until a test sets it to false.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set { isConnected = value; }
        }

        /// <summary>
        /// Empty: the stand-in knows no connection kinds.
        /// </summary>
        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get { return new ConnectionType[0]; }
        }

        /// <summary>
        /// Empty: the stand-in knows no link speeds.
        /// </summary>
        public IEnumerable<ulong> Bandwidths
        {
            get { return new ulong[0]; }
        }

        /// <summary>
        /// False when IsConnected is false; otherwise pings host and is true only if it answers within
        /// msTimeout milliseconds. Any failure (unknown host, ping not allowed) gives false.
        /// </summary>
        public async Task<bool> IsReachable(string host, int msTimeout)
        {
            if (!IsConnected || string.IsNullOrEmpty(host))
            {
                return false;
            }

            try
            {
                using (var ping = new Ping())
                {
                    PingReply reply = await ping.SendPingAsync(host, msTimeout).ConfigureAwait(false);
                    return reply.Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
