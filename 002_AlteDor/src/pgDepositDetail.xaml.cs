/*
 * Shows and hides an invoice panel. btnInvoice_Clicked enables and reveals vwInvoice, then scales
 * it to full size. btnCancel_Clicked shrinks it to zero before hiding and disabling it.
 */
using System;
using Xamarin.Forms;
using Plugin.Connectivity;
using AlteDor;

namespace AlteDor
{
	public partial class pgDepositDetail : ContentPage
	{
		#region Definitions
		private ContentView vwInvoice;
		private DatePicker dpFromDate;
		private DatePicker dpToDate;
		#endregion

		#region ctor
		public pgDepositDetail()
		{
		}

		private async void btnCancel_Clicked(object sender, EventArgs e)
		{
			// Awaited so the panel stays visible until the shrink finishes.
			await vwInvoice.ScaleTo(0, 250, Easing.SinIn);
			vwInvoice.IsEnabled = false;
			vwInvoice.IsVisible = false;
		}

		void btnInvoice_Clicked(object sender, EventArgs e)
		{
			vwInvoice.IsEnabled = true;
			vwInvoice.IsVisible = true;
			vwInvoice.ScaleTo(1, 250, Easing.SinIn);
		}

		void btnShowInvoice_Clicked(object sender, EventArgs e)
		{
		}
	}


	#endregion
}
