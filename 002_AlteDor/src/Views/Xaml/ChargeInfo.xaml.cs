/*
 * Shows a charge code in an entry. On request it copies the code to the clipboard through an
 * IAddToClipboard service resolved from DependencyService, then confirms with an alert.
 */
using AlteDor.Utility;
using AlteDor.Utility.Interfaces;
using System;
using Xamarin.Forms;

namespace AlteDor.Views.Xaml
{
	public partial class pgChargeInfo : ContentPage
	{
        string chargeCode = string.Empty;

        public pgChargeInfo()
		{
			InitializeComponent ();
		}
        /// <summary>
        /// Only this constructor wires btnCopy, so the parameterless one leaves the button without
        /// a handler and chargeCode empty.
        /// </summary>
        public pgChargeInfo(string chargeCode)
        {
            InitializeComponent();
            this.chargeCode = chargeCode;
            btnCopy.Clicked += btnCopy_Clicked;
            entryChargeCode.Text = chargeCode;
        }

        private void btnCopy_Clicked(object sender, EventArgs e)
        {
            IAddToClipboard addToClip = DependencyService.Get<IAddToClipboard>();
            addToClip.add(chargeCode);
            DisplayAlert("انجام شد", "کد شارژ کپی شد", "تایید");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }
    }
}
