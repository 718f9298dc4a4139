/*
 * Sets up a page bound to a MainPageViewModel taken from the DependencyService. It keeps the
 * message list scrolled to its newest item, both when Messages changes and when the page appears.
 * Exceptions thrown during construction are caught and ignored.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using AlteDor.Mobile;

namespace AlteDor
{
	public partial class MainPage_Push : ContentPage
	{
		public MainPage_Push ()
		{
            try
            {
                this.InitializeComponent();
                this.Title = "پیامک اینترنتی";

                this.MainLayout.BackgroundColor = App.TransparentBackgroundColor;

                MainPageViewModel viewModel = DependencyService.Get<MainPageViewModel>();
                this.BindingContext = viewModel;

                // Scrolls to the last entry of ItemsSource; LastOrDefault plus the null check
                // skips scrolling when the list is empty.
                viewModel.Messages.CollectionChanged += (sender, args) =>
                {
                    if (this.MessagesListView != null)
                    {
                        var lastItem = this.MessagesListView.ItemsSource.Cast<object>().LastOrDefault();
                        if (lastItem != null)
                            this.MessagesListView.ScrollTo(lastItem, ScrollToPosition.End, true);
                    }
                };
            }
            catch (Exception)
            {
            }
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Repeats the scroll so the newest message is in view each time the page comes back on
            // screen.
            if (this.MessagesListView != null)
            {
                var lastItem = this.MessagesListView.ItemsSource.Cast<object>().LastOrDefault();
                if (lastItem != null)
                    this.MessagesListView.ScrollTo(lastItem, ScrollToPosition.End, true);
            }
        }

        void MyListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection removes the highlight and lets the same row be chosen again.
            this.MessagesListView.SelectedItem = null;
        }

        void MyListView_OnItemTapped(object sender, ItemTappedEventArgs e) => this.MessagesListView.SelectedItem = null;
    }
}
