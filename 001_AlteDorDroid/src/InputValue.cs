using System.Collections.Generic;
using System.Linq;

namespace AlteDor.Droid
{
    /// <summary>
    /// The request of the bank's API: the session, the customer and the call's values in their order.
    /// </summary>
    public class InputValue
    {
        public string SessionID { get; set; }
        public string CustomerCode { get; set; }
        public List<object> Lst_Value { get; set; } = new List<object>();

        /// <summary>
        /// Encrypts the session, the customer and each value for sending.
        /// </summary>
        public void Encrypt()
        {
            SessionID = Ano4Crypt.Crypt.Encrypt(SessionID);
            CustomerCode = Ano4Crypt.Crypt.Encrypt(CustomerCode);
            Lst_Value = Lst_Value.Select(v => (object)Ano4Crypt.Crypt.Encrypt(v?.ToString())).ToList();
        }
    }
}
