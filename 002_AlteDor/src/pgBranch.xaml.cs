/*
 * Code-behind for a page that lists branches and orders them by distance from the device's
 * location when a location fix is available, falling back to a city-ordered list otherwise. A row
 * of StackLayout buttons shares one tap handler, which shows help, opens the filter page, clears
 * filters, returns to the root page or shows the nearest branch. The filter page communicates
 * through its static filter strings and a static done event. The handler for that event re-queries
 * branches by those strings. The fields lat and lng are filled by getLocation and must be set
 * before sort or asyncSort computes distances.
 */
using System;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net.Http.Headers;
using AlteDor.Utility;
using AlteDor.Utility.Classes;
using AlteDor.Utility.Interfaces;
using Plugin.Settings;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Acr.UserDialogs;
using Plugin.Settings.Abstractions;
namespace AlteDor
{
	public partial class pgBranch : ContentPage
	{
		// state page for first load
		public static bool check = true;
        /// <summary>
        /// Current list source; every load path replaces it with a fresh view model and rebinds
        /// lst_Branch to its Items.
        /// </summary>
        private BranchViewModel branchViewModel;
        /// <summary>
        /// Device position from the last successful getLocation call, used as the origin for every
        /// branch distance.
        /// </summary>
        private double lat, lng;

        private int counter = 0;

		public pgBranch()
		{
			InitializeComponent();

            // Clearing the static filters here keeps values from an earlier page instance from
            // applying to this one.
            pgBranchFilter.cityFilter = "";
            pgBranchFilter.provinceFilter = "";
            pgBranchFilter.nameFilter = "";

            // This subscribes to a static event; the page unsubscribes when it leaves the
            // navigation stack.
            pgBranchFilter.doneBtn_ClickedEvent += pgBranchFilter_doneBtn_ClickedEvent;

            lst_Branch.BackgroundColor = Color.Transparent;
			lst_Branch.HasUnevenRows = true;

			// Attach TapGestureRecognizer
			var singleTap = new TapGestureRecognizer();
			// One recognizer is shared by all five buttons, so Menu_Clicked tells them apart by
			// the sender.
			singleTap.Tapped += (s, e) =>
			{
                Menu_Clicked(s, e);
			};

			st1.GestureRecognizers.Add(singleTap);
			st2.GestureRecognizers.Add(singleTap);
            st3.GestureRecognizers.Add(singleTap);
            st4.GestureRecognizers.Add(singleTap);
            st5.GestureRecognizers.Add(singleTap);
            // The clear-filter button stays hidden until the filter page has been opened once.
            st3.IsVisible = false;
		}

        /// <summary>
        /// Asks the platform ILocation service for a position, whose result is read as index 0 for
        /// latitude and index 1 for longitude. Returns false when the result is exactly (0,0),
        /// which is taken as no fix, or when any exception is thrown, for example when no
        /// implementation is registered.
        /// </summary>
        private bool getLocation()
        {
            try
            {
                ILocation location = DependencyService.Get<ILocation>();
                lat = location.request()[0];
                lng = location.request()[1];
                if (lat == 0 && lng == 0)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the user to turn on location so that the nearest branches can be shown. On the
        /// accept button it opens the device GPS settings through IOpenGpsSetting.
        /// </summary>
        private async void showAlert()
        {
            bool confirmed = true;
            if (confirmed) confirmed = await DisplayAlert("توجه", "جهت مشاهده نزدیک ترین شعب، مکان یابی را فعال کنید",
                    "بله", "خیر");

            if (confirmed)
            {
                IOpenGpsSetting setting = DependencyService.Get<IOpenGpsSetting>();
                setting.open();
            }
        }
        /// <summary>
        /// Loads all branches and sets each item's Distance from the current lat/lng before calling
        /// the view model's sort. Each Coordinate must be "lat,lng" with a dot decimal separator,
        /// such as "35.7,51.4"; invariant culture keeps parsing correct on devices whose locale
        /// uses a comma for decimals. A malformed coordinate throws out of this method.
        /// </summary>
        public void sort()
        {
            using (Branches branches = new Branches())
            {
                BranchViewModel viewModel = branches.BranchesViewModel_SelectAll();
                branchViewModel = new BranchViewModel(viewModel);
                // bind to ui
                lst_Branch.ItemsSource = branchViewModel.Items;
                lst_Branch.BindingContext = branchViewModel.Items;
            }

            for (int i = 0; i < branchViewModel.Items.Count; i++)
            {
                string[] cord = branchViewModel.Items[i].Coordinate.Split(',');
                double lat2 = double.Parse(cord[0], CultureInfo.InvariantCulture);
                double lng2 = double.Parse(cord[1], CultureInfo.InvariantCulture);
                branchViewModel.Items[i].Distance = CDistance.DistanceTo(lat, lng, lat2, lng2);
            }

            // The list was already bound above, so it is rebound afterwards to show the new order.
            branchViewModel.sort();

            lst_Branch.ItemsSource = branchViewModel.Items;
            lst_Branch.BindingContext = branchViewModel.Items;
        }
        /// <summary>
        /// Repeats the load, distance and sort steps of sort, then shows the first item as the
        /// nearest branch.
        /// </summary>
        public async void asyncSort()
        {
            using (Branches branches = new Branches())
            {
                BranchViewModel viewModel = branches.BranchesViewModel_SelectAll();
                branchViewModel = new BranchViewModel(viewModel);
            }
            for (int i = 0; i < branchViewModel.Items.Count; i++)
            {
                string[] cord = branchViewModel.Items[i].Coordinate.Split(',');
                double lat2 = double.Parse(cord[0], CultureInfo.InvariantCulture);
                double lng2 = double.Parse(cord[1], CultureInfo.InvariantCulture);
                branchViewModel.Items[i].Distance = CDistance.DistanceTo(lat, lng, lat2, lng2);
            }
            branchViewModel.sort();

            lst_Branch.ItemsSource = branchViewModel.Items;
            lst_Branch.BindingContext = branchViewModel.Items;

            // show alert
            try
            {
                bool confirmed = true;
                // DisplayAlert returns true for the first button, which opens the map, and false
                // for the confirm button. If the list is empty, Items[0] throws and the empty
                // catch ends the method silently.
                if (confirmed) confirmed = await DisplayAlert("نزدیک ترین شعبه", "آدرس : " + branchViewModel.Items[0].Address,
                        "نمایش نقشه", "تایید");
                if (confirmed)
                {
                    string[] cord = branchViewModel.Items[0].Coordinate.Split(',');
                    double lat2 = double.Parse(cord[0], CultureInfo.InvariantCulture);
                    double lng2 = double.Parse(cord[1], CultureInfo.InvariantCulture);
                    // Concatenating an empty string turns a null Name into an empty label for the
                    // external maps app.
                    CrossExternalMaps.Current.NavigateTo(branchViewModel.Items[0].Name + "", lat2, lng2, NavigationType.Default);
                }
            }
            catch
            {

            }
            
        }
        /// <summary>
        /// The press animation runs before the action, and opacity is restored after the awaited
        /// action finishes.
        /// </summary>
        async void Menu_Clicked(object sender, EventArgs e)
        {
         
            var view = (StackLayout)sender;
            view.Opacity = 0.2;
            // FadeTo is not awaited, so the fade runs alongside the scale animations.
            view.FadeTo(0.8, 250);
            view.AnchorX = 0.48;
            view.AnchorY = 0.48;
            await view.ScaleTo(0.9, 30, Easing.Linear);
            await view.ScaleTo(1, 30, Easing.Linear);

            if (view == this.st1)
            {
                await DisplayAlert("راهنما",
                   "در این صفحه می توانید شعبه مورد نظر خود را بر اساس نام ،استان و شهر جستجو کنید." +
                   "همچنین می توانید نزدیک ترین شعبه به خود را بیابید", "تایید");

            }
            if (view == this.st2)
            {
                // PushModalAsync completes once the page is shown, not when it closes. Results
                // come back later through doneBtn_ClickedEvent.
                await Navigation.PushModalAsync(new pgBranchFilter());
                if (!this.st3.IsVisible) this.st3.IsVisible = true;
            }
            else if (view == this.st3)
            {
                // Clearing the static filters and reloading returns the list to its unfiltered
                // state: by distance with a fix, by city without one.
                pgBranchFilter.nameFilter = "";
                pgBranchFilter.provinceFilter = "";
                pgBranchFilter.cityFilter = "";
                lst_Branch.HasUnevenRows = true;
                if (getLocation())
                {
                    sort();
                }
                else
                {
                    using (Branches branches = new Branches())
                    {
                        BranchViewModel viewModel = branches.BranchesViewModel_SelectAllOrderByCity();
                        branchViewModel = new BranchViewModel(viewModel);
                        // bind to ui
                        lst_Branch.ItemsSource = branchViewModel.Items;
                        lst_Branch.BindingContext = branchViewModel.Items;
                    }
                }

                this.st3.IsVisible = false;
            }
            else if (view == this.st4)
            {
                await Navigation.PopToRootAsync();
            }
            else if (view == st5)
            {
                // Without a location fix this button does nothing.
                if (getLocation())
                {
                    counter++;
                    asyncSort();
                }
                    
            }
            view.Opacity = 1;
            view.FadeTo(1, 250);
        }

        /// <summary>
        /// Runs on each appearance, so returning to this page reloads the list and discards any
        /// filtered result. Without a fix it shows the city-ordered list and prompts to enable
        /// location.
        /// </summary>
        protected override async void OnAppearing()
        {
			   base.OnAppearing();

            lst_Branch.HasUnevenRows = true;

            if (getLocation())
            {
                sort();
            }
            else
            {
                using (Branches branches = new Branches())
                {
                    BranchViewModel viewModel = branches.BranchesViewModel_SelectAllOrderByCity();
                    branchViewModel = new BranchViewModel(viewModel);
                    // bind to ui
                    lst_Branch.ItemsSource = branchViewModel.Items;
                    lst_Branch.BindingContext = branchViewModel.Items;
                }
                showAlert();
            }

           
		}
		
		/// <summary>
		/// Pushing the modal filter page keeps this page in the stack, so the subscription
		/// survives. The handler is removed only once the page has actually been popped, which
		/// releases the static event's reference to it.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
            if (!Navigation.NavigationStack.Contains(this))
                pgBranchFilter.doneBtn_ClickedEvent -= pgBranchFilter_doneBtn_ClickedEvent;
		}

        /// <summary>
        /// Turns the three static filters into a code: the ones digit is name, the tens digit is
        /// province and the hundreds digit is city. For example, province and city set with no name
        /// gives 0 + 10 + 100 = 110. Only codes 1, 110 and 111 run a query. Any other code, such as
        /// 101 for a name and city without a province, leaves the current list unchanged.
        /// </summary>
        async void pgBranchFilter_doneBtn_ClickedEvent(object sender, EventArgs e)
        {
            int nameSet = 0;
            int provinceSet = 0;
            int citySet = 0;

            int state = 0;
            string namekind = "";
            string province = "";
            string city = "";

            namekind = pgBranchFilter.nameFilter;
            province = pgBranchFilter.provinceFilter;
            city = pgBranchFilter.cityFilter;

            if (!string.IsNullOrEmpty(pgBranchFilter.nameFilter))
                nameSet = 1;
            if (!string.IsNullOrEmpty(pgBranchFilter.provinceFilter))
                provinceSet = 1;
            if (!string.IsNullOrEmpty(pgBranchFilter.cityFilter))
                citySet = 1;

            state = nameSet + provinceSet * 10 + citySet * 100;

            switch (state)
            {
                case 1:
                    using (Branches branches = new Branches())
                    {
                        BranchViewModel viewModel = branches.BranchesViewModel_FilterName(namekind);
                        branchViewModel = new BranchViewModel(viewModel);
                        // bind to ui
                        lst_Branch.ItemsSource = branchViewModel.Items;
                        lst_Branch.BindingContext = branchViewModel.Items;
                    }
                    break;
                case 110:
                    using (Branches branches = new Branches())
                    {
                        // The province string is not passed on; the query uses only the city
                        // looked up by name, starting from -1.
                        int cityId = -1;
                        using (Cities cities = new Cities())
                        {
                            cityId = cities.Cities_GetCityID(city);
                        }
                        BranchViewModel viewModel = branches.BranchesViewModel_FilterCity(cityId);
                        branchViewModel = new BranchViewModel(viewModel);
                        // bind to ui
                        lst_Branch.ItemsSource = branchViewModel.Items;
                        lst_Branch.BindingContext = branchViewModel.Items;
                    }

                    break;

                case 111:
                    using (Branches branches = new Branches())
                    {
                        int cityId = -1;
                        using (Cities cities = new Cities())
                        {
                            cityId = cities.Cities_GetCityID(city);
                        }
                        BranchViewModel viewModel = branches.BranchesViewModel_FilterCityName(cityId, namekind);
                        branchViewModel = new BranchViewModel(viewModel);
                        // bind to ui
                        lst_Branch.ItemsSource = branchViewModel.Items;
                        lst_Branch.BindingContext = branchViewModel.Items;
                    }

                    break;
            }

            // This rebinding also runs when no case matched, which redisplays the previous list.
            lst_Branch.ItemsSource = branchViewModel.Items;
            lst_Branch.BindingContext = branchViewModel.Items;

            // An empty result, including one from an unmatched city, tells the user no branch was
            // found.
            if (branchViewModel.Items.Count <= 0) await DisplayAlert(null, "شعبه ای یافت نشد", "تایید");
        }

        /// <summary>
        /// Toggles the visibility of the st_Filter panel.
        /// </summary>
        protected void mnu_Filter_OnClick(Object sender, EventArgs e)
        {
            if (st_Filter.IsVisible)
            {
                st_Filter.IsVisible = false;
            }
            else
            {
                st_Filter.IsVisible = true;
            }
        }

        protected void btn_Province_OnClick(Object sender, EventArgs e)
        {

        }
	}
}
