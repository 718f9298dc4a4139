/*
 * A recyclable list cell for one HLoan that shows its number, dates, amount and type, and stores
 * "loanNumber,payNumber" in the transfer button's ClassId. Both click handlers read that pair back
 * rather than the binding context. The details handler checks login and connectivity, shows a
 * loading dialog, requests loan details from the web service, and on success hands the whole pair
 * to App.LoanPage. The transfer handler hands App.LoanPage only the loan number.
 */
using System;

using Xamarin.Forms;
using TwinTechs;
using TwinTechs.Controls;
using System.Threading.Tasks;

namespace AlteDor
{
	public partial class LoanCell : FastCell
	{
        public string PurpleColor = "590b95";

        #region Objects

        string[] loanParts;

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
            var item = BindingContext as HLoan;

            if (item != null)
            {
                lbl_LoanNumber.Text = item.loanNumber;
                lbl_FromDate.Text = item.shamsiBeginDate;
                lbl_EndDate.Text = item.shamsiEndDate;
                // The explicit long cast drops any fractional part before the amount is formatted
                // as currency.
                lbl_Amount.Text = CUtility.SetCurrency((long)item.amount);
                lbl_Type.Text = item.persianName;
                // Example: loan number "123" and pay number "4" give "123,4"; index 0 of the split
                // is the loan number.
                btn_Transfer.ClassId = item.loanNumber + "," + item.payNumber;
            }
        }

        protected async void btn_SeeDetails_OnClicked(object sender, EventArgs e)
        {
            // Returns without a dialog when logged out or when AlertInternetConnection returns
            // true.
            if (!ViewModels.appViewModel.LoginStatus) return;
            if (CConnectivity.AlertInternetConnection()) return;
            CDialog.ManualLoading("لطفا منتظر بمانید");
            await Task.Delay(100);
            loanParts = btn_Transfer.ClassId.Split(',');
            // Only the loan-number part of the pair is sent to GetLoanDetail.
            bool Result = await new CRestWebService().GetLoanDetail(loanParts[0]);
            // On success the full pair goes to App.LoanPage; on failure the shared errors view
            // model is flagged to show its message.
            if (Result)
            {
                App.LoanPage.LoanDetailsClick = btn_Transfer.ClassId.ToString();
            }
            else
            {
                ViewModels.errorsViewModel.ShowMsg = true;
            }
            await Task.Delay(100);
            // ManualLoading(null) ends the loading state opened above and runs after either
            // outcome.
            CDialog.ManualLoading(null);
        }

        protected void btn_Transfer_OnClicked(object sender, EventArgs e)
        {
            App.LoanPage.PayLoanClick= btn_Transfer.ClassId.Split(',')[0];
        }
        #endregion
    }
}
