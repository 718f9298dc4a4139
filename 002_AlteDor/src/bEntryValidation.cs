/*
 * Attaches to an AdvEntry, updates its IsFocus flag on focus changes and sets IsError when
 * MTextChange fires with empty text. Focused sets IsFocus to false and Unfocused sets it to true.
 * Detaching removes the Focused and MTextChange handlers.
 */
namespace AlteDor
{
    using System;
    using Xamarin.Forms;

    public class bEntryValidation : Behavior<AdvEntry>
    {

        protected override void OnAttachedTo(AdvEntry entry)
        {
            entry.Focused += entry_Focused;
            entry.Unfocused += entry_Unfocused;
            entry.MTextChange += entry_MTextChange;
            base.OnAttachedTo(entry);
        }
        protected override void OnDetachingFrom(AdvEntry entry)
        {
            entry.Focused -= entry_Focused;
            entry.MTextChange -= entry_MTextChange;
            base.OnDetachingFrom(entry);
        }

        protected void entry_Unfocused(object sender, FocusEventArgs e)
        {
            AdvEntry entry = (AdvEntry)sender;
            entry.IsFocus = true;
        }
        protected void entry_Focused(object sender, FocusEventArgs e)
        {
            AdvEntry entry = (AdvEntry)sender;
            entry.IsFocus = false;
        }
        protected void entry_MTextChange(object sender, EventArgs e)
        {
            AdvEntry entry = (AdvEntry)sender;
            // IsError is only ever set to true here, so non-empty text does not reset it. A null
            // Text does not equal String.Empty.
            if (entry.Text == String.Empty)
                entry.IsError = true;
        }
    }
}
