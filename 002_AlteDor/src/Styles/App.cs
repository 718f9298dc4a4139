/*
 * Defines an Application whose private InitializeComponent loads the matching XAML; its
 * constructor body is empty.
 */
using Xamarin.Forms;
using System.Net.Http;
using PCLCrypto;

using AlteDor.Utility.Interfaces;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace Styles
{
    public class App : Application
    { 
        private void InitializeComponent()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
        }
        public App()
        {
        }
    }
}
