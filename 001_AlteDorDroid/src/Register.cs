/*
 * Carries out IRegister by handing each call to a RegisterService built from the global server
 * address and account. Only confirmation turns errors into null; errors from phone registration
 * and user checks reach the caller, such as the MqttService timer, which catches them.
 */
using AlteDor.Mobile;
using Starfish.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlteDor.Droid
{
    /// <summary>
    /// Both RegisterService instances use identical configuration; confirmation uses
    /// _confirmationService, the other calls _service.
    /// </summary>
    public class Register : IRegister
    {
        private readonly RegisterService _service = new RegisterService(GlobalConfigs.Configs.ServerIP, GlobalConfigs.Configs.Username, GlobalConfigs.Configs.Password, false, false);
        private readonly RegisterService _confirmationService = new RegisterService(GlobalConfigs.Configs.ServerIP, GlobalConfigs.Configs.Username, GlobalConfigs.Configs.Password, false, false);

        /// <summary>
        /// Any exception becomes a null result, so callers must read null as failure.
        /// </summary>
        public async Task<Dictionary<string, string>> ConfirmRegistration(string phone, string code)
        {
            try {
                return await _confirmationService.ConfirmRegistration(phone, code);
            } catch (System.Exception) {
                return null;
            }
        }

        public async Task<bool> RegisterPhone(string phone)
        {
            return await _service.RegisterPhone(phone);
        }

        /// <summary>
        /// MqttService deletes stored credentials when this returns -1; it does not look at any
        /// other value.
        /// </summary>
        public async Task<int> CheckUser(string user, string pass)
        {
            return await _service.CheckUser(user, pass);
        }
    }
}
