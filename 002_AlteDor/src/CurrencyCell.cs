using Xamarin.Forms;

namespace AlteDor
{
    public partial class CurrencyCell : TwinTechs.Controls.FastCell
    {
        /// <summary>
        /// This cell also calls InitializeComponent in InitializeCell, so the layout is loaded
        /// twice.
        /// </summary>
        public CurrencyCell()
        {
            InitializeComponent();
        }

        public string PerpelColor = "590b95";
        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = Color.Transparent;
        }

        protected override void SetupCell(bool isRecycled)
        {
            // Only HCurrency items fill the cell; any other context leaves earlier values shown.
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
