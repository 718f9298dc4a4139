/*
 * Declares a smaller set of bank operations than IRest, with mixed return shapes: the two
 * transfers yield Task<string>, the others Task<bool> or a plain bool.
 */
using System.Threading.Tasks;

namespace AlteDor
{
    public interface ISoap
    {
        Task<bool> Login(string P_UserName, string P_Password);
        /// <summary>
        /// Returns a string instead of a bool, and takes a source description that IRest's
        /// NormalTransfer does not have.
        /// </summary>
        Task<string> NormalTransfer(string P_SourceDeposit, string P_DestinationDeposit, long P_Amount, string P_SourceDescription, string P_DestinationDescription);
        Task<string> CardTransfer(decimal P_Amount, string P_DestinationCardNo, string P_ExpDate, string P_CardNo, string P_InternetPin, string P_CVV2);
        Task<bool> GetDeposits();
        Task<bool> GetStatement(string P_DepositNumber);
        Task<bool> GetLoans();
        Task<bool> GetLoanDetail(string P_LoanNumber);
        /// <summary>
        /// This member and three of the four below it return bool directly rather than a Task.
        /// </summary>
        bool GetCardTransactions(string P_CardNumber);
        Task<bool> PayLoan(decimal P_Amount, string P_DepositNumber, string P_LoanNumber);
        bool HotCard(string P_CardNo);
        bool ChangeUserName(string P_CurrentUserName, string P_NewUserName);
        bool ChangePassword(string P_CurrentPassword, string P_NewPassword);
    }
}
