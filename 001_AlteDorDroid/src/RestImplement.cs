using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.Widget;
using AlteDor.DTO;
using AlteDor.DTO.ServerDTO;
using AlteDor.Enum;
using AlteDor.ViewModel;
using Newtonsoft.Json;
using Org.Json;
using Splat;
using ZXing.Net.Mobile.Forms;

namespace AlteDor.Droid
{
    public class RestImplement : IRest
    {
        private string _data = string.Empty;
        private InputValue inputValue;
        private string centerNumber = "100012345678";

        private HttpClient client;

        public RestImplement()
        {
            inputValue = new InputValue();
            client = new HttpClient();
            byte[] credentialBuffer =
                Encoding.ASCII.GetBytes("SERVICE_USERNAME:SERVICE_PASSWORD");
            client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue(
                   "Basic", Convert.ToBase64String(credentialBuffer));

            client.MaxResponseContentBufferSize = 25600000;
            client.Timeout = TimeSpan.FromMilliseconds(30000*1);
        }

        public async Task<bool> CardTransfer(decimal P_Amount, string P_DestinationCardNo, string P_ExpDate,
            string P_CardNo, string P_InternetPin, string P_CVV2)
        {
            var wep = @"http://203.0.113.10:8090/api/paymoney";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_DestinationCardNo\": \"{0}\"," +
                                               "\"P_UserName\": \"{1}\"," +
                                               "\"P_Amount\": \"{2}\"," +
                                               " \"P_ExpDate\": \"{3}\"," +
                                               "\"P_CardNo\": \"{4}\"," +
                                               "\"P_InternetPin\": \"{5}\"," +
                                               " \"P_CVV2\": \"{6}\"" +
                                               @"}}", P_DestinationCardNo.Replace("-", ""),
                    string.Empty, P_Amount,
                    new Utilities().GetStringEnDate(P_ExpDate), P_CardNo, P_InternetPin, P_CVV2),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }
            return true;
        }

        public async Task<bool> ChangePassword(string P_CurrentPassword, string P_NewPassword)
        {
            var wep = @"http://203.0.113.10:8090/api/login?c=pc";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_UserName\": \"{0}\"," +
                                               "\"P_CurrentPassword\": \"{1}\"," +

                                               " \"P_NewPassword\": \"{2}\"" +
                                               @"}}", "",
                    P_CurrentPassword, P_NewPassword), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                LogOut();
                return false;
            }
            return true;
        }

        public async Task<bool> ChangeUserName(string P_CurrentUserName, string P_NewUserName)
        {
            var wep = @"http://203.0.113.10:8090/api/login?c=mu";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_CurrentUserName\": \"{0}\"," +
                                               "\"P_NewUserName\": \"{1}\"" +
                                               @"}}", P_CurrentUserName,
                    P_NewUserName), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }
            return true;
        }

        public async Task<bool> GetCardTransactions(string P_CardNo)
        {
            var wep = @"http://203.0.113.10:8090/api/card";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_CardNo\": \"{0}\"" +
                                               @"}}", P_CardNo), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }
            var response = await re.Content.ReadAsStringAsync();


            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            ViewModels.appViewModel.CardDetailViewModel.Cards.Clear();

            ViewModels.appViewModel.CardDetailViewModel.CardTransaction.Clear();

            foreach (var item in retVal.cards)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonCardsBank.sArrayOfCardTransaction;

                ViewModels.appViewModel.CardDetailViewModel.CardTransaction.Add(x);
            }
            ViewModels.appViewModel.CardDetailViewModel.CardTransactionTemplate =
                ViewModels.appViewModel.CardDetailViewModel.CardTransaction;

            return true;
        }

        public async Task<bool> GetDeposits()
        {
            var wep = @"http://203.0.113.10:8090/api/panel";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_DepType\": \"{0}\"," +
                                               "\"P_NID\": \"{1}\"" +
                                               @"}}", "ALL",
                    "1234567890"), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            ViewModels.appViewModel.DepositsViewModel.CardWithCounts.Clear();
            ViewModels.appViewModel.DepositsViewModel.ChequeWithCounts.Clear();
            ViewModels.appViewModel.DepositsViewModel.CommonWithCounts.Clear();
            foreach (var item in retVal.accounts.CommonDeposits)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonCommonAccount.sDeposit;
                ViewModels.appViewModel.DepositsViewModel.CommonWithCounts.Add(x);
            }
            foreach (var item in retVal.accounts.CardDeposits)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonCardAccount.sARCD_DEPOSIT;
                ViewModels.appViewModel.DepositsViewModel.CardWithCounts.Add(x);
            }
            foreach (var item in retVal.accounts.BelroroDeposits)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonChequeAccount.sARCD_DEPOSIT;
                ViewModels.appViewModel.DepositsViewModel.ChequeWithCounts.Add(x);
            }


            ViewModels.appViewModel.HomeViewModel.DepositsViewModel.CardWithCounts =
                ViewModels.appViewModel.DepositsViewModel.CardWithCounts;
            ViewModels.appViewModel.HomeViewModel.DepositsViewModel.ChequeWithCounts =
                ViewModels.appViewModel.DepositsViewModel.ChequeWithCounts;
            ViewModels.appViewModel.HomeViewModel.DepositsViewModel.MeahrWithCounts =
                ViewModels.appViewModel.DepositsViewModel.CommonWithCounts;

            return true;
        }

        public async Task<bool> GetLoanDetail(string P_LoanNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/loandetail";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_LoanNumber\": \"{0}\"" +
                                               @"}}", P_LoanNumber), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }
            var response = await re.Content.ReadAsStringAsync();


            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.LoanDetailViewModel.Loans.Clear();
            foreach (var item in retVal.loans)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonDetailedLoan.sDetailedLoan;

                ViewModels.appViewModel.LoanDetailViewModel.Loans.Add(x);
            }
            ViewModels.appViewModel.LoanDetailViewModel.Loan_templates =
                ViewModels.appViewModel.LoanDetailViewModel.Loans;

            return true;
        }

        public async Task<bool> GetWebLoanDetail(string P_LoanNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/weblondetail";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_LoanNumber\": \"{0}\"" +
                                               @"}}", P_LoanNumber), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);

            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }

            var response = await re.Content.ReadAsStringAsync();


            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            ViewModels.appViewModel.LoanDetailViewModel.Cards.Clear();
            foreach (var item in retVal.cards)
            {
                var x = item as AlteDor.DTO.ServerDTO.sWEBLoanDetail;
                ViewModels.appViewModel.LoanDetailViewModel.Cards.Add(x);
            }
            ViewModels.appViewModel.LoanDetailViewModel.Card_templates =
                ViewModels.appViewModel.LoanDetailViewModel.Cards;


            ViewModels.appViewModel.WebLoanDetailViewModel.webLoanList.Clear();
            ViewModels.appViewModel.WebLoanDetailViewModel.Pays.Clear();
            foreach (var item in retVal.pays)
            {
                var x = item as AlteDor.DTO.ServerDTO.sLOANPAY;
                ViewModels.appViewModel.WebLoanDetailViewModel.Pays.Add(x);
            }
            ViewModels.appViewModel.WebLoanDetailViewModel.Pay_templates =
                ViewModels.appViewModel.WebLoanDetailViewModel.Pays;

            return true;
        }

        public async Task<bool> GetLoans()
        {
            var wep = @"http://203.0.113.10:8090/api/loanlist";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_Unknown\":\"0\"" +
                                               @"}}"), Encoding.UTF8, "application/json");

            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.LoansViewModel.Loans.Clear();
            foreach (var item in retVal.loans)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonLoanList.sLoanList;

                ViewModels.appViewModel.LoansViewModel.Loans.Add(x);
            }
            ViewModels.appViewModel.LoansViewModel.Loan_templates = ViewModels.appViewModel.LoansViewModel.Loans;

            return true;
        }

        public async Task<bool> GetStatement(string type, string depositNumber, int count, string fromDate,
            string toDate)
        {
            var wep = @"http://203.0.113.10:8090/api/statement";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_Type\": \"{0}\"," +
                                               "\"P_DepositNumber\": \"{1}\"," +
                                               "\"P_Count\": {2}," +
                                               "\"P_FR_DATE\": \"{3}\"," +
                                               "\"P_TO_DATE\": \"{4}\"" +
                                               @"}}", type, depositNumber, count,
                    new Utilities().GetStringEnDate(fromDate), new Utilities().GetStringEnDate(toDate)),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            string response = string.Empty;
            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }

            response = await re.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(response))
            {
                return true;
            }
            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.DepositDetailViewModel.Statements.Clear();
            foreach (var item in retVal.statements)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonGetDepositStatement.sGetStatementResult;
     
                ViewModels.appViewModel.DepositDetailViewModel.Statements.Add(x);
            }
            ViewModels.appViewModel.DepositDetailViewModel.Statements_Template =
                ViewModels.appViewModel.DepositDetailViewModel.Statements;

            return true;
        }

        public async Task<bool> HotCard(string P_CardNo)
        {
            var wep = @"http://203.0.113.10:8090/api/hotcard";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_CardNo\": \"{0}\"" +
                                               @"}}",
                    P_CardNo), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }


            return true;
        }


        private string encrypt(string data)
        {
            const string key = "MySecretKey"; // your key here
            var x = CCrypto.CreateSalt(16);
            byte[] result = CCrypto.EncryptAes(data,key,x);

            string s = BitConverter.ToString(result);

            return s;
        }

        private string decrypt(string data)
        {
            const string key = "MySecretKey"; // your key here
            var x = CCrypto.CreateSalt(16);
            byte[] dataBytes = Encoding.ASCII.GetBytes(data);
      
            string result = CCrypto.DecryptAes(dataBytes, key, x);
           
            return result;
        }


        public void FillMessage(Message msg)
        {
            try
            {
                ViewModels.errorsViewModel.message = msg;
            }
            catch (Exception)
            {
                ViewModels.errorsViewModel.message = new Message
                {
                    isError = true,
                    date = DateTime.Now,
                    frContent = "خطا در انجام عملیات",
                    enContent = "InternalAppError",
                    messageCode = 1000,
                    exception = new Exception()
                };
            }
        }

        public System.Uri GetUri(string url)
        {
            return new System.Uri(url);
        }

        public Message GetInternalError()
        {
            return new Message
            {
                isError = true,
                date = DateTime.Now,
                frContent = "خطا در انجام عملیات",
                enContent = "InternalAppError",
                messageCode = 1000,
                exception = new Exception()
            };
        }

        // True is Via Net, False is via SMS
        private bool getConnectionType()
        {
            string connection = "";
            using (var dto = new Settings())
            {
                connection = dto.Setting_SelectConnection();
            }

            if (connection.Equals("net"))
            {
                return true;
            }
            if (connection.Equals("sms"))
            {
                return false;
            }
            return false;
        }

        private void LogOut()
        {
            ViewModels.appViewModel.LoginStatus = false;
            YaghutWebservice.CustomerCode = string.Empty;
            YaghutWebservice.SessionID = string.Empty;

        }

        public async Task<bool> Login(string P_UserName, string P_Password)
        {
            var wep = @"http://203.0.113.10:8090/api/login";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_UserName\": \"{0}\"," +
                                               "\"P_Password\": \"{1}\"" +
                                               @"}}", P_UserName,
                    P_Password), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                ViewModels.appViewModel.LoginStatus = false;
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }


            if (re.Headers.GetValues("SessionID").Any())
            {
                var sessionID = re.Headers.GetValues("SessionID").FirstOrDefault();
                YaghutWebservice.SessionID = sessionID;
                YaghutWebservice.CustomerCode = retVal.customers.sJSonCustomerInfo.CustomerCode;
                LastLogin ll = new LastLogin();
            
                if (retVal.lastlong._sLastLogin == null)
                {
                    ll.CustomerCode = string.Empty;
                    ll.LoginTime = string.Empty;
                    InputValue_HomeViewModel.LastLogin = ll;
                }
                else
                {
                    ll = retVal.lastlong._sLastLogin;

                    InputValue_HomeViewModel.LastLogin = ll;
                }
            }

            return true;
        }

        public async Task<bool> GetDepositOwnerName(string P_DepositNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/depositownername";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_DepositNumber\": \"{0}\"" +
                                               @"}}", P_DepositNumber),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.HomeViewModel.Deposit.DepositName = retVal.depositOwner.CustomerName;
            ViewModels.appViewModel.HomeViewModel.Deposit.OwnerName =
                retVal.depositOwner.OwnerName;

            return true;
        }

        public async Task<bool> NormalTransfer(string P_SourceDeposit, string P_DestinationDeposit, long P_Amount,
            string P_DestinationDescription)
        {
            var wep = @"http://203.0.113.10:8090/api/normaltransfer";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_SourceDeposit\": \"{0}\"," +
                                               "\"P_DestinationDeposit\": \"{1}\"," +
                                               "\"P_Amount\": \"{2}\"," +
                                               " \"P_DestinationDescription\": \"{3}\"" +
                                               @"}}", P_SourceDeposit,
                    P_DestinationDeposit, P_Amount, P_DestinationDescription), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            return true;
        }

        public async Task<bool> PayLoan(decimal P_Amount, string P_DepositNumber, string P_LoanNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/payloan";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_LoanNumber\": \"{0}\"," +
                                               "\"P_DepositNumber\": \"{1}\"," +
                                               "\"P_Amount\": \"{2}\"" +
                                               @"}}", P_LoanNumber,
                    P_DepositNumber, P_Amount), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);

            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }


            return true;
        }

        public async Task<bool> GetBranchs()
        {
            var wep = @"http://203.0.113.10:8090/api/branch";

            var content = new StringContent(string.Format(@"{{" + "}}"), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.HomeViewModel.BranchsViewModel.Branchs.Clear();
            foreach (var item in retVal.branchs)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonBranch.sARBRANCHS;

                ViewModels.appViewModel.HomeViewModel.BranchsViewModel.Branchs.Add(x);
            }
            ViewModels.appViewModel.HomeViewModel.BranchsViewModel.Branchs_Template =
                ViewModels.appViewModel.HomeViewModel.BranchsViewModel.Branchs;

            return true;
        }

        public async Task<bool> GetCharities()
        {
            var wep = @"http://203.0.113.10:8090/api/charity";

            var content = new StringContent(string.Format(@"{{" + "}}"), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.CharitiesViewModel.charities.Clear();
            foreach (var item in retVal.charity)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonCharity.sCHARITY;

                ViewModels.appViewModel.CharitiesViewModel.charities.Add(x);
            }
            ViewModels.appViewModel.CharitiesViewModel.CHARITY_Template =
                ViewModels.appViewModel.CharitiesViewModel.charities;

            return true;
        }

        public async Task<bool> GetVersions()
        {
            var wep = @"http://203.0.113.10:8090/api/version";

            var content = new StringContent(string.Format(@"{{" + "}}"), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.HomeViewModel.nc.sAndroidVersion = retVal.versionAndroid;

            return true;
        }

        public async Task<bool> PayCharity(string Code, string Amount, string DepositNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/paycharity";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"Code\": \"{0}\"," +
                                               " \"Amount\": \"{1}\"," +
                                               " \"DepositNumber\": \"{2}\"" +
                                               @"}}", Code,
                    Amount.Replace(",", string.Empty), DepositNumber), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.ReturnValueResult)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            return true;
        }

        public async Task<bool> SimCardCharge(string SimCardCharge, string Number, string SourceDeposit)
        {
            var wep = @"http://203.0.113.10:8090/api/simcardcharge";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"SimCardCharge\": \"{0}\"," +
                                               " \"Number\": \"{1}\"," +
                                               " \"SourceDeposit\": \"{2}\"" +
                                               @"}}", SimCardCharge, Number, SourceDeposit), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.ReturnValueResult)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> CalsalinTransaction()
        {
            var wep = @"http://203.0.113.10:8090/api/fanavatransaction";

            var content = new StringContent(string.Format(@"{{" + "}}"), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> GetRegisterPush(string Phonenumber)
        {
            var wep = @"https://203.0.113.11:1921/api/Alert/RegisterPush";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"Phonenumber\": \"{0}\"" +
                                               @"}}", Phonenumber),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> GetConfirmPush(string Phonenumber, string code)
        {
            var wep = @"https://203.0.113.11:1921/api/ConfirmPush";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"Phonenumber\": \"{0}\"," +
                                               @"""code"": ""{1}""" +
                                               @"}}", Phonenumber, code),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> GetCards()
        {
            var wep = @"http://203.0.113.10:8090/api/card";
 
            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_CardNo\": \"{0}\"" +
                                               @"}}", ""),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);

            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }
            var response = await re.Content.ReadAsStringAsync();
            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            ViewModels.appViewModel.CardsViewModel.Cards.Clear();
            foreach (var item in retVal.cards)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonCardsBank.sARRAYCARDBANK;

                ViewModels.appViewModel.CardsViewModel.Cards.Add(x);
            }
            ViewModels.appViewModel.CardsViewModel.CardsTemplate =
                ViewModels.appViewModel.CardsViewModel.Cards;
            foreach (var item in ViewModels.appViewModel.CardsViewModel.Cards)
            {
                switch (item.CARDSTATUS)
                {
                    case "F":
                        item.APP_CARDSTATUS = "صادر نشده";
                        break;
                    case "W":
                        item.APP_CARDSTATUS = "در دست صدور";
                        break;
                    case "I":
                        item.APP_CARDSTATUS = "صادر شده تحویل نگرفته";
                        break;
                    case "E":
                        item.APP_CARDSTATUS = "صادر شده تحویل گرفته";
                        break;
                    case "B":
                        item.APP_CARDSTATUS = "ناکارا موقت";
                        break;
                    case "L":
                        item.APP_CARDSTATUS = "ناکارا دائم";
                        break;
                    case "N":
                        item.APP_CARDSTATUS = "باطل شده";
                        break;
                }
            }

            return true;
        }

        public async Task<bool> InterestRate()
        {
            var wep = @"http://203.0.113.10:8090/api/interestrate";

            var content = new StringContent(string.Format(@"{{" + "}}"), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }


            ViewModels.appViewModel.TamdidViewModel.sInterestRates.Clear();
            foreach (var item in retVal.interestRate)
            {
                var x = item as AlteDor.DTO.HelperDTO.sInterestRate;

                ViewModels.appViewModel.TamdidViewModel.sInterestRates.Add(x);
            }
            ViewModels.appViewModel.TamdidViewModel.sInterestRate_Template =
                ViewModels.appViewModel.TamdidViewModel.sInterestRates;

            return true;
        }

        public async Task<bool> GetSimCardChargeType()
        {
            var wep = @"http://203.0.113.10:8090/api/simcardchargetype";

            var content = new StringContent(string.Format(@"{{" + "}}"), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            ViewModels.appViewModel.PhoneChargingViewModel.SimCardChargeType.Clear();

            foreach (var item in retVal.simCardType)
            {
                var x = item as AlteDor.DTO.ServerDTO.JSonSimCardChargeType.sGetSimCardChargeTypeResult;

                ViewModels.appViewModel.PhoneChargingViewModel.SimCardChargeType.Add(x);
            }

            return true;
        }

        public async Task<bool> TopUp(string expDate, string Pin2, string CVV2, string pan, string amount, string number)
        {
            var wep = @"http://203.0.113.10:8090/api/topup";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"expDate\": \"{0}\"," +
                                               " \"Pin2\": \"{1}\"," +
                                               " \"CVV2\": \"{2}\"," +
                                               " \"pan\": \"{3}\"," +
                                               " \"amount\": \"{4}\"," +
                                               " \"number\": \"{5}\"" +
                                               @"}}", expDate, Pin2, CVV2,
                    pan.Replace("-", ""),
                    amount, number), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

       
        public async Task<bool> PinCharge(string expDate, string Pin2, string CVV2, string pan, string serviceID)
        {
            var wep = @"http://203.0.113.10:8090/api/pincharge";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"expDate\": \"{0}\"," +
                                               " \"Pin2\": \"{1}\"," +
                                               " \"CVV2\": \"{2}\"," +
                                               " \"pan\": \"{3}\"," +
                                               " \"serviceID\": \"{4}\"" +
                                               @"}}", expDate, Pin2, CVV2,
                    pan.Replace("-", ""),
                    serviceID), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);

            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> billPay(bool isBelroro, string expDate, string Pin2, string CVV2, string pan, string amount,
            string BillID, string billPaymentID)
        {
            var wep = @"http://203.0.113.10:8090/api/billpay";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"expDate\": \"{0}\"," +
                                               " \"Pin2\": \"{1}\"," +
                                               " \"CVV2\": \"{2}\"," +
                                               " \"pan\": \"{3}\"," +
                                               " \"amount\": \"{4}\"," +
                                               " \"BillID\": \"{5}\"," +
                                               " \"billPaymentID\": \"{6}\"," +
                                               " \"isBelroro\": \"{7}\"" +
                                               @"}}", expDate, Pin2, CVV2,
                    pan.Replace("-", ""),
                    amount.Replace(",", string.Empty), BillID, billPaymentID, isBelroro), Encoding.UTF8,
                "application/json");


            var re = await client.PostAsync(wep, content);

            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> NTLoan(string expDate, string Pin2, string CVV2, string pan, string amount,
            string destinationDeposit, string IsNormalTransfer,
            string Email, string PhoneNumber, string LoanNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/ntloan";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"expDate\": \"{0}\"," +
                                               " \"Pin2\": \"{1}\"," +
                                               " \"CVV2\": \"{2}\"," +
                                               " \"pan\": \"{3}\"," +
                                               " \"amount\": \"{4}\"," +
                                               " \"destinationDeposit\": \"{5}\"," +
                                               " \"IsNormalTransfer\": \"{6}\"," +
                                               " \"Email\": \"{7}\"," +
                                               " \"PhoneNumber\": \"{8}\"," +
                                               " \"LoanNumber\": \"{9}\"" +
                                               @"}}", expDate, Pin2, CVV2,
                    pan.Replace("-", ""),
                    amount, destinationDeposit, IsNormalTransfer, Email, PhoneNumber, LoanNumber),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);

            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                return false;
            }

            return true;
        }

        public async Task<bool> SendComment(string Type, string Description)
        {
            var wep = @"http://203.0.113.10:8090/api/comment";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"Type\": \"{0}\"," +
                                               "\"Description\": \"{1}\"" +
                                               @"}}", Type, Description),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

          

            return true;
        }

        public async Task<bool> ChequeList(string DepositNumber)
        {
           return true;
        }

        public async Task<bool> ChequeSub(string Depositnumber, string Checkbooknumber)
        {
            var wep = @"http://203.0.113.10:8090/api/chequesub";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"DepositNumber\": \"{0}\"," +
                                               "\"chequeBookNumber\": \"{1}\"" +
                                               @"}}", Depositnumber, Checkbooknumber),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }


           return true;
        }

        public async Task<bool> ChequeBlock(string Depositnumber, string Chequenumber, string Blockcheckreason)
        {
            var wep = @"http://203.0.113.10:8090/api/chequeblock";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"DepositNumber\": \"{0}\"," +
                                               " \"chequenumber\": \"{1}\"," +
                                               " \"blockcheckreason\": \"{2}\"" +
                                               @"}}", Depositnumber, Chequenumber,
                    Blockcheckreason), Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);


            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }

            return true;
        }

        public async Task<bool> DepositOwnerName(string DepositNumber)
        {
            var wep = @"http://203.0.113.10:8090/api/depositownername";

            var content = new StringContent(string.Format(@"{{" +
                                               "\"P_DepositNumber\": \"{0}\"" +
                                               @"}}", DepositNumber),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);
            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }

            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            ViewModels.appViewModel.TransferViewModel.OwnerName = string.Format("{0} {1} {2}",
                retVal.depositOwner.CustomerName, retVal.depositOwner.OwnerName, retVal.depositOwner.OwnerLastName);

            return true;
        }

        public async Task<bool> GetSetting()
        {
            var wep = @"http://203.0.113.10:8090/api/settings";

            var content = new StringContent(string.Format(@"{{" + "}}"),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);
            if (!re.IsSuccessStatusCode)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.enContent = re.ReasonPhrase;
                msg.messageCode = (int) re.StatusCode;
                msg.isError = true;

                FillMessage(msg);
                return false;
            }

            var response = await re.Content.ReadAsStringAsync();

            ReturnValue retVal = inputValue.ParseStandardUnicode(response);
            if (retVal.HasError)
            {
                Message msg = new Message();
                msg.code = re.StatusCode;
                msg.frContent = retVal.message;
                msg.messageCode = retVal.messageCode;
                msg.isError = true;
                FillMessage(msg);
                if (retVal.messageCode.Equals(11003))
                {
                    LogOut();
                }
                return false;
            }
            

            return true;
        }

        public void MDecrypt(object obj)
        {
            
            PropertyInfo[] properties = GetProperties(obj);

            foreach (var item in properties)
            {
                if (item.PropertyType.ToString() == "System.String")
                {
                    object o = item.GetValue(obj, null);
                    item.SetValue(obj, Decrypt(o.ToString(), true));
                }
            }

        }

        public void MDecrypt(List<object> obj)
        {
            for (int i = 0; i < obj.Count(); i++)
            {
                PropertyInfo[] properties = GetProperties(obj);

                foreach (var item in properties)
                {
                    if (item.PropertyType.ToString() == "System.String")
                    {
                        object o = item.GetValue(obj, null);
                        item.SetValue(obj, Decrypt(o.ToString(), true));
                    }
                }
            }

        }

        private static PropertyInfo[] GetProperties(object obj)
        {
            return obj.GetType().GetProperties();
        }

        private string Decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);

            string key = "WRAPPER_DECRYPTION_KEY";

            if (useHashing)
            {
                var hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            var tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            var cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0,
                toEncryptArray.Length);
            tdes.Clear();
            string X = UTF8Encoding.UTF8.GetString(resultArray);
            return X;
        }
    }
}
