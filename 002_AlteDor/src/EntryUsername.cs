/*
 * An Entry subclass with no behaviour of its own, behaving exactly like Entry.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public class EntryUsername : Entry
    {
        public EntryUsername()
        {
        }       

    }
}
