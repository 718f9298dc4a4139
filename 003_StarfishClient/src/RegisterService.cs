/*
 * Posts form-encoded requests to a registration web service and turns its text or JSON replies
 * into bool, int or dictionary results. Each public method appends a path to the base address
 * built in the constructor and goes through HttpPost. When a username was given, HttpPost first
 * calls Authenticate, which fetches a token through an unauthenticated HttpPost and caches it in
 * _token. The public methods catch exceptions and write them to debug output, so callers get a
 * default result instead.
 */
using ModernHttpClient;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Json;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Starfish.Client
{
    public class RegisterService
    {
        /// <summary>
        /// Cached access token and the local time after which it counts as expired; null until the
        /// first successful Authenticate.
        /// </summary>
        private Tuple<DateTime, String> _token;
        private readonly String _serviceUrl;
        private readonly String _username;
        private readonly String _password;
        private readonly bool _isAuthenticated;
        private readonly bool _checkCertificate;

        public RegisterService(string server, string username, string password, bool https = true, bool checkCertificate = true)
        {
            _username = username;
            _password = password;

            var protocol = https ? "https" : "http";
            _serviceUrl = String.Format("{0}://{1}/", protocol, server);
            // A null or blank username turns off token handling, so requests go out without an
            // access_token header.
            _isAuthenticated = !String.IsNullOrWhiteSpace(username);
            _checkCertificate = checkCertificate;

            if (!_checkCertificate)
            {
                Uri serviceUri;
                var serviceHost = Uri.TryCreate(_serviceUrl, UriKind.Absolute, out serviceUri) ? serviceUri.Host : null;
                // The handler is added to the process-wide ServicePointManager callback and stays
                // there. A certificate with errors is accepted only when the sender is an
                // HttpWebRequest whose host equals the service host, ignoring case.
                ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) =>
                {
                    if (sslPolicyErrors == SslPolicyErrors.None)
                        return true;
                    var request = sender as HttpWebRequest;
                    return request != null && serviceHost != null
                        && String.Equals(request.RequestUri.Host, serviceHost, StringComparison.OrdinalIgnoreCase);
                };
            }
        }


        private async Task<string> HttpPost(string url, Dictionary<string, string> values, bool isAuthenticated = false)
        {
            using (var client = GetHttpClient())
            {
                if (isAuthenticated)
                {
                    // If no token can be obtained, the request is not sent and null is returned,
                    // which callers treat like an empty reply.
                    var tokenResult = await Authenticate();
                    if (tokenResult)
                        client.DefaultRequestHeaders.Add("access_token", _token.Item2);
                    else
                        return null;
                }

                var content = new FormUrlEncodedContent(values);
                var response = await client.PostAsync(url, content);
                return await response.Content.ReadAsStringAsync();
            }

        }

        private HttpClient GetHttpClient()
        {
            // A new handler and client are made for each request, and HttpPost disposes the client
            // after use.
            var handler = new NativeMessageHandler();

            return new HttpClient(handler);
        }

        private async Task<bool> Authenticate()
        {
            // Only a missing or expired token triggers a token request, so calls made before
            // expiry reuse the cached value.
            if (_token == null || _token.Item1 < DateTime.Now)
            {
                try
                {
                    // Called without authentication, so HttpPost does not call back into
                    // Authenticate.
                    var result = await HttpPost(_serviceUrl + "token",
                        new Dictionary<string, string>
                        {
                            { "username", _username },
                            { "password", _password }
                        });

                    if (!String.IsNullOrWhiteSpace(result))
                    {
                        var jsonResult = JsonValue.Parse(result);
                        if (jsonResult != null)
                        {
                            // The expiry is shortened by ten seconds: an expires_in of 3600 stores
                            // a time 3590 seconds from now, so the token is replaced a little
                            // before its stated lifetime ends.
                            _token = new Tuple<DateTime, string>(DateTime.Now.AddSeconds(double.Parse(jsonResult["expires_in"]) - 10), jsonResult["access_token"]);
                            return true;
                        }

                    }
                }
                catch (Exception err)
                {
                    Debug.Write(err.Message);
                }

            }
            // A refresh runs only when the token is missing or expired, so after a failed refresh
            // this yields false.
            return _token != null && _token.Item1 >= DateTime.Now;
        }

        public async Task<bool> RegisterPhone(string phone)
        {
            try
            {
                var result = await HttpPost(_serviceUrl + "register/register",
                    new Dictionary<string, string> { { "phone", phone } },
                    _isAuthenticated);

                if (!String.IsNullOrWhiteSpace(result))
                {
                    // A body other than true or false makes bool.Parse throw, and the catch turns
                    // that into false.
                    return bool.Parse(result);
                }

            }
            catch (Exception err)
            {
                Debug.Write(err.Message);
            }

            return false;
        }

        public async Task<Dictionary<string, string>> ConfirmRegistration(string phone, string code)
        {
            try
            {
                var result = await HttpPost(_serviceUrl + "register/confirmcode",
                    new Dictionary<string, string>
                    {
                        { "phone", phone },
                        { "code", code }
                    }, _isAuthenticated);

                if (!String.IsNullOrWhiteSpace(result))
                {
                    var jsonResult = JsonValue.Parse(result);
                    // Returns the three fields under the keys Username, Password and Channel; an
                    // empty reply or any exception gives null.
                    if (jsonResult != null)
                        return new Dictionary<string, string>
                        {
                            { "Username", jsonResult["Username"] },
                            { "Password", jsonResult["Password"] },
                            { "Channel", jsonResult["Channel"] }
                        };
                }

            }
            catch (Exception err)
            {
                Debug.Write(err.Message);
            }

            return null;
        }

        public async Task<int> CheckUser(string user, string pass)
        {
            try
            {
                var result = await HttpPost(_serviceUrl + "register/checkuser",
                   new Dictionary<string, string>
                   {
                        { "username", user },
                        { "password", pass }
                   }, _isAuthenticated);

                if (!String.IsNullOrWhiteSpace(result))
                {
                    // There are three outcomes: 1 when the service answers true, -1 when it
                    // answers false, and 0 below when there is no reply or an error.
                    return bool.Parse(result) ? 1 : -1;
                }

            }
            catch (Exception err)
            {
                Debug.Write(err.Message);
            }

            return 0;
        }
    }
}
