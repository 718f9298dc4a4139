/*
 * An Entry that fills the available width and shows its text in white.
 */
using Xamarin.Forms;

namespace AlteDor
{
    class EntryDialogView : Entry
    {
        public EntryDialogView()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            TextColor = Color.White;
        }
    }
}
