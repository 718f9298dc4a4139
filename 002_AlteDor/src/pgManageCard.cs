/*
 * Shows a list of cards and a hidden overlay form for adding one. The list's source is the same
 * collection the form's create handler appends to, so new cards appear without rebinding. The
 * toolbar button reveals the overlay. Create checks the name and the 16-character number, then
 * adds a Card, clears the form and hides the overlay. A failed check shows the error row and turns
 * the offending entry red, and the text-changed handler clears that red once the input is
 * acceptable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace AlteDor
{
	class pgManageCard : ContentPage
	{
		ContentView vwAddCard;
		/// <summary>
		/// The one collection shared by the list view and the create handler; its change
		/// notifications make added cards show up in the list.
		/// </summary>
		ObservableCollection<Card> lstCards=new ObservableCollection<Card>();
		Label lblError;
		StackLayout stError;
		Entry enCardName;
		EntryNumeric enCardNo;
		public pgManageCard()
		{
			this.Title = " ";

			// Each row is a stack of the name (end-aligned, theme colour) above the number, bound
			// by the Card property names "CardName" and "CardNo".
			var lstView = new ListView { RowHeight=70,HorizontalOptions=LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(() =>
					{
						var lblCardName = new LabelFa { HorizontalOptions=LayoutOptions.End, 
							XAlign = TextAlignment.End, YAlign = TextAlignment.Center,
							TextColor=App.COLOR_THEME,FontAttributes=FontAttributes.Bold};
						lblCardName.SetBinding(Label.TextProperty, "CardName");
						var lblCardNo = new LabelFa { HorizontalOptions=LayoutOptions.Start,
							XAlign = TextAlignment.Start, YAlign = TextAlignment.Center,

							FontAttributes=FontAttributes.Bold};
						lblCardNo.SetBinding(Label.TextProperty, "CardNo");

						return new ViewCell
						{
							
							View = new StackLayout
							{
								Padding = new Thickness(10),
								Children = {lblCardName,lblCardNo}
							}
						};
					})
			};
			// CreateFakeData fills lstCards and returns that same instance, so later lstCards.Add
			// calls appear in this list.
			lstView.ItemsSource = CreateFakeData();
			ToolbarItems.Add(new ToolbarItem("", "ic_menu_btn_add.png", () =>
				{
					AddCard();
				}, ToolbarItemOrder.Primary, 0));

			var lblNameTitle = new LabelDialogView { Text = "عنوان کارت" };
			enCardName = new Entry{TextColor=Color.White};
			enCardName.TextChanged += enCardName_TextChanged;
			var lblNumberTitle = new LabelDialogView { Text = "شماره کارت" };
			enCardNo = new EntryNumeric { TextColor = Color.White };
			// Both required entries share one handler, which tells them apart by comparing the
			// sender.
			enCardNo.TextChanged += enCardName_TextChanged;
			var lblCvv2Title = new LabelDialogView { Text = "CVV2" };
			var enCVV2 = new EntryNumeric {  TextColor = Color.White};
			var lblExpireTitle = new LabelDialogView { Text = "تاریخ انقضا" };

			var enExpireYear = new EntryNumeric {Placeholder="سال",  TextColor = Color.White};
			var enExpireMonth = new EntryNumeric { Placeholder = "ماه", 
				TextColor = Color.White };

			StackLayout vwDate = new StackLayout { Orientation = StackOrientation.Horizontal };
			vwDate.Children.Add(enExpireYear);
			vwDate.Children.Add(enExpireMonth);
			lblError = new LabelFa { TextColor = Color.Red, XAlign = TextAlignment.End, YAlign = TextAlignment.Center };
			var errorImage = new Image{ Source = "ic_error.png"};
			stError = new StackLayout {
				Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.CenterAndExpand,
				Children={lblError,errorImage},IsVisible=false};
			var btnCreate = new ButtonSubmit { Text="ایجاد" };
			btnCreate.Clicked+= delegate(object s, EventArgs e)
			{
				try
				{
					// Checks run in order and only the first failure is reported. For example, an
					// empty name with a 15-digit number shows only the name message.
					if(string.IsNullOrEmpty(enCardName.Text))
					{
						SetErrorMessage("تخصیص یک نام به کارت الزامی می باشد", enCardName);
					}
					else if((enCardNo.Text ?? "").Length!=16)
					{
						SetErrorMessage("شماره کارت نامعتبر"+Environment.NewLine+"لطفا شماره کارت 16 رقمی وارد نمایید", enCardNo);
					}
					else
					{
						var card = new Card();
						card.CardName = enCardName.Text;
						card.CardNo = enCardNo.Text;
						card.CVV2 = enCVV2.Text;
						card.ExpireYear = enExpireYear.Text;
						card.ExpireMonth = enExpireMonth.Text;
						lstCards.Add(card);
						enCardName.Text = "";
						enCardNo.Text = "";
						enCVV2.Text = "";
						enExpireYear.Text = "";
						enExpireMonth.Text = "";
						// Hiding and disabling together keeps the overlay from taking input while
						// unseen; the error row is left as it was.
						vwAddCard.IsVisible = false;
						vwAddCard.IsEnabled = false;
					}
				}
				catch(Exception)
				{

				}
			};
			vwAddCard = new ContentView
			{
				BackgroundColor = App.TransparentBackgroundColor,
				Content=new StackLayout { 
					Padding = 10,VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions=LayoutOptions.FillAndExpand, 
					Children = { 
						lblNameTitle,enCardName,lblNumberTitle,enCardNo,lblCvv2Title,
						enCVV2,lblExpireTitle,vwDate,btnCreate,stError } },
				IsVisible=false,IsEnabled=false
			};
			var layout = new RelativeLayout();
			layout.Children.Add(lstView,Constraint.Constant(0),Constraint.Constant(0));
			// The overlay sits 25 units in from the top-left and is sized to the parent's width
			// minus 50 and height minus 60, so it floats over the list.
			layout.Children.Add(vwAddCard, Constraint.Constant(25), Constraint.Constant(25),
				Constraint.RelativeToParent((parent) => parent.Width - 50),
				Constraint.RelativeToParent((parent) => parent.Height - 60));
			Content = layout;
		}

		/// <summary>
		/// Clears the red background set by SetErrorMessage once the input is acceptable: the
		/// number at exactly 16 characters, the name at any non-empty text. It never sets red
		/// itself.
		/// </summary>
		void enCardName_TextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = (Entry)sender;
			if (entry == enCardNo)
			{
				if (e.NewTextValue.Length == 16)
				{
					entry.BackgroundColor = Color.Transparent;
				}
			}
			else
				if (entry == enCardName)
				{
					if (e.NewTextValue.Length > 0)
					{
						entry.BackgroundColor = Color.Transparent;
					}
				}
		}

		ObservableCollection<Card> CreateFakeData()
		{

			// Adds four sample cards whose names end in 0 to 3; they get no number, so their
			// number labels are empty.
			for (var i = 0; i < 4; i++)
			{
				var card = new Card();
				card.CardName = " کارت نمونه"+i.ToString();
				lstCards.Add(card);
			}
			return lstCards;
		}

		void AddCard()
		{
			vwAddCard.IsEnabled = true;
			vwAddCard.IsVisible = true;
		}

		/// <summary>
		/// Puts msg in the shared error row, shows that row and marks the given entry red.
		/// </summary>
		void SetErrorMessage(string msg,Entry en)
		{
			lblError.Text = msg;
			stError.IsVisible = true;
			en.BackgroundColor = Color.Red;
		}

	}
}
