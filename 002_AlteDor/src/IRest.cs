/*
 * Declares the asynchronous operations the app can ask of a banking backend: sign-in, transfers,
 * deposits and statements, loans, cards, cheques, charity, mobile charge, bill payment, push
 * registration and settings. Every member returns Task<bool>, so a caller learns only success or
 * failure from the return value. Lookups such as GetDeposits, GetBranches or GetCards do not hand
 * back their data through the signature.
 */
using System;
using System.Threading.Tasks;

namespace AlteDor
{
    public interface IRest
    {
        Task<bool> Login(string P_UserName, string P_Password);
        /// <summary>
        /// The amount is a long here, while CardTransfer and PayLoan take decimal and the
        /// card-payment members further down take strings, so callers convert the amount
        /// differently for each member.
        /// </summary>
        Task<bool> NormalTransfer(string P_SourceDeposit, string P_DestinationDeposit, long P_Amount, string P_DestinationDescription);
        Task<bool> CardTransfer(decimal P_Amount, string P_DestinationCardNo, string P_ExpDate, string P_CardNo, string P_InternetPin, string P_CVV2);
        Task<bool> GetDeposits();
        /// <summary>
        /// Dates, the statement type and the deposit number all travel as strings; count is the
        /// only numeric argument.
        /// </summary>
        Task<bool> GetStatement(string type, string depositNumber, int count, string fromDate, string toDate);
        Task<bool> GetLoans();
        Task<bool> GetLoanDetail(string P_LoanNumber);
        Task<bool> GetWebLoanDetail(string P_LoanNumber);
        Task<bool> GetCardTransactions(string P_CardNumber);
        Task<bool> PayLoan(decimal P_Amount, string P_DepositNumber, string P_LoanNumber);
        Task<bool> HotCard(string P_CardNo);
        Task<bool> ChangeUserName(string P_CurrentUserName, string P_NewUserName);
        Task<bool> ChangePassword(string P_CurrentPassword, string P_NewPassword);
        Task<bool> GetDepositOwnerName(string P_DepositNumber);
        Task<bool> GetBranches();
        Task<bool> GetVersions();
        Task<bool> PayCharity(string Code, string Amount, string DepositNumber);
        Task<bool> SimCardCharge(string SimCardCharge, string number, string sourceDeposit);
        Task<bool> GetSimCardChargeType();
        Task<bool> CalsalinTransaction();
        Task<bool> GetRegisterPush(string Phonenumber);
        Task<bool> GetConfirmPush(string Phonenumber, string code);
        Task<bool> GetCards();
        Task<bool> InterestRate();
        Task<bool> GetCharities();
        Task<bool> TopUp(string expDate, string Pin2, string CVV2, string pan, string amount, string number);
        /// <summary>
        /// Takes a serviceID where TopUp takes an amount and a number; the card fields are the
        /// same.
        /// </summary>
        Task<bool> PinCharge(string expDate, string Pin2, string CVV2, string pan, string serviceID);
        /// <summary>
        /// isBelroro chooses the bank's own card path; amount and bill IDs are strings.
        /// </summary>
        Task<bool> billPay(bool isBelroro ,string expDate, string Pin2, string CVV2, string pan, string amount, string BillID, string billPaymentID);
        /// <summary>
        /// IsNormalTransfer is a string rather than a bool, and the card fields come first, in the
        /// same order as billPay.
        /// </summary>
        Task<bool> NTLoan(string expDate, string Pin2, string CVV2, string pan, string amount, string destinationDeposit,
             string IsNormalTransfer, string Email, String PhoneNumber, string LoanNumber);
        Task<bool> SendComment(string Type, string Description);
        Task<bool> ChequeList(string DepositNumber);
        Task<bool> ChequeSub(string Depositnumber,string Checkbooknumber);
        Task<bool> ChequeBlock(string Depositnumber,string Chequenumber,string Blockcheckreason);
        Task<bool> DepositOwnerName(string DepositNumber);
        Task<bool> GetSetting();
    }
}
