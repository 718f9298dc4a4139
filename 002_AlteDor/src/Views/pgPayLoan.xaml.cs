/*
 * Tabbed page with two loan-payment tabs, normal and accelerated, whose help menu shows text for
 * the selected tab. The tab-change handler identifies the tab by a word in its title, so the
 * titles set in the constructor must keep those words.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace AlteDor.Views
{
    public class pgPayLoan : TabbedPage
    {
        /// <summary>
        /// Starts with the first tab's help text, since the normal tab is added first.
        /// </summary>
        string helpText="پرداخت تسهیلات عادی";
        public pgPayLoan()
        {
            Title = "پرداخت تسهیلات";
            BackgroundImage = "wallpaper.jpg";
            // These titles contain "عادی" and "شتابی", the words the handler below tests for.
            Children.Add(new pgPayLoanNormal { Title = "پرداخت عادی" });
            Children.Add(new Xaml.pgPayLoanAccelerated { Title = "پرداخت شتابی" });
        }

        void pgPayLoan_CurrentPageChanged(object sender, EventArgs e)
        {
            if (CurrentPage.Title.Contains("عادی"))
            {
                helpText = "پرداخت تسهیلات عادی";
            }
            else if (CurrentPage.Title.Contains("شتابی"))
            {
                helpText = "پرداخت تسهیلات شتابی";
            }
        }
        void mnu_Help_Item_Clicked(object sender, EventArgs e)
        {
            DisplayAlert("راهنما", helpText, "تایید");
        }
    }
}
