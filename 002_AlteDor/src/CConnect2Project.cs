using System;
using Xamarin.Forms;

namespace AlteDor
{
    public class CConnect2Project
    {
        public Page LoadPage()
        {
            // Returns null instead of throwing when App.PageMain cannot be wrapped, so callers
            // must check the result for null.
            try
            {
                var _resultPage = new NavigationPage(App.PageMain);

                return _resultPage;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
