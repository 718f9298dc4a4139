/*
 * Drives a two-step phone registration through the IRegister service. SendPhoneCommand submits the
 * number; on success it disables phone entry and enables code entry. SendCodeCommand then submits
 * the number and code, stores the returned username and password through the app's DataStore and
 * navigates to MainPage_Push. A refusal from either call sets ErrorMessage in Farsi.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlteDor.Mobile
{
    public class RegisterPageViewModel : BasepushViewModel
    {
        private string phoneNo;
        private string code;
        private string error;
        bool phoneEnable;
        bool codeEnable;

        public string PhoneNo { get { return phoneNo; } set { phoneNo = value; RaisePropertyChanged("PhoneNo"); } }
        public string Code { get { return code; } set { code = value; RaisePropertyChanged("Code"); } }
        public bool PhoneEnable { get { return phoneEnable; } set { phoneEnable = value; RaisePropertyChanged("PhoneEnable"); } }
        public bool CodeEnable { get { return codeEnable; } set { codeEnable = value; RaisePropertyChanged("CodeEnable"); } }
        public string ErrorMessage { get { return error; } set { error = value; RaisePropertyChanged("ErrorMessage"); } }
        public ICommand SendPhoneCommand { get; set; }
        public ICommand SendCodeCommand { get; set; }

        /// <summary>
        /// Wrapping the async methods in Command lets the buttons start them without blocking.
        /// PhoneEnable starts true and CodeEnable false, so only the first step is open.
        /// </summary>
        public RegisterPageViewModel()
        {
            this.SendPhoneCommand = new Command(async () => await SendPhone());
            this.SendCodeCommand = new Command(async () => await SendCode());

            PhoneEnable = true;
            CodeEnable = false;
        }

        private async Task SendCode()
        {
            try
            {
                var register = DependencyService.Get<IRegister>();

                // The number loses its first character and gains +98, so "0123" becomes "+98123".
                // A null or empty phoneNo throws here, and the catch below swallows it with no
                // message shown.
                Dictionary<String, String> result = await register.ConfirmRegistration("+98" + this.phoneNo.Substring(1), this.code); // send code to server for validation

                if (result != null)
                {
                    var dataStore = ((App)Application.Current).DataStore;
                    // result must contain both Username and Password keys; a missing key throws
                    // KeyNotFoundException, which the empty catch also hides.
                    dataStore.SaveCredential(result["Username"], result["Password"]);

                    await Application.Current.MainPage.Navigation.PushAsync(new MainPage_Push());
                }
                else
                    ErrorMessage = "امکان تایید کد وجود ندارد. لطفا دوباره سعی کنید.";
            }
            catch (Exception) { }

        }

        private async Task SendPhone()
        {
            // The service lookup sits outside the try, so only the call and its handling below are
            // guarded.
            var register = DependencyService.Get<IRegister>();

            try
            {
                // The same +98 conversion as in SendCode; an exception leaves both flags unchanged
                // and sets no ErrorMessage.
                var status = await register.RegisterPhone("+98" + this.phoneNo.Substring(1)); // send phone number to server for sending validation code

                if (status)
                {
                    // Swapping the flags is what opens the code step; a false status leaves
                    // PhoneEnable true so the user can retry.
                    PhoneEnable = false;
                    CodeEnable = true;
                }
                else
                {
                    ErrorMessage = "امکان ثبت شماره وجود ندارد. لطفا دوباره سعی کنید.";
                }
            }
            catch (Exception) { }
        }
    }
}
