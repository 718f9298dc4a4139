/*
 * Lists the user's deposits from App.hDeposit.Items and filters them by title as the search text
 * changes. Two string properties act as navigation triggers: their setters store the value, push
 * another page, then raise PropertyChanged. One tap recognizer is shared by the st1 and st3 header
 * stacks. Its handler animates the tapped stack, then either shows a help alert or pops back to
 * the navigation root.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity;
using AlteDor;
using System.ComponentModel;

namespace AlteDor
{
	public partial class pgDeposit : ContentPage, INotifyPropertyChanged
	{
		#region Properties

		private string _DepositDetailsClick;

		/// <summary>
		/// Every assignment pushes a new pgDepositSelect built from the value, including a repeat
		/// of the same value.
		/// </summary>
		public string DepositDetailsClick
		{
			get { return _DepositDetailsClick; }
			set
			{
				_DepositDetailsClick = value;
				Navigation.PushAsync(new pgDepositSelect(_DepositDetailsClick));
				OnPropertyChanged(nameof(DepositDetailsClick));
			}
		}

		private string _TransferClick;

		public string TransferClick
		{
			get { return _TransferClick; }
			set
			{

				_TransferClick = value;
				// A null value skips navigation but is still stored and announced, so the binding
				// can be cleared without opening the transfer page.
				if (_TransferClick != null)
				{
					// The shared view model is filled before the push, so it already holds the
					// source deposit code and the destination label text when the new page is
					// built.
					ViewModels.transferDepositViewModel.DepositCode = TransferClick;
					ViewModels.transferDepositViewModel.DestinationDepositCode = "سپرده مقصد";
					Navigation.PushAsync(new pgTransferDepositNormal());
				}
				OnPropertyChanged(nameof(TransferClick));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		#region ctor
		public pgDeposit()
		{
			InitializeComponent();

			this.BackgroundColor = Color.FromHex("#e2e2e0");
			st_Search.BackgroundColor = App.TransparentBackgroundColor;

			lst_Deposit.ItemsSource = App.hDeposit.Items;
			lst_Deposit.HasUnevenRows = true;

			var tapGestureRecognizer = new TapGestureRecognizer();
			// Menu_Clicked tells the two stacks apart by comparing the sender with st1 and st3.
			tapGestureRecognizer.Tapped += (s, e) => Menu_Clicked(s, e);
			st1.GestureRecognizers.Add(tapGestureRecognizer);
			st3.GestureRecognizers.Add(tapGestureRecognizer);
		}
		#endregion

		#region Events

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			AppHelper.FastCellCache.FlushAllCaches();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Resetting the source on return drops any filter left by en_Search_TextChanged.
			lst_Deposit.ItemsSource = App.hDeposit.Items;
		}

		private async void Menu_Clicked(object sender, System.EventArgs e)
		{
			var tappedItem = (StackLayout)sender;
			tappedItem.Opacity = 0.2;
			// The fade is not awaited, so it runs alongside the two 30 ms scale steps (to 0.9,
			// then back to 1).
			tappedItem.FadeTo(0.8, 250);
			tappedItem.AnchorX = 0.48;
			tappedItem.AnchorY = 0.48;
			await tappedItem.ScaleTo(0.9, 30, Easing.Linear);
			await tappedItem.ScaleTo(1, 30, Easing.Linear);
			if (tappedItem == st1)
			{
				await DisplayAlert("راهنما", "در این بخش سپرده های شما قابل مشاهده هستند.با انتخاب گردش سپرده گزارشی از سپرده مورد نظر نمایش داده می شود.با انتخاب انتقال وجه شما قادر خواهید بود وجه مورد نظر خود را انتقال دهید. ", "تایید");
			}
			else if (tappedItem == st3)
			{
				await Navigation.PopToRootAsync();
			}

			// This runs only after the alert closes or the pop completes, because both are awaited
			// above.
			tappedItem.Opacity = 1;
			tappedItem.FadeTo(1, 250);
		}

		void en_Search_TextChanged(object sender, TextChangedEventArgs e)
		{
			List<HDeposit> deposits = App.hDeposit.Items;
			// The match is a case-sensitive substring test. Empty search text matches every item,
			// so clearing the box shows the full list again.
			var result =
				from v in deposits
				where v.depositTitle.Contains(e.NewTextValue)
				select v;
			lst_Deposit.ItemsSource = result.ToList();

		}

		#endregion Events

		#region Events
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion Events
	}
}
