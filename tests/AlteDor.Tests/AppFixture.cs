using System;
using System.IO;
using System.Threading;
using AndroidHost;
using Xunit;

namespace AlteDor.Tests
{
    // The stand-in server on 127.0.0.1 (HTTP on 80, MQTT on 1883), and the app pointed at it (ALTEDOR_SERVER),
    // started once the way the host starts it (SplashActivity, then MainActivity), with the device's storage in a
    // fresh folder.
    public class AppFixture
    {
        public static BankServer.Program Server { get; private set; }

        public AppFixture()
        {
            Server = BankServer.Program.Start(new[] { "--urls", "http://127.0.0.1:80", "--mqtt-port", "1883" }).GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("ALTEDOR_SERVER", "127.0.0.1");
            Host.Start(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            WaitFor(() => Xamarin.Forms.Application.Current?.MainPage != null);
        }

        public static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > until)
                    throw new TimeoutException("The app did not get there in " + seconds + " s.");
                Thread.Sleep(50);
            }
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
