/*
 * Provides two lookup tables of Persian display text, one for service error keys and one for
 * operation names. CYaghoutMessage copies its private message fields into a per-instance
 * dictionary keyed by lowercase error names. Its GetErrorMessage returns the text of the first
 * entry whose key contains the given fragment. CYaghoutServiceName holds user-facing operation
 * names, and its constructor fills a static dictionary keyed by operation name. That shared table
 * therefore stays empty until an instance is created, and afterwards every caller sees the same
 * table.
 */
using Acr.UserDialogs;
using AlteDor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace AlteDor
{
    /// <summary>
    /// Each instance builds its own dictionary, so creating one per lookup repeats all 31 Add
    /// calls.
    /// </summary>
    public class CYaghoutMessage
    {
        /// <summary>
        /// Each key is its field's name written in lowercase and maps to that field's text. Lookups
        /// match keys by substring, not by exact key.
        /// </summary>
        Dictionary<string, string> lst_Error = new Dictionary<string, string>();

        #region Message
        /// <summary>
        /// Field initializers run before the constructor body, so the Add calls below always see
        /// these texts.
        /// </summary>
        private string normaltransferillegaldestinationbankwsexception = "شبای وارد شده جزء شباهای طرف قرار داد بانک مبدا نمی باشد ";
        private string normaltransferillegalsourcedepositstatewsexception = "سپرده مورد نظر معتبر نمی باشد";
        private string normaltransferincorrectcustomerinformationwsexception = "اطلاعات مشتری مورد نظر در بانک ، نظیر کدملی و.. ثبت نشده است ";
        private string normaltransferinvalidcurrencywsexception = "کد ارز مبدا با مقصد یکسان نمی باشد یا ارز مورد نظر معتبر نمی باشد";
        private string normaltransferinvaliddepositwsexception = "سپرده مبدا معتبر نمی باشد";
        private string normaltransferinvalidibanwsexception = "شبای وارد شده معتبر نمی باشد";
        private string normaltransferpermissionwsexception = "سپرده مبدا متعلق به کاربر نمی باشد و یا اجازه برداشت وجود ندارد";
        private string normaltransferinsufficientfundswsexception = "موجودی شما کافی نمی باشد";
        private string cardtransferauthenticationwsexception = "کارت مورد نظر معتبر نمی باشد";
        private string cardtransferexceedwithdrawalwsexception = "مبلغ خرید بیشتر از سقف برداشت می باشد";
        private string cardtransferinvaliddepositorcardwsexception = "کارت و یا سپرده مور نظر معتبر نمی باشد";
        private string cardtransfernosufficientfundwsexception = "موجودی کارت شما کافی نمی باشد";
        private string cardtransferpermissiondeniedwsexception = "برای کارت مورد نظر اجازه انتقال وجه وجود ندارد";
        private string cardtransfervalidatorwsexception = "اطلاعات وارد شده معتبر نمی باشد";
        private string changeusernameinvalidcredentialswsexception = "نام کابری فعلی شما اشتباه می باشد";
        private string changeusernameinvaliduserwsexception = "نام کاربری وراد شده تکراری می باشد";
        /// <summary>
        /// Unlike the other messages, this text ends with Environment.NewLine, so shown on its own
        /// it leaves a trailing line break.
        /// </summary>
        private string getcardtransactionpermissionwsexception = "درخواست شما به یکی از دلایل زی انجام نشد:" + Environment.NewLine;
        private string getdepositinvaliddepositwsexception = "شماره سپرده مورد نظر معتبر نمی باشد";
        private string getdepositpermissionwsexception = "هیچ ارتباطی با کاربر وارد شده و سپرده وجود ندارد";
        private string loandetailsinvalidloannumberwsexception = "شماره تسهیلات نامعتبر و یا خطای سیستم می باشد";
        private string getloaninvaliddepositwsexception = "شماره سپرده مورد نظر معتبر نمی باشد";
        private string getloanpermissionwsexception = "ارتباطی بین مشتری و سپرده مورد نظر وجود ندارد";
        private string getloanvalidatorwsexception = "اطلاعات وارد شده معتبر نمی باشد";
        private string hotcardscardnotfoundwsexception = "کارت مورد نظر معتبر نمی باشد";
        private string logininvalidcredentialswsexception = "نام کاربری و یا کلمه عبور اشتباه می باشد";
        private string payloaninsufficientfundswsexception = "موجودی سپرده مورد نظر کافی نمی باشد";
        private string payloaninvalidcurrencywsexception = "ارز تسهیلات و ارز سپرده یکسان نمی باشد";
        private string payloaninvaliddepositwsexception = "سپرده مورد نظر معتبر نمی باشد";
        private string payloaninvalidloannumberwsexception = "شماره تسهیلات معتبر نمی باشد";
        private string payloannotpayableloanwsexception = "تسهیلات مورد نظر قابل پرداخت نیست و یا وضعیت آن فعال نمی باشد";
        /// <summary>
        /// Built from four parts joined by Environment.NewLine, so it displays as four lines.
        /// </summary>
        private string payloanpermissionwsexception = "سپرده مورد نظر متعلق به کاربر نمی باشد" + Environment.NewLine + "امکان دسترسی به سپرده به صورت خودکار وجود ندارد" + Environment.NewLine + "حق برداشت از این سپردا وجود ندارد " + Environment.NewLine + "برداشت از سپرده امکانپذیر نمی باشد";
        #endregion

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so every key listed here must
        /// stay distinct. The normal-transfer insufficient-funds entry is added last, even though
        /// its field is declared earlier.
        /// </summary>
        public CYaghoutMessage()
        {
            lst_Error.Add("normaltransferillegaldestinationbankwsexception", normaltransferillegaldestinationbankwsexception);
            lst_Error.Add("normaltransferillegalsourcedepositstatewsexception", normaltransferillegalsourcedepositstatewsexception);
            lst_Error.Add("normaltransferincorrectcustomerinformationwsexception", normaltransferincorrectcustomerinformationwsexception);
            lst_Error.Add("normaltransferinvalidcurrencywsexception", normaltransferinvalidcurrencywsexception);
            lst_Error.Add("normaltransferinvaliddepositwsexception", normaltransferinvaliddepositwsexception);
            lst_Error.Add("normaltransferinvalidibanwsexception", normaltransferinvalidibanwsexception);
            lst_Error.Add("normaltransferpermissionwsexception", normaltransferpermissionwsexception);
            lst_Error.Add("cardtransferauthenticationwsexception", cardtransferauthenticationwsexception);
            lst_Error.Add("cardtransferexceedwithdrawalwsexception", cardtransferexceedwithdrawalwsexception);
            lst_Error.Add("cardtransferinvaliddepositorcardwsexception", cardtransferinvaliddepositorcardwsexception);
            lst_Error.Add("cardtransfernosufficientfundwsexception", cardtransfernosufficientfundwsexception);
            lst_Error.Add("cardtransferpermissiondeniedwsexception", cardtransferpermissiondeniedwsexception);
            lst_Error.Add("cardtransfervalidatorwsexception", cardtransfervalidatorwsexception);
            lst_Error.Add("changeusernameinvalidcredentialswsexception", changeusernameinvalidcredentialswsexception);
            lst_Error.Add("changeusernameinvaliduserwsexception", changeusernameinvaliduserwsexception);
            lst_Error.Add("getcardtransactionpermissionwsexception", getcardtransactionpermissionwsexception);
            lst_Error.Add("getdepositinvaliddepositwsexception", getdepositinvaliddepositwsexception);
            lst_Error.Add("getdepositpermissionwsexception", getdepositpermissionwsexception);
            lst_Error.Add("loandetailsinvalidloannumberwsexception", loandetailsinvalidloannumberwsexception);
            lst_Error.Add("getloaninvaliddepositwsexception", getloaninvaliddepositwsexception);
            lst_Error.Add("getloanpermissionwsexception", getloanpermissionwsexception);
            lst_Error.Add("getloanvalidatorwsexception", getloanvalidatorwsexception);
            lst_Error.Add("hotcardscardnotfoundwsexception", hotcardscardnotfoundwsexception);
            lst_Error.Add("logininvalidcredentialswsexception", logininvalidcredentialswsexception);
            lst_Error.Add("payloaninsufficientfundswsexception", payloaninsufficientfundswsexception);
            lst_Error.Add("payloaninvalidcurrencywsexception", payloaninvalidcurrencywsexception);
            lst_Error.Add("payloaninvaliddepositwsexception", payloaninvaliddepositwsexception);
            lst_Error.Add("payloaninvalidloannumberwsexception", payloaninvalidloannumberwsexception);
            lst_Error.Add("payloannotpayableloanwsexception", payloannotpayableloanwsexception);
            lst_Error.Add("payloanpermissionwsexception", payloanpermissionwsexception);
            lst_Error.Add("normaltransferinsufficientfundswsexception", normaltransferinsufficientfundswsexception);
        }
        /// <summary>
        /// Any key containing P_ErrorMessage qualifies, and the one the dictionary enumerates first
        /// is returned. For example, "logininvalidcredentials" matches only the login key, while
        /// "invalidcredentials" also matches the change-username key. With no match, FirstOrDefault
        /// yields a default KeyValuePair and the method returns null. An empty fragment matches
        /// every key, and a null fragment makes string.Contains throw ArgumentNullException.
        /// </summary>
        public string GetErrorMessage(string P_ErrorMessage, string P_Type)
        {
            return lst_Error.Where(row => row.Key.Contains(P_ErrorMessage)).FirstOrDefault().Value;
        }

        /// <summary>
        /// Same substring lookup as the two-argument overload, and it gives the same result for the
        /// same fragment.
        /// </summary>
        public string GetErrorMessage(string P_ErrorMessage)
        {
            return lst_Error.Where(row => row.Key.Contains(P_ErrorMessage)).FirstOrDefault().Value;
        }
    }
    public class CYaghoutServiceName
    {
        #region Name Service
        /// <summary>
        /// These public fields are copied into lst_Name at construction, so assigning a field later
        /// does not change the shared table.
        /// </summary>
        public string Login = "ورود";
        public string NormalTransfer = "انتقال وجه سپرده";
        public string GetDeposits = "سپرده ها";
        public string GetStatement = "تراکنش سپرده";
        public string GetLoans = "تسهیلات";
        public string GetLoanDetail = "جزئیات تسهیلات";
        public string ChangePassword = "تغییر کلمه عبور";
        public string ChangeUserName = "تغییر نام کاربری";
        public string CardTransfer = "انتقال وجه کارتی";
        public string PayLoan = "پرداخت تسهیلات";
        public string HotCard = "انسداد کارت";
        public string GetCardTransactions = "تراکنس کارت";
        #endregion

        /// <summary>
        /// Static and shared by every instance; each constructor sets the same keys again.
        /// </summary>
        public static Dictionary<string, string> lst_Name = new Dictionary<string, string>();

        /// <summary>
        /// Uses the indexer rather than Add, so constructing a second instance overwrites the same
        /// twelve keys instead of throwing. The field values of the most recently constructed
        /// instance win.
        /// </summary>
        public CYaghoutServiceName()
        {
            lst_Name["Login"] = Login;
            lst_Name["NormalTransfer"] = NormalTransfer;
            lst_Name["GetDeposits"] = GetDeposits;
            lst_Name["GetStatement"] = GetStatement;
            lst_Name["GetLoans"] = GetLoans;
            lst_Name["GetLoanDetail"] = GetLoanDetail;
            lst_Name["ChangePassword"] = ChangePassword;
            lst_Name["ChangeUserName"] = ChangeUserName;
            lst_Name["CardTransfer"] = CardTransfer;
            lst_Name["PayLoan"] = PayLoan;
            lst_Name["HotCard"] = HotCard;
            lst_Name["GetCardTransactions"] = GetCardTransactions;
        }
    }
}
