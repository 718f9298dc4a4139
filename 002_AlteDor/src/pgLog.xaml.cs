/*
 * Shows the details of one transaction log and builds a matching plain-text summary that the Share
 * button passes to a platform share service. Each optional field is shown only when it has a
 * value, and only then is it added as a line to ShareText. The text starts with a header and ends
 * with a footer line. Close returns to the root page of the navigation stack.
 */
using AlteDor.Utility.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;

namespace AlteDor
{
    public partial class pgLog : ContentPage
    {
        public string PurpleColor = "590b95";
        string ShareText = string.Empty;
        /// <summary>
        /// Only loads the layout; the labels keep their defaults and ShareText stays empty.
        /// </summary>
        public pgLog()
        {
            this.InitializeComponent();
        }
        public pgLog(Log log,string title)
        {
            this.InitializeComponent();
            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
            lbl_Title.Text = title;
            ShareText = string.Empty;
            // With a null log the labels are not filled, and ShareText stays empty for sharing.
            if(log !=null)
            {
                ShareText += "جزئیات تراکنش\n\n";
                // Date and time share one label, but only Date decides visibility below. An empty
                // Time still shows, as "date - ".
                lbl_DateTime.Text = log.Date + " - " + log.Time;
                lbl_Source.Text = log.Source;
                lbl_Destination.Text = log.Destination;
                lbl_Owner.Text = log.Owner;
                try
                {
                    // A numeric price is formatted by CUtility.SetCurrency with a currency suffix.
                    // If Convert.ToInt64 fails, for example on "12.5" or non-digit text, the raw
                    // string is shown instead.
                    lbl_Price.Text = CUtility.SetCurrency(Convert.ToInt64(log.Price)) + "ریال";
                }
                catch
                {
                    lbl_Price.Text = log.Price;
                }
                lbl_ReferenceNumber.Text = log.ReferenceNumber;
                lbl_TrackingNumber.Text= log.TrackingNumber;
                lbl_TransactionNumber.Text = log.TransactionNumber;
                lbl_Description.Text = log.Description;

                // The same pattern repeats for each field: empty hides its row, non-empty shows it
                // and appends a labelled line. The lines of ShareText therefore follow this field
                // order.
                if (string.IsNullOrEmpty(log.Date))
                {
                    stack_DateTime.IsVisible = false;
                }
                else
                {
                    stack_DateTime.IsVisible = true;
                    ShareText += "تاریخ و ساعت : " + lbl_DateTime.Text+ "\n";
                }

                if (string.IsNullOrEmpty(log.Source))
                {
                    stack_Source.IsVisible = false;
                }
                else
                {
                    stack_Source.IsVisible = true;
                    ShareText += "مبدا : " + log.Source + "\n";
                }

                if (string.IsNullOrEmpty(log.Destination))
                {
                    stack_Destination.IsVisible = false;
                }
                else
                {
                    
                    stack_Destination.IsVisible = true;
                    ShareText += "مقصد : " + log.Destination + "\n";
                }

                if (string.IsNullOrEmpty(log.Owner))
                {
                    stack_Owner.IsVisible = false;
                }
                else
                {
                    stack_Owner.IsVisible = true;
                    ShareText += "دارنده : " + log.Owner + "\n";
                }
                if (string.IsNullOrEmpty(log.Price))
                {
                    stack_Price.IsVisible = false;
                }
                else
                {
                    stack_Price.IsVisible = true;
                    // ShareText uses the raw log.Price, not the currency-formatted label text.
                    ShareText += "مبلغ : " + log.Price + "\n";
                }

                if (string.IsNullOrEmpty(log.ReferenceNumber))
                {
                    stack_ReferenceNumber.IsVisible = false;
                }
                else
                {
                    stack_ReferenceNumber.IsVisible = true;
                    ShareText += "کد مرجع : " + log.ReferenceNumber + "\n";
                }

                if (string.IsNullOrEmpty(log.TrackingNumber))
                {
                    stack_TrackingNumber.IsVisible = false;
                }
                else
                {
                    stack_TrackingNumber.IsVisible = true;
                    ShareText += "شماره پیگیری : " + log.TrackingNumber + "\n";
                }

                if (string.IsNullOrEmpty(log.TransactionNumber))
                {
                    stack_TransactionNumber.IsVisible = false;
                }
                else
                {
                    stack_TransactionNumber.IsVisible = true;
                    ShareText += "شماره تراکنش : " + log.TransactionNumber + "\n";
                }

                if (string.IsNullOrEmpty(log.Description))
                {
                    stack_Description.IsVisible = false;
                }
                else
                {
                    stack_Description.IsVisible = true;
                    ShareText += "جزئیات : " + log.Description + "\n";
                }

                // Added after all fields, so the footer is always the last line of shared text.
                ShareText += "\nبرنامه همراه نمونه\n";
            }
        }
        protected void btn_Share_OnClick(object sender, EventArgs e)
        {
            // DependencyService returns the platform implementation of IShareText. The text shared
            // is whatever the constructor built.
            var shareService = DependencyService.Get<IShareText>();
            shareService.share(" اشتراک گذاری", ShareText);
        }
        protected void btn_Close_OnClick(object sender, EventArgs e)
        {
            // PopToRootAsync unwinds the whole navigation stack rather than only this page.
            Navigation.PopToRootAsync();
        }
    }
}
