// Stand-in for the push server's MQTT broker (MQTTnet's server on 127.0.0.1): it accepts only the credentials
// that Registration issued; retained messages, last wills and the sessions of clients that connect with clean
// session false (their subscriptions, and the QoS 1 messages queued while they are away) work as MQTT has them.
// The bank side publishes a text to a phone's topic phones/<username>; a test can drop a phone's connection.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using MQTTnet.Server;

namespace BankServer
{
    public class Broker
    {
        private readonly MqttServer _server;

        public Broker(int port, Registration registration)
        {
            var options = new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(port).WithPersistentSessions().Build();
            _server = new MqttServerFactory().CreateMqttServer(options);
            _server.ValidatingConnectionAsync += e =>
            {
                if (!registration.CheckUser(e.UserName, e.Password))
                {
                    e.ReasonCode = MqttConnectReasonCode.BadUserNameOrPassword;
                    Console.WriteLine($"MQTT: refused {e.UserName}");
                }
                return Task.CompletedTask;
            };
        }

        public Task StartAsync() => _server.StartAsync();

        public Task StopAsync() => _server.StopAsync();

        public async Task Publish(string username, string text)
        {
            var message = new MqttApplicationMessageBuilder().WithTopic("phones/" + username).WithPayload(text)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).Build();
            await _server.InjectApplicationMessage(new InjectedMqttApplicationMessage(message) { SenderClientId = "bank" });
            Console.WriteLine($"MQTT: to phones/{username}: {text}");
        }

        /// <summary>Closes the connection of the phone with this username, as a network that drops does.</summary>
        public Task Drop(string username) => _server.DisconnectClientAsync(username);

        public async Task<string> RetainedText(string topic)
        {
            var message = await _server.GetRetainedMessageAsync(topic);
            return message == null ? null : Encoding.UTF8.GetString(message.Payload);
        }
    }
}
