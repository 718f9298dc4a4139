/*
 * Shows one CardTransaction in a FastCell: Persian-calendar date and time, activity type, both
 * issuer names, the amount as currency, and the description.
 */
using System;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class CardTransactionCell : TwinTechs.Controls.FastCell
    {
        public CardTransactionCell()
        {
        }

        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
        }

        public string PurpleColor = "590b95";

        protected override void SetupCell(bool isRecycled)
        {
            var item = this.BindingContext as CardTransaction;
            if (item != null)
            {
                // Hour and minute are not zero-padded, so 9:05 is shown as "9:5".
                lbl_DateTime.Text = CTimeUtility.FncToPersian(item.transactionDate.Date) + " "
                   + item.transactionDate.Hour + ":"
                   + item.transactionDate.Minute;
                lbl_Title.Text = item.PersianActivityType;
                lbl_Source.Text = item.issuerName;
                lbl_Destination.Text = item.opponentIssuerName;
                // The amount goes through Convert.ToInt64 before CUtility.SetCurrency, so the
                // formatter gets a whole number, and the currency word is appended after it.
                lbl_Price.Text = CUtility.SetCurrency(Convert.ToInt64(item.amount)) + "ریال";
                lbl_Description.Text = item.description;
            }
        }

        protected void btn_DepositSelect_OnClick(object sender, EventArgs e)
        {
        }
    }
}
