/*
 * Declares reusable Xamarin.Forms controls: a View that holds only bindable string and bool
 * values, Label subclasses whose constructors preset color and alignment, empty Button and Picker
 * subclasses, a radio-style button with an IsChecked value and two manually raised events, and a
 * translucent stack layout. Constructor settings are plain property assignments made before XAML
 * attributes or later code run, so each one can still be overridden per instance.
 */
using System;
using Xamarin.Forms;

namespace AlteDor
{
    /// <summary>
    ///    Extend WebView Class To Post Html In Webview
    /// </summary>
    public class ExtendedWebView : View
    {
        /// <summary>
        /// The name given to Create is the one PropertyChanged reports, so code that compares names
        /// must use these exact strings, including the lower-case type, billId and paymentId.
        /// Defaults are empty strings and false, so unset values read as an empty string rather
        /// than null.
        /// </summary>
        public static readonly BindableProperty typeProperty = BindableProperty.Create("type", typeof(string), typeof(ExtendedWebView), string.Empty);
        public static readonly BindableProperty PostURLProperty = BindableProperty.Create("PostURL", typeof(bool), typeof(ExtendedWebView), false);
        public static readonly BindableProperty AmountProperty = BindableProperty.Create("Amount", typeof(string), typeof(ExtendedWebView), string.Empty);
        public static readonly BindableProperty LoanNumberProperty = BindableProperty.Create("LoanNumber", typeof(string), typeof(ExtendedWebView), string.Empty);
        public static readonly BindableProperty DepositNumberProperty = BindableProperty.Create("DepositNumber", typeof(string), typeof(ExtendedWebView), string.Empty);
        public static readonly BindableProperty CustomerCodeProperty = BindableProperty.Create("CustomerCode", typeof(string), typeof(ExtendedWebView), string.Empty);
        public static readonly BindableProperty IsBillProperty = BindableProperty.Create("IsBill", typeof(bool), typeof(ExtendedWebView), false);
        public static readonly BindableProperty billIdProperty = BindableProperty.Create("billId", typeof(string), typeof(ExtendedWebView), string.Empty);
        public static readonly BindableProperty paymentIdProperty = BindableProperty.Create("paymentId", typeof(string), typeof(ExtendedWebView), string.Empty);
        /// <summary>
        /// Each wrapper only forwards to GetValue and SetValue, so bindings and direct assignments
        /// share one store and raise the same notifications.
        /// </summary>
        public bool PostURL
        {
            get { return (bool)GetValue(ExtendedWebView.PostURLProperty); }
            set { SetValue(ExtendedWebView.PostURLProperty, value); }
        }
        public string Amount
        {
            get { return (string)GetValue(ExtendedWebView.AmountProperty); }
            set { SetValue(ExtendedWebView.AmountProperty, value); }
        }
        public string LoanNumber
        {
            get { return (string)GetValue(ExtendedWebView.LoanNumberProperty); }
            set { SetValue(ExtendedWebView.LoanNumberProperty, value); }
        }
        public string DepositNumber
        {
            get { return (string)GetValue(ExtendedWebView.DepositNumberProperty); }
            set { SetValue(ExtendedWebView.DepositNumberProperty, value); }
        }
        public string CustomerCode
        {
            get { return (string)GetValue(ExtendedWebView.CustomerCodeProperty); }
            set { SetValue(ExtendedWebView.CustomerCodeProperty, value); }
        }

        public string type
        {
            get { return (string)GetValue(ExtendedWebView.typeProperty); }
            set { SetValue(ExtendedWebView.typeProperty, value); }
        }
        public bool IsBill
        {
            get { return (bool)GetValue(ExtendedWebView.IsBillProperty); }
            set { SetValue(ExtendedWebView.IsBillProperty, value); }
        }
        public string billId
        {
            get { return (string)GetValue(ExtendedWebView.billIdProperty); }
            set { SetValue(ExtendedWebView.billIdProperty, value); }
        }
        public string paymentId
        {
            get { return (string)GetValue(ExtendedWebView.paymentIdProperty); }
            set { SetValue(ExtendedWebView.paymentIdProperty, value); }
        }
    }

    /// <summary>
    /// Farsi Label Class 
    /// </summary>
    /// <remarks>
    /// 1. Set halignment Center 
    /// 2. Set Text Color Black
    /// </remarks>
    public class LabelFa : Label
    {
        public LabelFa()
        {
            this.TextColor = Color.Black;
            // XAlign and YAlign set horizontal and vertical text alignment, so the text sits in
            // the middle of whatever space the label is given.
            this.XAlign = TextAlignment.Center;
            this.YAlign = TextAlignment.Center;
        }
    }

    /// <summary>
    /// Label In ListView Tempalte
    /// </summary>
    /// <remarks>
    /// 1. Label in Listview Templates
    /// 2.Align Central
    /// </remarks>
    class LabelListView : Label
    {
        public LabelListView()
        {
            this.XAlign = TextAlignment.Center;
            this.YAlign = TextAlignment.Center;
        }
    }
    class LabelPageView : Label
    {
        public LabelPageView()
        {
            // Only horizontal alignment changes here; End puts text on the right in left-to-right
            // layouts.
            this.XAlign = TextAlignment.End;
        }
    }
    class LabelDialogView : Label
    {
        public LabelDialogView()
        {
            this.TextColor = Color.White;
            this.XAlign = TextAlignment.End;
            // The int overload scales 0 to 255, so this is a dark gray at alpha 200/255, about 78%
            // opaque, behind the white text.
            this.BackgroundColor = Color.FromRgba(50, 50, 50, 200);
        }
    }


    /// <summary>
    /// Farsi Label Class For Title
    /// </summary>
    /// <remarks>
    /// 1. Set halignment Center 
    /// 2. Set Text Color White
    /// </remarks>
    public class LabelTitleFa : Label
    {
        /// <summary>
        /// The text is centered horizontally only, and vertical alignment stays at the Label
        /// default.
        /// </summary>
        public LabelTitleFa()
        {
            this.TextColor = Color.White;
            this.XAlign = TextAlignment.Center;
        }
    }


    /// <summary>
    /// Farsi Button Class
    /// </summary>
    public class ButtonFa : Button
    {
    }

    /// <summary>
    /// Like ButtonFa and ButtonSubmit, this adds nothing to Button; as distinct types they can be
    /// matched separately by implicit styles or custom renderers.
    /// </summary>
    public class ButtonDropDown : Button
    {
    }

    public class ButtonSubmit : Button
    {
    }

    /// <summary>
    /// Adds nothing to Picker; the empty constructor keeps the default Picker setup.
    /// </summary>
    public class PkrmainPanel : Picker
    {
        public PkrmainPanel()
        {
        }
    }

    /// <summary>
    /// RadioButton Class
    /// </summary>
    /// <remarks>
    /// 1. Event Change
    /// 2. Event Click
    /// </remarks>
    public class RadioButtonCustom : Button
    {
        /// <summary>
        /// IsChecked can be bound, but setting it raises neither Change nor Click; those fire only
        /// when CheckedChange or ClickChange is called.
        /// </summary>
        public static BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(RadioButtonCustom), false);
        public event EventHandler Change;
        /// <summary>
        /// Raises Change with empty args only when a handler is subscribed, and with no handlers
        /// the call does nothing.
        /// </summary>
        public void CheckedChange()
        {
            if (Change != null)
            {
                Change(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// This is separate from Button.Clicked: tapping the button does not raise Click unless
        /// something calls ClickChange.
        /// </summary>
        public event EventHandler Click;
        public void ClickChange()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// GetOrSet IsChecked Value
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }

    /// <summary>
    /// StackMainButtons Class
    /// </summary>
    /// <remarks>
    /// 1.RGBA Backcolor Buttons
    /// 2.Horiziontalness Expand
    /// 3.Buttons Sry Padding
    /// </remarks>
    public class StackMainButtons : StackLayout
    {
        public StackMainButtons()
        {
            // Alpha 120 of 255 makes this near-black about 47% opaque, so the page behind shows
            // through the panel.
            this.BackgroundColor = Color.FromRgba(10, 10, 10, 120);
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            // Thickness order is left, top, right, bottom: 7 on each side and 10 above and below.
            this.Padding = new Thickness(7, 10, 7, 10);

        }
    }

}
