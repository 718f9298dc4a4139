/*
 * Code-behind for a XAML page; it only loads the components the markup declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
	public partial class BalanceLog : ContentPage
	{
		public BalanceLog ()
		{
			InitializeComponent ();
		}
	}
}
