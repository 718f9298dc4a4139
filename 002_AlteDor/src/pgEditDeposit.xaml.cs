/*
 * Lists every stored deposit and opens pgAddCards_Deposit in edit mode for the one the user
 * selects. The list is loaded once in the constructor and again each time the page appears, so
 * changes made on the pushed page show on return.
 */
using System;
using System.Collections.Generic;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings.Abstractions;
namespace AlteDor
{
    public partial class pgEditDeposit : ContentPage
    {
        public pgEditDeposit()
        {
            this.InitializeComponent();
            List<OtherDeposit> lDeposits;

            // OtherDeposits is disposed right after the read; the list it returned stays bound to
            // the view.
            using (var dep=new OtherDeposits())
            {
                lDeposits = dep.OtherDeposit_SelectAll();
            }
            lst_Deposit.ItemsSource = lDeposits;
            lst_Deposit.HasUnevenRows = true;


            lst_Deposit.ItemSelected += Lst_Deposit_ItemSelected;
            st_Main.BackgroundColor = App.TransparentBackgroundColor;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            List<OtherDeposit> lDeposits;
            using (var dep = new OtherDeposits())
            {
                lDeposits = dep.OtherDeposit_SelectAll();
            }
            lst_Deposit.ItemsSource = lDeposits;
            lst_Deposit.HasUnevenRows = true;
        }
	    private async void Lst_Deposit_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var dep = (OtherDeposit) e.SelectedItem;
                // Name, number and ID are joined with dots after an "edit" prefix, e.g.
                // "edit.Savings.123.7", as a single string argument.
                await Navigation.PushAsync(new pgAddCards_Deposit("edit."+dep.DepositName+"."+dep.DepositNo+"."+dep.OtherDepositID));

            }

        }

    }
}
