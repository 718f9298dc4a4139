using System;
using System.IO;
using System.Threading;
using AndroidHost;
using Xunit;

namespace AlteDor.Tests
{
    // The app, started once the way the host starts it (SplashActivity, then MainActivity), with the device's
    // storage in a fresh folder.
    public class AppFixture
    {
        public AppFixture()
        {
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
