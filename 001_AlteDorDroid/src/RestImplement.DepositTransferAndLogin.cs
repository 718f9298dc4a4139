/*
 * Posts login, deposit-owner lookup, transfer, loan payment, branch check and charity list
 * requests to the bank's REST service, and reports each outcome as a bool plus a message passed to
 * FillMessage. Every method follows the same path: when isNetConnection() is true it refills the
 * shared inputValue object, calls Encrypt, serializes it to JSON and posts it; otherwise it sends
 * an encrypted SMS to centerNumber and returns false. CheckLogin stores the session id and
 * customer code in YaghutWebservice, and the other methods copy them into each request, so login
 * has to succeed first. A messageCode of 1100 in any error reply clears that session and marks the
 * app as logged out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using AlteDor;
using Newtonsoft.Json;
using Xamarin.Forms;
using Message = AlteDor.Message;
using TwinTechsLib;
using Ano4Crypt;

namespace AlteDor.Droid
{
    public partial class RestImplement : IRest
    {
        /// <summary>
        /// Returns true only when the server answers with a JSON array of exactly two strings,
        /// which become the session id and customer code. Every other answer produces the same
        /// localized wrong-credentials message with code 1000.
        /// </summary>
        public async Task<bool> CheckLogin(string P_UserName, string P_Password)
        {
            try
            {
                if (isNetConnection())
                {

                    // inputValue is a shared field reused by every request, so its old values are
                    // removed first. SessionID and CustomerCode are not set here, so they keep
                    // whatever an earlier call left in them.
                    inputValue.Lst_Value.Clear();
                    inputValue.Lst_Value.Add(P_UserName);
                    inputValue.Lst_Value.Add(P_Password);
                    // Encrypt runs after all values are added and before serialization, so the
                    // posted JSON carries the encrypted form.
                    inputValue.Encrypt();
                    var json = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Security/Login"), content);
                    var item = new List<string>();
                    if (response.IsSuccessStatusCode)
                    {

                        _data = await response.Content.ReadAsStringAsync();
                        // A body of "null" deserializes to a null list, which the check below
                        // routes to the wrong-credentials message. A body that is not a string
                        // array throws and ends in the internal error.
                        item = JsonConvert.DeserializeObject<List<string>>(_data);
                        if (item != null)
                        {
                            if (item.Count == 2)
                            {
                                // Index 0 is the session id and index 1 the customer code. For
                                // example, ["abc","123"] sets SessionID to "abc" and CustomerCode
                                // to "123", and also copies "123" to App.NewCustomerCode.
                                YaghutWebservice.SessionID = item[0];
                                YaghutWebservice.CustomerCode = item[1];
                                App.NewCustomerCode = YaghutWebservice.CustomerCode;
                                return true;
                            }

                        }

                        // Reached on a success status when the list is null or has any count other
                        // than two, for example ["abc"] or an empty array.
                        FillMessage(new Message()
                        {
                            isError = true,
                            frTitle = "ورود",
                            date = DateTime.Now,
                            enContent = "UserNameOrPasswordIsInCorrect",
                            enTitle = "Login",
                            frContent = "نام کاربری و یا رمز عبور اشتباه می باشد",
                            exception = new Exception(),
                            messageCode = 1000
                        });
                        return false;
                    }
                    // Reached when the HTTP status is not a success code. The user sees the same
                    // message as for rejected credentials.
                    FillMessage(new Message()
                    {
                        isError = true,
                        frTitle = "ورود",
                        date = DateTime.Now,
                        enContent = "UserNameOrPasswordIsInCorrect",
                        enTitle = "Login",
                        frContent = "نام کاربری و یا رمز عبور اشتباه می باشد",
                        exception = new Exception(),
                        messageCode = 1000
                    });
                    return false;
                }
                else
                {
                    // With no network connection the credentials go out by SMS, tagged "99" and
                    // encrypted with Json.Encrypt. The method still returns false and fills no
                    // message, so callers cannot tell this case from a failed login by the return
                    // value alone.
                    var send = new AlteDor.Droid.Utility.Implementation.SendSms();
                    send.send(centerNumber, Json.Encrypt(new List<string> { "99", P_UserName, P_Password }));
                    return false;
                }

            }
            catch (Exception)
            {
                // Any exception in the request, the serialization or the SMS path ends here and is
                // reported as the generic internal error.
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// On success the owner's name is taken from message.enContent and stored in
        /// App.depositOwnerName. The name travels in the message text rather than in a model list.
        /// </summary>
        public async Task<bool> TransactionDetail(string P_DepositNumber)
        {
            try
            {
                if (isNetConnection())
                {

                    inputValue.Lst_Value.Clear();
                    // SessionID and CustomerCode come from the last successful CheckLogin. Without
                    // them the server is expected to answer with an error message.
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(P_DepositNumber);
                    inputValue.Encrypt();
                    var json = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Deposit/OwnerName"), content);

                    if (response.IsSuccessStatusCode)
                    {

                        _data = await response.Content.ReadAsStringAsync();
                        // If the body deserializes to null, or has no message, reading
                        // item.message throws, and the catch reports the internal error.
                        var item = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (!item.message.isError)
                        {
                            // The server's message is passed to FillMessage before the name is
                            // stored, so success text reaches the user as well.
                            FillMessage(item.message);
                            App.depositOwnerName = item.message.enContent;
                            return true;
                        }

                        else
                        {

                            // Code 1100 resets the stored session and sets LoginStatus to false,
                            // so callers have to log in again before any further request.
                            if (item.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(item.message);
                            return false;
                        }


                    }
                    // Reached only for a non-success HTTP status. Both branches above return on
                    // their own.
                    FillMessage(GetInternalError());
                    return false;
                }
                else
                {
                    var send = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // The offline SMS carries tag "24", the current session id and the deposit
                    // number, in that order.
                    send.send(centerNumber, Json.Encrypt(new List<string> { "24", YaghutWebservice.SessionID, P_DepositNumber }));
                    return false;
                }

            }
            catch (Exception)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// The posted list holds, in order, the source deposit, the destination deposit, the amount
        /// as a long, and P_DestinationDescription twice.
        /// </summary>
        public async Task<bool> TransferCashWithdraw(string P_SourceDeposit, string P_DestinationDeposit, long P_Amount, string P_DestinationDescription)
        {
            try
            {
                if (isNetConnection())
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;


                    inputValue.Lst_Value.Add(P_SourceDeposit);
                    inputValue.Lst_Value.Add(P_DestinationDeposit);
                    // Lst_Value takes mixed value types here: a long sits between strings, and the
                    // server reads the values by position.
                    inputValue.Lst_Value.Add(P_Amount);
                    inputValue.Lst_Value.Add(P_DestinationDescription);
                    inputValue.Lst_Value.Add(P_DestinationDescription);
                    inputValue.Encrypt();
                    var json = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Deposit/Transfer"), content);

                    if (response.IsSuccessStatusCode)
                    {

                        _data = await response.Content.ReadAsStringAsync();
                        var item = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (!item.message.isError)
                        {
                            FillMessage(item.message);
                            return true;
                        }

                        else
                        {

                            if (item.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(item.message);
                            return false;
                        }

                    }
                    FillMessage(GetInternalError());
                    return false;
                }
                else
                {
                    var send = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // The SMS form sends one description after the amount, which is turned into a
                    // string. Its order differs from the posted list, which carries the
                    // description twice.
                    send.send(centerNumber, Json.Encrypt(new List<string> { "22", YaghutWebservice.SessionID, P_SourceDeposit, P_DestinationDeposit, P_Amount.ToString(), P_DestinationDescription }));
                    return false;
                }

            }
            catch (Exception)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// The posted order is amount, deposit number, loan number. The SMS fallback below keeps
        /// the same order after its tag and the session id.
        /// </summary>
        public async Task<bool> ReceiptPayment(decimal P_Amount, string P_DepositNumber, string P_LoanNumber)
        {
            try
            {
                if (isNetConnection())
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;



                    // P_Amount is a decimal here, while TransferCashWithdraw takes a long, so each
                    // endpoint receives the numeric type its caller passes.
                    inputValue.Lst_Value.Add(P_Amount);
                    inputValue.Lst_Value.Add(P_DepositNumber);
                    inputValue.Lst_Value.Add(P_LoanNumber);
                    inputValue.Encrypt();
                    var json = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Loan/PayLoan"), content);

                    if (response.IsSuccessStatusCode)
                    {

                        _data = await response.Content.ReadAsStringAsync();
                        var item = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (!item.message.isError)
                        {
                            FillMessage(item.message);
                            return true;
                        }

                        else
                        {
                            if (item.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(item.message);
                            return false;
                        }

                    }
                    FillMessage(GetInternalError());
                    return false;
                }
                else
                {
                    var send = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // Tag "33" plus the session id come before the three payment values. The
                    // amount is written with decimal.ToString.
                    send.send(centerNumber, Json.Encrypt(new List<string> { "33", YaghutWebservice.SessionID, P_Amount.ToString(), P_DepositNumber, P_LoanNumber }));
                    return false;
                }

            }
            catch (Exception)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// Sends only the session credentials and an empty value list. Success depends only on the
        /// reply's message.isError. The ServerBranch list in the reply is not kept.
        /// </summary>
        public async Task<bool> CheckBranch()
        {
            try
            {
                if (isNetConnection())
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Encrypt();
                    var json = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/branch"), content);

                    if (response.IsSuccessStatusCode)
                    {

                        _data = await response.Content.ReadAsStringAsync();
                        var item = JsonConvert.DeserializeObject<ReturnValue<ServerBranch>>(_data);

                        // On success no message is passed to FillMessage, unlike the other
                        // methods, so the caller gets true with no user-visible text.
                        if (
                           !item.message.isError
                            )
                            return true;
                        else
                        {
                            if (item.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(item.message);
                            return false;
                        }

                    }
                    else
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }

                }
                else
                {
                    var send = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // Tag "21" with only the session id, which matches the empty value list of the
                    // online request.
                    send.send(centerNumber, Json.Encrypt(new List<string> { "21", YaghutWebservice.SessionID }));
                    return false;
                }

            }
            catch (Exception)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// Fetches the server's charity list and keeps only the entries whose Code also appears in
        /// the locally stored charities. It stores the result in App.CharityDestinationCard.
        /// </summary>
        public async Task<bool> CheckListCharity()
        {
            try
            {
                if (isNetConnection())
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    // The values 0 and 1000 go out in this order both here and in the SMS fallback
                    // below, where they are sent as the strings "0" and "1000".
                    inputValue.Lst_Value.Add(0);
                    inputValue.Lst_Value.Add(1000);
                    inputValue.Encrypt();
                    var json = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Charity/ReadAll"), content);

                    if (response.IsSuccessStatusCode)
                    {

                        _data = await response.Content.ReadAsStringAsync();
                        var item = JsonConvert.DeserializeObject<ReturnValue<Charity>>(_data);

                        if (!item.message.isError)
                        {
                            FillMessage(item.message);
                            // The loop runs from the last index down, so RemoveAt(i) shifts only
                            // entries that have already been checked. For example, server codes
                            // [A,B,C] with stored codes {A,C} give: i=2 keeps C, i=1 removes B,
                            // i=0 keeps A, which leaves [A,C].
                            for (int i = item.ModelClassList.Count - 1; i >= 0; i--)
                            {
                                bool isExist = false;
                                // Charity_SelectAll runs again for each server entry. An entry
                                // survives if its Code equals any stored Code. An empty local
                                // store removes every entry, and the method still returns true
                                // with an empty list.
                                foreach (var storedCharity in new Charities().Charity_SelectAll())
                                    if (item.ModelClassList[i].Code.Equals(storedCharity.Code))
                                        isExist = true;
                                if (!isExist)
                                    item.ModelClassList.RemoveAt(i);
                            }
                            // App.CharityDestinationCard takes the same filtered list instance, in
                            // the server's original order.
                            App.CharityDestinationCard = item.ModelClassList;
                            
                                return true;
                        }

                        else
                        {
                            if (item.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(item.message);
                            return false;
                        }

                    }
                    else
                    {
                        // Unlike CheckLogin, a non-success status here reports the generic
                        // internal error, not a server message.
                        FillMessage(GetInternalError());
                        return false;
                    }

                }
                else
                {
                    var send = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // Tag "10", the session id and the same two numbers as the online request, all
                    // as strings.
                    send.send(centerNumber, Json.Encrypt(new List<string> { "10", YaghutWebservice.SessionID, "0", "1000" }));
                    return false;
                }

            }
            catch (Exception)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
    }
}
