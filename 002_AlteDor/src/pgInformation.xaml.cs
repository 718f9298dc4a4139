/*
 * Hosts the information page; its web handler opens a fixed portal address in a pgBelroroWebPage
 * pushed onto the app's navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;

namespace AlteDor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class pgInformation : ContentPage
	{
		public pgInformation ()
		{
           
 			InitializeComponent ();
   

	    }

   

    
        public void Web_Click(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation completes.
            Navigation.PushAsync(new pgBelroroWebPage("http://www.portal.example/"));
        }


        public void Phone_Click(object sender, EventArgs e)
        {
        }

        public void Call_Click(object sender, EventArgs e)
        {
        }
	}
}
