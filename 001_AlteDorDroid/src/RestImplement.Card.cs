/*
 * Sends a card-blocking request for the logged-in customer: an encrypted JSON POST when a network
 * connection exists, otherwise an encrypted SMS to the center number. The shared inputValue is
 * cleared, filled with the stored session ID, customer code and card number, and only then
 * encrypted and serialized. The caller gets a boolean, and server or internal messages are passed
 * on through FillMessage.
 */
namespace AlteDor.Droid
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using System.Net.Http;
    using Newtonsoft.Json;
    using static AlteDor.ViewModels;
    using System.Text;
	using AlteDor.Droid.Utility.Implementation;
	using Ano4Crypt;
	using AlteDor.Utility;
	using Android.Content;
	using Android.Telephony;
	using Android.Net;
	using Android.App;


    public partial class RestImplement
    {
        public async Task<bool> blockCardAsync(string P_CardNo)
        {
            try
            {
				// Clearing Lst_Value first matters because inputValue is shared by every request
				// method; values left from an earlier call would otherwise be sent with this one.
				if (isNetConnection ()) {
					inputValue.Lst_Value.Clear ();
					inputValue.SessionID = YaghutWebservice.SessionID;
					inputValue.CustomerCode = YaghutWebservice.CustomerCode;
					inputValue.Lst_Value.Add (P_CardNo);
					inputValue.Encrypt ();

    
					var _Card = JsonConvert.SerializeObject (inputValue);

					StringContent content = new StringContent (_Card, Encoding.UTF8, "application/json");

					HttpResponseMessage response = await client.PostAsync (GetUri ("https://api.bank.example/Service/Card/Hot"), content);

					if (response.IsSuccessStatusCode) {
						_data = await response.Content.ReadAsStringAsync ();

						ReturnValue result = JsonConvert.DeserializeObject<ReturnValue> (_data);
						// On success the server's message is still shown through FillMessage
						// before returning true.
						if (!result.message.isError) {
							FillMessage (result.message);
							return true;

						}
						// A failed reply with message code 1100 wipes the stored customer code and
						// session ID and sets LoginStatus to false, so later requests start
						// without a session; the message is shown afterwards as in any other
						// failure.
						if (result.message.messageCode == 1100)
						{
							YaghutWebservice.CustomerCode = string.Empty;
							YaghutWebservice.SessionID = string.Empty;
							appViewModel.LoginStatus = false;

						}
						FillMessage (result.message);
					} else {
						FillMessage (GetInternalError ());

					}
				} else {
					// Offline, the request goes out as an encrypted list of a leading code, the
					// session ID and the card number; no reply is awaited, so the method falls
					// through to return false.
					SendSms smsSender = new SendSms();

					string text = Json.Encrypt(new List<string> { "12", YaghutWebservice.SessionID, P_CardNo });
					smsSender.send (centerNumber, text);
				}


                return false;
            }
            catch (Exception e)
            {
                // Any exception, including one from deserializing an unexpected reply, is reported
                // as an internal error and turns into false.
                FillMessage(GetInternalError());
                return false;
            }




        }
    }
}
