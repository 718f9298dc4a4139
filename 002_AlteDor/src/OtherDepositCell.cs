/*
 * A recyclable list cell that shows an OtherDeposit's name and number on a transparent card. When
 * the binding context is not an OtherDeposit, the labels keep their earlier text.
 */
using TwinTechs.Controls;

namespace AlteDor
{
    public partial class OtherDepositCell : FastCell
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
            var item = BindingContext as OtherDeposit;

            if (item != null)
            {
                lbl_DepositTitle.Text = item.DepositName;
                lbl_DepositNumber.Text = item.DepositNo;
            }
        }                

        protected void btn_DepositSelect_OnClick(object sender, System.EventArgs e)
        {
        }
        #endregion

    }
}
