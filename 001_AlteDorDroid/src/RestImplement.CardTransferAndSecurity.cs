/*
 * Sends card, security, deposit and loan requests for the signed-in customer and reports each
 * outcome as a true/false result plus a message stored for the UI. With a connection, each method
 * fills the shared inputValue, encrypts it, posts it as JSON, and reads back a ReturnValue
 * envelope. Fields such as inputValue, json, contentString, _data and the typed return values are
 * reused by every method. When the server reports code 1100, most methods clear the stored session
 * and mark the app as logged out. Without a connection, the same values go out as an encrypted SMS
 * to centerNumber, and the method returns false.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AlteDor;
using Xamarin.Forms;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using AlteDor.Utility.Interfaces;
using Ano4Crypt;
using System.Security.Cryptography;
using TwinTechsLib;
using Xamarin.Forms.Internals;
using static AlteDor.ViewModels;



namespace AlteDor.Droid
{
    public partial class RestImplement : IRest
    {
    
        /// <summary>
        /// Moves P_Amount from card P_CardNo to P_DestinationCardNo and returns true only when the
        /// server answers without an error flag.
        /// </summary>
        public async Task<bool> Transfer(decimal P_Amount, string P_DestinationCardNo, string P_ExpDate, string P_CardNo, string P_InternetPin, string P_CVV2)
        {
            try
            {
                // Only this branch talks to the server; the else branch never waits for a reply,
                // so the caller always gets false there.
                if (isNetConnection() == true)
                {

                    // inputValue is shared by every request method, so it is cleared first to drop
                    // values left over from the last call.
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID; inputValue.CustomerCode = YaghutWebservice.CustomerCode;


                    // The server reads these values by position, so the order amount, destination,
                    // expiry, source card, PIN, CVV2 must stay as it is.
                    inputValue.Lst_Value.Add(P_Amount);
                    inputValue.Lst_Value.Add(P_DestinationCardNo);
                    inputValue.Lst_Value.Add(P_ExpDate);
                    inputValue.Lst_Value.Add(P_CardNo);
                    inputValue.Lst_Value.Add(P_InternetPin);
                    inputValue.Lst_Value.Add(P_CVV2);


                    // Called after all values and session fields are set and before serializing,
                    // so whatever it changes on inputValue ends up in the JSON body.
                    inputValue.Encrypt();


                    json = JsonConvert.SerializeObject(inputValue);
                    contentString = new StringContent(json, Encoding.UTF8, "application/json");

                    // A non-success status falls to the internal-error branch, and a thrown
                    // network error falls to the catch; both return false.
                    var checkNetwork = await client.PostAsync(GetUri("https://mobilebank.example/Service/Card/Transfer"), contentString);


                    if (checkNetwork.IsSuccessStatusCode)
                    {
                        _data = await checkNetwork.Content.ReadAsStringAsync();

                        // If the body has no message object, the next line throws and the catch
                        // turns that into an internal error.
                        returnVal = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (returnVal.message.isError == false)
                        {
                            // Unlike the other methods, this one stores the server message
                            // directly on the errors view model instead of going through
                            // FillMessage.
                            ViewModels.errorsViewModel.message = returnVal.message;
                           
                            return true;
                        }
                        else
                        {
                            //Session Expired
                            if (returnVal.message.messageCode == 1100)
                            {
                                // Clearing both values and the login flag forces a new login
                                // before any later request, since every method copies these values
                                // into its payload.
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;

                            }
                            ViewModels.errorsViewModel.message = returnVal.message;
                            return false;
                        }
                    }
                    else
                    {

                        // An HTTP failure status is shown as the generic internal error, not as
                        // any text from the response body.
                        FillMessage(GetInternalError());
                        return false;
                    }
                }
                else
                {
                    // The SMS list starts with a fixed operation code, then the session ID, then
                    // the same values in the same order as the online payload; P_Amount is turned
                    // into text with the current culture's format.
                    ISendSms _sendSms = new AlteDor.Droid.Utility.Implementation.SendSms();
                    _sendSms.send(centerNumber, Json.Encrypt(new List<string> { "13", YaghutWebservice.SessionID, P_Amount.ToString(), P_DestinationCardNo, P_ExpDate, P_CardNo, P_InternetPin, P_CVV2 }));
                    return false;
                }
            }
            catch (Exception _exc)
            {

                // Any exception, including parse failures and null references in the reply, ends
                // as the generic internal error and false.
                FillMessage(GetInternalError());
                return false;
            }

        }


        /// <summary>
        /// Swaps the current password for a new one; both go to the server in that order.
        /// </summary>
        public async Task<bool> ChangePassword(string P_CurrentPassword, string P_NewPassword)
        {
            try
            {
                if (isNetConnection() == true)
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID; inputValue.CustomerCode = YaghutWebservice.CustomerCode;


                    inputValue.Lst_Value.Add(P_CurrentPassword);
                    inputValue.Lst_Value.Add(P_NewPassword);


                    inputValue.Encrypt();


                    json = JsonConvert.SerializeObject(inputValue);
                    contentString = new StringContent(json, Encoding.UTF8, "application/json");

                    var checkNetwork = await client.PostAsync(GetUri("https://mobilebank.example/Service/Security/ChangePassword"), contentString);


                    if (checkNetwork.IsSuccessStatusCode)
                    {
                        _data = await checkNetwork.Content.ReadAsStringAsync();

                        returnVal = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        // Success and failure both pass the server's message to FillMessage, so
                        // the UI shows the server's text either way.
                        if (returnVal.message.isError == false)
                        {
                            FillMessage(returnVal.message);
                            return true;
                        }
                        else
                        {

                            // This error branch does not check code 1100, so a rejected session
                            // here leaves the stored session values and login status as they are.
                            FillMessage(returnVal.message);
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
                    ISendSms _sendSms = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // The offline request uses its own operation code, followed by the session ID
                    // and the two passwords in the online order.
                    _sendSms.send(centerNumber, Json.Encrypt(new List<string> { "91", YaghutWebservice.SessionID, P_CurrentPassword, P_NewPassword }));

                    return false;
                }
            }
            catch (Exception _exc)
            {

                FillMessage(GetInternalError());
                return false;
            }

        }

        /// <summary>
        /// Renames the login user name; it follows the same flow as the password change but also
        /// handles code 1100.
        /// </summary>
        public async Task<bool> ChangeUserName(string P_CurrentUserName, string P_NewUserName)
        {
            try
            {
                if (isNetConnection() == true)
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID; inputValue.CustomerCode = YaghutWebservice.CustomerCode;


                    // Current name comes before the new name, matching the SMS list below.
                    inputValue.Lst_Value.Add(P_CurrentUserName);
                    inputValue.Lst_Value.Add(P_NewUserName);



                    inputValue.Encrypt();


                    json = JsonConvert.SerializeObject(inputValue);
                    contentString = new StringContent(json, Encoding.UTF8, "application/json");

                    var checkNetwork = await client.PostAsync(GetUri("https://mobilebank.example/Service/Security/ChangeUserName"), contentString);


                    if (checkNetwork.IsSuccessStatusCode)
                    {
                        _data = await checkNetwork.Content.ReadAsStringAsync();

                        returnVal = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (returnVal.message.isError == false)
                        {
                            FillMessage(returnVal.message);
                            return true;
                        }
                        else
                        {
                            //Session Expired
                            if (returnVal.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;

                            }
                            FillMessage(returnVal.message);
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
                    ISendSms _sendSms = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // Besides the operation code, the SMS carries the same session ID and both
                    // names as the online request.
                    _sendSms.send(centerNumber, Json.Encrypt(new List<string> { "92", YaghutWebservice.SessionID, P_CurrentUserName, P_NewUserName }));

                    return false;
                }
            }
            catch (Exception _exc)
            {

                FillMessage(GetInternalError());
                return false;
            }

        }

        /// <summary>
        /// Fetches transactions for one card and, on success, stores the list on
        /// App.cardTransaction for other screens to read.
        /// </summary>
        public async Task<bool> RequestCardTransactions(string P_CardNo)
        {
            try
            {
                if (isNetConnection() == true)
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID; inputValue.CustomerCode = YaghutWebservice.CustomerCode;


                    inputValue.Lst_Value.Add(P_CardNo);


                    inputValue.Encrypt();


                    json = JsonConvert.SerializeObject(inputValue);
                    contentString = new StringContent(json, Encoding.UTF8, "application/json");

                    var checkNetwork = await client.PostAsync(GetUri("https://mobilebank.example/Service/Card/Transaction"), contentString);


                    if (checkNetwork.IsSuccessStatusCode)
                    {
                        _data = await checkNetwork.Content.ReadAsStringAsync();

                        // Uses the generic ReturnValue so that ModelClassList comes back typed as
                        // CardTransaction items.
                        cardTransactionsReturnVal = JsonConvert.DeserializeObject<ReturnValue<CardTransaction>>(_data);

                        if (cardTransactionsReturnVal.message.isError == false)
                        {
                            // The list is stored before the message is filled, so when the caller
                            // sees true the data is already there.
                            App.cardTransaction = cardTransactionsReturnVal.ModelClassList;
                            FillMessage(cardTransactionsReturnVal.message);
                            return true;
                        }
                        else
                        {
                            //Session Expired
                            if (cardTransactionsReturnVal.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;

                            }
                            FillMessage(cardTransactionsReturnVal.message);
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
                    ISendSms _sendSms = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // Offline, only the card number travels, after the operation code and session
                    // ID.
                    _sendSms.send(centerNumber, Json.Encrypt(new List<string> { "12", YaghutWebservice.SessionID, P_CardNo }));

                    return false;
                }
            }
            catch (Exception _exc)
            {

                FillMessage(GetInternalError());
                return false;
            }

        }


        /// <summary>
        /// Loads the customer's deposit list; it takes no arguments because the session fields
        /// alone identify the customer.
        /// </summary>
        public async Task<bool> RequestDepositInformation()
        {
            try
            {
                if (isNetConnection() == true)
                {

                    // After clearing, no values are added, so the payload holds only the session
                    // ID and customer code.
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID; inputValue.CustomerCode = YaghutWebservice.CustomerCode;



                    inputValue.Encrypt();


                    json = JsonConvert.SerializeObject(inputValue);
                    contentString = new StringContent(json, Encoding.UTF8, "application/json");

                    var checkNetwork = await client.PostAsync(GetUri("https://mobilebank.example/Service/Deposit/List"), contentString);


                    if (checkNetwork.IsSuccessStatusCode)
                    {
                        _data = await checkNetwork.Content.ReadAsStringAsync();

                        depositsReturnVal = JsonConvert.DeserializeObject<ReturnValue<HDeposit>>(_data);

                        if (depositsReturnVal.message.isError == false)
                        {
                            // Replaces App.hDeposit.Items with the new list; on success no message
                            // is filled, so whatever message was shown before stays in place.
                            App.hDeposit.Items = depositsReturnVal.ModelClassList;
                            return true;
                        }
                        else
                        {
                            //Session Expired
                            if (depositsReturnVal.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;

                            }
                            // Error replies go through FillMessage after any session reset, as in
                            // the other methods.
                            FillMessage(depositsReturnVal.message);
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
                    ISendSms _sendSms = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // The offline form carries just the operation code and session ID.
                    _sendSms.send(centerNumber, Json.Encrypt(new List<string> { "21", YaghutWebservice.SessionID }));

                    return false;
                }
            }
            catch (Exception _exc)
            {

                FillMessage(GetInternalError());
                return false;
            }

        }


        /// <summary>
        /// Loads details of one loan and keeps only the first record the server returns.
        /// </summary>
        public async Task<bool> RequestLoanInformation(string P_LoanNumber)
        {
            try
            {
                if (isNetConnection() == true)
                {

                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID; inputValue.CustomerCode = YaghutWebservice.CustomerCode;

                    inputValue.Lst_Value.Add(P_LoanNumber);


                    inputValue.Encrypt();


                    json = JsonConvert.SerializeObject(inputValue);
                    contentString = new StringContent(json, Encoding.UTF8, "application/json");

                    // This endpoint is on a different host from the other requests, and GetUri
                    // receives it like the rest.
                    var checkNetwork = await client.PostAsync(GetUri("https://api.bank.example/Service/Loan/LoanDetails"), contentString);


                    if (checkNetwork.IsSuccessStatusCode)
                    {
                        _data = await checkNetwork.Content.ReadAsStringAsync();

                        loanDetailsReturnVal = JsonConvert.DeserializeObject<ReturnValue<HLoanDetails>>(_data);

                        if (loanDetailsReturnVal.message.isError == false)
                        {
                            // First() throws when ModelClassList is empty, so a success reply with
                            // no records ends in the catch and returns false with an internal
                            // error.
                            App.hLoanDetails = loanDetailsReturnVal.ModelClassList.First();
                            return true;
                        }
                        else
                        {
                            //Session Expired
                            if (loanDetailsReturnVal.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;

                            }
                            // The server message is filled only on error; a successful load leaves
                            // the current message unchanged.
                            FillMessage(loanDetailsReturnVal.message);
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
                    ISendSms _sendSms = new AlteDor.Droid.Utility.Implementation.SendSms();
                    // The loan number follows the operation code and session ID, matching the
                    // single value sent online.
                    _sendSms.send(centerNumber, Json.Encrypt(new List<string> { "20", YaghutWebservice.SessionID, P_LoanNumber }));

                    return false;
                }
            }
            catch (Exception _exc)
            {

                // This is the same catch-all as in the other methods, and here it also covers the
                // empty-list case from First().
                FillMessage(GetInternalError());
                return false;
            }

        }


    }

}
