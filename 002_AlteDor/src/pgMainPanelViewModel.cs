using Xamarin.Forms;

namespace AlteDor
{
    /// <summary>
    /// A view model that adds no members of its own to BaseViewModel.
    /// </summary>
    public class pgMainPanelViewModel : BaseViewModel
    {

		
		
        public pgMainPanelViewModel()
        {
        }
    }
}
