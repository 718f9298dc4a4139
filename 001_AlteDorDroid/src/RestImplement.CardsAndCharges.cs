/*
 * Implements the card, interest-rate and charge-payment calls of IRest against the remote service,
 * with each method returning true only when the call fully succeeds. Each method first checks the
 * connection, then sends a request through the shared client and keeps the raw reply body in
 * _data. It deserializes that body into a ReturnValue and writes any result into static App
 * fields. Failures reach the user through FillMessage. Except for ConfirmVerificationCode and
 * GetInterestRate, the methods build their body in the shared inputValue, so two calls running at
 * once would write into the same object.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using AlteDor;
using Android.Content;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using TwinTechsLib;
using AlteDor.DTO.HelperDTO;

namespace AlteDor.Droid
{
    public partial class RestImplement : IRest
    {

        /// <summary>
        /// Posts the phone number and code as form fields rather than through inputValue, so no
        /// session or encryption is involved. Success depends on the server's isError flag, and the
        /// server's message goes to FillMessage in both outcomes.
        /// </summary>
        public async Task<bool> ConfirmVerificationCode(string Phonenumber, string code)
        {
            try
            {
                // Offline returns false without calling FillMessage, so the caller sees no new
                // message.
                if (isNetConnection())
                {
                    Dictionary<string, string> values = new Dictionary<string, string>
                    {
                        {"phone", Phonenumber},
                        {"code",code}
                    };
                    FormUrlEncodedContent content = new FormUrlEncodedContent(values);

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://203.0.113.10/register/confirmcode"), content);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();
                        // The non-generic ReturnValue is read here only for its message.
                        ReturnValue returnValue = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        // An HTTP-success reply can still fail: if isError is true, the method
                        // returns false.
                        if (!returnValue.message.isError)
                        {
                            FillMessage(returnValue.message);
                            return true;

                        }
                        else
                        {
                            FillMessage(returnValue.message);
                            return false;
                        }
                    }
                    else
                    {
                        // A non-success HTTP status is replaced by the generic internal error, and
                        // the server's body is not read.
                        FillMessage(GetInternalError());
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends here as the internal error. That includes a parse failure or
                // a reply whose message is null.
                FillMessage(GetInternalError());
                return false;
            }
        }
        

        /// <summary>
        /// Sends only the session and customer code, and keeps just the cards whose status contains
        /// "OK". On success, those cards replace App.sCards.
        /// </summary>
        public async Task<bool> GetCards()
        {
            try
            {
                if (isNetConnection())
                {
                    // inputValue is reused across calls, so clearing it drops values left by
                    // earlier calls. Without this, the six top-up values would ride along here.
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    // Encrypt runs after every field is set and before serialization, so the JSON
                    // carries the encrypted form.
                    inputValue.Encrypt();

                    string sJSON = JsonConvert.SerializeObject(inputValue);

                    StringContent httpContent = new StringContent(sJSON, System.Text.Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bankservice.example/mobile/Card/List"), httpContent);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();
                        ReturnValue<SCard> returnValue = JsonConvert.DeserializeObject<ReturnValue<SCard>>(_data);

                        if (!returnValue.message.isError)
                        {
                            List<SCard> tempSCards = new List<SCard>();

                            // Contains is an ordinal, case-sensitive substring test. "OK" matches
                            // "CARD_OK" but not "ok". A null CardStatus or ModelClassList throws
                            // and is caught below.
                            for (int i=0;i < returnValue.ModelClassList.Count();i++)
                            {
                                if (returnValue.ModelClassList[i].CardStatus.Contains("OK"))
                                {
                                    tempSCards.Add(returnValue.ModelClassList[i]);
                                }
                            }
                            // App.sCards is replaced only on this path. On errors the previous
                            // list stays, and if no card qualifies it becomes an empty list.
                            App.sCards = tempSCards;

                            return true;

                        }
                        else
                        {
                            // Message code 1100 wipes the stored session and sets LoginStatus to
                            // false. Later calls then send an empty SessionID and CustomerCode.
                            if (returnValue.message.messageCode== 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(returnValue.message);
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                // Offline, HTTP failure and server-reported errors all fall through to false. Only
                // the offline case sets no message.
                return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// Issues a plain GET with no session data, so it does not touch inputValue and has no 1100
        /// handling. Success sets App.iRate without calling FillMessage.
        /// </summary>
        public async Task<bool> GetInterestRate()
        {
            try
            {
                if (isNetConnection())
                {
                    string url = @"https://api.bankservice.example/mobile/InterestRate";
                    HttpResponseMessage response = await client.GetAsync(GetUri(url));
                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();
                        ReturnValue<sInterestRate> returnValue = JsonConvert.DeserializeObject<ReturnValue<sInterestRate>>(_data);

                        if (!returnValue.message.isError)
                        {
                            // Rates are sorted ascending by Code, so codes 3, 1, 2 arrive in
                            // App.iRate as 1, 2, 3. OrderBy is stable, so equal codes keep the
                            // server's order.
                            App.iRate = returnValue.ModelClassList.OrderBy(o => o.Code).ToList() ;

                            return true;

                        }
                        else
                        {
                            FillMessage(returnValue.message);
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Sends the same session-only body as GetCards to a different endpoint. It stores the
        /// returned list in App.SimChargeTypeList unfiltered and unsorted.
        /// </summary>
        public async Task<bool> GetSimChargeType()
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Encrypt();

                    string sJSON = JsonConvert.SerializeObject(inputValue);



                    StringContent httpContent = new StringContent(sJSON, System.Text.Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bankservice.example/mobile/Payment/Service"), httpContent);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();
                        ReturnValue<SimChargeType> returnValue = JsonConvert.DeserializeObject<ReturnValue<SimChargeType>>(_data);

                        if (!returnValue.message.isError)
                        {
                            App.SimChargeTypeList = returnValue.ModelClassList;
                            // Unlike GetCards, the server's message is passed to FillMessage on
                            // success as well.
                            FillMessage(returnValue.message);

                            return true;

                        }
                        else
                        {
                            // Handled the same way as in GetCards: the session is cleared and the
                            // app is marked logged out.
                            if (returnValue.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(returnValue.message);
                        }
                    }
                    else
                    {

                        FillMessage(GetInternalError());

                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Sends six positional values in the order expDate, Pin2, CVV2, pan, amount, number.
        /// Lst_Value carries no names, so changing the order of these Adds changes which value sits
        /// in each slot.
        /// </summary>
        public async Task<bool> SimChargeTopup(String expDate, String Pin2, String CVV2, String pan, String amount, String number)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(expDate);
                    inputValue.Lst_Value.Add(Pin2);
                    inputValue.Lst_Value.Add(CVV2);
                    inputValue.Lst_Value.Add(pan);
                    inputValue.Lst_Value.Add(amount);
                    inputValue.Lst_Value.Add(number);
                    // Encryption must follow the last Add, or the later values would be serialized
                    // unencrypted.
                    inputValue.Encrypt();

                    string sJSON = JsonConvert.SerializeObject(inputValue);



                    StringContent httpContent = new StringContent(sJSON, System.Text.Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bankservice.example/mobile/SPG/TopUp"), httpContent);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();
                        ReturnValue returnValue = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (!returnValue.message.isError)
                        {

                            // A non-error reply counts as success only if enContent is non-empty.
                            // That value is kept as the top-up reference in App.topUpRefNum.
                            if (!string.IsNullOrEmpty(returnValue.message.enContent))
                            {
                                App.topUpRefNum = returnValue.message.enContent;
                                FillMessage(returnValue.message);
                                return true;
                            }
                            else
                            {
                                // With an empty enContent the method returns false and leaves
                                // App.topUpRefNum unchanged from any earlier top-up.
                                FillMessage(returnValue.message);
                                return false;
                            }

                        }
                        else
                        {
                            if (returnValue.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(returnValue.message);
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Uses a different slot order from SimChargeTopup: CVV2, pan, Pin2, expDate, serviceID.
        /// The same arguments cannot be reused in SimChargeTopup's order. serviceID is sent exactly
        /// as given.
        /// </summary>
        public async Task<bool> PinChargeTopup(String expDate, String Pin2, String CVV2, String pan, String serviceID)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(CVV2);
                    inputValue.Lst_Value.Add(pan);
                    inputValue.Lst_Value.Add(Pin2);
                    inputValue.Lst_Value.Add(expDate);
                    inputValue.Lst_Value.Add(serviceID);
                   
                    inputValue.Encrypt();

                    string sJSON = JsonConvert.SerializeObject(inputValue);



                    StringContent httpContent = new StringContent(sJSON, System.Text.Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bankservice.example/mobile/Payment/Payment"), httpContent);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();
                        ReturnValue returnValue = JsonConvert.DeserializeObject<ReturnValue>(_data);

                        if (!returnValue.message.isError)
                        {
                            // As with SimChargeTopup, a non-empty enContent is required, and it
                            // becomes App.pinChargeRefNum. An empty one returns false and keeps
                            // the previous reference.
                            if (!string.IsNullOrEmpty(returnValue.message.enContent))
                            {
                                App.pinChargeRefNum = returnValue.message.enContent;
                                FillMessage(returnValue.message);
                                return true;
                            }
                            else
                            {
                                FillMessage(returnValue.message);
                                return false;
                            }
                        }
                        else
                        {
                            // Code 1100 clears the session here too, before the server's message
                            // is passed on.
                            if (returnValue.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(returnValue.message);
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from the request, parsing or a null message all become the internal
                // error with a false result.
                FillMessage(GetInternalError());
                return false;
            }
        }
    }
}
