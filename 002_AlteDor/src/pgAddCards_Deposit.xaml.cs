/*
 * A Xamarin.Forms page where the user enters a name and a four-part number for a card, a deposit
 * or a loan, or edits a saved deposit. The constructor reads the mode string and sets the title,
 * labels, segment lengths and first focus for that mode. Each segment's TextChanged handler moves
 * focus on once the segment reaches its mode's length. On save, CheckValidation must pass first.
 * The joined number is then stored through OtherCards or OtherDeposits when the save switch is on,
 * or copied into a view model's destination field, and the page is popped. In edit mode,
 * OnAppearing fills the entries from the deposit unpacked in the constructor.
 */
using System;
using System.Linq;

using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
	public partial class pgAddCards_Deposit : ContentPage
	{
		/// <summary>
		/// Holds the mode after the constructor normalizes it to "card", "deposit", "loan" or
		/// "edit". Every handler switches on it.
		/// </summary>
		string _Type = string.Empty;
		string _message = string.Empty;
		/// <summary>
		/// Filled only in edit mode. OnAppearing, the edit update and Delete all read it, so its
		/// OtherDepositID carries through to the stored record.
		/// </summary>
		OtherDeposit selectedDeposit = new OtherDeposit();
		public pgAddCards_Deposit(string Type)
		{
			InitializeComponent();
			this.st_Block.BackgroundColor = App.TransparentBackgroundColor;
			// Starts on, so the name is shown and required unless the user turns saving off.
			Sw_IsSave.IsToggled = true;
			// Edit input is dot-separated as "edit.name.number.id". For example,
			// "edit.Home.1234-567-8901234567-12.42" gives name Home, that number, and id 42. A
			// name or number containing a dot shifts the fields, and a non-numeric id makes
			// int.Parse throw.
			if (Type.Contains("edit"))
			{
				string[] arrData = Type.Split('.');
				selectedDeposit.DepositName = arrData[1];
				selectedDeposit.DepositNo = arrData[2];
				selectedDeposit.OtherDepositID = int.Parse(arrData[3]);
				// Replaced with plain "edit" so the switch below and all later comparisons match.
				Type = "edit";
			}
			_Type = Type;
			switch (_Type)
			{
				case "card":
					Title = "افزودن کارت";
					lbl_Name.Text = "نام کارت";
					lbl_CodeName.Text = "شماره کارت";
					// A card is four groups of 4 digits, 16 digits in all.
					en_CardSeg1.MaxLength = 4;
					en_CardSeg2.MaxLength = 4;
					en_CardSeg3.MaxLength = 4;
					en_CardSeg4.MaxLength = 4;
					this.Appearing += (object sender, EventArgs e) => {
						en_Name.Focus();
					};
					break;
				case "deposit":
					Title = "افزودن سپرده";
					lbl_Name.Text = "نام سپرده";
					lbl_CodeName.Text = "شماره سپرده";
					// A deposit number is grouped as 4-3-10-2 digits.
					en_CardSeg1.MaxLength = 4;
					en_CardSeg2.MaxLength = 3;
					en_CardSeg3.MaxLength = 10;
					en_CardSeg4.MaxLength = 2;
					this.Appearing += (object sender, EventArgs e) => {
						en_Name.Focus();
					};
					break;
				case "loan":
					lbl_CodeName.Text = "شماره تسهیلات";
					// A loan needs only the number, so the name and save controls are hidden and
					// first focus goes to segment one.
					this.lbl_Name.IsVisible = this.en_Name.IsVisible = Sw_IsSave.IsVisible = st_Save.IsVisible = st_Line.IsVisible = false;
					en_CardSeg1.MaxLength = 4;
					en_CardSeg2.MaxLength = 3;
					en_CardSeg3.MaxLength = 8;
					en_CardSeg4.MaxLength = 2;
					this.Appearing += (object sender, EventArgs e) => {
						en_CardSeg1.Focus();
					};
					break;

				case "edit":
					this.Title = "ویرایش سپرده";
					lbl_Name.Text = "نام سپرده";
					lbl_CodeName.Text = "شماره سپرده";
					en_CardSeg1.MaxLength = 4;
					en_CardSeg2.MaxLength = 3;
					en_CardSeg3.MaxLength = 10;
					en_CardSeg4.MaxLength = 2;
					// Edit always updates an existing record, so the save option is hidden and
					// Delete is shown instead.
					this.st_Save.IsVisible = false;
					this.st_Line.IsVisible = false;
					this.btn_Delete.IsVisible = true;

					this.Appearing += (object sender, EventArgs e) =>
					{
						en_Name.Focus();
					};
					break;
			}
		}

		/// <summary>
		/// Returns false and sets message through the ref parameter. When saving outside loan mode,
		/// the name and all four segments are required, and empty segments are marked with IsError.
		/// Otherwise only the segments are checked. Card mode also requires exactly full 4-digit
		/// groups.
		/// </summary>
		private bool CheckValidation(ref string message)
		{
			try
			{
				if (Sw_IsSave.IsToggled && _Type != "loan")
				{

					if (string.IsNullOrEmpty(en_CardSeg1.Text))
						en_CardSeg1.IsError = true;

					if (string.IsNullOrEmpty(en_CardSeg2.Text))
						en_CardSeg2.IsError = true;

					if (string.IsNullOrEmpty(en_CardSeg3.Text))
						en_CardSeg3.IsError = true;

					if (string.IsNullOrEmpty(en_CardSeg4.Text))
						en_CardSeg4.IsError = true;



					if (string.IsNullOrEmpty(en_Name.Text) || string.IsNullOrEmpty(en_CardSeg1.Text) || string.IsNullOrEmpty(en_CardSeg2.Text)
					  || string.IsNullOrEmpty(en_CardSeg3.Text) || string.IsNullOrEmpty(en_CardSeg4.Text))
					{
						message = "کاربر گرامی : فیلد های خالی را پر کنید";
						return false;
					}
					if (_Type == "card")
					{
						// Example: "1234", "5678", "9012", "345" fails here because the fourth
						// group has 3 digits.
						if (en_CardSeg1.Text.Length < 4 || en_CardSeg2.Text.Length < 4 || en_CardSeg3.Text.Length < 4 || en_CardSeg4.Text.Length < 4)
						{
							message = "کاربر گرامی :تعداد ارقام وارد شده صحیح نمی باشد";
							return false;
						}

					}

					if (_Type == "deposit")
					{
						if (en_CardSeg1.Text.Length < 1 || en_CardSeg2.Text.Length < 1 || en_CardSeg4.Text.Length < 1)
						{
							message = "کاربر گرامی :تعداد ارقام وارد شده صحیح نمی باشد";
							return false;
						}

					}

				}
				else
				if (string.IsNullOrEmpty(en_CardSeg1.Text) || string.IsNullOrEmpty(en_CardSeg2.Text)
						  || string.IsNullOrEmpty(en_CardSeg3.Text) || string.IsNullOrEmpty(en_CardSeg4.Text))
				{
					message = "کاربر گرامی : فیلد های خالی را پر کنید";
					return false;
				}
				else if (_Type == "card" && (en_CardSeg1.Text.Length < 4 || en_CardSeg2.Text.Length < 4 || en_CardSeg3.Text.Length < 4 || en_CardSeg4.Text.Length < 4))
				{
					message = "کاربر گرامی :تعداد ارقام وارد شده صحیح نمی باشد";
					return false;
				}
				return true;
			}
			catch
			{
				// Any exception thrown during the checks is turned into this generic message
				// instead of propagating.
				message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
				return false;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (_Type.Equals("edit"))
			{
				// Expects the stored number to have at least four '-' separated parts, as written
				// by the save path. Fewer parts throw IndexOutOfRangeException.
				string[] arrData = selectedDeposit.DepositNo.Split('-');
				en_CardSeg1.IText = arrData[0];
				en_CardSeg2.IText = arrData[1];
				en_CardSeg3.IText = arrData[2];
				en_CardSeg4.IText = arrData[3];
				en_Name.IText = selectedDeposit.DepositName;
			}
		}

		/// <summary>
		/// Runs after the user confirms. It deletes the record, calls OtherDeposit_SelectAll and
		/// ignores its result, then pops the pushed edit page.
		/// </summary>
		public async void btn_Delete_OnClick(object sender, EventArgs e)
		{
			bool confirmed = await DisplayAlert("حذف", " آیا سپرده حذف گردد ؟", "تایید", "صرف نظر");
			if (confirmed)
			{
				using (OtherDeposits otherDeposits = new OtherDeposits())
				{
					otherDeposits.OtherDeposit_Delete(selectedDeposit);
					otherDeposits.OtherDeposit_SelectAll();
				}
				await Navigation.PopAsync();
			}
		}

		protected async void btn_Save_OnClick(object sender, EventArgs e)
		{
			// The _message field is reused as the ref target, so it keeps the last error text.
			if (!CheckValidation(ref _message))
			{
				CDialog.Alert(_message, "خطا");
			}
			else
			{
				#region Segmenting Cards&Deposits For transfer
				if (_Type == "loan")
				{
					// A loan number is joined with '.', for example "1234.567.12345678.12", while
					// cards and deposits use '-'. Nothing is stored in this mode.
					ViewModels.payLoanViewModel.DestinationLoanNumber = this.en_CardSeg1.Text + "." + this.en_CardSeg2.Text + "." + this.en_CardSeg3.Text + "." + this.en_CardSeg4.Text;
				}
				else
				{
					if (Sw_IsSave.IsToggled)
					{
						switch (_Type)
						{
							case "card":
								using (OtherCards otherCards = new OtherCards())
								{
									OtherCard SelectedOtherCard = new OtherCard();
									SelectedOtherCard.CardName = this.en_Name.Text;
									// Builds the same string that goes into the view model below,
									// for example "1234-5678-9012-3456".
									SelectedOtherCard.Code = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
									otherCards.OtherCard_Insert(SelectedOtherCard);
								}
								ViewModels.transferCardsViewModel.DestinationCardCode = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
								break;
							case "deposit":
								using (OtherDeposits otherDeposits = new OtherDeposits())
								{
									OtherDeposit SelectedOtherDeposit = new OtherDeposit();
									SelectedOtherDeposit.DepositName = this.en_Name.Text;
									SelectedOtherDeposit.DepositNo = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
									otherDeposits.OtherDeposit_Insert(SelectedOtherDeposit);
								}
								ViewModels.transferDepositViewModel.DestinationDepositCode = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
								break;
							case "edit":
								using (OtherDeposits otherDeposits = new OtherDeposits())
								{
									// Updates the deposit in place, keeping the id parsed in the
									// constructor. No transfer destination is set in edit mode.
									this.selectedDeposit.DepositName = this.en_Name.Text;
									this.selectedDeposit.DepositNo = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
									otherDeposits.OtherDeposit_Update(this.selectedDeposit);
								}
								break;

						}
					}
					else
					{
						// With saving off, nothing is stored and only the transfer destination is
						// set. Edit has no case here.
						switch (_Type)
						{
							case "card":
								ViewModels.transferCardsViewModel.DestinationCardCode = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
								break;
							case "deposit":
								ViewModels.transferDepositViewModel.DestinationDepositCode = this.en_CardSeg1.Text + "-" + this.en_CardSeg2.Text + "-" + this.en_CardSeg3.Text + "-" + this.en_CardSeg4.Text;
								break;
						}

					}
				}
				#endregion
				// Edit mode is left with PopAsync and the other modes with PopModalAsync, so each
				// mode must be opened in the matching way.
				if (_Type.Equals("edit"))
					await Navigation.PopAsync();
				else
					 await this.Navigation.PopModalAsync(true);
			}
		}

		/// <summary>
		/// The four TextChanged handlers auto-advance focus when a segment reaches its mode's
		/// length, for example 4 for every card group.
		/// </summary>
		void en_CardSeg1_TextChanged(object sender, TextChangedEventArgs e)
		{

			var tmpEntry = en_CardSeg1;
			switch (_Type)
			{
				case "card":
					if (tmpEntry.Text.ToCharArray().Count() == 4)
						en_CardSeg2.Focus();
					break;
				case "deposit":
				case "loan":
					if (tmpEntry.Text.ToCharArray().Count() == 4)
						en_CardSeg2.Focus();
					break;
				case "edit":
					if (tmpEntry.Text.ToCharArray().Count() == 4)
						en_CardSeg2.Focus();
					break;
			}
		}

		void en_CardSeg2_TextChanged(object sender, TextChangedEventArgs e)
		{

			var tmpEntry = en_CardSeg2;
			switch (_Type)
			{
				case "card":
					if (tmpEntry.Text.ToCharArray().Count() == 4)
						en_CardSeg3.Focus();
					break;
				case "deposit":
				case "loan":
					if (tmpEntry.Text.ToCharArray().Count() == 3)
						en_CardSeg3.Focus();
					break;
				case "edit":
					if (tmpEntry.Text.ToCharArray().Count() == 3)
						en_CardSeg3.Focus();
					break;
			}
		}

		void en_CardSeg3_TextChanged(object sender, TextChangedEventArgs e)
		{

			var tmpEntry = en_CardSeg3;
			switch (_Type)
			{
				case "card":
					if (tmpEntry.Text.ToCharArray().Count() == 4)
						en_CardSeg4.Focus();
					break;
				// In deposit and loan modes the third segment never auto-advances, so the user
				// moves to segment four by hand.
				case "deposit":
				case "loan":
					break;
				case "edit":
					// In edit mode the third segment moves on only at its full 10 digits.
					if (tmpEntry.Text.ToCharArray().Count() == 10)
						en_CardSeg4.Focus();
					break;
			}
		}

		void en_CardSeg4_TextChanged(object sender, TextChangedEventArgs e)
		{

			var tmpEntry = en_CardSeg4;
			switch (_Type)
			{
				case "card":
					// A complete last segment sends focus to the save button.
					if (tmpEntry.Text.ToCharArray().Count() == 4)
						btn_Save.Focus();
					break;
				case "deposit":
				case "loan":
					if (tmpEntry.Text.ToCharArray().Count() == 2)
						btn_Save.Focus();
					break;
				case "edit":
					if (tmpEntry.Text.ToCharArray().Count() == 2)
						btn_Save.Focus();
					break;
			}
		}


		/// <summary>
		/// Turning the switch off hides the name entry and moves focus to the number.
		/// CheckValidation then stops requiring the name.
		/// </summary>
		protected void Sw_IsSave_Toggled(object sender, ToggledEventArgs e)
		{
			if (Sw_IsSave.IsToggled)
			{
				this.lbl_Name.IsVisible = this.en_Name.IsVisible = true;
				en_Name.Focus();
			}
			else
			{
				this.lbl_Name.IsVisible = this.en_Name.IsVisible = false;
				en_CardSeg1.Focus();

			}
		}

	}
}
