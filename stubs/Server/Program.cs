// Stand-in for the bank's servers: one ASP.NET Core app on 127.0.0.1 that answers the calls the app makes
// (the push registration of 003_StarfishClient and the bank API of RestImplement, see BankRoutes) and runs the
// MQTT broker that pushes messages to phones.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--mqtt-port 1883] [--bank-data bank.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BankServer
{
    public class Program
    {
        public WebApplication App { get; private set; }
        public Registration Registration { get; private set; }
        public Broker Broker { get; private set; }
        public Bank Bank { get; private set; }

        public static void Main(string[] args)
        {
            var server = Start(args).GetAwaiter().GetResult();
            server.App.WaitForShutdown();
            server.Broker.StopAsync().GetAwaiter().GetResult();
        }

        public static async Task<Program> Start(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var mqttPort = int.Parse(builder.Configuration["mqtt-port"] ?? "1883");
            var server = new Program
            {
                Registration = new Registration(builder.Configuration["service-user"] ?? "service", builder.Configuration["service-password"] ?? "service"),
                Bank = Bank.Load(builder.Configuration["bank-data"] ?? Path.Combine(AppContext.BaseDirectory, "bank.json"))
            };
            server.Broker = new Broker(mqttPort, server.Registration);
            server.App = builder.Build();
            server.MapRegistration();
            server.App.MapBank(server.Bank);
            await server.Broker.StartAsync();
            await server.App.StartAsync();
            Console.WriteLine($"Stand-in server: HTTP on {string.Join(", ", server.App.Urls)}, MQTT on 127.0.0.1:{mqttPort}, bank of {server.Bank.Customers.Count} customers");
            return server;
        }

        public async Task StopAsync()
        {
            await App.StopAsync();
            await Broker.StopAsync();
        }

        private void MapRegistration()
        {
            App.MapPost("/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var token = Registration.IssueToken(form["username"], form["password"]);
                if (token == null)
                    return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                return Results.Json(new { access_token = token, expires_in = "3600" });
            });
            App.MapPost("/register/register", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                return Authorized(request) ? Text(Registration.Register(form["phone"])) : Results.Unauthorized();
            });
            App.MapPost("/register/confirmcode", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (!Authorized(request))
                    return Results.Unauthorized();
                var user = Registration.Confirm(form["phone"], form["code"]);
                return user == null
                    ? Results.Text("null", "application/json")
                    : Results.Json(new Dictionary<string, string>
                    {
                        { "Username", user.Value.Username }, { "Password", user.Value.Password }, { "Channel", user.Value.Channel }
                    });
            });
            App.MapPost("/register/checkuser", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                return Authorized(request) ? Text(Registration.CheckUser(form["username"], form["password"])) : Results.Unauthorized();
            });
            // The bank side: publish a text to a registered phone.
            App.MapPost("/push/send", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                await Broker.Publish(form["username"], form["text"]);
                return Text(true);
            });
        }

        // A request that carries a token must carry a valid one.
        private bool Authorized(HttpRequest request)
        {
            return !request.Headers.TryGetValue("access_token", out var token) || Registration.IsValidToken(token);
        }

        private static IResult Text(bool value) => Results.Text(value ? "true" : "false");
    }
}
