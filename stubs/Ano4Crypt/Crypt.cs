// Stand-in for Ano4Crypt, the request encryption of the bank's API: a value travels as Base64 of TripleDES-ECB
// (PKCS7) under the MD5 of the wrapper key, the cipher RestImplement.Decrypt reverses. The client encrypts with
// it and the stand-in server decrypts with it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Ano4Crypt
{
    public static class Crypt
    {
        private static TripleDES Cipher()
        {
            var tdes = TripleDES.Create();
            tdes.Key = MD5.HashData(Encoding.UTF8.GetBytes("WRAPPER_DECRYPTION_KEY"));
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
