/*
 * Renders one Log entry as a card and, in the same pass, builds a plain-text summary of it for
 * sharing. For each field the cell either hides its row when the value is null or empty, or shows
 * the row and appends a labelled line to ShareText. The share button passes that text to the
 * platform IShareText service. SetupCell resets ShareText first, so a recycled cell does not carry
 * the previous row's summary.
 */
using AlteDor.Utility.Interfaces;
using System;
using TwinTechs;
using TwinTechs.Controls;
using Xamarin.Forms;

namespace AlteDor
{
    public partial class LogCell : FastCell
    {
        #region Objects

        public string PurpleColor = "590b95";
        /// <summary>
        /// Rebuilt on every SetupCell and read by btn_Share_OnClick; it stays empty when the
        /// binding context is not a Log.
        /// </summary>
        string ShareText = string.Empty;
        #endregion

        #region Cell                
        protected override void InitializeCell()
        {
            InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
        }

        protected override void SetupCell(bool isRecycled)
        {
            ShareText = string.Empty;

            var item = BindingContext as Log;

            if (item != null)
            {
                ShareText += "جزئیات تراکنش\n\n";
                // Date and Time are joined even if Time is empty; the row's visibility below
                // depends only on Date.
                lbl_DateTime.Text = item.Date + " - " + item.Time;
                lbl_Source.Text = item.Source;
                lbl_Destination.Text = item.Destination;
                lbl_Owner.Text = item.Owner;
                // Price is text. "1500000" parses and is shown through SetCurrency with the rial
                // suffix. Non-numeric or out-of-range text throws and falls back to the raw
                // string. A null Price converts to 0, but its row is hidden below anyway.
                try
                {
                    lbl_Price.Text = CUtility.SetCurrency(Convert.ToInt64(item.Price)) + "ریال";
                }
                catch
                {
                    lbl_Price.Text = item.Price;
                }
                lbl_ReferenceNumber.Text = item.ReferenceNumber;
                lbl_TrackingNumber.Text = item.TrackingNumber;
                lbl_TransactionNumber.Text = item.TransactionNumber;
                lbl_Description.Text = item.Description;

                // Each block keeps a row's visibility and its share line in step, so the shared
                // text lists exactly the shown fields in display order.
                if (string.IsNullOrEmpty(item.Date))
                {
                    stack_DateTime.IsVisible = false;
                }
                else
                {
                    stack_DateTime.IsVisible = true;
                    // Uses the composed label text, so the shared line includes the " - "
                    // separator and the Time part.
                    ShareText += "تاریخ و ساعت : " + lbl_DateTime.Text + "\n";
                }
                if (string.IsNullOrEmpty(item.Source))
                {
                    stack_Source.IsVisible = false;
                }
                else
                {
                    stack_Source.IsVisible = true;
                    ShareText += "مبدا : " + item.Source + "\n";
                }
                if (string.IsNullOrEmpty(item.Destination))
                {
                    stack_Destination.IsVisible = false;
                }
                else
                {
                    stack_Destination.IsVisible = true;
                    ShareText += "مقصد : " + item.Destination + "\n";
                }
                if (string.IsNullOrEmpty(item.Owner))
                {
                    stack_Owner.IsVisible = false;
                }
                else
                {
                    stack_Owner.IsVisible = true;
                    ShareText += "دارنده : " + item.Owner + "\n";
                }
                if (string.IsNullOrEmpty(item.Price))
                {
                    stack_Price.IsVisible = false;
                }
                else
                {
                    stack_Price.IsVisible = true;
                    // The share line uses the raw Price string, not the currency-formatted label
                    // text.
                    ShareText += "مبلغ : " + item.Price + "\n";
                }
                if (string.IsNullOrEmpty(item.ReferenceNumber))
                {
                    stack_ReferenceNumber.IsVisible = false;
                }
                else
                {
                    stack_ReferenceNumber.IsVisible = true;
                    ShareText += "کد مرجع : " + item.ReferenceNumber + "\n";
                }
                if (string.IsNullOrEmpty(item.TrackingNumber))
                {
                    stack_TrackingNumber.IsVisible = false;
                }
                else
                {
                    stack_TrackingNumber.IsVisible = true;
                    ShareText += "شماره پیگیری : " + item.TrackingNumber + "\n";
                }
                if (string.IsNullOrEmpty(item.TransactionNumber))
                {
                    stack_TransactionNumber.IsVisible = false;
                }
                else
                {
                    stack_TransactionNumber.IsVisible = true;
                    ShareText += "شماره تراکنش : " + item.TransactionNumber + "\n";
                }
                if (string.IsNullOrEmpty(item.Description))
                {
                    stack_Description.IsVisible = false;
                }
                else
                {
                    stack_Description.IsVisible = true;
                    ShareText += "جزئیات : " + item.Description + "\n";
                }
                // The footer is appended only when the binding context is a Log.
                ShareText += "\nهمراه بانک نمونه\n";
            }
        }

        protected void btn_Share_OnClick(object sender, EventArgs e)
        {
            // DependencyService resolves the platform implementation registered for IShareText;
            // the text shared is whatever the last SetupCell built.
            var iShareText = DependencyService.Get<IShareText>();
            iShareText.share(" اشتراک گذاری", ShareText);
        }
        #endregion
    }
}
