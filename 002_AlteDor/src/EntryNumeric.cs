/*
 * An Entry that opens the numeric keyboard and fills the available width horizontally.
 */
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace AlteDor
{
    class EntryNumeric : Entry
    {
        public EntryNumeric()
        {
            Keyboard = Keyboard.Numeric;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
