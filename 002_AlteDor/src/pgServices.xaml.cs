/*
 * Shows a services menu whose tap handlers push the charity, deposit-interest-rate, loan-payment
 * and currency pages onto the navigation stack, with appViewModel as the binding context. The
 * bottom corners follow the same pattern as other pages: one recognizer is shared by st1 and st3,
 * and Menu_Clicked shows a help alert for st1 or pops to the root page for st3.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    public class pgServices : ContentPage
    {
        #region "Private|Public Variables"

        private StackLayout stCard;
        private StackLayout st_buttom;
        private StackLayout st1;
        private StackLayout st3;


        #endregion

        #region "Public Methods"

        public pgServices()
        {
            InitializeComponent();

            // Set after InitializeComponent, so that the loaded XAML bindings resolve against
            // appViewModel.
            BindingContext = ViewModels.appViewModel;

            #region "Color Settings"

            stCard.BackgroundColor = App.TransparentBackgroundColor;

            #endregion

            // bottom corner tap
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                Menu_Clicked(s, e);
            };
            // Both stacks share this recognizer, and the handler tells them apart by the sender.
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer);

        }
        #endregion

        #region "Private Methods"


        /// <summary>
        /// Dims the stack to 0.2 and fades it toward 0.8 while it scales to 0.9 and back. It then
        /// runs the st1 or st3 action and restores full opacity afterwards.
        /// </summary>
        private async void Menu_Clicked(object sender, EventArgs e)
        {
            StackLayout item = (StackLayout)sender;

            item.Opacity = 0.2;
            item.FadeTo(0.8, 250);
            item.AnchorX = 0.48;
            item.AnchorY = 0.48;
            await item.ScaleTo(0.9, 30, Easing.Linear);
            await item.ScaleTo(1, 30, Easing.Linear);

            // message box
            if (item == st1)
            {
                await DisplayAlert("راهنما", "نرخ سود سپرده و پرداخت اقساط از طریق سپرده مهر در این صفحه قابل دسترس است", "تایید");

            }
            else if (item == st3) // home icon
            {
                await Navigation.PopToRootAsync();
            }

            item.Opacity = 1;
            item.FadeTo(1, 250);
        }

        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(pgServices));
            stCard = this.FindByName<StackLayout>("stCard");
            st_buttom = this.FindByName<StackLayout>("st_buttom");
            st1 = this.FindByName<StackLayout>("st1");
            st3 = this.FindByName<StackLayout>("st3");
        }

        #endregion

        #region "Events"
			
		/// <summary>
		/// Each tap builds a new page instance, so repeated taps push separate pages onto the
		/// stack.
		/// </summary>
		public void charity_click(object sender, EventArgs e)
		{
            Navigation.PushAsync(new pgCharities());
		}

        public void rate_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new pgDepositInterestRate());
        }
        public void payLoan_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AlteDor.Views.Xaml.pgPayLoanDirect());
		}

        public void tracking_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AlteDor.Views.Xaml.pgCurrency2());
        }

        #endregion

    }




}
