// Stand-in for the push server's registration side: phones get a verification code "by SMS" (printed here),
// a confirmed phone gets MQTT credentials, which the broker then accepts.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace BankServer
{
    public class Registration
    {
        private readonly ConcurrentDictionary<string, string> _codes = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, string> _users = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, DateTime> _tokens = new ConcurrentDictionary<string, DateTime>();
        private readonly string _serviceUser;
        private readonly string _servicePassword;

        public Registration(string serviceUser, string servicePassword)
        {
            _serviceUser = serviceUser;
            _servicePassword = servicePassword;
        }

        // token: the service account of the client gets a bearer token for an hour.
        public string IssueToken(string username, string password)
        {
            if (username != _serviceUser || password != _servicePassword)
                return null;
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            _tokens[token] = DateTime.UtcNow.AddHours(1);
            return token;
        }

        public bool IsValidToken(string token)
        {
            return token != null && _tokens.TryGetValue(token, out var expires) && expires > DateTime.UtcNow;
        }

        // register/register: an international mobile number gets a five-digit code.
        public bool Register(string phone)
        {
            if (phone == null || !Regex.IsMatch(phone, @"^\+\d{10,14}$"))
                return false;
            var code = RandomNumberGenerator.GetInt32(10000, 100000).ToString();
            _codes[phone] = code;
            Console.WriteLine($"SMS to {phone}: verification code {code}");
            return true;
        }

        public string CodeSentTo(string phone)
        {
            return _codes.TryGetValue(phone, out var code) ? code : null;
        }

        // register/confirmcode: the right code issues the phone's MQTT credentials; a code is used once.
        public (string Username, string Password, string Channel)? Confirm(string phone, string code)
        {
            if (phone == null || code == null || !_codes.TryGetValue(phone, out var sent) || sent != code.Trim())
                return null;
            _codes.TryRemove(phone, out _);
            var username = "p" + phone.Substring(1);
            var password = Convert.ToHexString(RandomNumberGenerator.GetBytes(12));
            _users[username] = password;
            Console.WriteLine($"Phone {phone} confirmed: MQTT user {username}");
            return (username, password, "phones/" + username);
        }

        // The push server drops a phone's user: the broker refuses it and checkuser says false from then on.
        public bool Forget(string username) => _users.TryRemove(username, out _);

        // register/checkuser, and the broker's check of a CONNECT.
        public bool CheckUser(string username, string password)
        {
            return username != null && _users.TryGetValue(username, out var issued) && issued == password;
        }
    }
}
