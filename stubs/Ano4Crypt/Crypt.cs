// Stand-in for Ano4Crypt, the request encryption of the bank's API: a value travels as Base64 of TripleDES-ECB
// (PKCS7) under the MD5 of the wrapper key, the cipher RestImplement.Decrypt reverses. The client encrypts with
// it and the stand-in server decrypts with it.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Ano4Crypt
{
    public static class Crypt
    {
        private static TripleDES Cipher()
        {
            // The 16-byte MD5 is a two-key TripleDES key: K1 K2 K1.
            var key = MD5.HashData(Encoding.UTF8.GetBytes("WRAPPER_DECRYPTION_KEY"));
            var tdes = TripleDES.Create();
            tdes.Key = key.Concat(key.Take(8)).ToArray();
            return tdes;
        }

        public static string Encrypt(string value)
        {
            using (var tdes = Cipher())
                return Convert.ToBase64String(tdes.EncryptEcb(Encoding.UTF8.GetBytes(value ?? string.Empty), PaddingMode.PKCS7));
        }

        public static string Decrypt(string value)
        {
            using (var tdes = Cipher())
                return Encoding.UTF8.GetString(tdes.DecryptEcb(Convert.FromBase64String(value), PaddingMode.PKCS7));
        }
    }
}
