/*
 * Requests a filtered list of account statements and, on success, stores them in
 * App.hStatement.Items with converted dates and running indexes. The filter goes into the shared
 * inputValue as type, deposit number, count, from date and to date, in that order, so the server
 * reads them by position. Failures follow the same path as the other RestImplement requests:
 * message code 1100 logs the user out, and other errors are shown through FillMessage.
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
	using AlteDor.Utility;

    public partial class RestImplement
    {
        /// <summary>
        /// Get List of statements
        /// </summary>
        /// <param name="type">Type of statement</param>
        /// <param name="depositNumber">Deposit number</param>
        /// <param name="count">Count</param>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <returns>True if it is ok, False if it is error</returns>
		public async Task<bool> listStatementTransferAsync(string type, string depositNumber, int count, string fromDate, string toDate)
        {
            int i = 0;

            try
            {
				if (isNetConnection()) {
					inputValue.Lst_Value.Clear ();
					inputValue.SessionID = YaghutWebservice.SessionID;
					inputValue.CustomerCode = YaghutWebservice.CustomerCode;
					inputValue.Lst_Value.Add (type);
					inputValue.Lst_Value.Add (depositNumber);
					inputValue.Lst_Value.Add (count);
					inputValue.Lst_Value.Add (fromDate);
					inputValue.Lst_Value.Add (toDate);

					inputValue.Encrypt ();

					var _Statement = JsonConvert.SerializeObject (inputValue);

					StringContent content = new StringContent (_Statement, Encoding.UTF8, "application/json");

					HttpResponseMessage response = await client.PostAsync (GetUri ("https://api.bank.example/Service/Statement/List"), content);

					if (response.IsSuccessStatusCode) {
						_data = await response.Content.ReadAsStringAsync ();

						var result = JsonConvert.DeserializeObject<ReturnValue<HStatement>> (_data);
						if (!result.message.isError) {
							// Each entry's date is converted with CTimeUtility.FncToPersian into
							// shamsiDate before the list is stored, so the stored items already
							// carry both forms.
							for (i = 0; i < result.ModelClassList.Count; i++)
							{
								result.ModelClassList[i].shamsiDate = CTimeUtility.FncToPersian(result.ModelClassList[i].date);
							}

							// The list is reversed in place and then numbered from 1 in its new
							// order; for example, a reply of entries A, B, C is stored as C, B, A
							// with indexes 1, 2, 3.
							result.ModelClassList.Reverse ();
							App.hStatement.Items = result.ModelClassList;
							for (i = 0; i < App.hStatement.Items.Count; i++)
								App.hStatement.Items[i].Index = i + 1;




							return true;
						}
						// Message code 1100 clears the stored customer code and session ID and
						// sets LoginStatus to false before the message is shown.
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
					SendSms smsSender = new SendSms();

					string text = "";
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
    }
}
