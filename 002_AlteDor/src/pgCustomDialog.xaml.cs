/*
 * A page whose code-behind only loads its XAML layout.
 */
using Acr.UserDialogs;
using Xamarin.Forms;
using AlteDor;
namespace AlteDor
{
	public partial class pgCustomDialog : ContentPage
	{
		public pgCustomDialog()
		{
			InitializeComponent ();
		}
	}
}
