/*
 * Shows an HCurrency's name, value and image in a FastCell whose two layouts both have transparent
 * backgrounds.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public partial class CurrencyCell : TwinTechs.Controls.FastCell
    {
        /// <summary>
        /// The layout is loaded by InitializeCell, which FastCell calls once.
        /// </summary>
        public CurrencyCell()
        {
        }

        public string PurpleColor = "590b95";
        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = Color.Transparent;
        }

        /// <summary>
        /// If the binding context is not an HCurrency, the labels and image keep the previous
        /// item's values.
        /// </summary>
        protected override void SetupCell(bool isRecycled)
        {
            var item = this.BindingContext as HCurrency;
            if (item != null)
            {
                lbl_Name.Text = item.CurrencyName;
                lbl_CurrencyValue.Text = item.CurrencyValue;
                this.img.Source = item.Image;
            }
        }
    }
}
