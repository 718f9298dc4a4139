/*
 * Shows up to four deposit interest rates in fixed label pairs. Each time the page appears, it
 * shows a loading dialog, awaits InterestRate on a new CRestWebService, and fills the labels from
 * App.iRate only if that call reports success. The header stacks st1 and st3 share one tap
 * handler, which animates the tapped stack, then shows help or returns to the root page.
 */
using System;
using System.Threading.Tasks;
using AlteDor.BLL;
using Plugin.ExternalMaps;
using Xamarin.Forms; 

namespace AlteDor
{
    public partial class pgDepositInterestRate : ContentPage
    {
        public pgDepositInterestRate()
        {
            InitializeComponent();
            
            st_Main.BackgroundColor= App.TransparentBackgroundColor;
            // st1 and st3 share this recognizer, and Menu_Clicked distinguishes them by reference.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                Menu_Clicked(s, e);
            };
            st1.GestureRecognizers.Add(tapGestureRecognizer);
            st3.GestureRecognizers.Add(tapGestureRecognizer); 
        }
         
        async void Menu_Clicked(object sender, EventArgs e)
        {
            var stack = (StackLayout)sender;
            stack.Opacity = 0.2;
            // The fade is not awaited, so it overlaps the scale steps. Opacity is reset once the
            // chosen action finishes.
            stack.FadeTo(0.8, 250);
            stack.AnchorX = 0.48;
            stack.AnchorY = 0.48;
            await stack.ScaleTo(0.9, 30, Easing.Linear);
            await stack.ScaleTo(1, 30, Easing.Linear);
            if (stack == st1)
            {
                await DisplayAlert("راهنما", " نرخ سود سپرده در این صفحه قابل مشاهده است", "تایید");

            }
            else if (stack == st3)
            {
                await Navigation.PopToRootAsync();
            }
            stack.Opacity = 1;
            stack.FadeTo(1, 250);
        }

    

            protected override async void OnAppearing()
            {
                base.OnAppearing();

                // The Versions instance is disposed when the block exits, after the loading dialog
                // is cleared.
                using (Versions versionController = new Versions())
                {
                    CDialog.ManualLoading( "لطفا منتظر بمانید");
                    // A short pause after opening the loading dialog and before the request
                    // starts.
                    await Task.Delay(100);

                    var isOk = await new CRestWebService().InterestRate();
                    // When the call returns false, every label keeps the text it had before.
                    if (isOk)
                        updateView();

                    await Task.Delay(100);

                    CDialog.ManualLoading(null);

                }

            }
        /// <summary>
        /// Label pairs are matched by position: App.iRate[0] feeds depositinterest1 and rate1, and
        /// so on.
        /// </summary>
        public async void updateView()
        {
             
			// Only counts from 1 to 4 match a case. With 0 or more than 4 entries, nothing is
			// written. With 3 entries, depositinterest4 and rate4 keep their existing text.
			switch (App.iRate.Count)
			{
				case 1:
                    depositinterest1.Text = App.iRate[0].Name;
                    // The percent sign is placed before the number, so a Rate of 18 displays as
                    // "%18".
                    rate1.Text = "%" + App.iRate[0].Rate.ToString();
                    break;
				case 2:
                    depositinterest1.Text = App.iRate[0].Name;
                    depositinterest2.Text = App.iRate[1].Name;
                    rate1.Text = "%" + App.iRate[0].Rate.ToString();
                    rate2.Text = "%" + App.iRate[1].Rate.ToString();
                    break;
				case 3:
                    depositinterest1.Text = App.iRate[0].Name;
                    depositinterest2.Text = App.iRate[1].Name;
                    depositinterest3.Text = App.iRate[2].Name;
                    rate1.Text = "%" + App.iRate[0].Rate.ToString();
                    rate2.Text = "%" + App.iRate[1].Rate.ToString();
                    rate3.Text = "%" + App.iRate[2].Rate.ToString();
                    break;

				case 4:
                    depositinterest1.Text = App.iRate[0].Name;
                    depositinterest2.Text = App.iRate[1].Name;
                    depositinterest3.Text = App.iRate[2].Name;
                    depositinterest4.Text = App.iRate[3].Name;
					rate1.Text = "%" + App.iRate[0].Rate.ToString();
					rate2.Text = "%" + App.iRate[1].Rate.ToString();
					rate3.Text = "%" + App.iRate[2].Rate.ToString();
					rate4.Text = "%" + App.iRate[3].Rate.ToString();
					break;
			}

		}
    }
}
