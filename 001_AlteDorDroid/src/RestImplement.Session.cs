/*
 * Handles device registration, device logging, login, pre-registration and generic transaction
 * posts to the banking service. Registration and login fill the shared userIO object with the
 * credentials and device data (phone number, IMEI, battery level, IP, local time), encrypt it and
 * post it; the other calls put their values into the shared inputValue list. Successful replies
 * set YaghutWebservice's static session state and appViewModel fields, which the card, loan and
 * statement requests then read, so registration or login has to come first. Offline, most methods
 * send an encrypted SMS to centerNumber and return false; PreRegistrationAsync just returns false.
 */
namespace AlteDor.Droid
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Ano4Crypt;
	using static AlteDor.ViewModels;
	using System.Net.Http;
	using Newtonsoft.Json;
	using System.Text.RegularExpressions;
	using AlteDor.Droid.Utility.Implementation;

	public partial class RestImplement : IRest
	{

        /// <summary>
        /// RegisterMobile
        /// </summary>
        /// <param name="P_UserName"></param>
        /// <param name="P_Password"></param>
        /// <returns></returns>
        public async Task<bool> RegisterMobileAsync(string P_UserName, string P_Password)
        {
            // Returns true only when the online call succeeds and the reply carries no error;
            // every other path, including the SMS fallback, ends in false.
            try
            {

                if (isNetConnection())
                {
                    // The user name goes into CustomerCode and the password into AppSignature;
                    // userIO is shared, so each field sent is assigned again here.
                    userIO.CustomerCode = P_UserName;
                    userIO.AppSignature = P_Password;
                    userIO.SendSmsMessage = T_SendMessageSetting.YES;
                    // The phone number comes from the platform ISMSReciever service resolved
                    // through Xamarin.Forms DependencyService; the GPS coordinates are sent as
                    // fixed "0" strings and the battery level as its string form.
                    userIO.PhoneNumber = DependencyService.Get<ISMSReciever>().PhoneNumber();
                    userIO.Imei = App.mDeviceIMEI;
                    userIO.Token = App.mDeviceToken;
                    userIO.Voltage = App.mBatteryLevel.ToString();
                    userIO.SerialNumber = string.Empty;
                    userIO.Ip = GetIp();
                    userIO.LocalDateTime = DateTime.Now;
                    userIO.GpsLat = "0";
                    userIO.GpsLong = "0";
                    // Encrypt runs after all fields are set, so the serialized JSON holds the
                    // encrypted values.
                    userIO.Encrypt();
                    var _token = JsonConvert.SerializeObject(userIO);

                    StringContent content = new System.Net.Http.StringContent(_token, Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bank.example/Service/Session/RegistrationMobileDevice"), content);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();

                        ReturnValue<HRegisterMobile> result = JsonConvert.DeserializeObject<ReturnValue<HRegisterMobile>>(_data);
                        if (result.message.isError)
                        {
                            FillMessage(result.message);
                        }
                        else
                        {
                            // The session ID set here is what the card, loan and statement
                            // requests later send as inputValue.SessionID.
                            YaghutWebservice.SessionID = result.ModelClass.SessionID;

                            List<string> lstMessage = new List<string>();
                            // ResourceMessage fills lstMessage through the ref parameter from the
                            // reply's Lst_Message; the filled list then replaces
                            // appViewModel.Lst_Message.
                            ReturnValue<HResourceMessage>.ResourceMessage(result.ModelClass.Lst_Message, ref lstMessage);

                            appViewModel.Lst_Message = lstMessage;


                            // The center numbers and card object list from the reply are kept in
                            // static YaghutWebservice fields for later use.
                            YaghutWebservice.CenterNumber = result.ModelClass.CenterNumber;

                            YaghutWebservice.CheckCenterNumber = result.ModelClass.CheckCenterNumber;
                            YaghutWebservice.ListCardObject = result.ModelClass.ListCardObject;


                            try
                            {

                                string ip = GetIp();
                            }
                            catch
                            {

                            }

                            return true;
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                else
                {
                    // Offline, the same userIO fields are filled except Ip, which stays empty here
                    // while the online branch calls GetIp.
                    SendSms smsSender = new SendSms();
                    userIO.CustomerCode = P_UserName;
                    userIO.AppSignature = P_Password;
                    userIO.SendSmsMessage = T_SendMessageSetting.YES;
                    userIO.PhoneNumber = DependencyService.Get<ISMSReciever>().PhoneNumber();
                    userIO.Imei = App.mDeviceIMEI;
                    userIO.Token = App.mDeviceToken;
                    userIO.Voltage = App.mBatteryLevel.ToString();
                    userIO.SerialNumber = string.Empty;
                    userIO.Ip = "";
                    userIO.LocalDateTime = DateTime.Now;
                    userIO.GpsLat = "0";
                    userIO.GpsLong = "0";
                    userIO.Encrypt();
                    var _token = JsonConvert.SerializeObject(userIO);
                   

                    // The SMS body is a list of a leading code and the already-encrypted userIO
                    // JSON, and that whole list is encrypted again by Json.Encrypt before sending.
                    List<string> _lst = new List<string>();
                    _lst.Add("8");
                    _lst.Add(_token);
                    smsSender.send(centerNumber, Json.Encrypt(_lst));
                }
                return false;
            }
            catch (Exception e)
            {
                FillMessage(GetInternalError());

                return false;
            }




        }
        /// <summary>
        /// Posts a log entry whose values are the identify value followed by info, and on success
        /// refreshes the resource messages and center numbers; the session ID is left as it was.
        /// </summary>
        public async Task<bool> LogMobileAsync(string info,string sessionID, T_LogIdentify identify)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.Lst_Value.Add(identify);
                    inputValue.Lst_Value.Add(info);
                    inputValue.Encrypt();
                    var _log = JsonConvert.SerializeObject(inputValue);

                    StringContent content = new System.Net.Http.StringContent(_log, Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bank.example/Service/Session/LogMobileDevice"), content);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();

                        // The reply is read in the same HRegisterMobile shape as registration, but
                        // only Lst_Message, CenterNumber and CheckCenterNumber are copied from it.
                        ReturnValue<HRegisterMobile> result = JsonConvert.DeserializeObject<ReturnValue<HRegisterMobile>>(_data);
                        if (result.message.isError)
                        {
                            FillMessage(result.message);
                        }
                        else
                        {

                            List<string> lstMessage = new List<string>();
                            ReturnValue<HResourceMessage>.ResourceMessage(result.ModelClass.Lst_Message, ref lstMessage);

                            appViewModel.Lst_Message = lstMessage;


                            YaghutWebservice.CenterNumber = result.ModelClass.CenterNumber;

                            YaghutWebservice.CheckCenterNumber = result.ModelClass.CheckCenterNumber;
                            try
                            {
                                    return true;
                            }
                            catch { }
                            return true;
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                else
                {
                    // Offline, the stored customer code and session ID fill the CustomerCode and
                    // AppSignature slots that registration and login use for the user name and
                    // password.
                    SendSms smsSender = new SendSms();
                    userIO.CustomerCode = YaghutWebservice.CustomerCode;
                    userIO.AppSignature = YaghutWebservice.SessionID;
                    userIO.SendSmsMessage = T_SendMessageSetting.YES;
                    userIO.PhoneNumber = DependencyService.Get<ISMSReciever>().PhoneNumber();
                    userIO.Imei = App.mDeviceIMEI;
                    userIO.Token = App.mDeviceToken;
                    userIO.Voltage = App.mBatteryLevel.ToString();
                    userIO.SerialNumber = string.Empty;
                    userIO.Ip = "";
                    userIO.LocalDateTime = DateTime.Now;
                    userIO.GpsLat = "0";
                    userIO.GpsLong = "0";
                    userIO.Encrypt();
                    var _log = JsonConvert.SerializeObject(userIO);


                    List<string> _lst = new List<string>();
                    _lst.Add("9");
                    _lst.Add(_log);
                    // The SMS list is a leading code, the serialized userIO and identify's
                    // GetHashCode as a string.
                    _lst.Add(identify.GetHashCode().ToString());
                    smsSender.send(centerNumber, Json.Encrypt(_lst));
                }
                return false;
            }
            catch (Exception e)
            {
                FillMessage(GetInternalError());

                return false;
            }
        }

        /// <summary>
        /// Logs in and fills the customer profile. The reply here is a plain JSON array of strings,
        /// not a ReturnValue, so each field is read by position.
        /// </summary>
        public async Task<bool> loginAsync(string P_UserName, string P_Password, List<string> List)
        {
            try
            {
				if (isNetConnection ()) {
					userIO.CustomerCode = P_UserName;
					userIO.AppSignature = P_Password;
					userIO.SendSmsMessage = T_SendMessageSetting.YES;
					userIO.PhoneNumber = DependencyService.Get<ISMSReciever> ().PhoneNumber ();
					userIO.Imei = App.mDeviceIMEI;

					userIO.Voltage = App.mBatteryLevel.ToString ();
					userIO.SerialNumber = string.Empty;
					userIO.Ip = GetIp ();
					userIO.LocalDateTime = DateTime.Now;
					userIO.GpsLat = "0";
					userIO.GpsLong = "0";
					userIO.Encrypt ();
					var _login = JsonConvert.SerializeObject (userIO);

					StringContent content = new System.Net.Http.StringContent (_login, Encoding.UTF8, "application/json");

					HttpResponseMessage response = await client.PostAsync (GetUri ("https://api.bank.example/Service/Session/Login"), content);

					if (response.IsSuccessStatusCode) {
						_data = await response.Content.ReadAsStringAsync ();

						// Positions used below: 0 status flags, 1 session ID, 2 first name, 3 last
						// name, 5 register date, 6 card number, 7 account number, 8 account date,
						// 9 SMS transfer flag.
						List<string> _UserStatus = JsonConvert.DeserializeObject<List<string>> (_data);

						// Login goes ahead only when the first character of element 0 is '1'; any
						// other first character is reported as an internal error and returns
						// false. An empty array or empty string throws and is caught the same way.
						if (_UserStatus[0][0] == '1') {
							// The profile is filled only when the second character is '0'; with
							// '1' followed by any other character the profile is skipped but the
							// session fields below are still set.
							if (_UserStatus[0][1] == '0') {
								appViewModel.CustomerFirstName = _UserStatus [2];
								appViewModel.CustomerLastName = _UserStatus [3];

								// Characters 0–3 of the date string are the year, 4–5 the month
								// and 6–7 the day, read in the Persian calendar; the resulting
								// DateTime is Gregorian, so the text shows the Gregorian date as
								// "dd / MM / yyyy" with en-US digits. A string shorter than eight
								// characters makes Substring throw.
								appViewModel.CustomerRegisterDate = new DateTime (Convert.ToInt32 (_UserStatus [5].Substring (0, 4)), Convert.ToInt32 (_UserStatus [5].Substring (4, 2)), Convert.ToInt32 (_UserStatus [5].Substring (6, 2)), new PersianCalendar ()).ToString ("dd / MM / yyyy", System.Globalization.CultureInfo.CreateSpecificCulture ("en-US"));
								appViewModel.CustomerCardNumber = _UserStatus [6];
								appViewModel.CustomerAccountNumber = _UserStatus [7];
								appViewModel.CustomerAccountDate = new DateTime (Convert.ToInt32 (_UserStatus [8].Substring (0, 4)), Convert.ToInt32 (_UserStatus [8].Substring (4, 2)), Convert.ToInt32 (_UserStatus [8].Substring (6, 2)), new PersianCalendar ()).ToString ("dd / MM / yyyy", System.Globalization.CultureInfo.CreateSpecificCulture ("en-US"));

								// Only the first character of element 9 matters: '0' turns SMS
								// transfer off, '1' on, and any other character leaves the
								// previous setting.
								switch (_UserStatus [9][0]) {
								case '0':
									appViewModel.ActiveSmsTransfer = false;
									break;
								case '1':
									appViewModel.ActiveSmsTransfer = true;
									break;
								}

							    // The profile just copied into appViewModel is also written to the
							    // persisted user settings through SettingsSingleton.
							    var user = SettingsSingleton.Instance.GetUserInfo();
								user.CustomerLastName = appViewModel.CustomerLastName;
								user.CustomerFirstName = appViewModel.CustomerFirstName;
								user.CustomerCardNumber = appViewModel.CustomerCardNumber;
								user.CustomerRegistration = appViewModel.CustomerRegisterDate;
								user.CustomerAccountDate = appViewModel.CustomerAccountDate;
								user.CustomerAccountNumber = appViewModel.CustomerAccountNumber;
                                user.ActiveSmsTransfer = appViewModel.ActiveSmsTransfer;
                                SettingsSingleton.Instance.SaveUserInfo(user);
							}
						} else {
							FillMessage (GetInternalError ());
							return false;
						}
						// With List null the login always completes. With a non-null List the
						// session is stored only when its first element equals "1"; an empty List
						// or any other first element falls through to return false without a
						// message, although the profile above may already have been saved.
						if (List!=null)
						{
							if (List.Count>0)
							{
								if (List[0].Equals("1"))
								{
									YaghutWebservice.SessionID = _UserStatus[1];
									YaghutWebservice.CustomerCode = P_UserName;
									YaghutWebservice.password = P_Password;
									appViewModel.LoginStatus = true;
						            

									return true;
								}
							}
						}
						else
						{
							// The session ID comes from element 1 of the reply; the password is
							// kept in YaghutWebservice.password along with the customer code.
							YaghutWebservice.SessionID = _UserStatus[1];
						    YaghutWebservice.CustomerCode = P_UserName;
						    YaghutWebservice.password = P_Password;
						    appViewModel.LoginStatus = true;
						    return true;
						}
					} else {
						FillMessage (GetInternalError ());
					}

				} else {
					SendSms smsSender = new SendSms();
					userIO.CustomerCode = P_UserName;
					userIO.AppSignature = P_Password;
					userIO.SendSmsMessage = T_SendMessageSetting.YES;
					userIO.PhoneNumber = DependencyService.Get<ISMSReciever>().PhoneNumber();
					userIO.Imei = App.mDeviceIMEI;
					userIO.Token = App.mDeviceToken;
					userIO.Voltage = App.mBatteryLevel.ToString();
					userIO.SerialNumber = string.Empty;
					userIO.Ip = "";
					userIO.LocalDateTime = DateTime.Now;
					userIO.GpsLat = "0";
					userIO.GpsLong = "0";
					userIO.Encrypt();
					var _login = JsonConvert.SerializeObject(userIO);
					// The SMS list is a leading code and the encrypted userIO JSON, encrypted
					// again as a whole.
					List<string> _lst = new List<string>();
					_lst.Add("11");
					_lst.Add(_login);
					smsSender.send(centerNumber,Json.Encrypt(_lst));
				}


                return false;
            }
            catch (Exception e)
            {
                FillMessage(GetInternalError());
                return false;
            }
           
        }

        #region One-step registration

        /// <summary>
        /// Sends the request object and its OffCode as two separate values; offline it returns
        /// false straight away with no SMS and no message.
        /// </summary>
        public async Task<bool> PreRegistrationAsync(Services.IORequests.PreRegistration request)
        {
            try
            {
                if (!isNetConnection()) return false;

                inputValue.Lst_Value.Clear();
                inputValue.Lst_Value.Add(request);
                inputValue.Lst_Value.Add(request.OffCode);
                inputValue.Encrypt();

                var response = await client.PostAsync(GetUri("https://api.bank.example/Service/OneStepRegister/PreRegistration"),
                    new StringContent(JsonConvert.SerializeObject(inputValue), Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    _data = await response.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<ReturnValue>(_data);
                    // On success nothing from the reply is stored; only true is returned.
                    if (result.message.isError)
                        FillMessage(result.message);
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    FillMessage(GetInternalError());
                }
                return false;
            }
            catch (Exception e)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        /// <summary>
        /// Posts the given string values to a caller-supplied URL under the current session; the
        /// URL goes through GetUri like the fixed endpoints. CustomerCode is not set, so the shared
        /// inputValue keeps its last value.
        /// </summary>
        public async Task<bool> TransactionAsync(string urlTransaction, string[] transferObjects)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    // Values are added in array order, so the server receives them in the order
                    // the caller passed them.
                    foreach (var o in transferObjects)
                        inputValue.Lst_Value.Add(o);
                    inputValue.SessionID = YaghutWebservice.SessionID;
                    inputValue.Encrypt();

                    var _transfer = JsonConvert.SerializeObject(inputValue);

                    var content = new StringContent(_transfer, Encoding.UTF8, "application/json");

                    var response = await client.PostAsync(GetUri(urlTransaction), content);
                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();

                        var result = JsonConvert.DeserializeObject<ReturnValue<HTransfer>>(_data);
                        if (result.message.isError)
                            FillMessage(result.message);
                        else
                        {
                            // The regex takes the first run of digits anywhere in the raw JSON
                            // reply, not a named field; IsPassword becomes true when that run
                            // contains "1514" or "2020" as a substring, e.g. a first run "215140"
                            // contains "1514" and sets it to true.
                            var res = new Regex(@"\d+").Match(_data).Value;

                            if (res.Contains("1514") || res.Contains("2020"))
                                appViewModel.IsPassword = true;
                            else
                                appViewModel.IsPassword = false;

                            List<string> lstMessage = new List<string>();
                            ReturnValue<HResourceMessage>.ResourceMessage(result.ModelClass.Lst_Message, ref lstMessage);

                            appViewModel.Lst_Message = lstMessage;



                            return true;
                        }
                    }
                    else
                    {
                        FillMessage(GetInternalError());
                    }
                }
                else
                {
                    var smsSender = new SendSms();

                    // Offline, the SMS list is a leading code, the session ID and the transaction
                    // URL with a fixed server prefix put in front of it, followed by the transfer
                    // values in order.
                    var _lst = new List<string> { "4", YaghutWebservice.SessionID, "http://203.0.113.10:89" + urlTransaction };
                    _lst.AddRange(transferObjects);

                    smsSender.send(centerNumber, Json.Encrypt(_lst));
                }


                return false;
            }
            catch (Exception e)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }

        #endregion
    }
       
}
