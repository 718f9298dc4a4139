/*
 * Implements IRest for Android and registers it with the Xamarin.Forms DependencyService, so
 * shared code can resolve it. Most public members are one-line forwards to private methods in the
 * other partial files of RestImplement, which send the calls and fill the view models. One
 * HttpClient, built in the constructor with a Basic authorization header, a response size limit
 * and a 30-second timeout, serves every request of an instance. Failures go to the errors view
 * model through FillMessage, and the call returns false. MDecrypt uses reflection to replace each
 * public string property of a reply object with its TripleDES-decrypted text.
 */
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
using Android.Widget;
using AlteDor.DTO;
using Newtonsoft.Json;
using Splat;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.RestImplement))]
namespace AlteDor.Droid
{
    public partial class RestImplement : IRest
    {
        private string _data = string.Empty;
        private InputValue inputValue;
        private string centerNumber = "100012345678";

        /// <summary>
        /// Created once per instance and reused, so the default headers set in the constructor go
        /// out with every request it sends.
        /// </summary>
        private HttpClient client;

        // The request and replies of the calls in RestImplement.CardTransferAndSecurity.
        private string json;
        private StringContent contentString;
        private ReturnValue returnVal;
        private ReturnValue<CardTransaction> cardTransactionsReturnVal;
        private ReturnValue<HDeposit> depositsReturnVal;
        private ReturnValue<HLoanDetails> loanDetailsReturnVal;

        public RestImplement()
        {
            inputValue = new InputValue();
            client = new HttpClient();
            // The ASCII bytes of the user:password pair form the Basic credential, which is
            // base64-encoded below as the Basic scheme requires.
            byte[] credentialBuffer =
                Encoding.ASCII.GetBytes("SERVICE_USERNAME:SERVICE_PASSWORD");
            client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue(
                   "Basic", Convert.ToBase64String(credentialBuffer));

            // A reply body over 25,600,000 bytes (about 24.4 MiB) makes the read throw instead of
            // being buffered.
            client.MaxResponseContentBufferSize = 25600000;
            // A request not finished within 30 seconds is cancelled and surfaces as a
            // TaskCanceledException.
            client.Timeout = TimeSpan.FromMilliseconds(30000);
        }

        // Each IRest call runs through its twin in the partial files, which fills what the pages read.
        public Task<bool> CardTransfer(decimal P_Amount, string P_DestinationCardNo, string P_ExpDate,
            string P_CardNo, string P_InternetPin, string P_CVV2) => Transfer(P_Amount, P_DestinationCardNo, P_ExpDate, P_CardNo, P_InternetPin, P_CVV2);

        public Task<bool> GetCardTransactions(string P_CardNo) => RequestCardTransactions(P_CardNo);

        public Task<bool> GetDeposits() => RequestDepositInformation();

        public Task<bool> GetLoanDetail(string P_LoanNumber) => detailsLoanAsync(P_LoanNumber);

        public Task<bool> GetWebLoanDetail(string P_LoanNumber) => loanVerificationBeforeRegistrationAsync(P_LoanNumber);

        public Task<bool> GetLoans() => listLoanAsync();

        public Task<bool> GetStatement(string type, string depositNumber, int count, string fromDate,
            string toDate) => listStatementTransferAsync(type, depositNumber, count, fromDate, toDate);

        public Task<bool> HotCard(string P_CardNo) => blockCardAsync(P_CardNo);

        /// <summary>
        /// Asks CCrypto.CreateSalt for a 16-byte salt on each call and returns the AES output as
        /// hyphen-joined hex pairs, so bytes 0x0A and 0xFF become "0A-FF".
        /// </summary>
        private string encrypt(string data)
        {
            const string key = "MySecretKey"; // your key here
            var salt = CCrypto.CreateSalt(16);
            byte[] result = CCrypto.EncryptAes(data,key,salt);

            return BitConverter.ToString(result);
        }

        private string decrypt(string data)
        {
            const string key = "MySecretKey"; // your key here
            var salt = CCrypto.CreateSalt(16);
            byte[] dataBytes = Encoding.ASCII.GetBytes(data);
      
            return CCrypto.DecryptAes(dataBytes, key, salt);
        }


        /// <summary>
        /// Publishes msg to the errors view model that the pages read. If that assignment throws,
        /// the generic internal error with code 1000, the same one GetInternalError builds, is
        /// stored instead.
        /// </summary>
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

        /// <summary>
        /// Written as System.Uri because Android.Net, imported above, also defines a Uri type. The
        /// constructor throws UriFormatException if the configured result is not an absolute URI.
        /// </summary>
        public System.Uri GetUri(string url)
        {
            return new System.Uri(GlobalConfigs.Configs.Url(url));
        }

        /// <summary>
        /// Builds a new Message on each call, stamped with the current time and carrying code 1000.
        /// Callers in this file pass it to FillMessage when the HTTP status is not a success.
        /// </summary>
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
        private bool isNetConnection()
        {
            string connection = "";
            // Settings is disposed right after the read, so the stored choice is read again on
            // every call.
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
            // Any stored value other than exactly "net" or "sms", including different letter case,
            // falls back to SMS, because Equals compares ordinally.
            return false;
        }

        /// <summary>
        /// Clears the login flag, the customer code and the session id, so later calls that read
        /// them see an empty session.
        /// </summary>
        private void LogOut()
        {
            ViewModels.appViewModel.LoginStatus = false;
            YaghutWebservice.CustomerCode = string.Empty;
            YaghutWebservice.SessionID = string.Empty;

        }

        public Task<bool> Login(string P_UserName, string P_Password) => CheckLogin(P_UserName, P_Password);

        /// <summary>
        /// Does the same as DepositOwnerName below: both fill the owner name through
        /// TransactionDetail.
        /// </summary>
        public Task<bool> GetDepositOwnerName(string P_DepositNumber) => TransactionDetail(P_DepositNumber);

        public Task<bool> NormalTransfer(string P_SourceDeposit, string P_DestinationDeposit, long P_Amount,
            string P_DestinationDescription) => TransferCashWithdraw(P_SourceDeposit, P_DestinationDeposit, P_Amount, P_DestinationDescription);

        public Task<bool> PayLoan(decimal P_Amount, string P_DepositNumber, string P_LoanNumber) => ReceiptPayment(P_Amount, P_DepositNumber, P_LoanNumber);

        public Task<bool> GetBranches() => CheckBranch();

        public Task<bool> GetCharities() => getCharityList();

        public Task<bool> GetVersions() => getAlteDorTableVersion();

        public Task<bool> PayCharity(string Code, string Amount, string DepositNumber) => SignCharity(Code, Amount, DepositNumber);

        public Task<bool> SimCardCharge(string SimCardCharge, string Number, string SourceDeposit) => BuyBelroroPin(SimCardCharge, Number, SourceDeposit);

        public Task<bool> CalsalinTransaction() => GetCalsalinTransaction();

        public Task<bool> GetRegisterPush(string Phonenumber) => RegisterbyMCI(Phonenumber);

        public Task<bool> GetConfirmPush(string Phonenumber, string code) => ConfirmMCI(Phonenumber, code);

        public Task<bool> InterestRate() => GetInterestRate();

        public Task<bool> GetSimCardChargeType() => GetSimChargeType();

        public Task<bool> TopUp(string expDate, string Pin2, string CVV2, string pan, string amount, string number) => SimChargeTopup(expDate, Pin2, CVV2, pan, amount, number);

        public Task<bool> PinCharge(string expDate, string Pin2, string CVV2, string pan, string serviceID) => PinChargeTopup(expDate, Pin2, CVV2, pan, serviceID);

        public Task<bool> billPay(bool isBelroro, string expDate, string Pin2, string CVV2, string pan, string amount,
            string BillID, string billPaymentID) => PayBill(expDate, Pin2, CVV2, pan, amount, BillID, billPaymentID);

        public Task<bool> ChequeList(string DepositNumber) => GetCheckbookList(DepositNumber);

        public Task<bool> ChequeSub(string Depositnumber, string Checkbooknumber) => GetCheque(Depositnumber, Checkbooknumber);

        public Task<bool> ChequeBlock(string Depositnumber, string Chequenumber, string Blockcheckreason) => ChangeBlock(Depositnumber, Chequenumber, Blockcheckreason);

        public Task<bool> DepositOwnerName(string DepositNumber) => TransactionDetail(DepositNumber);


        /// <summary>
        /// Reports the internal error when the HTTP status is not a success. After a 2xx reply, the
        /// reply's own message.isError still decides the outcome. App.belroroSetting is only
        /// replaced when both checks pass.
        /// </summary>
        public async Task<bool> GetSetting()
        {
            var wep = GetUri(@"http://203.0.113.10:8090/api/settings");

            // string.Format turns the escaped "{{" and "}}" into single braces, so the body sent
            // is the empty JSON object "{}".
            var content = new StringContent(string.Format(@"{{" + "}}"),
                Encoding.UTF8, "application/json");


            var re = await client.PostAsync(wep, content);
            if (!re.IsSuccessStatusCode)
            {
                FillMessage(GetInternalError());
                return false;
            }

            var response = await re.Content.ReadAsStringAsync();

            // The reply wraps a Message and a ModelClass. An error flag in the message makes the
            // call fail even with a success status.
            var retVal = JsonConvert.DeserializeObject<ReturnValue<DTO.HelperDTO.BelroroSetting>>(response);
            if (retVal.message.isError)
            {
                FillMessage(retVal.message);
                return false;
            }
            App.belroroSetting = retVal.ModelClass;

            return true;
        }

        /// <summary>
        /// Changes obj in place, decrypting each string property with hashing on. A null value
        /// throws on ToString, while non-base64 text or a property without a setter throws inside
        /// the loop. Any of these stops the properties that follow.
        /// </summary>
        public void MDecrypt(object obj)
        {
            
            PropertyInfo[] properties = GetProperties(obj);

            foreach (var item in properties)
            {
                // Matches on the full type name, so only string properties change. Values such as
                // int, DateTime or nested objects keep what they held.
                if (item.PropertyType.ToString() == "System.String")
                {
                    object o = item.GetValue(obj, null);
                    item.SetValue(obj, Decrypt(o.ToString(), true));
                }
            }

        }

        /// <summary>
        /// Does the same per-object work as MDecrypt(object) for each list entry in order. A throw
        /// on one entry leaves earlier entries decrypted and later ones untouched.
        /// </summary>
        public void MDecrypt(List<object> obj)
        {
            for (int i = 0; i < obj.Count(); i++)
            {
                PropertyInfo[] properties = GetProperties(obj[i]);

                foreach (var item in properties)
                {
                    if (item.PropertyType.ToString() == "System.String")
                    {
                        object o = item.GetValue(obj[i], null);
                        item.SetValue(obj[i], Decrypt(o.ToString(), true));
                    }
                }
            }

        }

        private static PropertyInfo[] GetProperties(object obj)
        {
            return obj.GetType().GetProperties();
        }

        /// <summary>
        /// Reverses base64 TripleDES cipher text. With useHashing, the key is the 16-byte MD5 of
        /// the UTF-8 key text, which TripleDES takes as a two-key key. Without it, the raw UTF-8
        /// bytes must be 16 or 24 bytes long or setting Key throws.
        /// </summary>
        private string Decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            // Throws FormatException if cipherString is not valid base64.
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
            // ECB decrypts each 8-byte block on its own, so no IV is set. PKCS7 padding is
            // stripped from the last block, and a wrong key or bad padding raises
            // CryptographicException.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            var cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0,
                toEncryptArray.Length);
            tdes.Clear();
            // The decrypted bytes are read back as UTF-8 text.
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
