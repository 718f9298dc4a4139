/*
 * Builds an invoice statement page entirely in code. It stacks an orange banner showing the
 * requested date range, a fixed header row, and a ListView whose rows bind four Invoice properties
 * by name. The rows come from CreateFakeData, which appends generated invoices to the lstinvoice
 * field and returns that same list.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;


namespace AlteDor
{
	class pgInvoice : ContentPage
	{
		List<Invoice> lstinvoice;

		public pgInvoice(DateTime FromDate, DateTime ToDate, string DepositNo)
		{
			#region LayoutDefinition
			lstinvoice = new List<Invoice>();



			Title = " ";
			#endregion

			#region base
			var stDate = new StackLayout()
			{
				Padding = new Thickness(10, 5, 10, 5),
				BackgroundColor = App.COLOR_ORANGE,
				Children = {
					new LabelFa()
					{
						// Date parts are joined without padding, so month 4 and day 5 print after
						// the year as "4/5", not "04/05".
						Text = "از تاریخ: " +  FromDate.Year +"/" +FromDate.Month +"/"+ FromDate.Day + "     تا تاریخ: " +ToDate.Year +"/" +ToDate.Month +"/"+ ToDate.Day,
						XAlign = TextAlignment.Center
					},

				}
			};

			// These four labels follow the same left-to-right order as the row labels in the item
			// template, so reordering one set needs the other reordered too.
			var outerCellHeader = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(10, 5, 10, 5),
				BackgroundColor = App.COLOR_ORANGE,
				Children = {
					new LabelListView()
					{
						Text="مانده",
					},
					new LabelListView()
					{
						Text="تراکنشها",
						HorizontalOptions = LayoutOptions.CenterAndExpand,

					},
					new LabelListView()
					{
						Text="تاریخ",
						HorizontalOptions = LayoutOptions.CenterAndExpand,

					},
					new LabelListView()
					{
						Text="ردیف",

					},

				}
			};

			var outerCell = new ListView()
			{
				RowHeight = 50,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(() =>
				{
					var InvoiceID = new LabelListView()
					{
						TextColor = App.COLOR_THEME,
					};
					// Bindings name properties by string, so renaming an Invoice property leaves
					// the label blank instead of failing to compile.
					InvoiceID.SetBinding(Label.TextProperty, "InvoiceID");

					var TransactionDate = new LabelListView { HorizontalOptions = LayoutOptions.CenterAndExpand };
					TransactionDate.SetBinding(Label.TextProperty, "TransactionDate");

					var TransactionAmount = new LabelListView { HorizontalOptions = LayoutOptions.CenterAndExpand };
					TransactionAmount.SetBinding(Label.TextProperty, "TransactionAmount");

					var RemainnAmount = new LabelListView() { };
					RemainnAmount.SetBinding(Label.TextProperty, "RemainnAmount");

					return new ViewCell
					{
						View = new StackLayout
						{
							Padding = 10,
							Orientation = StackOrientation.Horizontal,
							Children = {
								RemainnAmount, TransactionAmount, TransactionDate, InvoiceID
							}
						}
					};
				})
			};
			outerCell.ItemsSource = CreateFakeData();
			var mainLayout = new StackLayout
			{
				Spacing = 0,
				Children = {
					  stDate,  outerCellHeader, outerCell
				}
			};
			Content = mainLayout;
			#endregion
		}

		/// <summary>
		/// Each call appends to the lstinvoice field rather than to a new list. The constructor
		/// calls it once, which gives ten rows.
		/// </summary>
		List<Invoice> CreateFakeData()
		{
			for (int i = 0; i < 10; i++)
			{
				Invoice inv = new Invoice();
				inv.InvoiceID = i + 1;
				inv.TransactionDate = DateTime.Now;
				// For i = 0 the row is ID 1, amount 100000000, remainder 1000000. For i = 9 it is
				// ID 10, 1000000000 and 10000000.
				inv.TransactionAmount = (i + 1) * 100000000;
				inv.RemainnAmount = (i + 1) * 1000000;
				lstinvoice.Add(inv);
			}

			return lstinvoice;
		}
	}
}
