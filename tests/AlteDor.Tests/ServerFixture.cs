/*
 * Starts the server once for the "server" collection on two free loopback ports, one for HTTP and
 * one for MQTT, and stops it after that collection's tests.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace AlteDor.Tests
{
    // The stand-in server, started once for the tests on free ports of 127.0.0.1.
    public class ServerFixture : IAsyncLifetime
    {
        public BankServer.Program Server { get; private set; }
        public string Host { get; private set; }
        public int MqttPort { get; private set; }

        public async Task InitializeAsync()
        {
            var httpPort = FreePort();
            MqttPort = FreePort();
            Host = "127.0.0.1:" + httpPort;
            Server = await BankServer.Program.Start(new[] { "--urls", "http://" + Host, "--mqtt-port", MqttPort.ToString() });
        }

        public Task DisposeAsync() => Server.StopAsync();

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port, which is read back from the bound endpoint
            // before the listener stops.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Ties the collection name to one ServerFixture instance that its classes share.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
