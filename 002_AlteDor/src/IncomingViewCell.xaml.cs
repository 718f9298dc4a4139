/*
 * List cell whose layout comes from its XAML and is loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            InitializeComponent();
        }
    }
}
