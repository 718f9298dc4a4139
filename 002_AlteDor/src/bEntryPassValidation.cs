/*
 * Attaches to an EntryPassword and enlarges it slightly while it has focus. Whenever its text
 * becomes empty, it sets ErrorMessage to a Persian prompt, and clears it otherwise. ErrorMessage
 * and ShowError are two-way bindable properties a view can bind to, and this code never changes
 * ShowError. OnDetachingFrom unsubscribes only the Focused handler.
 */
namespace AlteDor
{

    using System;
    using Xamarin.Forms;
    using AlteDor.Mobile;

    public class bEntryPassValidation : Behavior<EntryPassword>
    {
        public string ErrorMessage
        {
            // Unset, the property returns its registered default of an empty string, so ToString
            // has a value to work on.
            get { return GetValue(ErrorMessageProperty).ToString(); }
            set
            {
                SetValue(ErrorMessageProperty, value);
            }
        }
        public static readonly BindableProperty ErrorMessageProperty =
            BindableProperty.Create("ErrorMessage", typeof(string), typeof(bEntryUserValidation), string.Empty, BindingMode.TwoWay);

        public bool ShowError
        {
            get { return (bool)GetValue(ShowErrorProperty); }
            set
            {
                SetValue(ShowErrorProperty, value);
            }
        }
        public static readonly BindableProperty ShowErrorProperty =
            BindableProperty.Create("ShowError", typeof(bool), typeof(bEntryUserValidation), false, BindingMode.TwoWay);

        protected override void OnAttachedTo(EntryPassword entry)
        {
            entry.Focused += entry_Focused;
            entry.Unfocused += entry_Unfocused;
            entry.TextChanged += entry_TextChanged;
            base.OnAttachedTo(entry);
        }
        protected override void OnDetachingFrom(EntryPassword entry)
        {
            entry.Focused -= entry_Focused;
            base.OnDetachingFrom(entry);
        }

        protected void entry_Unfocused(object sender, FocusEventArgs e)
        {
            EntryPassword entry = (EntryPassword)sender;
            // Restores normal size when focus leaves; entry_Focused scales the entry to 1.03.
            entry.Scale = 1.0;
        }
        protected void entry_Focused(object sender, FocusEventArgs e)
        {
            EntryPassword entry = (EntryPassword)sender;
            entry.Scale = 1.03;
        }
        protected void entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null and empty text both count as missing. Text made only of spaces clears the
            // message.
            if (string.IsNullOrEmpty(e.NewTextValue))
                ErrorMessage = "فیلد کلمه عبور را پر کنید";
            else
            {
                ErrorMessage = String.Empty;
            }
        }
    }
}
