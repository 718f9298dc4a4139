/*
 * Encrypts and decrypts UTF-8 text with AES-CBC and PKCS7 padding, using a 32-byte key derived
 * from one static password and a fresh random 16-byte salt on each call. Encryption prepends the
 * salt to the ciphertext, and decryption reads the first 16 bytes back as salt to rebuild the same
 * key. The pairs must therefore match: Encrypt with Decrypt, and EncryptStr with DecryptStr.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using PCLCrypto;
using Plugin.Connectivity;
using System.Net.Http;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity.Abstractions;

namespace AlteDor
{
    internal static class Encryption
    {
        const int SaltLength = 16;

        public static byte[] CreateSalt(int lengthInBytes = SaltLength)
        {
            return WinRTCrypto.CryptographicBuffer.GenerateRandom(lengthInBytes);
        }

        /// <summary>
        /// The same password, salt, length and iteration count always give the same key, which is
        /// what lets decryption rebuild the key from the stored salt.
        /// </summary>
        public static byte[] CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
        {
            return NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes);
        }

        static string password = "<password>";

        public static byte[] Encrypt(string data)
        {
            var salt = CreateSalt(SaltLength);
            var key = CreateDerivedKey(password, salt, 32, 1000);

            var algorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var cryptKey = algorithm.CreateSymmetricKey(key);
            var buffer = WinRTCrypto.CryptographicEngine.Encrypt(cryptKey, System.Text.Encoding.UTF8.GetBytes(data));
            // The layout is salt then ciphertext: a 5-byte input pads to one 16-byte block, so the
            // result is 32 bytes.
            return salt.Concat(buffer).ToArray();
        }

        public static string EncryptStr(string data)
        {
            var salt = CreateSalt(SaltLength);
            var key = CreateDerivedKey(password, salt, 32, 1000);

            var algorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var cryptKey = algorithm.CreateSymmetricKey(key);
            var buffer = WinRTCrypto.CryptographicEngine.Encrypt(cryptKey, System.Text.Encoding.UTF8.GetBytes(data));
            // Base64 of those 32 bytes is 44 characters.
            return Convert.ToBase64String(salt.Concat(buffer).ToArray());
        }


        public static string Decrypt(byte[] data)
        {
            var salt = data.Take(SaltLength).ToArray();
            var key = CreateDerivedKey(password, salt, 32, 1000);

            var algorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var cryptKey = algorithm.CreateSymmetricKey(key);
            var plain = WinRTCrypto.CryptographicEngine.Decrypt(cryptKey, data.Skip(SaltLength).ToArray());

            return System.Text.Encoding.UTF8.GetString(plain, 0, plain.Length);
        }

        public static string DecryptStr(string data)
        {
            // The Base64 text is decoded before the 16-byte salt is split off.
            var bytes = Convert.FromBase64String(data);
            var salt = bytes.Take(SaltLength).ToArray();
            var key = CreateDerivedKey(password, salt, 32, 1000);

            var algorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var cryptKey = algorithm.CreateSymmetricKey(key);
            var plain = WinRTCrypto.CryptographicEngine.Decrypt(cryptKey, bytes.Skip(SaltLength).ToArray());

            return System.Text.Encoding.UTF8.GetString(plain, 0, plain.Length);
        }


        public static byte[] TextToBytes(string text)
        {
            // A null string makes GetBytes throw, which is caught and returned as an empty array.
            try
            {
                return System.Text.Encoding.UTF8.GetBytes(text);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        public static string BytesToText(byte[] bytes)
        {
            try
            {
                // Null input throws at bytes.Length and yields an empty string, while malformed
                // UTF-8 becomes U+FFFD rather than throwing.
                return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

    }
}
