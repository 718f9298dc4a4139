/*
 * Exercises push registration and the MQTT client against the shared server fixture. A phone is
 * registered, and the code the server recorded for it is confirmed to get credentials. Those
 * credentials start a StarfishClient, which receives what the broker publishes. Most calls build a
 * fresh RegisterService; only the token test reuses an instance.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Starfish.Client;
using Xunit;

namespace AlteDor.Tests
{
    [Collection("server")]
    public class PushTests
    {
        private readonly ServerFixture _fixture;

        public PushTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Each call gets a new client with an empty account name and password, so no call carries
        /// state from another.
        /// </summary>
        private RegisterService Service() => new RegisterService(_fixture.Host, "", "", false, false);

        private async Task<System.Collections.Generic.Dictionary<string, string>> RegisterAndConfirm(string phone)
        {
            Assert.True(await Service().RegisterPhone(phone));
            // CodeSentTo reads the code the server issued for the phone, so the test confirms with
            // the code a user would have received.
            return await Service().ConfirmRegistration(phone, _fixture.Server.Registration.CodeSentTo(phone));
        }

        [Fact]
        public async Task RegisteringAPhoneIssuesCredentialsForTheRightCodeOnly()
        {
            const string phone = "+989121234567";
            Assert.True(await Service().RegisterPhone(phone));
            var code = _fixture.Server.Registration.CodeSentTo(phone);
            // The wrong code always differs from the real one: it is 11111 unless that is the
            // issued code.
            var wrong = code == "11111" ? "22222" : "11111";
            Assert.Null(await Service().ConfirmRegistration(phone, wrong));

            var user = await Service().ConfirmRegistration(phone, code);
            Assert.NotNull(user);
            // The credentials map holds Username, Password and Channel; the channel is the
            // username under phones/.
            Assert.Equal("phones/" + user["Username"], user["Channel"]);
            // CheckUser answers 1 for the right password and -1 for a wrong one.
            Assert.Equal(1, await Service().CheckUser(user["Username"], user["Password"]));
            Assert.Equal(-1, await Service().CheckUser(user["Username"], "not-the-password"));
            // a code is good once
            Assert.Null(await Service().ConfirmRegistration(phone, code));
        }

        [Fact]
        public async Task ANumberThatIsNotAPhoneIsNotRegistered()
        {
            // Letters after the country code make this no phone number, and RegisterPhone returns
            // false.
            Assert.False(await Service().RegisterPhone("+98abc"));
        }

        [Fact]
        public async Task ServiceTokenIsUsedWhenTheClientHasAnAccount()
        {
            var phone = "+989351112233";
            var withToken = new RegisterService(_fixture.Host, "service", "service", false, false);
            Assert.True(await withToken.RegisterPhone(phone));
            Assert.True(await withToken.RegisterPhone(phone));   // the token it holds serves the next call
            var badAccount = new RegisterService(_fixture.Host, "service", "wrong", false, false);
            // The same phone that registered above fails once the account password is wrong.
            Assert.False(await badAccount.RegisterPhone(phone));
        }

        [Fact]
        public async Task StartedClientReceivesWhatTheBankPublishesAndReportsItsStatus()
        {
            var user = await RegisterAndConfirm("+989127654321");
            var username = user["Username"];
            var client = new StarfishClient();
            // RunContinuationsAsynchronously keeps the test's continuation off the thread that
            // raises MessageReceived. TrySetResult keeps only the first message.
            var received = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.MessageReceived += (s, e) => received.TrySetResult(Encoding.UTF8.GetString(e.Message));

            Assert.True(client.Start("127.0.0.1", _fixture.MqttPort, username, user["Password"]));
            // Starting the client leaves a retained on under the user's status topic.
            Assert.Equal("on", await _fixture.Server.Broker.RetainedText($"phones/{username}/status"));

            await _fixture.Server.Broker.Publish(username, "واریز به حساب");
            // WhenAny with a ten-second delay acts as the timeout: the received task must finish
            // first.
            Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Equal("واریز به حساب", await received.Task);

            Assert.True(client.Stop());
            // Stopping the client replaces the retained status with off.
            Assert.Equal("off", await _fixture.Server.Broker.RetainedText($"phones/{username}/status"));
        }

        [Fact]
        public void StartWithCredentialsTheBrokerRefusesReturnsFalse()
        {
            var client = new StarfishClient();
            // Start reports the broker's refusal as false instead of throwing.
            Assert.False(client.Start("127.0.0.1", _fixture.MqttPort, "p989000000000", "never-issued"));
        }
    }
}
