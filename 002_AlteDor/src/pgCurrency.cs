/*
 * A Xamarin.Forms page that lists currency rates under a button showing an update time. The
 * constructor builds the layout and starts a task running LoadData. LoadData awaits UpdateData,
 * then sets the list's items and hides the spinner on the main thread. When connected, UpdateData
 * copies fetched web values onto the saved rows and writes them back. It then always returns the
 * stored HCurrency rows, which are what the list shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlteDor
{
	class pgCurrency : ContentPage
	{
		ListView lsv_Currency = new ListView();
		ActivityIndicator ai_Currency = new ActivityIndicator();
		List<Currency> lst_Currency = new List<Currency> ();
		String s = "";
		ButtonFa btnUpdateDate = new ButtonFa ();
		public pgCurrency ()
		{
			Title = "نرخ ارز";
			BackgroundImage = "wallpaper.jpg";
			// LoadData is async void, so this task ends at its first await while the constructor
			// goes on building controls.
			var loadTask = new System.Threading.Tasks.Task(LoadData);
			loadTask.Start();
			btnUpdateDate.BackgroundColor = App.TransparentBackgroundColor;
			btnUpdateDate.TextColor = Color.White;
			btnUpdateDate.HorizontalOptions = LayoutOptions.FillAndExpand;
			btnUpdateDate.IsEnabled = true;
			StackLayout slTop = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 2, 0, 0),
				BackgroundColor = Color.Transparent,
				Children = {
					btnUpdateDate
				}
			};
			ai_Currency = new ActivityIndicator{ IsRunning = true,IsVisible = true};
			lsv_Currency = new ListView () {
				RowHeight = 60,
				ItemTemplate = new DataTemplate (() => {
					// The name label is half of ParentView's width and the value label a quarter,
					// read each time a cell is made.
					LabelFa lblName = new LabelFa {
						XAlign = TextAlignment.End,
						YAlign = TextAlignment.Center,
						WidthRequest = ParentView.Width / 2,
						TextColor = Color.White,
					};
					lblName.SetBinding (LabelFa.TextProperty, "CurrencyName");
					Image imgArrowUpDown = new Image {Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, WidthRequest = 60};
					imgArrowUpDown.SetBinding (Image.SourceProperty, "Image");
					LabelFa lblVal = new LabelFa {
						XAlign = TextAlignment.End,
						YAlign = TextAlignment.Center,
						WidthRequest = ParentView.Width / 4,
						TextColor = Color.White,
					};
					lblVal.SetBinding (LabelFa.TextProperty, "CurrencyValue");
					var cell = new ViewCell {
						View = new StackLayout {
							Padding = new Thickness (15, 5),
							Orientation = StackOrientation.Horizontal,
							Children = {
								lblVal,
								lblName,
								imgArrowUpDown
							}
						}
					};
					return cell;
				})
			};
			using(var currencies = new Currencies ()) {
				// The shown time is DateTime.Now at construction, converted by CTimeUtility, not a
				// time from the fetched data.
				btnUpdateDate.Text = string.Format ("تاریخ آخرین بروزرسانی : {0}", CTimeUtility.FncToPersian(DateTime.Now));
			}

			Content = new StackLayout {
				Padding = new Thickness (10, 1, 10, 7),
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Children = {
					slTop,
					new StackLayout {
						Children = {
							lsv_Currency,
							ai_Currency
						},
						BackgroundColor = App.TransparentBackgroundColor,
					}
				}
			};
		}

		public async void LoadData() {
			var lst_CurrencySync = await UpdateData();
			// UI properties are changed on the main thread because LoadData runs on a background
			// task.
			Device.BeginInvokeOnMainThread(async () =>
				{
					lsv_Currency.ItemsSource = lst_CurrencySync;
					ai_Currency.IsRunning = false;
					ai_Currency.IsVisible = false;
				});
		}

		/// <summary>
		/// Returns the saved HCurrency rows; on any exception an error is shown and the saved
		/// rows are still returned.
		/// </summary>
		public async Task<List<HCurrency>> UpdateData() {
			try {
				using(var currencies = new Currencies ()) {
					if(CConnectivity.IsConnected) {
						var rss = new Currency_RSS ();
						var lst_CurrencyTemp = await rss.Web_Currency_Select();
						if(lst_CurrencyTemp != null) {
							// For each saved row, the first fetched row with the same Category
							// supplies CurrencyValue and ShamsiDate. Saved rows without a match
							// keep their old values, and fetched rows without a saved match are
							// dropped.
							var lst_CurrencySave = await currencies.Currency_SelectAllAsync();
							if(lst_CurrencySave != null) {
								foreach(var item in lst_CurrencySave) {
									var fItem = lst_CurrencyTemp.Where(row => row.Category == item.Category).
										FirstOrDefault();
									if(fItem != null) {
										item.CurrencyValue = fItem.CurrencyValue;
										item.ShamsiDate = fItem.ShamsiDate;
									}
								}
							}
							currencies.UpdateAll(lst_CurrencySave);
						}
					}
					// Stored rows are returned even when offline, so the list then shows the last
					// saved values.
					return await new Currencies().HCurrency_SelectAllAsync();
				}
			} catch (Exception) {
				// After the error toast the same stored read is tried; an exception there reaches
				// LoadData.
				CDialog.Toast(Acr.UserDialogs.ToastEvent.Error);
				return await new Currencies().HCurrency_SelectAllAsync();
			}
		}
	}
}
