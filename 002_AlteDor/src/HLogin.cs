/*
 * Carries a user name and password pair as plain strings, with no behaviour of its own.
 */
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class HLogin
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
