/*
 * Checks the app's start: once MqttService has started, the main page is a NavigationPage showing
 * pgMain2, and the host has started exactly SplashActivity, MainActivity and MqttService, in that
 * order.
 */
using System.Linq;
using AlteDor.Droid;
using AndroidHost;
using Xamarin.Forms;
using Xunit;

namespace AlteDor.Tests
{
    [Collection("app")]
    public class StartTests
    {
        [Fact]
        public void TheSplashOpensTheMainPageInItsNavigationPageAndStartsMqttService()
        {
            AppFixture.WaitFor(() => Host.Started.OfType<MqttService>().Any());
            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<pgMain2>(navigation.CurrentPage);
            Assert.Equal(new[] { typeof(SplashActivity), typeof(MainActivity), typeof(MqttService) },
                Host.Started.Select(s => s.GetType()));
        }
    }
}
