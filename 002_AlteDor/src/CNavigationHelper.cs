/*
 * NavigationPage subclass whose NavigationTo pushes a page without awaiting the push.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public class CNavigationHelper : NavigationPage
    {
        public void NavigationTo(Page pg)
        {
            this.Navigation.PushAsync(pg);
        }
    }

}
