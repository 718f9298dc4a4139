/*
 * Defines an Entry subclass that adds ten bindable properties and a MTextChange event. Each
 * property wrapper only reads or writes its BindableProperty, so values set from XAML, from code
 * or through a binding all land in the same store. Because every property binds two-way by
 * default, bound sources are updated when the control changes a value. The class holds no logic of
 * its own beyond two things: its constructor attaches one bEntryValidation behavior to each
 * instance, and the flags act only through code that reads them. MTextChange subscribers live in a
 * single delegate field that is updated by compare-and-swap, and RaiseTextChange invokes that
 * field.
 */
using System;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
namespace AlteDor
{
    public class AdvEntry : Entry
    {
        /// <summary>
        /// Every property here defaults to BindingMode.TwoWay, so a binding declared without a mode
        /// still pushes changes made on the control back to its source. All the bool flags start as
        /// false.
        /// </summary>
        public static readonly BindableProperty ResetTextProperty =
          BindableProperty.Create(
            propertyName: "ResetText",
            returnType: typeof(bool),
            declaringType: typeof(AdvEntry),
            defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty IsLoginProperty =
          BindableProperty.Create(
            propertyName: "IsLogin",
            returnType: typeof(bool),
            declaringType: typeof(AdvEntry),
            defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty ImeActionProperty =
          BindableProperty.Create(
            propertyName: "ImeAction",
            returnType: typeof(bool),
            declaringType: typeof(AdvEntry),
            defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty IsErrorProperty =
          BindableProperty.Create(
            propertyName: "IsError",
            returnType: typeof(bool),
            declaringType: typeof(AdvEntry),
            defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        /// <summary>
        /// IText defaults to string.Empty rather than null, so a new entry reads back an empty
        /// string until something sets it. It is stored apart from the inherited Text property.
        /// </summary>
        public static readonly BindableProperty ITextProperty =
         BindableProperty.Create(
           propertyName: "IText",
           returnType: typeof(string),
           declaringType: typeof(AdvEntry),
           defaultValue: string.Empty, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty IsPriceProperty =
            BindableProperty.Create(
              propertyName: "IsPrice",
              returnType: typeof(bool),
              declaringType: typeof(AdvEntry),
              defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty IsFocusProperty =
              BindableProperty.Create(
                propertyName: "IsFocus",
                returnType: typeof(bool),
                declaringType: typeof(AdvEntry),
                defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty SetPasswordIconProperty =
            BindableProperty.Create(
                propertyName: "SetPasswordIcon",
                returnType: typeof(bool),
                declaringType: typeof(AdvEntry),
                defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        public static readonly BindableProperty SetUserIconProperty =
            BindableProperty.Create(
                propertyName: "SetUserIcon",
                returnType: typeof(bool),
                declaringType: typeof(AdvEntry),
                defaultValue: false, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        /// <summary>
        /// MaxLength is a plain int that defaults to 50. No range is enforced here, so zero or
        /// negative values are stored as given.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(
                propertyName: "MaxLength",
                returnType: typeof(int),
                declaringType: typeof(AdvEntry),
                defaultValue: 50, defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);
        /// <summary>
        /// Backing field for MTextChange. It is null while there are no subscribers and otherwise
        /// holds a combined multicast delegate.
        /// </summary>
        private EventHandler textChangeHandler;
        public event EventHandler MTextChange
        {
            // Lock-free add. Retry until CompareExchange confirms that textChangeHandler was
            // unchanged since it was read, so concurrent subscriptions are not lost.
            add
            {
                // Worked case: threads A and B both read null here. A's CompareExchange swaps null
                // for A's handler and returns null, so A exits the loop. B's call finds A's
                // handler where it expected null and gets that handler back. B then loops and
                // combines its own handler with A's.
                EventHandler current = textChangeHandler;
                EventHandler expected;
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    // CompareExchange writes updated only if the field still equals expected, and
                    // it always returns the value it found. That return value becomes the snapshot
                    // for the next pass.
                    current = System.Threading.Interlocked.CompareExchange(ref textChangeHandler, updated, expected);
                } while (current != expected);
            }
            // Same compare-and-swap loop for removal. Removing a handler that was never added
            // leaves textChangeHandler unchanged.
            remove
            {
                EventHandler current = textChangeHandler;
                EventHandler expected;
                do
                {
                    expected = current;
                    // Delegate.Remove drops the last matching entry from the invocation list.
                    // Removing the only subscriber yields null, which returns the field to its
                    // empty state.
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref textChangeHandler, updated, expected);
                } while (current != expected);
            }
        }
        public bool ResetText
        {
            get { return (bool)GetValue(ResetTextProperty); }
            set { SetValue(ResetTextProperty, value); }
        }
        public bool IsLogin
        {
            get { return (bool)GetValue(IsLoginProperty); }
            set { SetValue(IsLoginProperty, value); }
        }
        public bool ImeAction
        {
            get { return (bool)GetValue(ImeActionProperty); }
            set { SetValue(ImeActionProperty, value); }
        }
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }
        public string IText
        {
            get { return (string)GetValue(ITextProperty); }
            set { SetValue(ITextProperty, value); }
        }
        public bool IsPrice
        {
            get { return (bool)GetValue(IsPriceProperty); }
            set { SetValue(IsPriceProperty, value); }
        }
        public bool IsFocus
        {
            get { return (bool)GetValue(IsFocusProperty); }
            set { SetValue(IsFocusProperty, value); }
        }
        public bool SetPasswordIcon
         {
            get { return (bool)GetValue(SetPasswordIconProperty); }
            set { SetValue(SetPasswordIconProperty, value); }
        }

        public bool SetUserIcon
        {
            get { return (bool)GetValue(SetUserIconProperty); }
            set { SetValue(SetUserIconProperty, value); }
        }
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        /// <summary>
        /// Each AdvEntry gets its own new bEntryValidation instance, added during construction.
        /// </summary>
        public AdvEntry()
        {
            Behaviors.Add(new bEntryValidation());
        }
        /// <summary>
        /// Notifies MTextChange subscribers synchronously on the calling thread, with this entry as
        /// sender and EventArgs.Empty as the arguments. With no subscribers it does nothing.
        /// </summary>
        public void RaiseTextChange()
        {
            // Reads the field twice. A handler removed on another thread between the check and the
            // call can leave textChangeHandler null and throw.
            if (textChangeHandler != null) textChangeHandler(this, EventArgs.Empty);
        }
    }
}
