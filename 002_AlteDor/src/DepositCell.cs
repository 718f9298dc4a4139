/*
 * Shows one HDeposit row in a FastCell. Its buttons do not navigate: they assign strings to
 * properties on App.DepositPage. They build those strings from the labels, so the values match
 * what the last SetupCell call displayed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class DepositCell : TwinTechs.Controls.FastCell
    {
        public string PurpleColor = "590b95";
        public DepositCell()
        {
        }

        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
        }

        protected override void SetupCell(bool isRecycled)
        {
            var item = this.BindingContext as HDeposit;
            if (item != null)
            {
                lbl_DepositTitle.Text = item.depositTitle;
                lbl_DepositNumber.Text = item.depositNumber;
                lbl_Balance.Text = item.balance.ToString();
                // The custom "0,0" format adds thousands separators and has at least two digits,
                // e.g. 1234567 gives "1,234,567" and 5 gives "05".
                lbl_Balance.Text = item.balance.ToString("0,0", CultureInfo.InvariantCulture);
            }
        }

        protected void btn_Transfer_OnClick(object sender, EventArgs e)
        {
            // Hands only the deposit number to the deposit page.
            App.DepositPage.TransferClick = lbl_DepositNumber.Text;
        }

        protected void btn_DepositSelect_OnClick(object sender, EventArgs e)
        {
            // Joined with "*", e.g. deposit "100-2" with balance 1500 gives "100-2*1,500". The
            // balance holds commas but no "*", so splitting on "*" gives two parts.
            App.DepositPage.DepositDetailsClick = lbl_DepositNumber.Text + "*" + lbl_Balance.Text;
        }
    }
}
