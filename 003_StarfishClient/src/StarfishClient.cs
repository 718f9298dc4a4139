/*
 * Wraps an MQTT client so that one phone user can connect, receive messages on its own topic and
 * advertise whether it is online. Start saves the connection settings, tears down any live
 * connection and builds a new client. InitializeMqttClient connects with a last will, subscribes
 * and publishes a retained status, and DisconnectClient publishes the opposite status before
 * disconnecting. Library events are raised again through this class's own events, keeping the
 * original sender.
 */
using System;
using System.Text;
using uPLibrary.Networking.M2Mqtt;
using System.Security.Cryptography.X509Certificates;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace Starfish.Client
{
    public class StarfishClient
    {
        private MqttClient client;
        private bool isstarted;

        private string server;
        private int port;
        private string username;
        private string password;
        private bool clean;
        private ushort keepalive;
        private string statuschannel;

        public event MqttClient.ConnectionClosedEventHandler ConnectionClosed;
        public event MqttClient.MqttMsgUnsubscribedEventHandler Unsubscribed;
        public event MqttClient.MqttMsgSubscribedEventHandler Subscribed;
        public event MqttClient.MqttMsgPublishEventHandler MessageReceived;
        public event MqttClient.MqttMsgPublishedEventHandler MessagePublished;

        public bool Start(string server, int port, string username, string password, bool clean = false, ushort keepalive = 60)
        {
            this.server = server;
            this.port = port;
            this.username = username;
            this.password = password;
            this.clean = clean;
            this.keepalive = keepalive;
            // If the disconnect leaves the old client connected, isstarted stays true, the next
            // block is skipped and the old connection is kept.
            if (isstarted)
            {
                //Stop service
                DisconnectClient();
            }
            if (!isstarted)
            {
                //Start service
                InitializeMqttClient();
                isstarted = client.IsConnected;
            }
            return isstarted;
        }

        public bool Stop()
        {
            DisconnectClient();
            return !isstarted;
        }
        private void InitializeMqttClient()
        {
            // A plain connection with no TLS and no certificates.
            client = new MqttClient(server, port, false, null, null, MqttSslProtocols.None);
            //Attach event
            client.ConnectionClosed += Client_ConnectionClosed;
            client.MqttMsgUnsubscribed += Client_Unsubscribed;
            client.MqttMsgPublishReceived += Client_PublishReceived;
            client.MqttMsgPublished += Client_MsgPublished;
            client.MqttMsgSubscribed += Client_Subscribed;

            // For username "u1" the status topic is "phones/u1/status" and the subscribed topic is
            // "phones/u1".
            statuschannel = string.Format("phones/{0}/status", username);

            // The username serves as both client id and login. The will makes the broker publish a
            // retained "off" at QoS 1 to the status topic if the connection drops without a clean
            // disconnect.
            client.Connect(username, username, password, true, 1, true, statuschannel, "off", clean, keepalive);
            string subchannel = string.Format("phones/{0}", username);
            client.Subscribe(new string[] { subchannel }, new byte[] { 1 });
            // Retained, so clients that subscribe to the status topic later still receive "on".
            client.Publish(statuschannel, Encoding.UTF8.GetBytes("on"), 1, true);
        }

        private void DisconnectClient()
        {
            if (client != null && client.IsConnected)
            {
                // Sets the retained status to "off" directly, because a normal disconnect does not
                // trigger the will.
                client.Publish(statuschannel, Encoding.UTF8.GetBytes("off"), 1, true);
                client.Disconnect();
            }
            isstarted = (client != null && client.IsConnected);
        }

        private void Client_Subscribed(object sender, MqttMsgSubscribedEventArgs e)
        {
            Subscribed?.Invoke(sender, e);
        }

        private void Client_MsgPublished(object sender, MqttMsgPublishedEventArgs e)
        {
            MessagePublished?.Invoke(sender, e);
        }

        private void Client_Unsubscribed(object sender, MqttMsgUnsubscribedEventArgs e)
        {
            Unsubscribed?.Invoke(sender, e);
        }

        private void Client_PublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            MessageReceived?.Invoke(sender, e);
        }

        private void Client_ConnectionClosed(object sender, EventArgs e)
        {
            ConnectionClosed?.Invoke(sender, e);
        }

    }
}
