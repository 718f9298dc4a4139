/*
 * Calls the bank's REST service to load charities and table versions, pay a charity, buy a PIN,
 * look up a transaction and register a phone number. Every method first checks isNetConnection,
 * then sends a GET or POST through the shared client. A successful reply's raw text goes into
 * _data and is deserialized into a ReturnValue, whose message decides between true and false.
 * Results go into shared state: the Charities store, App's static fields, or a message for the
 * caller through FillMessage. In all but the two registration calls, server code 1100 empties
 * YaghutWebservice's session fields and sets LoginStatus to false, so later session calls send
 * empty values until they are set again.
 */
using Acr.UserDialogs;
using AlteDor.BLL;
using AlteDor.Droid.Utility.Implementation;
using AlteDor.DTO;
using Ano4Crypt;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace AlteDor.Droid
{
    public partial class RestImplement : IRest
    {
        /// <summary>
        /// Downloads the charity list and, when the server reports no error, hands the whole
        /// ModelClassList to Charity_UpdateAll; with no connection it returns false without setting
        /// any message.
        /// </summary>
        public async Task<bool> getCharityList()
        {
            try
            {
                if (isNetConnection())
                {
                    string Url = "https://mobilebank.example/Belroro/charity";
                    HttpResponseMessage resp = await client.GetAsync(GetUri(Url));
                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue<Charity>>(_data);
                        // A reply whose message is null throws here and ends in the catch block as
                        // an internal error.
                        if(result.message.isError==false)
                        {
                            // Charities is disposable; the using block releases it as soon as the
                            // update returns, before true is reported.
                            using (Charities ch = new Charities())
                            {
                                ch.Charity_UpdateAll(result.ModelClassList);
                            }
                            return true;
                        }
                        else
                        {
                            // Code 1100 logs the user out locally: both session fields are emptied
                            // and LoginStatus is set false before the server message is passed on.
                            if (result.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
                            }
                            FillMessage(result.message);
                            return false;
                        }
                    }

                    else
                    {
                        // A non-success HTTP status gets a generic internal error message; the
                        // response body is not read.
                        FillMessage(GetInternalError());
                        return false;
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the network, JSON parsing or a null message, is
                // reported the same way, so callers only ever see true or false.
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Fetches the server's table versions and keeps the list in App.hVersion; the locally
        /// stored versions are read from the Versions store after the request completes.
        /// </summary>
        public async Task<bool>  getAlteDorTableVersion()
        {
            try
            {
                if (isNetConnection())
                {
                    string Url = "https://mobilebank.example/Belroro/TableVersion";
                    HttpResponseMessage resp = await client.GetAsync(GetUri(Url));
                    List<AlteDor.DTO.Version> lst = new List<DTO.Version>();
                    using (var V = new AlteDor.BLL.Versions())
                    {
                        lst = V.Version_SelectAll();
                    }
                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue<AlteDor.DTO.Version>>(_data);
                        if (result.message.isError == false)
                        {
                            // The whole server list replaces App.hVersion; nothing is written to
                            // the local Versions store here.
                            App.hVersion = result.ModelClassList;
                            return true;
                        }
                        else
                        {
                            if (result.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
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
                else return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }

        }

        /// <summary>
        /// Pays a charity by sending Code, Amount and DepositNumber, in that order, inside the
        /// shared inputValue; the server's message is set on both success and error.
        /// </summary>
        public async Task<bool> SignCharity(string Code, string Amount, string DepositNumber)
        {
            try
            {
                if (isNetConnection())
                {
                    // inputValue is a shared field, so clearing Lst_Value first stops values from
                    // an earlier request from being sent again.
                    inputValue.Lst_Value.Clear();
                    // Session ID and customer code are copied from YaghutWebservice on every call,
                    // so after a code 1100 reply they go out as empty strings.
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(Code);
                    inputValue.Lst_Value.Add(Amount);
                    inputValue.Lst_Value.Add(DepositNumber);
                    // Encrypt runs after all three values are added and before serialization;
                    // values added after this call would not go through it.
                    inputValue.Encrypt();
                    var jsonString = JsonConvert.SerializeObject(inputValue);
                    var httpContent = new StringContent(jsonString, Encoding.UTF8, "application/json");

                    HttpResponseMessage resp = await client.PostAsync(GetUri("https://mobilebank.example/Belroro/Charity/PayCharity"), httpContent);

                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                        if (result.message.isError == false)
                        {
                            // On success the server's message is still passed to FillMessage, so
                            // the caller can show its confirmation text.
                            FillMessage(result.message);
                            return true;
                        }
                        else
                        {
                            if (result.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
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
                else return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
        /// <summary>
        /// Uses the same request shape as SignCharity with SimCardCharge, Number and SourceDeposit
        /// in that order; a successful reply's single ModelClass is stored in App.hSimChargeInfo.
        /// </summary>
        public async Task<bool> BuyBelroroPin(string SimCardCharge, string Number, string SourceDeposit)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.CustomerCode = YaghutWebservice.CustomerCode;
                    inputValue.Lst_Value.Add(SimCardCharge);
                    inputValue.Lst_Value.Add(Number);
                    inputValue.Lst_Value.Add(SourceDeposit);
                    inputValue.Encrypt();
                    var jsonString = JsonConvert.SerializeObject(inputValue);
                    var httpContent = new StringContent(jsonString, Encoding.UTF8, "application/json");

                    HttpResponseMessage resp = await client.PostAsync(GetUri("https://mobilebank.example/Belroro/SimCardCharge/Buy_BelroroPin"), httpContent);

                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue<SimChargeInfo>>(_data);
                        if (result.message.isError == false)
                        {
                            App.hSimChargeInfo = result.ModelClass;
                            FillMessage(result.message);
                            return true;
                        }
                        else
                        {
                            if (result.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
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
                else return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }

        }

        /// <summary>
        /// Looks up a transaction by appending CustomerCode to the URL path; an empty customer
        /// code, as left by a 1100 logout, gives a path ending in a slash.
        /// </summary>
        public async Task<bool> GetCalsalinTransaction()
        {
            try
            {
                if (isNetConnection())
                {
                    string Url = "https://mobilebank.example/Belroro/Calsalin/Transaction/" + YaghutWebservice.CustomerCode;
                    HttpResponseMessage resp = await client.GetAsync(GetUri(Url));
                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue<Transaction>>(_data);
                        // Success also needs a non-empty RefNumber; a reply with no error but an
                        // empty RefNumber takes the else branch and returns false with the server
                        // message. A null ModelClass throws here and ends in the catch block.
                        if (result.message.isError == false && !string.IsNullOrEmpty(result.ModelClass.RefNumber))
                        {
                            App.hTransaction = result.ModelClass;
                            return true;
                        }
                        else
                        {
                            if (result.message.messageCode == 1100)
                            {
                                YaghutWebservice.CustomerCode = string.Empty;
                                YaghutWebservice.SessionID = string.Empty;
                                ViewModels.appViewModel.LoginStatus = false;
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
                // Unlike the other methods, a missing connection falls through to here. The list
                // {"21", SessionID} is passed through Json.Encrypt and sent by SMS to
                // centerNumber. The method still returns false because no transaction arrives in
                // this call.
                SendSms sms = new SendSms();
                sms.send(centerNumber, Json.Encrypt(new List<string> { "21", YaghutWebservice.SessionID }));
                return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Starts phone registration by posting the number as form data. No session or customer
        /// code is sent, and code 1100 gets no special handling here.
        /// </summary>
        public async Task<bool> RegisterbyMCI(string Phonenumber)
        {
            try
            {
                if (isNetConnection())
                {
                    var values = new Dictionary<string, string>{{ "Phone", Phonenumber } };
                    var content = new FormUrlEncodedContent(values);
                    // FormUrlEncodedContent escapes the value, so a leading + in the number is
                    // sent as %2B in the body.
                    HttpResponseMessage resp = await client.PostAsync(GetUri("https://203.0.113.10/register/register"), content);

                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                        if (result.message.isError == false)
                        {
                            FillMessage(result.message);
                            return true;
                        }
                        // Error replies reach FillMessage just as successes do; only the return
                        // value differs.
                        FillMessage(result.message);
                        return false;
                    }

                    else
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Posts the phone number and code as form fields Phone and Code to the confirm endpoint,
        /// on the same host as RegisterbyMCI, and handles replies the same way.
        /// </summary>
        public async Task<bool> ConfirmMCI(string Phonenumber, string code)
        {
            try
            {
                if (isNetConnection())
                {
                    var values = new Dictionary<string, string> { { "Phone", Phonenumber }, { "Code", code } };
                    var content = new FormUrlEncodedContent(values);
                    HttpResponseMessage resp = await client.PostAsync(GetUri("https://203.0.113.10/register/confirm"), content);

                    if (resp.IsSuccessStatusCode)
                    {
                        _data = await resp.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                        if (result.message.isError == false)
                        {
                            FillMessage(result.message);
                            return true;
                        }
                        FillMessage(result.message);
                        return false;
                    }

                    else
                    {
                        FillMessage(GetInternalError());
                        return false;
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
    }
}
