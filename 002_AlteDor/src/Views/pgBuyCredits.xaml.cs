/*
 * Tabbed page for buying credit whose help menu shows text chosen by the current tab. A title
 * containing one keyword or the other selects the matching help text; any other title keeps the
 * previous text.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace AlteDor.Views
{
    public class pgBuyCredits : TabbedPage
    {
        string helpText = "راهنمای خرید شارژ";
        public pgBuyCredits()
        {
            Title = "خرید شارژ";
            BackgroundImage = "wallpaper.jpg";
        }

        void pgBuyCredits_CurrentPageChanged(object sender, EventArgs e)
        {
            // Matching is a substring test on CurrentPage.Title, so tab titles must contain these
            // words; a null CurrentPage or Title would throw here.
            if (CurrentPage.Title.Contains("کارت"))
            {
                helpText = "کارت شارژ";
            }
            else if (CurrentPage.Title.Contains("مستقیم"))
            {
                helpText = "شارژ مستقیم ";
            }
        }
        void mnu_Help_Item_Clicked(object sender, EventArgs e)
        {
            DisplayAlert("راهنما", helpText, "تایید");
        }
    }
}
