/*
 * LoadPage wraps App.PageMain in a NavigationPage so pages can push others, and returns null if
 * construction throws.
 */
using System;
using Xamarin.Forms;

namespace AlteDor
{
    public class CConnect2Project
    {
        public Page LoadPage()
        {
            try
            {
                return new NavigationPage(App.PageMain);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
