/*
 * Hosts an Android WebView that posts payment details to a web gateway: either bill identifiers,
 * or amount, loan, deposit and customer data. OnElementChanged builds the view and makes the first
 * post, and OnElementPropertyChanged posts again when PostURL turns true. The static elementType
 * field carries the type of the latest post to the nested SSLWebViewClient. Its page callbacks
 * show and clear loading dialogs; on the verification page they confirm the transaction through
 * CRestWebService, write a Logs entry and show the outcome.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlteDor.Droid.CustomRender;
using Android.Webkit;
using Android.Graphics;
using Android.Content;
using System.Threading.Tasks;
using Org.Apache.Http.Util;
using Android.Preferences;
using Android.Views;

namespace AlteDor.Droid
{
    /// <summary>
    /// ExtendedWebView Renderer posts payment data to the web gateway and records completed transactions.
    /// </summary>
    public class ExtendedWebViewRenderer : ViewRenderer<ExtendedWebView, Android.Webkit.WebView>
    {
        /// <summary>
        /// Because this is static, every renderer instance shares it and SSLWebViewClient reads it.
        /// It holds the type of whichever post was made last and stays empty until then, so neither
        /// log branch matches before a post.
        /// </summary>
        private static string elementType = string.Empty;

        protected override async void OnElementChanged(ElementChangedEventArgs<ExtendedWebView> e)
        {
            base.OnElementChanged(e);

            // A non-null OldElement means the renderer is being switched to another element, and a
            // null Element means teardown; in both cases no native view is built or posted.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            var webView = new Android.Webkit.WebView(Forms.Context);
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new SSLWebViewClient());

            if (Element.IsBill)
            {
                string billId = this.Element.billId;
                string paymentId = this.Element.paymentId;
                elementType = this.Element.type;
                // Fields are joined as-is: billId 12 and paymentId 7 give billId=12&paymentId=7. A
                // null value becomes an empty field.
                string postData = "billId=" + billId + "&paymentId=" + paymentId;

                webView.PostUrl("https://203.0.113.10/CalsalinIndex/Bill", EncodingUtils.GetBytes(postData, "BASE64"));

                SetNativeControl(webView);
            }
            else
            {
                string amount = this.Element.Amount;
                string loanNumber = this.Element.LoanNumber;
                string depositNumber = this.Element.DepositNumber;
                // The customer code comes from the shared YaghutWebservice state, not from the
                // element.
                string customerCode = YaghutWebservice.CustomerCode;
                string type = this.Element.type;
                elementType = this.Element.type;
                string postData = "Amount=" + amount + "&LoanNumber=" + loanNumber + "&DepositNumber=" + depositNumber + "&CustomerCode=" + customerCode + "&Type=" + type;

                webView.PostUrl("https://203.0.113.10/CalsalinIndex/Index", EncodingUtils.GetBytes(postData, "BASE64"));

                SetNativeControl(webView);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (this.Control == null || this.Element == null)
            {
                return;
            }

            // Posts only when PostURL changes to true. A bindable property raises no change for an
            // equal value, so posting again needs PostURL to return to false first.
            if (e.PropertyName == ExtendedWebView.PostURLProperty.PropertyName && Element.PostURL)
            {
                if (Element.IsBill)
                {
                    string billId = this.Element.billId;
                    string paymentId = this.Element.paymentId;
                    elementType = this.Element.type;
                    string postData = "billId=" + billId + "&paymentId=" + paymentId;

                    Control.PostUrl("https://203.0.113.10/CalsalinIndex/Bill", EncodingUtils.GetBytes(postData, "BASE64"));
                }
                else
                {
                    string amount = this.Element.Amount;
                    string loanNumber = this.Element.LoanNumber;
                    string depositNumber = this.Element.DepositNumber;
                    string customerCode = YaghutWebservice.CustomerCode;
                    string type = this.Element.type;
                    elementType = this.Element.type;
                    string postData = "Amount=" + amount + "&LoanNumber=" + loanNumber + "&DepositNumber=" + depositNumber + "&CustomerCode=" + customerCode + "&Type=" + type;

                    Control.PostUrl("https://203.0.113.10/CalsalinIndex/Index", EncodingUtils.GetBytes(postData, "BASE64"));
                }
            }
        }

        /// <summary>
        /// This client holds no reference to the renderer, so it reaches only the static
        /// elementType and app-wide state.
        /// </summary>
        internal class SSLWebViewClient : WebViewClient
        {
            public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
            {
                // Cancelling stops the load of any page whose certificate fails validation.
                handler.Cancel();
            }

            public override async void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // Shows a loading dialog for each page load; OnPageFinished clears it by passing
                // null.
                CDialog.ManualLoading("در حال دریافت...");

                await Task.Delay(100);
            }

            public override async void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);

                await Task.Delay(100);

                CDialog.ManualLoading(null);

			// This is an exact, case-sensitive match, so the verification step runs only when the
			// finished URL equals this page with no query or fragment.
			if (url.Equals ("https://203.0.113.10/VerifyTransaction/index")) {
				CDialog.ManualLoading ("لطفا منتظر بمانید");

				await Task.Delay (100);

				// Asks the web service to confirm the transaction; App.hTransaction is then read
				// for the reference, amount, deposit and tracking numbers.
				bool result = await new CRestWebService ().CalsalinTransaction ();

				if (result) {
					using (Logs logsdb = new Logs ()) {
						// A null reference skips logging. The Log_*_isNew checks keep a reference
						// number from being logged twice if the verification page loads again.
						if (App.hTransaction.RefNumber != null) 
						{
							if (elementType.Equals ("loan")) {
								if (logsdb.Log_Loan_isNew (App.hTransaction.RefNumber)) {
									Log log = new Log ();
									log.Type = (int)LogType.LoanPay;
									log.TransactionNumber = "";
									log.Source = "";
									log.Destination = App.hTransaction.DepositNumber;
									log.Owner = "";
									log.Price = App.hTransaction.Amount.ToString ();
									log.TrackingNumber = App.hTransaction.NTRefNumber;
									log.ReferenceNumber = App.hTransaction.RefNumber;

									DateTime date = DateTime.Now.ToLocalTime ();
									PersianCalendar persianCalendar = new PersianCalendar ();
									// The date uses the Persian calendar as year/month/day without
									// zero padding; the time below is likewise unpadded, so 9:05
									// becomes 9:5.
									log.Date = persianCalendar.GetYear (date) + "/" + persianCalendar.GetMonth (date) + "/" + persianCalendar.GetDayOfMonth (date);

									log.Time = date.Hour + ":" + date.Minute;

									log.Status = "true";
									log.Description = "";

									logsdb.Log_Insert (log);
								}
							} else if (elementType.Equals ("deposit")) {
								if (logsdb.Log_Deposit_isNew (App.hTransaction.RefNumber)) {
									Log log = new Log ();
									log.Type = 5;
									log.TransactionNumber = "";
									log.Source = "";
									log.Destination = App.hTransaction.DepositNumber;
									log.Owner = "";
									log.Price = App.hTransaction.Amount.ToString ();
									log.TrackingNumber = App.hTransaction.NTRefNumber;
									log.ReferenceNumber = App.hTransaction.RefNumber;

									DateTime date = DateTime.Now.ToLocalTime ();
									PersianCalendar persianCalendar = new PersianCalendar ();
									log.Date = persianCalendar.GetYear (date) + "/" + persianCalendar.GetMonth (date) + "/" + persianCalendar.GetDayOfMonth (date);

                                    log.Time = date.Hour + ":" + date.Minute;

									log.Status = "true";
									log.Description = "";

									logsdb.Log_Insert (log);
								}
							}
						}
					}
				}

                    await Task.Delay(100);

                    CDialog.ManualLoading(null);
                    // The dialog depends only on RefNumber being non-empty, not on result. An
                    // empty but non-null RefNumber passes the logging check yet shows the failure
                    // dialog.
                    if (!string.IsNullOrEmpty(App.hTransaction.RefNumber))
                        CDialog.showImage("انتقال با موفقیت انجام شد", "مبلغ مورد نظر در اسرع وقت به سپرده واریز خواهد شد", App.hTransaction.RefNumber, true, 5000);
                    else
                        CDialog.showImage("خطا", "انتقال انجام نشد", "", false, 5000);
			}
            }
        }
    }
}
