// Stand-in for M2Mqtt's MqttClient (uPLibrary.Networking.M2Mqtt), with the members the app calls.
// It hands the work on to an MQTTnet client: MQTT 3.1.1 over plain TCP, each call waiting for the broker's answer.
using System;
using System.Buffers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using MQTTnet;
using MQTTnet.Formatter;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    /// <summary>
    /// Only None is defined here; M2Mqtt also lists SSLv3 and TLS versions.
    /// </summary>
    public enum MqttSslProtocols
    {
        None
    }

    public class MqttClient
    {
        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);
        public delegate void MqttMsgPublishedEventHandler(object sender, MqttMsgPublishedEventArgs e);
        public delegate void MqttMsgSubscribedEventHandler(object sender, MqttMsgSubscribedEventArgs e);
        public delegate void MqttMsgUnsubscribedEventHandler(object sender, MqttMsgUnsubscribedEventArgs e);

        public event ConnectionClosedEventHandler ConnectionClosed;
        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;
        public event MqttMsgPublishedEventHandler MqttMsgPublished;
        public event MqttMsgSubscribedEventHandler MqttMsgSubscribed;
#pragma warning disable CS0067 // nothing here unsubscribes; kept for the callers that attach to it
        public event MqttMsgUnsubscribedEventHandler MqttMsgUnsubscribed;
#pragma warning restore CS0067

        private readonly string _host;
        private readonly int _port;
        private readonly IMqttClient _client;
        private int _messageId;

        /// <summary>
        /// secure, both certificates and sslProtocol are ignored, so the link is always plain TCP;
        /// M2Mqtt uses TLS when secure is true.
        /// </summary>
        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol)
        {
            _host = brokerHostName;
            _port = brokerPort;
            _client = new MqttClientFactory().CreateMqttClient();
            _client.ApplicationMessageReceivedAsync += e =>
            {
                var message = e.ApplicationMessage;
                MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(message.Payload.ToArray()));
                return System.Threading.Tasks.Task.CompletedTask;
            };
            _client.DisconnectedAsync += e =>
            {
                if (e.ClientWasConnected)
                    ConnectionClosed?.Invoke(this, EventArgs.Empty);
                return System.Threading.Tasks.Task.CompletedTask;
            };
        }

        public bool IsConnected => _client.IsConnected;

        // Returns the CONNACK return code of MQTT 3.1.1: 0 when the broker accepts the connection.
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel, bool willFlag,
            string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(_host, _port)
                .WithProtocolVersion(MqttProtocolVersion.V311)
                .WithClientId(clientId)
                .WithCredentials(username, password)
                .WithCleanSession(cleanSession)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(keepAlivePeriod));
            if (willFlag)
                options = options.WithWillTopic(willTopic).WithWillPayload(willMessage)
                    .WithWillQualityOfServiceLevel((MqttQualityOfServiceLevel)willQosLevel).WithWillRetain(willRetain);
            var result = _client.ConnectAsync(options.Build(), CancellationToken.None).GetAwaiter().GetResult();
            switch (result.ResultCode)
            {
                case MqttClientConnectResultCode.Success: return 0;
                case MqttClientConnectResultCode.UnsupportedProtocolVersion: return 1;
                case MqttClientConnectResultCode.ClientIdentifierNotValid: return 2;
                case MqttClientConnectResultCode.BadUserNameOrPassword: return 4;
                case MqttClientConnectResultCode.NotAuthorized: return 5;
                default: return 3;
            }
        }

        // On a client that is not connected nothing is sent.
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            var id = NextMessageId();
            if (!IsConnected)
                return id;
            var options = new MqttClientSubscribeOptionsBuilder();
            for (int i = 0; i < topics.Length; i++)
                options.WithTopicFilter(topics[i], (MqttQualityOfServiceLevel)qosLevels[i]);
            _client.SubscribeAsync(options.Build(), CancellationToken.None).GetAwaiter().GetResult();
            // Raised on the caller's thread before Subscribe returns, whereas M2Mqtt raises it
            // later from its own thread once the broker acknowledges.
            MqttMsgSubscribed?.Invoke(this, new MqttMsgSubscribedEventArgs(id));
            return id;
        }

        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            var id = NextMessageId();
            if (!IsConnected)
                return id;
            var applicationMessage = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(message)
                .WithQualityOfServiceLevel((MqttQualityOfServiceLevel)qosLevel).WithRetainFlag(retain).Build();
            var result = _client.PublishAsync(applicationMessage, CancellationToken.None).GetAwaiter().GetResult();
            // Likewise raised before Publish returns.
            MqttMsgPublished?.Invoke(this, new MqttMsgPublishedEventArgs(id, result.IsSuccess));
            return id;
        }

        public void Disconnect()
        {
            _client.DisconnectAsync(new MqttClientDisconnectOptionsBuilder().Build(), CancellationToken.None).GetAwaiter().GetResult();
        }

        private ushort NextMessageId()
        {
            // The returned id comes from this counter, not from the packet MQTTnet sends, unlike
            // M2Mqtt, which returns the packet's own id.
            return (ushort)(Interlocked.Increment(ref _messageId) % ushort.MaxValue + 1);
        }
    }
}
