/*
 * Sends bill payments, loan transfers, user comments and cheque requests to the bank's mobile web
 * service, and records each outcome for the app. Each public method follows the same path. It
 * checks connectivity, clears and refills the shared inputValue with session values and a
 * positional list of arguments, encrypts and serializes it to JSON, and POSTs it with the shared
 * client. The reply is read into the shared _data field and deserialized to a ReturnValue, and its
 * message goes to FillMessage for the caller to show. The bool result says whether the operation
 * succeeded, and values later screens need are stored in static App fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Plugin.Connectivity;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using static AlteDor.ViewModels;
using TwinTechsLib;
using TwinTechsLib.Droid;


namespace AlteDor.Droid
{
    public partial class RestImplement : IRest
    {


        /// <summary>
        /// Pays a bill with card details. Returns true only when the server reports no error and
        /// sends back a non-empty enContent, which is kept in App.billRefNum. The seven strings
        /// reach the server in the fixed order of the Add calls below, so they are read by position
        /// rather than by name.
        /// </summary>
        public async Task<bool> PayBill(string expDate, string Pin2, string CVV2, string pan, string amount, string BillID, string billPaymentID)
        {
            try
            {
                // When there is no connection the method returns false without calling
                // FillMessage, so the message shown stays whatever the previous call set.
                if (isNetConnection())
                {
                    // inputValue is a field shared by every request method, so its list is cleared
                    // first. Without this, an earlier call's values would precede these ones and
                    // shift every position.
                    inputValue.Lst_Value.Clear();
                    // With no stored session, inputValue keeps the SessionID and CustomerCode it
                    // already holds from an earlier call, since nothing here resets them.
                    if (!string.IsNullOrEmpty(YaghutWebservice.SessionID))
                    {
                        inputValue.SessionID = YaghutWebservice.SessionID;
                        inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    }
                    //--------------اضافه کردن متغییر های دکمه-------------------
                    inputValue.Lst_Value.Add(expDate);
                    // The payload order is expDate, Pin2, CVV2, pan, amount, BillID,
                    // billPaymentID; reordering these calls changes what each position carries.
                    inputValue.Lst_Value.Add(Pin2);
                    inputValue.Lst_Value.Add(CVV2);
                    inputValue.Lst_Value.Add(pan);
                    inputValue.Lst_Value.Add(amount);
                    inputValue.Lst_Value.Add(BillID);
                    inputValue.Lst_Value.Add(billPaymentID);

                    // Encrypt runs after the list is complete and before serialization, so any
                    // value added after this line would be left out of the Encrypt step.
                    inputValue.Encrypt();
                    // There is no await between Clear and this line, so within one call the shared
                    // object is filled and serialized without yielding to other work.
                    string jsonValue = JsonConvert.SerializeObject(inputValue);
                    StringContent content = new StringContent(jsonValue, Encoding.UTF8, "application/json");

                    try
                    {
                        // The request body is the JSON of inputValue, sent as UTF-8
                        // application/json through the shared HttpClient to the address GetUri
                        // returns.
                        var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/SPG/Bill"), content);
                        // For a non-success status the body is not read, and the caller gets the
                        // generic error from GetInternalError instead of a server message.
                        if (response.IsSuccessStatusCode)
                        {
                            // _data is a class field, so the raw reply stays available after the
                            // method returns until the next request overwrites it.
                            _data = await response.Content.ReadAsStringAsync();
                            ReturnValue result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                            if (!result.message.isError)
                            {
                                // For example, isError false with enContent "" still ends in
                                // false, after FillMessage passes on the server's message.
                                if (!string.IsNullOrEmpty(result.message.enContent))
                                {
                                    // The reference number is stored before FillMessage runs, so
                                    // it is already in App.billRefNum when the message is handled.
                                    App.billRefNum = result.message.enContent;
                                    FillMessage(result.message);
                                    return true;
                                }

                                FillMessage(result.message);
                                return false;

                            }
                            else
                            {
                                FillMessage(result.message);
                                return false;
                            }
                        }
                        else
                        {
                            // Status failures and thrown exceptions produce the same internal
                            // error message, so the caller cannot tell them apart from the result.
                            FillMessage(GetInternalError());
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        // Covers network failures, unparseable JSON and a reply without a message
                        // object. Reading result.message.isError on a missing message throws and
                        // ends up here.
                        FillMessage(GetInternalError());
                        return false;
                    }


                }
                else
                {
                    return false;
                }

            }
            catch (Exception exp)
            {
                // The outer catch covers failures before the request is sent, such as in
                // isNetConnection, Encrypt or SerializeObject, and reports them like network
                // errors.
                FillMessage(GetInternalError());
                return false;
            }
        }




        /// <summary>
        /// Sends a loan-related transfer with card details. On a reply with no error and a
        /// non-empty enContent, it stores that content in App.NTLoanRefNum and returns true. The
        /// payload holds eleven values: the ten parameters in signature order, then a fixed
        /// "false".
        /// </summary>
        public async Task<bool> NTLoan(string expDate, string Pin2, string CVV2, string pan, string amount, string destinationDeposit, string IsNormalTransfer, string Email, string PhoneNumber, string LoanNumber)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    if (!string.IsNullOrEmpty(YaghutWebservice.SessionID))
                    {
                        inputValue.SessionID = YaghutWebservice.SessionID;
                        inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    }
                    //--------------اضافه کردن متغییر های دکمه-------------------
                    inputValue.Lst_Value.Add(expDate);
                    inputValue.Lst_Value.Add(Pin2);
                    inputValue.Lst_Value.Add(CVV2);
                    inputValue.Lst_Value.Add(pan);
                    inputValue.Lst_Value.Add(amount);
                    inputValue.Lst_Value.Add(destinationDeposit);
                    inputValue.Lst_Value.Add(IsNormalTransfer);
                    inputValue.Lst_Value.Add(Email);
                    inputValue.Lst_Value.Add(PhoneNumber);
                    // LoanNumber is the tenth value and the literal added after it is the
                    // eleventh, so inserting a new value before the literal moves it to a
                    // different position.
                    inputValue.Lst_Value.Add(LoanNumber);
                    //--------------IsDotcid-------------------
                    inputValue.Lst_Value.Add("false");

                    inputValue.Encrypt();
                    string jsonValue = JsonConvert.SerializeObject(inputValue);
                    StringContent content = new StringContent(jsonValue, Encoding.UTF8, "application/json");

                    try
                    {
                        // Response handling matches PayBill except for where the reference is
                        // stored. An error reply here does not check code 1100 or clear the
                        // session.
                        var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/SPG/NTLoan"), content);
                        if (response.IsSuccessStatusCode)
                        {
                            _data = await response.Content.ReadAsStringAsync();
                            ReturnValue result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                            if (!result.message.isError)
                            {
                                if (!string.IsNullOrEmpty(result.message.enContent))
                                {
                                    App.NTLoanRefNum = result.message.enContent;
                                    FillMessage(result.message);
                                    return true;
                                }

                                FillMessage(result.message);
                                return false;

                            }
                            else
                            {
                                FillMessage(result.message);
                                return false;
                            }
                        }
                        else
                        {
                            FillMessage(GetInternalError());
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        // Any exception after the payload is built, including a reply whose JSON
                        // cannot be read, ends here with the generic error and false.
                        FillMessage(GetInternalError());
                        return false;
                    }


                }
                else
                {
                    // Offline returns false with no FillMessage call, as in PayBill.
                    return false;
                }

            }
            catch (Exception exp)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }




        /// <summary>
        /// Sends a comment as two positional values, Type then Description. Returns true only when
        /// the reply has no error and a non-empty enContent.
        /// </summary>
        public async Task<bool> SendComment(string Type, string Description)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    if (!string.IsNullOrEmpty(YaghutWebservice.SessionID))
                    {
                        inputValue.SessionID = YaghutWebservice.SessionID;
                        inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    }
                    //--------------اضافه کردن متغییر های دکمه-------------------
                    inputValue.Lst_Value.Add(Type);
                    inputValue.Lst_Value.Add(Description);


                    inputValue.Encrypt();
                    string jsonValue = JsonConvert.SerializeObject(inputValue);
                    StringContent content = new StringContent(jsonValue, Encoding.UTF8, "application/json");

                    try
                    {
                        var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Comment/Send"), content);
                        if (response.IsSuccessStatusCode)
                        {
                            _data = await response.Content.ReadAsStringAsync();
                            ReturnValue result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                            if (!result.message.isError)
                            {
                                if (!string.IsNullOrEmpty(result.message.enContent))
                                {
                                    // The returned enContent goes to App.billRefNum, the same
                                    // field PayBill sets, so a comment reply replaces any bill
                                    // reference stored before it.
                                    App.billRefNum = result.message.enContent;
                                    FillMessage(result.message);
                                    return true;
                                }

                                FillMessage(result.message);
                                return false;

                            }
                            else
                            {
                                // Message code 1100 clears the stored CustomerCode and SessionID
                                // and sets LoginStatus to false before the message is shown. Any
                                // other error code leaves the session as it is.
                                if (result.message.messageCode == 1100)
                                {
                                    // Empty strings here make the IsNullOrEmpty checks in PayBill,
                                    // NTLoan and SendComment skip the session copy on later calls.
                                    YaghutWebservice.CustomerCode = string.Empty;
                                    YaghutWebservice.SessionID = string.Empty;
                                    appViewModel.LoginStatus = false;
                                }
                                FillMessage(result.message);
                                return false;
                            }
                        }
                        else
                        {
                            FillMessage(GetInternalError());
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }


                }
                else
                {
                    return false;
                }

            }
            catch (Exception exp)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }


        /// <summary>
        /// Fetches the checkbooks for one deposit number and stores the list in App.checkList.
        /// Unlike the first three methods, it copies SessionID and CustomerCode into inputValue
        /// without a check, so an empty session is sent as empty values.
        /// </summary>
        public async Task<bool> GetCheckbookList(string DepositNumber)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    // The deposit number is the only positional value in this payload.
                    inputValue.Lst_Value.Add(DepositNumber);

                    inputValue.Encrypt();
                    string jsonValue = JsonConvert.SerializeObject(inputValue);
                    StringContent content = new StringContent(jsonValue, Encoding.UTF8, "application/json");

                    try
                    {
                        var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Cheque/List"), content);
                        if (response.IsSuccessStatusCode)
                        {
                            _data = await response.Content.ReadAsStringAsync();
                            // The generic ReturnValue carries a ModelClassList of CheckList items
                            // alongside the message, and both come from the same reply.
                            ReturnValue<AlteDor.DTO.HelperDTO.CheckList> result = JsonConvert.DeserializeObject<ReturnValue<AlteDor.DTO.HelperDTO.CheckList>>(_data);
                            if (!result.message.isError)
                            {
                                // The list is stored as the server returned it, and true is
                                // returned whenever isError is false, so an empty or missing list
                                // still counts as success.
                                App.checkList = result.ModelClassList;
                                FillMessage(result.message);
                                return true;
                            }
                            else
                            {
                                // The same 1100 handling as SendComment runs here, so a failed
                                // list request can also log the user out.
                                if (result.message.messageCode == 1100)
                                {
                                    YaghutWebservice.CustomerCode = string.Empty;
                                    YaghutWebservice.SessionID = string.Empty;
                                    appViewModel.LoginStatus = false;
                                }
                                FillMessage(result.message);
                                return false;
                            }
                        }
                        else
                        {
                            FillMessage(GetInternalError());
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }


                }
                else
                {
                    return false;
                }

            }
            catch (Exception exp)
            {
                FillMessage(GetInternalError());
                return false;
            }

        }


        /// <summary>
        /// Fetches the cheques of one checkbook, sending Depositnumber then Checkbooknumber, and on
        /// success stores them in App.Cheques.
        /// </summary>
        public async Task<bool> GetCheque(string Depositnumber, string Checkbooknumber)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(Depositnumber);
                    inputValue.Lst_Value.Add(Checkbooknumber);

                    inputValue.Encrypt();
                    string jsonValue = JsonConvert.SerializeObject(inputValue);
                    StringContent content = new StringContent(jsonValue, Encoding.UTF8, "application/json");

                    try
                    {
                        var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Cheque/Cheque"), content);
                        if (response.IsSuccessStatusCode)
                        {
                            _data = await response.Content.ReadAsStringAsync();
                            ReturnValue<AlteDor.DTO.HelperDTO.Cheque> result = JsonConvert.DeserializeObject<ReturnValue<AlteDor.DTO.HelperDTO.Cheque>>(_data);
                            if (!result.message.isError)
                            {
                                // App.Cheques is replaced, not merged, so it holds only the
                                // cheques of the most recently requested checkbook.
                                App.Cheques = result.ModelClassList;
                                FillMessage(result.message);
                                return true;
                            }
                            else
                            {
                                if (result.message.messageCode == 1100)
                                {
                                    YaghutWebservice.CustomerCode = string.Empty;
                                    YaghutWebservice.SessionID = string.Empty;
                                    appViewModel.LoginStatus = false;
                                }
                                FillMessage(result.message);
                                return false;
                            }
                        }
                        else
                        {
                            FillMessage(GetInternalError());
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }


                }
                else
                {
                    return false;
                }

            }
            catch (Exception exp)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }


        /// <summary>
        /// Sends a block-status change for one cheque as three positional values: deposit number,
        /// cheque number and reason.
        /// </summary>
        public async Task<bool> ChangeBlock(string Depositnumber, string Chequenumber, string Blockcheckreason)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(Depositnumber);
                    inputValue.Lst_Value.Add(Chequenumber);
                    inputValue.Lst_Value.Add(Blockcheckreason);

                    inputValue.Encrypt();
                    string jsonValue = JsonConvert.SerializeObject(inputValue);
                    StringContent content = new StringContent(jsonValue, Encoding.UTF8, "application/json");

                    try
                    {
                        var response = await client.PostAsync(GetUri("https://mobilebank.bank.example/Belroro/Cheque/ChangeBlock"), content);
                        if (response.IsSuccessStatusCode)
                        {
                            _data = await response.Content.ReadAsStringAsync();
                            // Only the message is read from this reply; there is no reference
                            // number or list to store.
                            ReturnValue result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                            if (!result.message.isError)
                            {
                                // Success here depends on isError alone, with no enContent check
                                // as in PayBill, NTLoan or SendComment.
                                FillMessage(result.message);
                                return true;
                            }
                            else
                            {
                                if (result.message.messageCode == 1100)
                                {
                                    YaghutWebservice.CustomerCode = string.Empty;
                                    YaghutWebservice.SessionID = string.Empty;
                                    appViewModel.LoginStatus = false;
                                }
                                FillMessage(result.message);
                                return false;
                            }
                        }
                        else
                        {
                            // A non-success status leaves the stored session untouched, since the
                            // 1100 check applies only to a parsed error reply.
                            FillMessage(GetInternalError());
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }


                }
                else
                {
                    return false;
                }

            }
            catch (Exception exp)
            {
                // As in the other methods, an exception from any step outside the inner try
                // becomes the generic error and a false result.
                FillMessage(GetInternalError());
                return false;
            }
        }
    }
}
