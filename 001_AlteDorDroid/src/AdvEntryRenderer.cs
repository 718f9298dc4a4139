/*
 * Shows an AdvEntry through a native EditText built in code, styled with the asset font and the
 * user's text size. Key flags on the element pick the input type, icons and IME action. Typing
 * flows one way through EditText_TextChanged into Element.Text, and bindable property changes flow
 * back through OnElementPropertyChanged to recolour or refill the field. For price entries, a
 * PriceTextWatcher rewrites the text after each edit into a formatted amount.
 */
using Android.Content;
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid;
using Android.Text;
using Android.Util;
using Xamarin.Forms.Internals;
using Android.Annotation;
using AlteDor;

[assembly: ExportRenderer(typeof(AdvEntry), typeof(AdvEntryRenderer))]
namespace AlteDor.Droid
{
    public class AdvEntryRenderer : ViewRenderer<AdvEntry, EditText>
    {
        /// <summary>
        /// Static, so it holds the IsPrice value of whichever entry was set up last, across all
        /// instances of this renderer.
        /// </summary>
        public static bool price;

        protected override void OnElementChanged(ElementChangedEventArgs<AdvEntry> e)
        {
            base.OnElementChanged(e);

            // A non-null OldElement means the renderer is being reused, and a null Element means
            // it is being detached; in both cases no new EditText is built.
            if (e.OldElement != null || Element == null)
            { 
                return; 
            }

            Typeface Font = Typeface.CreateFromAsset (Xamarin.Forms.Forms.Context.Assets, "byekan.ttf");

            var editText = new EditText (Xamarin.Forms.Forms.Context);
            editText.Gravity = Android.Views.GravityFlags.Center;
            editText.TextAlignment = Android.Views.TextAlignment.Center;
            editText.LayoutDirection = Android.Views.LayoutDirection.Ltr;
            editText.TextDirection = Android.Views.TextDirection.Ltr;
            
            // Focusing the field selects its whole content, so typing replaces the old value.
            editText.SetSelectAllOnFocus(true);
            editText.SetBackgroundResource(Resource.Drawable.TxtBlack);
            editText.Typeface=Font;
            editText.Hint = Element.Placeholder;
            editText.SetTextColor (Android.Graphics.Color.Black);
            // The new EditText starts with any text already on the element.
            editText.Text = Element.Text;
            // Hooked before the other settings, so the Text assignment above does not reach it,
            // but the login branch clearing the text below does.
            editText.TextChanged += EditText_TextChanged;
            editText.SetSingleLine();
            // Replaces the EditText's filter array with one length filter, so MaxLength caps both
            // typed and pasted text.
            editText.SetFilters (new IInputFilter[] { new InputFilterLengthFilter (Element.MaxLength) });
            // Only a Numeric keyboard changes the input type: price fields get plain digits, while
            // others get the phone pad, which also offers symbols such as + * # ( ).
            if (Element.Keyboard == Keyboard.Numeric)
            {
                if (Element.IsPrice)
                    editText.InputType = InputTypes.ClassNumber;
                else
                    editText.InputType = InputTypes.ClassPhone;
            }

            if (Element.IsPassword)
            {
                // Both branches set the same password input type; the login branch also empties
                // the field, overriding the element text copied in above.
                if (Element.IsLogin)
                {
                    editText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    editText.Text = "";
                }
                else
                {
                    editText.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                }

            }
            if (Element.SetPasswordIcon)
            {
                var img = Resources.GetDrawable(Resource.Drawable.pass4);
                editText.SetCompoundDrawablesWithIntrinsicBounds(null, null, img, null);

            }
            // Both icons go in the same right-hand slot, so when SetPasswordIcon and SetUserIcon
            // are both true the user icon replaces the password icon.
            if (Element.SetUserIcon)
            {
                 var img = Resources.GetDrawable(Resource.Drawable.UserIcon_2);
                 editText.SetCompoundDrawablesWithIntrinsicBounds(null, null, img, null);
                
            }
            if (Element.ImeAction)
            {
                // Next moves focus to the following field instead of closing the keyboard.
                editText.ImeOptions = Android.Views.InputMethods.ImeAction.Next;
            }

            if (Element.IsPrice)
                price = true;
            else
                price = false;
			using (Settings setting = new Settings())
			{
				double font = setting.Setting_SelectFont();
				editText.TextSize = (float)font;
			}
            // Control is set only by this call, so the price watcher must be attached after it.
            SetNativeControl(editText);
            if (Element.IsPrice)
            {
                editText.AddTextChangedListener(new PriceTextWatcher(Control, Element));
            }

        }

		/// <summary>
		/// Maps element state onto background drawables: red for an error or empty text, yellow for
		/// focus or non-empty text, black otherwise. The last matching change wins.
		/// </summary>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (Control == null || Element == null)
				return;

            if (e.PropertyName == AdvEntry.IsErrorProperty.PropertyName)
            {
                if (Element.IsError)
                {
					Control.SetBackgroundResource(Resource.Drawable.TxtRed);
				}
                else
                {
					Control.SetBackgroundResource(Resource.Drawable.TxtBlack);
				}
            }

			if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
			{
				if (Element.IsFocused)
				{
					Control.SetBackgroundResource(Resource.Drawable.TxtYellow);
				}
				else
				{
					Control.SetBackgroundResource(Resource.Drawable.TxtBlack);
				}
			}

            if (e.PropertyName == Entry.TextProperty.PropertyName)
            {
                // Only an exactly empty string turns the field red; a null Text falls to the
                // yellow branch.
                if (Element.Text == string.Empty)
                {
					Control.SetBackgroundResource(Resource.Drawable.TxtRed);
				}
                else
                {
					Control.SetBackgroundResource(Resource.Drawable.TxtYellow);
				}
			}
            if (e.PropertyName == AdvEntry.ITextProperty.PropertyName)
            {
                // Setting Control.Text fires EditText_TextChanged, so Element.Text is updated from
                // IText and RaiseTextChange runs.
                Control.Text = Element.IText;
           }

            if (e.PropertyName == AdvEntry.ResetTextProperty.PropertyName)
            {
                // The field is cleared when ResetText becomes false; that also reaches
                // Element.Text through EditText_TextChanged.
                if (!Element.ResetText)
                {
                    Control.Text = "";
                }
            }
        }


		/// <summary>
		/// Runs on every native edit. Writing Element.Text triggers OnElementPropertyChanged for
		/// the Text property, which recolours the field red or yellow.
		/// </summary>
		protected void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var control = (EditText)sender;
            var text = control.Text;

            Element.Text = text;
            Element.RaiseTextChange();
		}
	}

    /// <summary>
    /// Reformats a price entry's text after each edit by stripping separator and keypad symbols,
    /// parsing the remaining digits and writing back the result of CUtility.SetCurrency.
    /// </summary>
    public class PriceTextWatcher : Java.Lang.Object, ITextWatcher
    {
        private EditText control;
        bool isPrice;
        public PriceTextWatcher(EditText control, AdvEntry adv)
        {
            this.control = control;
            // Captured once, so later changes to the element's IsPrice do not reach this watcher.
            this.isPrice = adv.IsPrice;
        }

        public void AfterTextChanged(IEditable s)
        {

            try
            {
                if (control != null && isPrice)
                {
                    // Detached while it rewrites the text so its own Clear and Append do not call
                    // AfterTextChanged again; it is re-attached below.
                    control.RemoveTextChangedListener(this);
                    string digits = null;
                    try
                    {
                        if (s.ToString() != null && !string.IsNullOrEmpty(s.ToString()))
                        {
                            // For example, "12,500" becomes "12500" before parsing.
                            digits = s.ToString().Replace(",", "").Replace("*", "").Replace("#", "").Replace(".", "").Replace(";", "").Replace("+", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("/", "").Replace(" ", "").Replace("N", "");
                            if (digits != null && !string.IsNullOrEmpty(digits))
                            {
                                // Past Int64.MaxValue this throws OverflowException, and on other
                                // than Latin digits FormatException. Both are caught below, and the
                                // text stays as typed.
                                digits = CUtility.SetCurrency(Convert.ToInt64(digits));
                            }
                            // If stripping leaves nothing, for example an input of just ",",
                            // digits is empty and the field is cleared.
                            s.Clear();
                            s.Append(digits);
                        }
                    }
                    catch (Java.Lang.NumberFormatException ex)
                    { }
                    catch (OverflowException)
                    { }
                    catch (FormatException)
                    { }
                    control.AddTextChangedListener(this);

                }
            }
            catch (Java.Lang.NumberFormatException ex)
            {

            }
        }

        /// <summary>
        /// Required by ITextWatcher; only the after-change callback does any work.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {

        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }
    }
}
