// Stand-in for PCLCrypto's NetFxCrypto (PBKDF2 key derivation), with the call the app makes, done with
// System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public static class NetFxCrypto
    {
        public static class DeriveBytes
        {
            /// <summary>
            /// countBytes bytes of PBKDF2 (RFC 2898) over the UTF-8 bytes of password, with HMAC-SHA1, the hash
            /// .NET's Rfc2898DeriveBytes uses when none is named.
            /// </summary>
            public static byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes)
            {
                return Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA1, countBytes);
            }
        }
    }
}
