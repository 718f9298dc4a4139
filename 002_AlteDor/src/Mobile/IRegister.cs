/*
 * Declares phone registration, code confirmation returning string key-value pairs, and a user
 * check returning an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlteDor.Mobile
{
    public interface IRegister
    {
        Task<bool> RegisterPhone(string phone);
        Task<Dictionary<string, string>> ConfirmRegistration(string phone, string code);
        Task<int> CheckUser(string user, string pass);
    }
}
