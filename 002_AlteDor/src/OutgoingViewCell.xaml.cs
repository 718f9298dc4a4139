/*
 * List cell whose layout is defined in its XAML and loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            InitializeComponent();
        }
    }
}
