/*
 * Page with a web view. A non-empty url loads that address under a website title, and a null or
 * empty url loads a fixed help PDF address under a help title.
 */
using Plugin.ExternalMaps;
using Xamarin.Forms; 

namespace AlteDor
{
    public partial class pgBelroroWebPage : ContentPage
    {
        /// <summary>
        /// Left empty, this selects the help branch in OnAppearing.
        /// </summary>
        string url = string.Empty;
        public pgBelroroWebPage(string url)
        {
            InitializeComponent();
            this.url = url;
      
        }
         
        protected override async void OnAppearing()
        {
            if (string.IsNullOrEmpty(url))
            {
                Title = "راهنما";
                var htmlSource = new HtmlWebViewSource();
                string html = "<html><body dir=\"rtl\">" + App.belroroSetting.HelpContent + "<body><html>";
                htmlSource.Html = html;
                // In this branch the web view gets the fixed PDF address as its source.
                WebView1.Source = "https://mobilebank.example/downloads/help.pdf"; 
                     

            }
            else
            {
                Title = "وب سایت";
                WebView1.Source = new UrlWebViewSource { Url=url };
            }

        }
         
    }
}
