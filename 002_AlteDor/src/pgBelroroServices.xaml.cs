/*
 * Services menu page whose two handlers each push a new page onto the navigation stack, one for
 * deposit interest rates and one for bill payment.
 */
using System;
using AlteDor.BLL;
using Plugin.ExternalMaps;
using Xamarin.Forms; 

namespace AlteDor
{
    public partial class pgBelroroServices : ContentPage
    {
        public pgBelroroServices()
        {
            InitializeComponent();
		}
       

		public void DepositInterestRate(object sender, EventArgs e)
		{
            Navigation.PushAsync(new pgDepositInterestRate());
				
		}

		public void PayBill(object sender, EventArgs e)
		{ 
            Navigation.PushAsync(new pgBillPayement());
			 
		}

    }
}
