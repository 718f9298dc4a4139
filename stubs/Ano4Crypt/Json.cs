// Stand-in for Ano4Crypt's Json, the encryption of the text messages sent to the bank's SMS centre: the values (the
// command's code first) travel as one value of Crypt, the JSON array of them. The bank side reads them with Decrypt.
using System.Collections.Generic;
using System.Text.Json;

namespace Ano4Crypt
{
    public static class Json
    {
        public static string Encrypt(List<string> values)
        {
            return Crypt.Encrypt(JsonSerializer.Serialize(values));
        }

        public static List<string> Decrypt(string value)
        {
            return JsonSerializer.Deserialize<List<string>>(Crypt.Decrypt(value));
        }
    }
}
