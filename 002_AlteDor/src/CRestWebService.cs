/*
 * Implements IRest as a pass-through. Every method resolves an IRest implementation from
 * Xamarin.Forms DependencyService at call time and returns that implementation's Task<bool>
 * unchanged. No argument checking, awaiting or error handling happens here, so exceptions and
 * cancellations reach the caller when it awaits the task. Each call returns only a bool, so any
 * data a call fetches does not come back through this class. The class keeps no state, so any
 * instance behaves the same as another.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlteDor
{
    /// <summary>
    /// Arguments are forwarded in their declared order, with their types unchanged, including card
    /// PIN and CVV2 strings.
    /// </summary>
    public class CRestWebService : IRest
    {
        public CRestWebService()
        {

        }
        /// <summary>
        /// DependencyService.Get returns a shared global instance by default. If no IRest
        /// implementation is registered, it returns null and the call throws NullReferenceException
        /// before any Task exists.
        /// </summary>
        public Task<bool> Login(string P_UserName, string P_Password)
        {
            return DependencyService.Get<IRest>().Login(P_UserName, P_Password);
        }

        /// <summary>
        /// The amount is a long here, while CardTransfer and PayLoan take a decimal and several
        /// later calls take the amount as a string.
        /// </summary>
        public Task<bool> NormalTransfer(string P_SourceDeposit, string P_DestinationDeposit, long P_Amount, string P_DestinationDescription)
        {
            return DependencyService.Get<IRest>().NormalTransfer(P_SourceDeposit, P_DestinationDeposit, P_Amount, P_DestinationDescription);
        }

        public Task<bool> CardTransfer(decimal P_Amount, string P_DestinationCardNo, string P_ExpDate, string P_CardNo, string P_InternetPin, string P_CVV2)
        {
            return DependencyService.Get<IRest>().CardTransfer(P_Amount, P_DestinationCardNo, P_ExpDate, P_CardNo, P_InternetPin, P_CVV2);
        }

        public Task<bool> GetDeposits()
        {
            return DependencyService.Get<IRest>().GetDeposits();
        }

        /// <summary>
        /// count and the two date strings pass through unparsed, so their format is whatever the
        /// resolved implementation expects.
        /// </summary>
        public Task<bool> GetStatement(string type, string depositNumber, int count, string fromDate, string toDate)
        {
            return DependencyService.Get<IRest>().GetStatement(type, depositNumber, count, fromDate, toDate);
        }

        public Task<bool> GetLoans()
        {
            return DependencyService.Get<IRest>().GetLoans();
        }

        public Task<bool> GetLoanDetail(string P_LoanNumber)
        {
            return DependencyService.Get<IRest>().GetLoanDetail(P_LoanNumber);
        }

        public Task<bool> GetWebLoanDetail(string P_LoanNumber)
        {
            return DependencyService.Get<IRest>().GetWebLoanDetail(P_LoanNumber);
        }

        public Task<bool> GetCardTransactions(string P_CardNumber)
        {
            return DependencyService.Get<IRest>().GetCardTransactions(P_CardNumber);
        }

        public Task<bool> PayLoan(decimal P_Amount, string P_DepositNumber, string P_LoanNumber)
        {
            return DependencyService.Get<IRest>().PayLoan(P_Amount, P_DepositNumber, P_LoanNumber);
        }

        public Task<bool> HotCard(string P_CardNo)
        {
            return DependencyService.Get<IRest>().HotCard(P_CardNo);
        }

        public Task<bool> ChangeUserName(string P_CurrentUserName, string P_NewUserName)
        {
            return DependencyService.Get<IRest>().ChangeUserName(P_CurrentUserName, P_NewUserName);
        }

        public Task<bool> ChangePassword(string P_CurrentPassword, string P_NewPassword)
        {
            return DependencyService.Get<IRest>().ChangePassword(P_CurrentPassword, P_NewPassword);
        }
        /// <summary>
        /// GetDepositOwnerName and DepositOwnerName are separate interface members, and each
        /// forwards only to its own counterpart.
        /// </summary>
        public Task<bool> GetDepositOwnerName(string P_DepositNumber)
        {
            return DependencyService.Get<IRest>().GetDepositOwnerName(P_DepositNumber);
        }

        public Task<bool> GetBranches()
        {
            return DependencyService.Get<IRest>().GetBranches();
        }

        public Task<bool> GetVersions()
        {
            return DependencyService.Get<IRest>().GetVersions();
        }

        /// <summary>
        /// Code and Amount are strings here and are forwarded without conversion.
        /// </summary>
        public Task<bool> PayCharity(string Code, string Amount, string DepositNumber)
        {
            return DependencyService.Get<IRest>().PayCharity(Code, Amount, DepositNumber);
        }

        public Task<bool> SimCardCharge(string SimCardCharge, string number, string sourceDeposit)
        {
            return DependencyService.Get<IRest>().SimCardCharge(SimCardCharge, number, sourceDeposit);
        }

        public Task<bool> CalsalinTransaction()
        {
            return DependencyService.Get<IRest>().CalsalinTransaction();
        }

        public Task<bool> GetRegisterPush(string Phonenumber)
        {
            return DependencyService.Get<IRest>().GetRegisterPush(Phonenumber);
        }

        public Task<bool> GetConfirmPush(string Phonenumber, string code)
        {

            return DependencyService.Get<IRest>().GetConfirmPush(Phonenumber, code);
        }


        public Task<bool> GetCards()
        {
            return DependencyService.Get<IRest>().GetCards();
        }

        public Task<bool> InterestRate()
        {
            return DependencyService.Get<IRest>().InterestRate();
        }

        public Task<bool> GetCharities()
        {
            return DependencyService.Get<IRest>().GetCharities();
        }

        /// <summary>
        /// TopUp, PinCharge, billPay and NTLoan take expDate, Pin2, CVV2 and pan in that order.
        /// Because all of them are strings, a swapped argument still compiles, so keep the order
        /// when editing.
        /// </summary>
        public Task<bool> TopUp(string expDate, string Pin2, string CVV2, string pan, string amount, string number)
        {
            return DependencyService.Get<IRest>().TopUp(expDate, Pin2, CVV2, pan, amount, number);
        }

        public Task<bool> GetSimCardChargeType()
        {
            return DependencyService.Get<IRest>().GetSimCardChargeType();
        }

        public Task<bool> PinCharge(string expDate, string Pin2, string CVV2, string pan, string serviceID)
        {
            return DependencyService.Get<IRest>().PinCharge(expDate, Pin2, CVV2, pan, serviceID);
        }

        /// <summary>
        /// isBelroro and the other arguments are passed through in the same order the interface
        /// declares.
        /// </summary>
        public Task<bool> billPay(bool isBelroro, string expDate, string Pin2, string CVV2, string pan, string amount, string BillID, string billPaymentID)
        {
            return DependencyService.Get<IRest>().billPay(isBelroro, expDate, Pin2, CVV2, pan, amount, BillID, billPaymentID);
        }


        /// <summary>
        /// IsNormalTransfer is a string rather than a bool and is passed through as given.
        /// </summary>
        public Task<bool> NTLoan(string expDate, string Pin2, string CVV2, string pan, string amount, string destinationDeposit, string IsNormalTransfer, string Email, string PhoneNumber, string LoanNumber)
        {
            return DependencyService.Get<IRest>().NTLoan(expDate, Pin2, CVV2, pan, amount, destinationDeposit, IsNormalTransfer, Email, PhoneNumber, LoanNumber);
        }

        public Task<bool> SendComment(string Type, string Description)
        {
            return DependencyService.Get<IRest>().SendComment(Type, Description);
        }

        public Task<bool> ChequeList(string DepositNumber)
        {
            return DependencyService.Get<IRest>().ChequeList(DepositNumber);
        }

        public Task<bool> ChequeSub(string Depositnumber, string Checkbooknumber)
        {
            return DependencyService.Get<IRest>().ChequeSub(Depositnumber,Checkbooknumber);
        }

        public Task<bool> ChequeBlock(string Depositnumber, string Chequenumber,string Blockcheckreason)
        {
            return DependencyService.Get<IRest>().ChequeBlock(Depositnumber, Chequenumber, Blockcheckreason);
        }

        public Task<bool> DepositOwnerName(string DepositNumber)
        {
            return DependencyService.Get<IRest>().DepositOwnerName(DepositNumber);
        }

        public Task<bool> GetSetting()
        {
            return DependencyService.Get<IRest>().GetSetting();
        }
    }
}
