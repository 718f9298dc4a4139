/*
 * Fetches the customer's loan list, one loan's details, and one loan's details before registration
 * from the banking service, each by the same pattern: fill the shared inputValue, encrypt it, POST
 * it as JSON and deserialize a ReturnValue. Successful results are stored in static App fields
 * (App.hLoan.Items and App.hLoanDetails) instead of being returned, so callers read them after a
 * true result. Failures are shown through FillMessage. Without a network connection each method
 * sends an encrypted SMS to centerNumber and returns false.
 */
namespace AlteDor.Droid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using System.Net.Http;
    using Newtonsoft.Json;
    using static AlteDor.ViewModels;
    using System.Text;
	using AlteDor.Droid.Utility.Implementation;
	using Ano4Crypt;
	using AlteDor.Utility;


	public partial class RestImplement
    {
        /// <summary>
        /// List Loans of User
        /// </summary>
        /// <returns>True if it is ok, False if it is error</returns>
        public async Task<bool> listLoanAsync()
        {
            try
            {
				if (isNetConnection ()) {

					// No values are added for this request, so only the session ID and customer
					// code identify it; clearing still matters because inputValue keeps whatever
					// the previous request put in Lst_Value.
					inputValue.Lst_Value.Clear();
					inputValue.SessionID = YaghutWebservice.SessionID;
					inputValue.CustomerCode = YaghutWebservice.CustomerCode;

					inputValue.Encrypt();


					var _Loan = JsonConvert.SerializeObject(inputValue);

					StringContent content = new StringContent(_Loan, Encoding.UTF8, "application/json");

					HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bank.example/Service/Loan/List"), content);

					if (response.IsSuccessStatusCode) {
						_data = await response.Content.ReadAsStringAsync ();

						ReturnValue<HLoan> result = JsonConvert.DeserializeObject<ReturnValue<HLoan>> (_data);
						if (!result.message.isError) {
							// Only loans whose status equals "ACTIVE" exactly (case-sensitive
							// string.Equals) are kept; for example, a reply with three loans of
							// which one is ACTIVE leaves a single item. A loan with a null status
							// makes this line throw, which the catch turns into an internal error
							// message.
							App.hLoan.Items = result.ModelClassList.Where(v=>v.status.Equals("ACTIVE")).ToList();

							return true;
						}
						// Message code 1100 clears the stored customer code and session ID and
						// sets LoginStatus to false; the server message is still shown afterwards.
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
					// Offline, an encrypted list of a leading code and the session ID is sent by
					// SMS; nothing comes back here, so false is returned.
					SendSms smsSender = new SendSms();

					string text = Json.Encrypt(new List<string> { "31", YaghutWebservice.SessionID });
					smsSender.send (centerNumber, text);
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
		/// Loads the details of one loan, passed as the single value in Lst_Value, into
		/// App.hLoanDetails, replacing whatever was stored there before.
		/// </summary>
		public async Task<bool> detailsLoanAsync(string P_LoanNumber)
		{
            try
            {
				if (isNetConnection()) {
					inputValue.Lst_Value.Clear ();
					inputValue.SessionID = YaghutWebservice.SessionID;
					inputValue.CustomerCode = YaghutWebservice.CustomerCode;
					inputValue.Lst_Value.Add (P_LoanNumber);
					inputValue.Encrypt ();


					var _Loan = JsonConvert.SerializeObject (inputValue);

					StringContent content = new StringContent (_Loan, Encoding.UTF8, "application/json");

					HttpResponseMessage response = await client.PostAsync (GetUri ("https://api.bank.example/Service/Loan/LoanDetails"), content);

					if (response.IsSuccessStatusCode) {
						_data = await response.Content.ReadAsStringAsync ();

						ReturnValue<HLoanDetails> res = JsonConvert.DeserializeObject<ReturnValue<HLoanDetails>> (_data);
						if (!res.message.isError) {
							// Only the single ModelClass is used; on error App.hLoanDetails keeps
							// its previous value.
							App.hLoanDetails = res.ModelClass;
							return true;
						}
						if (res.message.messageCode == 1100)
						{
							YaghutWebservice.CustomerCode = string.Empty;
							YaghutWebservice.SessionID = string.Empty;
							appViewModel.LoginStatus = false;

						}
						FillMessage (res.message);
					} else {
						FillMessage (GetInternalError ());

					}
				} else {
					SendSms smsSender = new SendSms();

					string text = Json.Encrypt(new List<string> { "32", YaghutWebservice.SessionID, P_LoanNumber });
					smsSender.send (centerNumber, text);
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
        /// Unlike detailsLoanAsync, this sets neither SessionID nor CustomerCode on inputValue, so
        /// those fields carry whatever the last request left in the shared object; the result goes
        /// to the same App.hLoanDetails.
        /// </summary>
        public async Task<bool> loanVerificationBeforeRegistrationAsync(string P_LoanNumber)
        {
            try
            {
                if (isNetConnection())
                {
                    inputValue.Lst_Value.Clear();
                    inputValue.Lst_Value.Add(P_LoanNumber);
                    inputValue.Encrypt();


                    var _Loan = JsonConvert.SerializeObject(inputValue);

                    StringContent content = new StringContent(_Loan, Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(GetUri("https://api.bank.example/Service/Loan/WEBLoanDetails"), content);

                    if (response.IsSuccessStatusCode)
                    {
                        _data = await response.Content.ReadAsStringAsync();

                        ReturnValue<HLoanDetails> res = JsonConvert.DeserializeObject<ReturnValue<HLoanDetails>>(_data);
                        if (!res.message.isError)
                        {
                            App.hLoanDetails = res.ModelClass;
                            return true;
                        }
                        if (res.message.messageCode == 1100)
                        {
                            YaghutWebservice.CustomerCode = string.Empty;
                            YaghutWebservice.SessionID = string.Empty;
                            appViewModel.LoginStatus = false;

                        }
                        FillMessage(res.message);
                    }
                    else
                    {
                        FillMessage(GetInternalError());

                    }
                }
                else
                {
                    SendSms smsSender = new SendSms();

                    // The SMS fallback sends the same leading code and fields as detailsLoanAsync,
                    // so both requests look alike when offline.
                    string text = Json.Encrypt(new List<string> { "32", YaghutWebservice.SessionID, P_LoanNumber });
                    smsSender.send(centerNumber, text);
                }


                return false;
            }
            catch (Exception e)
            {
                FillMessage(GetInternalError());
                return false;
            }
        }
    }
}
