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
            AdvEntry b = (AdvEntry)sender;
            b.IsFocus = true;
        }
        protected void entry_Focused(object sender, FocusEventArgs e)
        {
            AdvEntry b = (AdvEntry)sender;
            b.IsFocus = false;
        }
        protected void entry_MTextChange(object sender, EventArgs e)
        {
            AdvEntry b = (AdvEntry)sender;
            if (b.Text == String.Empty)
                b.IsError = true;
        }
    }
}
