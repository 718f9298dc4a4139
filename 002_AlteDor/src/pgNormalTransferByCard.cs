using Xamarin.Forms;

namespace AlteDor
{
	class pgNormalTransferByCard : ContentPage
	{
		Entry enSource;
		Entry enDestination;
		Entry enAmount;
		Entry enDescription;
		public pgNormalTransferByCard()
		{
			this.Title = " ";

			var source = new string[3] { "1", "2", "3" };
			Picker sourcePicker = new Picker();
			foreach (string item in source)
			{
				sourcePicker.Items.Add(item);
			}
			var lblSource= new LabelPageView { Text="حساب مبدا"};
			var lblDestination = new LabelPageView { Text = "حساب مقصد" };
			var lblAmount = new LabelPageView { Text = "مبلغ" };
			var lblDescription = new LabelPageView { Text = "توضیحات" };

			enSource = new Entry();
			enDestination = new Entry();
			enAmount = new Entry();
			enDescription = new Entry();
#if DEBUG
			enSource.Text = "1234-567-123456-12";
			enDestination.Text = "1234-56-1234567-12";
			enAmount.Text = "12";
#endif
			var btnTransfer = new ButtonSubmit { Text = "انتقال" };
			btnTransfer.Clicked += btnTransfer_Clicked;
			StackLayout mainStackLayout = new StackLayout
			{
				Orientation=StackOrientation.Vertical,
				Padding = new Thickness(10, 5, 10, 5),HorizontalOptions=LayoutOptions.FillAndExpand,
				Children = {
					new StackLayout{
					Orientation=StackOrientation.Vertical,
				Padding = new Thickness(10,10,10,0),HorizontalOptions=LayoutOptions.FillAndExpand,
				
				BackgroundColor = Color.White,HeightRequest=550,Children={
				lblSource,enSource,lblDestination,enDestination,lblAmount,enAmount,lblDescription,enDescription,
				btnTransfer
						}} }
			};
			var scroll = new ScrollView();
			

			scroll.Content =  mainStackLayout;

			Content = new StackLayout
			{
				Padding = 10, Children = { scroll },
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
		}

		void btnTransfer_Clicked(object sender, System.EventArgs e)
		{
		}

	}


}
