using AlteDor.Mobile;
using Starfish.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlteDor.Droid
{
    /// <summary>
    /// Both RegisterService instances use identical configuration; confirmation uses _service1, the
    /// other calls _service.
    /// </summary>
    public class Register : IRegister
    {
        private readonly RegisterService _service = new RegisterService(GlobalConfigs.Configs.ServerIP, GlobalConfigs.Configs.Username, GlobalConfigs.Configs.Password, false, false);
        private readonly RegisterService _service1 = new RegisterService(GlobalConfigs.Configs.ServerIP, GlobalConfigs.Configs.Username, GlobalConfigs.Configs.Password, false, false);

        public async Task<Dictionary<string, string>> ConfirmRegisteration(string phone1, string code1)
        {
            // Confirmation failures return null; RegisterPhone and CheckUser let exceptions reach
            // the caller.
            try {
                var dic = await _service1.ConfirmRegisteration(phone1, code1);
                return dic;
            } catch (System.Exception) {
                return null;
            }
        }

        public async Task<bool> RegisterPhone(string phone)
        {
            bool answer = await _service.RegisterPhone(phone);
            return answer;
        }

        public async Task<int> CheckUser(string user, string pass)
        {
            int answer = await _service.CheckUser(user, pass);
            return answer;
        }
    }
}
