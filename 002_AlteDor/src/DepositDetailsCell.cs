/*
 * A recyclable list cell that renders one HStatement on a transparent card. It shows the date
 * converted by CTimeUtility, the balance and transfer amount with thousands separators, and the
 * row index, time of day and description.
 */
using TwinTechs.Controls;

namespace AlteDor
{
	public partial class DepositDetailsCell : FastCell
	{
        public string PurpleColor = "590b95";

        #region Cell                
        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Xamarin.Forms.Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
        }

        protected override void SetupCell(bool isRecycled)
        {
            var item = BindingContext as HStatement;

            // When the binding context is not an HStatement, nothing is set and the controls keep
            // whatever text they already had.
            if (item != null)
            {
                btn_Date.Text = CTimeUtility.FncToPersian(item.date);
                // "0,0" with the invariant culture groups digits with commas, e.g. 1234567 becomes
                // "1,234,567" regardless of device locale.
                lbl_Balance.Text = item.balance.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture);
                lbl_TransferAmount.Text = item.transferAmount.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture);
                btn_Index.Text = item.Index.ToString();
                // TimeSpan's default text is hours, minutes and seconds, e.g. "14:05:09", with a
                // fractional-seconds part added when the time has one.
                btn_Time.Text = item.date.TimeOfDay.ToString();
                lbl_Description.Text = item.description;
            }
        }     
        #endregion

    }
}
